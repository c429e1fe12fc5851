/*
 * Finds the dates of one event in each of twenty yearly windows and returns them as strings in
 * strDate under keys 0, 1, 2 in the order found, with their count as the result. After a
 * TransitHeader range check, each year pass calls FillBinaryData for the window padded by two
 * days, and eventCat picks the method: a fixed calendar day (1), Mah and Tithi runs from
 * DTBinaryFile matched against a SpecialRule time window (2, 3, 4, 8), a weekday after a fixed
 * date (5), FindSignEntryDate (6) or CalculateTransit searches (7, 9). Cases 2 to 9 read
 * EventMaster and may switch location around their work.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections;

namespace DallaRa
{
    /// <summary>
    /// This Panchang classs is used for calculating day wise and festival wise Panchang.
    /// </summary>
    public partial class Panchang
    {
        /// <summary>
        /// This method is used for calculating festival wise Panchang.It has code written for calculating various events.
        /// </summary>
        /// <param name="piday">pass today's date as value of type DtType</param>
        /// <param name="eventVal">event Value</param>
        /// <param name="eventCat">Event Category</param>
        /// <param name="eventID">Event ID</param>
        /// <param name="eventText">eventText</param>
        /// <param name="strDate">Hashtable that returns calculated dates for festivals within the next 20 years</param>
        /// <returns>returns the count of dates for which festivals are calculated</returns>
        public int PanchangFestivalWise(DtType piday, double eventVal, int eventCat, int eventID, string eventText, out Hashtable strDate)
        {
            Astronomy astr = null;
            double t1;
            string strFilePath;
            double t2;
            int iReturn = 0;
            // strDate exists before the range checks, so both early returns give the caller an
            // empty table and a count of 0.
            strDate = new Hashtable();
            string datetemp = string.Empty;
            TmType ptime = new TmType();
            TmType tempmoon = new TmType();
            // ptime is set to noon once and is the time of day for every Days call below, so a
            // DtType date is taken at the middle of its day before SunRise or SunSet is applied.
            ptime.StrToTmType("12:00:00");
            int x = 0;
            try
            {
                astr = new Astronomy();
                // t1 is the sunrise of the requested day; the TransitHeader StartDate and EndDate
                // values are turned into sunrise values the same way before the comparisons.
                t1 = astr.SunRise(astr.Days(piday, ptime));

                strFilePath = "Select StartDate from TransitHeader";
                t2 = Convert.ToDouble(DBModule.GetExecuteScalar(strFilePath, "LeoMaster", true));
                t2 = astr.SunRise(t2);
                // A requested sunrise before the StartDate sunrise returns 0 at once, and no year
                // pass runs.
                if (t1 < t2)
                {
                    return iReturn;
                }
                else
                {
                    strFilePath = "Select EndDate from TransitHeader";
                    t2 = Convert.ToDouble(DBModule.GetExecuteScalar(strFilePath, "LeoMaster", true));
                    t2 = astr.SunRise(t2);
                    // A requested sunrise after the EndDate sunrise also returns 0; the check
                    // covers only the requested day, not the later years the loop scans.
                    if (t1 > t2)
                    {
                        return iReturn;
                    }
                }

                DtType dtTempSD = new DtType(), tempEndDate = new DtType(), temp3 = new DtType();
                DateTime startDate, endDate, firstDate, lastDate, tempDT, tempDate3;

                // Lmt and Lmt1, 12964 and 10964, are set once for all twenty passes; case 6
                // reaches FindSignEntryDate, which sets the same values again.
                GlobalFunction.Lmt = 12964.0;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

                string[] strdata = Masas.Split(',');
                DataRow[] drTempArr, drSubArr, drtemp;
                int tempMasa, tempLunation;
                // d4 and d5 hold the SRDays values bounding the current Tithi run, d and d2 the
                // start and end of the timing window, d9 and d10 the bounds of a neighbouring run
                // or a transit time; these locals carry over between passes and cases, so a branch
                // that does not assign one reads its earlier value.
                double d = 0, d2 = 0, t4 = 0, sunSet = 0, sunSet1 = 0, sunRise1 = 0, dSunRise1 = 0, dSunSet1 = 0, d1 = 0, d3 = 0, d4 = 0, d5 = 0, d7 = 0, d8 = 0, d9 = 0, d10 = 0, d11 = 0, d12 = 0, d15 = 0, d16 = 0;
                double tempd = 0, temp1 = 0, temp2 = 0, tempDouble = 0, sunRise2 = 0;
                double sunRise = 0;
                byte iTemp = 0, iTemp2 = 0;
                string[] strDataSplit = new string[] { "" };
                string[] strDataSplit2 = new string[] { "" };
                // Place fields are split on this separator, and parts 2, 3 and 4 go to
                // SetLocationContext, so a non-empty Place needs at least five parts or the
                // indexing throws.
                string strPos = "*#*";
                // index1 is the extra day offset from SpecialRule field 3, index2 chooses day 1 or
                // 2 when a run covers the whole window (field 1), and index3 chooses the day when
                // a run lies inside the window (field 2); 0 in index2 or index3 is read as 1.
                int srNo = 0, index1 = 0, index2 = 0, index3 = 0, index4 = 0, index5 = 0, index6 = 0, index8 = 0, flag1 = 0;
                int Amanta = 0;
                int masanum1 = 0;
                char ayanamsaname = 'L';
                masaNumber = 0;
                datetemp = "";
                int sign1 = 0;
                DataTable dt = new DataTable();
                int kulk = 0, loopCount = 0, dayShift = 0;
                DayOfWeek day1;
                DtType dttmp;
                dttmp = default(DtType);
                // dttmp keeps the requested year, so the loop bound below stays fixed while
                // piday.Year is rewritten on every pass.
                dttmp.StrToDtType(piday.DateToStr());
                // eventVal packs two numbers: 715 gives tempMasa 7 and tempLunation 15.
                // Convert.ToInt32 rounds to the nearest whole number, so 715.6 gives tempLunation
                // 16.
                tempMasa = Convert.ToInt32(Math.Floor(eventVal / 100));
                tempLunation = Convert.ToInt32(eventVal % 100);
                // Twenty passes run, one per year from the requested year; a pass may add no date,
                // one date, or in cases 2, 4 and 9 several dates.
                for (int test = dttmp.Year; test < dttmp.Year + 20; test++)
                {
                    kulk = 0;
                    // piday.Year is overwritten with the pass year, so the cases that read piday
                    // (1, 5 and 7) work in that year.
                    piday.Year = test;
                    dtTempSD.Day = 1;
                    dtTempSD.Month = piday.Month;
                    dtTempSD.Year = piday.Year;
                    // Each pass starts from the first of the requested month: a request of 10
                    // April 2024 gives 1 April 2024 on the first pass and 1 April 2025 on the
                    // second.
                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                    // startDate and endDate pad the year by two days each side, 30 March 2024 and
                    // 3 April 2025 in that example, and form the range given to FillBinaryData.
                    startDate = tempDT.AddDays(-2.0);
                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                    tempDT = tempDT.AddYears(1);
                    endDate = tempDT.AddDays(2.0);
                    // firstDate and lastDate form the exact inclusive year, 1 April 2024 to 31
                    // March 2025 in the example, used by every range check before a date is added.
                    firstDate = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                    tempDT = tempDT.AddYears(1);
                    tempDT = tempDT.AddDays(-1);
                    lastDate = tempDT;
                    // dtTempSD and tempEndDate take the padded bounds; once FillBinaryData has
                    // been given them, both are reused as working dates by the cases.
                    dtTempSD.Day = startDate.Day;
                    dtTempSD.Month = startDate.Month;
                    dtTempSD.Year = startDate.Year;
                    tempEndDate = new DtType();
                    tempEndDate.Day = endDate.Day;
                    tempEndDate.Month = endDate.Month;
                    tempEndDate.Year = endDate.Year;
                    // FillBinaryData is called once per pass for the padded year, before any
                    // DTBinaryFile select in the switch.
                    FillBinaryData(dtTempSD, tempEndDate);
                    // An eventCat outside 1 to 9 matches no case, so that pass adds nothing.
                    switch (eventCat)
                    {
                        // Case 1 reads eventVal as a month and day: 114 means 14 January.
                        case 1:
                            dtTempSD.Month = Convert.ToInt32(Math.Floor(eventVal / 100));
                            dtTempSD.Day = Convert.ToInt32(eventVal % 100);
                            dtTempSD.Year = piday.Year;
                            // new DateTime throws ArgumentOutOfRangeException for a day that does
                            // not exist, such as eventVal 230, or 229 in a year that is not a leap
                            // year; the outer catch restores the location and rethrows.
                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                            // The date is tried in the pass year first: with a window of 1 April
                            // 2024 to 31 March 2025, 14 January 2024 lies before it.
                            if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                            {
                                datetemp = dtTempSD.DateToStr();
                                strDate.Add(x, datetemp);
                                x++;
                            }
                            else
                            {
                                // The next year is tried next, and 14 January 2025 is added; a
                                // date outside both tries adds nothing for this pass.
                                dtTempSD.Year = piday.Year + 1;
                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                {
                                    datetemp = dtTempSD.DateToStr();
                                    strDate.Add(x, datetemp);
                                    x++;
                                }
                            }
                            break;
                        // Case 2 finds the runs of Tithi tempLunation within Mah tempMasa - 1 in
                        // DTBinaryFile, finds the day whose timing window fits each run, applies
                        // the SpecialRule day choices and the named adjustments, and adds the date
                        // when it lies in the pass window.
                        case 2:
                            // strDataSplit and strdata are reset so that an event without
                            // SpecialRule uses the default sunrise window rather than the previous
                            // pass's rule.
                            strDataSplit = new string[] { "" };
                            strdata = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            // The EventMaster row is read again on each pass; dt.Rows[0] below
                            // throws IndexOutOfRangeException when eventID has no row.
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                // The location is switched before any sunrise, sunset or moon time
                                // is computed, and the matching RestoreLocationContext runs at the
                                // end of this case.
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                // SpecialRule is a comma list: field 0 names the window or rule,
                                // and fields 1, 2 and 3 feed index2, index3 and index1.
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            // With AdhikMahRule 1 a second Mah value is accepted: for tempMasa 7,
                            // a Tithi below 16 matches Mah 6 or 18, and a Tithi of 16 or more
                            // matches Mah 6 or 19.
                            if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                            {
                                if (tempLunation < 16)
                                    drTempArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                else
                                    drTempArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            }
                            else
                            {
                                // Without AdhikMahRule only Mah tempMasa - 1 matches, so tempMasa
                                // 7 selects Mah 6; ordering by SRDays puts the rows in time order
                                // for the run scan.
                                drTempArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            }
                            // MasikFestivalFlag 1 sets flag1, which lets the row loop go on to
                            // later runs instead of stopping after the first; flag1 is not reset,
                            // so it stays set for the remaining passes.
                            if (Convert.ToInt32(dt.Rows[0]["MasikFestivalFlag"]) == 1)
                            {
                                flag1 = 1;
                            }
                            if (drTempArr.Length > 0)
                            {
                                for (int iti = 0; iti < drTempArr.Length; iti++)
                                {
                                    index2 = 0;
                                    index3 = 0;
                                    index1 = 0;
                                    // srNo points to the row just before the first matching row,
                                    // and its SRDays becomes d4, the lower bound of the run.
                                    srNo = Convert.ToInt32(drTempArr[iti]["SrNo"]) - 1;
                                    drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                    if (drtemp.Length > 0)
                                    {
                                        d4 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                        // dtTempSD starts on the date of d4, the first day the
                                        // window search tries.
                                        dtTempSD.NumToDateType(d4);
                                        index4 = 0;
                                        kulk = 0;
                                        // The scan extends the run while SrNo stays consecutive:
                                        // with srNo 100 and matches 101, 102 and 130, rows 101 and
                                        // 102 extend it, 130 ends it, and index4 is left on the
                                        // 102 row.
                                        for (int test1 = iti; test1 < drTempArr.Length; test1++)
                                        {
                                            kulk++;
                                            if (Convert.ToInt32(drTempArr[test1]["SrNo"]) != srNo + kulk)
                                                break;
                                            else
                                                index4 = test1;
                                        }
                                        // Setting iti to index4 makes the for loop resume after
                                        // this run, so with flag1 set the next pass starts at the
                                        // next separate run, 130 in the example.
                                        srNo = Convert.ToInt32(drTempArr[index4]["SrNo"]);
                                        iti = index4;
                                        drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                        if (drtemp.Length > 0)
                                        {
                                            // d5 is the SRDays of the run's last row; the loop
                                            // below compares the span d4..d5 with the window
                                            // d..d2.
                                            d5 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                            // Each pass builds the window for dtTempSD; the loop
                                            // repeats only while the run starts after the window
                                            // start and ends after its end, moving one day each
                                            // time.
                                            while (true)
                                            {
                                                // sunRise1 and sunSet1 come from SunRise and SunSet
                                                // taken 1.5 and 1.0 day numbers later, giving the
                                                // following day's values, which bound the window
                                                // ends.
                                                sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                sunRise1 = astr.SunRise(sunRise + 1.5);
                                                sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                sunSet1 = astr.SunSet(sunSet + 1.0);
                                                // dSunRise1 is the sunrise-to-sunset gap in TimeNum
                                                // units divided by 15 and by 24, one fifteenth of
                                                // daylight: with TimeNum values 6 and 18 it is 12 /
                                                // 15 / 24 = 0.0333.
                                                dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                                                // dSunSet1 does the same for the night, adding 24 so
                                                // the gap wraps past midnight: sunrise 6 and sunset
                                                // 18 give (6 - 18 + 24) / 15 / 24 = 0.0333.
                                                dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                                // d3 and d1 are the daylight and night fifteenths of
                                                // the following day, used to place window ends on
                                                // that day.
                                                d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                                d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                                // d starts at sunrise; the key branches below
                                                // replace d and d2, and a key that matches no branch
                                                // leaves d at sunrise and d2 at its earlier value.
                                                d = sunRise;
                                                if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                                                {
                                                    // The listed names are rules rather than window
                                                    // keys; they skip this block and take their windows
                                                    // from the else branch further down.
                                                    if (strDataSplit[0].Equals("Eka") == false && strDataSplit[0].Equals("Vid") == false && strDataSplit[0].Equals("PVid") == false && strDataSplit[0].Equals("Holika") == false && strDataSplit[0].Equals("Nav") == false && strDataSplit[0].Equals("Dash") == false && strDataSplit[0].Equals("Janma") == false && strDataSplit[0].Equals("Krish") == false && strDataSplit[0].Equals("Rath") == false && strDataSplit[0].Equals("Vaman") == false && strDataSplit[0].Equals("SDurga") == false && strDataSplit[0].Equals("SPuja") == false && strDataSplit[0].Equals("SAva") == false && strDataSplit[0].Equals("SBali") == false && strDataSplit[0].Equals("SVisar") == false)
                                                    {
                                                        // SR is the window from this sunrise to the
                                                        // following one.
                                                        if (strDataSplit[0].Equals("SR"))
                                                        {
                                                            d2 = astr.SunRise(d + 1.5);
                                                        }
                                                        else if (strDataSplit[0].Equals("SS"))
                                                        {
                                                            // SS moves the window start to sunset and ends it at
                                                            // the following sunset.
                                                            d = sunSet;
                                                            d2 = astr.SunSet(d + 1.0);
                                                        }
                                                        else if (strDataSplit[0].Equals("N"))
                                                        {
                                                            // N starts at sunRise + 0.5 less the sunrise hour
                                                            // over 24: a sunRise of 5000.25 with NumToHours 6
                                                            // gives 5000.5, and the window lasts exactly one day
                                                            // number.
                                                            d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                                            d2 = d + 1.0;
                                                        }
                                                        else if (strDataSplit[0].Equals("Mid"))
                                                        {
                                                            // Mid adds 1.0 instead of 0.5, so the same example
                                                            // gives 5001.0, half a day number after N.
                                                            d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                                            d2 = d + 1.0;
                                                        }
                                                        else if (strDataSplit[0].Equals("MR"))
                                                        {
                                                            // MR runs from the moonrise on dtTempSD to the
                                                            // moonrise on the date of d + 1; tempEndDate, no
                                                            // longer needed as a padded bound, holds that next
                                                            // date.
                                                            tempmoon = astr.MoonRise(dtTempSD);
                                                            d = astr.Days(dtTempSD, tempmoon);
                                                            tempEndDate.NumToDateType(d + 1.0);
                                                            tempmoon = astr.MoonRise(tempEndDate);
                                                            d2 = astr.Days(tempEndDate, tempmoon);
                                                        }
                                                        else if (strDataSplit[0].Equals("MS"))
                                                        {
                                                            // MS is built the same way from moonset times.
                                                            tempmoon = astr.MoonSet(dtTempSD);
                                                            d = astr.Days(dtTempSD, tempmoon);
                                                            tempEndDate.NumToDateType(d + 1.0);
                                                            tempmoon = astr.MoonSet(tempEndDate);
                                                            d2 = astr.Days(tempEndDate, tempmoon);
                                                        }
                                                        else if (strDataSplit[0].Equals("D1"))
                                                        {
                                                            // D1 to D5 split daylight into five parts of three
                                                            // fifteenths: Dk starts at the end of part k today,
                                                            // sunRise + 3k fifteenths, and ends where part k
                                                            // begins on the following day.
                                                            d = sunRise + 3.0 * dSunRise1;
                                                            d2 = sunRise1;
                                                        }
                                                        else if (strDataSplit[0].Equals("D2"))
                                                        {
                                                            // For D2 with dSunRise1 and d3 both 0.0333, d is
                                                            // sunRise + 0.2 and d2 is sunRise1 + 0.1.
                                                            d = sunRise + 6.0 * dSunRise1;
                                                            d2 = sunRise1 + 3 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("D3"))
                                                        {
                                                            // D3 starts nine fifteenths after sunrise, 0.3 in
                                                            // the example, and ends six fifteenths after the
                                                            // following sunrise.
                                                            d = sunRise + 9.0 * dSunRise1;
                                                            d2 = sunRise1 + 6 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("D4"))
                                                        {
                                                            d = sunRise + 12.0 * dSunRise1;
                                                            d2 = sunRise1 + 9 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("D5"))
                                                        {
                                                            // D5 adds all fifteen fifteenths, so its start
                                                            // equals sunrise plus the whole daylight span, and
                                                            // it ends twelve fifteenths into the following day.
                                                            d = sunRise + 15.0 * dSunRise1;
                                                            d2 = sunRise1 + 12 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("N1"))
                                                        {
                                                            // N1 to N5 apply the same five-part split to the
                                                            // night, counting from sunset with dSunSet1 today
                                                            // and from sunSet1 with d1 on the following day.
                                                            d = sunSet + 3.0 * dSunSet1;
                                                            d2 = sunSet1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N2"))
                                                        {
                                                            d = sunSet + 6.0 * dSunSet1;
                                                            d2 = sunSet1 + 3 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N3"))
                                                        {
                                                            d = sunSet + 9.0 * dSunSet1;
                                                            d2 = sunSet1 + 6 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N4"))
                                                        {
                                                            d = sunSet + 12.0 * dSunSet1;
                                                            d2 = sunSet1 + 9 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N5"))
                                                        {
                                                            d = sunSet + 15.0 * dSunSet1;
                                                            d2 = sunSet1 + 12 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N Mu"))
                                                        {
                                                            // N Mu runs from the end of the eighth daylight
                                                            // fifteenth today to the start of the eighth on the
                                                            // following day.
                                                            d = sunRise + 8.0 * dSunRise1;
                                                            d2 = sunRise1 + 7.0 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("Mid Mu"))
                                                        {
                                                            // Mid Mu is the same eighth fifteenth counted from
                                                            // sunset in the night.
                                                            d = sunSet + 8.0 * dSunSet1;
                                                            d2 = sunSet1 + 7.0 * d1;
                                                        }
                                                        else if (strDataSplit[0].Contains('+'))
                                                        {
                                                            // A key with a plus sign and no Mu ending is read as
                                                            // a count after the plus: each unit adds 0.4 / 24 of
                                                            // a day number to sunrise, whatever comes before the
                                                            // plus, and the window lasts one day.
                                                            if (!strDataSplit[0].EndsWith("Mu"))
                                                            {
                                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                                // A count of 5 gives a start of sunRise + 5 * 0.4 /
                                                                // 24 = sunRise + 0.0833.
                                                                d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                                                d2 = d + 1;
                                                            }
                                                            else if (strDataSplit[0].StartsWith("SR+"))
                                                            {
                                                                // "SR+n Mu" takes n from between the plus and the
                                                                // space and counts n daylight fifteenths from
                                                                // sunRise and from sunRise1: "SR+3 Mu" with
                                                                // fifteenths of 0.0333 starts at sunRise + 0.1.
                                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                                d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                                                d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                                            }
                                                            else if (strDataSplit[0].StartsWith("SS+"))
                                                            {
                                                                // "SS+n Mu" counts n night fifteenths from sunset
                                                                // today and from sunSet1 on the following day.
                                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                                d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                                                d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Named rules borrow a plain window: Janma and Krish
                                                        // take the Mid start, Holika the N1 window, Dash the
                                                        // D4 window, Vaman the D3 window, and every other
                                                        // listed rule the sunrise window.
                                                        if (strDataSplit[0].Equals("Janma"))
                                                        {
                                                            d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                                            d2 = d + 1.0;
                                                        }
                                                        else if (strDataSplit[0].Equals("Krish"))
                                                        {
                                                            d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                                            d2 = d + 1.0;
                                                        }
                                                        else if (strDataSplit[0].Equals("Holika"))
                                                        {
                                                            d = sunSet + 3.0 * dSunSet1;
                                                            d2 = sunSet1;
                                                        }
                                                        else if (strDataSplit[0].Equals("Dash"))
                                                        {
                                                            d = sunRise + 12.0 * dSunRise1;
                                                            d2 = sunRise1 + 9 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("Vaman"))
                                                        {
                                                            d = sunRise + 9.0 * dSunRise1;
                                                            d2 = sunRise1 + 6 * d3;
                                                        }
                                                        else
                                                        {
                                                            d = sunRise;
                                                            d2 = astr.SunRise(d + 1.5);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // With no key the window runs from sunrise to the
                                                    // following sunrise, the same as SR.
                                                    d = sunRise;
                                                    d2 = astr.SunRise(d + 1.5);
                                                }

                                                // The index fields are parsed again on each pass of
                                                // the window loop; Convert.ToInt32 throws
                                                // FormatException for a field that is not a whole
                                                // number, and an empty field keeps the 0 set when
                                                // the run was started.
                                                if (strDataSplit.Length >= 2)
                                                {
                                                    if (strDataSplit[1] != "")
                                                    {
                                                        index2 = Convert.ToInt32(strDataSplit[1]);
                                                    }
                                                }
                                                if (strDataSplit.Length >= 3)
                                                {
                                                    if (strDataSplit[2] != "")
                                                    {
                                                        index3 = Convert.ToInt32(strDataSplit[2]);
                                                    }
                                                }
                                                if (strDataSplit.Length >= 4)
                                                {
                                                    if (strDataSplit[3] != "")
                                                    {
                                                        index1 = Convert.ToInt32(strDataSplit[3]);
                                                    }
                                                }

                                                // Case A: the run starts before the window and ends
                                                // before the window's end, so the day of dtTempSD is
                                                // used, with index1 and the named adjustments
                                                // applied.
                                                if (d4 < d && d5 < d2)
                                                {
                                                    // Holika compares this run with the run of the next
                                                    // Tithi, found under the same Mah rule, to decide
                                                    // whether to add a day.
                                                    if (strDataSplit[0].Equals("Holika"))
                                                    {
                                                        if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                        {
                                                            if (tempLunation + 1 < 16)
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                            else
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (drSubArr.Length > 0)
                                                        {
                                                            // index5 begins one row before the first next-Tithi
                                                            // row, so d9 is that run's lower bound; only the
                                                            // first run in drSubArr is scanned because the scan
                                                            // stops at the first gap.
                                                            index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            index4 = 0;
                                                            for (int test1 = 0; test1 < drSubArr.Length; test1++)
                                                            {
                                                                if (Convert.ToInt32(drSubArr[test1]["SrNo"]) == index5 + 1 + test1)
                                                                    index4 = test1;
                                                                else
                                                                    break;
                                                            }
                                                            // d10 is the SRDays of the last row of that first
                                                            // consecutive run.
                                                            index5 = Convert.ToInt32(drSubArr[index4]["SrNo"]);
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d10 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            // The nested SunRise call gives the following
                                                            // sunrise, the same value as sunRise1; a day is
                                                            // added when the run ends more than 7/16 (0.4375)
                                                            // after it and the next Tithi's run is longer than
                                                            // this one.
                                                            if (d5 > astr.SunRise(astr.SunRise(astr.Days(dtTempSD, ptime)) + 1.5) + (7.0 / 16.0) && d10 - d9 > d5 - d4)
                                                            {
                                                                index1 = index1 + 1;
                                                            }
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Vaman"))
                                                    {
                                                        // Vaman uses the run of the previous Tithi and a
                                                        // transit search to decide whether to step back a
                                                        // day.
                                                        if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                        {
                                                            if (tempLunation - 1 < 16)
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                            else
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (drSubArr.Length > 0)
                                                        {
                                                            index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            // The search starts from the sunrise three days
                                                            // before dtTempSD, built in temp3 so dtTempSD is not
                                                            // moved here.
                                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                            tempDT = tempDT.AddDays(-3.0);
                                                            temp3 = new DtType();
                                                            temp3.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                            t4 = astr.SunRise(astr.Days(temp3, ptime));
                                                            // The index 22, passed through Astronomy.Modulo over
                                                            // 27 and multiplied by 40 / 3, gives 293.33 degrees;
                                                            // 40 / 3 is one of 27 equal parts of 360 degrees.
                                                            // CalculateTransit gets body code 2, the code also
                                                            // given to CalcDegreePanchang.
                                                            iTemp = 22;
                                                            d10 = Astronomy.Modulo(iTemp, 27.0);
                                                            d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                            index8 = 0;
                                                            // When that transit comes after d9 and before d4,
                                                            // index1 drops by one; index8 is -1 on both inner
                                                            // paths, so the inner test only decides whether
                                                            // dtTempSD moves to the date of SunRise(d4).
                                                            if (d10 < d4 && d10 > d9)
                                                            {
                                                                index8 = -1;
                                                                if (d10 < astr.SunRise(d4) && d4 > astr.SunRise(d4))
                                                                {
                                                                    t4 = astr.SunRise(d4);
                                                                    dtTempSD.NumToDateType(t4);
                                                                    index8 = -1;
                                                                }
                                                                index1 += index8;
                                                            }
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Nav"))
                                                    {
                                                        // Nav removes a day when the run ends within the
                                                        // first daylight fifteenth after this day's sunrise.
                                                        if (d5 < astr.SunRise(astr.Days(dtTempSD, ptime)) + dSunRise1)
                                                        {
                                                            index1 += -1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Eka"))
                                                    {
                                                        // Eka looks up the next Tithi's first run under the
                                                        // same Mah rule.
                                                        if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                        {
                                                            if (tempLunation + 1 < 16)
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                            else
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (drSubArr.Length > 0)
                                                        {
                                                            index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            index4 = 0;
                                                            for (int test1 = 0; test1 < drSubArr.Length; test1++)
                                                            {
                                                                if (Convert.ToInt32(drSubArr[test1]["SrNo"]) == index5 + 1 + test1)
                                                                    index4 = test1;
                                                                else
                                                                    break;
                                                            }
                                                            index5 = Convert.ToInt32(drSubArr[index4]["SrNo"]);
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d10 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            // A day is removed when that run starts after this
                                                            // day's sunrise and ends before the following
                                                            // sunrise.
                                                            if (d9 > astr.SunRise(astr.Days(dtTempSD, ptime)) && d10 < astr.SunRise(astr.SunRise(astr.Days(dtTempSD, ptime)) + 1.5))
                                                            {
                                                                index1 = index1 + -1;
                                                            }
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Dash"))
                                                    {
                                                        // Dash turns the body-2 degree at d and at d2 into
                                                        // an index from 1 to 27 as floor(degree mod 360 * 3
                                                        // / 40) + 1: 290 degrees gives floor(21.75) + 1 =
                                                        // 22.
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        d8 = astr.CalcDegreePanchang(2, d2);
                                                        iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                        // A day is added when the run ends more than three
                                                        // fifteenths into the following day and the index
                                                        // changes to 22 between d and d2.
                                                        if (d4 < d && d5 > astr.SunRise(astr.SunRise(astr.Days(dtTempSD, ptime)) + 1.5) + 3.0 * d3 && iTemp2 == 22 && iTemp != iTemp2)
                                                        {
                                                            index1 += 1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Vid"))
                                                    {
                                                        // Vid removes a day when the run ends within three
                                                        // daylight fifteenths of d.
                                                        if (d5 < d + 3.0 * dSunRise1)
                                                        {
                                                            index1 += -1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("PVid"))
                                                    {
                                                        // PVid removes a day when the run ends within twelve
                                                        // daylight fifteenths of d.
                                                        if (d5 < d + 12.0 * dSunRise1)
                                                        {
                                                            index1 += -1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Rath"))
                                                    {
                                                        // Rath adds a day when the index at d2 is 8; the two
                                                        // tests together reduce to iTemp2 == 8, the second
                                                        // covering only the case where iTemp is 8 as well.
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        d8 = astr.CalcDegreePanchang(2, d2);
                                                        iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                        if ((iTemp2 == 8 && iTemp != iTemp2) || (iTemp == 8 && iTemp2 == 8))
                                                        {
                                                            index1 += 1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Krish"))
                                                    {
                                                        // Krish reads the indexes at the run bounds d4 and
                                                        // d5 rather than at the window; index 4 at either
                                                        // bound moves the date to a transit.
                                                        d7 = astr.CalcDegreePanchang(2, d4);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        d8 = astr.CalcDegreePanchang(2, d5);
                                                        iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                        if (iTemp == 4 || iTemp2 == 4)
                                                        {
                                                            // dtTempSD moves back three days and the search
                                                            // starts at that day's sunrise.
                                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                            tempDT = tempDT.AddDays(-3.0);
                                                            dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                            t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                            iTemp = 3;
                                                            d10 = Astronomy.Modulo(iTemp, 27.0);
                                                            // 3 * 40 / 3 is 40 degrees, the lowest degree with
                                                            // index 4 on the 1 to 27 scale.
                                                            d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                            // A transit inside the run moves the date to its
                                                            // sunrise, a transit before the run moves it to the
                                                            // sunrise of d4, and otherwise dtTempSD stays at the
                                                            // search start three days back.
                                                            if (d10 > d4 && d10 < d5)
                                                            {
                                                                t4 = astr.SunRise(d10);
                                                            }
                                                            else if (d4 > d10)
                                                            {
                                                                t4 = astr.SunRise(d4);
                                                            }
                                                            dtTempSD.NumToDateType(t4);
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SDurga"))
                                                    {
                                                        // SDurga takes the next Tithi's runs only from SrNo
                                                        // srNo - 1 onward, one row before the current run's
                                                        // last row, so earlier runs are skipped.
                                                        if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                        {
                                                            if (tempLunation + 1 < 16)
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation + 1) + " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                            else
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation + 1) + " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation + 1) + " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (drSubArr.Length > 0)
                                                        {
                                                            index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            index4 = 0;
                                                            for (int test1 = 0; test1 < drSubArr.Length; test1++)
                                                            {
                                                                if (Convert.ToInt32(drSubArr[test1]["SrNo"]) == index5 + 1 + test1)
                                                                    index4 = test1;
                                                                else
                                                                    break;
                                                            }
                                                            index5 = Convert.ToInt32(drSubArr[index4]["SrNo"]);
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d10 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            // d11 is SunRise(d9) and d12 the sunrise after it;
                                                            // together they bound the day on which the next run
                                                            // starts.
                                                            d11 = astr.SunRise(d9);
                                                            d12 = astr.SunRise(d11 + 1.5);
                                                            // A day is removed when the current run ends within
                                                            // 1/60 of a day number after d, or the next run ends
                                                            // before d12.
                                                            if (d5 < d + (1.0 / 60.0) || d10 < d12)
                                                            {
                                                                index1 += -1;
                                                            }
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SAva"))
                                                    {
                                                        // SAva moves dtTempSD three days back and searches
                                                        // from that day's sunrise for 18 * 40 / 3 = 240
                                                        // degrees.
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        // dSunRise1 is computed again for the day three days
                                                        // back, replacing the value built for the window.
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        iTemp = 18;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        // The date becomes the day of the sunrise that
                                                        // SunRise gives for the transit time, and sunSet is
                                                        // that day's sunset.
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        // A day is added unless the transit comes more than
                                                        // three daylight fifteenths before that sunset.
                                                        if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                        {
                                                            index1++;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SPuja"))
                                                    {
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        // SPuja repeats the SAva steps with 19 * 40 / 3 =
                                                        // 253.33 degrees.
                                                        iTemp = 19;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        // The same add-a-day test applies: a transit within
                                                        // three fifteenths of sunset or later adds one day.
                                                        if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                        {
                                                            index1++;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SBali"))
                                                    {
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        // SBali repeats the steps with 20 * 40 / 3 = 266.67
                                                        // degrees.
                                                        iTemp = 20;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                        {
                                                            index1++;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SVisar"))
                                                    {
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        // SVisar repeats the steps with 21 * 40 / 3 = 280
                                                        // degrees.
                                                        iTemp = 21;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        // Its test adds a day unless the transit lies before
                                                        // sunset plus 15 / 40 (0.375) of a day number.
                                                        if (!(d10 < sunSet + (15.0 / 40.0)))
                                                        {
                                                            index1++;
                                                        }
                                                    }

                                                    // The case A date is dtTempSD plus index1 days,
                                                    // after any move made by the named rule.
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(index1);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    // Only dates inside firstDate..lastDate are added; a
                                                    // date that lands in the padding days is dropped.
                                                    if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                                    {
                                                        datetemp = dtTempSD.DateToStr();
                                                        strDate.Add(x, datetemp);
                                                        x++;
                                                    }
                                                    // The break ends the window loop for this run; the
                                                    // contained test after the loop is false here
                                                    // because d4 < d.
                                                    break;
                                                }
                                                else if (d4 < d && d5 > d2)
                                                {
                                                    // Case B: the run starts before the window and ends
                                                    // after it; d15 is how long before the window start
                                                    // it began and d16 how long after the window end it
                                                    // lasts.
                                                    d15 = d - d4;
                                                    d16 = d5 - d2;
                                                    // index2 0 means day 1; 1 and 2 are used as given,
                                                    // and 3 to 6 are reduced to 1 or 2 below.
                                                    if (index2 == 0)
                                                    {
                                                        index2 = 1;
                                                    }
                                                    if (index2 > 2)
                                                    {
                                                        if (index2 == 3)
                                                        {
                                                            // Rule 3 gives day 2 when the run reaches three
                                                            // fifteenths beyond both window ends, otherwise the
                                                            // day on the side where the run reaches further: d15
                                                            // 0.4 with d16 0.1 gives day 1.
                                                            if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) < d5)
                                                            {
                                                                index2 = 2;
                                                            }
                                                            else if (d15 > d16)
                                                            {
                                                                index2 = 1;
                                                            }
                                                            else
                                                            {
                                                                index2 = 2;
                                                            }
                                                        }
                                                        else if (index2 == 4)
                                                        {
                                                            // Rule 4 mirrors it: reaching beyond both ends gives
                                                            // day 1, otherwise day 2 only when d16 is larger
                                                            // than d15.
                                                            if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) < d5)
                                                            {
                                                                index2 = 1;
                                                            }
                                                            else if (d15 < d16)
                                                            {
                                                                index2 = 2;
                                                            }
                                                            else
                                                            {
                                                                index2 = 1;
                                                            }
                                                        }
                                                        else if (index2 == 5)
                                                        {
                                                            // Rule 5 depends on the key family: D keys use three
                                                            // daylight fifteenths, N keys three night
                                                            // fifteenths, N Mu and SR+ one daylight fifteenth,
                                                            // Mid Mu and SS+ one night fifteenth; passing both
                                                            // tests gives day 1, else day 2.
                                                            if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                            {
                                                                if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) < d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                            {
                                                                // For N keys the margins are three night fifteenths,
                                                                // dSunSet1 before d and d1 after d2.
                                                                if ((d - 3.0 * dSunSet1) > d4 && (d2 + 3.0 * d1) < d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                            {
                                                                // For N Mu and SR+ keys the margin is one daylight
                                                                // fifteenth on each side.
                                                                if ((d - dSunRise1) > d4 && (d2 + d3) < d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                            {
                                                                if ((d - dSunSet1) > d4 && (d2 + d1) < d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                        }
                                                        else if (index2 == 6)
                                                        {
                                                            // Rule 6 gives day 2 when the run does not reach the
                                                            // margin before d but does reach past d2 plus the
                                                            // margin, and day 1 otherwise, with the margins per
                                                            // family as in rule 5.
                                                            if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                            {
                                                                if ((d - 3.0 * dSunRise1) < d4 && (d2 + 3.0 * d3) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                            {
                                                                if ((d - 3.0 * dSunSet1) < d4 && (d2 + 3.0 * d1) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                            {
                                                                if ((d - dSunRise1) < d4 && (d2 + d3) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                            {
                                                                if ((d - dSunSet1) < d4 && (d2 + d1) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                        }
                                                    }

                                                    // Eka sets index2 to 2 when the next Tithi's first
                                                    // run starts before this sunrise and ends before the
                                                    // following one, or starts after this sunrise and
                                                    // ends after the following one.
                                                    if (strDataSplit[0].Equals("Eka"))
                                                    {
                                                        if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                        {
                                                            if (tempLunation + 1 < 16)
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                            else
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (drSubArr.Length > 0)
                                                        {
                                                            index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            index4 = 0;
                                                            for (int test1 = 0; test1 < drSubArr.Length; test1++)
                                                            {
                                                                if (Convert.ToInt32(drSubArr[test1]["SrNo"]) == index5 + 1 + test1)
                                                                    index4 = test1;
                                                                else
                                                                    break;
                                                            }
                                                            index5 = Convert.ToInt32(drSubArr[index4]["SrNo"]);
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d10 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            if ((d9 < astr.SunRise(astr.Days(dtTempSD, ptime)) && d10 < (astr.SunRise(astr.SunRise(astr.Days(dtTempSD, ptime)) + 1.5))) || (d9 > astr.SunRise(astr.Days(dtTempSD, ptime)) && d10 > (astr.SunRise(astr.SunRise(astr.Days(dtTempSD, ptime)) + 1.5))))
                                                            {
                                                                index2 = 2;
                                                            }
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Vaman"))
                                                    {
                                                        // Vaman here first repeats the previous-Tithi
                                                        // transit test from case A, which can lower index1
                                                        // and move dtTempSD to the day of SunRise(d4).
                                                        if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                        {
                                                            if (tempLunation - 1 < 16)
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                            else
                                                                drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        temp3 = new DtType();
                                                        // temp3 is created anew and d10 reset to 0 so this
                                                        // check does not read values left from earlier
                                                        // passes.
                                                        d10 = 0;
                                                        if (drSubArr.Length > 0)
                                                        {
                                                            index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                            drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                            if (drtemp.Length > 0)
                                                            {
                                                                d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                            }
                                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                            tempDT = tempDT.AddDays(-3.0);
                                                            temp3.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                            t4 = astr.SunRise(astr.Days(temp3, ptime));
                                                            iTemp = 22;
                                                            d10 = Astronomy.Modulo(iTemp, 27.0);
                                                            d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                            index8 = 0;
                                                            if (d10 < d4 && d10 > d9)
                                                            {
                                                                index8 = -1;
                                                                if (d10 < astr.SunRise(d4) && d4 > astr.SunRise(d4))
                                                                {
                                                                    t4 = astr.SunRise(d4);
                                                                    dtTempSD.NumToDateType(t4);
                                                                    index8 = -1;
                                                                }
                                                                index1 += index8;
                                                            }
                                                        }

                                                        // A second search from three days before dtTempSD
                                                        // looks for 21 * 40 / 3 = 280 degrees.
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        temp3.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(temp3, ptime));
                                                        iTemp = 21;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        // t4 becomes the sunrise after SunRise(d4); a
                                                        // 280-degree transit after it and before the run
                                                        // ends moves the date to that sunrise's day.
                                                        t4 = astr.SunRise(d4);
                                                        t4 = astr.SunRise(t4 + 1.5);
                                                        if (d10 > t4 && d10 < d5)
                                                        {
                                                            dtTempSD.NumToDateType(t4);
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Janma"))
                                                    {
                                                        // Janma sets index2 to 1 when the index at d is 4
                                                        // and differs at d2; otherwise the earlier choice
                                                        // stands.
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        d8 = astr.CalcDegreePanchang(2, d2);
                                                        iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                        if (iTemp == 4 && iTemp != iTemp2)
                                                        {
                                                            index2 = 1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Krish"))
                                                    {
                                                        // Krish first reads the indexes at the run bounds d4
                                                        // and d5.
                                                        d7 = astr.CalcDegreePanchang(2, d4);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        d8 = astr.CalcDegreePanchang(2, d5);
                                                        iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                        // When neither bound has index 4 the window decides:
                                                        // index 4 at d that changes by d2 gives day 1,
                                                        // anything else day 2.
                                                        if (iTemp != 4 && iTemp2 != 4)
                                                        {
                                                            d7 = astr.CalcDegreePanchang(2, d);
                                                            iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                            d8 = astr.CalcDegreePanchang(2, d2);
                                                            iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                            if (iTemp == 4 && iTemp != iTemp2)
                                                            {
                                                                index2 = 1;
                                                            }
                                                            else
                                                            {
                                                                index2 = 2;
                                                            }
                                                        }
                                                        else if (iTemp == 4 || iTemp2 == 4)
                                                        {
                                                            // When a bound has index 4 the date moves to a
                                                            // transit as in case A, and index2 keeps its earlier
                                                            // value.
                                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                            tempDT = tempDT.AddDays(-3.0);
                                                            dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                            t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                            iTemp = 3;
                                                            d10 = Astronomy.Modulo(iTemp, 27.0);
                                                            d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                            if (d10 > d4 && d10 < d5)
                                                            {
                                                                t4 = astr.SunRise(d10);
                                                            }
                                                            else if (d4 > d10)
                                                            {
                                                                t4 = astr.SunRise(d4);
                                                            }
                                                            dtTempSD.NumToDateType(t4);
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("Dash"))
                                                    {
                                                        // Dash gives day 2 when the index changes to 22
                                                        // between d and d2 and day 1 otherwise, replacing
                                                        // any choice from field 1.
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        d8 = astr.CalcDegreePanchang(2, d2);
                                                        iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                        if (iTemp2 == 22 && iTemp != iTemp2)
                                                        {
                                                            index2 = 2;
                                                        }
                                                        else
                                                        {
                                                            index2 = 1;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SAva"))
                                                    {
                                                        // SAva forces index2 to 1 before the transit move of
                                                        // case A, so the date comes from the transit and
                                                        // index1 alone.
                                                        index2 = 1;
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        iTemp = 18;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                        {
                                                            index1++;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SPuja"))
                                                    {
                                                        // SPuja forces index2 to 1 and uses the
                                                        // 253.33-degree search.
                                                        index2 = 1;
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        iTemp = 19;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                        {
                                                            index1++;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SBali"))
                                                    {
                                                        // SBali forces index2 to 1 and uses the
                                                        // 266.67-degree search.
                                                        index2 = 1;
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        iTemp = 20;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                        {
                                                            index1++;
                                                        }
                                                    }
                                                    else if (strDataSplit[0].Equals("SVisar"))
                                                    {
                                                        // SVisar forces index2 to 1 and uses the 280-degree
                                                        // search with the sunset plus 0.375 test.
                                                        index2 = 1;
                                                        d7 = astr.CalcDegreePanchang(2, d);
                                                        iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                        iTemp = 21;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        t4 = astr.SunRise(d10);
                                                        sunSet = astr.SunSet(t4);
                                                        dtTempSD.NumToDateType(t4);
                                                        if (!(d10 < sunSet + (15.0 / 40.0)))
                                                        {
                                                            index1++;
                                                        }
                                                    }

                                                    // The case B date is dtTempSD plus index2 - 1 plus
                                                    // index1: index2 2 with index1 -1 leaves the date
                                                    // unchanged.
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(index2 - 1);
                                                    tempDT = tempDT.AddDays(index1);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                                    {
                                                        datetemp = dtTempSD.DateToStr();
                                                        strDate.Add(x, datetemp);
                                                        x++;
                                                    }
                                                    break;
                                                }
                                                else if (d4 > d && d5 > d2)
                                                {
                                                    // Case C: the run starts after the window start and
                                                    // ends after its end, so the window moves to the
                                                    // next day and the loop tries again.
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(1);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                }
                                                else
                                                {
                                                    // Any other ordering, including equal values, leaves
                                                    // the loop; only the contained ordering is handled
                                                    // below, so equal bounds add nothing.
                                                    break;
                                                }
                                            }
                                            // The run lies inside the window, starting after d and
                                            // ending before d2; index3 chooses the day.
                                            if (d4 > d && d5 < d2)
                                            {
                                                if (index3 == 0) { index3 = 1; }
                                                // Eka sets index3 to 2 when the next Tithi's first
                                                // run starts before this sunrise and ends after the
                                                // following one.
                                                if (strDataSplit[0].Equals("Eka"))
                                                {
                                                    if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                    {
                                                        if (tempLunation + 1 < 16)
                                                            drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        else
                                                            drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                    }
                                                    else
                                                    {
                                                        drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation + 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                    }
                                                    if (drSubArr.Length > 0)
                                                    {
                                                        index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                        drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                        if (drtemp.Length > 0)
                                                        {
                                                            d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                        }
                                                        index4 = 0;
                                                        for (int test1 = 0; test1 < drSubArr.Length; test1++)
                                                        {
                                                            if (Convert.ToInt32(drSubArr[test1]["SrNo"]) == index5 + 1 + test1)
                                                                index4 = test1;
                                                            else
                                                                break;
                                                        }
                                                        index5 = Convert.ToInt32(drSubArr[index4]["SrNo"]);
                                                        drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                        if (drtemp.Length > 0)
                                                        {
                                                            d10 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                        }
                                                        if (d9 < astr.SunRise(astr.Days(dtTempSD, ptime)) && d10 > (astr.SunRise(astr.SunRise(astr.Days(dtTempSD, ptime)) + 1.5)))
                                                        {
                                                            index3 = 2;
                                                        }
                                                    }
                                                }
                                                else if (strDataSplit[0].Equals("Vaman"))
                                                {
                                                    // Vaman applies only the previous-Tithi transit test
                                                    // here, which can lower index1 by one.
                                                    if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                                    {
                                                        if (tempLunation - 1 < 16)
                                                            drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        else
                                                            drSubArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                    }
                                                    else
                                                    {
                                                        drSubArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + (tempLunation - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                    }
                                                    temp3 = new DtType();
                                                    d10 = 0;
                                                    if (drSubArr.Length > 0)
                                                    {
                                                        index5 = Convert.ToInt32(drSubArr[0]["SrNo"]) - 1;
                                                        drtemp = DTBinaryFile.Select("SrNo=" + index5);
                                                        if (drtemp.Length > 0)
                                                        {
                                                            d9 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                        }
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        temp3.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(temp3, ptime));
                                                        iTemp = 22;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        index8 = 0;
                                                        if (d10 < d4 && d10 > d9)
                                                        {
                                                            index8 = -1;
                                                            if (d10 < astr.SunRise(d4) && d4 > astr.SunRise(d4))
                                                            {
                                                                t4 = astr.SunRise(d4);
                                                                dtTempSD.NumToDateType(t4);
                                                                index8 = -1;
                                                            }
                                                            index1 += index8;
                                                        }
                                                    }
                                                }
                                                else if (strDataSplit[0].Equals("Krish"))
                                                {
                                                    // Krish applies the same transit move as in case A
                                                    // when either run bound has index 4.
                                                    d7 = astr.CalcDegreePanchang(2, d4);
                                                    iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                    d8 = astr.CalcDegreePanchang(2, d5);
                                                    iTemp2 = (byte)(Math.Floor((Astronomy.Modulo(d8, 360) * 3.0 / 40)) + 1);
                                                    if (iTemp == 4 || iTemp2 == 4)
                                                    {
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(-3.0);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                        iTemp = 3;
                                                        d10 = Astronomy.Modulo(iTemp, 27.0);
                                                        d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                        if (d10 > d4 && d10 < d5)
                                                        {
                                                            t4 = astr.SunRise(d10);
                                                        }
                                                        else if (d4 > d10)
                                                        {
                                                            t4 = astr.SunRise(d4);
                                                        }
                                                        dtTempSD.NumToDateType(t4);
                                                    }
                                                }
                                                else if (strDataSplit[0].Equals("SAva"))
                                                {
                                                    // SAva, SPuja, SBali and SVisar force index3 to 1
                                                    // and then apply the transit move and add-a-day test
                                                    // of case A.
                                                    index3 = 1;
                                                    d7 = astr.CalcDegreePanchang(2, d);
                                                    iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(-3.0);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                    sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                    dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                    iTemp = 18;
                                                    d10 = Astronomy.Modulo(iTemp, 27.0);
                                                    d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                    t4 = astr.SunRise(d10);
                                                    sunSet = astr.SunSet(t4);
                                                    dtTempSD.NumToDateType(t4);
                                                    if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                    {
                                                        index1++;
                                                    }
                                                }
                                                else if (strDataSplit[0].Equals("SPuja"))
                                                {
                                                    // SPuja here uses the 253.33-degree search with the
                                                    // three-fifteenths test.
                                                    index3 = 1;
                                                    d7 = astr.CalcDegreePanchang(2, d);
                                                    iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(-3.0);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                    sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                    dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                    iTemp = 19;
                                                    d10 = Astronomy.Modulo(iTemp, 27.0);
                                                    d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                    t4 = astr.SunRise(d10);
                                                    sunSet = astr.SunSet(t4);
                                                    dtTempSD.NumToDateType(t4);
                                                    if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                    {
                                                        index1++;
                                                    }
                                                }
                                                else if (strDataSplit[0].Equals("SBali"))
                                                {
                                                    // SBali here uses the 266.67-degree search with the
                                                    // three-fifteenths test.
                                                    index3 = 1;
                                                    d7 = astr.CalcDegreePanchang(2, d);
                                                    iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(-3.0);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                    sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                    dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                    iTemp = 20;
                                                    d10 = Astronomy.Modulo(iTemp, 27.0);
                                                    d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                    t4 = astr.SunRise(d10);
                                                    sunSet = astr.SunSet(t4);
                                                    dtTempSD.NumToDateType(t4);
                                                    if (!(d10 < sunSet - 3.0 * dSunRise1))
                                                    {
                                                        index1++;
                                                    }
                                                }
                                                else if (strDataSplit[0].Equals("SVisar"))
                                                {
                                                    // SVisar here uses the 280-degree search with the
                                                    // sunset plus 0.375 test.
                                                    index3 = 1;
                                                    d7 = astr.CalcDegreePanchang(2, d);
                                                    iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(-3.0);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                    sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                    dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                                    iTemp = 21;
                                                    d10 = Astronomy.Modulo(iTemp, 27.0);
                                                    d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                                    t4 = astr.SunRise(d10);
                                                    sunSet = astr.SunSet(t4);
                                                    dtTempSD.NumToDateType(t4);
                                                    if (!(d10 < sunSet + (15.0 / 40.0)))
                                                    {
                                                        index1++;
                                                    }
                                                }

                                                // The contained date is dtTempSD plus index3 - 1
                                                // plus index1: index3 2 with index1 0 gives the day
                                                // after dtTempSD.
                                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                tempDT = tempDT.AddDays(index3 - 1);
                                                tempDT = tempDT.AddDays(index1);
                                                dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                                {
                                                    datetemp = dtTempSD.DateToStr();
                                                    strDate.Add(x, datetemp);
                                                    x++;
                                                }
                                            }

                                            // Without MasikFestivalFlag only the first run found
                                            // in each pass is used.
                                            if (flag1 == 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // The location is restored only when this pass set it; an exception
                            // before this point reaches the outer catch, which also restores it.
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                            break;
                        // Case 3 matches Tithi tempLunation in any Mah and places only the first
                        // run found in the padded year, without the named rules of case 2.
                        case 3:
                            strDataSplit = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            // Every DTBinaryFile row with this Tithi qualifies, in SRDays order.
                            drTempArr = DTBinaryFile.Select("Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            if (drTempArr.Length > 0)
                            {
                                // srNo points to the row before the first match; when that row is
                                // missing the method returns the count so far, so the remaining
                                // passes do not run.
                                srNo = Convert.ToInt32(drTempArr[0]["SrNo"]) - 1;
                                drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                if (drtemp.Length > 0)
                                {
                                    d4 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                }
                                else
                                {
                                    return x;
                                }

                                dtTempSD.NumToDateType(d4);
                                index4 = 0;
                                // The scan counts consecutive SrNo values from the first match and
                                // stops at the first gap, leaving index4 on the last row of that
                                // run.
                                for (int test1 = 0; test1 < drTempArr.Length; test1++)
                                {
                                    if (Convert.ToInt32(drTempArr[test1]["SrNo"]) == srNo + 1 + test1)
                                        index4 = test1;
                                    else
                                        break;
                                }

                                srNo = Convert.ToInt32(drTempArr[index4]["SrNo"]);
                                drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                if (drtemp.Length > 0)
                                {
                                    d5 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                }
                                else
                                {
                                    // A missing last row also ends the whole method with the count
                                    // so far.
                                    return x;
                                }

                                // The window loop works as in case 2: it moves a day only while
                                // the run starts after the window start and ends after its end.
                                while (true)
                                {
                                    // Sunrise, sunset and the fifteenth lengths are computed only
                                    // when a key is present; with no key the else branch builds
                                    // the sunrise window directly.
                                    if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                                    {
                                        sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                        sunRise1 = astr.SunRise(sunRise + 1.5);
                                        sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                        sunSet1 = astr.SunSet(sunSet + 1.0);
                                        dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                                        dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                        d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                        d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                        d = sunRise;
                                        // Only the plain window keys are recognised here: SR, SS,
                                        // N, Mid, MR, MS, D1 to D5, N1 to N5, N Mu, Mid Mu and the
                                        // plus-sign forms.
                                        if (strDataSplit[0].Equals("SR"))
                                        {
                                            d2 = astr.SunRise(d + 1.5);
                                        }
                                        else if (strDataSplit[0].Equals("SS"))
                                        {
                                            d2 = astr.SunSet(d + 1.0);
                                        }
                                        else if (strDataSplit[0].Equals("N"))
                                        {
                                            d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                            d2 = d + 1.0;
                                        }
                                        else if (strDataSplit[0].Equals("Mid"))
                                        {
                                            d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                            d2 = d + 1.0;
                                        }
                                        else if (strDataSplit[0].Equals("MR"))
                                        {
                                            tempmoon = astr.MoonRise(dtTempSD);
                                            d = astr.Days(dtTempSD, tempmoon);
                                            tempEndDate.NumToDateType(d + 1.0);
                                            tempmoon = astr.MoonRise(tempEndDate);
                                            d2 = astr.Days(tempEndDate, tempmoon);
                                        }
                                        else if (strDataSplit[0].Equals("MS"))
                                        {
                                            tempmoon = astr.MoonSet(dtTempSD);
                                            d = astr.Days(dtTempSD, tempmoon);
                                            tempEndDate.NumToDateType(d + 1.0);
                                            tempmoon = astr.MoonSet(tempEndDate);
                                            d2 = astr.Days(tempEndDate, tempmoon);
                                        }
                                        else if (strDataSplit[0].Equals("D1"))
                                        {
                                            // The D and N windows follow the case 2 pattern: Dk
                                            // runs from the end of daylight part k today to the
                                            // start of part k on the following day.
                                            d = sunRise + 3.0 * dSunRise1;
                                            d2 = sunRise1;
                                        }
                                        else if (strDataSplit[0].Equals("D2"))
                                        {
                                            d = sunRise + 6.0 * dSunRise1;
                                            d2 = sunRise1 + 3 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("D3"))
                                        {
                                            d = sunRise + 9.0 * dSunRise1;
                                            d2 = sunRise1 + 6 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("D4"))
                                        {
                                            d = sunRise + 12.0 * dSunRise1;
                                            d2 = sunRise1 + 9 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("D5"))
                                        {
                                            d = sunRise + 15.0 * dSunRise1;
                                            d2 = sunRise1 + 12 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("N1"))
                                        {
                                            d = sunSet + 3.0 * dSunSet1;
                                            d2 = sunSet1;
                                        }
                                        else if (strDataSplit[0].Equals("N2"))
                                        {
                                            d = sunSet + 6.0 * dSunSet1;
                                            d2 = sunSet1 + 3 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N3"))
                                        {
                                            d = sunSet + 9.0 * dSunSet1;
                                            d2 = sunSet1 + 6 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N4"))
                                        {
                                            d = sunSet + 12.0 * dSunSet1;
                                            d2 = sunSet1 + 9 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N5"))
                                        {
                                            d = sunSet + 15.0 * dSunSet1;
                                            d2 = sunSet1 + 12 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N Mu"))
                                        {
                                            d = sunRise + 8.0 * dSunRise1;
                                            d2 = sunRise1 + 7.0 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("Mid Mu"))
                                        {
                                            d = sunSet + 8.0 * dSunSet1;
                                            d2 = sunSet1 + 7.0 * d1;
                                        }
                                        else if (strDataSplit[0].Contains('+'))
                                        {
                                            if (!strDataSplit[0].EndsWith("Mu"))
                                            {
                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                // Each unit after the plus adds 0.4 / 24 of a day
                                                // number, so a count of 10 starts the window 0.1667
                                                // after sunrise.
                                                d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                                d2 = d + 1;
                                            }
                                            else if (strDataSplit[0].StartsWith("SR+"))
                                            {
                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                                d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                            }
                                            else if (strDataSplit[0].StartsWith("SS+"))
                                            {
                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                                d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no key the window is from this day's sunrise to the
                                        // following sunrise.
                                        d = astr.SunRise(astr.Days(dtTempSD, ptime));
                                        d2 = astr.SunRise(d + 1.5);
                                    }
                                    // Fields 1, 2 and 3 of SpecialRule give index2, index3 and
                                    // index1 when present and non-empty.
                                    if (strDataSplit.Length >= 2 && strDataSplit[1] != "")
                                    {
                                        index2 = Convert.ToInt32(strDataSplit[1]);
                                    }
                                    if (strDataSplit.Length >= 3 && strDataSplit[2] != "")
                                    {
                                        index3 = Convert.ToInt32(strDataSplit[2]);
                                    }
                                    if (strDataSplit.Length >= 4 && strDataSplit[3] != "")
                                    {
                                        index1 = Convert.ToInt32(strDataSplit[3]);
                                    }

                                    // Case A adds the day of dtTempSD shifted by index1; there are
                                    // no named adjustments in this case.
                                    if (d4 < d && d5 < d2)
                                    {
                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                        tempDT = tempDT.AddDays(index1);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                        {
                                            datetemp = dtTempSD.DateToStr();
                                            strDate.Add(x, datetemp);
                                            x++;
                                        }
                                        break;
                                    }
                                    else if (d4 < d && d5 > d2)
                                    {
                                        // Case B keeps d15 and d16, the distances the run reaches
                                        // before the window start and past its end.
                                        d15 = d - d4;
                                        d16 = d5 - d2;
                                        if (index2 == 0)
                                        {
                                            index2 = 1;
                                        }
                                        if (index2 > 2)
                                        {
                                            if (index2 == 3)
                                            {
                                                // Rule 3 here uses only that comparison: day 1 when
                                                // the run began further before the window than it
                                                // lasts after it, otherwise day 2.
                                                if (d15 > d16)
                                                    index2 = 1;
                                                else
                                                    index2 = 2;
                                            }
                                            else if (index2 == 4)
                                            {
                                                // Rule 4 gives day 2 only when the run lasts longer
                                                // after the window than it began before it.
                                                if (d15 < d16)
                                                    index2 = 2;
                                                else
                                                    index2 = 1;
                                            }
                                            else if (index2 == 5)
                                            {
                                                // Rule 5 gives day 1 when the run begins more than
                                                // the family's margin before d and d2 plus that
                                                // margin lies past d5, and day 2 otherwise.
                                                if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                {
                                                    if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                        index2 = 1;
                                                    else
                                                        index2 = 2;
                                                }
                                                else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                {
                                                    if ((d - 3.0 * dSunSet1) > d4 && (d2 + 3.0 * d1) > d5)
                                                        index2 = 1;
                                                    else
                                                        index2 = 2;
                                                }
                                                else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                {
                                                    if ((d - dSunRise1) > d4 && (d2 + d3) > d5)
                                                        index2 = 1;
                                                    else
                                                        index2 = 2;
                                                }
                                                else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                {
                                                    if ((d - dSunSet1) > d4 && (d2 + d1) > d5)
                                                        index2 = 1;
                                                    else
                                                        index2 = 2;
                                                }
                                            }
                                            else if (index2 == 6)
                                            {
                                                // Rule 6 gives day 2 when the run starts inside the
                                                // margin before d and reaches past d2 plus the
                                                // margin, else day 1.
                                                if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                {
                                                    if ((d - 3.0 * dSunRise1) < d4 && (d2 + 3.0 * d3) < d5)
                                                        index2 = 2;
                                                    else
                                                        index2 = 1;
                                                }
                                                else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                {
                                                    if ((d - 3.0 * dSunSet1) < d4 && (d2 + 3.0 * d1) < d5)
                                                        index2 = 2;
                                                    else
                                                        index2 = 1;
                                                }
                                                else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                {
                                                    if ((d - dSunRise1) < d4 && (d2 + d3) < d5)
                                                        index2 = 2;
                                                    else
                                                        index2 = 1;
                                                }
                                                else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                {
                                                    if ((d - dSunSet1) < d4 && (d2 + d1) < d5)
                                                        index2 = 2;
                                                    else
                                                        index2 = 1;
                                                }
                                            }
                                        }

                                        // The case B date is dtTempSD plus index2 - 1 plus index1,
                                        // added only inside firstDate..lastDate.
                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                        tempDT = tempDT.AddDays(index2 - 1);
                                        tempDT = tempDT.AddDays(index1);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                        {
                                            datetemp = dtTempSD.DateToStr();
                                            strDate.Add(x, datetemp);
                                            x++;
                                        }
                                        break;
                                    }
                                    else if (d4 > d && d5 > d2)
                                    {
                                        // Case C moves the window to the next day and the loop
                                        // repeats.
                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                        tempDT = tempDT.AddDays(1);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // A run inside the window uses index3, with 0 read as 1, plus
                                // index1.
                                if (d4 > d && d5 < d2)
                                {
                                    if (index3 == 0) { index3 = 1; }
                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                    tempDT = tempDT.AddDays(index3 - 1);
                                    tempDT = tempDT.AddDays(index1);
                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                    if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                    {
                                        datetemp = dtTempSD.DateToStr();
                                        strDate.Add(x, datetemp);
                                        x++;
                                    }
                                }
                            }
                            // The location switched at the start of this case is restored when
                            // Place was set.
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                            break;
                        // Case 4 is like case 3 but visits every run of Tithi tempLunation in the
                        // padded year and keeps only dates that fall on the weekday chosen by
                        // tempMasa.
                        case 4:
                            // tempMasa 1, 2 and 6 select Monday, Tuesday and Saturday, and any
                            // other value keeps Monday: eventVal 611 means Saturday with Tithi 11.
                            day1 = DayOfWeek.Monday;
                            if (tempMasa == 1)
                            {//mon
                                day1 = DayOfWeek.Monday;
                            }
                            else if (tempMasa == 2)
                            {//tue
                                day1 = DayOfWeek.Tuesday;
                            }
                            else if (tempMasa == 6)
                            {//sat
                                day1 = DayOfWeek.Saturday;
                            }

                            index6 = 0;
                            kulk = 0;
                            strDataSplit = new string[] { "" };
                            strdata = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }

                            // Rows of this Tithi in any Mah qualify, in SRDays order.
                            drTempArr = DTBinaryFile.Select("Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            if (drTempArr.Length > 0)
                            {
                                // Every run is visited: the loop jumps to each run's last row
                                // through test1 = index4, and there is no flag check that stops
                                // after the first run.
                                for (int test1 = 0; test1 < drTempArr.Length; test1++)
                                {
                                    index2 = 0;
                                    index3 = 0;
                                    index1 = 0;
                                    // srNo is the row before the run's first row, and its SRDays
                                    // value is the lower bound d4.
                                    srNo = Convert.ToInt32(drTempArr[test1]["SrNo"]) - 1;
                                    drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                    if (drtemp.Length > 0)
                                    {
                                        d4 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                        dtTempSD.NumToDateType(d4);
                                        index4 = 0;
                                        kulk = 0;
                                        // kulk counts positions from test1, so a row extends the
                                        // run while its SrNo equals srNo + kulk.
                                        for (int test5 = test1; test5 < drTempArr.Length; test5++)
                                        {
                                            kulk++;
                                            if (Convert.ToInt32(drTempArr[test5]["SrNo"]) != srNo + kulk)
                                                break;
                                            else
                                                index4 = test5;
                                        }
                                        srNo = Convert.ToInt32(drTempArr[index4]["SrNo"]);
                                        test1 = index4;
                                        drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                        if (drtemp.Length > 0)
                                        {
                                            d5 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                            // The window loop is the same as in case 3, moving a
                                            // day only while the run lies later than the window.
                                            while (true)
                                            {
                                                sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                sunRise1 = astr.SunRise(sunRise + 1.5);
                                                sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                sunSet1 = astr.SunSet(sunSet + 1.0);
                                                dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                                                dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                                d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                                d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                                d = sunRise;
                                                // The window keys and their spans are the same as in
                                                // case 3.
                                                if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                                                {
                                                    if (strDataSplit[0].Equals("SR"))
                                                    {
                                                        d2 = astr.SunRise(d + 1.5);
                                                    }
                                                    else if (strDataSplit[0].Equals("SS"))
                                                    {
                                                        d = sunSet;
                                                        d2 = astr.SunSet(d + 1.0);
                                                    }
                                                    else if (strDataSplit[0].Equals("N"))
                                                    {
                                                        d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                                        d2 = d + 1.0;
                                                    }
                                                    else if (strDataSplit[0].Equals("Mid"))
                                                    {
                                                        d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                                        d2 = d + 1.0;
                                                    }
                                                    else if (strDataSplit[0].Equals("MR"))
                                                    {
                                                        tempmoon = astr.MoonRise(dtTempSD);
                                                        d = astr.Days(dtTempSD, tempmoon);
                                                        tempEndDate.NumToDateType(d + 1.0);
                                                        tempmoon = astr.MoonRise(tempEndDate);
                                                        d2 = astr.Days(tempEndDate, tempmoon);
                                                    }
                                                    else if (strDataSplit[0].Equals("MS"))
                                                    {
                                                        tempmoon = astr.MoonSet(dtTempSD);
                                                        d = astr.Days(dtTempSD, tempmoon);
                                                        tempEndDate.NumToDateType(d + 1.0);
                                                        tempmoon = astr.MoonSet(tempEndDate);
                                                        d2 = astr.Days(tempEndDate, tempmoon);
                                                    }
                                                    else if (strDataSplit[0].Equals("D1"))
                                                    {
                                                        d = sunRise + 3.0 * dSunRise1;
                                                        d2 = sunRise1;
                                                    }
                                                    else if (strDataSplit[0].Equals("D2"))
                                                    {
                                                        d = sunRise + 6.0 * dSunRise1;
                                                        d2 = sunRise1 + 3 * d3;
                                                    }
                                                    else if (strDataSplit[0].Equals("D3"))
                                                    {
                                                        d = sunRise + 9.0 * dSunRise1;
                                                        d2 = sunRise1 + 6 * d3;
                                                    }
                                                    else if (strDataSplit[0].Equals("D4"))
                                                    {
                                                        d = sunRise + 12.0 * dSunRise1;
                                                        d2 = sunRise1 + 9 * d3;
                                                    }
                                                    else if (strDataSplit[0].Equals("D5"))
                                                    {
                                                        d = sunRise + 15.0 * dSunRise1;
                                                        d2 = sunRise1 + 12 * d3;
                                                    }
                                                    else if (strDataSplit[0].Equals("N1"))
                                                    {
                                                        d = sunSet + 3.0 * dSunSet1;
                                                        d2 = sunSet1;
                                                    }
                                                    else if (strDataSplit[0].Equals("N2"))
                                                    {
                                                        d = sunSet + 6.0 * dSunSet1;
                                                        d2 = sunSet1 + 3 * d1;
                                                    }
                                                    else if (strDataSplit[0].Equals("N3"))
                                                    {
                                                        d = sunSet + 9.0 * dSunSet1;
                                                        d2 = sunSet1 + 6 * d1;
                                                    }
                                                    else if (strDataSplit[0].Equals("N4"))
                                                    {
                                                        d = sunSet + 12.0 * dSunSet1;
                                                        d2 = sunSet1 + 9 * d1;
                                                    }
                                                    else if (strDataSplit[0].Equals("N5"))
                                                    {
                                                        d = sunSet + 15.0 * dSunSet1;
                                                        d2 = sunSet1 + 12 * d1;
                                                    }
                                                    else if (strDataSplit[0].Equals("N Mu"))
                                                    {
                                                        d = sunRise + 8.0 * dSunRise1;
                                                        d2 = sunRise1 + 7.0 * d3;
                                                    }
                                                    else if (strDataSplit[0].Equals("Mid Mu"))
                                                    {
                                                        d = sunSet + 8.0 * dSunSet1;
                                                        d2 = sunSet1 + 7.0 * d1;
                                                    }
                                                    else if (strDataSplit[0].Contains('+'))
                                                    {
                                                        if (!strDataSplit[0].EndsWith("Mu"))
                                                        {
                                                            strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                            d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                                            d2 = d + 1;
                                                        }
                                                        else if (strDataSplit[0].StartsWith("SR+"))
                                                        {
                                                            strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                            strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                            d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                                            d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                                        }
                                                        else if (strDataSplit[0].StartsWith("SS+"))
                                                        {
                                                            strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                            strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                            d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                                            d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // With no key the window runs from sunrise to the
                                                    // following sunrise.
                                                    d = sunRise;
                                                    d2 = astr.SunRise(d + 1.5);
                                                }

                                                // Fields 1, 2 and 3 give index2, index3 and index1
                                                // for this run.
                                                if (strDataSplit.Length >= 2)
                                                {
                                                    if (strDataSplit[1] != "")
                                                    {
                                                        index2 = Convert.ToInt32(strDataSplit[1]);
                                                    }
                                                }
                                                if (strDataSplit.Length >= 3)
                                                {
                                                    if (strDataSplit[2] != "")
                                                    {
                                                        index3 = Convert.ToInt32(strDataSplit[2]);
                                                    }
                                                }
                                                if (strDataSplit.Length >= 4)
                                                {
                                                    if (strDataSplit[3] != "")
                                                    {
                                                        index1 = Convert.ToInt32(strDataSplit[3]);
                                                    }
                                                }

                                                // Case A shifts by index1 and then tests the
                                                // weekday; a date on another weekday is not added,
                                                // but the loop still ends for this run.
                                                if (d4 < d && d5 < d2)
                                                {
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(index1);
                                                    if (tempDT.DayOfWeek == day1)
                                                    {
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                                        {
                                                            datetemp = dtTempSD.DateToStr();
                                                            strDate.Add(x, datetemp);
                                                            x++;
                                                        }
                                                    }
                                                    break;
                                                }
                                                else if (d4 < d && d5 > d2)
                                                {
                                                    // Case B keeps d15 and d16 for the rule choice.
                                                    d15 = d - d4;
                                                    d16 = d5 - d2;
                                                    if (index2 == 0) { index2 = 1; }
                                                    if (index2 > 2)
                                                    {
                                                        if (index2 == 3)
                                                        {
                                                            // Rule 3 here first gives day 2 when the run begins
                                                            // more than three fifteenths before d and d2 plus
                                                            // three fifteenths of the following day lies past
                                                            // d5; otherwise d15 and d16 decide.
                                                            if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                                index2 = 2;
                                                            else if (d15 > d16)
                                                                index2 = 1;
                                                            else
                                                                index2 = 2;
                                                        }
                                                        else if (index2 == 4)
                                                        {
                                                            // Rule 4 gives day 1 on that same first test;
                                                            // otherwise day 2 only when d16 is larger than d15.
                                                            if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                                index2 = 1;
                                                            else if (d15 < d16)
                                                                index2 = 2;
                                                            else
                                                                index2 = 1;
                                                        }
                                                        else if (index2 == 5)
                                                        {
                                                            // Rule 5 uses the family margins as in case 3.
                                                            if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                            {
                                                                if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                            {
                                                                if ((d - 3.0 * dSunSet1) > d4 && (d2 + 3.0 * d1) > d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                            {
                                                                if ((d - dSunRise1) > d4 && (d2 + d3) > d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                            {
                                                                if ((d - dSunSet1) > d4 && (d2 + d1) > d5)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                        }
                                                        else if (index2 == 6)
                                                        {
                                                            // Rule 6 uses the family margins as in case 3.
                                                            if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                            {
                                                                if ((d - 3.0 * dSunRise1) < d4 && (d2 + 3.0 * d3) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                            {
                                                                if ((d - 3.0 * dSunSet1) < d4 && (d2 + 3.0 * d1) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                            {
                                                                if ((d - dSunRise1) < d4 && (d2 + d3) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                            {
                                                                if ((d - dSunSet1) < d4 && (d2 + d1) < d5)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                        }
                                                    }
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(index2 - 1);
                                                    tempDT = tempDT.AddDays(index1);
                                                    // The chosen day is added only when it falls on day1
                                                    // and inside firstDate..lastDate.
                                                    if (tempDT.DayOfWeek == day1)
                                                    {
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                                        {
                                                            datetemp = dtTempSD.DateToStr();
                                                            strDate.Add(x, datetemp);
                                                            x++;
                                                        }
                                                    }
                                                    break;
                                                }
                                                else if (d4 > d && d5 > d2)
                                                {
                                                    // Case C moves the window one day later for this
                                                    // run.
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(1);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                            // A contained run uses index3, 0 read as 1, then
                                            // index1, and must also fall on day1.
                                            if (d4 > d && d5 < d2)
                                            {
                                                if (index3 == 0)
                                                {
                                                    index3 = 1;
                                                }
                                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                tempDT = tempDT.AddDays(index3 - 1);
                                                tempDT = tempDT.AddDays(index1);
                                                if (tempDT.DayOfWeek == day1)
                                                {
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                                    {
                                                        datetemp = dtTempSD.DateToStr();
                                                        strDate.Add(x, datetemp);
                                                        x++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The location is restored when Place was set.
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                            break;
                        // Case 5 finds the first run of a Tithi after a fixed calendar date, takes
                        // the day the window logic gives, and shifts it to index8 days after the
                        // Sunday on or before that day, plus index1.
                        case 5:
                            // temp3 is created anew for each pass; the test further down treats
                            // Day, Month and Year all 0 as no day found.
                            temp3 = new DtType();
                            // tempLunation defaults to 14 here, replacing the eventVal value;
                            // SpecialRule field 1 can set it.
                            tempLunation = 14;
                            strDataSplit = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            index6 = 0;
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            // Fields 1, 2 and 3 set tempLunation, index8 and index1; they are
                            // converted without the empty checks used in the other cases, so a
                            // present but empty field throws FormatException.
                            if (strDataSplit.Length > 1)
                            {
                                tempLunation = Convert.ToInt32(strDataSplit[1]);
                            }
                            if (strDataSplit.Length > 2)
                            {
                                index8 = Convert.ToInt32(strDataSplit[2]);
                            }
                            if (strDataSplit.Length > 3)
                            {
                                index1 = Convert.ToInt32(strDataSplit[3]);
                            }

                            // eventVal is a month and day here, as in case 1.
                            dtTempSD.Month = Convert.ToInt32(Math.Floor(eventVal / 100));
                            dtTempSD.Day = Convert.ToInt32(eventVal % 100);
                            dtTempSD.Year = piday.Year;
                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                            // A date before firstDate moves to the next year; it is not compared
                            // with lastDate at this point.
                            if (firstDate.CompareTo(tempDT) > 0)
                            {
                                dtTempSD.Year = piday.Year + 1;
                            }
                            // sunRise is that date's sunrise and the lower limit for the SRDays
                            // search.
                            sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));

                            // The invariant culture writes the number with a dot as decimal mark,
                            // which the Select filter expression reads, whatever the current
                            // culture.
                            drTempArr = DTBinaryFile.Select("SRDays>=" + sunRise.ToString(System.Globalization.CultureInfo.InvariantCulture), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            if (drTempArr.Length > 0)
                            {
                                // The first select only confirms some row lies at or after that
                                // sunrise; this one keeps the rows of tempLunation from that
                                // point, so the first run after the fixed date is used.
                                drTempArr = DTBinaryFile.Select("Tithi=" + tempLunation + " and SRDays>=" + sunRise.ToString(System.Globalization.CultureInfo.InvariantCulture), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                if (drTempArr.Length > 0)
                                {
                                    // srNo is the row before the first match; a missing row
                                    // returns the count so far and ends all passes.
                                    srNo = Convert.ToInt32(drTempArr[0]["SrNo"]) - 1;
                                    drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                    if (drtemp.Length > 0)
                                    {
                                        d4 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                    }
                                    else
                                    {
                                        return x;
                                    }
                                    dtTempSD.NumToDateType(d4);
                                    index4 = 0;
                                    // The run is extended over consecutive SrNo values from its
                                    // first row, as in case 3.
                                    for (int test1 = 0; test1 < drTempArr.Length; test1++)
                                    {
                                        if (Convert.ToInt32(drTempArr[test1]["SrNo"]) == srNo + 1 + test1)
                                            index4 = test1;
                                        else
                                            break;
                                    }

                                    srNo = Convert.ToInt32(drTempArr[index4]["SrNo"]);
                                    drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                    if (drtemp.Length > 0)
                                    {
                                        d5 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                    }
                                    else
                                    {
                                        return x;
                                    }

                                    // The window loop moves a day at a time only while the run
                                    // lies later than the window.
                                    while (true)
                                    {
                                        if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                                        {
                                            sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                            sunRise1 = astr.SunRise(sunRise + 1.5);
                                            sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                            sunSet1 = astr.SunSet(sunSet + 1.0);
                                            dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                                            dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                            d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                            d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                            d = sunRise;
                                            if (strDataSplit[0].Equals("SR"))
                                            {
                                                d2 = astr.SunRise(d + 1.5);
                                            }
                                            else if (strDataSplit[0].Equals("SS"))
                                            {
                                                d2 = astr.SunSet(d + 1.0);
                                            }
                                            else if (strDataSplit[0].Equals("N"))
                                            {
                                                d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                                d2 = d + 1.0;
                                            }
                                            else if (strDataSplit[0].Equals("Mid"))
                                            {
                                                d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                                d2 = d + 1.0;
                                            }
                                            else if (strDataSplit[0].Equals("MR"))
                                            {
                                                tempmoon = astr.MoonRise(dtTempSD);
                                                d = astr.Days(dtTempSD, tempmoon);
                                                tempEndDate.NumToDateType(d + 1.0);
                                                tempmoon = astr.MoonRise(tempEndDate);
                                                d2 = astr.Days(tempEndDate, tempmoon);
                                            }
                                            else if (strDataSplit[0].Equals("MS"))
                                            {
                                                tempmoon = astr.MoonSet(dtTempSD);
                                                d = astr.Days(dtTempSD, tempmoon);
                                                tempEndDate.NumToDateType(d + 1.0);
                                                tempmoon = astr.MoonSet(tempEndDate);
                                                d2 = astr.Days(tempEndDate, tempmoon);
                                            }
                                            else if (strDataSplit[0].Equals("D1"))
                                            {
                                                d = sunRise + 3.0 * dSunRise1;
                                                d2 = sunRise1;
                                            }
                                            else if (strDataSplit[0].Equals("D2"))
                                            {
                                                d = sunRise + 6.0 * dSunRise1;
                                                d2 = sunRise1 + 3 * d3;
                                            }
                                            else if (strDataSplit[0].Equals("D3"))
                                            {
                                                d = sunRise + 9.0 * dSunRise1;
                                                d2 = sunRise1 + 6 * d3;
                                            }
                                            else if (strDataSplit[0].Equals("D4"))
                                            {
                                                d = sunRise + 12.0 * dSunRise1;
                                                d2 = sunRise1 + 9 * d3;
                                            }
                                            else if (strDataSplit[0].Equals("D5"))
                                            {
                                                d = sunRise + 15.0 * dSunRise1;
                                                d2 = sunRise1 + 12 * d3;
                                            }
                                            else if (strDataSplit[0].Equals("N1"))
                                            {
                                                d = sunSet + 3.0 * dSunSet1;
                                                d2 = sunSet1;
                                            }
                                            else if (strDataSplit[0].Equals("N2"))
                                            {
                                                d = sunSet + 6.0 * dSunSet1;
                                                d2 = sunSet1 + 3 * d1;
                                            }
                                            else if (strDataSplit[0].Equals("N3"))
                                            {
                                                d = sunSet + 9.0 * dSunSet1;
                                                d2 = sunSet1 + 6 * d1;
                                            }
                                            else if (strDataSplit[0].Equals("N4"))
                                            {
                                                d = sunSet + 12.0 * dSunSet1;
                                                d2 = sunSet1 + 9 * d1;
                                            }
                                            else if (strDataSplit[0].Equals("N5"))
                                            {
                                                d = sunSet + 15.0 * dSunSet1;
                                                d2 = sunSet1 + 12 * d1;
                                            }
                                            else if (strDataSplit[0].Equals("N Mu"))
                                            {
                                                d = sunRise + 8.0 * dSunRise1;
                                                d2 = sunRise1 + 7.0 * d3;
                                            }
                                            else if (strDataSplit[0].Equals("Mid Mu"))
                                            {
                                                d = sunSet + 8.0 * dSunSet1;
                                                d2 = sunSet1 + 7.0 * d1;
                                            }
                                            else if (strDataSplit[0].Contains('+'))
                                            {
                                                if (!strDataSplit[0].EndsWith("Mu"))
                                                {
                                                    strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                    d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                                    d2 = d + 1;
                                                }
                                                else if (strDataSplit[0].StartsWith("SR+"))
                                                {
                                                    strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                    strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                    d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                                    d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                                }
                                                else if (strDataSplit[0].StartsWith("SS+"))
                                                {
                                                    strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                    strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                    d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                                    d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            d = astr.SunRise(astr.Days(dtTempSD, ptime));
                                            d2 = astr.SunRise(d + 1.5);
                                        }

                                        // For both case A and case B the day of dtTempSD is kept,
                                        // without index2 or index3, and only when it lies in the
                                        // pass window.
                                        if (d4 < d && d5 < d2)
                                        {
                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                            dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                            if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                            {
                                                temp3 = dtTempSD;
                                            }
                                            break;
                                        }
                                        else if (d4 < d && d5 > d2)
                                        {
                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                            dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                            if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                            {
                                                temp3 = dtTempSD;
                                            }
                                            break;
                                        }
                                        else if (d4 > d && d5 > d2)
                                        {
                                            // Case C moves the window one day later.
                                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                            tempDT = tempDT.AddDays(1);
                                            dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    // A contained run also keeps the day of dtTempSD when it lies
                                    // in the pass window.
                                    if (d4 > d && d5 < d2)
                                    {
                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                        {
                                            temp3 = dtTempSD;
                                        }
                                    }
                                    // A found day has at least one non-zero field; otherwise
                                    // nothing is added for this pass.
                                    if (temp3.Day != 0 || temp3.Month != 0 || temp3.Year != 0)
                                    {
                                        tempDT = new DateTime(temp3.Year, temp3.Month, temp3.Day);
                                        index6 = 0;
                                        // index6 is index8 minus the weekday number, Monday 1 to
                                        // Saturday 6 and Sunday 0: a Wednesday with index8 0 moves
                                        // back three days to Sunday, and with index8 7 moves four
                                        // days on to the next Sunday.
                                        if (tempDT.DayOfWeek == DayOfWeek.Monday)
                                        {
                                            index6 = index8 - 1;
                                        }
                                        if (tempDT.DayOfWeek == DayOfWeek.Tuesday)
                                        {
                                            index6 = index8 - 2;
                                        }
                                        if (tempDT.DayOfWeek == DayOfWeek.Wednesday)
                                        {
                                            index6 = index8 - 3;
                                        }
                                        if (tempDT.DayOfWeek == DayOfWeek.Thursday)
                                        {
                                            index6 = index8 - 4;
                                        }
                                        if (tempDT.DayOfWeek == DayOfWeek.Friday)
                                        {
                                            index6 = index8 - 5;
                                        }
                                        if (tempDT.DayOfWeek == DayOfWeek.Saturday)
                                        {
                                            index6 = index8 - 6;
                                        }
                                        if (tempDT.DayOfWeek == DayOfWeek.Sunday)
                                        {
                                            index6 = index8;
                                        }

                                        // index1 is added after the weekday shift, and the final
                                        // date must still fall inside firstDate..lastDate.
                                        tempDT = tempDT.AddDays(index6);
                                        tempDT = tempDT.AddDays(index1);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                        {
                                            datetemp = dtTempSD.DateToStr();
                                            strDate.Add(x, datetemp);
                                            x++;
                                        }
                                    }
                                }
                            }
                            // The location is restored when Place was set.
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                            break;

                        // Case 6 finds when body 1 enters the 30-degree part named by the row's
                        // EventVal, possibly under another ayanamsa, and takes that day or the
                        // next depending on whether the entry comes before the window start d.
                        case 6:
                            // dtTempSD starts at firstDate before the entry search.
                            dtTempSD.StrToDtType(firstDate.ToString("dd/MM/yyyy"));
                            strDataSplit = new string[] { "" };
                            index1 = 0;
                            ayanamsaname = 'L';
                            // Amanta keeps the current global ayanamsa index so the finally block
                            // can put it back.
                            Amanta = GlobalFunction.OptAyanamsaIndex;
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            // placeSet records whether SetLocationContext ran, so the finally
                            // block restores only a location this case changed.
                            bool placeSet = false;
                            try
                            {
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                                placeSet = true;
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                            {
                                // Field 3 gives index1 and field 4 an ayanamsa letter, both read
                                // only when field 0 is non-empty; Convert.ToChar throws
                                // FormatException unless field 4 is exactly one character.
                                if (strDataSplit.Length > 3 && strDataSplit[3] != "")
                                {
                                    index1 = Convert.ToInt32(strDataSplit[3]);
                                }
                                if (strDataSplit.Length > 4 && strDataSplit[4] != "")
                                {
                                    ayanamsaname = (Convert.ToChar(strDataSplit[4]));
                                }
                            }
                            // The global ayanamsa index and name are switched before
                            // FindSignEntryDate runs.
                            GlobalFunction.OptAyanamsaIndex = Convert.ToByte(astr.GetAyanamsaIndex(ayanamsaname));
                            GlobalFunction.OptAyanamsaName = ayanamsaname;
                            // FindSignEntryDate searches firstDate..lastDate with the row's
                            // EventVal as n, from 1 to 12, rather than the eventVal parameter, and
                            // returns 0 when no entry is found.
                            tempd = Convert.ToDouble(FindSignEntryDate(firstDate, lastDate, Convert.ToInt32(dt.Rows[0]["EventVal"])));
                            // sunRise is the SunRise for the entry time, and dtTempSD becomes its
                            // date; the window is built for that day.
                            sunRise = astr.SunRise(tempd);
                            dtTempSD.NumToDateType(sunRise);
                            // The window keys follow the case 3 pattern, plus NSR.
                            if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                            {
                                sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                sunRise1 = astr.SunRise(sunRise + 1.5);
                                sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                sunSet1 = astr.SunSet(sunSet + 1.0);
                                dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                                dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                d = sunRise;
                                if (strDataSplit[0].Equals("SR"))
                                {
                                    d2 = astr.SunRise(d + 1.5);
                                }
                                else if (strDataSplit[0].Equals("SS"))
                                {
                                    d2 = astr.SunSet(d + 1.0);
                                }
                                else if (strDataSplit[0].Equals("N"))
                                {
                                    d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                    d2 = d + 1.0;
                                }
                                else if (strDataSplit[0].Equals("Mid"))
                                {
                                    d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                    d2 = d + 1.0;
                                }
                                else if (strDataSplit[0].Equals("MR"))
                                {
                                    tempmoon = astr.MoonRise(dtTempSD);
                                    d = astr.Days(dtTempSD, tempmoon);
                                    tempEndDate.NumToDateType(d + 1.0);
                                    tempmoon = astr.MoonRise(tempEndDate);
                                    d2 = astr.Days(tempEndDate, tempmoon);
                                }
                                else if (strDataSplit[0].Equals("MS"))
                                {
                                    tempmoon = astr.MoonSet(dtTempSD);
                                    d = astr.Days(dtTempSD, tempmoon);
                                    tempEndDate.NumToDateType(d + 1.0);
                                    tempmoon = astr.MoonSet(tempEndDate);
                                    d2 = astr.Days(tempEndDate, tempmoon);
                                }
                                else if (strDataSplit[0].Equals("NSR"))
                                {
                                    d = astr.SunRise(sunRise + 1.5);
                                }
                                else if (strDataSplit[0].Equals("D1"))
                                {
                                    d = sunRise + 3.0 * dSunRise1;
                                    d2 = sunRise1;
                                }
                                else if (strDataSplit[0].Equals("D2"))
                                {
                                    d = sunRise + 6.0 * dSunRise1;
                                    d2 = sunRise1 + 3 * d3;
                                }
                                else if (strDataSplit[0].Equals("D3"))
                                {
                                    d = sunRise + 9.0 * dSunRise1;
                                    d2 = sunRise1 + 6 * d3;
                                }
                                else if (strDataSplit[0].Equals("D4"))
                                {
                                    d = sunRise + 12.0 * dSunRise1;
                                    d2 = sunRise1 + 9 * d3;
                                }
                                else if (strDataSplit[0].Equals("D5"))
                                {
                                    d = sunRise + 15.0 * dSunRise1;
                                    d2 = sunRise1 + 12 * d3;
                                }
                                else if (strDataSplit[0].Equals("N1"))
                                {
                                    d = sunSet + 3.0 * dSunSet1;
                                    d2 = sunSet1;
                                }
                                else if (strDataSplit[0].Equals("N2"))
                                {
                                    d = sunSet + 6.0 * dSunSet1;
                                    d2 = sunSet1 + 3 * d1;
                                }
                                else if (strDataSplit[0].Equals("N3"))
                                {
                                    d = sunSet + 9.0 * dSunSet1;
                                    d2 = sunSet1 + 6 * d1;
                                }
                                else if (strDataSplit[0].Equals("N4"))
                                {
                                    d = sunSet + 12.0 * dSunSet1;
                                    d2 = sunSet1 + 9 * d1;
                                }
                                else if (strDataSplit[0].Equals("N5"))
                                {
                                    d = sunSet + 15.0 * dSunSet1;
                                    d2 = sunSet1 + 12 * d1;
                                }
                                else if (strDataSplit[0].Equals("N Mu"))
                                {
                                    d = sunRise + 8.0 * dSunRise1;
                                    d2 = sunRise1 + 7.0 * d3;
                                }
                                else if (strDataSplit[0].Equals("Mid Mu"))
                                {
                                    d = sunSet + 8.0 * dSunSet1;
                                    d2 = sunSet1 + 7.0 * d1;
                                }
                                else if (strDataSplit[0].Contains('+'))
                                {
                                    if (!strDataSplit[0].EndsWith("Mu"))
                                    {
                                        strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                        d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                        d2 = d + 1;
                                    }
                                    else if (strDataSplit[0].StartsWith("SR+"))
                                    {
                                        strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                        strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                        d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                        d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                    }
                                    else if (strDataSplit[0].StartsWith("SS+"))
                                    {
                                        strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                        strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                        d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                        d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                    }
                                }
                            }
                            else
                            {
                                d = astr.SunRise(astr.Days(dtTempSD, ptime));
                                d2 = astr.SunRise(d + 1.5);
                            }

                            // When the window start d comes after the entry time, the day of
                            // dtTempSD is used; otherwise the next day is. With SR, an entry
                            // before that sunrise keeps the same day.
                            if (d > tempd)
                            {
                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                tempDT = tempDT.AddDays(index1);
                                dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                {
                                    datetemp = dtTempSD.DateToStr();
                                    strDate.Add(x, datetemp);
                                    x++;
                                }
                            }
                            else
                            {
                                // The next day plus index1 is used, added only inside
                                // firstDate..lastDate.
                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                tempDT = tempDT.AddDays(1);
                                tempDT = tempDT.AddDays(index1);
                                dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                {
                                    datetemp = dtTempSD.DateToStr();
                                    strDate.Add(x, datetemp);
                                    x++;
                                }
                            }

                            }
                            finally
                            {
                            // The finally block runs on every path out of the try, exceptions
                            // included, so the location and global ayanamsa are restored before
                            // the outer catch sees an error.
                            if (placeSet)
                            {
                                RestoreLocationContext();
                            }
                            // GetAyanamsaChar rebuilds the name from the restored index, so the
                            // global name and index match again.
                            GlobalFunction.OptAyanamsaIndex = Convert.ToByte(Amanta);
                            GlobalFunction.OptAyanamsaName = Astronomy.GetAyanamsaChar(GlobalFunction.OptAyanamsaIndex);
                            }
                            break;
                        // Case 7 finds a CalculateTransit time for 8 degrees with body code 3,
                        // steps by multiples of 29.531 day numbers toward the month named by
                        // tempMasa, searches again, then moves past sunset and moonset tests; the
                        // result is added without a window check.
                        case 7:
                            index6 = 0;
                            strDataSplit = new string[] { "" };
                            strdata = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            temp2 = 0;
                            masanum1 = 0;
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            if (Convert.ToInt32(dt.Rows[0]["MasikFestivalFlag"]) == 1)
                            {
                                index6 = 1;
                            }

                            drTempArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            if (Convert.ToInt32(dt.Rows[0]["MasikFestivalFlag"]) == 1)
                            {
                                index6 = 1;
                            }
                            // temp2, 8 degrees, is the target passed to both CalculateTransit
                            // calls.
                            temp2 = 8;
                            index2 = 0;
                            index3 = 0;
                            index1 = 0;
                            // The first search starts at noon of piday in the pass year.
                            tempd = astr.Days(piday, ptime);
                            d4 = CalculateTransit(tempd, temp2, 3, 1);
                            tempd = d4;
                            // dtTempSD becomes the date of that first transit, and the window
                            // fields below are read for it.
                            dtTempSD.NumToDateType(d4);
                            sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                            sunRise1 = astr.SunRise(sunRise + 1.5);
                            sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                            sunSet1 = astr.SunSet(sunSet + 1.0);
                            dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                            dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                            d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                            d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                            d = sunRise;
                            if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                            {
                                if (strDataSplit[0].Equals("SR"))
                                {
                                    d2 = astr.SunRise(d + 1.5);
                                }
                                else if (strDataSplit[0].Equals("SS"))
                                {
                                    d = sunSet;
                                    d2 = astr.SunSet(d + 1.0);
                                }
                                else if (strDataSplit[0].Equals("N"))
                                {
                                    d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                    d2 = d + 1.0;
                                }
                                else if (strDataSplit[0].Equals("Mid"))
                                {
                                    d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                    d2 = d + 1.0;
                                }
                                else if (strDataSplit[0].Equals("MR"))
                                {
                                    tempmoon = astr.MoonRise(dtTempSD);
                                    d = astr.Days(dtTempSD, tempmoon);
                                    tempEndDate.NumToDateType(d + 1.0);
                                    tempmoon = astr.MoonRise(tempEndDate);
                                    d2 = astr.Days(tempEndDate, tempmoon);
                                }
                                else if (strDataSplit[0].Equals("MS"))
                                {
                                    tempmoon = astr.MoonSet(dtTempSD);
                                    d = astr.Days(dtTempSD, tempmoon);
                                    tempEndDate.NumToDateType(d + 1.0);
                                    tempmoon = astr.MoonSet(tempEndDate);
                                    d2 = astr.Days(tempEndDate, tempmoon);
                                }
                                else if (strDataSplit[0].Equals("D1"))
                                {
                                    d = sunRise + 3.0 * dSunRise1;
                                    d2 = sunRise1;
                                }
                                else if (strDataSplit[0].Equals("D2"))
                                {
                                    d = sunRise + 6.0 * dSunRise1;
                                    d2 = sunRise1 + 3 * d3;
                                }
                                else if (strDataSplit[0].Equals("D3"))
                                {
                                    d = sunRise + 9.0 * dSunRise1;
                                    d2 = sunRise1 + 6 * d3;
                                }
                                else if (strDataSplit[0].Equals("D4"))
                                {
                                    d = sunRise + 12.0 * dSunRise1;
                                    d2 = sunRise1 + 9 * d3;
                                }
                                else if (strDataSplit[0].Equals("D5"))
                                {
                                    d = sunRise + 15.0 * dSunRise1;
                                    d2 = sunRise1 + 12 * d3;
                                }
                                else if (strDataSplit[0].Equals("N1"))
                                {
                                    d = sunSet + 3.0 * dSunSet1;
                                    d2 = sunSet1;
                                }
                                else if (strDataSplit[0].Equals("N2"))
                                {
                                    d = sunSet + 6.0 * dSunSet1;
                                    d2 = sunSet1 + 3 * d1;
                                }
                                else if (strDataSplit[0].Equals("N3"))
                                {
                                    d = sunSet + 9.0 * dSunSet1;
                                    d2 = sunSet1 + 6 * d1;
                                }
                                else if (strDataSplit[0].Equals("N4"))
                                {
                                    d = sunSet + 12.0 * dSunSet1;
                                    d2 = sunSet1 + 9 * d1;
                                }
                                else if (strDataSplit[0].Equals("N5"))
                                {
                                    d = sunSet + 15.0 * dSunSet1;
                                    d2 = sunSet1 + 12 * d1;
                                }
                                else if (strDataSplit[0].Equals("N Mu"))
                                {
                                    d = sunRise + 8.0 * dSunRise1;
                                    d2 = sunRise1 + 7.0 * d3;
                                }
                                else if (strDataSplit[0].Equals("Mid Mu"))
                                {
                                    d = sunSet + 8.0 * dSunSet1;
                                    d2 = sunSet1 + 7.0 * d1;
                                }
                                else if (strDataSplit[0].Contains('+'))
                                {
                                    if (!strDataSplit[0].EndsWith("Mu"))
                                    {
                                        strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                        d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                        d2 = d + 1;
                                    }
                                    else if (strDataSplit[0].StartsWith("SR+"))
                                    {
                                        strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                        strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                        d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                        d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                    }
                                    else if (strDataSplit[0].StartsWith("SS+"))
                                    {
                                        strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                        strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                        d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                        d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                    }
                                }
                            }
                            else
                            {
                                d = sunRise;
                                d2 = astr.SunRise(d + 1.5);
                            }
                            if (strDataSplit.Length >= 2 && strDataSplit[1] != "")
                            {
                                index2 = Convert.ToInt32(strDataSplit[1]);
                            }
                            if (strDataSplit.Length >= 3 && strDataSplit[2] != "")
                            {
                                index3 = Convert.ToInt32(strDataSplit[2]);
                            }
                            // index1 from field 3 is the day offset added to the final date.
                            if (strDataSplit.Length >= 4 && strDataSplit[3] != "")
                            {
                                index1 = Convert.ToInt32(strDataSplit[3]);
                            }
                            // tempd is the noon day number of the first transit's date.
                            tempd = astr.Days(dtTempSD, ptime);

                            // masanum1 divides that day number by 29.531, rounds, and adds the
                            // fixed offsets 9 and 17040; sign1 is that count mod 12, plus 1, so it
                            // lies from 1 to 12.
                            masanum1 = Convert.ToInt32(tempd / 29.531) + 9 + 17040;
                            sign1 = Convert.ToInt32(Astronomy.Modulo(masanum1, 12.0)) + 1;
                            // The search point moves by Modulo(tempMasa - sign1, 12) - 1 steps of
                            // 29.531 plus 10: tempMasa 5 with sign1 3 gives one step, 39.531
                            // ahead; equal values give -1 step, 19.531 back.
                            tempd = tempd + (Astronomy.Modulo(tempMasa - sign1, 12.0) - 1) * 29.531 + 10;
                            // d4 is the transit found from that point, and dtTempSD takes its
                            // date.
                            d4 = CalculateTransit(tempd, temp2, 3, 1);
                            dtTempSD.NumToDateType(d4);
                            sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                            // A transit after that day's sunset moves the date one day on, and
                            // sunSet is taken for the new day.
                            if (d4 > sunSet)
                            {
                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                tempDT = tempDT.AddDays(1);
                                dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                            }
                            // temp1 is the MoonSetInDouble value and sunSet goes through CalcTime,
                            // so the two are compared in the form those methods return.
                            temp1 = astr.MoonSetInDouble(dtTempSD);
                            sunSet = CalcTime(ref sunSet);

                            // When moonset exceeds sunset by less than 0.75 the date moves one
                            // more day on.
                            if ((temp1 - sunSet) < 0.75)
                            {
                                tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                tempDT = tempDT.AddDays(1);
                                dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                            }
                            // index1 is added last, after both one-day moves.
                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                            tempDT = tempDT.AddDays(index1);
                            dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                            datetemp = dtTempSD.DateToStr();
                            // The date is added on every pass, without the firstDate..lastDate
                            // check the other cases make.
                            strDate.Add(x, datetemp);
                            x++;
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                // The location is restored when Place was set.
                                RestoreLocationContext();
                            }
                            break;

                        // Case 8 places a Tithi run like case 2 without named rules; when index1
                        // is positive it also places the Tithi index1 - 1 later and compares the
                        // two days to settle on the first day or the day before it.
                        case 8:
                            index6 = 0;
                            strDataSplit = new string[] { "" };
                            strdata = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            loopCount = 0;
                            // tempMasa and tempLunation are taken from eventVal again because an
                            // earlier pass of this case may have shifted them.
                            tempMasa = Convert.ToInt32(Math.Floor(eventVal / 100));
                            tempLunation = Convert.ToInt32(eventVal % 100);
                            // tempDate3 holds the first lookup's date between the two loop passes.
                            tempDate3 = default(DateTime);
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            // The loop runs at most twice: the first pass ends when index1 is 0 or
                            // less, or shifts the Tithi and repeats; the second pass always
                            // breaks.
                            while (true)
                            {
                                // The Mah selection is the same as in case 2, including the
                                // AdhikMahRule pair of Mah values.
                                if (Convert.ToInt32(dt.Rows[0]["AdhikMahRule"]) == 1)
                                {
                                    if (tempLunation < 16)
                                        drTempArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12 - 1) + ") and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                    else
                                        drTempArr = DTBinaryFile.Select("(Mah=" + (tempMasa - 1) + " or Mah=" + (tempMasa + 12) + ") and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                }
                                else
                                {
                                    drTempArr = DTBinaryFile.Select("Mah=" + (tempMasa - 1) + " and Tithi=" + tempLunation, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                }
                                // MasikFestivalFlag lets every run be processed; dtTempSD then
                                // ends on the day placed for the last run.
                                if (Convert.ToInt32(dt.Rows[0]["MasikFestivalFlag"]) == 1)
                                {
                                    index6 = 1;
                                }
                                if (drTempArr.Length > 0)
                                {
                                    // index1, index2 and index3 are reset for each run, so after
                                    // the loop index1 comes from the last run processed.
                                    for (int test1 = 0; test1 < drTempArr.Length; test1++)
                                    {
                                        index2 = 0;
                                        index3 = 0;
                                        index1 = 0;
                                        srNo = Convert.ToInt32(drTempArr[test1]["SrNo"]) - 1;
                                        drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                        if (drtemp.Length > 0)
                                        {
                                            d4 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                            dtTempSD.NumToDateType(d4);
                                            index4 = 0;
                                            kulk = 0;
                                            for (int test5 = test1; test5 < drTempArr.Length; test5++)
                                            {
                                                kulk++;
                                                if (Convert.ToInt32(drTempArr[test5]["SrNo"]) != srNo + kulk)
                                                    break;
                                                else
                                                    index4 = test5;
                                            }
                                            srNo = Convert.ToInt32(drTempArr[index4]["SrNo"]);
                                            test1 = index4;
                                            drtemp = DTBinaryFile.Select("SrNo=" + srNo);
                                            if (drtemp.Length > 0)
                                            {
                                                d5 = Convert.ToDouble(drtemp[0]["SRDays"]);
                                                // The window loop is the same as in case 2, moving a
                                                // day while the run lies later than the window.
                                                while (true)
                                                {
                                                    sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                                    sunRise1 = astr.SunRise(sunRise + 1.5);
                                                    sunSet = astr.SunSet(astr.Days(dtTempSD, ptime));
                                                    sunSet1 = astr.SunSet(sunSet + 1.0);
                                                    dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(sunRise)) / 15.0 / 24.0;
                                                    dSunSet1 = (astr.TimeNum(sunRise) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                                    d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                                    d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                                    d = sunRise;
                                                    if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                                                    {
                                                        if (strDataSplit[0].Equals("SR"))
                                                        {
                                                            d2 = astr.SunRise(d + 1.5);
                                                        }
                                                        else if (strDataSplit[0].Equals("SS"))
                                                        {
                                                            d = sunSet;
                                                            d2 = astr.SunSet(d + 1.0);
                                                        }
                                                        else if (strDataSplit[0].Equals("N"))
                                                        {
                                                            d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                                            d2 = d + 1.0;
                                                        }
                                                        else if (strDataSplit[0].Equals("Mid"))
                                                        {
                                                            d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                                            d2 = d + 1.0;
                                                        }
                                                        else if (strDataSplit[0].Equals("MR"))
                                                        {
                                                            tempmoon = astr.MoonRise(dtTempSD);
                                                            d = astr.Days(dtTempSD, tempmoon);
                                                            tempEndDate.NumToDateType(d + 1.0);
                                                            tempmoon = astr.MoonRise(tempEndDate);
                                                            d2 = astr.Days(tempEndDate, tempmoon);
                                                        }
                                                        else if (strDataSplit[0].Equals("MS"))
                                                        {
                                                            tempmoon = astr.MoonSet(dtTempSD);
                                                            d = astr.Days(dtTempSD, tempmoon);
                                                            tempEndDate.NumToDateType(d + 1.0);
                                                            tempmoon = astr.MoonSet(tempEndDate);
                                                            d2 = astr.Days(tempEndDate, tempmoon);
                                                        }
                                                        else if (strDataSplit[0].Equals("D1"))
                                                        {
                                                            d = sunRise + 3.0 * dSunRise1;
                                                            d2 = sunRise1;
                                                        }
                                                        else if (strDataSplit[0].Equals("D2"))
                                                        {
                                                            d = sunRise + 6.0 * dSunRise1;
                                                            d2 = sunRise1 + 3 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("D3"))
                                                        {
                                                            d = sunRise + 9.0 * dSunRise1;
                                                            d2 = sunRise1 + 6 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("D4"))
                                                        {
                                                            d = sunRise + 12.0 * dSunRise1;
                                                            d2 = sunRise1 + 9 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("D5"))
                                                        {
                                                            d = sunRise + 15.0 * dSunRise1;
                                                            d2 = sunRise1 + 12 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("N1"))
                                                        {
                                                            d = sunSet + 3.0 * dSunSet1;
                                                            d2 = sunSet1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N2"))
                                                        {
                                                            d = sunSet + 6.0 * dSunSet1;
                                                            d2 = sunSet1 + 3 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N3"))
                                                        {
                                                            d = sunSet + 9.0 * dSunSet1;
                                                            d2 = sunSet1 + 6 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N4"))
                                                        {
                                                            d = sunSet + 12.0 * dSunSet1;
                                                            d2 = sunSet1 + 9 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N5"))
                                                        {
                                                            d = sunSet + 15.0 * dSunSet1;
                                                            d2 = sunSet1 + 12 * d1;
                                                        }
                                                        else if (strDataSplit[0].Equals("N Mu"))
                                                        {
                                                            d = sunRise + 8.0 * dSunRise1;
                                                            d2 = sunRise1 + 7.0 * d3;
                                                        }
                                                        else if (strDataSplit[0].Equals("Mid Mu"))
                                                        {
                                                            d = sunSet + 8.0 * dSunSet1;
                                                            d2 = sunSet1 + 7.0 * d1;
                                                        }
                                                        else if (strDataSplit[0].Contains('+'))
                                                        {
                                                            if (!strDataSplit[0].EndsWith("Mu"))
                                                            {
                                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                                d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                                                d2 = d + 1;
                                                            }
                                                            else if (strDataSplit[0].StartsWith("SR+"))
                                                            {
                                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                                d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                                                d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                                            }
                                                            else if (strDataSplit[0].StartsWith("SS+"))
                                                            {
                                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                                d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                                                d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        d = sunRise;
                                                        d2 = astr.SunRise(d + 1.5);
                                                    }

                                                    if (strDataSplit.Length >= 2)
                                                    {
                                                        if (strDataSplit[1] != "")
                                                        {
                                                            index2 = Convert.ToInt32(strDataSplit[1]);
                                                        }
                                                    }
                                                    if (strDataSplit.Length >= 3)
                                                    {
                                                        if (strDataSplit[2] != "")
                                                        {
                                                            index3 = Convert.ToInt32(strDataSplit[2]);
                                                        }
                                                    }
                                                    if (strDataSplit.Length >= 4)
                                                    {
                                                        if (strDataSplit[3] != "")
                                                        {
                                                            index1 = Convert.ToInt32(strDataSplit[3]);
                                                        }
                                                    }
                                                    // Case A sets dtTempSD to the day plus index1
                                                    // without adding it; the single add comes after the
                                                    // outer loop.
                                                    if (d4 < d && d5 < d2)
                                                    {
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(index1);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        break;
                                                    }
                                                    else if (d4 < d && d5 > d2)
                                                    {
                                                        // Case B keeps d15 and d16 for the index2 rules.
                                                        d15 = d - d4;
                                                        d16 = d5 - d2;
                                                        if (index2 == 0)
                                                        {
                                                            index2 = 1;
                                                        }
                                                        if (index2 > 2)
                                                        {
                                                            if (index2 == 3)
                                                            {
                                                                // Rule 3 here gives day 2 when the run begins more
                                                                // than three fifteenths before d and d2 plus three
                                                                // fifteenths lies past d5; otherwise d15 and d16
                                                                // decide, as in case 4.
                                                                if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                                    index2 = 2;
                                                                else if (d15 > d16)
                                                                    index2 = 1;
                                                                else
                                                                    index2 = 2;
                                                            }
                                                            else if (index2 == 4)
                                                            {
                                                                // Rule 4 gives day 1 on that first test; otherwise
                                                                // day 2 only when d16 is larger.
                                                                if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                                    index2 = 1;
                                                                else if (d15 < d16)
                                                                    index2 = 2;
                                                                else
                                                                    index2 = 1;
                                                            }
                                                            else if (index2 == 5)
                                                            {
                                                                if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                                {
                                                                    if ((d - 3.0 * dSunRise1) > d4 && (d2 + 3.0 * d3) > d5)
                                                                        index2 = 1;
                                                                    else
                                                                        index2 = 2;
                                                                }
                                                                else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                                {
                                                                    if ((d - 3.0 * dSunSet1) > d4 && (d2 + 3.0 * d1) > d5)
                                                                        index2 = 1;
                                                                    else
                                                                        index2 = 2;
                                                                }
                                                                else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                                {
                                                                    if ((d - dSunRise1) > d4 && (d2 + d3) > d5)
                                                                        index2 = 1;
                                                                    else
                                                                        index2 = 2;
                                                                }
                                                                else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                                {
                                                                    if ((d - dSunSet1) > d4 && (d2 + d1) > d5)
                                                                        index2 = 1;
                                                                    else
                                                                        index2 = 2;
                                                                }
                                                            }
                                                            else if (index2 == 6)
                                                            {
                                                                if (strDataSplit[0].Equals("D1") || strDataSplit[0].Equals("D2") || strDataSplit[0].Equals("D3") || strDataSplit[0].Equals("D4") || strDataSplit[0].Equals("D5"))
                                                                {
                                                                    if ((d - 3.0 * dSunRise1) < d4 && (d2 + 3.0 * d3) < d5)
                                                                        index2 = 2;
                                                                    else
                                                                        index2 = 1;
                                                                }
                                                                else if (strDataSplit[0].Equals("N1") || strDataSplit[0].Equals("N2") || strDataSplit[0].Equals("N3") || strDataSplit[0].Equals("N4") || strDataSplit[0].Equals("N5"))
                                                                {
                                                                    if ((d - 3.0 * dSunSet1) < d4 && (d2 + 3.0 * d1) < d5)
                                                                        index2 = 2;
                                                                    else
                                                                        index2 = 1;
                                                                }
                                                                else if (strDataSplit[0].Equals("N Mu") || strDataSplit[0].StartsWith("SR+"))
                                                                {
                                                                    if ((d - dSunRise1) < d4 && (d2 + d3) < d5)
                                                                        index2 = 2;
                                                                    else
                                                                        index2 = 1;
                                                                }
                                                                else if (strDataSplit[0].Equals("Mid Mu") || strDataSplit[0].StartsWith("SS+"))
                                                                {
                                                                    if ((d - dSunSet1) < d4 && (d2 + d1) < d5)
                                                                        index2 = 2;
                                                                    else
                                                                        index2 = 1;
                                                                }
                                                            }
                                                        }
                                                        // The case B day is dtTempSD plus index2 - 1 plus
                                                        // index1, kept in dtTempSD.
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(index2 - 1);
                                                        tempDT = tempDT.AddDays(index1);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                        break;
                                                    }
                                                    else if (d4 > d && d5 > d2)
                                                    {
                                                        // Case C moves the window one day later.
                                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                        tempDT = tempDT.AddDays(1);
                                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }
                                                // A contained run uses index3, 0 read as 1, plus
                                                // index1.
                                                if (d4 > d && d5 < d2)
                                                {
                                                    if (index3 == 0) { index3 = 1; }
                                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                                    tempDT = tempDT.AddDays(index3 - 1);
                                                    tempDT = tempDT.AddDays(index1);
                                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                                }

                                                // Without MasikFestivalFlag only the first run is
                                                // placed.
                                                if (index6 == 0)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // An index1 of 0 or less, or no run at all, ends the loop, and the
                                // first lookup's day, already shifted by index1, is the result.
                                if (index1 <= 0)
                                {
                                    break;
                                }
                                // dayShift is index1 - 1: an index1 of 3 gives dayShift 2.
                                dayShift = index1 - 1;
                                if (loopCount != 0)
                                {
                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                    // On the second pass, when its day less dayShift days falls
                                    // before the first day the result is the day before the first
                                    // day, otherwise the first day: first 10 March with dayShift 2
                                    // and second 11 March gives 9 March, second 12 March gives 10
                                    // March.
                                    if (tempDT.AddDays(-dayShift).CompareTo(tempDate3) < 0)
                                    {
                                        tempDate3 = tempDate3.AddDays(-1);
                                        dtTempSD.StrToDtType(tempDate3.ToString("dd/MM/yyyy"));
                                    }
                                    else
                                    {
                                        dtTempSD.StrToDtType(tempDate3.ToString("dd/MM/yyyy"));
                                    }
                                    break;
                                }
                                // tempLunation moves on by dayShift; past 30 it wraps into the
                                // next Mah, so Tithi 29 with dayShift 2 becomes 31, tempMasa 12
                                // becomes Modulo(13, 12) = 1 and tempLunation becomes 1.
                                tempLunation += dayShift;
                                if (tempLunation > 30)
                                {
                                    tempMasa = Convert.ToInt32(Astronomy.Modulo(tempMasa + 1, 12.0));
                                    tempLunation = Convert.ToInt32(Astronomy.Modulo(tempLunation, 30.0));
                                }
                                // tempDate3 keeps the first pass's day for the comparison on the
                                // second pass.
                                tempDate3 = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                loopCount++;
                            }
                            // When no run was found, dtTempSD still holds startDate, two days
                            // before firstDate, so this check drops it and nothing is added.
                            tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                            if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                            {
                                datetemp = dtTempSD.DateToStr();
                                strDate.Add(x, datetemp);
                                x++;
                            }
                            // The location is restored when Place was set.
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                            break;
                        // Case 9 walks the pass window finding each span in which the body-2 index
                        // is 4, places it against the timing window, adds the chosen day and then
                        // jumps 20 days ahead for the next span; index 4 means 40 up to 53.33
                        // degrees, since floor(degree * 3 / 40) + 1 = 4 exactly there.
                        case 9:
                            // dtTempSD starts at firstDate and tempEndDate at lastDate.
                            dtTempSD.StrToDtType(firstDate.ToString("dd/MM/yyyy"));
                            tempEndDate.StrToDtType(lastDate.ToString("dd/MM/yyyy"));
                            // tempDouble, lastDate at noon, is the day number past which no
                            // further span is sought.
                            tempDouble = astr.Days(tempEndDate, ptime);

                            index6 = 0;
                            strDataSplit = new string[] { "" };
                            strdata = new string[] { "" };
                            index1 = 0;
                            index2 = 0;
                            index3 = 0;
                            temp2 = 0;
                            strFilePath = "Select * from EventMaster where Eventid=" + eventID + " order by EventId";
                            dt.Rows.Clear();
                            dt = DBModule.GetDataTable(strFilePath, "LeoMaster", true);
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                strdata = dt.Rows[0]["Place"].ToString().Split(new string[] { strPos }, StringSplitOptions.None);
                                SetLocationContext(strdata[2], strdata[3], strdata[4]);
                            }
                            if (dt.Rows[0]["SpecialRule"].ToString() != "")
                            {
                                strDataSplit = dt.Rows[0]["SpecialRule"].ToString().Split(',');
                            }
                            if (Convert.ToInt32(dt.Rows[0]["MasikFestivalFlag"]) == 1)
                            {
                                index6 = 1;
                            }
                            // Each pass of this loop handles one span and then moves on 20 days.
                            while (true)
                            {
                                // When the index is already 4 at this day's sunrise, the search
                                // start moves three days back before the transits are sought.
                                t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                d7 = astr.CalcDegreePanchang(2, t4);
                                iTemp = (byte)(Math.Floor((Astronomy.Modulo(d7, 360) * 3.0 / 40)) + 1);
                                if (iTemp == 4)
                                {
                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                    tempDT = tempDT.AddDays(-3.0);
                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                }
                                t4 = astr.SunRise(astr.Days(dtTempSD, ptime));
                                iTemp = 3;
                                d10 = Astronomy.Modulo(iTemp, 27.0);
                                // d10 is the transit time for 3 * 40 / 3 = 40 degrees from that
                                // sunrise, the start of the index-4 span.
                                d10 = CalculateTransit(t4, d10 * 40.0 / 3.0, 2, 1);
                                // sunRise2 is the transit time for 4 * 40 / 3 = 53.33 degrees, the
                                // end of the span.
                                sunRise2 = Astronomy.Modulo(iTemp + 1, 27.0);
                                sunRise2 = CalculateTransit(t4, sunRise2 * 40.0 / 3.0, 2, 1);
                                // sunRise is the sunrise for d10, the first day tried in the
                                // window loop.
                                sunRise = astr.SunRise(d10);

                                // The inner loop moves the window one day at a time until the span
                                // no longer lies later than it.
                                while (true)
                                {
                                    // t4 takes sunRise so the day and night fifteenths are
                                    // measured for the day being tried rather than for dtTempSD.
                                    t4 = sunRise;
                                    sunRise1 = astr.SunRise(sunRise + 1.5);
                                    sunSet = astr.SunSet(sunRise);
                                    sunSet1 = astr.SunSet(sunSet + 1.0);
                                    dSunRise1 = (astr.TimeNum(sunSet) - astr.TimeNum(t4)) / 15.0 / 24.0;
                                    dSunSet1 = (astr.TimeNum(t4) - astr.TimeNum(sunSet) + 24) / 15.0 / 24.0;
                                    d3 = (astr.TimeNum(sunSet1) - astr.TimeNum(sunRise1)) / 15.0 / 24.0;
                                    d1 = (astr.TimeNum(sunRise1) - astr.TimeNum(sunSet1) + 24) / 15.0 / 24.0;
                                    d = sunRise;
                                    if (strDataSplit.Length > 0 && strDataSplit[0] != "")
                                    {
                                        // SR here runs from the sunrise after sunRise to the one
                                        // after that, one day later than SR in the other cases.
                                        if (strDataSplit[0].Equals("SR"))
                                        {
                                            d = astr.SunRise(sunRise + 1.5);
                                            d2 = astr.SunRise(d + 1.5);
                                        }
                                        else if (strDataSplit[0].Equals("SS"))
                                        {
                                            d = sunSet;
                                            d2 = astr.SunSet(d + 1.0);
                                        }
                                        else if (strDataSplit[0].Equals("N"))
                                        {
                                            d = sunRise + 0.5 - ptime.NumToHours(sunRise) / 24.0;
                                            d2 = d + 1.0;
                                        }
                                        else if (strDataSplit[0].Equals("Mid"))
                                        {
                                            d = sunRise + 1.0 - ptime.NumToHours(sunRise) / 24.0;
                                            d2 = d + 1.0;
                                        }
                                        else if (strDataSplit[0].Equals("MR"))
                                        {
                                            tempmoon = astr.MoonRise(dtTempSD);
                                            d = astr.Days(dtTempSD, tempmoon);
                                            tempEndDate.NumToDateType(d + 1.0);
                                            tempmoon = astr.MoonRise(tempEndDate);
                                            d2 = astr.Days(tempEndDate, tempmoon);
                                        }
                                        else if (strDataSplit[0].Equals("MS"))
                                        {
                                            tempmoon = astr.MoonSet(dtTempSD);
                                            d = astr.Days(dtTempSD, tempmoon);
                                            tempEndDate.NumToDateType(d + 1.0);
                                            tempmoon = astr.MoonSet(tempEndDate);
                                            d2 = astr.Days(tempEndDate, tempmoon);
                                        }
                                        else if (strDataSplit[0].Equals("D1"))
                                        {
                                            d = sunRise + 3.0 * dSunRise1;
                                            d2 = sunRise1;
                                        }
                                        else if (strDataSplit[0].Equals("D2"))
                                        {
                                            d = sunRise + 6.0 * dSunRise1;
                                            d2 = sunRise1 + 3 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("D3"))
                                        {
                                            d = sunRise + 9.0 * dSunRise1;
                                            d2 = sunRise1 + 6 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("D4"))
                                        {
                                            d = sunRise + 12.0 * dSunRise1;
                                            d2 = sunRise1 + 9 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("D5"))
                                        {
                                            d = sunRise + 15.0 * dSunRise1;
                                            d2 = sunRise1 + 12 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("N1"))
                                        {
                                            d = sunSet + 3.0 * dSunSet1;
                                            d2 = sunSet1;
                                        }
                                        else if (strDataSplit[0].Equals("N2"))
                                        {
                                            d = sunSet + 6.0 * dSunSet1;
                                            d2 = sunSet1 + 3 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N3"))
                                        {
                                            d = sunSet + 9.0 * dSunSet1;
                                            d2 = sunSet1 + 6 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N4"))
                                        {
                                            d = sunSet + 12.0 * dSunSet1;
                                            d2 = sunSet1 + 9 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N5"))
                                        {
                                            d = sunSet + 15.0 * dSunSet1;
                                            d2 = sunSet1 + 12 * d1;
                                        }
                                        else if (strDataSplit[0].Equals("N Mu"))
                                        {
                                            d = sunRise + 8.0 * dSunRise1;
                                            d2 = sunRise1 + 7.0 * d3;
                                        }
                                        else if (strDataSplit[0].Equals("Mid Mu"))
                                        {
                                            d = sunSet + 8.0 * dSunSet1;
                                            d2 = sunSet1 + 7.0 * d1;
                                        }
                                        else if (strDataSplit[0].Contains('+'))
                                        {
                                            if (!strDataSplit[0].EndsWith("Mu"))
                                            {
                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                d = sunRise + ((Convert.ToDouble(strDataSplit2[1]) * 0.4) / 24.0);
                                                d2 = d + 1;
                                            }
                                            else if (strDataSplit[0].StartsWith("SR+"))
                                            {
                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                d = sunRise + Convert.ToDouble(strDataSplit2[0]) * dSunRise1;
                                                d2 = sunRise1 + Convert.ToDouble(strDataSplit2[0]) * d3;
                                            }
                                            else if (strDataSplit[0].StartsWith("SS+"))
                                            {
                                                strDataSplit2 = strDataSplit[0].Split(new Char[] { '+' });
                                                strDataSplit2 = strDataSplit2[1].Split(new Char[] { ' ' });
                                                d = sunSet + Convert.ToDouble(strDataSplit2[0]) * dSunSet1;
                                                d2 = sunSet1 + Convert.ToDouble(strDataSplit2[0]) * d1;
                                            }
                                        }
                                    }

                                    // Fields 1, 2 and 3 give index2, index3 and index1; they are
                                    // not reset between passes, but each pass reads the same
                                    // SpecialRule.
                                    if (strDataSplit.Length >= 2)
                                    {
                                        if (strDataSplit[1] != "")
                                        {
                                            index2 = Convert.ToInt32(strDataSplit[1]);
                                        }
                                    }
                                    if (strDataSplit.Length >= 3)
                                    {
                                        if (strDataSplit[2] != "")
                                        {
                                            index3 = Convert.ToInt32(strDataSplit[2]);
                                        }
                                    }
                                    if (strDataSplit.Length >= 4)
                                    {
                                        if (strDataSplit[3] != "")
                                        {
                                            index1 = Convert.ToInt32(strDataSplit[3]);
                                        }
                                    }

                                    // A span starting before d and ending before d2 gives the date
                                    // of d itself plus index1, so a sunset-based key uses the day
                                    // of that sunset.
                                    if (d10 < d && sunRise2 < d2)
                                    {
                                        dtTempSD.NumToDateType(d);
                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                        tempDT = tempDT.AddDays(index1);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                        {
                                            datetemp = dtTempSD.DateToStr();
                                            strDate.Add(x, datetemp);
                                            x++;
                                        }
                                        break;
                                    }
                                    else if (d10 > d && sunRise2 > d2)
                                    {
                                        tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                        tempDT = tempDT.AddDays(1);
                                        dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                        sunRise = astr.SunRise(astr.Days(dtTempSD, ptime));
                                    }
                                    else
                                    {
                                        // Any other ordering ends the inner loop and is handled by
                                        // the two tests below.
                                        break;
                                    }
                                }

                                // A span inside the window uses the day of SunRise(d10) plus
                                // index3 - 1 plus index1, with 0 read as 1.
                                if (d10 > d && sunRise2 < d2)
                                {
                                    if (index3 == 0) { index3 = 1; }
                                    t4 = astr.SunRise(d10);
                                    dtTempSD.NumToDateType(t4);
                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                    tempDT = tempDT.AddDays(index3 - 1);
                                    tempDT = tempDT.AddDays(index1);
                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                    if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                    {
                                        datetemp = dtTempSD.DateToStr();
                                        strDate.Add(x, datetemp);
                                        x++;
                                    }
                                }
                                else if (d10 < d && sunRise2 > d2)
                                {
                                    if (index2 == 0) { index2 = 1; }
                                    t4 = astr.SunRise(d10);
                                    dtTempSD.NumToDateType(t4);
                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                    tempDT = tempDT.AddDays(index2 - 1);
                                    tempDT = tempDT.AddDays(index1);
                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                    if (firstDate.CompareTo(tempDT) <= 0 && lastDate.CompareTo(tempDT) >= 0)
                                    {
                                        datetemp = dtTempSD.DateToStr();
                                        strDate.Add(x, datetemp);
                                        x++;
                                    }
                                }

                                // While the 40-degree transit lies before tempDouble, the search
                                // resumes 20 days after the day just reached; otherwise the case
                                // ends.
                                if (d10 < tempDouble)
                                {
                                    tempDT = new DateTime(dtTempSD.Year, dtTempSD.Month, dtTempSD.Day);
                                    tempDT = tempDT.AddDays(20);
                                    dtTempSD.StrToDtType(tempDT.ToString("dd/MM/yyyy"));
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // The location is restored when Place was set.
                            if (dt.Rows[0]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // RestoreLocationContext runs for any exception in the method, whether or not a
                // location was set, before the exception is rethrown.
                RestoreLocationContext();
                throw;
            }
            // x is the number of dates added, and strDate holds them under keys 0 to x - 1.
            return x;
        }
    }
}
