/*
 * Computes a year of Muslim month-start dates into the class table workTable3, then copies them
 * into index-keyed hashtables; it does this in two variants, and also provides a day-count helper
 * for the Moon's sign. Both calendar methods first reject a day whose sunrise falls outside the
 * StartDate/EndDate range read from TransitHeader. They then search month by month with
 * CalculateTransit, choose the civil start day from sunset (and, in PanchangMuslimCalendar, from
 * moonset and Sun–Moon separation), and write one row per month. Each call continues from the
 * month after StartMuslimMonth, unless FirstMonthCalc asks to derive the first month from the day
 * number, and hands back the last transit day number and the updated StartMuslimMonth. All three
 * methods overwrite the static GlobalFunction.Lmt and Lmt1, and the calendar methods also
 * overwrite the fields workTable3, binaryRowIndex and workDouble3.
 */
using System;
using System.Collections;
using System.Data;
namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Treats a month as the span between the 24-degree and the 36-degree CalculateTransit
        /// results, and places its first day by how those two instants fall against consecutive
        /// sunsets. Only rows dated from the input day through one year less a day are kept.
        /// Returns 0 without touching StartMuslimMonth when the day is outside the TransitHeader
        /// range; otherwise returns the last month's start transit.
        /// </summary>
        public double PanchangMuslimCalendar_2(double MyDayNum, string PanchangFestivals,
            ref byte StartMuslimMonth, bool FirstMonthCalc,
            out Hashtable strFestival, out Hashtable strDate,
            out Hashtable strFestivalEventVal, out Hashtable strFestivalType,
            out Hashtable strFestivalVaar, byte langcode)
        {
            // The out tables are created before anything can fail, so callers get empty, non-null
            // tables even on the early returns or when an exception is swallowed.
            strFestival = new Hashtable();
            strDate = new Hashtable();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();

            // workTable3 is rebuilt on every call, so rows from an earlier call are not carried
            // over. The nine columns are read back by name in the copy loop at the end.
            workTable3 = new DataTable();
            DataColumnCollection columns = workTable3.Columns;
            DataColumn[] columnArray = new DataColumn[9];
            DataColumn colGroupID = new DataColumn("GroupID", typeof(int));
            columnArray[0] = colGroupID;
            DataColumn colGroupName = new DataColumn("GroupName", typeof(string));
            columnArray[1] = colGroupName;
            DataColumn colDay = new DataColumn("Day", typeof(int));
            columnArray[2] = colDay;
            DataColumn colMonth = new DataColumn("Month", typeof(int));
            columnArray[3] = colMonth;
            DataColumn colYear = new DataColumn("Year", typeof(int));
            columnArray[4] = colYear;
            DataColumn colVaar = new DataColumn("Vaar", typeof(int));
            columnArray[5] = colVaar;
            DataColumn colFestName = new DataColumn("FestName", typeof(string));
            columnArray[6] = colFestName;
            DataColumn colRule = new DataColumn("Rule", typeof(string));
            columnArray[7] = colRule;
            DataColumn colType = new DataColumn("Type", typeof(string));
            columnArray[8] = colType;
            columns.AddRange(columnArray);
            // These locals live outside the try, so the tail after the catch can still write
            // StartMuslimMonth and return dayNum when the search stops part way.
            int index = 0;
            int firstMonth = 0;
            int nextMonth = 0;
            double dayNum = 0.0;
            try
            {
                TmType myTmType = new TmType();
                myTmType.StrToTmType("12:00:00");
                Astronomy objAst = new Astronomy();

                double sunSet;
                double nextSunSet;
                int month;
                double mSunRise = objAst.SunRise(MyDayNum);
                // check for sun rise
                string mStrQuery = "Select StartDate from TransitHeader";
                // The accepted range runs from the sunrise of TransitHeader.StartDate to the
                // sunrise of EndDate, both read from the LeoMaster database. A day outside that
                // range returns 0 directly from inside the try, skipping the StartMuslimMonth
                // update at the end.
                double startLimit = Convert.ToDouble( DBModule.GetExecuteScalar(mStrQuery, "LeoMaster", true));
                startLimit = objAst.SunRise(startLimit);
                if (mSunRise < startLimit)
                {
                    return (double)index;
                }
                mStrQuery = "Select EndDate from TransitHeader";
                double endLimit = Convert.ToDouble(DBModule.GetExecuteScalar(mStrQuery, "LeoMaster", true));
                endLimit = objAst.SunRise(endLimit);
                if (mSunRise > endLimit)
                {
                    return (double)index;
                }
                this.FillSubEvents(PanchangFestivals, langcode);
                DtType DateInfo = new DtType();
                DateTime StartDate = new DateTime();
                DateTime iCT = new DateTime();
                DateTime PreDate = new DateTime();
                DateTime EndDate = new DateTime();
                // These are static settings, so they stay set after this call returns; Lmt1 is Lmt
                // less 2000, here 10964.
                GlobalFunction.Lmt = 12964.0;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;

                // FromDate and EndDate bound the kept rows to one year starting on the input day:
                // for 15/03/2024 the window is 15/03/2024 to 14/03/2025.
                DateInfo.NumToDateType(MyDayNum);
                StartDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day);
                PreDate = StartDate.AddDays(-2.0);
                StartDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day);

                DateTime nextYear = StartDate.AddYears(1);
                iCT = nextYear.AddDays(2.0);

                DateTime startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day);
                DateTime FromDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day);

                EndDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddYears(1).AddDays
                    (-1.0);

                DateInfo.Day = PreDate.Day;
                DateInfo.Month = PreDate.Month;
                DateInfo.Year = PreDate.Year;
                // Fresh tables replace the empty ones created at the start; strFestivalVaar keeps
                // the instance created there.
                strFestival = new Hashtable();
                strDate = new Hashtable();
                strFestivalEventVal = new Hashtable();
                strFestivalType = new Hashtable();
                myTmType.StrToTmType("12:00:00");

                string mStAry = string.Empty;
                // binaryRowIndex is a class field and is reset on each call.
                binaryRowIndex = 0;

                double monthFactor = 0.0;
                double transitDegree = 0.0;
                // transitDegree is 2 × 12 = 24; each month's end is searched at transitDegree + 12
                // = 36.
                monthFactor = 2.0;
                transitDegree = monthFactor * 12.0;
                // MonthDay − 1 and DayOffset are both 0, so the start-before-sunset cases keep the
                // transit's own date, while NextMonthDay − 1 moves the date on by exactly one day.
                int MonthDay = 1;
                int NextMonthDay = 2;
                int DayOffset = 0;
                if (FirstMonthCalc)
                {
                    dayNum = MyDayNum;
                    // The month count is dayNum / 29.531, rounded by Convert.ToInt32 (half to
                    // even), plus 9 + 17040. firstMonth is that count mod 12 plus 1, and the rows
                    // store the same count as mod 12 (FestName) and whole twelves (Rule). For
                    // example, a count of 17400 gives FestName 0, Rule 1450 and firstMonth 1.
                    int monthNumber = (int)Convert.ToInt32((double)(dayNum / 29.531)) + 9 + 17040;
                    firstMonth = (int)Convert.ToInt32(Astronomy.Modulo(monthNumber, 12.0)) + 1;
                    // The month's start is the 24-degree transit searched from dayNum, and its end
                    // is the 36-degree transit searched from that start. dayNum becomes the start,
                    // so the later months search onward from it.
                    double transitStart = this.CalculateTransit(dayNum, transitDegree, 3, 1);
                    dayNum = transitStart;
                    DateInfo.NumToDateType(transitStart);
                    double transitEnd = this.CalculateTransit(transitStart, transitDegree + 12.0, 3, 1);
                    // Compares both instants with this date's sunset and the next sunset (SunSet
                    // of sunset + 1). Both before means the month starts on this date; start
                    // before and end after also means this date; both after steps one day and
                    // tests again; any other outcome leaves the loop and falls to the check below
                    // it.
                    while (true)
                    {
                        // workDouble3 keeps the sunrise of the last date tested, and the class
                        // still holds that value after the call.
                        double sunRise = objAst.SunRise(objAst.Days(DateInfo, myTmType));
                        this.workDouble3 = sunRise;
                        sunSet = objAst.SunSet(objAst.Days(DateInfo, myTmType));
                        nextSunSet = objAst.SunSet(sunSet + 1.0);
                        // A date outside FromDate..EndDate ends this month's search with no row;
                        // an in-range date gets a row and then also ends the search through the
                        // final break.
                        if ((transitStart < sunSet) && (transitEnd < nextSunSet))
                        {
                            startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays
                                ((double)DayOffset);
                            // DateInfo is rewritten from the shifted date through a dd/MM/yyyy
                            // string, so the row's Day, Month and Year and the Vaar sunrise all
                            // use the shifted date.
                            DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                            if ((FromDate.CompareTo(startDate) > 0) || (EndDate.CompareTo(startDate) < 0))
                            {
                                break;
                            }
                            DataRow row = workTable3.NewRow();
                            row["GroupID"] = 1;
                            row["GroupName"] = "Muslim";
                            // Vaar is the sunrise day number shifted by dZone/360, less one,
                            // reduced modulo 7 and truncated to int.
                            row["Vaar"] = (int)Astronomy.Modulo(
                                objAst.SunRise(objAst.Days(DateInfo, myTmType)) + (GlobalFunction.ActiveSet.dZone /
                                                                                   360.0) - 1.0, 7.0);
                            row["Day"] = DateInfo.Day;
                            row["Month"] = DateInfo.Month;
                            row["Year"] = DateInfo.Year;
                            // FestName holds the month count mod 12 and Rule the whole twelves,
                            // while Type is the fixed marker 100. All three are string columns, so
                            // the numbers are stored as text.
                            row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                            row["Rule"] = (int)(monthNumber / 12);
                            row["Type"] = 100;
                            workTable3.Rows.Add(row);
                        }
                        else if ((transitStart < sunSet) && (transitEnd > nextSunSet))
                        {
                            startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays
                                ((double)(MonthDay - 1));
                            startDate = startDate.AddDays((double)DayOffset);
                            DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                            if ((FromDate.CompareTo(startDate) > 0) || (EndDate.CompareTo(startDate) < 0))
                            {
                                break;
                            }
                            DataRow row = workTable3.NewRow();
                            row["GroupID"] = 1;
                            row["GroupName"] = "Muslim";
                            row["Vaar"] = (int)Astronomy.Modulo(
                                objAst.SunRise(objAst.Days(DateInfo, myTmType)) + (GlobalFunction.ActiveSet.dZone /
                                                                                   360.0) - 1.0, 7.0);
                            row["Day"] = DateInfo.Day;
                            row["Month"] = DateInfo.Month;
                            row["Year"] = DateInfo.Year;
                            row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                            row["Rule"] = (int)(monthNumber / 12);
                            row["Type"] = 100;
                            workTable3.Rows.Add(row);
                        }
                        else if ((transitStart > sunSet) && (transitEnd > nextSunSet))
                        {
                            // Only the case where both instants fall after the sunsets walks
                            // forward. Each step re-reads the sunsets for the new date on the next
                            // pass.
                            startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays(1.0);
                            DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                            continue;
                        }
                        break;
                    }
                    // When the start falls after this date's sunset but the end falls before the
                    // next sunset, the month begins the following day (NextMonthDay − 1 = 1). That
                    // row is kept only inside FromDate..EndDate.
                    if ((transitStart > sunSet) && (transitEnd < nextSunSet))
                    {
                        startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays
                            ((double)(NextMonthDay - 1));
                        startDate = startDate.AddDays((double)DayOffset);
                        DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                        if ((FromDate.CompareTo(startDate) <= 0) && (EndDate.CompareTo(startDate) >= 0))
                        {
                            DataRow row = workTable3.NewRow();
                            row["GroupID"] = 1;
                            row["GroupName"] = "Muslim";
                            row["Vaar"] = (int)Astronomy.Modulo(objAst.SunRise
                                                                 (objAst.Days(DateInfo, myTmType)) + (GlobalFunction.ActiveSet
                                                                     .dZone / 360.0) - 1.0, 7.0);
                            row["Day"] = DateInfo.Day;
                            row["Month"] = DateInfo.Month;
                            row["Year"] = DateInfo.Year;
                            row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                            row["Rule"] = (int)(monthNumber / 12);
                            row["Type"] = 100;
                            workTable3.Rows.Add(row);
                        }
                    }
                }      

                // Later months are searched from 27 days past a start point. When continuing, that
                // point is MyDayNum; in the first-month case it is the first month's transit.
                // nextMonth is the month after StartMuslimMonth or firstMonth, wrapping 12 to 1.
                if (!FirstMonthCalc)
                {
                    dayNum = MyDayNum + 27;
                    nextMonth = (int)Convert.ToInt32(Astronomy.Modulo(StartMuslimMonth,
                        12.0) + 1.0);
                }
                else
                {
                    nextMonth = (int) Convert.ToInt32(Astronomy.Modulo(firstMonth, 12.0) + 1.0);
                    dayNum += 27;
                }
                // Runs from nextMonth through 12, adding at most one row per month. nextMonth
                // advances with month and stays at 12 in the last pass, so after a full run
                // StartMuslimMonth becomes 12 and the next call starts again at month 1. dayNum
                // ends as the final month's start transit.
                for (month = nextMonth; month <= 12; month++)
                {
                    // Same month count as in the first-month branch, taken from the search start
                    // before the transit is found.
                    int monthNumber = (int)Convert.ToInt32(dayNum / 29.531) + 9 + 17040;
                    double transitStart = this.CalculateTransit(dayNum, transitDegree, 3, 1);
                    dayNum = transitStart;
                    DateInfo.NumToDateType(transitStart);
                    double transitEnd = this.CalculateTransit(transitStart, transitDegree + 12.0, 3, 1);
                    while (true)
                    {
                        double sunRise = objAst.SunRise(objAst.Days(DateInfo, myTmType));
                        this.workDouble3 = sunRise;
                        sunSet = objAst.SunSet(objAst.Days(DateInfo, myTmType));
                        nextSunSet = objAst.SunSet(sunSet + 1.0);
                        if ((transitStart < sunSet) && (transitEnd < nextSunSet))
                        {
                            startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays
                                ((double)DayOffset);
                            DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                            if ((FromDate.CompareTo(startDate) > 0) || (EndDate.CompareTo(startDate) < 0))
                            {
                                break;
                            }
                            DataRow row = workTable3.NewRow();
                            row["GroupID"] = 1;
                            row["GroupName"] = "Muslim";
                            row["Vaar"] = (int)Astronomy.Modulo(
                                objAst.SunRise(objAst.Days(DateInfo, myTmType)) + (GlobalFunction.ActiveSet.dZone /
                                                                                   360.0) - 1.0, 7.0);
                            row["Day"] = DateInfo.Day;
                            row["Month"] = DateInfo.Month;
                            row["Year"] = DateInfo.Year;
                            row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                            row["Rule"] = (int)(monthNumber / 12);
                            row["Type"] = 100;
                            workTable3.Rows.Add(row);
                        }
                        else if ((transitStart < sunSet) && (transitEnd > nextSunSet))
                        {
                            startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays
                                ((double)(MonthDay - 1));
                            startDate = startDate.AddDays((double)DayOffset);
                            DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                            if ((FromDate.CompareTo(startDate) > 0) || (EndDate.CompareTo(startDate) < 0))
                            {
                                break;
                            }
                            DataRow row = workTable3.NewRow();
                            row["GroupID"] = 1;
                            row["GroupName"] = "Muslim";
                            row["Vaar"] = (int)Astronomy.Modulo(
                                objAst.SunRise(objAst.Days(DateInfo, myTmType)) + (GlobalFunction.ActiveSet.dZone /
                                                                                   360.0) - 1.0, 7.0);
                            row["Day"] = DateInfo.Day;
                            row["Month"] = DateInfo.Month;
                            row["Year"] = DateInfo.Year;
                            row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                            row["Rule"] = (int)(monthNumber / 12);
                            row["Type"] = 100;
                            workTable3.Rows.Add(row);
                        }
                        else if ((transitStart > sunSet) && (transitEnd > nextSunSet))
                        {
                            startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays(1.0);
                            DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                            continue;
                        }
                        break;
                    }
                    if ((transitStart > sunSet) && (transitEnd < nextSunSet))
                    {
                        startDate = new DateTime(DateInfo.Year, DateInfo.Month, DateInfo.Day).AddDays
                            ((double)(NextMonthDay - 1));
                        startDate = startDate.AddDays((double)DayOffset);
                        DateInfo.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                        if ((FromDate.CompareTo(startDate) <= 0) && (EndDate.CompareTo(startDate) >= 0))
                        {
                            DataRow row = workTable3.NewRow();
                            row["GroupID"] = 1;
                            row["GroupName"] = "Muslim";
                            row["Vaar"] = (int)Astronomy.Modulo(objAst.SunRise
                                                                 (objAst.Days(DateInfo, myTmType)) + (GlobalFunction.ActiveSet
                                                                     .dZone / 360.0) - 1.0, 7.0);
                            row["Day"] = DateInfo.Day;
                            row["Month"] = DateInfo.Month;
                            row["Year"] = DateInfo.Year;
                            row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                            row["Rule"] = (int)(monthNumber / 12);
                            row["Type"] = 100;
                            workTable3.Rows.Add(row);
                        }
                    }
                    // Each next search starts 27 days after the previous start, a little short of
                    // the 29.531-day figure used for the month count. The monthNumber set here is
                    // recomputed at the top of the next pass.
                    if (month < 12)
                    {
                        nextMonth = (int)Convert.ToInt32(Astronomy.Modulo(nextMonth, 12.0) +
                                                        1.0);
                        dayNum += 27.0;
                        monthNumber = (int)Convert.ToInt32(dayNum / 29.531) + 9 +
                               17040;
                    }
                }

                DtType date = new DtType();
                date.NumToDateType(MyDayNum);
                index = 0;

                mStAry = string.Empty;

                // Every row here already lies in the one-year window, so the Year filter keeps
                // them all and the call mainly sorts them by date.
                DataRow[] rows = workTable3.Select("Year >=" + (date.Year - 1), "Year ASC,Month ASC,Day ASC");
                string strEventName = string.Empty;
                string strDateString = string.Empty;
                for (int i = 0; i < rows.Length; i++)
                {
                    strEventName = rows[i]["FestName"].ToString();
                    // Dates become zero-padded dd/MM/yyyy text, so ContainsValue compares them as
                    // exact strings.
                    strDateString = string.Format("{0:D2}/{1:D2}/{2:D4}",
                                            new object[]
                                            {
                                                Convert.ToInt32(rows[i]["Day"]),
                                                Convert.ToInt32(rows[i]["Month"]),
                                                Convert.ToInt32(rows[i]["Year"])
                                            });

                    // A row is skipped only when its name already appears under some key and its
                    // date also appears under some key, not necessarily in the same entry. All
                    // five tables share the running index as key, so entry k in each describes the
                    // same row.
                    if (!strFestival.ContainsValue(strEventName) || !strDate.ContainsValue(strDateString))
                    {
                        strFestival.Add(index, strEventName);

                        strDate.Add(index, strDateString);

                        strFestivalEventVal.Add(index,
                                                rows[i]["Rule"].ToString());

                        strFestivalType.Add(index,
                                            rows[i]["Type"].ToString());

                        strFestivalVaar.Add(index,
                                            rows[i]["Vaar"].ToString());
                        index++;
                    }
                }

            }
            catch (Exception)
            {
            }
            // Reached after a full run or after a swallowed exception, but not after the early
            // returns. nextMonth is cast to byte and handed back through the ref parameter, and
            // dayNum is the last transit found.
            StartMuslimMonth = (byte)nextMonth;
            return dayNum;
        }


        /// <summary>
        /// Takes a month's start from the 8-degree CalculateTransit result and checks moonset
        /// against sunset on that evening. It writes one row per month with no date-window check.
        /// Returns 0 on the TransitHeader range check and the last transit otherwise;
        /// StartMuslimMonth is updated as in PanchangMuslimCalendar_2.
        /// </summary>
        public double PanchangMuslimCalendar(double MyDayNum, string PanchangFestivals,
            ref byte StartMuslimMonth, bool FirstMonthCalc,
            out Hashtable strFestival, out Hashtable strDate,
            out Hashtable strFestivalEventVal, out Hashtable strFestivalType,
            out Hashtable strFestivalVaar, byte langcode)
        {
            strFestival = new Hashtable();
            strDate = new Hashtable();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();

            workTable3 = new DataTable();
            DataColumnCollection columns = workTable3.Columns;
            DataColumn[] columnArray = new DataColumn[9];
            DataColumn colGroupID = new DataColumn("GroupID", typeof(int));
            columnArray[0] = colGroupID;
            DataColumn colGroupName = new DataColumn("GroupName", typeof(string));
            columnArray[1] = colGroupName;
            DataColumn colDay = new DataColumn("Day", typeof(int));
            columnArray[2] = colDay;
            DataColumn colMonth = new DataColumn("Month", typeof(int));
            columnArray[3] = colMonth;
            DataColumn colYear = new DataColumn("Year", typeof(int));
            columnArray[4] = colYear;
            DataColumn colVaar = new DataColumn("Vaar", typeof(int));
            columnArray[5] = colVaar;
            DataColumn colFestName = new DataColumn("FestName", typeof(string));
            columnArray[6] = colFestName;
            DataColumn colRule = new DataColumn("Rule", typeof(string));
            columnArray[7] = colRule;
            DataColumn colType = new DataColumn("Type", typeof(string));
            columnArray[8] = colType;
            columns.AddRange(columnArray);
            int index = 0;
            int firstMonth = 0;
            int nextMonth = 0;
            double dayNum = 0.0;
            try
            {
                TmType myTmType = new TmType();
                myTmType.StrToTmType("12:00:00");
                Astronomy objAst = new Astronomy();
                double mSunRise = objAst.SunRise(MyDayNum);
                string mStrQuery = "Select StartDate from TransitHeader";
                // Same TransitHeader range check as the other variant; returning 0 here leaves
                // StartMuslimMonth unchanged.
                double startLimit = Convert.ToDouble(DBModule.GetExecuteScalar(mStrQuery, "LeoMaster", true));
                startLimit = objAst.SunRise(startLimit);
                if (mSunRise < startLimit)
                {
                    return (double)index;
                }
                mStrQuery = "Select EndDate from TransitHeader";
                double endLimit = Convert.ToDouble(DBModule.GetExecuteScalar(mStrQuery, "LeoMaster", true));
                endLimit = objAst.SunRise(endLimit);
                if (mSunRise > endLimit)
                {
                    return (double)index;
                }
                this.FillSubEvents(PanchangFestivals, langcode);
                DtType myDT = new DtType();
                DateTime StartDate = new DateTime();
                DateTime iCT = new DateTime();
                DateTime PreDate = new DateTime();
                DateTime EndDate = new DateTime();
                GlobalFunction.Lmt = 12964.0;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;

                myDT.NumToDateType(MyDayNum);
                StartDate = new DateTime(myDT.Year, myDT.Month, myDT.Day);
                PreDate = StartDate.AddDays(-2.0);
                StartDate = new DateTime(myDT.Year, myDT.Month, myDT.Day);

                DateTime nextYear = StartDate.AddYears(1);
                iCT = nextYear.AddDays(2.0);

                DateTime startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day);

                EndDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddYears(1).AddDays(-1.0);

                myDT.Day = PreDate.Day;
                myDT.Month = PreDate.Month;
                myDT.Year = PreDate.Year;
                DtType myDT2 = new DtType();
                myDT2.Day = iCT.Day;
                myDT2.Month = iCT.Month;
                myDT2.Year = iCT.Year;
                strFestival = new Hashtable();
                strDate = new Hashtable();
                strFestivalEventVal = new Hashtable();
                strFestivalType = new Hashtable();
                myTmType.StrToTmType("12:00:00");

                binaryRowIndex = 0;
                string Mstart = "";


                double transitDegree = 0.0;
                double moonDegree = 0.0;
                double sunDegree = 0.0;
                // Months are searched at 8 degrees. The first search starts at MyDayNum, and later
                // ones start 15 days after the previous transit.
                transitDegree = 8.0;
                int MonthDay = 1;
                if (FirstMonthCalc)
                {
                    dayNum = MyDayNum;
                    int monthNumber = (int)Convert.ToInt32((double)(dayNum / 29.531)) + 9 + 17040;
                    firstMonth = (int)Convert.ToInt32(Astronomy.Modulo(monthNumber, 12.0)) + 1;
                    double transit = this.CalculateTransit(dayNum, transitDegree, 3, 1);
                    dayNum = transit;
                    myDT.NumToDateType(transit);
                    // If the transit comes after that date's sunset, the evening to test is the
                    // next day's, with its own sunset.
                    double sunSet = objAst.SunSet(objAst.Days(myDT, myTmType));
                    if (transit > sunSet)
                    {
                        startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddDays(1.0);
                        myDT.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                        sunSet = objAst.SunSet(objAst.Days(myDT, myTmType));
                    }
                    // Sun (1) and Moon (2) positions at that sunset give their separation mod 360.
                    // Below 12 whole degrees, a correction of 15 per degree short of 12 is
                    // applied, using the rounded separation. A separation of 9.4 gives (12 − 9) ×
                    // 15 = 45, raising the threshold from 0.75 to 0.75 + 45/60 = 1.5. A separation
                    // of 11.6 truncates to 11 but rounds to 12, giving 0.
                    sunDegree = objAst.CalcDegreePanchang(1, sunSet);
                    moonDegree = objAst.CalcDegreePanchang(2, sunSet);
                    double correction = 0.0;
                    if ((int)Astronomy.Modulo(moonDegree - sunDegree, 360.0) < 12)
                    {
                        correction = (12 - Convert.ToInt32(Astronomy.Modulo(moonDegree - sunDegree, 360.0))) * 15;
                    }
                    // sunSet is replaced by CalcTime's result (it is also passed by ref) before
                    // being subtracted from the MoonSetInDouble value. A gap below the threshold
                    // pushes the start one day later.
                    double moonSet = objAst.MoonSetInDouble(myDT);
                    sunSet = CalcTime(ref sunSet);
                    if (moonSet - sunSet < 0.75 + (correction / 60.0))
                    {
                        startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddDays(1.0);
                        myDT.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                    }
                    // The row is dated MonthDay (one day) after the tested evening. In total that
                    // is the transit date plus one, two or three days, and the row is added
                    // whatever its date.
                    startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddDays((double)MonthDay);
                    myDT.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                        DataRow row = workTable3.NewRow();
                        row["GroupID"] = 1;
                        row["GroupName"] = "Muslim";
                        row["Vaar"] = (int)Astronomy.Modulo(objAst.SunRise
                                                        (objAst.Days(myDT, myTmType)) + (GlobalFunction.ActiveSet
                                                                                             .dZone / 360.0) - 1.0,
                                                        7.0);
                        row["Day"] = myDT.Day;
                        row["Month"] = myDT.Month;
                        row["Year"] = myDT.Year;
                        row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                        row["Rule"] = (int)(monthNumber / 12);
                        row["Type"] = 100;
                        workTable3.Rows.Add(row);
                }

                if (!FirstMonthCalc)
                {
                    // The continuing call starts 15 days past MyDayNum; the first-month case
                    // starts 15 days past the first transit.
                    dayNum = MyDayNum + 15.0;
                    nextMonth = (int)Convert.ToInt32(Astronomy.Modulo(StartMuslimMonth, 12.0) + 1.0);
                }
                else
                {
                    nextMonth = (int)Convert.ToInt32(Astronomy.Modulo(firstMonth, 12.0) + 1.0);
                    dayNum += 15.0;
                }
                // Runs from nextMonth through 12 with exactly one row per pass. nextMonth ends at
                // 12 as in the other variant, so StartMuslimMonth becomes 12 after a full run.
                for (int month = nextMonth; month <= 12; month++)
                {
                    double transit = this.CalculateTransit(dayNum, transitDegree, 3, 1);
                    dayNum = transit;
                    myDT.NumToDateType(transit);
                    // Here the month count comes from the found transit, not from the search
                    // start.
                    int monthNumber = (int)Convert.ToInt32(dayNum / 29.531) + 9 + 17040;
                    double sunSet = objAst.SunSet(objAst.Days(myDT, myTmType));
                    if (transit > sunSet)
                    {
                        startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddDays(1.0);
                        myDT.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                        sunSet = objAst.SunSet(objAst.Days(myDT, myTmType));
                    }
                    sunDegree = objAst.CalcDegreePanchang(1, sunSet);
                    moonDegree = objAst.CalcDegreePanchang(2, sunSet);
                    double correction = 0.0;
                    if ((int)Astronomy.Modulo(moonDegree - sunDegree, 360.0) < 12)
                    {
                        correction = (12 - Convert.ToInt32(Astronomy.Modulo(moonDegree - sunDegree, 360.0))) * 15;
                    }
                    double moonSet = objAst.MoonSetInDouble(myDT);
                    sunSet = CalcTime(ref sunSet);
                    if (moonSet - sunSet < 0.75 + (correction / 60.0))
                    {
                        startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddDays(1.0);
                        myDT.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                    }
                    startDate = new DateTime(myDT.Year, myDT.Month, myDT.Day).AddDays((double)MonthDay);
                    myDT.StrToDtType(startDate.ToString("dd/MM/yyyy"));
                        DataRow row = workTable3.NewRow();
                        row["GroupID"] = 1;
                        row["GroupName"] = "Muslim";
                        row["Vaar"] = (int)Astronomy.Modulo(objAst.SunRise
                                                         (objAst.Days(myDT, myTmType)) + (GlobalFunction.ActiveSet
                                                                                              .dZone / 360.0) - 1.0,
                                                         7.0);
                        row["Day"] = myDT.Day;
                        row["Month"] = myDT.Month;
                        row["Year"] = myDT.Year;
                        row["FestName"] = Astronomy.Modulo(monthNumber, 12.0);
                        row["Rule"] = (int)(monthNumber / 12);
                        row["Type"] = 100;
                        workTable3.Rows.Add(row);
                    if (month < 12)
                    {
                        nextMonth = (int)Convert.ToInt32(Astronomy.Modulo(nextMonth, 12.0) + 1.0);
                        // A 15-day step from each transit comes before the next 8-degree search.
                        dayNum += 15.0;
                    }
                }                

                myDT = new DtType();
                myDT.NumToDateType(MyDayNum);
                index = 0;
                Mstart = string.Empty;

                // Keeps rows from the year before the input day's year onward, in date order. The
                // deduplication and shared indexing below match PanchangMuslimCalendar_2.
                DataRow[] rows = workTable3.Select("Year >=" + (myDT.Year - 1), "Year ASC,Month ASC,Day ASC");
                string strEventName = string.Empty;
                string strDateString = string.Empty;
                for (int j = 0; j < rows.Length; j++)
                {
                    strEventName = rows[j]["FestName"].ToString();
                    strDateString = string.Format("{0:D2}/{1:D2}/{2:D4}",
                                           new object[]
                                           {
                                               Convert.ToInt32(rows[j]["Day"]),
                                               Convert.ToInt32(rows[j]["Month"]),
                                               Convert.ToInt32(rows[j]["Year"])
                                           });
                    // A row is skipped only when both its name and its date already appear
                    // somewhere in the tables.
                    if (!strFestival.ContainsValue(strEventName) || !strDate.ContainsValue(strDateString))
                    {
                        strFestival.Add(index, strEventName);

                        strDate.Add(index, strDateString);

                        strFestivalEventVal.Add(index,
                                                rows[j]["Rule"].ToString());

                        strFestivalType.Add(index,
                                            rows[j]["Type"].ToString());

                        strFestivalVaar.Add(index,
                                            rows[j]["Vaar"].ToString());
                        index++;
                    }
                }
            }
            catch (Exception)
            {
            }
            // As in the other variant, this is reached after a full run or a swallowed exception,
            // never after the early range returns.
            StartMuslimMonth = (byte)nextMonth;
            return dayNum;
        }

        /// <summary>
        /// Counts the rounded days from a transit of body 2 to noon on piday. The transit used is
        /// the first of five NextTransits entries, listed from five days earlier, whose degree lies
        /// in the same 30-degree sign as the body's degree at that noon. That sign is also returned
        /// through MoonRasi, and the result is 0 when no entry matches.
        /// </summary>
        public int CallNextRasiNakshatraDailyPrediction(DtType piday, out byte MoonRasi)
        {
            Astronomy Cast = new Astronomy();
            TmType tTM;
            tTM = new TmType();
            tTM.StrToTmType("12:00:00");

            // Same static settings as the calendar methods, set before any astronomy call.
            GlobalFunction.Lmt = 12964.0;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;

            double PlanetCurrentEphemNum = Cast.Days(piday, tTM);

            double Deg = Cast.CalcDegreePanchang(2, PlanetCurrentEphemNum);
            // The sign index is floor(degree / 30), so a degree of 75.2 gives 2.
            MoonRasi = Convert.ToByte(Math.Floor(Deg / 30));

            #region Rasi NEW
            int mFac = 0;

            DateTime OrgT = new DateTime(piday.Year, piday.Month, piday.Day);
            // The transit list starts at noon five days before piday, on the same noon time basis
            // as PlanetCurrentEphemNum.
            DateTime LastT = OrgT.AddDays(-5);
            DtType DTY;
            DTY = new DtType();

            DTY.StrToDtType(LastT.ToString("dd/MM/yyyy"));

            double LastfatData = Cast.Days(DTY, tTM);

            short arraySize = 5;

            double[] dEpValue = new double[(int)arraySize];

            byte[] bPType = new byte[(int)arraySize];

            byte myPlanetID = 2;

            double[] dDegValue = new double[(int)arraySize];

            // NextTransits fills five entries of day number, degree and type through the ref
            // arrays, starting from LastfatData.
            NextTransits(myPlanetID, arraySize, LastfatData, ref dEpValue, ref dDegValue, ref bPType, false, 0);

            for (int i = 0; i < arraySize; i++)
            {
                if ((myPlanetID >= 8) && (myPlanetID <= 9) && (Convert.ToInt32(bPType[i]) == 0))
                {
                    dDegValue[i] = Convert.ToDouble(dDegValue[i]) - 0.00010;
                }
                // Each entry's degree is reduced to a sign the same way as MoonRasi, and the first
                // match ends the scan.
                byte NewRashi = Convert.ToByte(Math.Floor(Convert.ToDouble(dDegValue[i]) / 30));

                if (NewRashi == MoonRasi)
                {
                    // Days from the matching transit to piday's noon, rounded half up by adding
                    // 0.5 before the floor: a transit 2.3 days earlier gives floor(2.8) = 2, and
                    // one 2.6 days earlier gives 3.
                    mFac = Convert.ToInt32(Math.Floor(PlanetCurrentEphemNum - Convert.ToDouble(dEpValue[i]) + 0.50));
                    break;
                }
            }
            #endregion
            // mFac stays 0 when none of the five entries shares the sign.
            return mFac;
        }

    }
}
