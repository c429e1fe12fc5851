/*
 * Builds the exact and padded date windows for a group festival report and passes them to
 * FindFestivals, and separately finds when body 1 enters a chosen 30-degree part of the circle.
 * PanchangGroupWise returns 0 with empty tables when the start day's sunrise falls outside the
 * TransitHeader StartDate..EndDate range. Otherwise it resets the shared workTable3 field, calls
 * FillSubEvents with the group name, FillBinaryData with the padded window and then FindFestivals,
 * whose count and tables become the result. FindSignEntryDate scans the transits that
 * CalcPlanetTransits reports between two dates and returns the day number of the first one in part
 * n - 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DallaRa
{
    //This is a Panchang class. Used to process Panchang on group basis
    public partial class Panchang
    {
        #region ** Group Wise Panchang **
        /// <summary>
        /// This function is used for Group
        /// </summary>
        /// <param name="piday">Start Date</param>
        /// <param name="PanchangFestivals">Group Name</param>
        /// <param name="pMonthYearFlag">Month or Year to be selected ahead of start date</param>
        /// <param name="strFestival">This hash table will be used to hold panchang</param>
        /// <param name="strDate">This hash table will be used to hold panchang date</param>
        /// <param name="strFestivalEventVal">This hash table will be used to hold panchang  timings</param>
        /// <param name="strFestivalType">This hash table will be used to hold panchang type</param>
        /// <param name="strFestivalVaar">This hash table will be used to hold day of the week for panchang date</param>
        /// <returns>returns integer</returns>
        public int PanchangGroupWise(DtType piday, string PanchangFestivals, byte pMonthYearFlag, int groupID,
            out System.Collections.Hashtable strFestival, out System.Collections.Hashtable strDate, out System.Collections.Hashtable strFestivalEventVal,
            out System.Collections.Hashtable strFestivalType, out System.Collections.Hashtable strFestivalVaar, byte langcode)
        {
            // All five out tables are created before the range checks because C# requires each out
            // parameter to be assigned on every return path, including the two early returns
            // below; on the normal path FindFestivals assigns them again, so the caller receives
            // its tables rather than these.
            strFestival = new System.Collections.Hashtable();
            strDate = new System.Collections.Hashtable();
            strFestivalEventVal = new System.Collections.Hashtable();
            strFestivalType = new System.Collections.Hashtable();
            strFestivalVaar = new System.Collections.Hashtable();
            // The shared workTable3 field is replaced, not cleared, by an empty table with the
            // nine columns declared next, so rows left by an earlier report are no longer
            // reachable through it.
            workTable3 = new DataTable();
            DataColumnCollection odcc = workTable3.Columns;
            DataColumn[] sdc = new DataColumn[9];
            sdc[0] = new DataColumn("GroupID", typeof(Int32));
            sdc[1] = new DataColumn("GroupName", typeof(string));
            sdc[2] = new DataColumn("Day", typeof(Int32));
            sdc[3] = new DataColumn("Month", typeof(Int32));
            sdc[4] = new DataColumn("Year", typeof(Int32));
            sdc[5] = new DataColumn("Vaar", typeof(Int32));
            sdc[6] = new DataColumn("FestName", typeof(string));
            sdc[7] = new DataColumn("Rule", typeof(string));
            sdc[8] = new DataColumn("Type", typeof(string));
            odcc.AddRange(sdc);
            int puTithi_count = 0;
            try
            {
                double dfsdate;
                string scmd;
                string scmd1;
                TmType Tob;
                Tob = new TmType();
                // Noon is the time of day for the requested date, so Days gives the middle of that
                // day and SunRise then yields the sunrise value that the two range checks compare.
                Tob.StrToTmType("12:00:00");
                Astronomy obj;
                obj = new Astronomy();
                double dt = obj.SunRise(obj.Days(piday, Tob));
                scmd = "Select StartDate from TransitHeader";
                // The TransitHeader bounds are read as single numbers through GetExecuteScalar and
                // are compared only after SunRise is applied, so both sides of each check are
                // sunrise values.
                double dfsdate1 = Convert.ToDouble(DBModule.GetExecuteScalar(scmd, "LeoMaster", true));
                dfsdate = obj.SunRise(dfsdate1);
                // A start day whose sunrise is earlier than the StartDate sunrise ends the call
                // with a count of 0 and the empty tables created above.
                if (dt < dfsdate)
                {
                    return puTithi_count;
                }
                scmd1 = "Select EndDate from TransitHeader";
                double dfedate1 = Convert.ToDouble(DBModule.GetExecuteScalar(scmd1, "LeoMaster", true));
                double dfedate = obj.SunRise(dfedate1);
                // The same early return applies to a start day after the EndDate sunrise; a value
                // equal to either bound passes both checks.
                if (dt > dfedate)
                {
                    return puTithi_count;
                }
                // FillSubEvents runs only after both range checks pass, and before the window is
                // built or FillBinaryData is called.
                FillSubEvents(PanchangFestivals, langcode);
                DtType dtp;
                dtp = new DtType();
                DateTime sd1;
                DateTime sd2;
                DateTime ed1;
                DateTime ed2;
                // Lmt becomes 12964 and Lmt1 becomes 10964 before any window work; the other
                // astronomy callers in this class set the same pair.
                GlobalFunction.Lmt = 12964;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
                {
                    dtp.Day = piday.Day;
                    // For a flag of 1 or more the window starts on the first of the start month; a
                    // flag of 0 keeps the given day and makes a one-day window.
                    if (pMonthYearFlag >= 1)
                    {
                        dtp.Day = 1;
                    }
                    dtp.Month = piday.Month;
                    dtp.Year = piday.Year;
                    DateTime dt1 = new DateTime(dtp.Year, dtp.Month, dtp.Day);
                    // sd1, two days before the window start, is the lower edge of the padded
                    // range; for a start of 1 March 2024 it is 28 February 2024.
                    sd1 = dt1.AddDays(-2);
                    dt1 = new DateTime(dtp.Year, dtp.Month, dtp.Day);
                    // Flags 1, 2 and 3 add one month, one year and sixteen months; any other value
                    // adds nothing, so a flag above 3 still moves the start to day 1 but leaves a
                    // one-day window.
                    if (pMonthYearFlag == 1)
                    {
                        dt1 = dt1.AddMonths(1);
                    }
                    else if (pMonthYearFlag == 2)
                    {
                        dt1 = dt1.AddYears(1);
                    }
                    else if (pMonthYearFlag == 3)
                    {
                        dt1 = dt1.AddMonths(16);
                    }
                    // sd2 lies two days past the span end: with flag 1 and a start of 1 March 2024
                    // the span reaches 1 April and sd2 is 3 April 2024.
                    sd2 = dt1.AddDays(2);
                    ed1 = new DateTime(dtp.Year, dtp.Month, dtp.Day);
                    dt1 = new DateTime(dtp.Year, dtp.Month, dtp.Day);
                    // ed2 is the last day inside the span, 31 March 2024 in the flag 1 example, or
                    // the start day itself when no span is added.
                    if (pMonthYearFlag == 1)
                    {
                        dt1 = dt1.AddMonths(1);
                        dt1 = dt1.AddDays(-1);
                    }
                    else if (pMonthYearFlag == 2)
                    {
                        dt1 = dt1.AddYears(1);
                        dt1 = dt1.AddDays(-1);
                    }
                    else if (pMonthYearFlag == 3)
                    {
                        dt1 = dt1.AddMonths(16);
                        dt1 = dt1.AddDays(-1);
                    }
                    ed2 = dt1;
                    // dtp is reused to carry sd1 as a DtType, so from here dtp and dte hold the
                    // padded window instead of the requested day.
                    dtp.Day = sd1.Day;
                    dtp.Month = sd1.Month;
                    dtp.Year = sd1.Year;
                    DtType dte = new DtType();
                    dte.Day = sd2.Day;
                    dte.Month = sd2.Month;
                    dte.Year = sd2.Year;
                    FillBinaryData(dtp, dte);
                    // FindFestivals receives the padded pair sd1..sd2 and the exact pair ed1..ed2,
                    // and its count is the value returned.
                    puTithi_count = FindFestivals(ref piday, out strFestival, out strDate,
                        out strFestivalEventVal, out strFestivalType, out strFestivalVaar, langcode,
                        ref dtp, sd1, sd2, ed1, ed2);
                    return puTithi_count;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return puTithi_count;
        }

        /// <summary>
        /// Returns the day number of the first transit of body 1 between sd and ed whose value lies
        /// in the 30-degree part n - 1, or 0 when none does, so n runs from 1 to 12; a transit
        /// value of 95.3 gives floor(95.3 / 30) = 3 and matches n = 4.
        /// </summary>
        private double FindSignEntryDate(DateTime sd, DateTime ed, int n)
        {
            byte f;
            f = 1;
            Astronomy obj;
            obj = new Astronomy();
            TmType tob;
            tob = GlobalFunction.ActiveSet.TOB;
            // The limits are set here as well, giving this method the same Lmt and Lmt1 values
            // whichever caller reaches it.
            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            DtType setDate;
            setDate = new DtType();
            // Both DateTime bounds reach Days through a "dd/MM/yyyy" string and StrToDtType, at
            // the active TOB time of day rather than at noon.
            setDate.StrToDtType(sd.ToString("dd/MM/yyyy"));
            double drTimeDate = obj.Days(setDate, tob);
            DtType setDate1;
            setDate1 = new DtType();
            setDate1.StrToDtType(ed.ToString("dd/MM/yyyy"));
            double drCalDTime = obj.Days(setDate1, tob);
            int i = 12;
            System.Collections.Hashtable htsDate = new System.Collections.Hashtable();
            System.Collections.Hashtable htsType = new System.Collections.Hashtable();
            System.Collections.Hashtable htsVaar = new System.Collections.Hashtable();
            System.Collections.Hashtable htsEvtVal = new System.Collections.Hashtable();
            double upTithi_date = 0;
            // CalcPlanetTransits takes the end day number before the start one, the order also
            // used in CallPlanetRasiEntry_FS; its count replaces the initial 12 and only keys
            // below that count are read.
            i = CalcPlanetTransits(f, drCalDTime, drTimeDate, out htsDate, out htsEvtVal, out htsVaar, false, 0);
            for (int upTithi_count = 0; upTithi_count < i; upTithi_count++)
            {
                // htsType gets the part index floor(value / 30), from 0 to 11, for each transit up
                // to the match; keys after the match are never filled.
                htsType[upTithi_count] = Convert.ToByte(Math.Floor(Convert.ToDouble(htsEvtVal[upTithi_count]) / 30));
                if (Convert.ToInt32(htsType[upTithi_count]) == n - 1)
                {
                    upTithi_date = Convert.ToDouble(htsDate[upTithi_count]);
                    break;
                }
            }

            // upTithi_date stays 0 when the count is 0 or no transit matches, so a 0 result means
            // no entry into that part between sd and ed.
            return upTithi_date;
        }
        #endregion
    }
}
