/*
 * Turns the MuhurtaArray built by InitializeMuhurtaInputVariables into DataTables of candidate
 * dates and times. InitializeMuhurtaInputVariables must run first: it creates auxTable1 and
 * auxTable2, parses the comma-separated input, initialises astronomy and builds MuhurtaArray. The
 * date fillers walk MuhurtaArray in groups of consecutive entries that share a Vaar value and
 * write one row per qualifying stretch into auxTable1. Each row holds date, Vaar, from and to
 * times, a grade percentage and a rejection flag. CallFillTime then takes one auxTable1 row by
 * index and fills auxTable2 with the time slots of that date from Alf, merging neighbouring slots
 * that share Lagna and rejection flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace DallaRa
{
    public partial class MuhurtaProcess
    {
        // Fill with date and time rows that pass the critical checks but fail some other check
        private void FillSelectedDates(byte selFlag, ref DataTable dates)
        {
            // Each entry covers the span from the previous entry's MuDayNum to its own, so entry 0
            // only supplies a start instant. Runs are closed either when an entry breaks the
            // condition or when Vaar changes, and the same row-writing block appears in three
            // places.
            DtType date;
            date.Day = 0;
            date.Month = 0;
            date.Year = 0;
            TmType time;
            time.Hour = 0;
            time.Minute = 0;
            time.Second = 0;

            dates.Clear();

            DataRow row;
            byte vaar = 0;
            int maxPoints = 0;
            int totMarks = 0;

            date.NumToDateType(MuhurtaArray[1].MuDayNum);
            string dateStr = date.DateToStr();
            vaar = MuhurtaArray[1].Vaar;
            maxPoints = MuhurtaArray[1].Points;
            totMarks = TotMaxMarks[1];
            // rejFlag is never changed in this method, so every row written here carries 1 in its
            // last column.
            byte rejFlag = 1;
            byte started = 0;
            double fromNum = MuhurtaArray[0].MuDayNum;
            double toNum = 0;
            bool pending = false;
            bool criticalOk = false;
            bool otherRejected = false;

            // Both closing branches do i-- so the loop revisits the same entry after a row is
            // written or a new Vaar group starts; that entry is then judged again under the reset
            // state.
            for (ushort i = 1; i < MuhurtaArray.Count; i++)
            {
                if (vaar == MuhurtaArray[i].Vaar)
                {
                    criticalOk = true;
                    otherRejected = false;
                    // The listed indexes (0, 1, 3, 11 to 15, 84, 96 to 100, 107) are the critical
                    // flags: any of them set to 1 clears criticalOk. A 1 at any other index only
                    // sets otherRejected.
                    for (int flag = 0; flag < MuhurtaArray[i].FlagRej.Length; flag++)
                    {
                        if (flag == 0 || flag == 1 || flag == 3 || flag == 11 ||
                            flag == 107 || flag == 84 || flag == 12 || flag == 13 ||
                            flag == 14 || flag == 15 || flag == 96 || flag == 97 ||
                            flag == 98 || flag == 99 || flag == 100)
                        {
                            if (MuhurtaArray[i].FlagRej[flag] == 1)
                                criticalOk = false;
                        }
                        else
                        {
                            if (MuhurtaArray[i].FlagRej[flag] == 1)
                                otherRejected = true;
                        }
                    }
                    if (criticalOk && otherRejected)
                    {
                        pending = true;
                        if (started == 0)
                        {
                            // A run starts at the previous entry's instant, because that is where
                            // the current entry's span begins.
                            fromNum = MuhurtaArray[i - 1].MuDayNum;
                            started = 1;
                        }
                        toNum = MuhurtaArray[i].MuDayNum;
                        // The grade of a run comes from its highest-scoring entry, paired with
                        // that entry's own TotMaxMarks value.
                        if (maxPoints < MuhurtaArray[i].Points)
                        {
                            maxPoints = MuhurtaArray[i].Points;
                            totMarks = TotMaxMarks[i];
                        }
                    }
                    else if (!criticalOk || (criticalOk && !otherRejected))
                    {
                        toNum = MuhurtaArray[i - 1].MuDayNum;
                        if (pending)
                        {
                            row = dates.NewRow();
                            row[0] = dateStr;
                            row[1] = vaar;
                            time.NumToTimeType(fromNum);
                            // Instants more than half a day after the sunrise returned for them,
                            // with a clock hour before noon, are shown with 24 added (for example
                            // 02:10 becomes 26:10). This keeps a day's times rising from sunrise
                            // through the night.
                            if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                                time.Hour += 24;

                            row[2] = time.TimeToStr();

                            time.NumToTimeType(toNum);
                            if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                                time.Hour += 24;

                            row[3] = time.TimeToStr();
                            // Grade is an integer percentage: 45 points of 60 gives 4500 / 60 =
                            // 75. A zero total writes the text "0 " instead of dividing.
                            if (totMarks != 0)
                            {
                                row[4] = ((maxPoints * 100) / totMarks).ToString();
                            }
                            else
                            {
                                row[4] = "0 ";
                            }
                            row[5] = rejFlag;
                            dates.Rows.Add(row);
                            started = 0;
                            // After a row is written, the next run's grade is seeded from the
                            // entry that broke the run, which is then re-examined because of i--.
                            maxPoints = MuhurtaArray[i].Points;
                            totMarks = TotMaxMarks[i];
                            i--;
                            pending = false;
                        }
                    }
                }
                else
                {
                    // A change of Vaar flushes any open run. CallFillDates only calls this method
                    // with selFlag 3, so the flush always happens on that path.
                    if (selFlag == 3 && pending)
                    {
                        row = dates.NewRow();
                        row[0] = dateStr;
                        row[1] = vaar;
                        time.NumToTimeType(fromNum);
                        if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                            time.Hour += 24;

                        row[2] = time.TimeToStr();

                        time.NumToTimeType(toNum);
                        if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                            time.Hour += 24;

                        row[3] = time.TimeToStr();
                        if (totMarks != 0)
                        {
                            row[4] = ((maxPoints * 100) / totMarks).ToString();
                        }
                        else
                        {
                            row[4] = "0 ";
                        }
                        row[5] = rejFlag;
                        dates.Rows.Add(row);
                    }
                    started = 0;
                    // The new group takes its date and Vaar from the first entry carrying the new
                    // Vaar, and its start from the entry before it.
                    date.NumToDateType(MuhurtaArray[i].MuDayNum);
                    fromNum = MuhurtaArray[i - 1].MuDayNum;
                    toNum = MuhurtaArray[i].MuDayNum;
                    dateStr = date.DateToStr();
                    vaar = MuhurtaArray[i].Vaar;
                    maxPoints = MuhurtaArray[i].Points;
                    totMarks = TotMaxMarks[i];
                    i--;
                    pending = false;
                }
            }

            // The loop only writes rows when a run breaks or Vaar changes, so a run still open at
            // the end of the array is written here.
            if (selFlag == 3 && pending)
            {
                row = dates.NewRow();
                row[0] = dateStr;
                row[1] = vaar;
                time.NumToTimeType(fromNum);
                if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                    time.Hour += 24;

                row[2] = time.TimeToStr();

                time.NumToTimeType(toNum);
                if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                    time.Hour += 24;

                row[3] = time.TimeToStr();
                if (totMarks != 0)
                {
                    row[4] = ((maxPoints * 100) / totMarks).ToString();
                }
                else
                {
                    row[4] = "0 ";
                }
                row[5] = rejFlag;
                dates.Rows.Add(row);
            }
        }

        /// <summary>
        /// Writes at most one row per Vaar group: the group needs at least one entry with
        /// FlagReject below 1. It then keeps the 12 highest grades, in their original order, and
        /// replaces the caller's table with them.
        /// </summary>
        public void FillBest12DateTime(ref DataTable dates)
        {
            DtType date;
            date.Day = 0;
            date.Month = 0;
            date.Year = 0;
            TmType time;
            time.Hour = 0;
            time.Minute = 0;
            time.Second = 0;
            dates.Clear();

            DataRow row;
            // best is an empty copy of the schema of dates, so rows copied into it keep the same
            // six columns.
            DataTable best = dates.Clone();
            List<int> grades = new List<int>();
            List<int> order = new List<int>();
            byte vaar = 0;
            int maxPoints = 0;
            int totMarks = 0;

            date.NumToDateType(MuhurtaArray[1].MuDayNum);
            string dateStr = date.DateToStr();
            vaar = MuhurtaArray[1].Vaar;
            maxPoints = MuhurtaArray[1].Points;
            totMarks = TotMaxMarks[1];
            byte rejFlag = 1;
            byte started = 0;
            double fromNum = MuhurtaArray[0].MuDayNum;
            double toNum = 0;

            int i;

            for (i = 1; i < MuhurtaArray.Count; i++)
            {
                if (vaar == MuhurtaArray[i].Vaar)
                {
                    // An entry passes when FlagReject is below 1; rejFlag 0 then marks the whole
                    // group as usable.
                    if (MuhurtaArray[i].FlagReject < 1)
                    {
                        rejFlag = 0;
                        if (started == 0)
                        {
                            fromNum = MuhurtaArray[i - 1].MuDayNum;
                            started = 1;
                        }
                        toNum = MuhurtaArray[i].MuDayNum;
                        if (maxPoints < MuhurtaArray[i].Points)
                        {
                            maxPoints = MuhurtaArray[i].Points;
                            totMarks = TotMaxMarks[i];
                        }
                    }
                    else if (rejFlag != 0)
                    {
                        toNum = MuhurtaArray[i].MuDayNum;
                    }
                }
                else
                {
                    if (rejFlag == 0)
                    {
                        row = dates.NewRow();
                        row[0] = dateStr;
                        row[1] = vaar;
                        time.NumToTimeType(fromNum);
                        if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                            time.Hour += 24;

                        row[2] = time.TimeToStr();

                        // The next line of code needed to be inserted becos of a
                        // sunrise error by 2 minutes at a particular time
                        time.NumToTimeType(toNum);

                        if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                            time.Hour += 24;

                        row[3] = time.TimeToStr();
                        if (totMarks != 0)
                        {
                            row[4] = ((maxPoints * 100) / totMarks).ToString();
                            // grades grows in step with dates.Rows, so grades[k] is the grade of
                            // row k until the sort below reorders both lists.
                            grades.Add((maxPoints * 100) / totMarks);
                        }
                        else
                        {
                            row[4] = "0 ";
                            grades.Add(0);
                        }
                        row[5] = rejFlag;
                        dates.Rows.Add(row);
                    }
                    started = 0;
                    date.NumToDateType(MuhurtaArray[i].MuDayNum);
                    fromNum = MuhurtaArray[i - 1].MuDayNum;
                    toNum = MuhurtaArray[i].MuDayNum;
                    dateStr = date.DateToStr();
                    vaar = MuhurtaArray[i].Vaar;
                    // The new group's grade is seeded from its first entry's points even if that
                    // entry is rejected. Only later passing entries with more points replace it.
                    maxPoints = MuhurtaArray[i].Points;
                    totMarks = TotMaxMarks[i];
                    rejFlag = 1;
                    i--;
                }
            }

            if (rejFlag == 0)
            {
                row = dates.NewRow();
                row[0] = dateStr;
                row[1] = vaar;
                time.NumToTimeType(fromNum);
                if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                    time.Hour += 24;

                row[2] = time.TimeToStr();
                time.NumToTimeType(toNum);

                if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                    time.Hour += 24;

                row[3] = time.TimeToStr();
                if (totMarks != 0)
                {
                    row[4] = ((maxPoints * 100) / totMarks).ToString();
                    grades.Add((maxPoints * 100) / totMarks);
                }
                else
                {
                    row[4] = "0 ";
                    grades.Add(0);
                }
                row[5] = rejFlag;
                dates.Rows.Add(row);
            }

            // Determination of Best 12 timings
            // Sort to know the top 12
            grades.TrimExcess();
            // order starts as 0, 1, 2, … and is swapped alongside grades, so it ends up listing
            // row indexes by grade.
            for (i = 0; i < grades.Count; i++)
                order.Add(i);

            order.TrimExcess();
            bool swapped = true;
            int k;
            // Descending bubble sort. It swaps only on strict less-than, so equal grades keep
            // their earlier row first. For example, grades [60, 80, 70] give [80, 70, 60] and
            // order [1, 2, 0].
            while (swapped)
            {
                swapped = false;
                for (i = 0; i < grades.Count - 1; i++)
                {
                    if (grades[i] < grades[i + 1])
                    {
                        swapped = true;
                        k = grades[i];
                        grades[i] = grades[i + 1];
                        grades[i + 1] = k;
                        k = order[i];
                        order[i] = order[i + 1];
                        order[i + 1] = k;
                    }
                }
            }
            // Keep the top 12 and show them in order of occurrence
            if (order.Count > 12)
                order.RemoveRange(12, order.Count - 12);
            // Sorting the surviving row indexes restores date order. Continuing the example, [1,
            // 2, 0] becomes [0, 1, 2].
            order.Sort();
            DataRow bestRow;
            foreach (int index in order)
            {
                bestRow = best.NewRow();
                bestRow[0] = dates.Rows[index][0];
                bestRow[1] = dates.Rows[index][1];
                bestRow[2] = dates.Rows[index][2];
                bestRow[3] = dates.Rows[index][3];
                bestRow[4] = dates.Rows[index][4];
                bestRow[5] = dates.Rows[index][5];
                best.Rows.Add(bestRow);
                // order already holds at most 12 indexes at this point, so this break is only
                // reached on the last one.
                if (best.Rows.Count == 12)
                    break;
            }

            dates.Clear();
            // Because dates is passed by ref, the caller's variable now points at this new copy
            // rather than the table it passed in.
            dates = best.Copy();
        }

        /// <summary>
        /// Expects a leading number and a comma, then 16 comma-separated fields. These are
        /// category, subcategory, latitude, longitude, zone, TCor, from date, to date, from-time
        /// index, to-time index, and then rasi, nakshatra and sex for two people. Returns the
        /// number of days MuhurtaArray spans.
        /// </summary>
        public int InitializeMuhurtaInputVariables(string input)
        {
            // auxTable1 columns 0 to 5 match the row[0] to row[5] values written by the date
            // fillers. RejFlag is the only byte column.
            DataColumn[] c = new DataColumn[6];
            {
                c[0] = new DataColumn("Date", typeof(string));
                c[1] = new DataColumn("Day", typeof(string));
                c[2] = new DataColumn("From Tm", typeof(string));
                c[3] = new DataColumn("To Tm", typeof(string));
                c[4] = new DataColumn("Max", typeof(string));
                c[5] = new DataColumn("RejFlag", typeof(byte));
            }

            auxTable1 = new DataTable();
            DataColumnCollection cc = auxTable1.Columns;
            cc.AddRange(c);
            // auxTable2 is the slot table filled by CallFillTime: from, to, grade, Lagna and
            // rejection flag.
            DataColumn[] c1 = new DataColumn[5];
            {
                c1[0] = new DataColumn("From Tm", typeof(string));
                c1[1] = new DataColumn("To Tm", typeof(string));
                c1[2] = new DataColumn("Grade", typeof(string));
                c1[3] = new DataColumn("Lagna", typeof(string));
                c1[4] = new DataColumn("RejFlag", typeof(byte));
            }

            auxTable2 = new DataTable();
            DataColumnCollection c1c = auxTable2.Columns;
            c1c.AddRange(c1);
            // The leading field is only converted and discarded. A non-numeric value throws
            // FormatException. Input without a comma makes IndexOf return -1, so Substring(0, -1)
            // throws ArgumentOutOfRangeException.
            Convert.ToInt32(input.Substring(0, input.IndexOf(",")));
            input = input.Substring(input.IndexOf(",") + 1);
            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            string[] arrInput = input.Split(',');
            Input.MuCategory = Convert.ToByte(arrInput[0]);
            Input.MuSubCategory = Convert.ToByte(arrInput[1]);
            // Latitude, longitude and zone share one format: degrees:minutes:seconds, with one
            // direction character attached to the seconds. The last character is cut off as
            // Direction and the rest is parsed as seconds.
            string[] latArr = arrInput[2].Split(':');
            Input.lat.Deg = Convert.ToInt32(latArr[0]);
            Input.lat.Min = Convert.ToInt32(latArr[1]);
            Input.lat.Sec = Convert.ToInt32(latArr[2].Substring(0, latArr[2].Length - 1));
            Input.lat.Direction = Convert.ToChar(latArr[2].Substring(latArr[2].Length - 1, 1));
            string[] longiArr = arrInput[3].Split(':');
            Input.longi.Deg = Convert.ToInt32(longiArr[0]);
            Input.longi.Min = Convert.ToInt32(longiArr[1]);
            Input.longi.Sec = Convert.ToInt32(longiArr[2].Substring(0, longiArr[2].Length - 1));
            Input.longi.Direction = Convert.ToChar(longiArr[2].Substring(longiArr[2].Length - 1, 1));
            string[] timeZoneArr = arrInput[4].Split(':');
            Input.zone.Deg = Convert.ToInt32(timeZoneArr[0]);
            Input.zone.Min = Convert.ToInt32(timeZoneArr[1]);
            Input.zone.Sec = Convert.ToInt32(timeZoneArr[2].Substring(0, timeZoneArr[2].Length - 1));
            Input.zone.Direction = Convert.ToChar(timeZoneArr[2].Substring(timeZoneArr[2].Length - 1, 1));
            Input.TCor = Convert.ToDouble(arrInput[5]);
            Input.FromDt.StrToDtType(arrInput[6]);
            Input.ToDt.StrToDtType(arrInput[7]);
            GlobalFunction.ActiveSet.Latitude = Input.lat; GlobalFunction.ActiveSet.Longitude = Input.longi; GlobalFunction.ActiveSet.Zone = Input.zone;
            // astronomy is initialised from the start date and location before the settings load
            // and MuhurtaArray is built. Every later SunRise and SunSet call relies on this state.
            astronomy.Initialise(Input.FromDt, calcTime, Input.lat, Input.longi, Input.zone, Input.TCor, 'L', false);
            // From and to times are picked by index from the auxStrings2 and auxStrings1 lookup
            // arrays. An index outside them throws.
            Input.FromTime = auxStrings2[Convert.ToInt32(arrInput[8])];
            Input.ToTime = auxStrings1[Convert.ToInt32(arrInput[9])];
            // Birth details for horoscope matching
            Input.BirthRasi1 = Convert.ToSByte(arrInput[10]);
            Input.BirthNak1 = Convert.ToSByte(arrInput[11]);
            Input.Sex1 = Convert.ToByte(arrInput[12]);
            Input.BirthRasi2 = Convert.ToSByte(arrInput[13]);
            Input.BirthNak2 = Convert.ToSByte(arrInput[14]);
            Input.Sex2 = Convert.ToByte(arrInput[15]);

            // binaryFile is created once and then reused, but its header is read again on every
            // call.
            if (binaryFile == null)
                binaryFile = new AccessingBinaryFile();
            binaryFile.ReadFileHeader();
            LoadMasterSettings(Input.MuCategory, Input.MuSubCategory);
            MakeMuhurtaArray();
            // Returns the span from the first to the last entry, rounded to whole days: a span of
            // 30.2 becomes 30.7 and truncates to 30. An empty MuhurtaArray throws here.
            auxInt2 = (int)(MuhurtaArray[MuhurtaArray.Count - 1].MuDayNum - MuhurtaArray[0].MuDayNum + 0.5);
            return auxInt2;
        }

        /// <summary>
        /// selFlag 3 fills auxTable1 with rows that pass the critical checks only; any other value
        /// is passed to SetRejectedArray. The returned table is the auxTable1 field that
        /// CallFillTime reads by row index.
        /// </summary>
        public DataTable CallFillDates(byte pSelFlag)
        {
            byte pflag = pSelFlag;
            if (pflag == 3)
                FillSelectedDates(pSelFlag, ref auxTable1);
            else
                SetRejectedArray(pSelFlag, ref auxTable1);

            return auxTable1;
        }

        /// <summary>
        /// auxTable1 is passed by ref, so with selFlag 1 the field is replaced by the sorted copy
        /// built in FillPanchangDates.
        /// </summary>
        public DataTable CallFillDatesForPanch(int para1, byte pSelFlag, string vCode, string weburl, int para2)
        {
            FillPanchangDates(para1, pSelFlag, ref auxTable1, vCode, weburl, para2);
            return auxTable1;
        }

        /// <summary>
        /// Same grouping as FillBest12DateTime, without the top-12 cut. selFlag 0 writes a row for
        /// every Vaar group, and selFlag 1 reorders the rows.
        /// </summary>
        private void FillPanchangDates(int para1, byte selFlag, ref DataTable dates, string vCode, string webUrl, int para2)
        {
            DtType date;
            date.Day = 0;
            date.Month = 0;
            date.Year = 0;
            TmType time;
            time.Hour = 0;
            time.Minute = 0;
            time.Second = 0;

            dates.Clear();
            DataRow row;
            DataTable sorted = dates.Clone();
            List<int> grades = new List<int>();
            List<int> order = new List<int>();
            byte vaar = 0;
            int maxPoints = 0;
            int totMarks = 0;

            date.NumToDateType(MuhurtaArray[1].MuDayNum);
            string dateStr = date.DateToStr();
            vaar = MuhurtaArray[1].Vaar;
            maxPoints = MuhurtaArray[1].Points;
            totMarks = TotMaxMarks[1];

            byte rejFlag = 1;
            byte started = 0;
            double fromNum = MuhurtaArray[0].MuDayNum;
            double toNum = 0;

            for (ushort i = 1; i < MuhurtaArray.Count; i++)
            {
                if (vaar == MuhurtaArray[i].Vaar)
                {
                    if (MuhurtaArray[i].FlagReject < 1)
                    {
                        rejFlag = 0;
                        if (started == 0)
                        {
                            fromNum = MuhurtaArray[i - 1].MuDayNum;
                            started = 1;
                        }
                        toNum = MuhurtaArray[i].MuDayNum;
                        if (maxPoints < MuhurtaArray[i].Points)
                        {
                            maxPoints = MuhurtaArray[i].Points;
                            totMarks = TotMaxMarks[i];
                        }
                    }
                    else if (rejFlag != 0)
                    {
                        toNum = MuhurtaArray[i].MuDayNum;
                    }
                }
                else
                {
                    // With selFlag 0, groups with no passing entry are written too. Those rows
                    // keep rejFlag 1 and span the group's entries up to its last one.
                    if (rejFlag == 0 || selFlag == 0)
                    {
                        row = dates.NewRow();
                        row[0] = dateStr;
                        row[1] = vaar;
                        time.NumToTimeType(fromNum);
                        if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                            time.Hour += 24;

                        row[2] = time.TimeToStr();

                        time.NumToTimeType(toNum);
                        if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                            time.Hour += 24;

                        row[3] = time.TimeToStr();
                        if (totMarks != 0)
                        {
                            row[4] = ((maxPoints * 100) / totMarks).ToString();
                            grades.Add((maxPoints * 100) / totMarks);
                        }
                        else
                        {
                            row[4] = "0 ";
                            grades.Add(0);
                        }
                        row[5] = rejFlag;
                        dates.Rows.Add(row);
                    }
                    started = 0;
                    date.NumToDateType(MuhurtaArray[i].MuDayNum);
                    fromNum = MuhurtaArray[i - 1].MuDayNum;
                    toNum = MuhurtaArray[i].MuDayNum;
                    dateStr = date.DateToStr();
                    vaar = MuhurtaArray[i].Vaar;
                    maxPoints = MuhurtaArray[i].Points;
                    totMarks = TotMaxMarks[i];
                    rejFlag = 1;
                    i--;
                }
            }

            if (rejFlag == 0 || selFlag == 0)
            {
                row = dates.NewRow();
                row[0] = dateStr;
                row[1] = vaar;
                time.NumToTimeType(fromNum);
                if (fromNum - astronomy.SunRise(fromNum + 0.0001) > 0.5 && time.Hour < 12)
                    time.Hour += 24;

                row[2] = time.TimeToStr();
                time.NumToTimeType(toNum);
                if (toNum - astronomy.SunRise(toNum - 0.0001) > 0.5 && time.Hour < 12)
                    time.Hour += 24;

                row[3] = time.TimeToStr();
                if (totMarks != 0)
                {
                    row[4] = ((maxPoints * 100) / totMarks).ToString();
                    grades.Add((maxPoints * 100) / totMarks);
                }
                else
                {
                    row[4] = "0 ";
                    grades.Add(0);
                }
                row[5] = rejFlag;
                dates.Rows.Add(row);
            }

            // Order by grade, then by date
            if (selFlag == 1)
            {
                // grades and order are built and sorted exactly as in FillBest12DateTime, so
                // sorted first receives the rows from highest to lowest grade.
                grades.TrimExcess();
                int j;
                for (j = 0; j < grades.Count; j++)
                    order.Add(j);
                order.TrimExcess();
                bool swapped = true;
                int k;
                while (swapped)
                {
                    swapped = false;
                    for (j = 0; j < grades.Count - 1; j++)
                    {
                        if (grades[j] < grades[j + 1])
                        {
                            swapped = true;
                            k = grades[j];
                            grades[j] = grades[j + 1];
                            grades[j + 1] = k;
                            k = order[j];
                            order[j] = order[j + 1];
                            order[j + 1] = k;
                        }
                    }
                }
                DataRow sortedRow;
                foreach (int index in order)
                {
                    sortedRow = sorted.NewRow();
                    sortedRow[0] = dates.Rows[index][0];
                    sortedRow[1] = dates.Rows[index][1];
                    sortedRow[2] = dates.Rows[index][2];
                    sortedRow[3] = dates.Rows[index][3];
                    sortedRow[4] = dates.Rows[index][4];
                    sortedRow[5] = dates.Rows[index][5];
                    sorted.Rows.Add(sortedRow);
                }

                // A second bubble pass orders sorted by date. It swaps only when the later date is
                // strictly earlier, so the grade order survives only among rows sharing a date.
                // Dates are parsed as day/month/year split on '/', and any other format throws.
                System.DateTime firstDate;
                System.DateTime secondDate;
                bool moved = true;
                object[] held;
                while (moved)
                {
                    string[] parts;
                    moved = false;
                    for (j = 0; j < sorted.Rows.Count - 1; j++)
                    {
                        string str = sorted.Rows[j]["Date"].ToString();
                        parts = str.Split('/');
                        firstDate = new System.DateTime(Convert.ToInt32(parts[2]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[0]));
                        string nextStr = sorted.Rows[j + 1]["Date"].ToString();
                        parts = nextStr.Split('/');
                        secondDate = new System.DateTime(Convert.ToInt32(parts[2]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[0]));
                        if (secondDate.CompareTo(firstDate) < 0)
                        {
                            moved = true;
                            // ItemArray returns a new array of the row's values, so held keeps row
                            // j's old values while that row is overwritten field by field.
                            held = sorted.Rows[j].ItemArray;

                            sorted.Rows[j][0] = sorted.Rows[j + 1].ItemArray[0];
                            sorted.Rows[j][1] = sorted.Rows[j + 1].ItemArray[1];
                            sorted.Rows[j][2] = sorted.Rows[j + 1].ItemArray[2];
                            sorted.Rows[j][3] = sorted.Rows[j + 1].ItemArray[3];
                            sorted.Rows[j][4] = sorted.Rows[j + 1].ItemArray[4];
                            sorted.Rows[j][5] = sorted.Rows[j + 1].ItemArray[5];

                            sorted.Rows[j + 1][0] = held[0];
                            sorted.Rows[j + 1][1] = held[1];
                            sorted.Rows[j + 1][2] = held[2];
                            sorted.Rows[j + 1][3] = held[3];
                            sorted.Rows[j + 1][4] = held[4];
                            sorted.Rows[j + 1][5] = held[5];
                        }
                    }
                }
            }

            if (selFlag == 1)
            {
                // The caller's table is replaced only for selFlag 1; otherwise the rows stay in
                // generation order.
                dates.Clear();
                dates = sorted.Copy();
            }
        }

        /// <summary>
        /// pDateCntr indexes a row of auxTable1, so a date filler must have run first. The slots
        /// for that date are computed by DesiredDateDetail into Alf and copied into auxTable2.
        /// pDetailRecordNo returns the Alf index of each row added.
        /// </summary>
        public DataTable CallFillTime(int pDateCntr, out byte[] pMyFlagRej, out int[] pDetailRecordNo)
        {
            pMyFlagRej = null;
            pDetailRecordNo = null;
            try
            {
                string date = auxTable1.Rows[pDateCntr][0].ToString();
                string[] AStart = date.Split('/');
                System.DateTime mDate;
                mDate = new System.DateTime(Convert.ToInt32(AStart[2]), Convert.ToInt32(AStart[1]), Convert.ToInt32(AStart[0]));

                // The date is set to noon of the chosen day before DesiredDateDetail recomputes
                // Alf for it.
                SetDesiredDate = mDate.AddHours(12);
                DesiredDateDetail();

                Alf.TrimExcess();
                // n counts the rows added to auxTable2 and is also the next free position in
                // pMyFlagRej.
                int n = 0;

                // This arrangement is to avoid duplicate entries
                List<int> p = new List<int>();

                auxTable2.Rows.Clear();

                // Allocated on each call because, when the details for 2nd record is worked out,
                // values of the previous record stood because it is a global variable
                pMyFlagRej = new byte[Alf.Count];
                int i = 0;
                while (i < Alf.Count)
                {
                    // MuFt is recomputed for each entry from that entry's day. A text starting
                    // with SR or SS means sunrise or sunset in hours, and any other text means
                    // sunrise.
                    string mustartstr = MuFromTime;
                    double dayn = Alf[i].DayNum;
                    string xchr = mustartstr.Substring(0, 2).ToUpper();
                    if ((xchr == "SR") || (xchr == "SS"))
                    {
                        if (xchr == "SR")
                        {
                            MuFt = TimeStrToHours(TimeStr(astronomy.SunRise(Truncate(dayn) + 0.5)));
                        }
                        else if (xchr == "SS")
                        {
                            MuFt = TimeStrToHours(TimeStr(astronomy.SunSet(Truncate(dayn) + 0.5)));
                        }
                        // The text after the two letters is an hour offset: "SR 2" gives sunrise
                        // hours plus 2.
                        if (mustartstr.Length > 2)
                            MuFt += Convert.ToInt16(mustartstr.Substring(2).Trim());
                    }
                    else
                    {
                        MuFt = TimeStrToHours(TimeStr(astronomy.SunRise(Truncate(dayn) + 0.5)));
                    }

                    string mustopstr = MuToTime;
                    xchr = mustopstr.Substring(0, 2).ToUpper();
                    if ((xchr == "SS") || (xchr == "SR"))
                    {
                        if (xchr == "SR")
                        {
                            // The end bound for SR, and for any unrecognised text, is the next
                            // day's sunrise plus 24 hours. This puts it on the same running-hour
                            // scale as times after midnight.
                            MuTt = TimeStrToHours(TimeStr(astronomy.SunRise(Truncate(dayn) + 1.6))) + 24;
                        }
                        else if (xchr == "SS")
                        {
                            MuTt = TimeStrToHours(TimeStr(astronomy.SunSet(Truncate(dayn) + 0.5)));
                        }
                        if (mustopstr.Length > 2)
                            MuTt += Convert.ToInt16(mustopstr.Substring(2).Trim());
                    }
                    else
                    {
                        MuTt = TimeStrToHours(TimeStr(astronomy.SunRise(Truncate(dayn) + 1.6))) + 24;
                    }

                    // Both values hold the current entry's end, which becomes the start of the
                    // slot ending at the next entry.
                    double newval = Alf[i].ToTime;
                    double prevval = Alf[i].ToTime;
                    // i advances before the check, so each candidate slot spans Alf[i-1].ToTime to
                    // Alf[i].ToTime. The last entry only ever serves as a start.
                    i++;
                    if (i >= Alf.Count)
                        break;

                    // Keep MuFt to MuTt range as determined from input selection
                    // as the 'Alf' variable can have more range. i.e., from sunrise to sunrise
                    if (Alf[i].ToTime > MuFt && Alf[i].ToTime < MuTt || (MuFt > prevval && MuFt < Alf[i].ToTime || MuTt > prevval && MuTt < Alf[i].ToTime))
                    {
                        // Slots whose end equals their start have zero length and are skipped.
                        if (Alf[i].ToTime != newval)
                        {
                            DataRow X2;
                            byte xbyte = 0;
                            X2 = auxTable2.NewRow();
                            X2[xbyte++] = MyDegStr(newval);
                            X2[xbyte++] = MyDegStr(Alf[i].ToTime);
                            // Grade uses the same integer percentage as the date rows, with 0 when
                            // the total is zero.
                            int j1 = AlfTotMaxMarks[i] != 0 ? (Alf[i].Points * 100) / AlfTotMaxMarks[i] : 0;
                            X2[xbyte++] = j1;
                            X2[xbyte++] = Alf[i].Lagna;
                            X2[xbyte++] = Alf[i].MuArr.FlagReject;
                            if (auxTable2.Rows.Count == 0)
                            {
                                auxTable2.Rows.Add(X2);
                                p.Add(i);
                                pMyFlagRej[n] = Alf[i].MuArr.FlagReject;
                                n++;
                            }
                            else
                            {
                                // The new slot is compared with the last row from column 2 onward.
                                // Column 2 keeps the larger grade in j1, and a difference in Lagna
                                // or rejection flag breaks the loop.
                                DataRow Y2 = auxTable2.Rows[auxTable2.Rows.Count - 1];
                                int j2;
                                for (j2 = 2; j2 < Y2.ItemArray.Length; j2++)
                                {
                                    if (j2 == 2)
                                    {
                                        j1 = Convert.ToInt32(Y2[j2]);
                                        if (Convert.ToInt32(X2[j2]) > Convert.ToInt32(Y2[j2]))
                                        {
                                            j1 = Convert.ToInt32(X2[j2]);
                                        }
                                    }
                                    else if (Convert.ToInt32(Y2[j2]) != Convert.ToInt32(X2[j2]))
                                    {
                                        break;
                                    }
                                }

                                // j2 reaches the column count only when Lagna and flag both match.
                                // In that case no new row is added, and the last row is stretched
                                // instead.
                                if (j2 != Y2.ItemArray.Length)
                                {
                                    auxTable2.Rows.Add(X2);
                                    p.Add(i);
                                    pMyFlagRej[n] = Alf[i].MuArr.FlagReject;
                                    n++;
                                }
                                else
                                {
                                    // Merging example: last row 10:00 to 11:00, grade 60; new slot
                                    // 11:00 to 11:40, grade 75, same Lagna and flag. The row
                                    // becomes 10:00 to 11:40 with grade 75.
                                    Y2.BeginEdit();
                                    Y2["To Tm"] = X2["To Tm"];
                                    Y2[2] = j1;
                                    Y2.EndEdit();
                                }
                            }
                        }
                    }
                }

                // p holds the Alf index of the slot that opened each auxTable2 row, in row order.
                pDetailRecordNo = new int[p.Count];
                p.CopyTo(pDetailRecordNo, 0);
                p.Clear();
                p = null;
            }
            catch (Exception)
            {
            }

            // Any exception above is caught and dropped. The out arrays can then still be null and
            // auxTable2 may be partly filled or stale.
            return auxTable2;
        }
    }
}
