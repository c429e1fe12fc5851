namespace DallaRa { public class TransiteHeader{} public class N1TransiteData{} public class N2TransiteData{} public class N3TransiteData{} public class N4TransiteData{} public class N5TransiteData{} public class Teva{} public struct InputValues{} 
public partial class Astronomy { internal static double Modulo(double a, double m) => a - m * System.Math.Floor(a / m); } }
