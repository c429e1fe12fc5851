/*
 * Scans consecutive days and, for each day, finds the part of the time between one sunrise and the
 * next during which a weekday-dependent segment rule on MonDeg holds, recording when that part
 * starts and ends. All five report methods follow one path. They count the days, set two
 * GlobalFunction values, then for each day get the sunrise, weekDay and the segment index at this
 * sunrise and the next, pick one of three cases, and convert hits to hours. Results go into five
 * Hashtables keyed by a counter that starts at 2. The methods also write the class members
 * sunRiseDays, nextSunRiseDays, weekDay, MonDeg and SunDeg, so calls on one instance share those
 * values.
 */
using System;
using System.Collections;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Only days whose weekDay works out to 4 are examined, and the wanted segment is index 7
        /// of MonDeg's 27 parts, spanning 93.33 to 106.67 degrees. A day adds at most two entries:
        /// a start hour in pYStart and an end hour in pYEnding, each under its own key, with
        /// pDayArr holding the day under both keys.
        /// </summary>
        public int CallGuruPushyaYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart,
            out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            // A fresh Astronomy instance serves every per-day calculation in this call.
            Astronomy obj = new Astronomy();
            int j;
            TmType a_tm = new TmType();
            double dt1;
            double dt3;
            short intPadda1, intPadda2;
            double dtTemp = 0;
            // The tables are created before the try block, so every out parameter is assigned and
            // non-null even when the date range cannot be built and the method leaves through the
            // empty catch.
            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();
            double l_k = 0;
            // i is the one key shared by all five tables; each stored start or end takes the next
            // value, so a caller pairs a pDayArr date with its pYStart or pYEnding value by key.
            int i = 2;
            double DayStartHour = 0;
            double hr = 0;
            try
            {
                // Building a DateTime throws for an impossible year, month or day; the empty catch
                // swallows that and the method returns 2 with empty tables.
                DateTime d1 = new DateTime(piday.Year, piday.Month, piday.Day);
                DateTime d2 = d1.AddMonths(AddMonths);
                d2 = d2.AddDays(-1);
                TimeSpan Diff = d2.Subtract(d1);
                // The loop covers the start date up to the day before the same date AddMonths
                // later. Example: 15 January with AddMonths 1 gives d2 = 14 February, a difference
                // of 30 days and noOfDays 31. AddMonths 0 gives -1 + 1 = 0, so nothing is scanned,
                // and negative values also skip the loop.
                int noOfDays = Diff.Days + 1;
                // These two GlobalFunction values are written before any astronomy call and are
                // not restored, so they remain set for other code after this method returns.
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                // Each day is evaluated from 12:00:00 on piday; the value Days returns for that
                // date and time is what SunRise receives.
                a_tm.Hour = 12; a_tm.Minute = 0; a_tm.Second = 0;
                for (j = 0; j < noOfDays; j++)
                {
                    l_k = obj.Days(piday, a_tm);
                    sunRiseDays = obj.SunRise(l_k);
                    dt1 = sunRiseDays;
                    // The weekday number comes from the sunrise value shifted by dZone/360,
                    // reduced modulo 7 and truncated by the short cast.
                    weekDay = (short)(Astronomy.Modulo((sunRiseDays + GlobalFunction.ActiveSet.dZone / 360) - 1, 7));
                    if (weekDay == 4)
                    {
                        // The SunRise result for a point 1.5 days past this sunrise closes the
                        // day's window; it is computed only on weekDay 4 days.
                        nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
                        MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);
                        // Multiplying by 3/40 splits 360 degrees into 27 parts of 13.33 degrees,
                        // so the floor is 0 to 26. Example: MonDeg 100 gives 7.5, index 7; MonDeg
                        // 370 is first reduced to 10, giving index 0.
                        intPadda1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                        dt3 = 0;
                        DayStartHour = 0;
                        // Case one: segment 7 is already running at sunrise, so the span starts at
                        // sunrise and ends at the 8 * 40/3 = 106.67 degree crossing, cut back to
                        // the next sunrise when that crossing comes later.
                        if (intPadda1 == 7)
                        {
                            DayStartHour = dt1;
                            dtTemp = CalculateTransit(dt1, ((intPadda1 + 1) * 40f / 3), 2, 1);
                            if (dtTemp > nextSunRiseDays)
                                dt3 = nextSunRiseDays;
                            else
                                dt3 = dtTemp;
                        }
                        else
                        {
                            // MonDeg is overwritten with the value at the next sunrise, to see
                            // which segment is running when the window closes.
                            MonDeg = obj.CalcDegreePanchang(2, nextSunRiseDays);
                            intPadda2 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                            // Case two: segment 7 is running at the next sunrise but was not at
                            // this one, so the start is the crossing of its lower boundary 7 *
                            // 40/3 = 93.33 degrees and the end is set to the next sunrise.
                            if (intPadda2 == 7)
                            {
                                dt3 = nextSunRiseDays;
                                dtTemp = CalculateTransit(dt1, (intPadda2 * 40f / 3), 2, 1);
                                DayStartHour = dtTemp;
                            }
                            else
                            {
                                // Case three: the index moved by exactly two over the day, so one
                                // whole segment began and ended between the sunrises. Adding 27
                                // before the remainder handles the wrap past 360 degrees:
                                // intPadda1 26 and intPadda2 1 give (1 - 26 + 27) % 27 = 2. A move
                                // of 1, or of 3 or more, stores nothing.
                                if (((intPadda2 - intPadda1) + 27) % 27 == 2)
                                {
                                    // With intPadda2 8 and a two-step move, intPadda1 is 6 and
                                    // segment 7 lies wholly inside the day, so the start is the
                                    // crossing at (6 + 1) * 40/3 and the end the crossing at 8 *
                                    // 40/3 degrees.
                                    if (intPadda2 == 8)
                                    {
                                        dtTemp = CalculateTransit(dt1, ((intPadda1 + 1) * 40f / 3), 2, 1);
                                        DayStartHour = dtTemp;
                                        dtTemp = CalculateTransit(dt1, (intPadda2 % 27 * 40f / 3), 2, 1);
                                        dt3 = dtTemp;
                                    }
                                    else
                                    {
                                        dt3 = 0;
                                        DayStartHour = 0;
                                    }
                                }
                                else
                                {
                                    dt3 = 0;
                                    DayStartHour = 0;
                                }
                            }
                        }
                        // CalcTime receives dt1 by reference, and the conversions below subtract
                        // dt1 as it stands after that call; hr is its return value, added as an
                        // offset.
                        hr = CalcTime(ref dt1);
                        if (DayStartHour > 0)
                        {
                            pDayArr.Add(i, piday);
                            // A zero DayStartHour means no start was found. A hit becomes hours by
                            // taking its distance from dt1 in days, times 24, plus hr. Example: a
                            // start 0.25 days after dt1 with hr 6 gives 6 + 6 = 12.
                            DayStartHour = (DayStartHour - dt1) * 24 + hr;
                            pYStart.Add(i, DayStartHour);
                            pYStartDay.Add(i, weekDay);
                            i++;
                        }
                        // The end gets a key of its own, one above the start's key when both fall
                        // on the same day, so keys never collide in Hashtable.Add, which throws on
                        // a duplicate key.
                        if (dt3 > 0)
                        {
                            pDayArr.Add(i, piday);
                            dt3 = (dt3 - dt1) * 24 + hr;
                            pYEnding.Add(i, dt3);
                            pYEndingDay.Add(i, weekDay);
                            i++;
                        }
                    }
                    // piday moves on one day; sunrise and weekday for the next pass are computed
                    // again from it at the top of the loop.
                    piday = obj.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);
                }
            }
            catch (Exception)
            {
            }
 
            // The result is 2 plus the number of stored starts and ends; if an exception stops the
            // loop partway, the entries gathered so far are still returned.
            return (i);
        }

        /// <summary>
        /// Every day is examined, with one wanted 27-part index per weekDay: 0→1, 1→5, 2→9, 3→13,
        /// 4→17 and 6→24. weekDay 5 has no pair, so those days never add entries. The three cases
        /// and the output layout match the Guru Pushya report.
        /// </summary>
        public int CallKaalYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart,
            out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            int noOfDays;
            Astronomy obj = new Astronomy();
            int j;
            TmType a_tm = new TmType();
            double dt1;
            double dt3;
            short intPadda1, intPadda2;
            double dtTemp = 0;
            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();
            double l_k = 0;
            int i = 2;
            double DayStartHour = 0;
            double hr = 0;
            try
            {
                DateTime d1 = new DateTime(piday.Year, piday.Month, piday.Day);
                DateTime d2 = d1.AddMonths(AddMonths);
                d2 = d2.AddDays(-1);
                TimeSpan Diff = d2.Subtract(d1);
                // Same day count as the other reports: the start date through the day before the
                // date AddMonths later.
                noOfDays = Diff.Days + 1;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                a_tm.Hour = 12; a_tm.Minute = 0; a_tm.Second = 0;
                for (j = 0; j < noOfDays; j++)
                {
                    l_k = obj.Days(piday, a_tm);
                    sunRiseDays = obj.SunRise(l_k);
                    dt1 = sunRiseDays;
                    weekDay = (short)(Astronomy.Modulo((sunRiseDays + GlobalFunction.ActiveSet.dZone / 360) - 1, 7));
                    // Here the next sunrise is computed on every day, since every weekday goes
                    // through the tests.
                    nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
                    MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);
                    intPadda1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                    dt3 = 0;
                    DayStartHour = 0;
                    // Case one: the day's paired index is running at sunrise. Example: weekDay 2
                    // with MonDeg 125 gives 125 * 3 / 40 = 9.375, index 9, so the span runs from
                    // sunrise to the 10 * 40/3 = 133.33 degree crossing or the next sunrise,
                    // whichever is earlier.
                    if (((weekDay == 0 && intPadda1 == 1) || (weekDay == 1 && intPadda1 == 5) || (weekDay == 2 && intPadda1 == 9)
                        || (weekDay == 3 && intPadda1 == 13) || (weekDay == 4 && intPadda1 == 17) || (weekDay == 6 && intPadda1 == 24)))
                    {
                        DayStartHour = dt1;
                        dtTemp = CalculateTransit(dt1, ((intPadda1 + 1) * 40f / 3), 2, 1);
                        if (dtTemp > nextSunRiseDays)
                            dt3 = nextSunRiseDays;
                        else
                            dt3 = dtTemp;
                    }
                    else
                    {
                        MonDeg = obj.CalcDegreePanchang(2, nextSunRiseDays);
                        intPadda2 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                        // The same pairs are tested against the index at the next sunrise; a match
                        // means the segment began during the day, so the start is the crossing of
                        // its lower boundary and the end is the next sunrise.
                        if ((weekDay == 0 && intPadda2 == 1) || (weekDay == 1 && intPadda2 == 5) || (weekDay == 2 && intPadda2 == 9)
                        || (weekDay == 3 && intPadda2 == 13) || (weekDay == 4 && intPadda2 == 17) || (weekDay == 6 && intPadda2 == 24))
                        {
                            dt3 = nextSunRiseDays;
                            dtTemp = CalculateTransit(dt1, (intPadda2 * 40f / 3), 2, 1);
                            DayStartHour = dtTemp;
                        }
                        else
                        {
                            if (((intPadda2 - intPadda1) + 27) % 27 == 2)
                            {
                                // Each value here is one above the paired index, so after a
                                // two-step move the paired segment lies wholly inside the day.
                                // Example: weekDay 3 with intPadda1 12 and intPadda2 14 puts
                                // segment 13 between the crossings at 13 * 40/3 and 14 * 40/3
                                // degrees.
                                if ((weekDay == 0 && intPadda2 == 2) || (weekDay == 1 && intPadda2 == 6) || (weekDay == 2 && intPadda2 == 10)
                                    || (weekDay == 3 && intPadda2 == 14) || (weekDay == 4 && intPadda2 == 18) || (weekDay == 6 && intPadda2 == 25))
                                {
                                    dtTemp = CalculateTransit(dt1, ((intPadda1 + 1) * 40f / 3), 2, 1);
                                    DayStartHour = dtTemp;
                                    dtTemp = CalculateTransit(dt1, (intPadda2 % 27 * 40f / 3), 2, 1);
                                    dt3 = dtTemp;
                                }
                                else
                                {
                                    dt3 = 0;
                                    DayStartHour = 0;
                                }
                            }
                            else
                            {
                                dt3 = 0;
                                DayStartHour = 0;
                            }
                        }
                    }
                    hr = CalcTime(ref dt1);
                    if (DayStartHour > 0)
                    {
                        // A day with both a start and an end advances i twice, and pDayArr
                        // receives piday under both keys.
                        pDayArr.Add(i, piday);
                        DayStartHour = (DayStartHour - dt1) * 24 + hr;
                        pYStart.Add(i, DayStartHour);
                        pYStartDay.Add(i, weekDay);
                        i++;
                    }
                    if (dt3 > 0)
                    {
                        pDayArr.Add(i, piday);
                        dt3 = (dt3 - dt1) * 24 + hr;
                        pYEnding.Add(i, dt3);
                        pYEndingDay.Add(i, weekDay);
                        i++;
                    }
                    piday = obj.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);
                }
            }
            catch (Exception)
            {
            }

            // i - 2 is the number of entries stored across pYStart and pYEnding together.
            return (i);
        }

        /// <summary>
        /// Uses the same three-case scan as the Kaal report, but each weekDay has a wanted 27-part
        /// index: 0→9, 1→15, 2→5, 3→18, 4→2, 5→3 and 6→12, so a day of any weekday can add entries.
        /// </summary>
        public int CallYamghantYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart,
            out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            int noOfDays;
            Astronomy obj = new Astronomy();
            int j;
            TmType a_tm = new TmType();
            double dt1;
            double dt3;
            short intPadda1, intPadda2;
            double dtTemp = 0;
            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();
            double l_k = 0;
            int i = 2;
            double DayStartHour = 0;
            double hr = 0;
            try
            {
                DateTime d1 = new DateTime(piday.Year, piday.Month, piday.Day);
                DateTime d2 = d1.AddMonths(AddMonths);
                d2 = d2.AddDays(-1);
                TimeSpan Diff = d2.Subtract(d1);
                noOfDays = Diff.Days + 1;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                a_tm.Hour = 12; a_tm.Minute = 0; a_tm.Second = 0;
                for (j = 0; j < noOfDays; j++)
                {
                    l_k = obj.Days(piday, a_tm);
                    sunRiseDays = obj.SunRise(l_k);
                    dt1 = sunRiseDays;
                    weekDay = (short)(Astronomy.Modulo((sunRiseDays + GlobalFunction.ActiveSet.dZone / 360) - 1, 7));
                    // Both sunrises are fixed before any test, because case one caps its end at
                    // nextSunRiseDays and the other two cases read the index there.
                    nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
                    MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);
                    intPadda1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                    dt3 = 0;
                    DayStartHour = 0;
                    // Example: weekDay 4 with MonDeg 30 gives 30 * 3 / 40 = 2.25, index 2, a
                    // match; the span ends at the 3 * 40/3 = 40 degree crossing unless the next
                    // sunrise comes first.
                    if (((weekDay == 0 && intPadda1 == 9) || (weekDay == 1 && intPadda1 == 15) || (weekDay == 2 && intPadda1 == 5)
                        || (weekDay == 3 && intPadda1 == 18) || (weekDay == 4 && intPadda1 == 2) || (weekDay == 5 && intPadda1 == 3)
                        || (weekDay == 6 && intPadda1 == 12)))
                    {
                        DayStartHour = dt1;
                        dtTemp = CalculateTransit(dt1, ((intPadda1 + 1) * 40f / 3), 2, 1);
                        if (dtTemp > nextSunRiseDays)
                            dt3 = nextSunRiseDays;
                        else
                            dt3 = dtTemp;
                    }
                    else
                    {
                        MonDeg = obj.CalcDegreePanchang(2, nextSunRiseDays);
                        intPadda2 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                        if ((weekDay == 0 && intPadda2 == 9) || (weekDay == 1 && intPadda2 == 15) || (weekDay == 2 && intPadda2 == 5)
                        || (weekDay == 3 && intPadda2 == 18) || (weekDay == 4 && intPadda2 == 2) || (weekDay == 5 && intPadda2 == 3)
                        || (weekDay == 6 && intPadda2 == 12))
                        {
                            dt3 = nextSunRiseDays;
                            dtTemp = CalculateTransit(dt1, (intPadda2 * 40f / 3), 2, 1);
                            DayStartHour = dtTemp;
                        }
                        else
                        {
                            // Example: weekDay 6 with intPadda1 11 and intPadda2 13 misses cases
                            // one and two, moves by two, and 13 appears in the table below, so
                            // segment 12 is reported between the 160 and 173.33 degree crossings.
                            if (((intPadda2 - intPadda1) + 27) % 27 == 2)
                            {
                                // Each value is the case-one index for that weekDay plus one, so
                                // the wanted segment is the one skipped between the two sunrises.
                                if ((weekDay == 0 && intPadda2 == 10) || (weekDay == 1 && intPadda2 == 16) || (weekDay == 2 && intPadda2 == 6)
                                    || (weekDay == 3 && intPadda2 == 19) || (weekDay == 4 && intPadda2 == 3) || (weekDay == 5 && intPadda2 == 4)
                                    || (weekDay == 6 && intPadda2 == 13))
                                {
                                    dtTemp = CalculateTransit(dt1, ((intPadda1 + 1) * 40f / 3), 2, 1);
                                    DayStartHour = dtTemp;
                                    dtTemp = CalculateTransit(dt1, (intPadda2 % 27 * 40f / 3), 2, 1);
                                    dt3 = dtTemp;
                                }
                                else
                                {
                                    dt3 = 0;
                                    DayStartHour = 0;
                                }
                            }
                            else
                            {
                                dt3 = 0;
                                DayStartHour = 0;
                            }
                        }
                    }
                    hr = CalcTime(ref dt1);
                    if (DayStartHour > 0)
                    {
                        pDayArr.Add(i, piday);
                        // Same hour conversion as the other reports: days after dt1 times 24, plus
                        // the hr that CalcTime returned.
                        DayStartHour = (DayStartHour - dt1) * 24 + hr;
                        pYStart.Add(i, DayStartHour);
                        pYStartDay.Add(i, weekDay);
                        i++;
                    }
                    if (dt3 > 0)
                    {
                        pDayArr.Add(i, piday);
                        dt3 = (dt3 - dt1) * 24 + hr;
                        pYEnding.Add(i, dt3);
                        pYEndingDay.Add(i, weekDay);
                        i++;
                    }
                    piday = obj.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);
                }
            }
            catch (Exception)
            {
            }

            return (i);
        }

        /// <summary>
        /// Works on MonDeg minus SunDeg, cut into 30 parts of 12 degrees and folded to an index 0
        /// to 14 plus a half flag; each weekDay accepts three indices five apart. The three cases,
        /// hour conversion, keys and return value follow the 27-part reports.
        /// </summary>
        public int CallAmritYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart,
            out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            Astronomy obj = new Astronomy();
            int j;
            TmType a_tm = new TmType();
            double dt1;
            double dt3;
            short intPadda1, intPadda2,intPadda3,intPadda4;
            double dtTemp = 0;
            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();
            double l_k = 0;
            int i = 2;
            double DayStartHour = 0;
            double hr = 0;
            try
            {
                DateTime d1 = new DateTime(piday.Year, piday.Month, piday.Day);
                DateTime d2 = d1.AddMonths(AddMonths);
                d2 = d2.AddDays(-1);
                TimeSpan Diff = d2.Subtract(d1);
                int noOfDays = Diff.Days + 1;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                a_tm.Hour = 12; a_tm.Minute = 0; a_tm.Second = 0;
                for (j = 0; j < noOfDays; j++)
                {
                    l_k = obj.Days(piday, a_tm);
                    sunRiseDays = obj.SunRise(l_k);
                    dt1 = sunRiseDays;
                    weekDay = (short)(Astronomy.Modulo((sunRiseDays + GlobalFunction.ActiveSet.dZone / 360) - 1, 7));
                    nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
                    // Both degree values are taken at this sunrise: code 1 goes into SunDeg and
                    // code 2 into MonDeg.
                    SunDeg = obj.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);
                    dt3 = 0;
                    DayStartHour = 0;
                    // Example: MonDeg 250 and SunDeg 50 give 200 / 12 = 16.67, raw index 16;
                    // intPadda2 becomes 1 for the second half and intPadda1 becomes 1, so the
                    // weekday tables test the same index in both halves.
                    intPadda1 = (short)(Math.Floor(Astronomy.Modulo((MonDeg - SunDeg), 360) / 12));
                    intPadda2 = (short)(intPadda1 / 15);
                    intPadda1 = (short)(intPadda1 % 15);
                    // weekDay 0 and 1 share 4, 9, 14, and 3 and 6 share 0, 5, 10. Whenever a
                    // boundary is needed, the raw index is rebuilt as the index plus half times
                    // 15.
                    if (((weekDay == 0 && (intPadda1 == 4 || intPadda1 == 9 || intPadda1 == 14)) ||
                            (weekDay == 1 && (intPadda1 == 4 || intPadda1 == 9 || intPadda1 == 14)) ||
                             (weekDay == 2 && (intPadda1 == 1 || intPadda1 == 6 || intPadda1 == 11)) ||
                              (weekDay == 3 && (intPadda1 == 0 || intPadda1 == 5 || intPadda1 == 10)) ||
                              (weekDay == 4 && (intPadda1 == 2 || intPadda1 == 7 || intPadda1 == 12)) ||
                               (weekDay == 5 && (intPadda1 == 3 || intPadda1 == 8 || intPadda1 == 13)) ||
                               (weekDay == 6 && (intPadda1 == 0 || intPadda1 == 5 || intPadda1 == 10))))
                    {
                        DayStartHour = dt1;
                        // Upper boundary of the part running at sunrise: in the example above, (1
                        // + 1 + 15) * 12 = 204 degrees; raw index 29 gives 360. Code 3 is passed
                        // for these 12-degree boundaries, where the 27-part reports pass 2.
                        dtTemp = CalculateTransit(DayStartHour, ((intPadda1 + 1 + intPadda2 * 15) * 12), 3, 1);
                        if (dtTemp > nextSunRiseDays)
                        {
                            dt3 = nextSunRiseDays;
                        }
                        else
                        {
                            dt3 = dtTemp;
                        }
                    }
                    else
                    {
                        // Both values are read again at the next sunrise; the half flag intPadda4
                        // is kept apart so that the lower boundary (intPadda3 + intPadda4 * 15) *
                        // 12 lands in the right half.
                        SunDeg = obj.CalcDegreePanchang(1, nextSunRiseDays);
                        MonDeg = obj.CalcDegreePanchang(2, nextSunRiseDays);
                        intPadda3 = (short)(Math.Floor(Astronomy.Modulo((MonDeg - SunDeg), 360) / 12));
                        intPadda4 = (short)(intPadda3 / 15);
                        intPadda3 = (short)(intPadda3 % 15);
                        if (((weekDay == 0 && (intPadda3 == 4 || intPadda3 == 9 || intPadda3 == 14)) ||
                            (weekDay == 1 && (intPadda3 == 4 || intPadda3 == 9 || intPadda3 == 14)) ||
                             (weekDay == 2 && (intPadda3 == 1 || intPadda3 == 6 || intPadda3 == 11)) ||
                              (weekDay == 3 && (intPadda3 == 0 || intPadda3 == 5 || intPadda3 == 10)) ||
                              (weekDay == 4 && (intPadda3 == 2 || intPadda3 == 7 || intPadda3 == 12)) ||
                               (weekDay == 5 && (intPadda3 == 3 || intPadda3 == 8 || intPadda3 == 13)) ||
                               (weekDay == 6 && (intPadda3 == 0 || intPadda3 == 5 || intPadda3 == 10))))
                        {
                            dtTemp = CalculateTransit(dt1, ((intPadda3 + intPadda4 * 15) * 12), 3, 1);
                            // DayStartHour was zeroed at the top of this pass and case one did not
                            // run, so this test holds for any positive transit value, and the
                            // start becomes that transit.
                            if (DayStartHour < dtTemp)
                            {
                                DayStartHour = dtTemp;
                            }
                            dt3 = nextSunRiseDays;
                        }
                        else
                        {
                            // The two-step test works on the folded indices modulo 15, which still
                            // catches a move across the half boundary: intPadda1 14 (raw 14) and
                            // intPadda3 1 (raw 16) give (1 - 14 + 15) % 15 = 2.
                            if (((intPadda3 - intPadda1) + 15) % 15 == 2)
                            {
                                // The table lists each weekDay's accepted indices minus one,
                                // wrapped modulo 15 so that 0 becomes 14. It tests the part
                                // running at sunrise, which puts the wanted part wholly between
                                // the two sunrises.
                                if (((weekDay == 0 && (intPadda1 == 3 || intPadda1 == 8 || intPadda1 == 13)) ||
                                (weekDay == 1 && (intPadda1 == 3 || intPadda1 == 8 || intPadda1 == 13)) ||
                                 (weekDay == 2 && (intPadda1 == 0 || intPadda1 == 5 || intPadda1 == 10)) ||
                                  (weekDay == 3 && (intPadda1 == 14 || intPadda1 == 4 || intPadda1 == 9)) ||
                                  (weekDay == 4 && (intPadda1 == 1 || intPadda1 == 6 || intPadda1 == 11)) ||
                                   (weekDay == 5 && (intPadda1 == 2 || intPadda1 == 7 || intPadda1 == 12)) ||
                                   (weekDay == 6 && (intPadda1 == 14 || intPadda1 == 4 || intPadda1 == 9))))
                                {
                                    // The start is the crossing out of the sunrise part. The
                                    // search for the end, the lower boundary of the part at the
                                    // next sunrise, begins from that start rather than from dt1.
                                    DayStartHour = CalculateTransit(dt1, ((intPadda1 + 1 + intPadda2 * 15) * 12), 3, 1);
                                    dt3 = CalculateTransit(DayStartHour, ((intPadda3 + intPadda4 * 15) * 12), 3, 1);
                                }
                                else
                                {
                                    dt3 = 0;
                                    DayStartHour = 0;
                                }
                            }
                            else
                            {
                                dt3 = 0;
                                DayStartHour = 0;
                            }
                        }

                    }
                    hr = CalcTime(ref dt1);
                    if (DayStartHour > 0)
                    {
                        pDayArr.Add(i, piday);
                        DayStartHour = (DayStartHour - dt1) * 24 + hr;
                        pYStart.Add(i, DayStartHour);
                        pYStartDay.Add(i, weekDay);
                        i++;
                    }
                    if (dt3 > 0)
                    {
                        pDayArr.Add(i, piday);
                        dt3 = (dt3 - dt1) * 24 + hr;
                        pYEnding.Add(i, dt3);
                        pYEndingDay.Add(i, weekDay);
                        i++;
                    }
                    // The day advances after both tables are written, so each stored pDayArr date
                    // is the day whose sunrise the hours are measured from.
                    piday = obj.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);

                }

            }
            catch (Exception)
            {
            }
            return (i);
        }

        /// <summary>
        /// Same folding, cases and output as the Amrit report, with different tables: weekDay 0 and
        /// 2 accept 2, 7, 12; 1 and 5 accept 0, 5, 10; 3 accepts 1, 6, 11; 4 accepts 4, 9, 14; 6
        /// accepts 3, 8, 13.
        /// </summary>
        public int CallSiddhiYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart,
            out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            Astronomy obj = new Astronomy();
            int j;
            TmType a_tm = new TmType();
            double dt1;
            double dt3;
            short intPadda1, intPadda2, intPadda3, intPadda4;
            double dtTemp = 0;
            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();
            double l_k = 0;
            int i = 2;
            double DayStartHour = 0;
            double hr = 0;
            try
            {
                DateTime d1 = new DateTime(piday.Year, piday.Month, piday.Day);
                DateTime d2 = d1.AddMonths(AddMonths);
                d2 = d2.AddDays(-1);
                TimeSpan Diff = d2.Subtract(d1);
                int noOfDays = Diff.Days + 1;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                a_tm.Hour = 12; a_tm.Minute = 0; a_tm.Second = 0;
                for (j = 0; j < noOfDays; j++)
                {
                    l_k = obj.Days(piday, a_tm);
                    sunRiseDays = obj.SunRise(l_k);
                    dt1 = sunRiseDays;
                    weekDay = (short)(Astronomy.Modulo((sunRiseDays + GlobalFunction.ActiveSet.dZone / 360) - 1, 7));
                    nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
                    SunDeg = obj.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);
                    dt3 = 0;
                    DayStartHour = 0;
                    intPadda1 = (short)(Math.Floor(Astronomy.Modulo((MonDeg - SunDeg), 360) / 12));
                    intPadda2 = (short)(intPadda1 / 15);
                    intPadda1 = (short)(intPadda1 % 15);
                    // Example: weekDay 4 with MonDeg minus SunDeg 115 gives 9.58, raw index 9,
                    // half 0, index 9, a match; the span runs from sunrise to the 10 * 12 = 120
                    // degree crossing, or to the next sunrise if that comes first.
                    if (((weekDay == 0 && (intPadda1 == 2 || intPadda1 == 7 || intPadda1 == 12)) ||
                            (weekDay == 1 && (intPadda1 == 0 || intPadda1 == 5 || intPadda1 == 10)) ||
                             (weekDay == 2 && (intPadda1 == 2 || intPadda1 == 7 || intPadda1 == 12)) ||
                              (weekDay == 3 && (intPadda1 == 1 || intPadda1 == 6 || intPadda1 == 11)) ||
                              (weekDay == 4 && (intPadda1 == 4 || intPadda1 == 9 || intPadda1 == 14)) ||
                               (weekDay == 5 && (intPadda1 == 0 || intPadda1 == 5 || intPadda1 == 10)) ||
                               (weekDay == 6 && (intPadda1 == 3 || intPadda1 == 8 || intPadda1 == 13))))
                    {
                        DayStartHour = dt1;
                        dtTemp = CalculateTransit(DayStartHour, ((intPadda1 + 1 + intPadda2 * 15) * 12), 3, 1);
                        if (dtTemp > nextSunRiseDays)
                        {
                            dt3 = nextSunRiseDays;
                        }
                        else
                        {
                            dt3 = dtTemp;
                        }
                    }
                    else
                    {
                        SunDeg = obj.CalcDegreePanchang(1, nextSunRiseDays);
                        MonDeg = obj.CalcDegreePanchang(2, nextSunRiseDays);
                        intPadda3 = (short)(Math.Floor(Astronomy.Modulo((MonDeg - SunDeg), 360) / 12));
                        intPadda4 = (short)(intPadda3 / 15);
                        intPadda3 = (short)(intPadda3 % 15);
                        if (((weekDay == 0 && (intPadda3 == 2 || intPadda3 == 7 || intPadda3 == 12)) ||
                            (weekDay == 1 && (intPadda3 == 0 || intPadda3 == 5 || intPadda3 == 10)) ||
                             (weekDay == 2 && (intPadda3 == 2 || intPadda3 == 7 || intPadda3 == 12)) ||
                              (weekDay == 3 && (intPadda3 == 1 || intPadda3 == 6 || intPadda3 == 11)) ||
                              (weekDay == 4 && (intPadda3 == 4 || intPadda3 == 9 || intPadda3 == 14)) ||
                               (weekDay == 5 && (intPadda3 == 0 || intPadda3 == 5 || intPadda3 == 10)) ||
                               (weekDay == 6 && (intPadda3 == 3 || intPadda3 == 8 || intPadda3 == 13))))
                        {
                            // Lower boundary of the part at the next sunrise. Example: a raw index
                            // of 20 folds to half 1 and index 5, and (5 + 1 * 15) * 12 = 240
                            // degrees.
                            dtTemp = CalculateTransit(dt1, ((intPadda3 + intPadda4 * 15) * 12), 3, 1);
                            if (DayStartHour < dtTemp)
                            {
                                DayStartHour = dtTemp;
                            }
                            dt3 = nextSunRiseDays;
                        }
                        else
                        {
                            if (((intPadda3 - intPadda1) + 15) % 15 == 2)
                            {
                                // Again each accepted index minus one modulo 15, so weekDay 1 and
                                // 5, which accept 0, 5, 10, test 14, 4, 9 here.
                                if (((weekDay == 0 && (intPadda1 == 1 || intPadda1 == 6 || intPadda1 == 11)) ||
                                (weekDay == 1 && (intPadda1 == 14 || intPadda1 == 4 || intPadda1 == 9)) ||
                                 (weekDay == 2 && (intPadda1 == 1 || intPadda1 == 6 || intPadda1 == 11)) ||
                                  (weekDay == 3 && (intPadda1 == 0 || intPadda1 == 5 || intPadda1 == 10)) ||
                                  (weekDay == 4 && (intPadda1 == 3 || intPadda1 == 8 || intPadda1 == 13)) ||
                                   (weekDay == 5 && (intPadda1 == 14 || intPadda1 == 4 || intPadda1 == 9)) ||
                                   (weekDay == 6 && (intPadda1 == 2 || intPadda1 == 7 || intPadda1 == 12))))
                                {
                                    DayStartHour = CalculateTransit(dt1, ((intPadda1 + 1 + intPadda2 * 15) * 12), 3, 1);
                                    // The end search starts from the start found just above, so
                                    // the end crossing is sought after the start crossing.
                                    dt3 = CalculateTransit(DayStartHour, ((intPadda3 + intPadda4 * 15) * 12), 3, 1);
                                }
                                else
                                {
                                    dt3 = 0;
                                    DayStartHour = 0;
                                }
                            }
                            else
                            {
                                dt3 = 0;
                                DayStartHour = 0;
                            }
                        }

                    }
                    // The hr offset and the dt1 that CalcTime may adjust are shared by the start
                    // and the end conversions below.
                    hr = CalcTime(ref dt1);
                    if (DayStartHour > 0)
                    {
                        pDayArr.Add(i, piday);
                        DayStartHour = (DayStartHour - dt1) * 24 + hr;
                        pYStart.Add(i, DayStartHour);
                        pYStartDay.Add(i, weekDay);
                        i++;
                    }
                    if (dt3 > 0)
                    {
                        pDayArr.Add(i, piday);
                        dt3 = (dt3 - dt1) * 24 + hr;
                        pYEnding.Add(i, dt3);
                        pYEndingDay.Add(i, weekDay);
                        i++;
                    }
                    piday = obj.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);

                }

            }
            catch (Exception)
            {
            }
            // With the catch swallowing every exception, a return of 2 means either that no span
            // was found or that the scan failed before storing anything.
            return (i);
        }
    }
}
