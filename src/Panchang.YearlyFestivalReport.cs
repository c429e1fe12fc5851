/*
 * Builds festival reports and tithi lookups for a Panchang from sunrise-based day numbers and from
 * transit rows read from the LeoMaster database. The report first checks the requested date
 * against the stored transit range. It then fills sub events and works out a padded loading window
 * and an exact reporting window from the month/year flag. Binary data is loaded for the padded
 * window, and both windows go to FindFestivals, which fills the five output tables. The report and
 * the tithi lookup both change GlobalFunction.Lmt, GlobalFunction.Lmt1 and shared work fields. The
 * location pair saves and restores the active latitude, longitude and zone, and must be called Set
 * first, then Restore.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

#region << Namespace >>

namespace DallaRa
{
    #region << Panchang >>

    public partial class Panchang
    {
        #region << Public Function Festival >>

        /// <param name="pMonthYearFlag"> 0- Current Date Based On From Date, 1- Current Month Festival, 2- Current Year Festival, 3- Current Kartick </param>
        public int PanchangYearlyFestivalReport(DtType piday, string PanchangFestivals, byte pMonthYearFlag, out Hashtable strFestival, out Hashtable strDate, out Hashtable strFestivalEventVal, out Hashtable strFestivalType, out Hashtable strFestivalVaar, byte langcode)
        {
            // The tables are created before either early return, so a date outside the stored
            // range still gives non-null, empty outputs and a count of 0.
            strFestival = new Hashtable();
            strDate = new Hashtable();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();

            // workTable3 is a shared field that is rebuilt with these nine columns on every call,
            // so its earlier contents are dropped.
            workTable3 = new DataTable();
            DataColumnCollection columns = workTable3.Columns;
            DataColumn[] dcs = new DataColumn[9];

            {
                dcs[0] = new DataColumn("GroupID", System.Type.GetType("System.Int32"));
                dcs[1] = new DataColumn("GroupName", System.Type.GetType("System.String"));
                dcs[2] = new DataColumn("Day", System.Type.GetType("System.Int32"));
                dcs[3] = new DataColumn("Month", System.Type.GetType("System.Int32"));
                dcs[4] = new DataColumn("Year", System.Type.GetType("System.Int32"));
                dcs[5] = new DataColumn("Vaar", System.Type.GetType("System.Int32"));
                dcs[6] = new DataColumn("FestName", System.Type.GetType("System.String"));
                dcs[7] = new DataColumn("Rule", System.Type.GetType("System.String"));
                dcs[8] = new DataColumn("Type", System.Type.GetType("System.String"));
                columns.AddRange(dcs);
            }

            // Count returned to the caller; it stays 0 on both early returns.
            int yearlyFestList = 0;
            try
            {
                TmType lTimeNoon=new TmType();
                lTimeNoon.StrToTmType("12:00:00");

                
                Astronomy aastrLE=new Astronomy();
                // Sunrise day number for the requested date, computed from its noon day number;
                // both range checks below compare it with sunrises at the stored bounds.
                double lFDate=aastrLE.SunRise(aastrLE.Days(piday, lTimeNoon));

                {
                    string strQueryStart = "Select StartDate from TransitHeader";
                    double lLSDate = Convert.ToDouble(DBModule.GetExecuteScalar(strQueryStart, "LeoMaster", true));
                    double lFBDate = aastrLE.SunRise(lLSDate);
                    // A date before the first stored sunrise returns 0 without loading any data.
                    if (lFDate < lFBDate)
                    {
                        return yearlyFestList;
                    }

                    string strQueryFini = "Select EndDate from TransitHeader";
                    double lLEDate = Convert.ToDouble(DBModule.GetExecuteScalar(strQueryFini, "LeoMaster", true));
                    double qlLEFDate = aastrLE.SunRise(lLEDate);
                    if (lFDate > qlLEFDate)
                    {
                        return yearlyFestList;
                    }
                }

                ///Fill Every Sub Events Based On Request
                FillSubEvents(PanchangFestivals, langcode);
                
                #region << Variable Declaration >>
                DtType lFinalDate = new DtType();
                DateTime lSsfDateTime,lEnfDateTime,lLoSDateTime,lLoEDateTime;
                #endregion

                #region << Local Example Data >>
                // Sets the shared limits to 12964 and 10964 before any calculation; GetMahOnTithi
                // sets the same values.
                GlobalFunction.Lmt = 964 + 12000;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
                #endregion


                #region << Festival Year}\ Report >>

                {
                    ///Declaration of Local From Date and To Date
                    ///Step 1
                    DtType lFromDt = new DtType();
                    // Flag 0 keeps the requested day, and flags 1 to 3 start from the first of the
                    // month, so 20/03/2024 with flag 1 starts at 01/03/2024.
                    lFromDt.Day = piday.Day;
                    ///If Reuest is Calculate Current Month Festival- Make as a First Day of Current Month
                    if (pMonthYearFlag >= 1)
                    {
                        lFromDt.Day = 1;
                    }

                    lFromDt.Month = piday.Month;
                    lFromDt.Year = piday.Year;
                    // The DateTime constructor throws ArgumentOutOfRangeException if piday does
                    // not form a valid calendar date.
                    DateTime lDt = new DateTime(lFromDt.Year, lFromDt.Month, lFromDt.Day);
                    ///Assume 5 Days before from Day
                    lSsfDateTime = lDt.AddDays(-5);

                    ///Date Time Current - Look if request is for Month, Year or Kartick
                    lDt = new DateTime(lFromDt.Year, lFromDt.Month, lFromDt.Day);

                    // Loading-window end: the from date plus nothing (flag 0), one month, one year
                    // or sixteen months, and then five more days.
                    if (pMonthYearFlag == 1)
                    {
                        lDt = lDt.AddMonths(1);
                    }
                    else if (pMonthYearFlag == 2)
                    {
                        lDt = lDt.AddYears(1);
                    }
                    else if (pMonthYearFlag == 3)
                    {
                        lDt = lDt.AddMonths(16);
                    }

                    ///Last day- take Prev Value and Add 5 Days
                    lLoSDateTime = lDt.AddDays(5);

                    ///Start Day
                    lEnfDateTime = new DateTime(lFromDt.Year, lFromDt.Month, lFromDt.Day);
                    // Reporting end: one month, one year or four months on, less one day, and
                    // equal to the start for flag 0. With flag 1 and 01/03/2024 this gives
                    // 31/03/2024, while the loading window runs from 25/02/2024 to 06/04/2024.
                    lDt = new DateTime(lFromDt.Year, lFromDt.Month, lFromDt.Day);
                    if (pMonthYearFlag == 1)
                    {
                        lDt = lDt.AddMonths(1);
                        lDt = lDt.AddDays(-1);
                    }
                    else if (pMonthYearFlag == 2)
                    {
                        lDt = lDt.AddYears(1);
                        lDt = lDt.AddDays(-1);
                    }
                    else if (pMonthYearFlag == 3)
                    {
                        lDt = lDt.AddMonths(4);
                        lDt = lDt.AddDays(-1);
                    }
                    ///End Day
                    lLoEDateTime = lDt;
                    ///Set Max-Min Date for Performance till here

                    lFinalDate.Day = lSsfDateTime.Day;
                    // Padded bounds copied into DtType for FillBinaryData; the loaded range is
                    // wider than the reporting range by at least five days on each side for every
                    // flag.
                    lFinalDate.Month = lSsfDateTime.Month;
                    lFinalDate.Year = lSsfDateTime.Year;
                    DtType lFinalEndDate = new DtType();
                    lFinalEndDate.Day = lLoSDateTime.Day;
                    lFinalEndDate.Month = lLoSDateTime.Month;
                    lFinalEndDate.Year = lLoSDateTime.Year;
                    ///Loading Binary Data from datbase
                    FillBinaryData(lFinalDate, lFinalEndDate);


                    #region << Calculating Loosely Hituva from Sunrise Basis >>
                    // FindFestivals receives the padded window (lSsfDateTime, lLoSDateTime) and
                    // the reporting window (lEnfDateTime, lLoEDateTime); it assigns all five
                    // output tables, and its result is the returned count.
                    yearlyFestList = FindFestivals(ref piday, out strFestival, out strDate, out strFestivalEventVal, out strFestivalType, out strFestivalVaar, langcode, ref lFinalDate, lSsfDateTime, lLoSDateTime, lEnfDateTime, lLoEDateTime);
                    #endregion

                }

                #endregion

            }
            catch (Exception)
            {
                ///Exception Raised Some Time
                throw;
            }
            return yearlyFestList;
        }
        #endregion

        #region << Common Private Function For Location, etc >>

        #region << Context Switch Of Location - IMportant >>
        /// <summary>
        /// Saves the active location's text forms in workText2 to workText4, then parses the new
        /// values. Calling it twice without a restore overwrites the saved texts with the already
        /// switched place, so Restore would return to that place, not the first one.
        /// </summary>
        private void SetLocationContext(String pstrlat, String pstrlong, String pstrzone)
        {
            ///Context of NG for Specific
            workText2 = GlobalFunction.ActiveSet.Latitude.LatLongToStrFull();
            workText3 = GlobalFunction.ActiveSet.Longitude.LatLongToStrFull();
            workText4 = GlobalFunction.ActiveSet.Zone.LatLongToStrFull();

            GlobalFunction.ActiveSet.Latitude.StrToLatLongType(pstrlat);
            GlobalFunction.ActiveSet.Longitude.StrToLatLongType(pstrlong);
            GlobalFunction.ActiveSet.Zone.StrToLatLongType(pstrzone);

            // Decimal degrees are recomputed from the parsed text so that code reading dZone,
            // dLongitude and dLatitude sees the new place.
            GlobalFunction.ActiveSet.dZone = GlobalFunction.ActiveSet.Zone.StrDeg();
            GlobalFunction.ActiveSet.dLongitude = GlobalFunction.ActiveSet.Longitude.StrDeg();
            GlobalFunction.ActiveSet.dLatitude = GlobalFunction.ActiveSet.Latitude.StrDeg();
            locationSwitched = true;
        }
        #endregion

        private void RestoreLocationContext()
        {
            // Does nothing unless SetLocationContext ran since the last restore, so a repeated
            // call cannot reapply the saved texts.
            if (!locationSwitched)
            {
                return;
            }
            ///Context of RG  for moon
            GlobalFunction.ActiveSet.Latitude.StrToLatLongType(workText2);
            GlobalFunction.ActiveSet.Longitude.StrToLatLongType(workText3);
            GlobalFunction.ActiveSet.Zone.StrToLatLongType(workText4);

            GlobalFunction.ActiveSet.dZone = GlobalFunction.ActiveSet.Zone.StrDeg();
            GlobalFunction.ActiveSet.dLongitude = GlobalFunction.ActiveSet.Longitude.StrDeg();
            GlobalFunction.ActiveSet.dLatitude = GlobalFunction.ActiveSet.Latitude.StrDeg();
            locationSwitched = false;
        }

        #endregion

        #region << Tithi Calendar >>

        /// <summary>
        /// Finds the first transit row, in Sno order between the sunrises of the two dates, whose
        /// field 2 halved plus one equals pTithi, and returns that row's field 4.
        /// </summary>
        public int GetMahOnTithi(DtType piday, DtType pEndDate, int pTithi)

        {

            ///Local function press here
            Astronomy aastrLE = new Astronomy();
            ///Get Noon TM From Global Session
            TmType lTimeNoon = new TmType();
            lTimeNoon.StrToTmType("12:00:00");

            ///Get Days Number From Date
            DtType lDate = new DtType();
            double lDaysNumber = 0;

            GlobalFunction.Lmt = 964 + 12000;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            lDate.Day = piday.Day;
            lDate.Month = piday.Month;
            lDate.Year = piday.Year;
            lDaysNumber = aastrLE.Days(lDate, lTimeNoon);

            ///Current Date Calculate
            workDouble3 = aastrLE.SunRise(lDaysNumber);
            // When the sunrise found from noon lies after that noon, the previous day's sunrise is
            // used, so the start is never later than the given noon.
            if (workDouble3 > lDaysNumber)
            {
                workDouble3 = aastrLE.SunRise(lDaysNumber - 1);
            }

            lDate.Day = pEndDate.Day;
            lDate.Month = pEndDate.Month;
            lDate.Year = pEndDate.Year;
            lDaysNumber = aastrLE.Days(lDate, lTimeNoon);

            ///Is Last Date Sunrise
            double lEndDate = aastrLE.SunRise(lDaysNumber);
            if (lEndDate > lDaysNumber)
            {
                lEndDate = aastrLE.SunRise(lDaysNumber - 1);
            }

            // Invariant culture keeps a decimal point in the day numbers whatever the machine
            // culture; ordering by Sno decides which matching row is found first.
            string lQueryForNG = "Select * from TransitMasterRec1_2000  where Date>=" + Convert.ToString(workDouble3, CultureInfo.InvariantCulture) + "  and Date<=" + lEndDate.ToString(CultureInfo.InvariantCulture) + " Order By Sno";

            DataTable lLocalTableForNG = DBModule.GetDataTable(lQueryForNG, "LeoMaster", true);

            ///Get Total Days From Modified Date - From Beginning to Start Date
            lDate.Day = piday.Day;
            lDate.Month = piday.Month;
            lDate.Year = piday.Year;

            byte localTithiIndex = 0;

            ///Loop for Heavy Calc
            for (int lLocalI = 0; lLocalI < lLocalTableForNG.Rows.Count; lLocalI++)
            {
                lDaysNumber = Convert.ToDouble(lLocalTableForNG.Rows[lLocalI]["Date"]);

                Convert.ToInt32(Astronomy.Modulo(workDouble3 + 0.25, 7));

                // Value needs at least seven comma-separated fields; fewer throws
                // IndexOutOfRangeException, and a non-numeric field or one above 255 throws from
                // Convert.ToByte.
                string[] TransitStrings = lLocalTableForNG.Rows[lLocalI]["Value"].ToString().Split(',');
                workByte6 = Convert.ToByte(TransitStrings[0]);
                workByte7 = Convert.ToByte(TransitStrings[1]);
                workByte4 = Convert.ToByte(TransitStrings[2]);
                // Integer division maps pairs of field 2 values to one number: 8 and 9 both give
                // 5, and 0 gives 1.
                workByte1 = (byte)(workByte4 / 2 + 1);
                workByte3 = Convert.ToByte(TransitStrings[3]);
                localTithiIndex = Convert.ToByte(TransitStrings[4]);
                workByte5 = Convert.ToByte(TransitStrings[5]);
                workByte8 = Convert.ToByte(TransitStrings[6]);
                // workByte2 takes field 4 of every row read, so with no match the last row's value
                // is returned, and with no rows the value workByte2 already held.
                workByte2 = localTithiIndex;

                // Stops at the first match, leaving the other work fields holding that row's
                // values for later readers.
                if (workByte1 == pTithi)
                {
                    break;
                }
            }

            return workByte2;
        }

        #endregion
    }
    #endregion
}
#endregion
