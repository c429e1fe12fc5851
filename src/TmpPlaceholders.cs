namespace DallaRa {  }
