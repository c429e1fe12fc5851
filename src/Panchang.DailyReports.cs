/*
 * Builds the month-long calendar tables for the daily reports, and converts between lunar dates,
 * sign entries and day numbers. Each report starts at the given date and walks day by day to the
 * end of that month. It fills Hashtables keyed by a row number that starts at 0, and each of them
 * calls Astronomy for sunrise, sunset, planet longitudes and transit times. ChaitradiToGregorian
 * and CalculateAscTime refine an estimate in small loops until an angle difference reaches zero.
 * All methods write shared fields of the partial class (SunDeg, MonDeg, AscDeg, weekDay and
 * others) and settings on GlobalFunction. Three reports save OptCalculationMode, set it to true
 * and then put it back.
 */
using System;
using System.Collections;

namespace DallaRa
{
    #region Class Panchang

    public partial class Panchang
    {
        #region Panchand Function

        /// <summary>
        /// Turns a lunar date into a day number in three passes. The first finds when the sun
        /// enters the month's sign, the second optionally checks the following sign entry, and the
        /// third moves from the first result to the moment the moon-sun angle matches the tithi.
        /// Any exception is swallowed and the day number reached so far is returned, so callers get
        /// an estimate rather than an error.
        /// </summary>
        public double ChaitradiToGregorian(ushort Samvat, ushort Mah, ushort Adhik, ushort Paksh, ushort Tithi)
        {
            double Tdeg;
            Astronomy myAstronomy = new Astronomy();

            double dayNum = 0;
            try
            {
                // The arguments arrive counted from 0, and from here on month, paksha and tithi
                // are counted from 1.
                Mah = (ushort)(Mah + 1);
                Paksh = (ushort)(Paksh + 1);
                Tithi = (ushort)(Tithi + 1);
                // Rough first guess for the day number. For example, Samvat 2057 with month
                // argument 3 (Mah 4) gives a sign offset of 2 and 104 + 61 = 165.
                dayNum = (Samvat - 2057) * 365.2564 + 104 + 30.5 * Astronomy.Modulo(Mah - 2, 12);
                #region First Paksha Then Month
                // The first paksha of month 1 is moved one year earlier, which keeps the guess in
                // the intended year.
                if ((Mah == 1 && Paksh == 1))
                {
                    dayNum = dayNum - 365.256;
                }
                // Sun longitude to aim for: whole signs of 30 degrees counted from the month
                // offset, so offset 2 targets 60 degrees.
                double targetDeg = Astronomy.Modulo(Mah - 2, 12) * 30;
                SunDeg = myAstronomy.CalcDegreePanchang(1, dayNum);
                Tdeg = SunDeg - targetDeg;

                short iteration;
                // At most 10 steps; each step moves the date by the remaining angle at the sun's
                // mean rate of 360 degrees per 365.2564 days.
                for (iteration = 1; iteration <= 10; iteration++)
                {
                    dayNum = dayNum - Tdeg * 365.2564 / 360;
                    SunDeg = myAstronomy.CalcDegreePanchang(1, dayNum);
                    Tdeg = SunDeg - targetDeg;
                    // Wrapping into ±180 degrees stops a small error across 0/360 from being read
                    // as almost a full circle, which would throw the date nearly a year away.
                    if (Tdeg > 180)
                        Tdeg = Tdeg - 360;
                    else if (Tdeg < -180)
                        Tdeg = Tdeg + 360;
                    // Setting iteration to 99 ends the for loop once the sun is within 0.0001
                    // degree of the target.
                    if (Math.Abs(Tdeg) < 0.0001)
                    {
                        iteration = 99;
                    }
                }

                MonDeg = myAstronomy.CalcDegreePanchang(2, dayNum);
                // Sun-minus-moon angle at the sign entry, wrapped into 0..360. It is both the
                // trigger for the Adhik check and the seed for the tithi search.
                double elongation = Astronomy.Modulo(SunDeg - MonDeg, 360);
                // Kept so the tithi search always starts from the first sign entry, whatever the
                // Adhik search does to dayNum.
                double startDay = dayNum;

                // Adhik : check for an Adhik month
                if (Adhik == 0 && elongation < 30)
                {
                    // Aims for the next sign. Tdeg = -30 makes the first step go forward about
                    // 30.44 days (30 × 365.2564 / 360).
                    targetDeg = Astronomy.Modulo(targetDeg + 30, 360);
                    Tdeg = -30;
                    for (iteration = 1; iteration <= 10; iteration++)
                    {
                        dayNum = dayNum - Tdeg * 365.2564 / 360;
                        SunDeg = myAstronomy.CalcDegreePanchang(1, dayNum);
                        Tdeg = SunDeg - targetDeg;
                        if (Tdeg > 180)
                            Tdeg = Tdeg - 360;
                        else if (Tdeg < -180)
                            Tdeg = Tdeg + 360;
                        if (Math.Abs(Tdeg) < 0.0001)
                        {
                            iteration = 99;
                        }
                    }

                    MonDeg = myAstronomy.CalcDegreePanchang(2, dayNum);
                    // Moon-minus-sun angle at that next sign entry, which decides the flag below.
                    Tdeg = Astronomy.Modulo(MonDeg - SunDeg, 360);
                    if (Tdeg < 60)
                        Adhik = 1;
                }

                // Wanted angle for the tithi. Tithi 5 in paksha 2 (both counted from 1) gives 4 ×
                // 12 − 180 = −132.
                targetDeg = (Tithi - 1) * 12 - (Paksh - 1) * 180;
                // The first correction scales the elongation by 1.083 and then subtracts the
                // wanted angle, which gives the search its first step size.
                Tdeg = -elongation * 1.083 - targetDeg;
                // Adhik value 2 lowers the first correction by 360, so the search starts 29.53
                // days later, one mean lunar month on.
                if (Adhik == 2)
                    Tdeg = Tdeg - 360;
                dayNum = startDay;
                iteration = 1;
                for (; iteration <= 10; iteration++)
                {
                    // Steps at the mean lunar rate of 360 degrees per 29.53 days. Like the loops
                    // above, it stops after 10 steps or once within 0.0001 degree.
                    dayNum = dayNum - Tdeg * 29.53 / 360;
                    SunDeg = myAstronomy.CalcDegreePanchang(1, dayNum);
                    MonDeg = myAstronomy.CalcDegreePanchang(2, dayNum);
                    Tdeg = -Astronomy.Modulo(SunDeg - MonDeg, 360) - targetDeg;
                    if (Tdeg > 180)
                        Tdeg = Tdeg - 360;
                    else if (Tdeg < -180)
                        Tdeg = Tdeg + 360;
                    if (Math.Abs(Tdeg) < 0.0001)
                    {
                        iteration = 99;
                    }
                }
                // Set only when all three searches finish without an exception.
                transitResetFlag = 1;
                #endregion
            }
            catch (Exception e)
            {
            }
            return dayNum;
        }

