/*
 * Builds day-by-day panchang tables from a start date to the last day of its month, where each day
 * runs from sunrise to the next sunrise. For each day it takes the Sun and Moon longitudes at
 * sunrise and works out the yoga, karana, Moon sign, tithi and nakshatra. It then finds the times
 * those elements end with CalculateTransit. Results go into Hashtables keyed by a running row
 * index: a day gets extra rows when more than one element ends before the next sunrise, and each
 * report returns the number of rows. The methods share class fields (sunRiseDays, nextSunRiseDays,
 * SunDeg, MonDeg, adhikFlag and the per-element values) and GlobalFunction settings, so calls must
 * not overlap. CalcAdhikMonth and CalcSolarDate supply the lunar month, its flag and the solar day
 * number, and CallPlanetRasiEntry turns planet transits over the following year into sign and
 * nakshatra indexes.
 */
using System;
using System.Collections;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Yoga report: each row gets the day of month (pDayArr), the weekday (pDay), a 0-based
        /// yoga index (pYoga) and the time that yoga ends (pYEnding, 0 when it lasts past the next
        /// sunrise). Keys run from 0 to the returned count minus one.
        /// </summary>
        public int CallYogaReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pYoga, out Hashtable pYEnding)
        {
            Astronomy myAstro = new Astronomy();
            int i;
            TmType myt;
            myt = new TmType();

            pDayArr = new Hashtable();
            pDay = new Hashtable();
            pYoga = new Hashtable();
            pYEnding = new Hashtable();

            double dCR;
            double dT;

            Int16 iY;

            double d5;
            double d6;
            double d = 0;


            // The same global settings open every report in this class; OptCalculationMode is
            // saved and put back in the finally block.
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;

            myt.Hour = 12;
            myt.Minute = 0;
            myt.Second = 0;

            bool oldModeValue = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;

            GlobalFunction.ActiveSet.OptSunRise = false;
            int l = 0;

            int l1 = 0;
            int l2;

            try
            {
                // monthDays is read only after filopt_new has run for the start year. loopDay
                // counts the days left in the month including piday, e.g. day 20 of a 31-day month
                // gives 12 passes.
                myAstro.filopt_new(piday.Year);
                int MaxDay = myAstro.monthDays[piday.Month];
                int loopDay = MaxDay - piday.Day + 1;

                for (i = 0; i < loopDay; i++)
                {
                    // Days is taken at 12:00:00 on the date and each day's window runs from
                    // sunRiseDays to nextSunRiseDays, found from 1.5 days later; a transit at or
                    // after nextSunRiseDays belongs to the next day.
                    d = myAstro.Days(piday, myt);
                    sunRiseDays = myAstro.SunRise(d);
                    dCR = sunRiseDays;
                    nextSunRiseDays = myAstro.SunRise(sunRiseDays + 1.5);
                    dT = myAstro.SunSet(sunRiseDays);
                    myAstro.TimeNum(dT);
                    myAstro.TimeNum(dCR);

                    SunDeg = myAstro.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = myAstro.CalcDegreePanchang(2, sunRiseDays);

                    // Yogas are 40/3-degree spans of the summed longitudes, 27 to a circle.
                    // Example: Sun 280 plus Moon 190 is 470, modulo 360 is 110, times 3/40 is
                    // 8.25, so iY is 8.
                    iY = (Int16)Math.Floor(Astronomy.Modulo(((MonDeg + SunDeg)), 360) * 3 / 40);
                    yogaAtSunrise = (short)(iY + 1);

                    // Weekday comes from the sunrise day number shifted by dZone/360 and minus
                    // one, modulo 7; extra rows of the day reuse it.
                    weekDay = (Int16)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1, 7); // week day

                    pDayArr.Add(l, piday.Day);
                    pDay.Add(l, weekDay);

                    yogaEnd = sunRiseDays;
                    // d6 is the index of the next yoga boundary, so the transit target is d6*40/3
                    // degrees; iY 26 gives d6 0, a target of 0 degrees.
                    d6 = Astronomy.Modulo(iY + 1, 27);
                    d5 = CalculateTransit(yogaEnd, d6 * 40.0 / 3, 4, 1);

                    yogaEnd = CalcTime(ref d5);
                    // d6 with 0 turned into 27 is iY+1, so pYoga stores iY itself, the 0-based
                    // yoga at sunrise.
                    yogaAtSunrise = (Int16)d6;
                    if (yogaAtSunrise == 0)
                        yogaAtSunrise = 27;

                    pYoga.Add(l, yogaAtSunrise - 1);
                    // l2 keeps the day's first row so the row cursor can be reset after the loop.
                    l2 = l;

                    // Each pass stores the end of the current row's yoga, moves to the next
                    // boundary and opens a new row only if that yoga also ends before the next
                    // sunrise.
                    while (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref yogaEnd);
                        pYEnding.Add(l, yogaEnd);

                        sunRiseDays = d5;
                        d6 = Astronomy.Modulo(d6 + 1, 27);
                        d5 = CalculateTransit(sunRiseDays, d6 * 40.0 / 3, 4, 1);

                        yogaEnd = CalcTime(ref d5);
                        // A yoga that begins during the day but ends after the next sunrise gets
                        // no row here; it shows up as the following day's sunrise yoga.
                        if (d5 >= nextSunRiseDays) break;
                        l1 = l + 1;
                        l++;

                        // Extra rows copy the day and weekday of the first row; the guard keeps
                        // Add from failing on a key already present.
                        if (pDayArr.Contains(l) == false)
                        {
                            pDayArr.Add(l, piday.Day);
                            pDay.Add(l, weekDay);
                        }

                        yogaAtSunrise = (Int16)d6;
                        if (yogaAtSunrise == 0)
                            yogaAtSunrise = 27;
                        pYoga.Add(l, yogaAtSunrise - 1);
                    }

                    // A 0 ending marks a row whose yoga is not over by the next sunrise.
                    if (pYEnding.Contains(l) == false)
                        pYEnding.Add(l, 0);
                    // The next day starts one past the last row used; l1 is the highest row the
                    // loop opened, and is never above l2 unless this day added rows.
                    l = l2;

                    piday = myAstro.DatePlus(piday, 1);

                    if (l1 > l)
                        l = l1;

                    l++;
                }

            }
            catch (Exception e)
            {
            }
            finally
            {
                // Runs on both the normal and the exception path, so the global mode is restored
                // either way.
                GlobalFunction.OptCalculationMode = oldModeValue;
            }

            // Any exception ends the loop quietly, and the count covers only the rows reached
            // before it.
            return l;
        }

        /// <summary>
        /// Karana report in the same row layout as the yoga report: pKaranNo holds the raw karana
        /// number 1 to 60, pKaran the mapped 0-based karana, and pKEnding the ending time or 0.
        /// </summary>
        public int CallKaranReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pKaran, out Hashtable pKEnding, out Hashtable pKaranNo)
        {
            Astronomy myAstro = new Astronomy();
            string MoonRise = string.Empty;
            string MoonSet = string.Empty;
            int i;
            TmType myt;
            myt = new TmType();

            pDayArr = new Hashtable();
            pDay = new Hashtable();
            pKaran = new Hashtable();
            pKEnding = new Hashtable();
            pKaranNo = new Hashtable();

            Int16 iKNo;

            double dSun;
            double d1, d5, d6;
            double d = 0;


            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;

            myt.Hour = 12;
            myt.Minute = 0;
            myt.Second = 0;
            bool oldModeValue = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;

            GlobalFunction.ActiveSet.OptSunRise = false;
            int l = 0;

            int l1 = 0;
            int l2;
            try
            {

                myAstro.filopt_new(piday.Year);
                int MaxDay = myAstro.monthDays[piday.Month];
                int loopDay = MaxDay - piday.Day + 1;

                for (i = 0; i < loopDay; i++)
                {
                    d = myAstro.Days(piday, myt);
                    sunRiseDays = myAstro.SunRise(d);
                    dSun = sunRiseDays;
                    nextSunRiseDays = myAstro.SunRise(sunRiseDays + 1.5);
                    d1 = myAstro.SunSet(sunRiseDays);
                    myAstro.TimeNum(d1);
                    myAstro.TimeNum(dSun);

                    SunDeg = myAstro.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = myAstro.CalcDegreePanchang(2, sunRiseDays);

                    // Karanas are 6-degree spans of Moon minus Sun, 60 to a lunar month, giving a
                    // raw index 0 to 59; index 0 is recorded as 60.
                    iKNo = (Int16)Math.Floor(Astronomy.Modulo((MonDeg - SunDeg), 360) / 6);

                    if (iKNo == 0)
                        iKNo = 60;

                    pKaranNo.Add(l, iKNo);

                    // Maps raw numbers to 0 to 10: 60 gives 10, 57 to 59 give 7 to 9, and 1 to 56
                    // cycle through 0 to 6. Example: elongation 100 gives 16, then (16-1)%7 = 1,
                    // so karanaAtSunrise is 2 and pKaran stores 1.
                    if (iKNo == 60) iKNo = 10;
                    else if (iKNo > 56) iKNo = (Int16)(iKNo - 50);
                    else iKNo = (Int16)((iKNo - 1) % 7);


                    karanaAtSunrise = (Int16)(iKNo + 1);

                    // Recomputed because the mapping above overwrote the raw index, which the
                    // boundary search needs.
                    iKNo = (Int16)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6);

                    weekDay = (Int16)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);

                    pDayArr.Add(l, piday.Day);
                    pDay.Add(l, weekDay);

                    // Next boundary index modulo 60, so the transit target is d6*6 degrees; raw 59
                    // gives a target of 0 degrees.
                    d6 = Astronomy.Modulo(iKNo + 1, 60);
                    d5 = CalculateTransit(sunRiseDays, d6 * 6, 3, 1);
                    karanaEnd = CalcTime(ref d5);

                    pKaran.Add(l, karanaAtSunrise - 1);

                    l2 = l;

                    while (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref karanaEnd);

                        // The ending is set with an add-or-replace, so a key that already exists
                        // is overwritten rather than throwing.
                        if (pKEnding.Contains(l) == false)
                        {
                            pKEnding.Add(l, karanaEnd);
                        }
                        else
                        {
                            pKEnding[l] = karanaEnd;
                        }

                        sunRiseDays = d5;
                        // The karana that begins at the boundary just crossed has raw number d6,
                        // and it becomes the number for a new row if it also ends within the day.
                        iKNo = (Int16)d6;
                        d6 = Astronomy.Modulo(d6 + 1, 60);
                        d5 = CalculateTransit(sunRiseDays, d6 * 6, 3, 1);

                        karanaEnd = CalcTime(ref d5);
                        if (d5 >= nextSunRiseDays) break;

                        l1 = l + 1;
                        l++;

                        if (pDayArr.Contains(l) == false)
                        {
                            pDayArr.Add(l, piday.Day);
                            pDay.Add(l, weekDay);
                        }

                        // Same 0-to-60 rule and mapping as the sunrise karana, applied to the
                        // karana that started inside the day.
                        if (iKNo == 0)
                            iKNo = 60;

                        pKaranNo.Add(l, iKNo);

                        if (iKNo == 60) iKNo = 10;
                        else if (iKNo > 56) iKNo = (Int16)(iKNo - 50);
                        else iKNo = (Int16)((iKNo - 1) % 7);

                        karanaAtSunrise = (Int16)(iKNo + 1);

                        pKaran.Add(l, karanaAtSunrise - 1);
                    }

                    if (pKEnding.Contains(l) == false)
                        pKEnding.Add(l, 0);
                    l = l2;

                    piday = myAstro.DatePlus(piday, 1);

                    if (l1 > l)
                        l = l1;

                    l++;
                }

            }
            catch (Exception e)
            {
            }
            finally
            {
                GlobalFunction.OptCalculationMode = oldModeValue;
            }

            return l;
        }

        /// <summary>
        /// Moon sign report in the same row layout: pRashi holds a 0-based sign index and pREnding
        /// a transit time or 0.
        /// </summary>
        public int CallRasiReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pRashi, out Hashtable pREnding)
        {
            Astronomy myAstro = new Astronomy();
            string MoonRise = string.Empty;
            string MoonSet = string.Empty;
            TmType myt;
            myt = new TmType();

            pDayArr = new Hashtable();
            pDay = new Hashtable();
            pRashi = new Hashtable();
            pREnding = new Hashtable();
            pRashi = new Hashtable();

            double d5;
            double d;
            double d1;
            double d6;
            double dSun;

            int i;



            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;

            myt.Hour = 12;
            myt.Minute = 0;
            myt.Second = 0;

            bool oldModeValue = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;

            GlobalFunction.ActiveSet.OptSunRise = false;
            int l = 0;

            int l1 = 0;
            int l2;

            try
            {

                myAstro.filopt_new(piday.Year);
                int MaxDay = myAstro.monthDays[piday.Month];
                int loopDay = MaxDay - piday.Day + 1;

                for (i = 0; i < loopDay; i++)
                {
                    d = myAstro.Days(piday, myt);
                    sunRiseDays = myAstro.SunRise(d);
                    dSun = sunRiseDays;
                    nextSunRiseDays = myAstro.SunRise(sunRiseDays + 1.5);
                    d1 = myAstro.SunSet(sunRiseDays);
                    myAstro.TimeNum(d1);
                    myAstro.TimeNum(dSun);

                    SunDeg = myAstro.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = myAstro.CalcDegreePanchang(2, sunRiseDays);
                    // Signs are 30-degree spans of the Moon's longitude, numbered 1 to 12 here.
                    moonSign = (Int16)(Math.Floor(MonDeg / 30) + 1);

                    weekDay = (Int16)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);

                    pDayArr.Add(l, piday.Day);
                    pDay.Add(l, weekDay);

                    // The search for the sign boundary starts 0.00001 day (about 0.86 s) before
                    // sunrise.
                    moonSignEnd = sunRiseDays - 0.00001;

                    // The next boundary is moonSign modulo 12 times 30 degrees; sign 12 gives a
                    // target of 0 degrees.
                    d6 = Astronomy.Modulo(moonSign, 12);
                    d5 = CalculateTransit(moonSignEnd, d6 * 30, 2, 1);
                    moonSignEnd = CalcTime(ref d5);

                    int iii = 0;

                    // When the sign changes before the next sunrise the row takes moonSign % 12,
                    // otherwise moonSign - 1. Example: Moon at 75 degrees gives moonSign 3, so the
                    // row stores 3 if it changes during the day and 2 if not.
                    if (d5 < nextSunRiseDays)
                    {
                        iii = moonSign % 12;
                    }
                    else
                    {
                        iii = moonSign - 1;
                    }
                    pRashi.Add(l, iii);

                    l2 = l;

                    while (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref moonSignEnd);
                        pREnding.Add(l, moonSignEnd);

                        sunRiseDays = d5;
                        // moonSign becomes d6, the 0-based index of the sign just entered, before
                        // d6 moves on to the next boundary.
                        moonSign = (short)(d6);
                        d6 = Astronomy.Modulo(d6 + 1, 12);
                        d5 = CalculateTransit(sunRiseDays, d6 * 30, 2, 1);

                        moonSignEnd = CalcTime(ref d5);

                        if (d5 >= nextSunRiseDays) break;
                        l1 = l + 1;
                        l++;

                        if (pDayArr.Contains(l) == false)
                        {
                            pDayArr.Add(l, piday.Day);
                            pDay.Add(l, weekDay);
                        }

                        // Reached only when d5 is before nextSunRiseDays, so rows added in the
                        // loop store moonSign % 12.
                        if (d5 < nextSunRiseDays)
                        {
                            iii = moonSign % 12;
                        }
                        else
                        {
                            iii = moonSign - 1;
                        }
                        pRashi.Add(l, iii);

                    }

                    if (pREnding.Contains(l) == false)
                        pREnding.Add(l, 0);
                    l = l2;

                    piday = myAstro.DatePlus(piday, 1);

                    if (l1 > l)
                        l = l1;

                    l++;
                }

            }
            catch (Exception e)
            {
            }
            finally
            {
                GlobalFunction.OptCalculationMode = oldModeValue;
            }

            return l;
        }

        /// <summary>
        /// Full daily report. The first row of each day gets sunrise, sunset, day length, Vikram
        /// and Shaka years, lunar month, adhik flag, tithi, Moon rise and set, and the solar date
        /// or tithi. Tithi, nakshatra and yoga rows fill the day's rows from the top, and karana
        /// and sign are kept only for the first row. The tables are sparse, so readers must check
        /// for missing keys.
        /// </summary>
        public int CallPanchang3Report(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pSunRise, out Hashtable pSunSet, out Hashtable pDayDuration, out Hashtable pPaksh, out Hashtable pTithi, out Hashtable pTithiEnding, out Hashtable pNakshatra, out Hashtable pNEnding, out Hashtable pYoga, out Hashtable pYEnding, out Hashtable pKaran, out Hashtable pKEnding, out Hashtable pRashi, out Hashtable pREnding, out Hashtable pChSamvat, out Hashtable pChSaka, out Hashtable pChMah, out Hashtable pMoonRise, out Hashtable pMoonSet, out Hashtable pPunjabiDate, out Hashtable pAdhik, bool JainTithiFlag)
        {
            Astronomy myAstro = new Astronomy();
            int i;
            String MoonRise = string.Empty;
            String MoonSet = string.Empty;
            TmType myt;
            myt = new TmType();
            Int16 iT;
            Int16 iN;
            Int16 iY;
            Int16 iK;

            int RasiNo;

            double dCR; // current sunrise
            double dT; // sun set

            double d5;
            double d6;
            double d2;
            double d3;
            double dd, dMoon, d4, d = 0;
            double dDur;
            short sTemp, sTemp1;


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
            pChSamvat = new Hashtable();
            pChSaka = new Hashtable();
            pChMah = new Hashtable();
            pPunjabiDate = new Hashtable();
            pAdhik = new Hashtable();
            pMoonRise = new Hashtable();
            pMoonSet = new Hashtable();

            d4 = 0;
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;

            myt.Hour = 12;
            myt.Minute = 0;
            myt.Second = 0;
            int l = 0;

            int l3 = 0;
            int l1 = 0;
            try
            {
                myAstro.filopt_new(piday.Year);
                int MaxDay = myAstro.monthDays[piday.Month];
                int loopDay = MaxDay - piday.Day + 1;

                int dc = 0;
                short md = 0;

                for (i = 0; i < loopDay; i++)
                {
                    d = myAstro.Days(piday, myt);
                    sunRiseDays = myAstro.SunRise(d);

                    dCR = sunRiseDays;
                    nextSunRiseDays = myAstro.SunRise(sunRiseDays + 1.5);

                    dT = myAstro.SunSet(sunRiseDays);

                    dDur = myAstro.TimeNum(dT) - myAstro.TimeNum(dCR);

                    SunDeg = myAstro.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = myAstro.CalcDegreePanchang(2, sunRiseDays);

                    // Tithis are 12-degree spans of Moon minus Sun (0 to 29), nakshatras are
                    // 40/3-degree spans of the Moon alone (0 to 26), yogas use the summed
                    // longitudes and karanas 6-degree spans of the difference.
                    iT = (Int16)Math.Floor((Astronomy.Modulo(MonDeg - SunDeg, 360) / 12));
                    iN = (Int16)Math.Floor((Astronomy.Modulo(MonDeg, 360) * 3 / 40));
                    iY = (Int16)Math.Floor((Astronomy.Modulo(MonDeg + SunDeg, 360) * 3 / 40));

                    iK = (Int16)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6);

                    // Example: elongation 200 gives iT 16, so tithiAtSunrise is 16%15+1 = 2, and
                    // paksha, set below, is floor(16/15) = 1 before it is made 1-based.
                    tithiAtSunrise = (Int16)(iT % 15 + 1); // Paksha Tithi

                    nakshatraAtSunrise = (Int16)Astronomy.Modulo(iN + 1, 27);

                    if (nakshatraAtSunrise == 0)
                        nakshatraAtSunrise = 27;

                    yogaAtSunrise = (Int16)(iY + 1); // Yoga

                    moonSign = (Int16)(Math.Floor(MonDeg / 30) + 1);

                    // Raw index 0 maps straight to 10, matching the 60 case in the karana report;
                    // 57 to 59 give 7 to 9, and the rest cycle through 0 to 6.
                    if (iK == 0)
                        iK = 10;
                    else if (iK > 56)
                        iK = (Int16)(iK - 50);
                    else
                        iK = (Int16)((iK - 1) % 7);

                    karanaAtSunrise = (Int16)(iK + 1);

                    iK = (Int16)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6);
                    // Maps the following karana the same way into workShort1.
                    iK = (Int16)((iK + 1) % 60);

                    if (iK == 0)
                        iK = 10;
                    else if (iK > 56)
                        iK = (Int16)(iK - 50);
                    else
                        iK = (Int16)((iK - 1) % 7);

                    workShort1 = (Int16)(iK + 1);

                    iK = (Int16)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6);

                    // Writes the month-span index into d4 and sets the adhikFlag field, which it
                    // also returns; d4 is kept and reused when a tithi row changes paksha.
                    adhikFlag = CalcAdhikMonth(ref d4, MonDeg, SunDeg, sunRiseDays);

                    paksha = (short)Math.Floor(iT / 15.0);
                    // lunarMonth is 0 to 11 here and is made 1-based below, after the year rules
                    // that test it for 0.
                    lunarMonth = (Int16)((d4 + 1) % 12);

                    md = (Int16)piday.Month;

                    // Vikram year is the calendar year plus 57, less one for a Gregorian month
                    // before 6 with lunarMonth above 6, and less one for lunarMonth 0 in the
                    // second half (paksha 1). That second step is undone when adhikFlag is at
                    // least 1.
                    vikramYear = piday.Year + 57;

                    if (md < 6 && lunarMonth > 6)
                    {
                        vikramYear--;
                    }

                    if (lunarMonth == 0 && paksha == 1)
                    {
                        vikramYear--;
                    }

                    if (lunarMonth == 0 && paksha == 1 && adhikFlag >= 1)
                    {
                        vikramYear++;
                    }

                    lunarMonth = (Int16)(lunarMonth + 1);
                    paksha = (Int16)(paksha + 1);

                    // Shaka year is Vikram minus 135, so calendar year Y gives Y+57 and then Y-78.
                    shakaYear = (Int16)(vikramYear - 135); // Shak Samvat

                    weekDay = (Int16)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1, 7); // week day



                    // The same column carries either the solar day number from CalcSolarDate or,
                    // in Jain mode, the tithi at sunrise.
                    if (JainTithiFlag == false)
                    {
                        dc = CalcSolarDate(d);
                        pPunjabiDate.Add(l, dc);
                    }
                    else
                    {
                        pPunjabiDate.Add(l, tithiAtSunrise);
                    }

                    pChSamvat.Add(l, vikramYear);
                    pChSaka.Add(l, shakaYear);
                    pChMah.Add(l, lunarMonth - 1);
                    pAdhik.Add(l, adhikFlag);
                    pTithi.Add(l, tithiAtSunrise);

                    pDayArr.Add(l, piday.Day);
                    pSunRise.Add(l, dCR);
                    pSunSet.Add(l, dT);
                    pDay.Add(l, weekDay);

                    pDayDuration.Add(l, dDur);

                    // moon rise and moon set
                    myAstro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref MoonRise, ref MoonSet);

                    // Moon rise and set are stored as the strings MoonRiseSet returns for the date
                    // and the active latitude and longitude.
                    pMoonRise.Add(l, MoonRise);
                    pMoonSet.Add(l, MoonSet);

                    // Each element's search cursor starts at sunrise; the sign cursor is then set
                    // 0.00001 day earlier, as in the Moon sign report.
                    nakshatraEnd = sunRiseDays;
                    karanaEnd = sunRiseDays;
                    moonSignEnd = sunRiseDays;
                    yogaEnd = sunRiseDays;


                    tithiEnd = sunRiseDays; // for multiple tithi's
                    moonSignEnd = sunRiseDays - 0.00001;


                    // Next tithi boundary is d6*12 degrees; iT 29 gives d6 0.
                    d6 = Astronomy.Modulo(iT + 1, 30);
                    d5 = CalculateTransit(tithiEnd, d6 * 12, 3, 1);

                    tithiEnd = CalcTime(ref d5);
                    pPaksh.Add(l, paksha - 1);

                    // sTemp and sTemp1 hold the paksha and 0-based month of the previous tithi
                    // row, so a month change is looked up only when the paksha flips.
                    sTemp = paksha;
                    sTemp1 = (short)(lunarMonth - 1);
                    l3 = l;
                    while (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref tithiEnd);
                        pTithiEnding.Add(l, tithiEnd);

                        sunRiseDays = d5;
                        // d2 keeps the index of the tithi just entered, which gives the new row's
                        // tithi (d2%15+1) and paksha.
                        d2 = d6;
                        d6 = Astronomy.Modulo(d6 + 1, 30);
                        d5 = CalculateTransit(sunRiseDays, d6 * 12, 3, 1);

                        tithiEnd = CalcTime(ref d5);
                        if (d5 >= nextSunRiseDays) break;
                        l1 = l + 1;
                        l++;

                        if (pDayArr.Contains(l) == false)
                        {
                            pDayArr.Add(l, piday.Day);
                            pDay.Add(l, weekDay);
                        }

                        d3 = (short)(d2 % 15 + 1);
                        paksha = (Int16)Math.Floor(d2 / 15.0);
                        paksha = (Int16)(paksha + 1);

                        pTithi.Add(l, d3);
                        pPaksh.Add(l, paksha - 1);

                        // On a paksha change the month and adhik flag are recomputed from the
                        // longitudes at the transit time, with nextSunRiseDays as the search
                        // start; otherwise the sunrise month is reused.
                        if (sTemp == paksha)
                            sTemp1 = (short)(lunarMonth - 1);
                        else
                        {
                            dd = myAstro.CalcDegreePanchang(1, d5);
                            dMoon = myAstro.CalcDegreePanchang(2, d5);
                            adhikFlag = CalcAdhikMonth(ref d4, dMoon, dd, nextSunRiseDays);
                            sTemp1 = (short)((d4 + 1) % 12);
                        }
                        pChMah.Add(l, sTemp1);
                        pAdhik.Add(l, adhikFlag);

                        sTemp = paksha;
                    }

                    if (pTithiEnding.Contains(l) == false)
                        pTithiEnding.Add(l, 0);
                    // Nakshatra and yoga reuse the same rows from the day's first row, so the
                    // tables line up by row.
                    l = l3;

                    // Nakshatra part start here

                    pNakshatra.Add(l, (nakshatraAtSunrise - 1));

                    // Nakshatra boundaries follow the Moon's longitude alone; iN 26 wraps to a
                    // 0-degree target.
                    d6 = Astronomy.Modulo(iN + 1, 27);
                    d5 = CalculateTransit(nakshatraEnd, d6 * 40.0 / 3, 2, 1);
                    nakshatraEnd = CalcTime(ref d5);
                    l3 = l;
                    while (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref nakshatraEnd);
                        pNEnding.Add(l, nakshatraEnd);

                        sunRiseDays = d5;
                        d6 = Astronomy.Modulo(d6 + 1, 27);
                        nakshatraAtSunrise = (Int16)d6;

                        if (nakshatraAtSunrise == 0)
                            nakshatraAtSunrise = 27;

                        d5 = CalculateTransit(sunRiseDays, d6 * 40.0 / 3, 2, 1);

                        nakshatraEnd = CalcTime(ref d5);
                        if (d5 >= nextSunRiseDays) break;
                        // Math.Max keeps l1 at the furthest row any of the three loops has opened,
                        // so the next day starts after the longest list.
                        l1 = Math.Max(l1, l + 1);
                        l++;

                        // A row opened first by this loop copies paksha, month and adhik flag from
                        // the last tithi row but has no tithi, sunrise or karana entry.
                        if (pDayArr.Contains(l) == false)
                        {
                            pDayArr.Add(l, piday.Day);
                            pDay.Add(l, weekDay);
                            pPaksh.Add(l, paksha - 1);
                            pChMah.Add(l, sTemp1);
                            pAdhik.Add(l, adhikFlag);
                        }

                        pNakshatra.Add(l, (nakshatraAtSunrise - 1));
                    }

                    if (pNEnding.Contains(l) == false)
                        pNEnding.Add(l, 0);
                    l = l3;

                    // Yoga starts here
                    d6 = Astronomy.Modulo(iY + 1, 27);
                    // Same yoga search as the yoga report, starting from sunrise.
                    d5 = CalculateTransit(yogaEnd, d6 * 40.0 / 3, 4, 1);

                    yogaEnd = CalcTime(ref d5);
                    yogaAtSunrise = (Int16)d6;
                    if (yogaAtSunrise == 0)
                        yogaAtSunrise = 27;

                    pYoga.Add(l, (yogaAtSunrise - 1));

                    l3 = l;
                    while (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref yogaEnd);
                        pYEnding.Add(l, yogaEnd);

                        sunRiseDays = d5;
                        d6 = Astronomy.Modulo(d6 + 1, 27);
                        d5 = CalculateTransit(sunRiseDays, d6 * 40.0 / 3, 4, 1);

                        yogaEnd = CalcTime(ref d5);
                        if (d5 >= nextSunRiseDays) break;
                        // As in the nakshatra loop, l1 only grows.
                        l1 = Math.Max(l1, l + 1);
                        l++;

                        if (pDayArr.Contains(l) == false)
                        {
                            pDayArr.Add(l, piday.Day);
                            pDay.Add(l, weekDay);
                            pPaksh.Add(l, paksha - 1);
                            pChMah.Add(l, sTemp1);
                            pAdhik.Add(l, adhikFlag);
                        }

                        yogaAtSunrise = (Int16)d6;
                        if (yogaAtSunrise == 0)
                            yogaAtSunrise = 27;
                        pYoga.Add(l, yogaAtSunrise - 1);
                    }

                    if (pYEnding.Contains(l) == false)
                        pYEnding.Add(l, 0);
                    l = l3;

                    // karan starts here

                    d6 = Astronomy.Modulo(iK + 1, 60);
                    // Karana gets no loop here, so only the sunrise karana and its first ending
                    // are recorded, or 0 if it lasts past the next sunrise.
                    d5 = CalculateTransit(karanaEnd, d6 * 6, 3, 1);

                    karanaEnd = CalcTime(ref d5);

                    pKaran.Add(l, karanaAtSunrise - 1);

                    if (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref karanaEnd);

                        if (pKEnding.Contains(l) == false)
                        {
                            pKEnding.Add(l, karanaEnd);
                        }
                        else
                        {
                            pKEnding[l] = karanaEnd;
                        }
                    }
                    else
                    {
                        pKEnding.Add(l, 0);
                    }

                    // Rasi Part Start Here
                    d6 = Astronomy.Modulo(moonSign, 12);
                    // The sign is stored with the same rule as the Moon sign report: moonSign % 12
                    // if it changes before the next sunrise, otherwise moonSign - 1.
                    d5 = CalculateTransit(moonSignEnd, d6 * 30, 2, 1);
                    moonSignEnd = CalcTime(ref d5);

                    RasiNo = 0;

                    if (d5 < nextSunRiseDays)
                    {
                        RasiNo = moonSign % 12;
                    }
                    else
                    {
                        RasiNo = moonSign - 1;
                    }

                    pRashi.Add(l, RasiNo);

                    if (d5 < nextSunRiseDays)
                    {
                        CheckSunRiseEvent(ref moonSignEnd);
                        pREnding.Add(l, moonSignEnd);
                    }
                    else
                    {
                        pREnding.Add(l, 0);
                    }

                    piday = myAstro.DatePlus(piday, 1);
                    // l is still the day's first row here, so l1 moves it past every row the three
                    // loops opened.
                    if (l1 > l)
                        l = l1;

                    l++;
                }
            }
            catch (Exception e)
            {
            }

            // An exception ends the loop quietly; the count covers the rows reached.
            // OptCalculationMode is not changed by this report.
            return l;
        }

        /// <summary>
        /// Sets d to a lunar month-span index and returns the adhik flag, which is also written to
        /// the adhikFlag field. e and n are the Moon and Sun longitudes, and x is the time the
        /// search starts from.
        /// </summary>
        private short CalcAdhikMonth(ref double d, double e, double n, double x)
        {
            double d1, d2;

            // The elongation is folded into the range from -180 up to 180 before the search, e.g.
            // 350 becomes -10.
            d = Astronomy.Modulo(e - n, 360);

            if (d >= 180)
                d = d - 360;

            d2 = x;

            // FindNewMoon updates both the time d2 and the value d by ref.
            FindNewMoon(ref d2, ref d);

            // d1 is the position within a 30-degree span and d becomes the span index, which
            // callers turn into a month as (d+1)%12.
            d1 = Astronomy.Modulo(d, 30);

            d = Math.Floor(d / 30);

            adhikFlag = 0;

            // Near the start of a span, a backward search landing above 27 within its span adds 1
            // and a forward search landing above 27 adds 3, so the flag can be 0, 1, 3 or 4.
            if (d1 < 3)
            {
                double dd = -360;
                double de = d2;

                FindNewMoon(ref d2, ref dd);

                if (Astronomy.Modulo(dd, 30) > 27)
                    adhikFlag = 1;

                // The forward search must start from the same time as the backward one, so d2 is
                // reset.
                d2 = de;

                dd = 360;
                FindNewMoon(ref d2, ref dd);

                if (Astronomy.Modulo(dd, 30) > 27)
                    adhikFlag = (short)(adhikFlag + 3);
            }
            else if (d1 > 27)
            {
                // Near the end of a span, a forward search landing below 3 within its span gives
                // flag 2.
                double dd = 360;
                double de = d2;

                FindNewMoon(ref d2, ref dd);

                if (Astronomy.Modulo(dd, 30) < 3)
                    adhikFlag = 2;
            }

            return (adhikFlag);
        }

        /// <summary>
        /// Variant of CalcAdhikMonth: the elongation is not folded to -180..180, and the adhikFlag
        /// field is left alone. Near a span's start only the backward test applies (flag 1); near
        /// its end the forward test gives 2 and a backward test adds 3.
        /// </summary>
        private short CalcAdhikMonthUnwrapped(ref double d, double e, double n, double x)
        {
            double d1, d2;
            short ret;
            double dd, de;

            d = Astronomy.Modulo(e - n, 360);

            d2 = x;

            FindNewMoon(ref d2, ref d);

            d1 = Astronomy.Modulo(d, 30);

            d = Math.Floor(d / 30);

            ret = 0;

            if (d1 < 3)
            {
                dd = -360;
                de = d2;

                FindNewMoon(ref d2, ref dd);

                if (Astronomy.Modulo(dd, 30) > 27)
                    ret = 1;
            }
            else if (d1 > 27)
            {
                dd = 360;
                de = d2;

                FindNewMoon(ref d2, ref dd);

                if (Astronomy.Modulo(dd, 30) < 3)
                    ret = 2;

                d2 = de;

                dd = -360;
                FindNewMoon(ref d2, ref dd);

                if (Astronomy.Modulo(dd, 30) < 3)
                    ret = (short)(ret + 3);
            }

            return (ret);
        }

        /// <summary>
        /// Solar day number: days since the sunrise at or before the Sun entered its current
        /// 30-degree sign, counted at the sunrise found from d+1. The SunDeg field is overwritten.
        /// </summary>
        private int CalcSolarDate(double d)
        {
            Astronomy myAstro = null;
            int n = 0;
            double y = 0;

            try
            {
                Astronomy myTemp = new Astronomy();
                myAstro = myTemp;

                double dd1, dd2;
                double x, z;
                short i;

                y = d;

                // y is the reference sunrise, and the sign index dd2 is taken from the Sun's
                // longitude there.
                y = myAstro.SunRise(y + 1);

                dd1 = y;

                SunDeg = myAstro.CalcDegreePanchang(1, dd1);

                dd2 = Math.Floor(SunDeg / 30);

                z = SunDeg - dd2 * 30;

                // Steps back by the remaining degrees times 365.25/360 days per degree, up to ten
                // times, until the Sun sits within 0.0001 degree of the sign start. Offsets are
                // folded into -180..180 so the step never goes the long way round.
                for (i = 1; i <= 10; i++)
                {
                    dd1 = dd1 - z * 365.25 / 360;

                    SunDeg = myAstro.CalcDegreePanchang(1, dd1);

                    z = SunDeg - dd2 * 30;

                    if (z > 180)
                    {
                        z = z - 360;
                    }
                    else if (z < -180)
                    {
                        z = 360 + z;
                    }

                    if (Math.Abs(z) < 0.0001)
                    {
                        // Setting i to 99 ends the loop on convergence.
                        i = 99;
                    }
                }

                x = myAstro.SunRise(dd1);

                // If the sunrise found lies after the entry time, the start is taken as one day
                // before it.
                if (x > dd1)
                {
                    dd1 = x - 1;
                }
                else
                {
                    dd1 = x;
                }

                // Example: reference sunrise 100.25 and start 96.25 give 4.0, plus 0.5 floored, so
                // day 4; a result of 0 is raised to 1.
                z = y - dd1;
                z = z + 0.5;

                n = Convert.ToInt32(Math.Floor(z));

                if (n == 0)
                    n = 1;
            }
            catch (Exception e)
            {
            }

            return (n);
        }

        /// <summary>
        /// Uses CalcPlanetTransits over the 16 months from piday, then returns sign and nakshatra
        /// indexes for each transit, keyed by row, and the number of rows. Zero is returned when
        /// there are no transits or the first one falls after the 12-month limit.
        /// </summary>
        public int CallPlanetRasiEntry(DtType piday, byte PlnNo, Boolean RetroFlag, byte RasiNakFlag, out Hashtable MyDaysArr, out Hashtable pSign, out Hashtable RetroArr, out Hashtable pNak)
        {
            Astronomy MyAstro = new Astronomy();
            TmType myt;

            // Day numbers are taken at the active setting's TOB time rather than noon.
            myt = GlobalFunction.ActiveSet.TOB;

            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

            double d = MyAstro.Days(piday, myt);

            // DateLimit is the day number one day short of 12 months after piday.
            System.DateTime sDate = new System.DateTime(piday.Year, piday.Month, piday.Day);
            System.DateTime eDate = sDate.AddMonths(12);

            eDate = eDate.AddDays(-1.0);

            DtType dtTo;
            dtTo = new DtType();
            dtTo.StrToDtType(eDate.ToString("dd/MM/yyyy"));
            double DateLimit = MyAstro.Days(dtTo, myt);

            sDate = new System.DateTime(piday.Year, piday.Month, piday.Day);
            // PlnDateLimit, one day short of 16 months after piday, bounds the transit search
            // itself.
            eDate = sDate.AddMonths(16);             
            eDate = eDate.AddDays(-1.0);

            dtTo = new DtType();
            dtTo.StrToDtType(eDate.ToString("dd/MM/yyyy"));
            double PlnDateLimit = MyAstro.Days(dtTo, myt);

            int LastIndex = 12;

            MyDaysArr = new Hashtable();
            RetroArr = new Hashtable();
            pSign = new Hashtable();
            pNak = new Hashtable();
            Hashtable pPln = new Hashtable();

            LastIndex = CalcPlanetTransits(PlnNo, PlnDateLimit, d, out MyDaysArr, out pPln, out RetroArr, RetroFlag, RasiNakFlag);

            int l1;
            if (LastIndex == 0)
            {
                // With no transits, row 0 gets the sign and nakshatra of longitude pPln[0], e.g.
                // 45.5 gives sign 1 and nakshatra floor(3.41) = 3.
                pSign[0] = Convert.ToByte(System.Math.Floor(Convert.ToDouble(pPln[0]) / 30));
                pNak[0] = Convert.ToByte(System.Math.Floor(Convert.ToDouble(pPln[0]) * 3 / 40));
            }

            // If the first transit comes after the 12-month limit, row 0 takes the span just
            // before that longitude and the count drops to 0.
            if (LastIndex > 0 && Convert.ToDouble(MyDaysArr[0]) > DateLimit)
            {
                pSign[0] = Convert.ToByte(Astronomy.Modulo(System.Math.Floor(Convert.ToDouble(pPln[0]) / 30) - 1, 12));
                pNak[0] = Convert.ToByte(Astronomy.Modulo(System.Math.Floor(Convert.ToDouble(pPln[0]) * 3 / 40) - 1, 27));
                LastIndex = 0;
            }
            else
            {
                for (l1 = 0; l1 < LastIndex; l1++)
                {
                    // Where RetroArr is 0, the longitude is nudged back by 0.0001 degree so an
                    // exact boundary counts in the span below. Example: 120.0 becomes 119.9999,
                    // giving sign 3 and nakshatra 8 instead of 4 and 9.
                    if (Convert.ToInt32(RetroArr[l1]) == 0)
                    {
                        pPln[l1] = Astronomy.Modulo(Convert.ToDouble(pPln[l1]) - 0.0001, 360);
                    }

                    pSign[l1] = Convert.ToByte(System.Math.Floor(Convert.ToDouble(pPln[l1]) / 30));
                    pNak[l1] = Convert.ToByte(System.Math.Floor(Convert.ToDouble(pPln[l1]) * 3 / 40));
                    // pPln is reduced to degrees within the sign after the indexes are taken.
                    pPln[l1] = Astronomy.Modulo(Convert.ToDouble(pPln[l1]), 30);
                }
            }

            return LastIndex;
        }
    }
}
