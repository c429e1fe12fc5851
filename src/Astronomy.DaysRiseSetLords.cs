/*
 * Splits zodiac longitudes into sign, star, sub and sub-sub divisions and looks up a lord number
 * for each, and turns dates and clock times into fractional day numbers for sunrise, sunset and
 * moonrise. The lord routines cut each 40/3-degree star span into nine unequal parts in proportion
 * to a nine-entry table that sums to 120, starting the cycle at the star's own position, and then
 * cut the chosen part again the same way. Days and DateToDayNum give day numbers that are 0 at
 * midnight on 1 January 2000 when zone and correction are 0, and the rise and set routines add
 * 730119 to reach the count their solar formulas use. SunRise and MoonRise_New write the shared
 * sunRiseDayShift field and SunSet reads it, so SunSet takes its day from whichever of those ran
 * last. Most routines swallow exceptions and return whatever value they had reached.
 */
using System;

namespace DallaRa
{
    public partial class Astronomy
    {
        /// <summary>
        /// For each of the 13 planet slots, takes the offset inside the planet's star span
        /// (PlanetDegree modulo 40/3 degrees) and walks the nine-part cycle from
        /// Nakshatra[planet]-1, where part k spans dashaYears[k]/9 degrees; the nine parts add up
        /// to 120/9 = 13.333 degrees, the whole span. The offset left inside the chosen sub is then
        /// cut into nine parts of dashaYears[sub]*dashaYears[k]/1080 degrees, which add up to the
        /// sub's own width. An exception ends the loop and leaves later planets unchanged.
        /// </summary>
        internal void SetSubLords()
        {
            int planet;
            int i;
            int subIndex = 0;
            int subSubIndex = 0;
            var remainder = default(double);
            // Nine period values that sum to 120 (7+20+6+10+7+18+16+19+17); their order matches
            // slots 1..9 of nLord's table.
            double[] dashaYears = { 7.0, 20.0, 6.0, 10.0, 7.0, 18.0, 16.0, 19.0, 17.0 };
            try
            {
                for (planet = 0; planet <= 12; planet++)
                {
                    remainder = Modulo(GlobalFunction.ActiveSet.PlanetDegree[planet], 13.3333333);
                    for (i = 0; i <= 8; i++)
                    {
                        subIndex = (int)Modulo(GlobalFunction.ActiveSet.Nakshatra[planet] - 1 + i, 9);
                        // Setting i to 8 ends the loop but keeps subIndex; if the offset is larger
                        // than every part, the last index tried is kept.
                        if (remainder <= dashaYears[subIndex] / 9.0)
                            i = 8;
                        else
                            remainder = remainder - dashaYears[subIndex] / 9.0;
                    }
                    // subIndex is zero-based, while nLord expects 1..9.
                    GlobalFunction.ActiveSet.SubLord[planet] = nLord(subIndex + 1);
                    for (i = 0; i <= 8; i++)
                    {
                        subSubIndex = (int)Modulo(subIndex + i, 9);
                        // Example: sub index 7 (19) with sub-sub index 0 (7) gives 19*7/9/120 ≈
                        // 0.1231 degrees.
                        var portion = dashaYears[subIndex] * dashaYears[subSubIndex] / 9.0 / 120;
                        if (remainder <= portion)
                            i = 8;
                        else
                            remainder -= portion;
                    }

                    GlobalFunction.ActiveSet.SubSubLord[planet] = nLord(subSubIndex + 1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns three lords for an absolute longitude: the sign from 30-degree slices, the star
        /// from 40/3-degree slices and the sub from a nine-way split of the star. All outs start at
        /// 0, and an exception, such as RLord indexing past 12 when degree reaches 360, leaves any
        /// out not yet set at 0.
        /// </summary>
        internal void SignStarSubLords(double degree, out byte signLord, out byte starLord, out byte subLord)
        {
            var f = default(int);
            signLord = 0;
            starLord = 0;
            subLord = 0;
            int g;
            int subIndex = 0;
            byte[] dashaYears = { 7, 20, 6, 10, 7, 18, 16, 19, 17 };
            try
            {
                var h = Convert.ToInt32(Math.Floor(degree / 30.0)); // MoonSign;
                f = h;
                signLord = RLord((byte)(f + 1));
                // degree*3/40 equals degree/(40/3), so f is the zero-based star index, 0..26 for 0
                // ≤ degree < 360.
                f = Convert.ToInt32(Math.Floor(degree * 3.0 / 40)); // NakshatraIndex;
                // f % 9 maps the 27 stars onto the nine-lord cycle.
                starLord = nLord(f % 9 + 1);
                // Multiplying the offset inside the star (0..13.33 degrees) by 9 puts it on the
                // same 0..120 scale as dashaYears. Example: degree 10 gives f 0 and remainder 90;
                // taking away 7, 20, 6, 10, 7, 18 and 16 leaves 6 ≤ 19, so subIndex is 7 and
                // subLord is nLord(8) = 7.
                var remainder = (degree - f * 40 / 3.0) * 9.0;
                for (g = 0; g <= 8; g++)
                {
                    subIndex = (int)Modulo(f + g, 9);
                    if (remainder <= dashaYears[subIndex])
                        g = 8;
                    else
                        remainder = remainder - dashaYears[subIndex];
                }

                subLord = nLord(subIndex + 1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the same sign, star and sub steps as SignStarSubLords, then splits the sub nine
        /// ways once more for subSubLord; an exception leaves any out not yet set at 0.
        /// </summary>
        internal void SignStarSubSubLords(double degree, out byte signLord, out byte starLord, out byte subLord, out byte subSubLord)
        {
            int f = default;
            signLord = 0;
            starLord = 0;
            subLord = 0;
            subSubLord = 0;
            int g;
            int subIndex = 0;
            int subSubIndex = 0;
            byte[] dashaYears = { 7, 20, 6, 10, 7, 18, 16, 19, 17 };
            try
            {
                int h = Convert.ToInt32(Math.Floor(degree / 30.0));
                f = h; // MoonSign;
                signLord = RLord((byte)(f + 1));
                f = Convert.ToInt32(Math.Floor(degree * 3.0 / 40)); // NakshatraIndex;
                starLord = nLord(f % 9 + 1);
                var remainder = (degree - f * 40 / 3.0) * 9.0;
                for (g = 0; g <= 8; g++)
                {
                    subIndex = (int)Modulo(f + g, 9);
                    if (remainder <= dashaYears[subIndex])
                        g = 8;
                    else
                        remainder = remainder - dashaYears[subIndex];
                }

                subLord = nLord(subIndex + 1);
                // Rescales the offset left inside the sub from 0..dashaYears[subIndex] to 0..120
                // so that the second walk can use the same table. Continuing degree 10: 6*120/19 ≈
                // 37.89; taking away 19 (index 7) and 17 (index 8) leaves 1.89 ≤ 7, so subSubIndex
                // is 0 and subSubLord is nLord(1) = 9.
                remainder = remainder * 120.0 / Convert.ToDouble(dashaYears[subIndex]);
                for (g = 0; g <= 8; g++)
                {
                    // The sub-sub cycle starts at the sub's own index, just as the sub cycle
                    // starts at the star's index.
                    subSubIndex = (int)Modulo(subIndex + g, 9);
                    if (remainder <= dashaYears[subSubIndex])
                        g = 8;
                    else
                        remainder = remainder - dashaYears[subSubIndex];
                }

                subSubLord = nLord(subSubIndex + 1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wraps the star number every nine, so 1, 10 and 19 all land on slot 1; for example, Naksh
        /// 10 gives (9 % 9) + 1 = 1 and returns 9. Only Naksh 0 reaches slot 0 and returns 0, and
        /// values below 0 give a negative index that throws.
        /// </summary>
        public static byte nLord(int Naksh)
        {
            byte[] lords = { 0, 9, 6, 1, 2, 3, 8, 5, 7, 4 };
            return lords[(Naksh - 1) % 9 + 1];
        }

        /// <summary>
        /// Indexes by rashi directly: 1..12 are the signs, 0 returns 0 and anything above 12 throws
        /// IndexOutOfRangeException, which the callers catch.
        /// </summary>
        public static byte RLord(byte rashi)
        {
            byte[] lords = { 0, 3, 6, 4, 2, 1, 4, 6, 3, 5, 7, 7, 5 };
            return lords[rashi];
        }

        /// <summary>
        /// Gives a fractional day number that is 0.5 at noon on 1 January 2000 when dZone and TCor
        /// are 0. The longitude terms cancel in the result, since (dLongitude - dZone)/15/24 -
        /// dLongitude/360 leaves -dZone/360, but the siderealCorrection field keeps the longitude
        /// term.
        /// </summary>
        public double Days(DtType MyDate, TmType MyTime)
        {
            double h, m, s;
            int y, m1, d;
            var je = default(double);
            // Returns 250 without any calculation when DemoVersionDays is not 500, and the Lmt1
            // test below returns 0 in the same way.
            if (GlobalFunction.DemoVersionDays != 500)
                return 250;
            try
            {
                if (GlobalFunction.Lmt1 != 10964)
                    return 0;

                // The strings are parsed only while both cached values are 0, so a location with
                // longitude 0 and zone 0 is parsed again on every call.
                if (GlobalFunction.ActiveSet.dLongitude == 0 && GlobalFunction.ActiveSet.dZone == 0)
                {
                    GlobalFunction.ActiveSet.dZone = GlobalFunction.ActiveSet.Zone.StrDeg();
                    GlobalFunction.ActiveSet.dLongitude = GlobalFunction.ActiveSet.Longitude.StrDeg();
                    GlobalFunction.ActiveSet.dLatitude = GlobalFunction.ActiveSet.Latitude.StrDeg();
                }

                h = MyTime.Hour;
                m = MyTime.Minute;
                s = MyTime.Second;

                siderealCorrection = h + m / 60 + s / 3600 + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 +
                     GlobalFunction.ActiveSet.TCor;
                var ut = h + m / 60 + s / 3600;
                // A time of exactly 24:00 is moved back by 0.01 second so that it stays on the
                // given date.
                if (ut == 24)
                    ut = 23.999997222222223;
                y = (int)MyDate.Year;
                m1 = MyDate.Month;
                d = MyDate.Day;
                // p is 1 for January and February and 0 otherwise, which counts those two months
                // at the end of the previous year in the month formula.
                var p = Math.Floor((14 - m1) / 12.0);
                // Example for 1 January 2000: p is 1, so 1 + 336 + 2483334 - 32113 = 2451558.
                je = d + Math.Floor(367 * (m1 + p * 12 - 2) / 12.0) + Math.Floor(1461 * (y + 4800 - p) / 4.0) - 32113;
                // Above the threshold the century leap-day correction is taken off: for
                // 2000-01-01, (2000+100-1)/100 floors to 20, 3*20/4 floors to 15, and 15 - 2 = 13,
                // giving 2451545.
                if (je > 2299172.5)
                    je = je - (Math.Floor(3 * Math.Floor((y + 100 - p) / 100) / 4.0) - 2);
                siderealCorrection = ut + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 +
                     GlobalFunction.ActiveSet.TCor;

                // For the example date at 12:00 with zone and TCor at 0, this gives 2451545 + 0.5
                // - 2451545 = 0.5.
                je = je + siderealCorrection / 24 - GlobalFunction.ActiveSet.dLongitude / 360 - 2451545.0;
            }
            catch
            {
            }

            return je;
        }

        /// <summary>
        /// Works exactly like Days except that 2.4 hours are added to siderealCorrection, which
        /// makes both the field and the result 0.1 day later.
        /// </summary>
        public double DaysForAscSpeed(DtType MyDate, TmType MyTime)
        {
            double h, m, s;
            int y, m1, d;
            var je = default(double);
            if (GlobalFunction.DemoVersionDays != 500)
                return 250;
            try
            {
                if (GlobalFunction.Lmt1 != 10964)
                    return 0;

                if (GlobalFunction.ActiveSet.dLongitude == 0 && GlobalFunction.ActiveSet.dZone == 0)
                {
                    GlobalFunction.ActiveSet.dZone = GlobalFunction.ActiveSet.Zone.StrDeg();
                    GlobalFunction.ActiveSet.dLongitude = GlobalFunction.ActiveSet.Longitude.StrDeg();
                    GlobalFunction.ActiveSet.dLatitude = GlobalFunction.ActiveSet.Latitude.StrDeg();
                }

                h = MyTime.Hour;
                m = MyTime.Minute;
                s = MyTime.Second;

                siderealCorrection = h + m / 60 + s / 3600 + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 +
                     GlobalFunction.ActiveSet.TCor;
                var ut = h + m / 60 + s / 3600;
                if (ut == 24)
                    ut = 23.999997222222223;
                y = (int)MyDate.Year;
                m1 = MyDate.Month;
                d = MyDate.Day;
                var p = Math.Floor((14 - m1) / 12.0);
                je = d + Math.Floor(367 * (m1 + p * 12 - 2) / 12.0) + Math.Floor(1461 * (y + 4800 - p) / 4.0) - 32113;
                if (je > 2299172.5)
                    je = je - (Math.Floor(3 * Math.Floor((y + 100 - p) / 100) / 4.0) - 2);
                siderealCorrection = ut + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 +
                     GlobalFunction.ActiveSet.TCor + 2.4;

                je = je + siderealCorrection / 24 - GlobalFunction.ActiveSet.dLongitude / 360 - 2451545.0;
            }
            catch
            {
            }

            return je;
        }

        /// <summary>
        /// Counts whole days so that 1 January 2000 is 0, which matches the whole-day part of Days,
        /// but it has no time or zone part.
        /// </summary>
        internal double DateToDayNum(DtType d)
        {
            int a;
            int m;
            var jd0 = default(double);
            try
            {
                a = (int)d.Day;
                m = (int)d.Month;
                int y = (int)d.Year;
                // k is the zero-based day of the year: for 1 January, floor(-0.5) = -1 plus 1
                // gives 0, and for 1 March, floor(60.64) = 60 minus 1 gives 59 in a common year.
                var k = Math.Floor(30.57 * m + a - 32.07);
                if (m <= 2)
                    k += 1;
                else
                {
                    k -= 1;
                    // For 1900 the +1 and the -1 cancel, so 1 March stays at 59; for 2000 all
                    // three tests apply and 1 March becomes 60.
                    if (y % 4 == 0)
                        k += 1;
                    if (y % 100 == 0)
                        k--;
                    if (y % 400 == 0)
                        k += 1;
                }

                // Days before year y: for 2000, floor(1999*365.25) = 730134, minus 19, plus 4,
                // gives 730119, and the subtraction brings that to 0.
                jd0 = k + Math.Floor((y - 1) * 365.25) - Math.Floor((y - 1) / 100.0) + Math.Floor((y - 1) / 400.0) - 730119.0;
            }
            catch
            {
            }

            return jd0;
        }

        /// <summary>
        /// Clock time in hours (zone time, without the time correction) of a day number
        /// </summary>
        /// <param name="dayNum">Day number</param>
        /// <returns>Hours 0..24</returns>
        public double TimeNum(double dayNum)
        {
            return new TmType().NumToHours(dayNum);
        }

        /// <summary>
        /// Sets the length of February in monthDays for the given year
        /// </summary>
        /// <param name="year">Year</param>
        public void filopt_new(int year)
        {
            // monthDays is shared class state, and DatePlus relies on this being called again
            // whenever the year changes.
            monthDays[2] = GlobalFunction.LeapYear(year) ? 29 : 28;
        }

        /// <summary>
        /// Returns the date that lies the given number of days after (or, if negative, before) a date
        /// </summary>
        /// <param name="date">Start date</param>
        /// <param name="days">Number of days to add</param>
        /// <returns>New date</returns>
        public DtType DatePlus(DtType date, int days)
        {
            // Adds the days to Day and then brings it back into range one month at a time.
            // Example: 30 January 2001 + 35 gives Day 65, and taking away 31 and then 28 leaves 6
            // March. Going back, 3 March 2001 - 5 gives Day -2, and borrowing February's 28 days
            // gives 26 February.
            DtType result = date;
            try
            {
                result.Day += days;
                // February's length has to match result.Year before the first comparison.
                filopt_new(result.Year);
                while (result.Day > monthDays[result.Month])
                {
                    result.Day -= monthDays[result.Month];
                    result.Month++;
                    if (result.Month > 12)
                    {
                        result.Month = 1;
                        result.Year++;
                        filopt_new(result.Year);
                    }
                }
                while (result.Day < 1)
                {
                    result.Month--;
                    if (result.Month < 1)
                    {
                        result.Month = 12;
                        result.Year--;
                        filopt_new(result.Year);
                    }
                    // The borrowed length belongs to the month just stepped into, after any change
                    // of year has reset February.
                    result.Day += monthDays[result.Month];
                }
            }
            catch
            {
                // On any exception the input date is returned unchanged.
                result = date;
            }

            return result;
        }

        /// <summary>
        /// Returns the day number of the sunrise at or before MyDate: it computes the sunrise of
        /// MyDate's local day, and if MyDate's clock time is earlier than that sunrise it computes
        /// again one day back, sets sunRiseDayShift to -1 and adds it to the result.
        /// </summary>
        public double SunRise(double MyDate)
        {
            var st = default(double);
            double t, r, d, n, dc, sz, sl;
            st = 0;
            t = 0;
            r = 0;
            d = 0;
            n = 0;
            dc = 0;
            sz = 0;
            sl = 0;
            // With DemoFlag set, returns 06:00 local (0.25 day) without any solar calculation.
            if (GlobalFunction.DemoFlag)
                return Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360) + 0.25 -
                       GlobalFunction.ActiveSet.dLongitude / 360 - GlobalFunction.ActiveSet.TCor / 24;
            try
            {
                // Starts 0.25 day after the start of the local day; adding 730119 moves r onto the
                // count that the solar formulas use.
                st = Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360 - GlobalFunction.ActiveSet.TCor / 24) +
                     0.25 - GlobalFunction.ActiveSet.dLongitude / 360;
                r = st + 730119;
                sunRiseDayShift = 0;
                do
                {
                    // d is the fraction of the year in r as an angle, shifted and corrected by a
                    // sine term to give the solar longitude; n is an obliquity that falls linearly
                    // as r grows.
                    d = 360 * Modulo(r, 365.2422) / 365.2422;
                    d = Modulo(d + 280.128472 + 1.9157417 * Math.Sin((d - 2.467931) * Math.PI / 180), 360);
                    n = 23.6994 - 3.56263E-07 * r;
                    // Right ascension from the longitude and obliquity; atan only returns -90..90,
                    // so the two tests below move it into the quadrant of d.
                    dc = Math.Atan(Math.Tan(d * Math.PI / 180) * Math.Cos(n * Math.PI / 180)) * 180 /
                         Math.PI;
                    // Declination, used next with latitude in -tan(lat)*tan(dec) to get the hour
                    // angle.
                    sz = ArcSin(Math.Sin(d * Math.PI / 180) * Math.Sin(n * Math.PI / 180)) * 180 / Math.PI;
                    if (dc < 0)
                        dc = dc + 180;
                    if (d >= 180)
                        dc = dc + 180;
                    sl = (dc - ArcCos(-Math.Tan(GlobalFunction.ActiveSet.dLatitude * Math.PI / 180) *
                               Math.Tan(sz * Math.PI / 180)) * 180 / Math.PI) / 15;
                    // Takes off hours for an altitude offset of (46 + |latitude|/15) minutes of
                    // arc, or 30 + |latitude|/15 when OptSunRise is set; dividing by 60 turns
                    // minutes into degrees.
                    if (!GlobalFunction.ActiveSet.OptSunRise)
                        sl = sl - ArcSin(Math.Sin((46 + Math.Abs(GlobalFunction.ActiveSet.dLatitude) / 15) / 60 *
                                        Math.PI / 180) / Math.Sin(ArcCos(Math.Sin(GlobalFunction.ActiveSet.dLatitude *
                                        Math.PI / 180) / Math.Cos(sz * Math.PI / 180)))) /
                             Math.Cos(sz * Math.PI / 180) * 180 / Math.PI / 15;
                    else
                        sl = sl - ArcSin(Math.Sin((30 + Math.Abs(GlobalFunction.ActiveSet.dLatitude) / 15) / 60 *
                                        Math.PI / 180) / Math.Sin(ArcCos(Math.Sin(GlobalFunction.ActiveSet.dLatitude *
                                        Math.PI / 180) / Math.Cos(sz * Math.PI / 180)))) /
                             Math.Cos(sz * Math.PI / 180) * 180 / Math.PI / 15;
                    // Turns the hour value into clock hours for day r, wraps it to 0..24, scales
                    // it and then adjusts it by (6 - t)/360.
                    t = sl + 17.3251 - 24 * Modulo(Math.Floor(r) - GlobalFunction.ActiveSet.dLongitude / 360, 365.2422) / 365.2422;
                    t = Modulo(t, 24) * 0.997269566;
                    t = t - (6 - t) / 360;
                    // The loop ends here on its second pass, so it runs at most twice.
                    if (sunRiseDayShift != 0)
                        break;
                    // st is reused for the clock hour of MyDate itself and is wrapped when it goes
                    // above 24.
                    st = (MyDate - Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360)) * 24 +
                               GlobalFunction.ActiveSet.dLongitude / 15 - GlobalFunction.ActiveSet.TotCor;
                    if (st > 24)
                        st = st - 24;
                    // If MyDate is not earlier than the computed sunrise, that sunrise is kept;
                    // otherwise r moves back one day and the loop runs once more.
                    if (!(st < t - GlobalFunction.ActiveSet.TotCor))
                        break;
                    r--;
                    sunRiseDayShift = -1;
                } while (true);
                st = Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360) + t / 24 -
                     GlobalFunction.ActiveSet.dLongitude / 360 - GlobalFunction.ActiveSet.TCor / 24;
                // sunRiseDayShift is 0 or -1 at this point and stays set for SunSet.
                st = st + sunRiseDayShift;
            }
            catch
            {
            }

            // If an exception occurred, whatever value st last held is returned.
            return st;
        }

        /// <summary>
        /// Follows SunRise but starts from 0.75 day (18:00 local), adds the altitude term instead
        /// of taking it off and uses (18 - st)/360 in the last step. jd includes sunRiseDayShift
        /// from the most recent SunRise or MoonRise_New call, so the order of calls changes which
        /// day is used.
        /// </summary>
        public double SunSet(double MyDate)
        {
            double d, jd, sa, ss, ssx, sz, sl;
            double st = 0;
            try
            {
                d = Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360 - GlobalFunction.ActiveSet.TCor / 24) + 0.75 -
                    GlobalFunction.ActiveSet.dLongitude / 360;
                jd = d + 730119 + sunRiseDayShift;
                sa = 360 * Modulo(jd, 365.2422) / 365.2422;
                ss = Modulo(sa + 180 + 280.128472 + 1.9157417 * Math.Sin((sa - 2.467931) * Math.PI / 180), 360);
                ssx = 23.6994 - 3.56263E-07 * jd;
                sz = Math.Atan(Math.Tan(ss * Math.PI / 180) * Math.Cos(ssx * Math.PI / 180)) * 180 /
                     Math.PI;
                // sl holds the declination here and is replaced by hours in the next step.
                sl = ArcSin(Math.Sin(ss * Math.PI / 180) * Math.Sin(ssx * Math.PI / 180)) * 180 / Math.PI;
                if (sz < 0)
                    sz = sz + 180;
                if (ss >= 180)
                    sz = sz + 180;
                sl = (sz - ArcCos(-Math.Tan(GlobalFunction.ActiveSet.dLatitude * Math.PI / 180) *
                           Math.Tan(sl * Math.PI / 180)) * 180 / Math.PI) / 15;
                if (!GlobalFunction.ActiveSet.OptSunRise)
                    sl = sl + ArcSin(Math.Sin((46 + Math.Abs(GlobalFunction.ActiveSet.dLatitude) / 15) / 60 *
                                    Math.PI / 180) / Math.Sin(ArcCos(Math.Sin(GlobalFunction.ActiveSet.dLatitude *
                                    Math.PI / 180) / Math.Cos(sl * Math.PI / 180)))) /
                         Math.Cos(sl * Math.PI / 180) * 180 / Math.PI / 15;
                else
                    sl = sl + ArcSin(Math.Sin((30 + Math.Abs(GlobalFunction.ActiveSet.dLatitude) / 15) / 60 *
                                    Math.PI / 180) / Math.Sin(ArcCos(Math.Sin(GlobalFunction.ActiveSet.dLatitude *
                                    Math.PI / 180) / Math.Cos(sl * Math.PI / 180)))) /
                         Math.Cos(sl * Math.PI / 180) * 180 / Math.PI / 15;
                st = sl + 17.3251 - 24 * Modulo(Math.Floor(jd) - GlobalFunction.ActiveSet.dLongitude / 360, 365.2422) / 365.2422;
                st = Modulo(st, 24) * 0.997269566;
                st = st - (18 - st) / 360;
            }
            catch
            {
            }

            // The day base is added outside the try, so an exception still gives a day number
            // built from whatever st held, which is 0 if the failure came early.
            return Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360) + st / 24 -
                   GlobalFunction.ActiveSet.dLongitude / 360 - GlobalFunction.ActiveSet.TCor / 24;
        }

        /// <summary>
        /// Works out a rise time from the right ascension and declination that the helpers derive
        /// from CalcSayanValues with index 2 at noon. It uses the same hour-angle and clock steps
        /// as SunRise, with an altitude offset of (-8 + |latitude|/15) minutes of arc, or (8 +
        /// |latitude|/15) when OptSunRise is set. It also resets sunRiseDayShift to 0, which a
        /// later SunSet reads, and on any exception it returns the unfilled TmType.
        /// </summary>
        public TmType MoonRise_New(DtType MyTempDate)
        {
            var MoonRiseTime = new TmType();
            double t, r, d, n, y, ssz, LM;
            var s = new double[4];
            t = 0;
            r = 0;
            d = 0;
            n = 0;
            y = 0;
            ssz = 0;
            LM = 0;
            var TimeZoneValue = default(double);
            try
            {
                var ZTime = new TmType();
                ZTime.Hour = 12;
                ZTime.Minute = 0;
                ZTime.Second = 0;
                // Days is evaluated at 12:00; if Days takes one of its early returns, 250 or 0 is
                // used as the day number.
                var MyDate = Days(MyTempDate, ZTime);

                t = Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360 - GlobalFunction.ActiveSet.TCor / 24) +
                    0.25 - GlobalFunction.ActiveSet.dLongitude / 360;
                r = t + 730119;
                sunRiseDayShift = 0;
                d = 360 * Modulo(r, 365.2422) / 365.2422;
                d = Modulo(d + 280.128472 + 1.9157417 * Math.Sin((d - 2.467931) * Math.PI / 180), 360);
                n = 23.6994 - 3.56263E-07 * r;
                var x2 = CalcSayanValues(2, MyDate, ref s);
                // Declination and right ascension come from n and from the values that
                // CalcSayanValues returns and places in s[1], not from the solar longitude d.
                ssz = Declination(n, x2, s[1]);
                y = RightAscension(n, x2, s[1]);
                // A negative right ascension gets 180 added, and a value of 360 or more has 360
                // taken off, before the hour angle is applied.
                if (y < 0)
                    y = y + 180;
                if (y >= 360)
                    y = y - 360;
                LM = (y - ArcCos(-Math.Tan(GlobalFunction.ActiveSet.dLatitude * Math.PI / 180) *
                               Math.Tan(ssz * Math.PI / 180)) * 180 / Math.PI) / 15;
                if (!GlobalFunction.ActiveSet.OptSunRise)
                    LM = LM - ArcSin(Math.Sin((-8 + Math.Abs(GlobalFunction.ActiveSet.dLatitude) / 15) / 60 *
                                    Math.PI / 180) / Math.Sin(ArcCos(Math.Sin(GlobalFunction.ActiveSet.dLatitude *
                                    Math.PI / 180) / Math.Cos(ssz * Math.PI / 180)))) /
                         Math.Cos(ssz * Math.PI / 180) * 180 / Math.PI / 15;
                else
                    LM = LM - ArcSin(Math.Sin((8 + Math.Abs(GlobalFunction.ActiveSet.dLatitude) / 15) / 60 * Math.PI /
                                    180) / Math.Sin(ArcCos(Math.Sin(GlobalFunction.ActiveSet.dLatitude * Math.PI /
                                    180) / Math.Cos(ssz * Math.PI / 180)))) /
                         Math.Cos(ssz * Math.PI / 180) * 180 / Math.PI / 15;
                t = LM + 17.3251 - 24 * Modulo(Math.Floor(r) - GlobalFunction.ActiveSet.dLongitude / 360, 365.2422) / 365.2422;
                t = Modulo(t, 24) * 0.997269566;
                t = t - (6 - t) / 360;
                TimeZoneValue = Math.Floor(MyDate + GlobalFunction.ActiveSet.dZone / 360) + t / 24 -
                                GlobalFunction.ActiveSet.dLongitude / 360 - GlobalFunction.ActiveSet.TCor / 24;
                // NumToTimeType fills MoonRiseTime from the day number, which still includes its
                // whole-day part.
                MoonRiseTime.NumToTimeType(TimeZoneValue);
            }
            catch
            {
            }

            return MoonRiseTime;
        }
    }
}
