/*
 * Holds the settings, computed coordinate values and lookup tables that the rest of the program
 * shares through static fields of GlobalFunction. ActiveSet supplies dZone to
 * DtType.NumToDateType, so it must be set before day numbers are converted.
 */
using System;
using System.Data;

namespace DallaRa
{
    public struct ParaSetStruct
    {
        public string PlaceName;
        public double Lat;
        public double Lon;
        public double AyaNum0;
        public string CalcMethod;
        public string TimeFormat;
        public string DateFormat;
        /// <summary>
        /// NumToDateType adds dZone/360 of a day, so a value of 90 shifts the result by a quarter
        /// day.
        /// </summary>
        public double dZone;
        public bool DSTOn;

    }
    public struct Coord
    {
        public double dLatit;
        public double dLongit;
        public double AyaNum;
        public double NutNum;
        public double OblihuityTrue;
        public double OblihuityMean;
        public double GMSTidian;
        public double LMSTidian;
        public double LATidian;
        public double dMJDE2000;
        public double dMJDE;
        public double Hindu_Agni_point;
        public double Hindu_manda_sphuta;
        public double Hindu_moon_anomaly;
        public double Hindu_moon_node_point;
        public double Hindu_sight_point;
        public double Hindu_Yoga_point;
        public double Hindu_Sun_Point;
        public double Hindu_Chandra_Point;
    }
    public class GlobalFunction
    {

        /// <summary>
        /// Static, so one copy serves the whole process. The DataTable fields stay null until they
        /// are assigned.
        /// </summary>
        public static ParaSetStruct ActiveSet;
        public static Coord ActiveCoord;
        public static DataTable Weekday_Table;
        public static DataTable Solarmonth_Table;
        public static DataTable Lunarmonth_Table;
        public static DataTable Paksha_Table;
        public static DataTable Tithi_Table;
        public static DateTime DateTimeActive_Original;
        public static DateTime DateTimeActive_Sunset;
        public static DateTime DateTimeActive_Sunrise;
        public static DateTime DateTimeRef;


    }
}
