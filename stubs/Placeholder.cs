namespace PlanetDegreeCalc { public class PlanetDegreeCalc {} public struct pdStructure {} }
namespace DallaRa.CallWebDegPaidNew { public class Service {} }
namespace Regiomontanus.CalendarCalc { class _ {} }
namespace System.Data.SqlClient { public class SqlConnection {} public class SqlCommand {} public class SqlDataAdapter {} public class SqlParameter{} }
