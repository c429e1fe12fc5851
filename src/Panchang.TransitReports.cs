/*
 * Finds when a body's longitude crosses fixed degree boundaries, and builds day-by-day reports of
 * combustion events and of Moon-based windows over a span of months. CalcPlanetTransits sends
 * planet numbers below 3 to a forward-only stepping search. It sends nodes 8 and 9 to a
 * backward-only search unless GlobalFunction.OptRahu is set, and walks every other body from
 * station to station, solving for boundary days in between. Results come back as Hashtables keyed
 * by a running integer, with parallel tables for day numbers, degrees and direction codes. The
 * report methods loop over dates, take each sunrise, classify the Moon by 13°20′ nakshatra, 30°
 * sign or 12° tithi, and time crossings with CalculateTransit. They overwrite shared state
 * (GlobalFunction.Lmt1, ActiveSet.OptSunRise and class members such as sunRiseDays, MonDeg and
 * weekDay), and all but the combust report swallow exceptions.
 */
using System;
using System.Collections;
using System.Linq;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Fills three tables, normally keyed 0 to count-1, with event day numbers, longitudes and
        /// a direction code, and returns count. The codes are 0 for a crossing while longitude
        /// decreases, 1 while it increases, 2 for a station ending an increasing run and 3 for one
        /// ending a decreasing run. withStations adds station rows. With step above 2 as well, only
        /// stations are recorded. step is handed to the boundary helpers unchanged.
        /// </summary>
        private int CalcPlanetTransits(byte planetNo, double endDay,
    double day, out System.Collections.Hashtable dayNums, out System.Collections.Hashtable degrees,
    out System.Collections.Hashtable directions, bool withStations, byte step)
        {
            Astronomy astro = new Astronomy();
            byte planet = planetNo;
            double speed = 0.0d;
            double transitDay = day;
            double stationDay = 0.0d, stationDeg = 0.0d, prevDeg = 0.0d;
            degrees = new Hashtable();
            directions = new Hashtable();
            dayNums = new Hashtable();
            int retroOption = 1;
            int count = 0;
            int i;
            // Planet numbers 0 to 2 go to the forward-only search with no station logic, and every
            // row is then given direction 1.
            if (planet < 3)
            {
                count = this.CalcSunMoonTransits(planet, endDay, day, ref dayNums, ref degrees, step);
                for (i = 0; i < count; i++)
                {
                    directions.Add(i, 1);
                }
                return count;
            }
            // Nodes use the backward-only search with direction 0 on every row. With OptRahu set,
            // they fall through to the station walk below instead.
            if (planet == 8 || planet == 9)
            {
                if (!GlobalFunction.OptRahu)
                {
                    count = this.CalcNodeTransits(planet, endDay, day, ref dayNums, ref degrees, step);

                    for (int i1 = 0; i1 < count; i1++)
                    {
                        directions.Add(i1, 0);
                    }
                    return count;
                }

            }
            // Gets the start longitude, with speed returned by reference. The sign of speed
            // decides which side of the start the reference degree is moved to.
            double targetDeg = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(transitDay + GlobalFunction.JD_Epoch, planet, ref speed, retroOption, GlobalFunction.OptRahu);
            // For a non-zero ayanamsa index, adds LahiriAyanamsa and Nutation and subtracts
            // SelectedAyanamsa. Both helper searches apply the same correction to their start
            // degree.
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                targetDeg = targetDeg + astro.LahiriAyanamsa(transitDay) + astro.Nutation(transitDay) - astro.SelectedAyanamsa(transitDay, GlobalFunction.OptAyanamsaIndex);
            }
            byte direction = 0;
            // day is moved back one so the first FindStation call, made at day + 1, searches from
            // the original start day. Later passes set day to the last station, so each search
            // begins one day after it.
            day -= 1;
            prevDeg = targetDeg;
            // Shifts the reference one degree against the motion. Moving forward from 45.3 it
            // becomes 44.3, and moving backward it becomes 46.3, wrapped into 0–360 by Modulo. The
            // first NextBoundary or PreviousBoundary call then starts from behind the current
            // position.
            if (speed < 0.0d)
            {
                targetDeg = Astronomy.Modulo(targetDeg + 1.0d, 360.0d);
            }

            else
            {
                targetDeg = Astronomy.Modulo(targetDeg - 1.0d, 360.0d);
            }

            while (day < endDay)
            {
                // FindStation sets direction, stationDay and stationDeg for the next station. Each
                // pass covers the stretch from prevDeg at day up to that station.
                astro.FindStation(planet, day + 1.0d, ref direction, ref stationDay, ref stationDeg);

                // In station-only mode, each pass writes one row for the station and jumps to it.
                // direction is flipped before storing so codes match the other branch: a run with
                // direction 1 ends in code 2, and one with 0 ends in code 3.
                if (withStations && step > 2)
                {
                    // Hashtable.Add throws on an existing key, so every write here and below
                    // checks Contains first and otherwise overwrites the entry.
                    if (!degrees.Contains(count))
                    {
                        degrees.Add(count, stationDeg);
                    }
                    else
                    {
                        degrees[count] = stationDeg;
                    }
                    if (!dayNums.Contains(count))
                    {
                        dayNums.Add(count, stationDay);
                    }
                    else
                    {
                        dayNums[count] = stationDay;
                    }
                    if (direction == 0)
                    {
                        direction = 1;
                    }
                    else
                    {
                        direction = 0;
                    }
                    if (!directions.Contains(count))
                    {
                        directions.Add(count, direction + 2);
                    }
                    else
                    {
                        directions[count] = direction + 2;
                    }
                    prevDeg = stationDeg;
                    day = stationDay;
                    count += 1;
                }
                else
                {
                    // Increasing run: boundaries are visited upward from the reference degree.
                    if (direction == 1)
                    {
                        targetDeg = astro.NextBoundary(targetDeg, step);
                        // Loops while the boundary lies between prevDeg and stationDeg on the
                        // circle: stationDeg is 0–180° ahead of it and prevDeg 0–180° behind, with
                        // the ±180 tests handling wrap. For example, prevDeg 340, target 350 and
                        // station 5 give 5−350 = −345 (ahead) and 340−350 = −10 (behind), so 350
                        // is solved. For planets 3 and 6, the loop also continues while the
                        // station is over 90 days past the last transit day.
                        while (day < endDay && (((stationDeg - targetDeg > 0.0d && stationDeg - targetDeg < 180.0d) || (stationDeg - targetDeg < -180.0d)) &&
                                            ((prevDeg - targetDeg < 0.0d && prevDeg - targetDeg > -180.0d) || prevDeg - targetDeg > 180.0d) ||
                                     ((planet == 3 || planet == 6) && (stationDay - transitDay) > 90.0d)))
                        {
                            // Solves for the day the longitude reaches targetDeg between (day,
                            // prevDeg) and (stationDay, stationDeg), returning it in transitDay.
                            astro.FindDayOfDegreeDamped(day, prevDeg, stationDay, stationDeg, ref transitDay, targetDeg
                                , planet);
                            if (!degrees.Contains(count))
                            {
                                degrees.Add(count, targetDeg);
                            }
                            else
                            {
                                degrees[count] = targetDeg;
                            }
                            if (!dayNums.Contains(count))
                            {
                                dayNums.Add(count, transitDay);
                            }
                            else
                            {
                                dayNums[count] = transitDay;
                            }
                            // The value stored here is a boxed byte, whereas station rows and the
                            // two helper branches store int values.
                            if (!directions.Contains(count))
                            {
                                directions.Add(count, direction);
                            }
                            else
                            {
                                directions[count] = direction;
                            }
                            // Only planets 3 and 6 move the search start up to each found
                            // crossing. For other bodies, day and prevDeg stay at the start of the
                            // run until the station is reached.
                            if (planet == 3 || planet == 6)
                            {
                                prevDeg = targetDeg;
                                day = transitDay;
                            }
                            count += 1;
                            targetDeg = astro.NextBoundary(targetDeg, step);
                            if (day >= endDay)
                            {
                                break;
                            }
                        }
                        // After the boundaries in this run are done, the station itself is
                        // appended as code 2 when withStations is set.
                        if (day < endDay)
                        {
                            if (withStations)
                            {
                                if (!degrees.Contains(count))
                                {
                                    degrees.Add(count, stationDeg);
                                }
                                else
                                {
                                    degrees[count] = stationDeg;
                                }
                                if (!dayNums.Contains(count))
                                {
                                    dayNums.Add(count, stationDay);
                                }
                                else
                                {
                                    dayNums[count] = stationDay;
                                }
                                if (!directions.Contains(count))
                                {
                                    directions.Add(count, 2);
                                }
                                else
                                {
                                    directions[count] = 2;
                                }
                                count += 1;
                            }
                        }
                    }

                    else
                    {
                        // Decreasing run, mirrored: boundaries go downward, the bracket test is
                        // reversed and the station is appended as code 3. day and prevDeg are not
                        // advanced inside this loop.
                        targetDeg = astro.PreviousBoundary(targetDeg, step);
                        // For example, if the target is 0 with prevDeg 10 and station 355, then
                        // 355−0 = 355 (above 180, so behind) and 10−0 = 10 (ahead), so 0 is
                        // solved.
                        while (day < endDay && (((stationDeg - targetDeg) < 0.0d && (stationDeg - targetDeg) > -180.0d || ((stationDeg - targetDeg) > 180.0d)) &&
                                            (((prevDeg - targetDeg) > 0.0d && (prevDeg - targetDeg) < 180.0d) || ((prevDeg - targetDeg) < -180.0d))))
                        {
                            astro.FindDayOfDegreeDamped(day, prevDeg, stationDay, stationDeg, ref transitDay, targetDeg, planet);
                            if (!degrees.Contains(count))
                            {
                                degrees.Add(count, targetDeg);
                            }
                            else
                            {
                                degrees[count] = targetDeg;
                            }
                            if (!dayNums.Contains(count))
                            {
                                dayNums.Add(count, transitDay);
                            }
                            else
                            {
                                dayNums[count] = transitDay;
                            }
                            if (!directions.Contains(count))
                            {
                                directions.Add(count, direction);
                            }
                            else
                            {
                                directions[count] = direction;
                            }
                            count += 1;
                            targetDeg = astro.PreviousBoundary(targetDeg, step);
                            if (day >= endDay)
                            {
                                break;
                            }
                        }
                        if (day < endDay)
                        {
                            if (withStations)
                            {
                                if (!degrees.Contains(count))
                                {
                                    degrees.Add(count, stationDeg);
                                }
                                else
                                {
                                    degrees[count] = stationDeg;
                                }
                                if (!dayNums.Contains(count))
                                {
                                    dayNums.Add(count, stationDay);
                                }
                                else
                                {
                                    dayNums[count] = stationDay;
                                }
                                if (!directions.Contains(count))
                                {
                                    directions.Add(count, 3);
                                }

                                else
                                {
                                    directions[count] = 3;
                                }
                                count += 1;
                            }
                        }
                    }
                    // The next pass starts from this station, searching again one day after it.
                    prevDeg = stationDeg;
                    day = stationDay;
                }
            }
            // With no events, the tables stay empty except degrees[0], which gets the last
            // longitude reached (the start longitude if the loop never ran), while 0 is still
            // returned.
            if (count == 0)
            {
                degrees.Add(count, prevDeg);
            }

            return count;
        }
        /// <summary>
        /// Forward-only search. Planet 0 starts from CalcAscendant and others from
        /// CalcPlanetDegreeRetro. Each pass takes the next boundary from NextDegreeForward, records
        /// it, solves its day and continues from there, with the station arguments left at 0. Rows
        /// are added with keys from 0, so the tables must arrive without those keys;
        /// CalcPlanetTransits passes fresh ones. The loop test comes before each row, so the last
        /// day stored can be at or past endDay.
        /// </summary>
        private int CalcSunMoonTransits(byte planetNo, double endDay, double day, ref System.Collections.Hashtable dayNums,
   ref System.Collections.Hashtable degrees, byte step)
        {
            Astronomy astro = new Astronomy();
            byte planet = planetNo;
            double speed = 0.0d;
            double transitDay = day;
            double stationDay = 0.0d;
            double stationDeg = 0.0d;
            double nextDeg = 0.0d;
            int retroOption = 1;
            double prevDeg = 0.0d;
            if (planetNo == 0)
            {
                prevDeg = astro.CalcAscendant(transitDay);
            }
            else
            {
                prevDeg = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(transitDay + GlobalFunction.JD_Epoch, planet, ref speed, retroOption, GlobalFunction.OptRahu);
            }
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                prevDeg = prevDeg + astro.LahiriAyanamsa(transitDay) + astro.Nutation(transitDay) - astro.SelectedAyanamsa(transitDay, GlobalFunction.OptAyanamsaIndex);
            }
            int count = 0;
            // Pulls the reference 0.1° back, so 120.0 becomes 119.9, before the first
            // NextDegreeForward step.
            nextDeg = Astronomy.Modulo(prevDeg - 0.1d, 360.0d);
            while (day < endDay)
            {
                nextDeg = this.NextDegreeForward(nextDeg, step);
                degrees.Add(count, nextDeg);
                astro.FindDayOfDegreeDamped(day, prevDeg, stationDay, stationDeg, ref transitDay,
                    nextDeg, planet);
                dayNums.Add(count, transitDay);
                day = transitDay;
                prevDeg = nextDeg;
                count++;
            }
            return count;

        }

        /// <summary>
        /// Backward-only counterpart: the reference starts 0.1° ahead, and NextDegreeBackward
        /// supplies each lower boundary. A crossing past endDay stops the loop before its day is
        /// stored. Its degree was already added, so degrees can hold one more row than dayNums, and
        /// the returned count matches dayNums.
        /// </summary>
        private int CalcNodeTransits(byte planetNo, double endDay,
    double day, ref System.Collections.Hashtable dayNums, ref System.Collections.Hashtable degrees,
    byte step)
        {
            Astronomy astro = new Astronomy();
            byte planet = planetNo;
            double speed = 0.0d;
            double transitDay = day;
            double stationDay = 0.0d;
            double stationDeg = 0.0d;
            double nextDeg = 0.0d;
            int retroOption = 1;
            double prevDeg = 0.0d;
            prevDeg = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(transitDay + GlobalFunction.JD_Epoch, planet, ref speed, retroOption, GlobalFunction.OptRahu);
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                prevDeg = prevDeg + astro.LahiriAyanamsa(transitDay) + astro.Nutation(transitDay) - astro.SelectedAyanamsa(transitDay, GlobalFunction.OptAyanamsaIndex);
            }
            int count = 0;
            nextDeg = Astronomy.Modulo(prevDeg + 0.1d, 360.0d);
            while (day < endDay)
            {
                nextDeg = this.NextDegreeBackward(nextDeg, step);
                degrees.Add(count, nextDeg);
                astro.FindDayOfDegreeDamped(day, prevDeg, stationDay, stationDeg, ref transitDay
                    , nextDeg, planet);
                if (transitDay > endDay)
                {
                    break;
                }
                dayNums.Add(count, transitDay);
                day = transitDay;
                prevDeg = nextDeg;
                count += 1;
            }

            return count;
        }


        /// <summary>
        /// Lists successive NextRiseSet events for PlnNo from piday up to sixteen months later less
        /// a day. Each day number goes into pdayNum and the RiseSet flag for PlnNo into pRetroFlag,
        /// under keys from 0, and the row count is returned.
        /// </summary>
        public int CallPlanetCombustReport(DtType piday, byte PlnNo,
out Hashtable pdayNum, out Hashtable pRetroFlag)
        {
            int result = 0;
            pdayNum = new Hashtable();
            pRetroFlag = new Hashtable();
            Astronomy Suryastha = new Astronomy();

            Suryastha.InitCombust();
            GlobalFunction.Lmt1 = 10964.00000d;
            double jd = Suryastha.Days(piday, GlobalFunction.ActiveSet.TOB);
            double d = 0d;
            double dt = 0;

            // When HorizonCombust returns 1, the first-approximation search starts 25 days before
            // jd instead of at jd.
            byte PlanetOrSun = Suryastha.HorizonCombust(jd, PlnNo, ref d);
            if (PlanetOrSun == 1) dt = (25d);

            jd = Suryastha.FirstAproxDayNum(jd - dt, PlnNo);

            // A start on the 15th ends on the 14th sixteen months on. Both ends are turned into
            // day numbers at ActiveSet.TOB via dd/MM/yyyy strings handed to DtType.
            DateTime dt1 = new DateTime(piday.Year, piday.Month, piday.Day);
            DateTime dt2 = dt1.AddMonths(16);
            dt2 = dt2.AddDays(-1);
            DtType pday;
            pday = new DtType();
            pday.StrToDtType(dt2.ToString("dd/MM/yyyy"));

            double d1 = Suryastha.Days(pday, GlobalFunction.ActiveSet.TOB);
            pday.StrToDtType(dt1.ToString("dd/MM/yyyy"));
            double d2 = Suryastha.Days(pday, GlobalFunction.ActiveSet.TOB);
            int i = 0;
            // Each event is stored before the loop test, so the last one may fall past d1. The
            // loop also stops after storing an event that lands more than 100 days before the
            // start day d2.
            while (jd < d1)
            {
                jd = Suryastha.NextRiseSet(jd, PlnNo);
                pdayNum.Add(i, jd);
                pRetroFlag.Add(i, Suryastha.RiseSet[PlnNo]);
                i++;
                if (jd < d2 && (d2 - jd) > 100) break;

            }
            result = i;
            return result;
        }

        /// <summary>
        /// For each date in AddMonths months from piday, on weekday values 0, 2 and 6 only, finds
        /// when the Moon is in nakshatra index 4, 13 or 22 between that sunrise and the next. It
        /// then narrows that window to where the tithi within the fortnight is 1, 6 or 11. Starts
        /// and ends go into separate tables under shared keys counted from 2. pDayArr holds the
        /// date for every key, and the Day tables hold the weekday.
        /// </summary>
        public int CallDwipushkarYogaReport(DtType piday,
     int AddMonths,
     out Hashtable pDayArr,
     out Hashtable pYStart,
     out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            Astronomy dt = new Astronomy();
            int i;
            TmType tm = new TmType();
            // Noon is used only to get a day number for the date; SunRise then finds that day's
            // sunrise from it.
            tm.Hour = 12;
            tm.Minute = 0;
            tm.Second = 0;

            double d21 = 0;

            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();

            double ard = 0;

            short SunTithiDeg;
            short SunTithiDeg1;
            short MooonTithiDeg;
            short MooonTithiDeg1;

            double startHr = 0;

            // These shared settings stay changed after the report returns.
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964.00000d;

            int i1 = 2;
            double Ystart = 0;
            double Yend = 0;
            double d9 = 0;
            try
            {
                DateTime Dm1, Dm2;
                Dm1 = new DateTime(piday.Year, piday.Month, piday.Day);
                Dm2 = Dm1.AddMonths(AddMonths);
                Dm2 = Dm2.AddDays(-1);
                // d3 counts the days in the span. For example, from the 10th of a 31-day month
                // with AddMonths 1, the end is the 9th of the next month and d3 is 31.
                int d3 = Dm2.Subtract(Dm1).Days + 1;

                for (i = 0; i < d3; i++)
                {
                    ard = dt.Days(piday, tm);
                    sunRiseDays = dt.SunRise(ard);
                    d21 = sunRiseDays;
                    // The weekday value comes from the sunrise day number shifted by dZone/360 and
                    // wrapped into 0–6.
                    weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0d - 1d, 7d);
                    if (weekDay == 0 || weekDay == 2 || weekDay == 6)
                    {
                        nextSunRiseDays = dt.SunRise(sunRiseDays + 1.5d);
                        MonDeg = dt.CalcDegreePanchang(2, sunRiseDays);
                        // Moon longitude × 3/40 is longitude ÷ 13.333°, giving a nakshatra index
                        // from 0 to 26. For example, 60° gives floor(4.5) = 4.
                        MooonTithiDeg1 = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360.0d) * 3.000000d / 40.000000d);

                        Ystart = 0;
                        Yend = 0;


                        // If the index at sunrise is 4, 13 or 22, the window opens at sunrise and
                        // closes at the next boundary ((index+1)×40/3°) or the next sunrise,
                        // whichever is earlier. CalculateTransit mode 2 is used with Moon
                        // longitude targets here.
                        switch (MooonTithiDeg1)
                        {
                            //If yes Check date
                            case 4:
                            case 13:
                            case 22:

                                Ystart = sunRiseDays;
                                d9 = CalculateTransit(d21, (MooonTithiDeg1 + 1) * 40.000000f / 3f, 2, 1);
                                if (d9 > nextSunRiseDays)
                                {
                                    Yend = nextSunRiseDays;
                                }
                                else
                                {
                                    Yend = d9;
                                }

                                break;
                            default:
                                MonDeg = dt.CalcDegreePanchang(2, nextSunRiseDays);// 'Moon Nakshatra at sunrise
                                MooonTithiDeg = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360.0d) * 3.000000d / 40.000000d);  //'Nakshatra No
                                // If the index at the next sunrise is one of them, the window runs
                                // from the Moon's entry at index×40/3° to the next sunrise.
                                switch (MooonTithiDeg)
                                {
                                    case 4:
                                    case 13:
                                    case 22:
                                        Yend = nextSunRiseDays;
                                        d9 = CalculateTransit(d21, MooonTithiDeg * 40.000000f / 3f, 2, 1);
                                        Ystart = d9;
                                        break;
                                    default:
                                        //If yes Check date next
                                        if (((MooonTithiDeg - MooonTithiDeg1 + 27) % 27) == 2)
                                        {
                                            // If the index at the next sunrise is two past the
                                            // sunrise index (mod 27) and is 5, 14 or 23, the
                                            // target nakshatra begins and ends within the day. For
                                            // example, 3 at sunrise and 5 at the next sunrise give
                                            // a window from 53.33° (4×40/3) to 66.67° (5×40/3).
                                            // Any other case leaves no window.
                                            switch (MooonTithiDeg)
                                            {
                                                case 5:
                                                case 14:
                                                case 23:
                                                    d9 = CalculateTransit(d21, (MooonTithiDeg1 + 1) * 40.000000f / 3f, 2, 1);
                                                    Ystart = d9;
                                                    d9 = CalculateTransit(d21, (MooonTithiDeg % 27) * 40.000000f / 3f, 2, 1);
                                                    Yend = d9;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            Yend = 0;
                                            Ystart = 0;
                                        }

                                        break;

                                }
                                break;
                        }

                        //'start
                        if (Ystart != 0)
                        {

                            SunDeg = dt.CalcDegreePanchang(1, Ystart);
                            MonDeg = dt.CalcDegreePanchang(2, Ystart);
                            // (Moon − Sun) mod 360 ÷ 12 gives the tithi from 0 to 29. The quotient
                            // by 15 (0 or 1) is kept in MooonTithiDeg1, and the remainder 0–14 is
                            // the tithi within the fortnight. For example, an elongation of 200°
                            // gives 16, so fortnight 1 and tithi 1.
                            SunTithiDeg = ((short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.000000d) / 12.000000d));
                            MooonTithiDeg1 = (short)(SunTithiDeg / 15);
                            SunTithiDeg %= 15;
                            // If the window starts in tithi 1, 6 or 11, the end is pulled back to
                            // that tithi's end, at elongation (tithi + 1 + fortnight×15)×12°.
                            // CalculateTransit mode 3 is used with elongation targets here.
                            switch (SunTithiDeg)
                            {
                                case 1:
                                case 6:
                                case 11:
                                    startHr = CalculateTransit(Ystart, ((SunTithiDeg + 1) + (MooonTithiDeg1) * 15) * 12.000000d, 3, 1);
                                    if (Yend > startHr)
                                    {
                                        Yend = startHr;
                                    }
                                    break;
                                default:
                                    // Otherwise the tithi at the window end decides: if it is 1, 6
                                    // or 11, the start moves up to where that tithi begins.
                                    SunDeg = dt.CalcDegreePanchang(1, Yend);
                                    MonDeg = dt.CalcDegreePanchang(2, Yend);
                                    SunTithiDeg1 = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.000000d) / 12.000000d);
                                    MooonTithiDeg = (short)(SunTithiDeg1 / 15);
                                    SunTithiDeg1 %= 15;
                                    switch (SunTithiDeg1)
                                    {
                                        case 1:
                                        case 6:
                                        case 11:
                                            startHr = CalculateTransit(Ystart, ((SunTithiDeg1 + (MooonTithiDeg * 15)) * 12.000000d), 3, 1);
                                            if (Ystart < startHr)
                                            {
                                                Ystart = startHr;
                                            }
                                            break;
                                        default:
                                            // If the end tithi is two past a start tithi of 0, 5
                                            // or 10, the qualifying tithi lies wholly inside, and
                                            // both edges become its boundaries. For example, start
                                            // 5 and end 7 in fortnight 0 give 72° to 84°. Any
                                            // other mix clears the window.
                                            if ((SunTithiDeg1 - SunTithiDeg) == 2)
                                            {
                                                switch (SunTithiDeg)
                                                {
                                                    case 0:
                                                    case 5:
                                                    case 10:
                                                        Ystart = CalculateTransit(Ystart, (SunTithiDeg + 1 + MooonTithiDeg1 * 15) * 12.000000d, 3, 1);
                                                        Yend = CalculateTransit(Ystart, (SunTithiDeg1 + (MooonTithiDeg * 15)) * 12.000000d, 3, 1);
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                Yend = 0;
                                                Ystart = 0;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }

                        // d21 goes by reference to CalcTime before serving as the base below, so
                        // each edge becomes (edge − d21)×24 hours plus d9, using d21 as it stands
                        // after that call.
                        d9 = CalcTime(ref d21);
                        if (Ystart > 0)
                        {
                            // Start and end each take their own key from i1, so a key appears in
                            // pYStart or pYEnding but not both, and pDayArr has every key.
                            pDayArr.Add(i1, piday);
                            Ystart = ((Ystart - d21) * 24.000000d) + (d9);
                            pYStart.Add(i1, Ystart);
                            pYStartDay.Add(i1, weekDay);
                            i1 += 1;
                        }
                        if (Yend > 0)
                        {
                            pDayArr.Add(i1, piday);
                            Yend = ((Yend - d21) * 24.000000d) + (d9);
                            pYEnding.Add(i1, Yend);
                            pYEndingDay.Add(i1, weekDay);
                            i1 += 1;
                        }
                    }

                    // The date advances every day, whether or not the weekday qualified.
                    // sunRiseDays and weekDay are recomputed at the top of the next pass.
                    piday = dt.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);

                }


            }
            catch (Exception ex)
            {
            }
            // Returns the next unused key, which is the number of rows plus 2, also when an
            // exception ended the loop early.
            return i1;
        }



        #region Tripushkar
        /// <summary>
        /// Uses the same date loop, weekday filter, tithi narrowing, time conversion and key scheme
        /// as CallDwipushkarYogaReport. The nakshatra indexes sought are 2, 6, 11, 15, 20 and 24,
        /// and the two-day case accepts 3, 7, 12, 16, 21 or 25 at the next sunrise.
        /// </summary>
        public int CallTripushkarYogaReport(DtType piday,
    int AddMonths,
    out Hashtable pDayArr,
    out Hashtable pYStart,
    out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {

            Astronomy dt = new Astronomy();
            int i;
            TmType tm = new TmType();

            double d21 = 0;

            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();

            double ard = 0;
            double d9 = 0;
            short SunTithiDeg;
            short SunTithiDeg1;
            short MooonTithiDeg;
            short MooonTithiDeg1;

            int i1 = 2;

            double startHr = 0;
            double Ystart = 0;
            double Yend = 0;
            try
            {
                DateTime Dm1, Dm2;
                Dm1 = new DateTime(piday.Year, piday.Month, piday.Day);
                Dm2 = Dm1.AddMonths(AddMonths);
                Dm2 = Dm2.AddDays(-1);
                int d3 = Dm2.Subtract(Dm1).Days + 1;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964.00000d;
                tm.Hour = 12;
                tm.Minute = 0;
                tm.Second = 0;

                for (i = 0; i < d3; i++)
                {
                    ard = dt.Days(piday, tm);
                    sunRiseDays = dt.SunRise(ard);
                    d21 = sunRiseDays;
                    weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0d - 1d, 7d);
                    if (weekDay == 0 || weekDay == 2 || weekDay == 6)
                    {
                        nextSunRiseDays = dt.SunRise(sunRiseDays + 1.5d);
                        MonDeg = dt.CalcDegreePanchang(2, sunRiseDays);
                        MooonTithiDeg1 = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360.0d) * 3.000000d / 40.000000d);

                        Ystart = 0;
                        Yend = 0;

                        // If the index at sunrise is already in the set, the window runs from
                        // sunrise to that nakshatra's end or the next sunrise, whichever is
                        // earlier.
                        switch (MooonTithiDeg1)
                        {
                            //If yes Check date
                            case 2:
                            case 6:
                            case 11:
                            case 15:
                            case 20:
                            case 24:

                                Ystart = sunRiseDays;
                                d9 = CalculateTransit(d21, (MooonTithiDeg1 + 1) * 40.000000f / 3f, 2, 1);
                                if (d9 > nextSunRiseDays)
                                {
                                    Yend = nextSunRiseDays;
                                }
                                else
                                {
                                    Yend = d9;
                                }

                                break;

                            default:

                                MonDeg = dt.CalcDegreePanchang(2, nextSunRiseDays);// 'Moon Nakshatra at sunrise
                                MooonTithiDeg = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360.0d) * 3.000000d / 40.000000d);  //'Nakshatra No
                                switch (MooonTithiDeg)
                                {
                                    case 2:
                                    case 6:
                                    case 11:
                                    case 15:
                                    case 20:
                                    case 24:

                                        Yend = nextSunRiseDays;
                                        d9 = CalculateTransit(d21, MooonTithiDeg * 40.000000f / 3f, 2, 1);
                                        Ystart = d9;
                                        break;
                                    default:

                                        //If yes Check date next
                                        if (((MooonTithiDeg - MooonTithiDeg1 + 27) % 27) == 2)
                                        {
                                            // For example, index 1 at sunrise and 3 at the next
                                            // sunrise put all of index 2 inside the day, from
                                            // 26.67° to 40°.
                                            switch (MooonTithiDeg)
                                            {
                                                case 3:
                                                case 7:
                                                case 12:
                                                case 16:
                                                case 21:
                                                case 25:

                                                    d9 = CalculateTransit(d21, (MooonTithiDeg1 + 1) * 40.000000f / 3f, 2, 1);
                                                    Ystart = d9;
                                                    d9 = CalculateTransit(d21, (MooonTithiDeg % 27) * 40.000000f / 3f, 2, 1);
                                                    Yend = d9;
                                                    break;

                                            }
                                        }
                                        else
                                        {
                                            Yend = 0;
                                            Ystart = 0;
                                        }
                                        break;

                                }
                                break;
                        }

                        //'start
                        if (Ystart != 0)
                        {

                            SunDeg = dt.CalcDegreePanchang(1, Ystart);
                            MonDeg = dt.CalcDegreePanchang(2, Ystart);
                            // Tithi narrowing is identical to the other report: the window is kept
                            // only where the fortnight tithi is 1, 6 or 11, using elongation ÷ 12
                            // with the fortnight split off by 15.
                            SunTithiDeg = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.000000d) / 12.000000d);
                            MooonTithiDeg1 = (short)(SunTithiDeg / 15);
                            SunTithiDeg %= 15;
                            switch (SunTithiDeg)
                            {
                                case 1:
                                case 6:
                                case 11:
                                    startHr = CalculateTransit(Ystart, ((SunTithiDeg + 1) + (MooonTithiDeg1) * 15) * 12.000000d, 3, 1);
                                    if (Yend > startHr)
                                    {
                                        Yend = startHr;
                                    }
                                    break;
                                default:
                                    SunDeg = dt.CalcDegreePanchang(1, Yend);
                                    MonDeg = dt.CalcDegreePanchang(2, Yend);
                                    SunTithiDeg1 = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.000000d) / 12.000000d);
                                    MooonTithiDeg = (short)(SunTithiDeg1 / 15);
                                    SunTithiDeg1 %= 15;
                                    switch (SunTithiDeg1)
                                    {
                                        case 1:
                                        case 6:
                                        case 11:
                                            startHr = CalculateTransit(Ystart, ((SunTithiDeg1 + (MooonTithiDeg * 15)) * 12.000000d), 3, 1);
                                            if (Ystart < startHr)
                                            {
                                                Ystart = startHr;
                                            }
                                            break;
                                        default:
                                            if ((SunTithiDeg1 - SunTithiDeg) == 2)
                                            {
                                                switch (SunTithiDeg)
                                                {
                                                    case 0:
                                                    case 5:
                                                    case 10:
                                                        Ystart = CalculateTransit(Ystart, (SunTithiDeg + 1 + MooonTithiDeg1 * 15) * 12.000000d, 3, 1);
                                                        Yend = CalculateTransit(Ystart, (SunTithiDeg1 + (MooonTithiDeg * 15)) * 12.000000d, 3, 1);
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                Yend = 0;
                                                Ystart = 0;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }

                        // Edges become hours after the sunrise day number d21 plus CalcTime's
                        // value, each with its own key from i1.
                        d9 = CalcTime(ref d21);
                        if (Ystart > 0)
                        {
                            pDayArr.Add(i1, piday);
                            Ystart = ((Ystart - d21) * 24.00000d) + (d9);
                            pYStart.Add(i1, Ystart);
                            pYStartDay.Add(i1, weekDay);
                            i1 += 1;
                        }
                        if (Yend > 0)
                        {
                            pDayArr.Add(i1, piday);
                            Yend = ((Yend - d21) * 24.000000d) + (d9);
                            pYEnding.Add(i1, Yend);
                            pYEndingDay.Add(i1, weekDay);
                            i1 += 1;
                        }
                    }

                    piday = dt.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    weekDay = (short)((weekDay + 1) % 7);

                }
            }
            catch (Exception ex)
            {
            }
            return i1;
        }
        #endregion Tripushkar
        #region Gand
        /// <summary>
        /// Walks every date in the span, with no weekday filter, and times each nakshatra boundary
        /// the Moon crosses between sunrise and the next sunrise. Entering index 26, 8 or 17 is
        /// stored in pYStart and entering 1, 10 or 19 in pYEnding, so each window spans two
        /// adjacent indexes such as 8 and 9. Keys start at 0 and also advance once per date, so
        /// they have gaps.
        /// </summary>
        public int CallGandMoolNakshatra(DtType piday,
    int AddMonths,
    out Hashtable pDayArr,
    out Hashtable pYStart,
    out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {

            Astronomy dt = new Astronomy();
            int i;

            TmType tm = new TmType();

            double startHr = 0, endHr = 0;

            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();

            double ard = 0;
            short MooonTithiDeg;
            short dayOfWeek;
            int i1 = 0;
            try
            {
                DateTime Dm1, Dm2;
                Dm1 = new DateTime(piday.Year, piday.Month, piday.Day);
                Dm2 = Dm1.AddMonths(AddMonths);
                Dm2 = Dm2.AddDays(-1);
                int d3 = Dm2.Subtract(Dm1).Days + 1;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964.00000d;

                tm.Hour = 12;
                tm.Minute = 0;
                tm.Second = 0;
                for (i = 0; i < d3; i++)
                {
                    ard = dt.Days(piday, tm);
                    sunRiseDays = dt.SunRise(ard);
                    nextSunRiseDays = dt.SunRise(sunRiseDays + 1.5d);
                    dayOfWeek = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.00d - 1d, 7d);

                    SunDeg = dt.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = dt.CalcDegreePanchang(2, sunRiseDays);

                    MooonTithiDeg = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360.0d) * 3.000000d / 40.000000d);

                    // nakshatraAtSunrise is the 1-based label of the sunrise nakshatra, (index+1)
                    // mod 27 with 0 replaced by 27.
                    nakshatraAtSunrise = (short)Astronomy.Modulo(MooonTithiDeg + 1.00000d, 27.00000d);
                    if (nakshatraAtSunrise == 0) nakshatraAtSunrise = 27;
                    nakshatraEnd = sunRiseDays;
                    // startHr is the index entered next, (index + 1) mod 27, so 26 wraps to 0. Its
                    // boundary is startHr × 40/3°: index 8 gives startHr 9 and a 120° target.
                    startHr = Astronomy.Modulo(MooonTithiDeg + 1.00000d, 27.00000d);
                    endHr = CalculateTransit(nakshatraEnd, startHr * 40.000000d / 3d, 2, 1);
                    // endHr goes by reference to CalcTime, and the loop test against
                    // nextSunRiseDays sees it as left by that call. nakshatraEnd holds CalcTime's
                    // result for storage.
                    nakshatraEnd = CalcTime(ref endHr);

                    // Handles every boundary before the next sunrise, so one date can yield more
                    // than one row.
                    while (endHr < nextSunRiseDays)
                    {
                        // nakshatraEnd passes through CheckSunRiseEvent by reference before it is
                        // stored.
                        CheckSunRiseEvent(ref nakshatraEnd);

                        if (startHr == 26.00000 || (startHr == 8d || startHr == 17d))
                        {
                            pDayArr.Add(i1, piday);
                            pYStart.Add(i1, nakshatraEnd);
                            pYStartDay.Add(i1, dayOfWeek);
                            i1 += 1;
                        }
                        if (startHr == 1.00000 || (startHr == 10d || startHr == 19d))
                        {
                            pDayArr.Add(i1, piday);
                            pYEnding.Add(i1, nakshatraEnd);
                            pYEndingDay.Add(i1, dayOfWeek);
                            i1 += 1;
                        }

                        // The next search starts from this boundary, and startHr advances with
                        // wrap, 26 going to 0.
                        nakshatraEnd = endHr;
                        startHr = Astronomy.Modulo(startHr + 1.00000d, 27.00000d);

                        nakshatraAtSunrise = (short)startHr;
                        if (nakshatraAtSunrise == 0) nakshatraAtSunrise = 27;
                        endHr = CalculateTransit(nakshatraEnd, startHr * 40.000000d / 3d, 2, 1);
                        nakshatraEnd = CalcTime(ref endHr);
                    }

                    piday = dt.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    // This extra increment per date leaves unused keys between dates.
                    i1 += 1;
                }

            }
            catch (Exception ex) { }
            return i1;
        }
        #endregion Gand

        #region Panchak
        /// <summary>
        /// For each date in the span, times the Moon's next 30° sign boundary after sunrise and
        /// checks the sign at the next sunrise. Entering index 10 with sign 11 at the next sunrise
        /// is stored as a start, and entering index 0 with sign 1 as an end, so a window covers
        /// signs 11 and 12. result is the shared key; it advances per row and once per date, and is
        /// returned.
        /// </summary>
        public int CallPanchak(DtType piday,
    int AddMonths,
    out Hashtable pDayArr,
    out Hashtable pYStart,
    out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
        {
            Astronomy dt = new Astronomy();
            int i;
            TmType tm = new TmType();

            int result = 0;
            int moonSign;
            short dayOfWeek;
            double startHr = 0, endHr = 0;

            pDayArr = new Hashtable();
            pYStart = new Hashtable();
            pYEnding = new Hashtable();
            pYStartDay = new Hashtable();
            pYEndingDay = new Hashtable();

            double ard = 0;
            try
            {
                DateTime Dm1, Dm2;
                Dm1 = new DateTime(piday.Year, piday.Month, piday.Day);
                Dm2 = Dm1.AddMonths(AddMonths);
                Dm2 = Dm2.AddDays(-1);
                int d3 = Dm2.Subtract(Dm1).Days + 1;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964.00000d;

                tm.Hour = 12;
                tm.Minute = 0;
                tm.Second = 0;
                for (i = 0; i < d3; i++)
                {
                    ard = dt.Days(piday, tm);
                    sunRiseDays = dt.SunRise(ard);
                    nextSunRiseDays = dt.SunRise(sunRiseDays + 1.5d);
                    dayOfWeek = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.00d - 1d, 7d);

                    SunDeg = dt.CalcDegreePanchang(1, sunRiseDays);
                    MonDeg = dt.CalcDegreePanchang(2, sunRiseDays);

                    // Gives the 1-based sign from 1 to 12 as Moon longitude ÷ 30; for example,
                    // 290° gives 10.
                    moonSign = (short)System.Math.Floor(MonDeg / 30.000000d) + 1;

                    moonSignEnd = sunRiseDays - 0.00001d;
                    // startHr is the 0-based index of the sign entered next, with sign 12 wrapping
                    // to 0, so its boundary is startHr × 30°. Sign 10 gives 10 and a 300° target.
                    startHr = Astronomy.Modulo(moonSign, 12);
                    endHr = CalculateTransit(moonSignEnd, startHr * 30.000000d, 2, 1);
                    moonSignEnd = CalcTime(ref endHr);
                    MonDeg = dt.CalcDegreePanchang(2, nextSunRiseDays);
                    moonSign = (short)(System.Math.Floor(MonDeg / 30d) + 1d);

                    // A start needs the boundary into index 10 and sign 11 at the next sunrise, so
                    // the crossing falls within this day. For example, 290° at sunrise and 305° at
                    // the next sunrise.
                    if (startHr == 10 && moonSign == 11)
                    {
                        CheckSunRiseEvent(ref moonSignEnd);

                        pDayArr.Add(result, piday);
                        pYStart.Add(result, moonSignEnd);
                        pYStartDay.Add(result, dayOfWeek);
                        result += 1;
                    }
                    // An end needs the boundary at 0° and sign 1 at the next sunrise.
                    if (startHr == 0 && moonSign == 1)
                    {

                        CheckSunRiseEvent(ref moonSignEnd);
                        pDayArr.Add(result, piday);
                        pYEnding.Add(result, moonSignEnd);
                        pYEndingDay.Add(result, dayOfWeek);
                        result += 1;
                    }

                    piday = dt.DatePlus(piday, 1);
                    sunRiseDays = nextSunRiseDays;
                    // Advances once per date, so keys between dates are left unused.
                    result++;


                }


            }
            catch (Exception ex) { }
            return result;
        }
        #endregion Panchak
    }
}
