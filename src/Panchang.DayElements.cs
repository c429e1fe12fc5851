/*
 * Derives values for given dates from the two angles CalcDegreePanchang returns for bodies 1 and
 * 2, kept in SunDeg and MonDeg. Their difference, the MonDeg angle alone and their sum are cut
 * into equal arcs, and CalculateTransit finds the day number at which the next arc boundary is
 * reached. CallPanchang1 fills one day's summary, the CallPanch* methods and CallSunRasi list ten
 * successive rows, and CallSunRise and CallMoonRise list ten consecutive days of rise and set
 * values. The methods share class fields such as sunRiseDays, nextSunRiseDays, SunDeg, MonDeg and
 * TrDaysToAdd, and CheckSunRiseEvent reads nextSunRiseDays, so that field must be set for the
 * current day first. Each public method sets GlobalFunction.ActiveSet.OptSunRise and
 * GlobalFunction.Lmt1 before computing, and catches every exception, so its out arrays keep
 * whatever was filled before the failure.
 */
using System;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Fills the summary for piday. In pVal1, slot 0 is |vikramYear| and 1 is |shakaYear|; 2
        /// and 3 are lunarMonth and paksha, 0-based; 4 is the tithi, 1..15; 5 is the weekday; 6, 7
        /// and 8 are the nakshatra, yoga and karana, 0-based; 9 is the following karana; 10 is the
        /// moon sign. In pTithi, slots 0 and 4–8 are end hours, 0.0 when the end is not before next
        /// sunrise. Slots 1–3 carry the rise, set and length values, and 9–11 cover special cases.
        /// pVal1 stays null if an exception occurs before it is allocated.
        /// </summary>
        public void CallPanchang1(DtType piday, out short[] pVal1, out double[] pTithi, out string pMoonRise, out string pMoonSet)
        {
            Astronomy astro = default(Astronomy);
            TmType tm = default(TmType);
            double jdt = default(double);
            pVal1 = null;
            pTithi = null;
            pMoonRise = "";
            pMoonSet = "";
            try
            {
                astro = new Astronomy();
                tm = GlobalFunction.ActiveSet.TOB;

                short d;

                GlobalFunction.ActiveSet.OptSunRise = false;
                // Days is evaluated at 12:00:00 on piday; tm comes from
                // GlobalFunction.ActiveSet.TOB and its hour, minute and second are overwritten
                // here.
                tm.Hour = 12;
                tm.Minute = 0;
                tm.Second = 0;
                GlobalFunction.Lmt1 = 10964;
                jdt = astro.Days(piday, tm);
                // sunRiseDays anchors every later angle sample. st below is SunRise applied again
                // to this result. nextSunRiseDays, probed 1.5 days later, is the bound that every
                // "ends before next sunrise" test below compares against.
                sunRiseDays = astro.SunRise(jdt);

                double st = astro.SunRise(sunRiseDays);
                nextSunRiseDays = astro.SunRise(sunRiseDays + 1.5);
                double been = astro.SunSet(sunRiseDays);

                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, sunRiseDays);
                // Arc indexes at sunrise: p counts 12° arcs of the difference (0..29), q counts
                // 40/3° arcs of MonDeg (0..26), r counts the same arcs of the sum, and d counts 6°
                // arcs of the difference (0..59). Example: a difference of 200° gives p = 16 and d
                // = 33.
                short p = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / (360.0 / 30)));
                short q = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3.0 / 40.0));
                short r = (short)(Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360) * 3.0 / 40.0));
                d = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0));

                // p % 15 folds the 30 arcs into two runs of 15, so p = 16 gives tithi 2; the run
                // itself becomes paksha further down. moonSign is 1-based, 1..12 for MonDeg in [0,
                // 360).
                tithiAtSunrise = (short)(p % 15 + 1);
                nakshatraAtSunrise = (short)(q + 1);
                yogaAtSunrise = (short)(r + 1);
                moonSign = (short)Math.Floor(MonDeg / 30.0) + 1;
                // Maps the 6° arc index onto a 1-based karana number. Index 0 gives 11, 57..59
                // give 8..10, and 1..56 cycle through 1..7 via (d-1)%7, so d = 8 gives 1 and d =
                // 14 gives 7. The same mapping is repeated for the following arc and for next
                // sunrise.
                if (d == 0) d = 10;
                else if (d > 56) d = (short)(d - 50);
                else d = (short)((d - 1) % 7);
                karanaAtSunrise = (short)(d + 1);

                // workShort1 is the karana of the arc after the current one, (d+1)%60, so d = 59
                // wraps to 0 and maps to 11.
                d = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0);
                d = (short)((d + 1) % 60);
                if (d == 0) d = 10;
                else if (d > 56) d = (short)(d - 50);
                else d = (short)((d - 1) % 7);
                workShort1 = (short)(d + 1);

                // d is reset to the current 6° arc index because the mapping above overwrote it;
                // the karana end searches below use d+1 and d+2.
                d = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0);
                short i;
                // Finds the instant nearest sunrise at which MonDeg equals SunDeg. delta is folded
                // into (-180, 180]; each pass moves jdt back by delta*29.5/360 days and resamples,
                // stopping after 10 passes or once |delta| < 0.0001. Example: a delta of 90 moves
                // back 7.375 days, while 300 folds to -60 and moves forward about 4.92 days.
                double delta = Astronomy.Modulo(MonDeg - SunDeg, 360);
                if (delta > 180.0) delta -= 360.0;
                jdt = sunRiseDays;
                for (i = 1; i <= 10; i++)
                {
                    jdt -= delta * 29.5 / 360.0;
                    SunDeg = astro.CalcDegreePanchang(1, jdt);
                    MonDeg = astro.CalcDegreePanchang(2, jdt);
                    delta = MonDeg - SunDeg;
                    if (delta > 180.0) delta -= 360.0;
                    else if (delta < -180.0) delta += 360.0;

                    if (Math.Abs(delta) < 0.0001) break;
                }

                // delta now holds the 30° sign index of SunDeg at that coincidence; lunarMonth is
                // derived from it below.
                delta = Math.Floor(SunDeg / 30.0);
                adhikFlag = 0;
                double cadd = SunDeg - delta * 30.0;
                // When SunDeg lies in the last 3° of its sign (cadd over 27), a second search
                // runs. It starts with delta2 = 360, so its first step moves back 29.5 days toward
                // the previous coincidence. adhikFlag becomes 1 only if SunDeg there has the same
                // sign index.
                if (cadd > 27.0)
                {
                    double delta2 = 360.0;
                    for (i = 1; i <= 10; i++)
                    {
                        jdt -= delta2 * 29.5 / 360.0;
                        SunDeg = astro.CalcDegreePanchang((byte)1, jdt);
                        MonDeg = astro.CalcDegreePanchang((byte)2, jdt);
                        delta2 = MonDeg - SunDeg;
                        if (delta2 > 180.0)
                            delta2 -= 360.0;
                        else if (delta2 < -180.0)
                            delta2 += 360.0;

                        if (Math.Abs(delta2) < 0.0001) break;
                    }
                    delta2 = Math.Floor(SunDeg / 30.0);
                    if (delta == delta2)
                        adhikFlag = 1;
                }
                // paksha is 0 for p 0..14 and 1 for 15..29. lunarMonth is (sign index + 1) % 12,
                // so sign index 11 gives 0. Both stay 0-based until the year tests below have used
                // them.
                paksha = (short)Math.Floor(p / 15.0);
                lunarMonth = (short)((delta + 1.0) % 12);

                double deta = (short)piday.Month;
                // vikramYear starts at Year + 57 and loses one when Month is below 6 but
                // lunarMonth is above 6. It also loses one when lunarMonth is 0 with paksha 1, and
                // adhikFlag 1 in that same case restores it. Example: Month 3 with lunarMonth 10
                // gives Year + 56.
                vikramYear = piday.Year + 57;
                if (deta < 6 && lunarMonth > 6) vikramYear--;
                if (lunarMonth == 0 && paksha == 1)
                    vikramYear--;

                if (lunarMonth == 0 && paksha == 1 && adhikFlag == 1)
                    vikramYear++;

                lunarMonth = (short)(lunarMonth + 1);
                paksha = (short)(paksha + 1);
                // shakaYear is always vikramYear - 135; pVal1 stores both years as absolute
                // values.
                shakaYear = vikramYear - 135;

                GlobalFunction.ActiveSet.OptSunRise = false;
                // The day-length slot is TimeNum of the SunSet value minus TimeNum of st.
                delta = astro.TimeNum(been) - astro.TimeNum(st);

                pVal1 = new short[11];
                pTithi = new double[12];
                pMoonRise = "";
                pMoonSet = "";
                pVal1[0] = (short)Math.Abs(vikramYear);
                pVal1[1] = (short)Math.Abs(shakaYear);
                pVal1[2] = (short)(lunarMonth - 1);
                pVal1[3] = (short)(paksha - 1);
                pVal1[4] = (short)(tithiAtSunrise);
                jdt = astro.Days(piday, tm);
                // Weekday from the sunrise day number shifted by dZone/360 days, minus 1, modulo
                // 7; the other methods use the same form.
                weekDay = (short)Astronomy.Modulo((sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1), 7.0);

                //******************************CHANDRA************************************

                tithiEnd = sunRiseDays;
                nakshatraEnd = sunRiseDays;
                yogaEnd = sunRiseDays;
                karanaEnd = sunRiseDays;
                moonSignEnd = sunRiseDays - 0.00001;
                // Tithi boundary target: arc (p+1)%30 times 12°, so p = 29 targets 0°.
                // CalculateTransit returns the crossing as a day number in deta, which decides
                // whether it falls before nextSunRiseDays; tithiEnd becomes its hour of day, which
                // CheckSunRiseEvent may push past 24. Each element below follows the same pattern.
                cadd = Astronomy.Modulo(p + 1, 30);
                deta = CalculateTransit(tithiEnd, cadd * 12, (byte)3, (byte)1);
                tithiEnd = CalcTime(ref deta);
                if (deta < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref tithiEnd);
                    pTithi[0] = tithiEnd;
                }
                else
                    pTithi[0] = 0.0;

                // Slots 1–3 carry st, the SunSet value and the TimeNum difference, and pVal1[5]
                // the weekday; they sit between the searches but do not depend on them.
                pTithi[1] = st;
                pTithi[2] = been;
                pVal1[5] = weekDay;
                pTithi[3] = delta;
                // Nakshatra boundary: the next of 27 arcs of 40/3° of MonDeg, searched with mode
                // 2; q = 26 wraps to a 0° target.
                cadd = Astronomy.Modulo(q + 1, 27);
                deta = CalculateTransit(nakshatraEnd, cadd * 40d / 3d, (byte)2, (byte)1);
                nakshatraEnd = CalcTime(ref deta);
                // MoonRiseSet writes pMoonRise and pMoonSet for piday at the ActiveSet latitude
                // and longitude.
                astro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref pMoonRise, ref pMoonSet);
                pVal1[6] = (short)(nakshatraAtSunrise - 1);
                if (deta < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref nakshatraEnd);
                    pTithi[4] = nakshatraEnd;
                }
                else
                    pTithi[4] = 0.0;

                // Yoga boundary: the arc after r on the sum of the angles, searched with mode 4.
                cadd = Astronomy.Modulo(r + 1, 27.0);
                deta = CalculateTransit(yogaEnd, cadd * 40.0 / 3.0, (byte)4, (byte)1);
                yogaEnd = CalcTime(ref deta);
                pVal1[7] = (short)(yogaAtSunrise - 1);
                if (deta < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref yogaEnd);
                    pTithi[5] = yogaEnd;
                }
                else
                    pTithi[5] = 0.0;

                // Karana boundary: the 6° arc after d, searched with mode 3 as for the tithi.
                cadd = Astronomy.Modulo(d + 1.0, 60.0);
                deta = CalculateTransit(karanaEnd, cadd * 6.0, (byte)3, (byte)1);
                karanaEnd = CalcTime(ref deta);
                pVal1[8] = (short)(karanaAtSunrise - 1);
                if (deta < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref karanaEnd);
                    pTithi[6] = karanaEnd;
                }
                else
                    pTithi[6] = 0.0;

                cadd = Astronomy.Modulo(d + 2.0, 60.0);
                // The following karana boundary (d+2) is searched from deta, the crossing just
                // found for the karana end, so the two ends come out in order.
                deta = CalculateTransit(deta, cadd * 6.0, (byte)3, (byte)1);
                workEnd = CalcTime(ref deta);
                pVal1[9] = (short)(workShort1 - 1);
                if (deta < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref workEnd);
                    pTithi[7] = workEnd;
                }
                else
                    pTithi[7] = 0.0;

                // moonSign is 1-based, so moonSign % 12 is the next sign 0-based and the target is
                // that sign's start; moonSign 12 targets 0°. If the crossing comes before next
                // sunrise, pVal1[10] holds the next sign, otherwise the current one, both 0-based:
                // moonSign 3 gives 3 or 2.
                cadd = Astronomy.Modulo(moonSign, 12.0);
                deta = CalculateTransit(moonSignEnd, cadd * 30f, (byte)2, (byte)1);
                moonSignEnd = CalcTime(ref deta);
                if (deta < nextSunRiseDays)
                    pVal1[10] = (short)(moonSign % 12);
                else
                    pVal1[10] = (short)(moonSign - 1);

                if (deta < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref moonSignEnd);
                    pTithi[8] = moonSignEnd;
                }
                else
                    pTithi[8] = 0.0;

                // Recomputes the karana at next sunrise into workShort1 with the same mapping,
                // replacing the following-arc value already stored in pVal1[9].
                SunDeg = astro.CalcDegreePanchang(1, nextSunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, nextSunRiseDays);
                d = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0);

                if (d == 0) d = 10;
                else if (d > 56) d = (short)(d - 50);
                else d = (short)((d - 1) % 7);
                workShort1 = (short)(d + 1);
                // Slots 9 and 10 keep end hours only around karana number 7. Slot 9 gets karanaEnd
                // when the karana is 7 at sunrise, and slot 10 gets workEnd when it is 7 at next
                // sunrise. Both are kept when the 1..7 cycle passed 7 in between: 6 at sunrise and
                // 1 at next sunrise qualify. Any other case gives 0.0 in both.
                if (karanaAtSunrise == 7)
                {
                    pTithi[9] = karanaEnd;
                    pTithi[10] = 0.0;
                }
                else if (workShort1 == 7)
                {
                    pTithi[9] = 0.0;
                    pTithi[10] = workEnd;
                }
                else if ((karanaAtSunrise < 7) && (workShort1 > 7 || workShort1 < karanaAtSunrise))
                {
                    pTithi[9] = karanaEnd;
                    pTithi[10] = workEnd;
                }
                else
                {
                    pTithi[9] = 0.0;
                    pTithi[10] = 0.0;
                }

                //****************************************MAASA*****************************
                r = (short)(Math.Floor(MonDeg / 30.0) + 1.0);
                if (moonSign == 10 && r == 11 || moonSign == 12 && r == 1) pTithi[11] = moonSignEnd; else pTithi[11] = 0.0;
            }
            catch (Exception ex)
            {

            }
        }//CallPanchang1

        /// <summary>
        /// Lists ten consecutive days from piday. For each day, pDayArr holds the day of month and
        /// a weekday, Modulo(jd + dZone/360 - 1, 7), and pRiseSet holds the SunRise and SunSet
        /// values for that day's noon sample. Both arrays are allocated before the try, so rows
        /// after an exception stay zero.
        /// </summary>
        public void CallSunRise(DtType piday, byte PlnNo, out short[][] pDayArr, out double[][] pRiseSet)
        {
            Astronomy astro = new Astronomy();

            short cnt;
            TmType tim;
            tim = new TmType();
            pDayArr = new short[10][];
            pRiseSet = new double[10][];
            for (cnt = 0; cnt < 10; cnt++)
            {
                pDayArr[cnt] = new short[2];
                pRiseSet[cnt] = new double[2];
            }

            try
            {
                double jd = 0.0;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                tim.Hour = 12;
                tim.Minute = 0;
                tim.Second = 0;
                for (cnt = 0; cnt < 10; cnt++)
                {
                    jd = astro.Days(piday, tim);
                    pDayArr[cnt][0] = (short)piday.Day;
                    pDayArr[cnt][1] = (short)Astronomy.Modulo(jd + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                    pRiseSet[cnt][0] = astro.SunRise(jd);
                    pRiseSet[cnt][1] = astro.SunSet(jd);
                    // DatePlus reassigns the parameter piday to the next date, which drives the
                    // next noon sample.
                    piday = astro.DatePlus(piday, (byte)1);
                }
            }
            catch (Exception ex)
            {

            }
        }//CallSunRise

        /// <summary>
        /// Same ten-day loop as CallSunRise, except that pRiseSet receives the two strings
        /// MoonRiseSet writes for each date at the ActiveSet latitude and longitude.
        /// </summary>
        public void CallMoonRise(DtType piday, byte PlnNo, out short[][] pDayArr, out string[][] pRiseSet)
        {
            Astronomy astro = new Astronomy();

            short cnt;
            string rize1 = string.Empty;
            string rize2 = string.Empty;

            TmType tim;
            tim = new TmType();
            pDayArr = new short[10][];
            pRiseSet = new string[10][];
            for (cnt = 0; cnt < 10; cnt++)
            {
                pDayArr[cnt] = new short[2];
                pRiseSet[cnt] = new string[2];
            }

            try
            {
                double jd = 0.0;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                tim.Hour = 12;
                tim.Minute = 0;
                tim.Second = 0;
                for (cnt = 0; cnt < 10; cnt++)
                {
                    jd = astro.Days(piday, tim);
                    pDayArr[cnt][0] = (short)piday.Day;
                    pDayArr[cnt][1] = (short)Astronomy.Modulo(jd + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                    astro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref rize1, ref rize2);
                    pRiseSet[cnt][0] = rize1;
                    pRiseSet[cnt][1] = rize2;
                    piday = astro.DatePlus(piday, (byte)1);
                }
            }
            catch (Exception ex)
            {

            }
        }//CallMoonRise

        /// <summary>
        /// Lists ten tithi rows starting at piday's sunrise. Each row holds day of month, weekday,
        /// lunarMonth and paksha (0-based) and the tithi number 1..15. pEnding holds the end hour,
        /// or 0.0 when none falls before next sunrise. If a second end falls before the same
        /// sunrise, the next row repeats the date, so one date may take two rows; TrDaysToAdd
        /// counts the dates advanced.
        /// </summary>
        public void CallPanchTithi(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();

            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            double sunDeg;
            short d1, d6;
            float ar30 = 0;
            short by13 = 0;
            short ar12 = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];
            ushort Cnt1;
            ushort Cnt2 = 0;
            for (Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[5];

            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                // The first sample uses PanchtxtTime rather than a fixed noon, and weekDay is
                // taken from it before it is replaced by the sunrise.
                sunRiseDays = astro.Days(piday, PanchtxtTime);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                sunRiseDays = astro.SunRise(sunRiseDays);

                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, sunRiseDays);
                // d1 is the 12° arc index of the difference at sunrise. The coincidence and sign
                // searches below repeat CallPanchang1's to get lunarMonth, paksha, adhikFlag and
                // the years.
                d1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 12.0));
                degMoon = Astronomy.Modulo(MonDeg - SunDeg, 360);
                if (degMoon > 180.0) degMoon -= 360.0;
                sunDeg = sunRiseDays;
                for (Cnt2 = 1; Cnt2 <= 10; Cnt2++)
                {
                    sunDeg -= degMoon * 29.5 / 360.0;
                    SunDeg = astro.CalcDegreePanchang(1, sunDeg);
                    MonDeg = astro.CalcDegreePanchang(2, sunDeg);
                    degMoon = MonDeg - SunDeg;
                    if (degMoon > 180.0) degMoon -= 360.0;
                    else if (degMoon < -180.0) degMoon += 360.0;

                    if (Math.Abs(degMoon) < 0.0001) break;
                }

                degMoon = Math.Floor(SunDeg / 30.0);
                adhikFlag = 0;
                double cadd = SunDeg - degMoon * 30.0;

                if (cadd > 27.0)
                {
                    degSun = 360.0;
                    for (Cnt2 = 1; Cnt2 <= 10; Cnt2++)
                    {
                        sunDeg -= degSun * 29.5 / 360.0;
                        SunDeg = astro.CalcDegreePanchang(1, sunDeg);
                        MonDeg = astro.CalcDegreePanchang(2, sunDeg);
                        degSun = MonDeg - SunDeg;
                        if (degSun > 180.0) degSun -= 360.0;
                        else if (degSun < -180.0) degSun += 360.0;

                        if (Math.Abs(degSun) < 0.0001) break;
                    }
                    degSun = Math.Floor(SunDeg / 30.0);
                    if (degMoon == degSun) adhikFlag = 1;
                }
                paksha = (short)(Math.Floor(d1 / 15.0));
                lunarMonth = (short)((degMoon + 1) % 12.0);

                d6 = (short)piday.Month;
                vikramYear = piday.Year + 57;
                if (d6 < 6 && lunarMonth > 6) vikramYear -= 1;
                if (lunarMonth == 0 && paksha == 1) vikramYear -= 1;
                if (lunarMonth == 0 && paksha == 1 && adhikFlag == 1) vikramYear += 1;

                lunarMonth = (short)(lunarMonth + 1);
                paksha = (short)(paksha + 1);
                shakaYear = vikramYear - 135;

                // ar30 and by13 are the arc size and transit mode reused in the loop. ar12 carries
                // the arc index whose tithi number the next row shows, and degMoon the index of
                // the boundary being sought. Example: d1 = 17 shows tithi 17%15+1 = 3 first and
                // targets 18*12 = 216°.
                ar30 = 12;
                by13 = 3;
                ar12 = d1;
                degMoon = Astronomy.Modulo(d1 + 1, 30);
                degSun = CalculateTransit(sunRiseDays, degMoon * 12.0, (byte)3, (byte)1);
                dEnd = CalcTime(ref degSun);
                Cnt1 = 0;
                for (Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    // nextSunRiseDays is refreshed only when the row starts a new date; a second
                    // row for the same date keeps the same bound.
                    if (Cnt1 == 0) nextSunRiseDays = astro.SunRise(sunRiseDays + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)weekDay;

                    // lunarMonth advances, with 12 wrapping to 1, on a later row whose sought
                    // index is 16. paksha is 2 when that index is above 15 or equal to 0, else 1.
                    if (Cnt2 > 0 && degMoon == 16) lunarMonth = (short)(lunarMonth % 12 + 1);
                    pDayArr[Cnt2][2] = (short)(lunarMonth - 1);

                    if (degMoon > 15 || degMoon == 0) paksha = 2; else paksha = 1;
                    pDayArr[Cnt2][3] = (short)(paksha - 1);

                    // Turns the arc index into 1..15: index 16 shows as 2.
                    ar12 = (short)((ar12 % 15) + 1);
                    pDayArr[Cnt2][4] = ar12;

                    // When the tithi ends before next sunrise, the search restarts from the
                    // crossing and ar12 takes the index just reached, so the next row shows the
                    // following tithi. Cnt1 = 1 keeps the same date when that next end also falls
                    // before the bound.
                    if (degSun < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        sunRiseDays = degSun;
                        ar12 = (short)degMoon;
                        degMoon = Astronomy.Modulo(degMoon + 1, 30);
                        degSun = CalculateTransit(sunRiseDays, degMoon * ar30, by13, (byte)1);
                        dEnd = CalcTime(ref degSun);

                        if (degSun < nextSunRiseDays) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                        // With no end on this date, ar12 is decremented so the +1 on the next row
                        // shows the same tithi number again; 1 stays 1 since 0 % 15 + 1 = 1.
                        ar12--;
                    }
                    // Moving to the next date: advance piday, count it in TrDaysToAdd, step
                    // weekDay modulo 7, and start from nextSunRiseDays.
                    if (Cnt1 == 0)
                    {
                        piday = astro.DatePlus(piday, 1);
                        TrDaysToAdd += 1;
                        weekDay = (short)((weekDay + 1) % 7);
                        sunRiseDays = nextSunRiseDays;
                    }
                }
            }

            catch (Exception ex)
            {

            }
        }//CallPanchTithi

        /// <summary>
        /// The body runs once, since the loop always breaks. Let f be the day fraction of
        /// nextSunRiseDays + dZone/360. When f is below 0.5 and hour d is below f*24, d gets 24
        /// added, so an end after midnight but before next sunrise reads past 24. Example: f = 0.25
        /// (6 h) and d = 3.0 give 27.0.
        /// </summary>
        private void CheckSunRiseEvent(ref double d)
        {
            do
            {
                if (d < (nextSunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - Math.Floor(nextSunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0)) * 24.0
                    && nextSunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - Math.Floor(nextSunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0) < 0.5)
                    d = d + 24;
                break;
            } while (true);
        }//CheckSunRiseEvent

        /// <summary>
        /// Returns the hour of day of day number d shifted by dZone/360 days: the fractional part
        /// times 24, in [0, 24). d is left unchanged. Example: a day fraction of .75 with dZone 45
        /// gives frac(.875) × 24 = 21.0.
        /// </summary>
        private double CalcTime(ref double d)
        {
            double Cnt1 = (d + GlobalFunction.ActiveSet.dZone / 360.0 - Math.Floor(d + GlobalFunction.ActiveSet.dZone / 360.0)) * 24.0;
            return Cnt1;
        }//CalcTime

        /// <summary>
        /// Lists ten rows for the 27 arcs of 40/3° of MonDeg, with the same row, date-advance and
        /// end-hour rules as CallPanchTithi. Each row holds day, weekday, the arc number 1..27 and
        /// that number minus 1. The local paksha hides the paksha field, which this method leaves
        /// alone.
        /// </summary>
        public void CallPanchNakshatra(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();

            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            short d1;
            float arv = 0;
            short arr1 = 0;
            short paksha = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                sunRiseDays = astro.Days(piday, TimeOfBirth);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                sunRiseDays = astro.SunRise(sunRiseDays);

                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, sunRiseDays);

                d1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3.0 / 40.0));

                arv = 40.0f / 3.0f;
                arr1 = 2;

                degMoon = Astronomy.Modulo(d1 + 1, 27);

                degSun = CalculateTransit(sunRiseDays, degMoon * 40.0 / 3.0, (byte)2, (byte)1);
                dEnd = CalcTime(ref degSun);
                // paksha is the 1-based number of the current arc, d1 + 1, and the wrapped value 0
                // (d1 = 26) is shown as 27.
                paksha = (short)degMoon;
                if (paksha == 0) paksha = 27;

                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) nextSunRiseDays = astro.SunRise(sunRiseDays + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)weekDay;
                    pDayArr[Cnt2][2] = paksha;
                    pDayArr[Cnt2][3] = (short)(paksha - 1);

                    if (degSun < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        // After an end, the next search starts at the crossing and paksha moves to
                        // the arc just entered.
                        sunRiseDays = degSun;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 27);
                        paksha = (short)degMoon;
                        if (paksha == 0) paksha = 27;

                        degSun = CalculateTransit(sunRiseDays, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < nextSunRiseDays) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }

                    if (Cnt1 == 0)
                    {
                        piday = astro.DatePlus(piday, (byte)1);
                        TrDaysToAdd += 1;
                        weekDay = (short)((weekDay + 1) % 7);
                        sunRiseDays = nextSunRiseDays;
                    }
                }//Cnt2
            }//Try

            catch (Exception ex)
            {

            }
        }//CallPanchNakshatra

        /// <summary>
        /// Same scheme as CallPanchNakshatra, but on the sum of SunDeg and MonDeg with mode 4 for
        /// the searches.
        /// </summary>
        public void CallPanchYoga(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();
            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            short d1;
            float arv = 0;
            short arr1 = 0;
            short paksha = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                sunRiseDays = astro.Days(piday, TimeOfBirth);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                sunRiseDays = astro.SunRise(sunRiseDays);

                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, sunRiseDays);

                d1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360) * 3.0 / 40.0));

                arv = 40.0f / 3.0f;
                arr1 = 4;

                degMoon = Astronomy.Modulo(d1 + 1, 27);

                degSun = CalculateTransit(sunRiseDays, degMoon * 40.0 / 3.0, (byte)4, (byte)1);
                dEnd = CalcTime(ref degSun);
                paksha = (short)degMoon;
                if (paksha == 0) paksha = 27;

                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) nextSunRiseDays = astro.SunRise(sunRiseDays + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)weekDay;
                    pDayArr[Cnt2][2] = paksha;
                    pDayArr[Cnt2][3] = (short)(paksha - 1);

                    if (degSun < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        sunRiseDays = degSun;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 27);
                        paksha = (short)degMoon;
                        if (paksha == 0) paksha = 27;

                        degSun = CalculateTransit(sunRiseDays, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < nextSunRiseDays) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }

                    if (Cnt1 == 0)
                    {
                        piday = astro.DatePlus(piday, (byte)1);
                        TrDaysToAdd += 1;
                        weekDay = (short)((weekDay + 1) % 7);
                        sunRiseDays = nextSunRiseDays;
                    }
                }//Cnt2
            }//Try
            catch (Exception ex)
            {

            }
        }//CallPanchYoga

        /// <summary>
        /// Lists ten rows for the 60 arcs of 6° of the difference, with the CallPanchTithi date
        /// rules. Each row holds day, weekday, the arc number (0 shown as 60) and a 0-based karana.
        /// The karana uses CallPanchang1's mapping: 60 gives 10, 57..59 give 7..9, and the rest
        /// give (n-1)%7.
        /// </summary>
        public void CallPanchKaran(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();
            short d;
            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            float arv = 0;
            short arr1 = 0;
            short paksha = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                sunRiseDays = astro.Days(piday, TimeOfBirth);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                sunRiseDays = astro.SunRise(sunRiseDays);

                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, sunRiseDays);

                d = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0));

                arr1 = 3;
                arv = 6;

                degMoon = Astronomy.Modulo(d + 1, 60);

                degSun = CalculateTransit(sunRiseDays, degMoon * 6f, arr1, (byte)1);
                dEnd = CalcTime(ref degSun);
                paksha = d;
                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) nextSunRiseDays = astro.SunRise(sunRiseDays + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)weekDay;

                    // Example: arc 8 gives row values 8 and 0, and arc 57 gives 57 and 7.
                    if (paksha == 0) paksha = 60;
                    pDayArr[Cnt2][2] = paksha;
                    if (paksha == 60)
                        paksha = 10;
                    else if (paksha > 56)
                        paksha = (short)(paksha - 50);
                    else
                        paksha = (short)((paksha - 1) % 7);

                    pDayArr[Cnt2][3] = paksha;

                    if (degSun < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        sunRiseDays = degSun;

                        // After an end, paksha takes the index just reached, degMoon before it
                        // advances, so the next row shows the arc just entered.
                        paksha = (short)degMoon;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 60);

                        degSun = CalculateTransit(sunRiseDays, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < nextSunRiseDays) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }

                    if (Cnt1 == 0)
                    {
                        piday = astro.DatePlus(piday, (byte)1);
                        TrDaysToAdd += 1;
                        weekDay = (short)((weekDay + 1) % 7);
                        sunRiseDays = nextSunRiseDays;
                    }
                }//Cnt2
            }//Try

            catch (Exception ex)
            {

            }
        }//Panchkaran

        /// <summary>
        /// Lists ten rows for the 12 signs of MonDeg with the CallPanchTithi date rules; each row
        /// holds day, weekday and a sign as 1-based and 0-based. Here moonSign holds the 0-based
        /// floor(MonDeg/30), whereas CallPanchang1 stores the 1-based sign in the same field.
        /// </summary>
        public void CallPanchRasi(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();
            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            float arv = 0;
            short arr1 = 0;
            short paksha = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                sunRiseDays = astro.Days(piday, TimeOfBirth);
                sunRiseDays = astro.SunRise(sunRiseDays);
                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);
                MonDeg = astro.CalcDegreePanchang(2, sunRiseDays);
                moonSign = (short)Math.Floor(MonDeg / 30.0);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);

                arr1 = 2;
                arv = 30;
                paksha = (short)moonSign;
                degMoon = Astronomy.Modulo(moonSign + 1, 12d);

                degSun = CalculateTransit(sunRiseDays, degMoon * 30d, arr1, (byte)1);
                dEnd = CalcTime(ref degSun);

                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) nextSunRiseDays = astro.SunRise(sunRiseDays + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = weekDay;

                    // On a row with an end before next sunrise, the sign shown is the one being
                    // entered: moonSign 4 with an end that day shows 6 and 5.
                    if (degSun < nextSunRiseDays) paksha = (short)((paksha + 1) % 12);
                    pDayArr[Cnt2][2] = (short)(paksha + 1);
                    pDayArr[Cnt2][3] = paksha;

                    if (degSun < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        sunRiseDays = degSun;

                        // paksha takes the index just reached, so a further end on the next row
                        // shows the sign after it.
                        paksha = (short)degMoon;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 12);

                        degSun = CalculateTransit(sunRiseDays, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < nextSunRiseDays) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }
                    if (Cnt1 == 0)
                    {
                        piday = astro.DatePlus(piday, (byte)1);
                        TrDaysToAdd += 1;
                        weekDay = (short)((weekDay + 1) % 7);
                        sunRiseDays = nextSunRiseDays;
                    }
                }
            } //Try
            catch (Exception ex)
            {

            }
        }//CallPanchRasi

        /// <summary>
        /// Lists the next ten boundaries crossed by SunDeg: OptNo 1 uses 12 arcs of 30° and any
        /// other value uses 27 arcs of 40/3°. Each search starts from the previous crossing and
        /// uses mode 1. Each entry holds the arc number 1-based and 0-based, the date string in
        /// pEntryDate and an hour in pEnding.
        /// </summary>
        public void CallSunRasi(DtType piday, byte OptNo, out short[][] pDayArr, out double[] pEnding, out string[] pEntryDate)
        {
            Astronomy astro = new Astronomy();
            double hnum = 0.0;
            pEnding = new double[10];
            pEntryDate = new string[10];
            pDayArr = new short[10][];
            double dEnd = 0.0;
            float ar30 = 0;
            short rasi = 0;
            short divisions = 0;

            ushort Cnt2 = 0;
            for (Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[2];
            try
            {
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                hnum = astro.Days(piday, TimeOfBirth);
                sunRiseDays = astro.SunRise(hnum);
                SunDeg = astro.CalcDegreePanchang(1, sunRiseDays);

                if (OptNo == 1)
                {
                    rasi = (short)Math.Floor(SunDeg / 30.0);
                    ar30 = 30.0f;
                    divisions = 12;
                }
                else
                {
                    rasi = (short)Math.Floor(SunDeg * 3.0 / 40.0);
                    ar30 = 40.0f / 3.0f;
                    divisions = 27;
                }
                for (Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    rasi = (short)(Astronomy.Modulo(rasi + 1.0, divisions));
                    hnum = CalculateTransit(hnum, (double)rasi * ar30, (byte)1, (byte)1);

                    sunRiseDays = astro.SunRise(hnum);
                    // dEnd is TimeNum of the SunRise value plus the hours from that sunrise to the
                    // crossing, and its whole days are taken off hnum for the date. Example: a
                    // TimeNum of 6.0 and a crossing 0.9 day later give 27.6 and the date one day
                    // before hnum.
                    dEnd = astro.TimeNum(sunRiseDays) + (hnum - sunRiseDays) * 24;
                    piday.NumToDateType(hnum - Math.Floor((double)dEnd / 24));
                    pDayArr[Cnt2][0] = (short)(rasi + 1.0);
                    pDayArr[Cnt2][1] = rasi;
                    pEntryDate[Cnt2] = piday.DateToStr();
                    pEnding[Cnt2] = dEnd;
                }//Cnt2
            }//Try
            catch (Exception ex)
            {

            }
        }//CallSunRasi

    }//Class
}//Namespace