        /// <summary>
        /// Searches forward or backward from MyDateTime for the moment the ascendant reaches
        /// EndDegree, and returns that time. AscDeg and GlobalFunction.ActiveSet.Dayan are left at
        /// the last values computed, and any exception returns the time reached so far.
        /// </summary>
        public double CalculateAscTime(double MyDateTime, double EndDegree, short Dir)
        {
            Astronomy myAstronomy = new Astronomy();
            short count = 0;
            try
            {
                // Turns a degree difference into a step in MyDateTime. For example, 90 degrees
                // gives a step of about 0.249.
                const double eps = 2.770083102493075E-03;

                // With a chosen ayanamsa, the ascendant gets Lahiri plus nutation added back and
                // the selected value taken off. That value is computed from ActiveSet.DayNum, not
                // MyDateTime, so it stays the same on every step.
                if ((GlobalFunction.OptAyanamsaIndex > 0))
                {
                    GlobalFunction.ActiveSet.Dayan = myAstronomy.SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum,
                                                                    GlobalFunction.OptAyanamsaIndex);
                    AscDeg = myAstronomy.CalcAscendant(MyDateTime) + myAstronomy.LahiriAyanamsa(MyDateTime) + myAstronomy.Nutation(MyDateTime) -
                             GlobalFunction.ActiveSet.Dayan;
                }
                else
                {
                    GlobalFunction.ActiveSet.Dayan = myAstronomy.LahiriAyanamsa(MyDateTime) + myAstronomy.Nutation(MyDateTime);
                    AscDeg = myAstronomy.CalcAscendant(MyDateTime);
                }

                // Up to 19 steps. The first step covers the full distance in the direction asked
                // for, and the later steps are corrections.
                for (short iteration = 1; iteration < 20; iteration++)
                {
                    count = (short)(count + 1);
                    double step;
                    if (count >= 2)
                    {
                        // Later steps use the shortest signed distance, so they can move back past
                        // an overshoot. For example, AscDeg 5 with EndDegree 355 gives −10, not
                        // 350.
                        double diff = EndDegree - AscDeg;
                        if (diff > 180)
                            diff = diff - 360;
                        else if (diff < -180)
                            diff = 360 + diff;
                        step = diff*eps;
                    }
                    else
                    {
                        // When Dir is 1, the first step goes forward through the full modular
                        // distance; any other Dir goes backward. For example, AscDeg 350 and
                        // EndDegree 10 give +20 × eps forward, or −340 × eps backward.
                        step = Dir == 1 ? Astronomy.Modulo(EndDegree - AscDeg, 360)*eps : Astronomy.Modulo(AscDeg - EndDegree, 360)*eps*-1;
                        // A nonzero Tr360 replaces the first step with Tr360 degrees signed by
                        // Dir, so a Dir of 0 gives a zero step and the loop ends at once.
                        if (GlobalFunction.ActiveSet.Tr360 != 0)
                            step = GlobalFunction.ActiveSet.Tr360*eps*Dir;
                    }
                    // Stops before moving once the step is 0.000001 or smaller. MyDateTime
                    // therefore keeps the value whose ascendant was last computed.
                    if (!(Math.Abs(step) > 0.000001)) break;
                    MyDateTime = MyDateTime + step;
                    if ((GlobalFunction.OptAyanamsaIndex > 0))
                    {
                        GlobalFunction.ActiveSet.Dayan = myAstronomy.SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum,
                                                                        GlobalFunction.OptAyanamsaIndex);
                        AscDeg = myAstronomy.CalcAscendant(MyDateTime) + myAstronomy.LahiriAyanamsa(MyDateTime) + myAstronomy.Nutation(MyDateTime) -
                                 GlobalFunction.ActiveSet.Dayan;
                    }
                    else
                    {
                        GlobalFunction.ActiveSet.Dayan = myAstronomy.LahiriAyanamsa(MyDateTime) + myAstronomy.Nutation(MyDateTime);
                        AscDeg = myAstronomy.CalcAscendant(MyDateTime);
                    }
                }
            }
            catch (Exception e)
            {
            }
            return MyDateTime;
        }

        /// <summary>
        /// For each day from piday to the end of its month, stores the date string, moon rise and
        /// set, and sun rise and set under row keys 0, 1, 2 and so on. If an exception occurs, the
        /// tables keep the rows added before it.
        /// </summary>
        public void CallMoonReport(DtType piday, out Hashtable pDayArr, out Hashtable pSunRise, out Hashtable pMoonRise,
                                   out Hashtable pSunSet, out Hashtable pMoonSet)
        {

            Astronomy myAstronomy = new Astronomy();
            string moonRise = string.Empty;
            string moonSet = string.Empty;
            var tob = default(TmType);
            pDayArr = new Hashtable();
            pSunRise = new Hashtable();
            pSunSet = new Hashtable();
            pMoonRise = new Hashtable();
            pMoonSet = new Hashtable();


            try
            {
                myAstronomy.filopt_new(piday.Year);
                int monthDays = myAstronomy.monthDays[piday.Month];
                // Counts the rows from piday to the last day of the month, both included. Day 10
                // of a 31-day month gives 22 rows.
                int loopStop = monthDays - piday.Day + 1;
                double dayNum = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                // Each day's day number is taken at 12:00.
                tob.Hour = 12;
                tob.Minute = 0;
                tob.Second = 0;
                var i = default(int);
                for (i = 0; i < loopStop; i++)
                {
                    dayNum = myAstronomy.Days(piday, tob);
                    pDayArr.Add(i, piday.DateToStr());
                    // Moon rise and set come back as strings through the ref arguments, and sun
                    // rise and set are computed from the noon day number.
                    myAstronomy.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref moonRise, ref moonSet);
                    pMoonRise.Add(i, moonRise);
                    pSunRise.Add(i, myAstronomy.SunRise(dayNum));
                    pMoonSet.Add(i, moonSet);
                    pSunSet.Add(i, myAstronomy.SunSet(dayNum));

                    // Moves to the next calendar day; the year used by filopt_new is not changed
                    // inside the loop.
                    piday = myAstronomy.DatePlus(piday, 1);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Builds the panchang table. A day gets one row, plus an extra row for each further tithi,
        /// nakshatra or yoga that ends before the next sunrise. Row numbers go up across the whole
        /// month, and the return value is the next unused row number, which is the number of rows.
        /// OptCalculationMode is put back in finally, even when an exception is swallowed.
        /// </summary>
        public int CallPanchangReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pSunRise,
                                      out Hashtable pSunSet, out Hashtable pDayDuration, out Hashtable pPaksh,
                                      out Hashtable pTithi, out Hashtable pTithiEnding, out Hashtable pNakshatra,
                                      out Hashtable pNEnding, out Hashtable pYoga, out Hashtable pYEnding,
                                      out Hashtable pKaran, out Hashtable pKEnding, out Hashtable pRashi,
                                      out Hashtable pREnding)
        {
            Astronomy myAstronomy = new Astronomy();
            pDayArr = new Hashtable();
            pDay = new Hashtable();
            pSunRise = new Hashtable();
            pSunSet = new Hashtable();
            pDayDuration = new Hashtable();
            pPaksh = new Hashtable();
            pTithi = new Hashtable();
            pTithiEnding = new Hashtable();
            pNakshatra = new Hashtable();
            pNEnding = new Hashtable();
            pYoga = new Hashtable();
            pYEnding = new Hashtable();
            pKaran = new Hashtable();
            pKEnding = new Hashtable();
            pRashi = new Hashtable();
            pREnding = new Hashtable();

            int i;
            int day;
            var tob = default(TmType);
            short Deg;
            double RiseTime;
            double SetTime;
            double DayLength;
            short asrDeg;
            short tilaDeg;
            short nakshatraDeg;
            short month;
            double Angle;
            double TempDeg;
            double El;
            double SignDeg;
            double TransitTime;
            double DayNum = 0;
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            tob.Hour = 12;
            tob.Minute = 0;
            tob.Second = 0;
            // The caller's mode is saved here and put back in the finally block.
            bool init = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;

            GlobalFunction.ActiveSet.OptSunRise = false;
            // jules is the current row, jjulesTid is the first row of the current day, and
            // jjulasTime is the highest row any section used.
            int jules = 0;
            int jjulasTime = 0;
            int jjulesTid = 0;
            try
            {
                myAstronomy.filopt_new(piday.Year);
                double PrevDeg;
                double TithiNum;
                int monthDays = myAstronomy.monthDays[piday.Month];
                int loopStop = monthDays - piday.Day + 1;
                for (day = 0; day < loopStop; day++)
                {
                    DayNum = myAstronomy.Days(piday, tob);
                    sunRiseDays = myAstronomy.SunRise(DayNum);
                    RiseTime = sunRiseDays;
                    // The next sunrise closes the day's window: only transits before it are listed
                    // as endings for this day.
                    nextSunRiseDays = myAstronomy.SunRise(sunRiseDays + 1.5);
                    SetTime = myAstronomy.SunSet(sunRiseDays);
                    DayLength = myAstronomy.TimeNum(SetTime) - myAstronomy.TimeNum(RiseTime);
                    SunDeg = myAstronomy.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = myAstronomy.CalcDegreePanchang(2, sunRiseDays);

                    // Tithi index 0 to 29 from the moon-minus-sun angle in 12-degree steps. For
                    // example, 100 degrees gives 8, tithi 9, in the first paksha.
                    asrDeg = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360)/12);
                    // Nakshatra index 0 to 26 from the moon's longitude in 13⅓-degree steps. The
                    // +1 and the modulo 27 give 1 to 27, with 0 turned into 27.
                    tilaDeg = (short)Math.Floor(Astronomy.Modulo(MonDeg, 360)*3/40);
                    // Yoga index 0 to 26 from the sum of the sun and moon longitudes in 13⅓-degree
                    // steps.
                    nakshatraDeg = (short)Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360)*3/40);
                    // Karana index 0 to 59 from 6-degree steps of the angle. It maps 0 to karana
                    // 11, 57 to 59 to karanas 8 to 10, and 1 to 56 to karanas 1 to 7 in turn. For
                    // example, 8 gives karana 1.
                    Deg = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360)/6);
                    tithiAtSunrise = (short)(asrDeg%15 + 1);
                    nakshatraAtSunrise = (short)(Astronomy.Modulo(tilaDeg + 1, 27));
                    if (nakshatraAtSunrise == 0)
                        nakshatraAtSunrise = 27;
                    yogaAtSunrise = (short)(nakshatraDeg + 1);
                    moonSign = (short)Math.Floor(MonDeg/30) + 1;
                    if (Deg == 0)
                    {
                        Deg = 10;
                    }
                    else if (Deg > 56)
                    {
                        Deg -= 50;
                    }
                    else
                    {
                        Deg = (short)((Deg - 1)%7);
                    }
                    karanaAtSunrise = (short)(Deg + 1);
                    Deg = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360)/6);
                    // The same mapping as above, applied to the following half-tithi and stored in
                    // workShort1.
                    Deg = (short)((Deg + 1)%60);
                    if (Deg == 0)
                    {
                        Deg = 10;
                    }
                    else if (Deg > 56)
                    {
                        Deg -= 50;
                    }
                    else
                    {
                        Deg = (short)((Deg - 1)%7);
                    }
                    workShort1 = (short)(Deg + 1);
                    // Deg is set back to the index at sunrise because the Karan section below uses
                    // it as its starting point.
                    Deg = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360)/6);
                    // The angle is made signed so that the search below moves toward the nearer
                    // conjunction of sun and moon.
                    Angle = Astronomy.Modulo(MonDeg - SunDeg, 360);
                    if (Angle > 180)
                        Angle -= 360;
                    El = sunRiseDays;

                    // Each step moves El back by the angle at 29.5 days per circle. It stops after
                    // 10 steps or within 0.0001 degree, with SunDeg at that conjunction.
                    for (i = 1; i <= 10; i++)
                    {
                        El -= Angle*29.5/360;
                        SunDeg = myAstronomy.CalcDegreePanchang(1, El);
                        MonDeg = myAstronomy.CalcDegreePanchang(2, El);
                        Angle = MonDeg - SunDeg;
                        if (Angle > 180)
                            Angle -= 360;
                        else if (Angle < -180)
                            Angle += 360;
                        if (Math.Abs(Angle) < 0.0001) break;
                    }
                    // The sun's sign at the conjunction decides the lunar month.
                    Angle = Math.Floor(SunDeg/30);
                    adhikFlag = 0;
                    SignDeg = SunDeg - Angle*30;
                    // If the sun is in the last 3 degrees of its sign, a second check runs.
                    if (SignDeg > 27)
                    {
                        // The first step is 360 degrees, so it goes 29.5 days earlier. The search
                        // then settles on that conjunction, and if the sun is in the same sign at
                        // both, adhikFlag is set.
                        TempDeg = 360;
                        for (i = 1; i <= 10; i++)
                        {
                            El -= TempDeg*29.5/360;
                            SunDeg = myAstronomy.CalcDegreePanchang(1, El);
                            MonDeg = myAstronomy.CalcDegreePanchang(2, El);
                            TempDeg = MonDeg - SunDeg;
                            if (TempDeg > 180)
                                TempDeg = TempDeg - 360;
                            else if (TempDeg < -180)
                                TempDeg = TempDeg + 360;
                            if (Math.Abs(TempDeg) < 0.0001) break;
                        }
                        TempDeg = Math.Floor(SunDeg/30);
                        if (Angle == TempDeg)
                            adhikFlag = 1;
                    }

                    // Make Vik Sambat
                    paksha = (short)Math.Floor(asrDeg/15.0);
                    // The lunar month is counted from 0 here and moved to a count from 1 further
                    // down. Paksha is still 0 or 1 at this point.
                    lunarMonth = (short)((Angle + 1)%12);
                    month = (short)piday.Month;
                    // The Vikram year is the Gregorian year plus 57. It is lowered by one for a
                    // late lunar month early in the Gregorian year, and for the second paksha of
                    // month 0 unless that month was flagged as Adhik.
                    vikramYear = piday.Year + 57;
                    if (month < 6 && lunarMonth > 6)
                        vikramYear = vikramYear - 1;
                    if (lunarMonth == 0 && paksha == 1)
                        vikramYear = vikramYear - 1;
                    if (lunarMonth == 0 && paksha == 1 && adhikFlag == 1)
                    {
                        vikramYear = vikramYear + 1;
                    }
                    lunarMonth = (short)(lunarMonth + 1);
                    paksha = (short)(paksha + 1);
                    // Shaka year: for example, Gregorian 2024 gives Vikram 2081 and Shaka 1946.
                    shakaYear = vikramYear - 135;

                    // The cast to short drops the fraction of the day.
                    weekDay = (short)(Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone/360 - 1, 7));
                    pTithi.Add(jules, tithiAtSunrise);
                    pDayArr.Add(jules, piday.Day);
                    pSunRise.Add(jules, RiseTime);
                    pSunSet.Add(jules, SetTime);
                    pDay.Add(jules, weekDay);
                    pDayDuration.Add(jules, DayLength);

                    // Every ending search starts from sunrise. The rashi search starts 0.00001 day
                    // earlier.
                    tithiEnd = sunRiseDays;
                    nakshatraEnd = sunRiseDays;
                    yogaEnd = sunRiseDays;
                    karanaEnd = sunRiseDays;
                    moonSignEnd = sunRiseDays - 0.00001;

                    // Tithi
                    TempDeg = Astronomy.Modulo(asrDeg + 1, 30);
                    TransitTime = CalculateTransit(tithiEnd, TempDeg * 12, 3, 1);
                    tithiEnd = CalcTime(ref TransitTime);
                    pPaksh.Add(jules, paksha - 1);
                    jjulesTid = jules;
                    // The loop records each ending, then searches for the next one starting from
                    // that transit. A new row is added only when that next ending also falls
                    // before the next sunrise.
                    if (TransitTime < nextSunRiseDays)
                    {
                        while (true)
                        {
                            CheckSunRiseEvent(ref tithiEnd);
                            pTithiEnding.Add(jules, tithiEnd);
                            // sunRiseDays is used from here on as the search start. The later
                            // sections start from their own copies made above.
                            sunRiseDays = TransitTime;
                            PrevDeg = TempDeg;
                            TempDeg = Astronomy.Modulo(TempDeg + 1, 30);
                            TransitTime = CalculateTransit(sunRiseDays, TempDeg * 12, 3, 1);
                            tithiEnd = CalcTime(ref TransitTime);
                            if (!(TransitTime < nextSunRiseDays))
                                break;
                            // Extra rows get the same date and weekday. pDayArr is checked first
                            // because another section may already have added that row.
                            jjulasTime = jules + 1;
                            jules = jules + 1;
                            if (!pDayArr.Contains(jules))
                            {
                                pDayArr.Add(jules, piday.Day);
                                pDay.Add(jules, weekDay);
                            }
                            // PrevDeg is the index of the tithi that began at the transit just
                            // recorded, so asrDeg 8 leads to a row for tithi 10.
                            TithiNum = (short)(PrevDeg % 15 + 1);
                            paksha = (short)Math.Floor(PrevDeg / 15);
                            paksha++;
                            pTithi.Add(jules, TithiNum);
                            pPaksh.Add(jules, paksha - 1);
                        }
                    }
                    else
                    {
                        // An ending of 0 means the item lasts past the next sunrise.
                        pTithiEnding.Add(jules, 0);
                    }

                    // Nakshatra
                    jules = jjulesTid;
                    // Starts again at the day's first row, so extra nakshatra rows share rows that
                    // the tithi section already made.
                    pNakshatra.Add(jules, nakshatraAtSunrise - 1);
                    // Aims for the moon longitude at which the next nakshatra starts. For example,
                    // tilaDeg 26 wraps to 0 degrees.
                    TempDeg = Astronomy.Modulo(tilaDeg + 1, 27);
                    TransitTime = CalculateTransit(nakshatraEnd, TempDeg * 40.0 / 3, 2, 1);
                    nakshatraEnd = CalcTime(ref TransitTime);
                    jjulesTid = jules;
                    if (TransitTime < nextSunRiseDays)
                    {
                        while (true)
                        {
                            CheckSunRiseEvent(ref nakshatraEnd);
                            pNEnding.Add(jules, nakshatraEnd);
                            sunRiseDays = TransitTime;
                            TempDeg = Astronomy.Modulo(TempDeg + 1, 27);
                            nakshatraAtSunrise = (short)TempDeg;
                            if (nakshatraAtSunrise == 0)
                                nakshatraAtSunrise = 27;
                            TransitTime = CalculateTransit(sunRiseDays, TempDeg * 40.0 / 3, 2, 1);
                            nakshatraEnd = CalcTime(ref TransitTime);
                            if (!(TransitTime < nextSunRiseDays))
                                break;
                            // Math.Max keeps the highest row used by any section, so rows are not
                            // lost when this section adds fewer than the tithi section.
                            jjulasTime = Math.Max(jjulasTime, jules + 1);
                            jules = jules + 1;
                            if (!pDayArr.Contains(jules))
                            {
                                pDayArr.Add(jules, piday.Day);
                                pDay.Add(jules, weekDay);
                            }
                            pNakshatra.Add(jules, nakshatraAtSunrise - 1);
                        }
                    }
                    else
                    {
                        pNEnding.Add(jules, 0);
                    }

                    // Yoga
                    jules = jjulesTid;
                    // Yoga follows the same pattern as the nakshatra section, using the summed
                    // longitude and transit type 4.
                    TempDeg = Astronomy.Modulo(nakshatraDeg + 1, 27);
                    TransitTime = CalculateTransit(yogaEnd, TempDeg * 40.0 / 3, 4, 1);
                    yogaEnd = CalcTime(ref TransitTime);
                    yogaAtSunrise = (short)TempDeg;
                    if (yogaAtSunrise == 0)
                        yogaAtSunrise = 27;
                    pYoga.Add(jules, yogaAtSunrise - 1);
                    jjulesTid = jules;
                    if (TransitTime < nextSunRiseDays)
                    {
                        while (true)
                        {
                            CheckSunRiseEvent(ref yogaEnd);
                            pYEnding.Add(jules, yogaEnd);
                            sunRiseDays = TransitTime;
                            TempDeg = Astronomy.Modulo(TempDeg + 1, 27);
                            TransitTime = CalculateTransit(sunRiseDays, TempDeg * 40.0 / 3, 4, 1);
                            yogaEnd = CalcTime(ref TransitTime);
                            if (!(TransitTime < nextSunRiseDays))
                                break;
                            jjulasTime = Math.Max(jjulasTime, jules + 1);
                            jules = jules + 1;
                            if (!pDayArr.Contains(jules))
                            {
                                pDayArr.Add(jules, piday.Day);
                                pDay.Add(jules, weekDay);
                            }
                            yogaAtSunrise = (short)TempDeg;
                            if (yogaAtSunrise == 0)
                                yogaAtSunrise = 27;
                            pYoga.Add(jules, yogaAtSunrise - 1);
                        }
                    }
                    else
                    {
                        pYEnding.Add(jules, 0);
                    }

                    // Karan
                    jules = jjulesTid;
                    // Only the first karana ending is recorded. If it is already present, the
                    // indexer overwrites it instead of calling Add, which would throw on a
                    // duplicate key.
                    TempDeg = Astronomy.Modulo(Deg + 1, 60);
                    TransitTime = CalculateTransit(karanaEnd, TempDeg * 6, 3, 1);
                    karanaEnd = CalcTime(ref TransitTime);
                    pKaran.Add(jules, karanaAtSunrise - 1);
                    if (TransitTime < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref karanaEnd);
                        if (!pKEnding.Contains(jules))
                            pKEnding.Add(jules, karanaEnd);
                        else
                            pKEnding[jules] = karanaEnd;
                    }
                    else
                    {
                        pKEnding.Add(jules, 0);
                    }

                    // Rashi
                    TempDeg = Astronomy.Modulo(moonSign, 12);
                    TransitTime = CalculateTransit(moonSignEnd, TempDeg * 30, 2, 1);
                    moonSignEnd = CalcTime(ref TransitTime);

                    int rashi = 0;
                    // If the moon changes sign before the next sunrise, the row shows the new
                    // sign, otherwise the current one, both counted from 0. For example, moonSign
                    // 3 gives 3 or 2.
                    if (TransitTime < nextSunRiseDays)
                    {
                        rashi = moonSign % 12;
                    }
                    else
                    {
                        rashi = moonSign - 1;
                    }
                    pRashi.Add(jules, rashi);
                    if (TransitTime < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref moonSignEnd);
                        pREnding.Add(jules, moonSignEnd);
                    }
                    else
                    {
                        pREnding.Add(jules, 0);
                    }

                    piday = myAstronomy.DatePlus(piday, 1);
                    // The next day starts after any extra rows this day used.
                    if (jjulasTime > jules)
                        jules = jjulasTime;
                    jules = jules + 1;
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                GlobalFunction.OptCalculationMode = init;
            }
            return jules;
        }

        /// <summary>
        /// For each day to the end of the month, splits sunrise-to-sunset into eight equal parts
        /// and picks the Rahu, Gulik and Yam parts by weekday. Times are in TimeNum units.
        /// </summary>
        public void CallRahuKaalReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pSunRise,
                                       out Hashtable pSunSet, out Hashtable pDayDuration, out Hashtable pRahuKalStart,
                                       out Hashtable pRahuKalEnd, out Hashtable pGulikKalStart,
                                       out Hashtable pGulikKalEnd, out Hashtable pYamKalStart, out Hashtable pYamKalEnd)
        {
            // Indexed by weekDay 1 to 7, so slots 7, 1, 6, 4, 5, 3, 2 are used and entry 0 is not
            // read.
            short[] rahuSlot = new short[] { 2, 7, 1, 6, 4, 5, 3, 2 };

            pDayArr = new Hashtable();
            pDay = new Hashtable();
            pSunRise = new Hashtable();
            pSunSet = new Hashtable();
            pDayDuration = new Hashtable();
            pRahuKalStart = new Hashtable();
            pRahuKalEnd = new Hashtable();
            pGulikKalStart = new Hashtable();
            pGulikKalEnd = new Hashtable();
            pYamKalStart = new Hashtable();
            pYamKalEnd = new Hashtable();

            int i;

            Astronomy myAstronomy = new Astronomy();

            bool init = GlobalFunction.OptCalculationMode;
            try
            {
                myAstronomy.filopt_new(piday.Year);
                int monthDays = myAstronomy.monthDays[piday.Month];
                int loopStop = monthDays - piday.Day + 1;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                bakTOB.Hour = 12;
                bakTOB.Minute = 0;
                bakTOB.Second = 0;
                GlobalFunction.OptCalculationMode = true;

                double rahuStart = 0;
                double rahuEnd = 0;
                double yamStart = 0;
                double yamEnd = 0;
                double gulikStart = 0;
                double gulikEnd = 0;
                for (i = 0; i < loopStop; i++)
                {
                    // Day numbers here use ActiveSet.TOB, not the noon time set above.
                    double dayNum = myAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
                    double sunRise = myAstronomy.SunRise(dayNum);
                    double sunSet = myAstronomy.SunSet(dayNum);
                    double dayLength = myAstronomy.TimeNum(sunSet) - myAstronomy.TimeNum(sunRise);
                    // The +1 happens before the cast, so weekDay is 1 to 7.
                    weekDay = (short)(Astronomy.Modulo(dayNum + GlobalFunction.ActiveSet.dZone / 360 - 1, 7) + 1);
                    // Example: a 12-unit day gives parts of 1.5, and weekDay 1 uses slot 7, so
                    // Rahu runs from sunrise + 10.5 to sunrise + 12.
                    rahuStart = dayLength / 8 * rahuSlot[weekDay] + myAstronomy.TimeNum(myAstronomy.SunRise(dayNum));
                    rahuEnd = rahuStart + dayLength / 8;
                    // The Gulik part is 7 − weekDay, from 6 for weekDay 1 down to 0 for weekDay 7.
                    gulikStart = dayLength / 8 * (7 - weekDay) + myAstronomy.TimeNum(myAstronomy.SunRise(dayNum));
                    gulikEnd = gulikStart + dayLength / 8;
                    // The Yam part is (12 − weekDay) mod 7, for example 4 for weekDay 1 and 0 for
                    // weekDay 5.
                    yamStart = dayLength / 8 * ((12 - weekDay) % 7) + myAstronomy.TimeNum(myAstronomy.SunRise(dayNum));
                    yamEnd = yamStart + dayLength / 8;
                    pDayArr.Add(i, piday.Day);
                    // Stored as weekDay − 1 so pDay counts from 0 like the other reports.
                    pDay.Add(i, weekDay - 1);
                    pSunRise.Add(i, sunRise);
                    pSunSet.Add(i, sunSet);
                    pDayDuration.Add(i, dayLength);
                    pRahuKalStart.Add(i, rahuStart);
                    pRahuKalEnd.Add(i, rahuEnd);
                    pGulikKalStart.Add(i, gulikStart);
                    pGulikKalEnd.Add(i, gulikEnd);
                    pYamKalStart.Add(i, yamStart);
                    pYamKalEnd.Add(i, yamEnd);
                    piday = myAstronomy.DatePlus(piday, 1);
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                GlobalFunction.OptCalculationMode = init;
            }
        }

        /// <summary>
        /// For each day to the end of the month, stores the date, weekday and twelve ascendant end
        /// times. pAyanDeg and pAyanIndex describe the ayanamsa for the first day only. There is no
        /// try block, so an exception goes to the caller and skips the line that puts
        /// OptCalculationMode back.
        /// </summary>
        public void CallAscEndingReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pRashiArr,
                                        out double pAyanDeg, out ushort pAyanIndex)
        {
            Astronomy myAstronomy = new Astronomy();
            pDay = new Hashtable();
            pDayArr = new Hashtable();
            pRashiArr = new Hashtable();
            double[] ascDegs = new double[12];
            int day = 0;
            double dayNum = 0;

            myAstronomy.filopt_new(piday.Year);
            int myMd = myAstronomy.monthDays[piday.Month];
            int loopStop = myMd - piday.Day + 1;
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            bakTOB.Hour = 12;
            bakTOB.Minute = 0;
            bakTOB.Second = 0;
            bool init = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            dayNum = myAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
            // With a chosen ayanamsa its value is used, otherwise Lahiri plus nutation.
            pAyanIndex = myAstronomy.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
            if ((GlobalFunction.OptAyanamsaIndex > 0))
                pAyanDeg = myAstronomy.SelectedAyanamsa(dayNum, GlobalFunction.OptAyanamsaIndex);
            else
                pAyanDeg = myAstronomy.LahiriAyanamsa(dayNum) + myAstronomy.Nutation(dayNum);

            for (day = 0; day < loopStop; day++)
            {
                dayNum = myAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
                weekDay = (short)(Astronomy.Modulo(dayNum + GlobalFunction.ActiveSet.dZone / 360 - 1, 7));
                pDayArr.Add(day, piday.DateToStr());
                pDay.Add(day, weekDay);
                // A new array is made for each day because the Hashtable stores the reference.
                // Reusing one array would make every row show the last day's values.
                ascDegs = new double[12];
                for (int rashi = 0; rashi < 12; rashi++)
                {
                    // Rashis are passed counted from 1 and stored at positions counted from 0.
                    ascDegs[rashi] = myAstronomy.LagnaEndTime(piday, (ushort)(rashi + 1));
                }

                pRashiArr.Add(day, ascDegs);
                piday = myAstronomy.DatePlus(piday, 1);
            }
            GlobalFunction.OptCalculationMode = init;
        }
        #endregion

    }

    #endregion
}
