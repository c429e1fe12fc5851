/*
 * Holds the process-wide state that the chart, prediction and database code share. That state
 * includes option codes, the chart sets the calculations read, connection strings and paths, the
 * loaded dictionary and the per-thread language. Assigning SetDBPath creates the DBModule that
 * nearly every lookup method delegates to, so it must come first. Most lookup methods set the
 * calling thread's language with SetLanguageChanges, then query through m_DBClass. The prediction
 * getters leave their text in the thread-static gPredictionText instead of returning it.
 * CalcPredictionKeysVars turns a variable name into a small numeric key, computed from ActiveSet,
 * MaleSet, FemaleSet or dasha arrays.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using PlanetDegreeCalc;
using Regiomontanus.CalendarCalc;
namespace DallaRa
{
    /// <summary>
    /// Static holder only: all members are static, so every caller in the process sees the same
    /// options, sets and connections, apart from the fields marked ThreadStatic.
    /// </summary>
    public class GlobalFunction
    {
        /// <summary>
        /// Option codes kept as process-wide statics; changing one affects every later calculation
        /// on every thread, since none of them is thread-static.
        /// </summary>
        public static byte OptAyanamsaIndex = 0;
        public static char OptAyanamsaName = (char)0;
        public static bool OptSunRise = false;
        public static byte OptChartStyle = 0;
        public static byte OptMatchingStyle = 0;
        public static byte OptVarshphalMethod = 0;
        public static bool OptCalculationMode = false ;
        public static byte OptCombustionMode = 0;
        public static byte OptCalanderMode = 0;
        public static byte OptAshtottariMode=0;
        public static bool OptAshtakVarga=false;
        public static byte OptAstPaddhatiType = 0;
        public static byte OptAstHouse = 0;
        /// <summary>
        /// The two ordering options start at 1 while the other byte options start at 0.
        /// </summary>
        public static byte OptAstPlanetOrd = 1;
        public static byte OptAstRasiOrd = 1;
        public static byte OptAyanamsaIndexForPrinting;
        public static char OptAyanamsaNameForPrinting;
        public static bool OptUNP = false;
        public static bool OptRahu = false;
        public static byte gCurrentChartType;
        public static byte gCurrentChartNo;
        public static byte gSetChangeFlag; 
        /// <summary>
        /// ActiveSet is the chart that almost every branch of CalcPredictionKeysVars reads; it must
        /// be assigned before those branches run or they fail on a null reference. MaleSet and
        /// FemaleSet are read only by the "Tara" branch there.
        /// </summary>
        public static SetClass ActiveSet;
        public static SetClass MaleSet;
        public static SetClass FemaleSet;
        public static SetClass VarshPhalSet;
        public static SetClass MuSet1;
        public static SetClass MuSet2;
        public static SetClass TransitChartSet;
        public static byte gPackageType;
        /// <summary>
        /// DemoFlag, DemoVersionDays and gDemoMoon are plain values here; nothing in this class
        /// reads them.
        /// </summary>
        internal static bool DemoFlag = false;
        internal static bool AstroAvakahadaFlag = false;
        internal static int DemoVersionDays = 500;
        /// <summary>
        /// Created once when the class is first touched and then shared by every caller.
        /// </summary>
        internal static PlanetDegreeCalc.PlanetDegreeCalc m_PlanetDegreeCalcForRegio = new PlanetDegreeCalc.PlanetDegreeCalc();
        internal static pdStructure pd1;
        public static double Lmt = 0.0;
        public static double Lmt1 = 0.0;
        public static int gDemoMoon = 300;
        /// <summary>
        /// Labels indexed by house-system code; the order of the entries is the mapping, so
        /// inserting one shifts every later code.
        /// </summary>
        internal static String[] HouseLabel = { "Placidus", "Campanus", "Regiomontanus", "Koch", "Equal", "Vehlow equal", "Horizon", "B=Alcabitus" };
        /// <summary>
        /// Two labels indexed by a 0/1 code.
        /// </summary>
        internal static String[] AyaLabel = { "UT", "ET" };
        internal static double JD_Epoch = 2451544.5;
        public static short LKVarshYear = 2000;
        /// <summary>
        /// CurrentVarshYear and PrevVarshYear start at 1 and 0, so the two differ until a caller
        /// sets them.
        /// </summary>
        public static short CurrentVarshYear = 1;
        public static short PrevVarshYear = 0;
        internal static short DB_Epoch = 1904;
        internal static Int16[] AyanamsaEpochDates;
        internal static Double[] TDiff;
        internal static Double[] TDiff1;
        public static bool DBMassOfPlanetChanged = false;
        public static string WebUrl = "vendor.example";
        /// <summary>
        /// Null until SetDBPath is assigned; the DB-backed methods below dereference it without a
        /// check.
        /// </summary>
        internal static DBModule m_DBClass;

        /// <summary>Planet serial numbers used throughout the charts (0 = lagna ... 12 = Pluto; 8 = Rahu, 9 = Ketu).</summary>
        public class Plutoenum
        {
            public enum Planets { cLagna = 0, cSun, cMoon, cMars, cMercury, cJupiter, cVenus, cSaturn, cRahu, cKetu, cUranus, cNeptune, cPluto }
        }

        /// <summary>gPackageType values compared by name.</summary>
        public class JyotishMode
        {
            /// <summary>KP (Krishnamurti Paddhati) edition.</summary>
            public const byte KotamicsSystem = 6;
        }

        /// <summary>gPackageType values compared by name.</summary>
        public enum PackageType
        {
            /// <summary>Panchang edition.</summary>
            PA = 8
        }

        /// <summary>True skips Astronomy.Initialise (calculation already done by the host).</summary>
        public static bool SkipCalculation = false;
        public static bool SkipInitialise = false;

        /// <summary>Key sent with every prediction, yoga and horary request to the service; set by the host.</summary>
        public static string PredictionKey;

        /// <summary>Connection of the prediction editor (Translate and FindRepCompress tables, prediction updates); set by the host.</summary>
        public static SqlConnection sqlConn;
        /// <summary>Last compressed and encoded prediction text.</summary>
        public static byte[] CompressedText;
        public static string FontText;
        public static ushort[] FontInnerWordSpace;
        /// <summary>Folder of the LeoAccounting database.</summary>
        public static string AccountDewstination;

        /// <summary>Language and font of the dictionary now loaded in dictindex/dictcontent.</summary>
        public static string LoadedLangName;
        public static byte LoadedFontCode;
        /// <summary>Start (1-based) of each dictionary word in dictcontent; entry k + 1 ends word k.</summary>
        public static ushort[] dictindex;
        public static string dictcontent;
        /// <summary>Loads the dictionary of the loaded language and font (used by Compression.DecompressEngString).</summary>
        public static LanguageDictionary lds = new LanguageDictionary();

        /// <summary>
        /// Each thread gets its own copy, starting null. The prediction getters below write their
        /// result here, so a caller must read it on the same thread that made the call.
        /// </summary>
        [ThreadStatic]
        public static string gPredictionText;
        /// <summary>
        /// Per-thread language name set by SetLanguageChanges; a new thread starts with null here
        /// until one of those methods runs on it.
        /// </summary>
        [ThreadStatic]
        public static string LanguageName;
        public static string TableLangName;
        internal static string m_SetConString;
        /// <summary>
        /// Plain get/set over m_SetConString; unlike SetDBPath, assigning it triggers no other
        /// work.
        /// </summary>
        public static String SetDBPassword
        {
            get
            {
                return (m_SetConString);
            }
            set 
            {
                m_SetConString = value;
            }
        }
        public static byte LanguageFontCode;
        public static byte PredictionFontFamily;
        /// <summary>
        /// Per-thread header code paired with LanguageName; both are always written together by the
        /// SetLanguageChanges overloads.
        /// </summary>
        [ThreadStatic]
        internal static byte LanguageHeaderCode;
        internal static byte LanguageIndex;
        internal static UInt16[] LastPrintedLine;

        internal static string m_ConString;
        internal static string m_ConStringForTable;
        internal static byte[] m_ByteTable;
        /// <summary>
        /// Header rows are looked up in this table by TableInfo; the GetTable_Edited methods select
        /// from it after asking m_DBClass for the table's connection.
        /// </summary>
        public static DataTable dtHeaderTable;
        public static byte[] Lk;

        internal static string m_SetConPath;
        internal static string m_SetConStringForMaster;
        internal static string m_SetConStringForTable;
        internal static SqlConnection m_Connection;
        internal static SqlConnection m_ConnectionForTable;
        public static SqlConnection connForTemplate;
        internal static string m_SetConPathForTemplate;
        public static string ConnStrForMuhurta;
        public static SqlConnection connForMuhurta;
        public static string ConnStrForTransit;
        public static SqlConnection connForTransit;
        /// <summary>
        /// Assigning this property does more than store the path. It replaces m_DBClass with a
        /// fresh DBModule, so state held by the previous instance is dropped. It then calls
        /// GetDBAyanamsaValue and refills Lk. Every DB-backed method here depends on this having
        /// run first.
        /// </summary>
        public static String SetDBPath
        {
            get
            {
                return (m_SetConPath);
            }
            set
            {
                // Stored before the DBModule is created and queried, so the new instance and
                // GetDBAyanamsaValue can see the new path.
                m_SetConPath = value;
                m_DBClass = new DBModule();
                DBModule.GetDBAyanamsaValue();
                // Lk is rebuilt with the same fixed byte table on every assignment of the path.
                Lk = new byte[] { 1, 9, 10, 3, 5, 2, 11, 7, 6, 12, 4, 8, 4, 1, 12, 9, 3, 7, 5, 6, 2, 8, 10, 11, 9, 4, 1, 2, 8, 3, 
10, 5, 7, 11, 12, 6, 3, 8, 4, 1, 10, 9, 6, 11, 5, 7, 2, 12, 11, 3, 8, 4, 1, 5, 9, 2, 12, 6, 7, 10, 5, 12, 
3, 8, 4, 11, 2, 9, 1, 10, 6, 7, 7, 6, 9, 5, 12, 4, 1, 10, 11, 2, 8, 3, 2, 7, 6, 12, 9, 10, 3, 1, 8, 5, 11, 4, 
12, 2, 7, 6, 11, 1, 8, 4, 10, 3, 5, 9, 10, 11, 2, 7, 6, 12, 4, 8, 3, 1, 9, 5, 8, 5, 11, 10, 7, 6, 12, 3, 9, 4, 1, 2, 
6, 10, 5, 11, 2, 8, 7, 12, 4, 9, 3, 1, 1, 5, 10, 8, 11, 6, 7, 2, 12, 3, 9, 4, 4, 1, 3, 2, 5, 7, 8, 11, 6, 12, 10, 9, 
9, 4, 1, 6, 8, 5, 2, 7, 11, 10, 12, 3, 3, 9, 4, 1, 12, 8, 6, 5, 2, 7, 11, 10, 11, 3, 9, 4, 1, 10, 5, 6, 7, 8, 2, 12, 
5, 11, 6, 9, 4, 1, 12, 8, 10, 2, 3, 7, 7, 10, 11, 3, 9, 4, 1, 12, 8, 5, 6, 2, 2, 7, 5, 12, 3, 9, 10, 1, 4, 6, 8, 11, 
12, 2, 8, 5, 10, 3, 9, 4, 1, 11, 7, 6, 10, 12, 2, 7, 6, 11, 3, 9, 5, 1, 4, 8, 8, 6, 12, 10, 7, 2, 11, 3, 9, 4, 1, 5, 
6, 8, 7, 11, 2, 12, 4, 10, 3, 9, 5, 1, 1, 6, 10, 3, 2, 8, 7, 4, 11, 5, 12, 9, 4, 1, 3, 8, 6, 7, 2, 11, 12, 9, 5, 10, 
9, 4, 1, 5, 10, 11, 12, 7, 6, 8, 2, 3, 3, 9, 4, 1, 11, 5, 6, 8, 7, 2, 10, 12, 11, 3, 9, 4, 1, 6, 8, 2, 10, 12, 7, 5, 
5, 11, 8, 9, 4, 1, 3, 12, 2, 10, 6, 7, 7, 5, 11, 12, 9, 4, 1, 10, 8, 6, 3, 2, 2, 7, 5, 11, 3, 12, 10, 6, 4, 1, 9, 8, 
12, 2, 6, 10, 8, 3, 9, 1, 5, 7, 4, 11, 10, 12, 2, 7, 5, 9, 11, 3, 1, 4, 8, 6, 8, 10, 12, 6, 7, 2, 4, 5, 9, 3, 11, 1, 
6, 8, 7, 2, 12, 10, 5, 9, 3, 11, 1, 4, 1, 3, 10, 6, 9, 12, 7, 5, 11, 2, 4, 8, 4, 1, 3, 8, 6, 5, 2, 7, 12, 10, 11, 9, 
9, 4, 1, 12, 8, 2, 10, 11, 6, 3, 5, 7, 3, 9, 4, 1, 11, 8, 6, 12, 2, 5, 7, 10, 11, 7, 9, 4, 1, 6, 8, 2, 10, 12, 3, 5, 
5, 11, 8, 9, 12, 1, 3, 4, 7, 6, 10, 2, 7, 5, 11, 2, 3, 4, 1, 10, 8, 9, 12, 6, 2, 10, 5, 3, 4, 9, 12, 8, 1, 7, 6, 11, 
12, 2, 6, 5, 10, 7, 9, 1, 3, 11, 8, 4, 10, 12, 2, 7, 5, 3, 11, 6, 4, 8, 9, 1, 8, 6, 12, 10, 7, 11, 4, 9, 5, 1, 2, 3, 
6, 8, 7, 11, 2, 10, 5, 3, 9, 4, 1, 12, 1, 7, 10, 6, 12, 2, 8, 4, 11, 9, 3, 5, 4, 1, 8, 3, 6, 12, 5, 11, 2, 7, 10, 9, 
9, 4, 1, 2, 8, 3, 12, 6, 7, 10, 5, 11, 3, 9, 4, 1, 11, 7, 2, 12, 5, 8, 6, 10, 11, 10, 7, 4, 1, 6, 3, 9, 12, 5, 8, 2, 
5, 11, 3, 9, 4, 1, 6, 2, 10, 12, 7, 8, 7, 5, 11, 8, 3, 9, 1, 10, 6, 4, 2, 12, 2, 3, 5, 11, 9, 4, 10, 1, 8, 6, 12, 7, 
12, 2, 6, 5, 10, 8, 9, 7, 4, 11, 1, 3, 10, 12, 2, 7, 5, 11, 4, 8, 3, 1, 9, 6, 8, 6, 12, 10, 7, 5, 11, 3, 9, 2, 4, 1, 
6, 8, 9, 12, 2, 10, 7, 5, 1, 3, 11, 4, 1, 11, 10, 6, 12, 2, 4, 7, 8, 9, 5, 3, 4, 1, 6, 8, 3, 12, 2, 10, 9, 5, 7, 11, 
9, 4, 1, 2, 8, 6, 12, 11, 7, 3, 10, 5, 3, 9, 4, 1, 6, 8, 7, 12, 5, 2, 11, 10, 11, 2, 9, 4, 1, 5, 8, 3, 10, 12, 6, 7, 
5, 10, 3, 9, 2, 1, 6, 8, 11, 7, 12, 4, 7, 5, 11, 3, 10, 4, 1, 9, 12, 6, 8, 2, 2, 3, 5, 11, 9, 7, 10, 1, 6, 8, 4, 12, 
12, 8, 7, 5, 11, 3, 9, 4, 1, 10, 2, 6, 10, 12, 2, 7, 5, 11, 3, 6, 4, 1, 9, 8, 8, 6, 12, 10, 7, 9, 11, 5, 2, 4, 3, 1, 
6, 7, 8, 12, 4, 10, 5, 2, 3, 11, 1, 9, 1, 4, 10, 6, 12, 11, 7, 8, 2, 5, 9, 3, 4, 2, 3, 8, 6, 12, 1, 11, 7, 10, 5, 9, 
9, 10, 1, 3, 8, 6, 2, 7, 5, 4, 12, 11, 3, 9, 6, 1, 2, 8, 5, 12, 11, 7, 10, 4, 11, 3, 9, 4, 1, 2, 8, 10, 12, 6, 7, 5, 
5, 11, 4, 9, 7, 1, 6, 2, 10, 12, 3, 8, 7, 5, 11, 2, 9, 4, 12, 6, 3, 1, 8, 10, 2, 8, 5, 11, 4, 7, 10, 3, 1, 9, 6, 12, 
12, 1, 7, 5, 11, 10, 9, 4, 8, 3, 2, 6, 10, 12, 2, 7, 5, 3, 4, 9, 6, 8, 11, 1, 8, 6, 12, 10, 3, 5, 11, 1, 9, 2, 4, 7, 
6, 7, 8, 12, 10, 9, 3, 5, 4, 11, 1, 2, 1, 3, 10, 6, 12, 2, 8, 11, 5, 4, 9, 7, 4, 1, 8, 3, 6, 12, 11, 2, 7, 9, 10, 5, 
9, 4, 1, 7, 3, 8, 12, 5, 2, 6, 11, 10, 3, 9, 4, 1, 8, 10, 2, 7, 12, 5, 6, 11, 11, 10, 9, 4, 1, 6, 7, 12, 3, 8, 5, 2, 
5, 11, 6, 9, 4, 1, 3, 8, 10, 2, 7, 12, 7, 5, 11, 2, 10, 4, 6, 9, 8, 3, 12, 1, 2, 7, 5, 11, 9, 3, 10, 4, 1, 12, 8, 6, 
12, 8, 7, 5, 2, 11, 9, 1, 6, 10, 3, 4, 10, 12, 2, 8, 11, 5, 4, 6, 9, 7, 1, 3, 8, 6, 12, 10, 5, 7, 1, 3, 4, 11, 2, 9, 
6, 2, 3, 12, 7, 9, 5, 10, 11, 1, 4, 8, 1, 9, 10, 6, 12, 2, 7, 5, 3, 4, 8, 11, 4, 1, 6, 8, 10, 12, 11, 2, 9, 7, 3, 5, 
9, 4, 1, 2, 6, 8, 12, 11, 5, 3, 10, 7, 3, 10, 8, 1, 5, 7, 6, 12, 2, 9, 11, 4, 11, 3, 9, 4, 1, 6, 8, 10, 7, 5, 12, 2, 
5, 11, 3, 9, 4, 1, 2, 6, 8, 12, 7, 10, 7, 5, 11, 3, 9, 4, 1, 8, 12, 10, 2, 6, 2, 7, 5, 11, 3, 9, 10, 1, 6, 8, 4, 12, 
12, 2, 4, 5, 11, 3, 9, 7, 10, 6, 1, 8, 10, 12, 2, 7, 8, 5, 3, 9, 4, 11, 6, 1, 8, 6, 12, 10, 7, 11, 4, 3, 1, 2, 5, 9, 
6, 8, 7, 12, 2, 10, 5, 4, 11, 1, 9, 3, 1, 9, 10, 6, 12, 2, 7, 11, 5, 3, 4, 8, 4, 1, 6, 8, 10, 12, 3, 5, 7, 2, 11, 9, 
9, 4, 1, 2, 5, 8, 12, 10, 6, 7, 3, 11, 3, 10, 8, 9, 11, 7, 4, 1, 2, 12, 6, 5, 11, 3, 9, 4, 1, 6, 2, 7, 10, 5, 8, 12, 
5, 11, 3, 1, 4, 10, 6, 8, 12, 9, 7, 2, 7, 5, 11, 3, 9, 4, 1, 12, 8, 10, 2, 6, 2, 7, 5, 11, 3, 9, 10, 6, 4, 8, 12, 1, 
12, 2, 4, 5, 6, 1, 8, 9, 3, 11, 10, 7, 10, 12, 2, 7, 8, 11, 9, 3, 1, 6, 5, 4, 8, 6, 12, 10, 7, 5, 11, 2, 9, 4, 1, 3, 
6, 8, 7, 12, 2, 3, 5, 4, 11, 1, 9, 10 };
            }
        }
        internal static string m_SetConStringForTemplate;
        /// <summary>
        /// Write-only: storing the name and then calling DBModule.SetConStringForTable keeps the
        /// table connection string in step with the new name; the order matters, because the call
        /// runs after the field is set.
        /// </summary>
        public static string SetDBNameForTemplate
        {
            set
            {
                m_SetConStringForTemplate = value;
                DBModule.SetConStringForTable();
            }
        }


        /// <summary>
        /// Converts a day-number value into a DateTime. The date part comes from
        /// DtType.NumToDateType and the time of day from TmType.NumToTimeType, both fed the same
        /// number. The DateTime constructor throws ArgumentOutOfRangeException if either conversion
        /// leaves a field out of range, such as a day of 0.
        /// </summary>
        public static DateTime DaysToDateTime(double Days)
        {
            DtType Dt = new DtType();
            // The zero defaults are overwritten by the conversions below; if a conversion left
            // them at 0, the DateTime constructor would throw.
            Dt.Day = 0;
            Dt.Month = 0;
            Dt.Year = 0;
            TmType Tm = new TmType();
            Tm.Hour = 0;
            Tm.Minute = 0;
            Tm.Second = 0;

            Dt.NumToDateType(Days);
            Tm.NumToTimeType(Days);

            DateTime DstDt = new DateTime(Dt.Year, Dt.Month, Dt.Day, Tm.Hour, Tm.Minute, Tm.Second);            

            return DstDt;
        }

        #region Common Global Methods

        /// <summary>
        /// Compares two dates and retunrs values of 1 0 -1 which indicate respectively 
        /// greater than, equal to and less than
        /// </summary>
        /// <param name="Date1">DtType class instance of Date 1 set up</param>
        /// <param name="Date2">DtType class instance of Date 2 set up</param>
        /// <returns>1, 0 or -1 respectively for  >, = and < condition</returns>
        public static int CompareDates( DtType Date1 ,  DtType Date2)
        {
            
            try
            {
                if (Date1.Year < Date2.Year) return -1;
                else if (Date1.Year > Date2.Year) return 1;
                else if (Date1.Month < Date2.Month) return -1;
                else if (Date1.Month > Date2.Month) return 1;
                else if (Date1.Day < Date2.Day) return -1;
                else if (Date1.Day > Date2.Day) return 1;
                else return 0;
                
            }
            catch (Exception exc)
            {
                // Any exception, such as a null argument, is reported as equal (0) rather than
                // propagated, so callers cannot tell a failure from a tie.
                return 0;
            }
        }

        /// <summary>
        /// Maps a direction code 0-3 to 'N','S','E','W'; it is the inverse of the char overload
        /// below, and any other code throws.
        /// </summary>
        public static char DirectionLbl(byte Label )
        {
            switch (Label)
            {
                case 0 : return 'N';
                case 1 : return 'S';
                case 2 : return 'E';
                case 3 : return 'W';
                
                default :
                    throw new Exception("Direction not found");
            }
                  
        }

        /// <summary>
        /// Inverse of the byte overload: 'N','S','E','W' give 0-3. Only upper-case letters match;
        /// anything else falls out of the switch to the throw.
        /// </summary>
        public static byte DirectionLbl(char Label)
        {
            switch (Label)
            {
                case 'N': return 0;
                case 'S': return 1;
                case 'E': return 2;
                case 'W': return 3;
                
            }
            throw new Exception("Direction not found");
        }

        /// <summary>
        /// gets the Local dzone and auto correction values as per the list index
        /// The list for the Local and auto correction is displayed in the Acov screen 
        /// In this particular list 0-3 index are combinations of correction 
        /// index 4 and 5 represent values as per user input for latitude and longitude
        /// </summary>
        public static double GetTCorValFromIndex(int TCorLIndex)
        {
            
            switch (TCorLIndex)
	        {
		        case 0 : return (-1.0);
                case 1 : return (-2.0);
                case 2 : return (-0.5);
                case 3 : return ( 0 );
                case 4 : return ( 0 );
                case 5: return (-1);
                default : return ( 0 );
            }            
        }
        /// <summary>
        /// Gets the Aut. corr. value index
        /// </summary>
        /// <param name="TCorValue">should be DHS or place for Manual Inp</param>
        public static int  GetTCorListIndex(char TCorValue)
        {
            switch (TCorValue)
	        {
		        case 'D' : return ( 0 );
                case 'T' : return ( 1 );
                case 'H' : return ( 2 );
                case 'L' : return ( 3 );
                case 'S' : return ( 4 );
                case 'W' : return ( 5 );
                default: return (4);          
            }            
        }
        #endregion
        
        #region Header Table Language Settings
        /// <summary>
        /// Sets the thread-static LanguageName and LanguageHeaderCode from a numeric code. Codes
        /// 1-10 select a language whose header code equals the input. Every other code, including 0
        /// and 11 and above, falls back to English with header code 0. Because both fields are
        /// thread-static, this affects only the calling thread.
        /// </summary>
        public static void SetLanguageChanges(byte languagecode)
        {
            try {   
             switch (languagecode)
                {
                    case 1:
                        LanguageName = "Hindi";
                        LanguageHeaderCode = 1;
                        break;
                    case 2:
                        LanguageName = "Gujarati";
                        LanguageHeaderCode = 2;
                        break;
                    case 3:
                        LanguageName = "Marathi";
                        LanguageHeaderCode = 3;
                        break;
                    case 4:
                        LanguageName = "Tamil";
                        LanguageHeaderCode = 4;
                        break;
                    case 5:
                        LanguageName = "Telugu";
                        LanguageHeaderCode = 5;
                        break;
                    case 6:
                        LanguageName = "Thai";
                        LanguageHeaderCode = 6;
                        break;
                    case 7:
                        LanguageName = "Bengali";
                        LanguageHeaderCode = 7;
                        break;
                    case 8:
                        LanguageName = "Punjabi";
                        LanguageHeaderCode = 8;
                        break;
                    case 9:
                        LanguageName = "Nepali";
                        LanguageHeaderCode = 9;
                        break;
                    case 10:
                        LanguageName = "Oriya";
                        LanguageHeaderCode = 10;
                        break;
                    default:
                        LanguageName = "English";
                        LanguageHeaderCode = 0;
                        break;
                }            
            }
            catch (Exception Ex)
            {
            }
        }
        
        /// <summary>
        /// String form of the same mapping; the parameter hides the LanguageName field, which is
        /// why the assignments are qualified with GlobalFunction. Matching is case-sensitive, so
        /// "hindi" or a null name falls to the English default.
        /// </summary>
        internal static void SetLanguageChanges(string LanguageName)
        {
            try
            {
                switch (LanguageName)
                {
                    case "Hindi":
                        GlobalFunction.LanguageName = "Hindi";
                        GlobalFunction.LanguageHeaderCode = 1;
                        break;
                    case "Gujarati":
                        GlobalFunction.LanguageName = "Gujarati";
                        GlobalFunction.LanguageHeaderCode = 2;
                        break;
                    case "Marathi":
                        GlobalFunction.LanguageName = "Marathi";
                        GlobalFunction.LanguageHeaderCode = 3;
                        break;
                    case "Tamil":
                        GlobalFunction.LanguageName = "Tamil";
                        GlobalFunction.LanguageHeaderCode = 4;
                        break;
                    case "Telugu":
                        GlobalFunction.LanguageName = "Telugu";
                        GlobalFunction.LanguageHeaderCode = 5;
                        break;
                    case "Thai":
                        GlobalFunction.LanguageName = "Thai";
                        GlobalFunction.LanguageHeaderCode = 6;
                        break;
                    case "Bengali":
                        GlobalFunction.LanguageName = "Bengali";
                        GlobalFunction.LanguageHeaderCode = 7;
                        break;
                    case "Punjabi":
                        GlobalFunction.LanguageName = "Punjabi";
                        GlobalFunction.LanguageHeaderCode = 8;
                        break;
                    case "Nepali":
                        GlobalFunction.LanguageName = "Nepali";
                        GlobalFunction.LanguageHeaderCode = 9;
                        break;
                    case "Oriya":
                        GlobalFunction.LanguageName = "Oriya";
                        GlobalFunction.LanguageHeaderCode = 10;
                        break;
                    default:
                        GlobalFunction.LanguageName = "English";
                        GlobalFunction.LanguageHeaderCode = 0;
                        break;
                }
            }
            catch (Exception Ex)
            {
            }
        }
        #endregion

        #region HoraryData

        /// <summary>
        /// A fresh list is always created before the fill, so the caller never gets back a list
        /// from an earlier call.
        /// </summary>
        public static void GetCategoryFromHMaster(out ArrayList lst, byte languagecode)
        {
            SetLanguageChanges(languagecode);
            lst = new ArrayList();
            m_DBClass.GetCategory(ref lst);
        }
        /// <summary>
        /// The language is set on this thread before the query, because the DB call runs on the
        /// same thread and sees that language.
        /// </summary>
        public static void GetQuestionsFromHMaster(int category, ref DataTable dt, byte languagecode)
        {
            SetLanguageChanges(languagecode);
            m_DBClass.GetQuestionName(category, ref dt);
        }
        #endregion

        #region Muhurta Access
        /// <summary>
        /// dt is replaced by whatever the DB call returns; the table passed in is not filled in
        /// place.
        /// </summary>
        public static void GetCategoryFromMuhurtha(byte languagecode, ref DataTable dt)
        {
            SetLanguageChanges(languagecode);
            dt = m_DBClass.GetCategoryFromMuhurthaAccess();            
        }
        public static void GetSubCategoryFromMuhurtha(byte languagecode, ref DataTable dt, byte category)
        {
            SetLanguageChanges(languagecode);
            dt = m_DBClass.GetSubCategoryFromMuhurthaAccess(category);
        }
        public static void GetCategory_SubCatFromMuhurtha(byte languagecode, ref DataTable dt, byte category, byte subcategory)
        {
            SetLanguageChanges(languagecode);
            dt = m_DBClass.GetCategorySubCategoryFromMuhurthaAccess(category, subcategory);

        }
        #endregion

        /// <summary>
        /// Heading lookup that never throws: any exception from the DB call is swallowed and an
        /// empty string is returned. Unlike the edited variants, it passes the language code
        /// straight through instead of calling SetLanguageChanges.
        /// </summary>
        public static string GetTable_Header(string TableName, byte currentLangCode, byte index1)
        {
            string HeadName = string.Empty;

            try
            {
                string Tbhead = (m_DBClass.GetDBHeader(TableName, index1, currentLangCode));
                HeadName = Tbhead;
            }
            catch (Exception Ex)
            {
            }
            return HeadName;
        }

        /// <summary>
        /// Same as the overload above, narrowed to one column of the table; failures also come back
        /// as an empty string.
        /// </summary>
        public static string GetTable_Header(string TableName, string ColName, byte currentLangCode, byte index1)
        {
            string HeadName = string.Empty;

            try
            {
                string Tbhead = (m_DBClass.GetDBHeaderContinuation(TableName, ColName, index1, currentLangCode));
                HeadName = Tbhead;
            }
            catch (Exception Ex)
            {
            }
            return HeadName;
        }

        /// <summary>
        /// Notes counterpart of GetTable_Header; an exception gives an empty string rather than an
        /// error.
        /// </summary>
        public static string GetTable_Notes(string TableName, byte currentLangCode, byte index1)
        {
            string Notes = string.Empty;

            try
            {
                string TbNotes = (m_DBClass.GetDBNotes(TableName, index1, currentLangCode));
                Notes = TbNotes;
            }
            catch (Exception Ex)
            {
            }
            return Notes;
        }

        public static string GetTable_Notes(string TableName, string ColName, byte currentLangCode, byte index1)
        {
            string Notes = string.Empty;

            try
            {
                string TbNotes = (m_DBClass.GetDBNotesContinuation(TableName, ColName, index1, currentLangCode));
                Notes = TbNotes;
            }
            catch (Exception Ex)
            {
            }
            return Notes;
        }

        #region Table Head Get and Set

        /// <summary>
        /// Asks m_DBClass for the table's connection, then reads the heading from dtHeaderTable. It
        /// selects the row whose TableInfo is "MainHead" plus the index, with index 0 giving plain
        /// "MainHead" and 2 giving "MainHead2". If no row matches, or anything throws (for example
        /// dtHeaderTable still null), it returns an empty string.
        /// </summary>
        public static string GetTable_EditedHeader(string TableName, byte currentLangCode, byte index1)
        {
            string HeadName = string.Empty;
            try
            {
                SetLanguageChanges(currentLangCode);
                string Tindex = "";
                // Index 0 is deliberately left out of the key, so the first heading has no numeric
                // suffix.
                if (index1 > 0)
                {
                    Tindex = index1.ToString();
                }

                m_DBClass.GetConnectionForTable(TableName);
                // Only the first matching row is used if the table holds duplicates for the same
                // key.
                DataRow[] Head = dtHeaderTable.Select("TableInfo='MainHead" + Tindex + "'");
                if (Head.Length > 0)
                {
                    HeadName = Head[0]["Text"].ToString();
                }
            }
            catch (Exception Ex)
            {
            }
            return HeadName;
        }

        /// <summary>
        /// Same lookup as GetTable_EditedHeader with the key prefix "MainNotes"; index 3 selects
        /// "MainNotes3".
        /// </summary>
        public static string GetTable_EditedNotes(string TableName, byte currentLangCode, byte index1)
        {
            string Notes = string.Empty;
            try
            {
                SetLanguageChanges(currentLangCode);
                string Tindex = "";
                if (index1 > 0)
                {
                    Tindex = index1.ToString();
                }
                m_DBClass.GetConnectionForTable(TableName);
                DataRow[] Note = dtHeaderTable.Select("TableInfo='MainNotes" + Tindex + "'");
                if (Note.Length > 0)
                {
                    Notes = Note[0]["Text"].ToString();
                }
            }
            catch (Exception Ex)
            {
            }
            return Notes;
        }

        /// <summary>
        /// Same lookup with the prefix "BodyText"; an empty string means either no such row or a
        /// failure.
        /// </summary>
        public static string GetTable_EditedBody(string TableName, byte currentLangCode, byte index1)
        {
            string BodyText = string.Empty;
            try
            {
                SetLanguageChanges(currentLangCode);
                string Tindex = "";
                if (index1 > 0)
                {
                    Tindex = index1.ToString();
                }
                m_DBClass.GetConnectionForTable(TableName);
                DataRow[] body = dtHeaderTable.Select("TableInfo='BodyText" + Tindex + "'");
                if (body.Length > 0)
                {
                    BodyText = body[0]["Text"].ToString();
                }
            }
            catch (Exception Ex)
            {
            }
            return BodyText;
        }

        /// <summary>
        /// Same lookup with the prefix "NotesBodyText"; index 0 again uses the bare prefix.
        /// </summary>
        public static string GetTable_EditedNotesBody(string TableName, byte currentLangCode, byte index1)
        {
            string BodyText = string.Empty;
            try
            {
                SetLanguageChanges(currentLangCode);
                string Tindex = "";
                if (index1 > 0)
                {
                    Tindex = index1.ToString();
                }
                m_DBClass.GetConnectionForTable(TableName);
                DataRow[] body = dtHeaderTable.Select("TableInfo='NotesBodyText" + Tindex + "'");
                if (body.Length > 0)
                {
                    BodyText = body[0]["Text"].ToString();
                }
            }
            catch (Exception Ex)
            {
            }
            return BodyText;
        }
        #endregion

        #region HoraruSpeedWindow

        /// <summary>
        /// Sets the language, then passes the fields to UpdateHoraryData and returns the category
        /// number it yields.
        /// </summary>
        public static int SaveDataToHoraryMaster(UInt16 SDFlag, string mCategory, string mQuestion, string mHouse, string mPlanet, int CatNo, byte languagecode)
        {
            SetLanguageChanges(languagecode);
            int catno = 0;
            catno = m_DBClass.UpdateHoraryData(SDFlag,  mCategory, mQuestion, mHouse , mPlanet, CatNo);
            return catno;
        }
        #endregion

        #region Muhurta Special Show 

        /// <summary>
        /// Reloads the whole muhurta rule set into dtMaster, replacing any earlier table. The ORDER
        /// BY on category and sub index means callers can walk the rows grouped by category.
        /// </summary>
        public static void GetConnectionForMuhurta()
        {

            dtMaster = DBModule.GetDataTable("select CategoryIndex,SubIndex,FromTime,ToTime,Period,Nakshatra,Tithi,Karan,Yoga,Vaar,SunInSign,TaraBala,ChandraBala,SuryaBala,VivahSpecial,VastuSpecial,YatraSpecialCheck,PlanetCombust,InauspiciousYoga,InauspiciousTithi,AuspiciousYoga,AuspiciousTithi,MoonInHouse,LagnaNature,PlanetInHouse,Chaugharia,Hora,RahuKaal,[Direction_TimeSetting],MoonInSign,SpecialCheck,Eclipse,MahPaksh,SunInSign_Sayan from MuhurthaAccess order by categoryindex,subindex", "LeoMaster", true);
        }
        public static DataTable dtMaster;
        #endregion

        #region Transit Special

        public static void GetConnectionForTransit()
        {
        }
        #endregion

        #region Prediction

        /// <summary>
        /// Writes the prediction text through m_DBClass with the given encoding code; no language
        /// is set here, so the thread's current language is whatever an earlier call left.
        /// </summary>
        public static void UpdatePrediction(string strPrediction, byte EncodeCode)
        {
            m_DBClass.UpdatePrediction(strPrediction, EncodeCode);
        }

        /// <summary>
        /// Takes a language name instead of a code, using the string overload of SetLanguageChanges
        /// before opening the table.
        /// </summary>
        public static void GetConnectionForTable(string TableName, string LangName)
        {
            SetLanguageChanges(LangName);
            m_DBClass.GetConnectionForTable(TableName);
        }

        /// <summary>
        /// Thin wrapper over Compression.DecompressEngString, which relies on the dictionary loaded
        /// into dictindex and dictcontent.
        /// </summary>
        public static string DecompressEngString(Byte[] InputStr)
        {
            string strText = Compression.DecompressEngString(InputStr);
            return (strText);
        }

        public static void UpdateYogaPrediction(string strPrediction)
        {
            m_DBClass.UpdateYogaPrediction(strPrediction);
        }

        public static void UpdateYogaShloka(string strPrediction)
        {
            m_DBClass.UpdateYogaShloka(strPrediction);
        }

        public static void UpdateYogaName(string strPrediction)
        {
            m_DBClass.UpdateYogaName(strPrediction);
        }

        /// <summary>
        /// Result goes to the thread-static gPredictionText, not the return value; read it on this
        /// thread right after the call.
        /// </summary>
        public static void GetUserPrediction(string strsql, string TableName, byte currentLangCode)
        {
            SetLanguageChanges(currentLangCode);
            gPredictionText = m_DBClass.GetUserPrediction(strsql, TableName);            
        }

        /// <summary>
        /// fontFamilyName is set to empty first so the out parameter has a value even before the DB
        /// call assigns it.
        /// </summary>
        public static void GetUserPredictionWithColumnName(string strsql, string TableName, string ColName, out string fontFamilyName, byte currentLangCode)
        {
            fontFamilyName = "";
            SetLanguageChanges(currentLangCode);
            gPredictionText = m_DBClass.Get_GetUserPredictionWithColumnName(strsql, TableName, ColName, out fontFamilyName);
        }
        public static string PredictionEditText = string.Empty;
        public static string PredictionUpdateQueryStr = string.Empty;
        public static bool PredictionEditFlag = false;
        public static bool PredictionFromDBFlag = false;

        /// <summary>
        /// Initialised to the clock time at class initialisation and left unchanged here unless
        /// reassigned.
        /// </summary>
        public static DateTime  Dashadate   = System.DateTime.Now;
        /// <summary>
        /// Uses the ten-slot Getprediction key with nakshatra, charan and section in the first
        /// three slots and zeros in the rest.
        /// </summary>
        public static void GetNakshatraPrediction(string TableName, UInt16 pNakNo , UInt16 pCharanNo , UInt16 pSection ,byte currentLangCode)
        {
            SetLanguageChanges(currentLangCode);
            gPredictionText = m_DBClass.Getprediction( TableName,  pNakNo,  pCharanNo,  pSection, 0, 0,0,0, 0,0);            
        }

        /// <summary>
        /// Returns shlokas for the p.vichar , since the table 
        /// </summary>
        /// <param name="TableName">Table containing the shlokas.</param>
        /// <param name="pHouseNo">parivarth yoga number.</param>
        /// <param name="currentLangCode">Index selected from Language Combo.</param>
        public static void GetPayaVicharPrediction(string TableName, UInt16 pHouseNo, byte currentLangCode)
        {
            SetLanguageChanges(currentLangCode);
            // Only the second key slot is used, carrying the house number; all other slots are
            // zero.
            gPredictionText = m_DBClass.Getprediction(TableName, 0, pHouseNo, 0, 0, 0,0,0,0,0) ;            
        }

        public static void GetShlokas(string TableName, UInt16 Val1, UInt16 ShlokaNo, byte currentLangCode)
        {
            SetLanguageChanges(currentLangCode);
            // Shloka text is also returned through gPredictionText, while GetShlokasMeaning below
            // returns its text directly.
            gPredictionText = m_DBClass.GetShlokasEnglish(TableName, Val1 , ShlokaNo );            
        }

        

        public static string GetShlokasMeaning(string TableName, UInt16 Val1, UInt16 ShlokaNo, byte currentLangCode)
        {
            SetLanguageChanges(currentLangCode);
            string StrText = m_DBClass.GetShlokasMeaning(TableName, Val1, ShlokaNo);            
            return (StrText);
        }

        /// <summary>
        ///Gets the prediciton for sun , moon, and mars from the database
        /// </summary>
        /// <param name="TableName">Table to get the data from</param>
        /// <param name="pHouseNo">Planete position in the chart</param>
        /// <param name="pStrength">Stregth of the planet obatinaed from chart</param>
        /// <param name="currentLangCode">Selected Language</param>
        public static void GetSunMoonMarsPrediction(string TableName, UInt16 pHouseNo , UInt16 pStrength, byte currentLangCode)
        {
            SetLanguageChanges(currentLangCode);
            // House in the second key slot and strength in the tenth; the rest are zero.
            gPredictionText = m_DBClass.Getprediction(TableName, 0, pHouseNo, 0, 0, 0,0,0, 0,pStrength);            
        }


        ///<summary>
        ///Days of each month, February adjusted by CalcMonthDays
        ///</summary>
        public static int[] MonthDays = new int[13] { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        /// <summary>
        /// Resets February to 28 before the leap test, so a call for a common year undoes an
        /// earlier leap-year call. Example: 2024 sets 29 and 2023 sets 28 again.
        /// </summary>
        public static void CalcMonthDays(Int32 VarYear)
        {
            MonthDays[2] = 28;
            if (LeapYear(VarYear))
            {
                MonthDays[2] = 29;
            }
        }

        /// <summary>
        /// To calculate the normal date in case the entered date is out of bound
        /// </summary>
        /// <param name="Date">Day</param>
        /// <param name="Mnth">month</param>
        /// <param name="Yr">Year</param>
        public static void NormalDate(ref Int32 Date, ref Int32 Mnth, ref Int32 Yr)
        {
            // A day of 0 or less belongs to the month before, so the month is stepped back first;
            // the loop below then adds that month's length.
            if (Date <= 0)  { Mnth = Mnth - 1; }

            // Brings the month into 1-12 with one year step, e.g. month 0 of 2024 becomes month 12
            // of 2023.
            if (Mnth <= 0)
            {
                Mnth = Mnth + 12;
                Yr = Yr - 1;
            }
            else if (Mnth > 12)
            {
                Mnth = Mnth - 12;
                Yr = Yr + 1;
            }
            // February's length must match the year before the loop indexes MonthDays.
            GlobalFunction.CalcMonthDays(Yr);
            // Example: day 0, month 3, 2024 steps to month 2, gets 29 days, then day 0 + 29 = 29,
            // giving 29 Feb 2024. Day 32, month 12, 2023 gives day 1, month 13, which rolls to
            // month 1 of 2024.
            while (Date > MonthDays[Mnth] || Date < 1)
            {
                if (Date <= 0)
                {
                    // A negative day is raised by the month's length without changing the month;
                    // e.g. day -40 in month 2 of a common year becomes -12, then 16.
                    Date = MonthDays[Mnth] + Date;
                }
                else if (Date > MonthDays[Mnth])
                {
                    Date = Date - MonthDays[Mnth];
                    Mnth = Mnth + 1;
                    if (Mnth > 12)
                    {
                        Mnth = Mnth - 12;
                        Yr = Yr + 1;
                    }
                }
            }
        }
        /// <summary>
        /// provides for the leap year functionality
        /// </summary>
        /// <param name="VarYear">Varsh Year</param>
        /// <returns>returns true or falses to dependeing on teh leap year calculation</returns>
        public static bool LeapYear(Int32 VarYear)
        {
            // Gregorian rule: divisible by 4, except century years, which must also divide by 400.
            // So 2024 and 2000 are leap years, 1900 is not.
            if (VarYear % 4 == 0)
            {
                if (VarYear % 100 == 0)
                {
                    if (VarYear % 400 == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Prediction Key Variable Method
        /// </summary>
        
        public static void CalcPredictionKeysVars(String strVar, Int32 index1, Int32 predYear, out System.Collections.Hashtable plnLst, out Int32 count, out Byte retVal)
        {            
            // Outputs are set first so every path, including an unmatched name, returns defined
            // values.
            retVal = 0;
            plnLst = new Hashtable();
            count = 0;
            Byte x = 0;
            Byte y = 0;
            Byte w = 0;
            if (strVar == "Ascendant")
            {
                    // Sign numbers run 1-12; the lagna's sign is returned as is.
                    retVal = ActiveSet.Rasi[0];
            }
            else if (strVar == "AscendantLord")
            {
                retVal = Astronomy.RLord(ActiveSet.Rasi[0]);
            }
            else if (strVar == "Rasi")
            {
                    retVal = ActiveSet.Rasi[2];
            }
            else if (strVar == "RasiLord")
            {
                retVal = Astronomy.RLord(ActiveSet.Rasi[2]);
            }
            else if (strVar == "Nakshatra")
            {
                    // Moon's nakshatra, 1-27, as stored on the set.
                    retVal = ActiveSet.Nakshatra[2];
            }
            else if (strVar == "NakshatraLord")
            {
                retVal = Astronomy.nLord(ActiveSet.Nakshatra[2]);
            }
            else if (strVar == "Charan")
            {
                    // Each nakshatra spans 40/3 degrees and has four charans of 10/3 degrees, so
                    // degree*3/10 counts charans. Example: Moon at 45 degrees gives floor(13.5) =
                    // 13, 13 mod 4 = 1, charan 2.
                    retVal = (Byte)(Astronomy.Modulo(Math.Floor(ActiveSet.PlanetDegree[2] * 3.0 / 10.0), 4) + 1);
            }
            else if (strVar == "Yoga")
            {
                    // Sun plus Moon taken mod 360, scaled so 360 degrees maps to 27 yogas.
                    // Example: sum 100 gives 100*3/40 = 7.5, floor 7, yoga 8.
                    retVal = (Byte)(Math.Floor((Astronomy.Modulo(ActiveSet.PlanetDegree[1] + ActiveSet.PlanetDegree[2], 360.0) * 3.0 / 40.0) + 1));
                return;
            }
            else if (strVar == "Karan") // 180/6 = 30
            {
                // Moon minus Sun in 6-degree steps gives 0-59 half-tithi slots.
                y = (Byte)(Math.Floor(Astronomy.Modulo(ActiveSet.PlanetDegree[2] - ActiveSet.PlanetDegree[1], 360.0) / 6.0));
                // Slots 1-56 cycle through seven values; e.g. slot 10 gives (9 mod 7) = 2, so key
                // 3.
                w = (byte)((y - 1) % 7);
                // Slot 0 is mapped to 10 (key 11) and slots 57-59 to 7-9 (keys 8-10), replacing
                // the cyclic value.
                if (y == 0)
                {
                    w = 10;
                }
                else if (y > 56)
                {
                    w = (Byte)(y - 50);
                }
                retVal = (Byte)(w + 1);
            }

            else if (strVar == "Gana")
            {

                Byte[] AArr = new byte[27] { 
					1,2,3,2,1,2,1,1,3,3,
					2,2,1,3,1,3,1,3,3,2,
					2,1,3,3,2,2,1 };

                // The Moon's nakshatra (1-27) indexes the 27-entry table at position nakshatra -
                // 1; the same indexing is used by Yoni, Nadi and PayaNak.
                x = AArr[(ActiveSet.Nakshatra[2] - 1)];
                retVal = x;
            }
            else if (strVar == "Yoni")
            {
                Byte[] YArr = new byte[27] { 0,1,2,3,3,4,5,2,5,6,
					6,7,8,9,8,9,10,10,4,11,12,11,13,0,13,7,1 };

                y = YArr[(ActiveSet.Nakshatra[2] - 1)];
                // The table holds zero-based values, so 1 is added to make the key one-based.
                retVal = (Byte)(y + 1);
            }
            else if (strVar == "Nadi")
            {
                Byte[] NArr = new byte[27] { 
					1,2,3,3,2,1,1,2,3,3,
					2,1,1,2,3,3,2,1,1,2,
					3,3,2,1,1,2,3};

                Byte[] ANad = NArr;
                retVal = ANad[(ActiveSet.Nakshatra[2] - 1)];
                
            }
            else if (strVar == "Varan")
            {
                // Uses the sign number itself mod 4, not sign - 1 as Hansak does, so sign 4 gives
                // 1 here but 4 under Hansak.
                retVal = (Byte)((ActiveSet.Rasi[2]) % 4 + 1);
            }
            else if (strVar == "Vashya")
            {
                Byte[] VArr = new byte[12] { 1	,1	,2	,3	,4	,2	,2	,5	,2	,3	,2	,3};

                byte[] AVar = VArr;
                // Moon sign 1-12 indexes the 12-entry table.
                retVal = AVar[(ActiveSet.Rasi[2] - 1)];
            }
            else if (strVar == "Varga")
            {
                

                byte[] VArr = new Byte[108] {3,3,3,7,7,7,7,7,1,1,1,1,1,7,7,7,7,7,2,2,
	                                                2,2,2,3,2,2,8,8,8,8,8,4,4,4,4,4,6,6,6,6,6,4,4,4,4,
	                                                4,6,6,6,8,4,4,6,6,7,7,7,7,7,5,5,5,5,5,5,5,5,5,5,7,
	                                                7,7,7,7,6,6,6,5,6,4,6,6,3,3,2,2,2,2,2,2,2,2,2,8,8,
	                                                8,8,8,5,5,5,5,3,3,5,5,3,3};

                // Moon's longitude in charan units (0-108) picks one of 108 table slots; mod 108
                // keeps a value of exactly 360 degrees inside the table.
                y = (Byte)(Math.Floor(Astronomy.Modulo(ActiveSet.PlanetDegree[2] * 3.0 / 10.0, 108)));
                // The table value is folded into the range 1-8.
                x = ((byte)((VArr[y] - 1) % 8 + 1));
                retVal = (Byte)(x);
            }
            else if(strVar=="Yunja")
            {
                // Zero-based Moon nakshatra. 0-4 and 26 give key 1, 5-16 give key 2, 17-25 give
                // key 3.
                byte AYunj = (byte)(ActiveSet.Nakshatra[2] - 1);
                if (AYunj < 5 || AYunj == 26) { y = 0; };
                if (AYunj < 17 && AYunj >= 5) {y = 1;}
                if (AYunj < 26 && AYunj >= 17) { y = 2; }

                retVal =  (Byte)(y + 1);
            }
            else if(strVar=="Hansak")
            {
                // Moon sign folded into four groups: signs 1, 5 and 9 give 1, and signs 4, 8 and
                // 12 give 4.
                retVal = (Byte)((ActiveSet.Rasi[2] - 1) % 4 + 1);
            }
            else if (strVar == "PayaRasi")
            {
                byte AA = (byte)(ActiveSet.Rasi[2] - 1);
                byte BB = (byte)(ActiveSet.Rasi[0] - 1);
                // Moon sign counted from the lagna sign, the lagna's own sign being 1. Example:
                // lagna 10 and Moon 3 give (2 - 9 + 12) mod 12 + 1 = 6.
                retVal = (byte)(((AA - BB) + 12) % 12 + 1);
            }
            
            else if (strVar == "PayaNak")
            {
                Byte[] NArr = new byte[27] { 
					0,0,0,0,0,1,1,1,1,1,
					1,1,1,1,1,2,2,2,2,2,
					2,2,2,2,3,3,0};
                retVal = (Byte)(NArr[ActiveSet.Nakshatra[2] - 1] + 1);
            }
            else if (strVar == "SunSign")
            {
                retVal = ActiveSet.Rasi[1];
            }
            else if (strVar == "SunSignLord")
            {
                retVal = Astronomy.RLord(ActiveSet.Rasi[1]);
            }
            else if (strVar == "Sex")
            {
                // The set's stored sex value is passed through as the key.
                retVal = ActiveSet.Sex;
            }
            else if (strVar == "DateOfBirth")
            {
                retVal = (Byte)ActiveSet.DOB.Day;
            }
            else if (strVar == "YearOfBirth")
            {
                // The year is cast to a byte, so only its low 8 bits remain; e.g. 1987 becomes
                // 195.
                retVal = (Byte)ActiveSet.DOB.Year;
            }
            else if (strVar == "MonthOfBirth")
            {
                retVal = (Byte)ActiveSet.DOB.Month;
            }
            else if (strVar == "DayOfBirth") // Sun - 1 	Mon - 2 	Tue - 3 	Wed - 4 	Thu - 5 	Fri - 6 	Sat - 7 
            {
                // Day number shifted by zone/360 and by the correction in hours/24, then reduced
                // mod 7. The cast truncates, giving 1 for Sunday through 7 for Saturday as in the
                // comment above.
                retVal = (Byte)(Astronomy.Modulo(ActiveSet.DayNum + (ActiveSet.dZone / 360.0) - (ActiveSet.TCor / 24.0) - 1, 7) + 1);

            }
            else if (strVar == "TimeOfBirth")
            {
                Astronomy aCalendar = new Astronomy();
                aCalendar.SetAstroData();
                // The sunset for the birth day number is the only reference point used.
                double te = aCalendar.SunSet(ActiveSet.DayNum);
                TmType m_Tm = new TmType();
                m_Tm.NumToTimeType(te);
                UInt16 SubTime = 0;
                // A birth after sunset gives 2, otherwise 1.
                if (ActiveSet.DayNum > te)
                {
                    SubTime = 2;
                }
                else
                {
                    SubTime = 1;
                }
                retVal = (Byte)SubTime;
            }
            else if (strVar == "TithiOfBirth")
            {
                double dd = ActiveSet.PlanetDegree[1];
                double dd1 = ActiveSet.PlanetDegree[2];
                // Moon minus Sun in 12-degree tithis, folded into 1-15 within the fortnight.
                // Example: an elongation of 200 degrees gives tithi index 16, then 16 mod 15 = 1,
                // key 2.
                retVal = (Byte)((Byte)(Math.Floor(Astronomy.Modulo(dd1 - dd, 360.0) / 12.0)) % 15 + 1);
            }
            else if (strVar == "PakshaOfBirth")
            {
                double dd = ActiveSet.PlanetDegree[1];
                double dd1 = ActiveSet.PlanetDegree[2];
                // Same tithi index divided by 15: 0-14 give 1 and 15-29 give 2; the 200-degree
                // example gives 2.
                retVal = (Byte)(Math.Floor((Byte)(Math.Floor(Astronomy.Modulo(dd1 - dd, 360.0) / 12.0)) / 15.0) + 1);
            }
            else if(strVar == "RadicalNo")
            {
                    // Adds the two digits of the birth day and reduces mod 9, with 0 shown as 9.
                    // Example: day 28 gives 2 + 8 = 10, then 10 mod 9 = 1.
                    y =(Byte)( Math.Floor((double ) ActiveSet.DOB.Day / 10.0));
                    retVal = (Byte)( y + (ActiveSet.DOB.Day - (y * 10)));                    
                    retVal = (Byte)( retVal % 9);
                    if (retVal == 0) { retVal = 9; }                
            }
            else if (strVar == "LuckyNo")
            {
                // Sums every digit of day, month and four-digit year, then reduces mod 9 with 0
                // shown as 9. Example: 28/12/1987 gives 10 + 3 + 1 + 9 + 8 + 7 = 38, then 38 mod 9
                // = 2.
                y = (Byte)(Math.Floor((double)ActiveSet.DOB.Day / 10.0));
                retVal = (Byte)(y + (ActiveSet.DOB.Day - (y * 10)));
                y = (Byte)(Math.Floor((double)ActiveSet.DOB.Month / 10.0));
                retVal = (Byte)(retVal + (y + (ActiveSet.DOB.Month - (y * 10))));
                y = (Byte)(Math.Floor((double)(ActiveSet.DOB.Year / 1000)));
                retVal = (Byte)(retVal + (y));
                Int32 AA = ActiveSet.DOB.Year - (y * 1000);
                y = (Byte)(Math.Floor((double)AA / 100.0));
                retVal = (Byte)(retVal + (y));
                AA = AA - (y * 100);
                y = (Byte)(Math.Floor((double)AA / 10.0));
                retVal = (Byte)(retVal + (y));
                AA = AA - (y * 10);
                retVal = (Byte)(retVal + AA);
                retVal = (Byte)(retVal % 9);
                if (retVal == 0) { retVal = 9; }
            }

            #region Numerology
            else if (strVar == "NameTotal")//Total value
            {

                String[] Al = new String[35]{"A","B","C","D","E",
		                        "F","G","H","I","J",
		                        "K","L","M","N","O",
		                        "P","Q","R","S","T",
		                        "U","V","W","X","Y",
		                        "Z","1","2","3","4",
		                        "5","6","7","8","9"};

                byte[] Lb = new byte[] { 1, 2, 3, 4, 5, 8, 3, 5, 1, 1,
		                        2, 3, 4, 5, 7, 8, 1, 2, 3, 4,
		                        6, 6, 6, 5, 1, 7, 1, 2, 3, 4,
		                        5, 6, 7, 8, 9 };

                byte AA = 0;
                byte AA1 = 0;

                // The name is upper-cased so lower-case letters match the table; a null name
                // throws here.
                string AA2 = ActiveSet.Name.ToUpper();
                char[] AA3 = AA2.ToCharArray();

                int A3 = 0;
                // AA1 is set non-zero for each character and reset to 0 only when the character is
                // found. So characters outside A-Z and 1-9, such as spaces or '0', add nothing,
                // and A3 is only used while it points at the match.
                for(int A2=0;A2!=AA3.Length;A2++)
                {
                    AA1++;
                    for(A3=0;A3<35;A3++)
                    {
                        if (Al[A3] == AA3[A2].ToString())
                        {
                            AA1 = 0;
                            break;
                        }
                    }
                    // Adds the value at the matched position; the byte total wraps past 255 for
                    // very long names.
                    if(AA1==0)
                    AA+=Lb[A3];
                    
                }
                retVal = AA;
            }

            else if (strVar == "Tara")
            {
                Byte SB,SB1;
                SB = (Byte)MaleSet.Nakshatra[2];
                SB1 = (Byte)FemaleSet.Nakshatra[2];
                Byte A1 = (Byte)(SB - 1);
                Byte A2 = (Byte)(SB1 - 1);
                // Counts from the male nakshatra to the female one mod 27, then mod 9. Example:
                // male 3 and female 10 give 9 - 2 = 7, and 7 mod 9 = 7.
                retVal = (Byte)Astronomy.Modulo(A2 - A1, 27);
                retVal = (Byte)Astronomy.Modulo(retVal, 9);
            }
            #endregion
            else if (strVar == "PlanetNo" || strVar == "HouseNo" || strVar == "Number")
            {
                    // For these names the caller's index is itself the key.
                    retVal = (Byte)index1;

            }
            else if (strVar == "PlanetInHouse")
            {
                // House of planet index1 counted from the lagna sign. Example: lagna sign 5 and
                // planet sign 8 give 3 + 1 = 4.
                retVal = ((Byte) (Astronomy.Modulo(ActiveSet.Rasi[index1] - ActiveSet.Rasi[0], 12) + 1) );
            }
            else if (strVar == "HouseContainsPlanet")
            {
                // Sign occupying house index1: lagna sign plus index1 - 1, with a result of 0
                // taken as sign 12. Example: lagna 11, house 3 gives 13 mod 12 = 1.
                w = (Byte)(Astronomy.Modulo(ActiveSet.Rasi[0] + (index1 - 1), 12));
                if (w == 0) { w = 12; }
                count = 0;
                // Only planets 1-9 (Sun to Ketu) are checked; each match is stored under keys 0,
                // 1, 2, ... and count ends as the number found.
                for (int u = 1; u < 10; u++)
                {
                    if (w == ActiveSet.Rasi[u])
                    {
                        
                    plnLst.Add(count,u);
                    count++;
                    }
                }
                if (count > 0)
                {
                    // The first planet found is returned; the full list and count go back through
                    // plnLst and count.
                    retVal = Convert.ToByte(plnLst[0]);
                }
                else
                {
                    retVal = 20;// means no planet
                }
            }
            else if (strVar == "RasiInHouse")
            {
                // House number in which sign index1 falls, counted from the lagna sign as house 1.
                retVal = ((Byte)(Astronomy.Modulo(index1 - ActiveSet.Rasi[0], 12) + 1));

            }
            else if (strVar == "PlanetInRasi")
            {
                retVal = ActiveSet.Rasi[index1];

            }
            else if (strVar == "LordOfHouseInHouse")
            {
                w = (Byte)(Astronomy.Modulo(ActiveSet.Rasi[0] + (index1 - 1), 12));
                if (w == 0) { w = 12; }
                // Lord of the house's sign, found by RLord, whose own house is then computed as in
                // PlanetInHouse.
                y = Astronomy.RLord(w);
                retVal = ((Byte)(Astronomy.Modulo(ActiveSet.Rasi[y] - ActiveSet.Rasi[0], 12) + 1));

            }
            else if (strVar == "TransitPlanetStrength")
            {
                Byte Val1 = 0;
                Byte Val2 = 0;
                Prediction prodClass = new Prediction();
                // Both transit branches make the same AscendantAvg call: TransitPlanetStrength
                // returns its second output and TransitHouse its first.
                prodClass.AscendantAvg(predYear, (byte)(index1), ref Val1, ref Val2);
                retVal = Val2;
            }
            else if (strVar == "TransitHouse")
            {
                Byte Val1 = 0;
                Byte Val2 = 0;
                Prediction prodClass = new Prediction();
                prodClass.AscendantAvg(predYear, (byte)(index1), ref  Val1, ref  Val2);
                retVal = Val1;
            }
            else if (strVar == "LKVarshHouse")
            {
                Byte[] HArr = new Byte[10];
                Byte[] EArr = new Byte[10];
                Byte[] BArr = new Byte[10];

                LalKitab m_LK = new LalKitab();
                // Houses for predYear are filled first, because FillNekManda works from the filled
                // HArr.
                m_LK.FillVarshHouses(HArr, (Int16)(predYear));
                m_LK.FillNekManda(HArr, BArr, EArr);

                retVal = HArr[index1];
            }
            else if (strVar == "LKVarshGoodBad")
            {
                Byte[] HArr = new Byte[10];
                Byte[] EArr = new Byte[10];
                Byte[] BArr = new Byte[10];
                Byte[] GArr = new Byte[10];

                LalKitab semi1 = new LalKitab();
                semi1.FillVarshHouses(HArr, (Int16)(predYear));
                // Here the second array passed to FillNekManda is read, and a 0 entry is reported
                // as 1 while any other value is reported as 0.
                semi1.FillNekManda(HArr, GArr, BArr);

                retVal = GArr[index1];
                if (retVal == 0){ retVal = 1;}
                else{retVal = 0;}
            }
            
        }
        /// <summary>
        /// Dasha variant: index1 selects an entry of the dasha planet array, and pDashaFillValue
        /// must have at least 16 entries for the MDPlanetForAD branch. An unknown name returns 0.
        /// </summary>
        public static void CalcPredictionKeysVars(String strVar, Int32 index1,  Int16[] pDashaPlanet,  Double[] pDashaFillValue, out Byte retVal)
        {
            retVal = 0;
            if (strVar == "MDPlanet" || strVar == "ADPlanet")
            {
                retVal = (Byte)pDashaPlanet[index1];
            }
            else if (strVar == "HouseForMDAD")
            {
                // Planet number of the selected dasha entry is used as an index into
                // ActiveSet.Rasi, then counted from the lagna as in PlanetInHouse.
                retVal = (Convert.ToByte(Astronomy.Modulo(ActiveSet.Rasi[(int)(pDashaPlanet[index1])] - ActiveSet.Rasi[0], 12) + 1));
            }
            else if (strVar == "MDPlanetForAD")
            {
                // Slot 15 of the fill array is cast to a byte; any fractional part is dropped.
                retVal = (Byte)pDashaFillValue[15];
            }
        }

        #endregion
    }
}
