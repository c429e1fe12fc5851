/*
 * Builds the tables behind several regional calendar reports: sign end times per day, the Moon's
 * degree with tithi and month values per day, planet positions every five days or every month next
 * to regional calendar values, and sunrise and sunset times. Each report method works the same
 * way. It saves OptCalculationMode (and OptCalanderMode where it switches calendars), sets shared
 * GlobalFunction options, walks forward from the given date, and fills collections keyed by the
 * 0-based loop index before restoring the saved modes. The methods also write Panchang fields such
 * as weekDay, sunRiseDays, nextSunRiseDays, tithiEnd and tithiAtSunrise, and read MonDeg, SunDeg,
 * workInt3 and workInt4, so later calls see what earlier ones left. OptCalanderMode is set
 * immediately before each CallAfterCalanderChange call, because that call's results depend on the
 * mode in force.
 */
using System;
using System.Collections;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Produces one entry per day from piday to the end of its month. Each entry holds the date
        /// string, a weekday number and twelve LagnaEndTime values for signs 1 to 12. All three
        /// hashtables share the same 0-based day keys. The ayanamsa is returned once, for the start
        /// date only.
        /// </summary>
        public void CallAscEnding1Report(DtType piday, out System.Collections.Hashtable pDayArr, out System.Collections.Hashtable pDay, out System.Collections.Hashtable pRashiArr, out double pAyanDeg, out ushort pAyanIndex)
        {
            Astronomy pobjAstro = new Astronomy();
            pDay = new System.Collections.Hashtable();
            pDayArr = new System.Collections.Hashtable();
            pRashiArr = new System.Collections.Hashtable();
            double[] plstPosition = new double[12];
            int plngI = 0;
            double JD = 0;
            pobjAstro.filopt_new(piday.Year);
            // The month length comes from monthDays after filopt_new has run for the year, and
            // February is forced to 29 in a leap year. With a 31-day month and a start on day 10,
            // Days is 31 - 10 + 1 = 22.
            int Day = pobjAstro.monthDays[piday.Month];
            if (piday.Month == 2 && GlobalFunction.LeapYear(piday.Year))
            {
                Day = 29;
            }
            int Days = Day - piday.Day + 1;
            // OptSunRise and Lmt1 are set here and are not restored when the method returns.
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            // bakTOB is a class field set to noon here. The Days calls in this method use
            // ActiveSet.TOB, not bakTOB.
            bakTOB.Hour = 12;
            bakTOB.Minute = 0;
            bakTOB.Second = 0;
            // The previous calculation mode is kept so it can be put back after the loop.
            System.Boolean TmpBln = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);

            pAyanIndex = (ushort)pobjAstro.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
            // A positive OptAyanamsaIndex selects SelectedAyanamsa. Otherwise Lahiri plus nutation
            // is used.
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                pAyanDeg = pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
            }
            else
            {
                pAyanDeg = pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD);
            }
            for (plngI = 0; plngI < Days; plngI++)
            {
                JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
                // The weekday comes from JD shifted by dZone / 360 and by -1, reduced modulo 7.
                // The result is also stored in the weekDay field.
                weekDay = (short)Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
                pDayArr.Add(plngI, piday.DateToStr());
                pDay.Add(plngI, weekDay);      //'Key
                // A new array is needed for every day because the hashtable stores the array
                // reference. Reusing one array would make every key show the last day's values.
                plstPosition = null;
                plstPosition = new double[12];
                for (int i = 0; i < 12; ++i)
                {
                    plstPosition[i] = pobjAstro.LagnaEndTime(piday, (ushort)(i + 1));
                }
                pRashiArr.Add(plngI, plstPosition);
                // DatePlus moves one calendar day forward, so consecutive keys are consecutive
                // dates.
                piday = pobjAstro.DatePlus(piday, 1);
            }
            GlobalFunction.OptCalculationMode = TmpBln;
        }
        /// <summary>
        /// Single-day form of CallAscEnding1Report: it fills pAscDeg with LagnaEndTime for signs 1
        /// to 12 on piday. Unlike that method, it does not call filopt_new or compute an ayanamsa.
        /// </summary>
        public void CallAscEnding1ReportForCity(DtType piday, out double[] pAscDeg)
        {
            Astronomy pobjAstro = new Astronomy();
            pAscDeg = new double[12];
            double JD = 0;
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            bakTOB.Hour = 12;
            bakTOB.Minute = 0;
            bakTOB.Second = 0;
            System.Boolean TmpBln = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
            // The weekday is written only to the weekDay field. Callers that need it must read the
            // field after this call.
            weekDay = (short)Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
            for (int i = 0; i < 12; ++i)
            {
                pAscDeg[i] = pobjAstro.LagnaEndTime(piday, (ushort)(i + 1));
            }
            GlobalFunction.OptCalculationMode = TmpBln;
        }
        /// <summary>
        /// Produces one entry per day, starting from the date that GetSundayofCurrDate returns for
        /// piday. Each entry holds the date, the Moon's sign index and degree within the sign, and
        /// values from workInt4 and workInt3 - 1. The return value is the number of days filled.
        /// </summary>
        public int CallEphemeriesNationalCalendarMoonDegree(DtType piday, out System.Collections.Hashtable pDayArr, out System.Collections.Hashtable pPlanetDegArr, out System.Collections.Hashtable pRashiArr, out System.Collections.Hashtable tithiarr, out System.Collections.Hashtable Maharr)
        {
            Astronomy pobjAstro = new Astronomy();
            int origyear = piday.Year;
            System.DateTime dt = new System.DateTime(piday.Year, piday.Month, piday.Day);
            // The start date is replaced by the result of GetSundayofCurrDate. origyear keeps the
            // caller's year for the stop test below.
            dt = GetSundayofCurrDate(dt);
            piday.Year = dt.Year;
            piday.Month = dt.Month;
            piday.Day = dt.Day;
            TmType lstTime = new TmType();
            double SunRise, SunSet;
            double JD = 0;
            double Deg = 0;
            double TithiNo = 0, PrevTithiNo = 0;
            int plngDays = 0;
            int TithiIndex = 0;
            int intRashiIndex = 0;
            JD = 0;
            pobjAstro.filopt_new(piday.Year);
            // 400 is only an upper bound on the number of days. The usual exit is the break on the
            // year and weekday test.
            int Test1 = 400;
            int Test = Test1;
            pDayArr = new System.Collections.Hashtable();
            pPlanetDegArr = new System.Collections.Hashtable();
            pRashiArr = new System.Collections.Hashtable();
            tithiarr = new System.Collections.Hashtable();
            Maharr = new System.Collections.Hashtable();
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            lstTime.Hour = 12;
            lstTime.Minute = 0;
            lstTime.Second = 0;
            System.Boolean TmpBln = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            // The calendar mode is switched to NationalCalENDER for the whole loop and restored
            // from TmpByt at the end.
            byte TmpByt = GlobalFunction.OptCalanderMode;
            GlobalFunction.OptCalanderMode = (byte)PanchConst.NationalCalENDER;
            double[] Speed = new double[4];
            for (plngDays = 0; plngDays < Test; plngDays++)
            {
                // The weekDay read here was set at the end of the previous pass from that day's
                // TOB. On the first pass it is whatever an earlier call left in the field. The
                // loop stops once the date has passed into a later year than origyear and that
                // weekday value is 6.
                if (piday.Year > origyear && weekDay == 6)
                {
                    break;
                }
                // JD is taken at local noon (lstTime), and sunrise is found from there.
                JD = pobjAstro.Days(piday, lstTime);
                SunRise = pobjAstro.SunRise(JD);
                sunRiseDays = SunRise;
                // The search for the next sunrise starts 1.5 days after this sunrise. The result
                // closes the window in which tithi endings are counted for this day.
                nextSunRiseDays = pobjAstro.SunRise(sunRiseDays + 1.5);
                SunSet = pobjAstro.SunSet(SunRise);
                pobjAstro.TimeNum(SunSet);
                pobjAstro.TimeNum(SunRise);
                // Moon-minus-Sun elongation is divided into 12-degree tithi steps. An elongation
                // of 100 degrees gives floor(100 / 12) = 8.
                TithiIndex = (int)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 12);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
                // CalcNationalCalendar runs for each date before the tithi loop, and workInt4 and
                // workInt3 are read later for the same date.
                CalcNationalCalendar(piday);
                pDayArr.Add(plngDays, piday);
                tithiEnd = sunRiseDays;
                // The next tithi number wraps at 30. Index 8 gives 9, whose boundary is 9 * 12 =
                // 108 degrees. Index 29 gives 0, the 0-degree boundary.
                TithiNo = Astronomy.Modulo((TithiIndex + 1), 30);
                // CalculateTransit is asked for the time at which the elongation reaches TithiNo *
                // 12 degrees, searching from this day's sunrise. CalcTime then derives tithiEnd
                // from that time.
                double TransitTime = CalculateTransit(tithiEnd, TithiNo * 12, 3, 1);
                tithiEnd = CalcTime(ref TransitTime);
                // Each tithi that ends before the next sunrise is handled in turn. The search
                // start moves to the last transit and the target advances by one tithi, until a
                // transit falls at or after nextSunRiseDays.
                while (TransitTime < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref tithiEnd);
                    // sunRiseDays is overwritten with the transit time. After this loop the field
                    // no longer holds the day's sunrise.
                    sunRiseDays = TransitTime;
                    PrevTithiNo = TithiNo;
                    TithiNo = Astronomy.Modulo(TithiNo + 1, 30);
                    TransitTime = CalculateTransit(sunRiseDays, TithiNo * 12, 3, 1);
                    tithiEnd = CalcTime(ref TransitTime);

                    // tithiAtSunrise is the previous tithi folded into 1 to 15. PrevTithiNo 17
                    // gives 17 % 15 + 1 = 3.
                    if (TransitTime < nextSunRiseDays)
                        tithiAtSunrise = (short)(PrevTithiNo % 15 + 1);
                    else
                        break;
                }
                // JD is recomputed at ActiveSet.TOB for the Moon position. The weekday from this
                // JD is the one the next pass's stop test reads.
                JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
                weekDay = (short)Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
                // CalcValues returns the Moon's longitude and fills Speed, which is not used
                // afterwards.
                Deg = pobjAstro.CalcValues((byte)PanchConst.Moon, JD, ref Speed);
                // For a non-default ayanamsa, Lahiri plus nutation is added back and the selected
                // ayanamsa subtracted. This moves the longitude onto the chosen ayanamsa.
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    Deg = Deg + pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD) -
                            pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
                }
                // The sign index is 0-based. A longitude of 95.5 degrees gives index 3 and a
                // degree within the sign of 5.5.
                intRashiIndex = (int)(Math.Floor(Deg / 30) + 1 - 1);
                Deg = Astronomy.Modulo(Deg, 30);
                pRashiArr.Add(plngDays, intRashiIndex);
                pPlanetDegArr.Add(plngDays, Deg);
                // The month value is stored as workInt3 - 1.
                tithiarr.Add(plngDays, workInt4);
                Maharr.Add(plngDays, workInt3 - 1);
                piday = pobjAstro.DatePlus(piday, 1);
            }
            GlobalFunction.OptCalanderMode = TmpByt;
            GlobalFunction.OptCalculationMode = TmpBln;
            // plngDays counts the entries added, because the break happens before any Add for that
            // pass.
            return plngDays;
        }
        /// <summary>
        /// Same day walk and outputs as CallEphemeriesNationalCalendarMoonDegree, with Nepali tithi
        /// and month values added under the same keys.
        /// </summary>
        public int CallEphemeriesNational_NepaliCalendarMoonDegree(DtType piday, out System.Collections.Hashtable pDayArr, out System.Collections.Hashtable pPlanetDegArr, out System.Collections.Hashtable pRashiArr, out System.Collections.Hashtable tithiarr, out System.Collections.Hashtable Maharr, out System.Collections.Hashtable NepaliTithi, out System.Collections.Hashtable NepaliMah)
        {
            Astronomy pobjAstro = new Astronomy();
            int origyear = piday.Year;
            System.DateTime dt = new System.DateTime(piday.Year, piday.Month, piday.Day);
            dt = GetSundayofCurrDate(dt);
            piday.Year = dt.Year;
            piday.Month = dt.Month;
            piday.Day = dt.Day;
            TmType lstTime = new TmType();
            double SunRise, SunSet;
            double JD = 0;
            double Deg = 0;
            double TithiNo = 0, PrevTithiNo = 0;
            int plngDays = 0;
            int TithiIndex = 0;
            int intRashiIndex = 0;
            JD = 0;
            pobjAstro.filopt_new(piday.Year);
            int Test1 = 400;
            int Test = Test1;
            pDayArr = new System.Collections.Hashtable();
            pPlanetDegArr = new System.Collections.Hashtable();
            pRashiArr = new System.Collections.Hashtable();
            tithiarr = new System.Collections.Hashtable();
            Maharr = new System.Collections.Hashtable();
            NepaliTithi = new System.Collections.Hashtable();
            NepaliMah = new System.Collections.Hashtable();
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            lstTime.Hour = 12;
            lstTime.Minute = 0;
            lstTime.Second = 0;
            System.Boolean TmpBln = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            byte TmpByt = GlobalFunction.OptCalanderMode;
            // NationalCalENDER holds only until the first pass. Inside the loop the mode is
            // switched to the Nepali calendar and then to IndianNational.
            GlobalFunction.OptCalanderMode = (byte)PanchConst.NationalCalENDER;
            double[] Speed = new double[4];
            int nepalipaksha = 0, nepalitithi = 0, nepaliextra1 = 0, nepaliextra2 = 0, nepalimah = 0, nepaliextra3 = 0;
            for (plngDays = 0; plngDays < Test; plngDays++)
            {
                if (piday.Year > origyear && weekDay == 6)
                {
                    break;
                }
                JD = pobjAstro.Days(piday, lstTime);
                SunRise = pobjAstro.SunRise(JD);
                sunRiseDays = SunRise;
                nextSunRiseDays = pobjAstro.SunRise(sunRiseDays + 1.5);
                SunSet = pobjAstro.SunSet(SunRise);
                pobjAstro.TimeNum(SunSet);
                pobjAstro.TimeNum(SunRise);
                TithiIndex = (int)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 12);
                weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key

                //NEPALI
                GlobalFunction.OptCalanderMode = (byte)PanchConst.NepaliCalender;
                // The Nepali values come from CallAfterCalanderChange while the mode is
                // NepaliCalender. Only nepalitithi and nepalimah are kept.
                CallAfterCalanderChange(piday, out nepalipaksha, out nepalitithi, out nepaliextra1, out nepaliextra2, out nepalimah, out nepaliextra3);

                // The mode is set to IndianNational before CalcNationalCalendar, so that call
                // always sees this mode rather than the one set before the loop.
                GlobalFunction.OptCalanderMode = (byte)PanchConst.IndianNational;

                CalcNationalCalendar(piday);
                pDayArr.Add(plngDays, piday);
                tithiEnd = sunRiseDays;
                TithiNo = Astronomy.Modulo((TithiIndex + 1), 30);
                // The transit search starts from sunRiseDays. It has the same value as tithiEnd at
                // this point.
                double TransitTime = CalculateTransit(sunRiseDays, TithiNo * 12, 3, 1);
                tithiEnd = CalcTime(ref TransitTime);
                while (TransitTime < nextSunRiseDays)
                {
                    CheckSunRiseEvent(ref tithiEnd);
                    sunRiseDays = TransitTime;
                    PrevTithiNo = TithiNo;
                    TithiNo = Astronomy.Modulo(TithiNo + 1, 30);
                    TransitTime = CalculateTransit(sunRiseDays, TithiNo * 12, 3, 1);
                    tithiEnd = CalcTime(ref TransitTime);

                    if (TransitTime < nextSunRiseDays)
                        tithiAtSunrise = (short)(PrevTithiNo % 15 + 1);
                    else
                        break;

                }
                JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
                weekDay = (short)Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
                Deg = pobjAstro.CalcValues((byte)PanchConst.Moon, JD, ref Speed);
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    Deg = Deg + pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD) -
                            pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
                }
                intRashiIndex = (int)(Math.Floor(Deg / 30) + 1 - 1);
                Deg = Astronomy.Modulo(Deg, 30);
                pRashiArr.Add(plngDays, intRashiIndex);
                pPlanetDegArr.Add(plngDays, Deg);

                tithiarr.Add(plngDays, workInt4);
                Maharr.Add(plngDays, workInt3 - 1);

                NepaliTithi.Add(plngDays, nepalitithi);
                // The Nepali month is stored one lower than returned, matching Maharr.
                NepaliMah.Add(plngDays, nepalimah - 1);

                piday = pobjAstro.DatePlus(piday, 1);
            }

            GlobalFunction.OptCalanderMode = TmpByt;
            GlobalFunction.OptCalculationMode = TmpBln;
            return plngDays;
        }
        /// <summary>
        /// Produces 76 entries, one every five days. For each date it stores Bengali tithi and
        /// month, Punjabi paksha, tithi and month as strings, the date itself, the weekday, and
        /// positions for planet indexes 1 to 12 as sign index and degree within the sign. The
        /// ayanamsa is computed once, for the start date.
        /// </summary>
        public void CallEphemeriesReportPunjabi_Bengali(DtType piday, out System.Collections.Hashtable pDayArr, out System.Collections.Hashtable pDay, out System.Collections.Hashtable pPlanetDegArr, out System.Collections.Hashtable pRashiArr, out double pAyanDeg, out string[] Paksharr, out string[] thithiarr, out string[] Maharr, out System.DateTime[] dtarr, out string[] BengaliTithi, out string[] BengaliMah)
        {
            Astronomy pobjAstro = new Astronomy();
            pDay = new System.Collections.Hashtable();
            pDayArr = new System.Collections.Hashtable();
            pPlanetDegArr = new System.Collections.Hashtable();
            pRashiArr = new System.Collections.Hashtable();
            TmType lstTime = new TmType();
            double JD = 0;
            double[] dblDeg = new double[12 + 1];
            int[] intRashi = new int[12 + 1];
            double[] dblDegInSign = new double[12 + 1];
            // 76 entries five days apart cover 76 * 5 = 380 days from the start date.
            long Test1 = 76;
            long Test = Test1;
            pobjAstro.filopt_new(piday.Year);

            System.DateTime langM = new System.DateTime(piday.Year, piday.Month, piday.Day);

            Paksharr = new string[Test];
            thithiarr = new string[Test];
            Maharr = new string[Test];
            dtarr = new System.DateTime[Test];

            BengaliTithi = new string[Test];
            BengaliMah = new string[Test];

            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            // lstTime copies ActiveSet.TOB, but the JD calls below pass ActiveSet.TOB directly.
            lstTime.Hour = GlobalFunction.ActiveSet.TOB.Hour;
            lstTime.Minute = GlobalFunction.ActiveSet.TOB.Minute;
            lstTime.Second = GlobalFunction.ActiveSet.TOB.Second;
            System.Boolean TmpBln = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
            // pAyanDeg applies to the start date only. The per-planet shift below recomputes the
            // ayanamsa for each entry's JD.
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                pAyanDeg = pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
            }
            else
            {
                pAyanDeg = pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD);
            }
            double[] Speed = new double[4];
            int paksha, tithi, tithi1, mah1, Mah, extra;
            int i;
            byte TmpByt = GlobalFunction.OptCalanderMode;
            for (var  dd = 0; dd < Test; dd++)
            {

                // The Bengal calendar mode must be set before this call, because
                // CallAfterCalanderChange returns values for the current mode.
                GlobalFunction.OptCalanderMode = (byte)PanchConst.BengalCalender;
                CallAfterCalanderChange(piday, out paksha, out tithi, out tithi1, out mah1, out Mah, out extra);

                //Bengali
                BengaliTithi[dd] = tithi.ToString();
                BengaliMah[dd] = Mah.ToString();


                // The same out variables are reused, so the Bengali values must be copied to
                // strings before this second call overwrites them.
                GlobalFunction.OptCalanderMode = (byte)PanchConst.PunjabCalender;
                CallAfterCalanderChange(piday, out paksha, out tithi, out tithi1, out mah1, out Mah, out extra);
                //Punjabi
                thithiarr[dd] = tithi.ToString();
                Maharr[dd] = Mah.ToString();
                Paksharr[dd] = paksha.ToString();

                // dtarr, pDayArr and the position tables all share index dd for one date.
                dtarr[dd] = new DateTime(piday.Year, piday.Month, piday.Day);
                JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
                weekDay = (short)Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
                // Here pDayArr stores the day of the month as a number, not the date string stored
                // by CallAscEnding1Report.
                pDayArr.Add(dd, piday.Day);
                pDay.Add(dd,weekDay);      //'Key
                // Fresh arrays are needed because the hashtables keep references to them.
                dblDeg = null;
                dblDeg = new double[12 + 1];
                intRashi = null;
                intRashi = new int[12 + 1];
                dblDegInSign = null;
                dblDegInSign = new double[12 + 1];
                // Slots 1 to 12 follow planet numbering, and slot 0 stays zero.
                for (i = 1; i < 13; ++i)
                {
                    if (i <= 12)
                    {
                        // Only one node is computed, and the other slot takes the point 180
                        // degrees away. With OptRahu set, Rahu is computed and Ketu derived.
                        // Otherwise Ketu is computed, its value goes into the Rahu slot, and its
                        // opposite goes into the Ketu slot.
                        if (i == (int)PanchConst.Rahu || i == (int)PanchConst.Ketu)
                        {
                            if (GlobalFunction.OptRahu)
                            {
                                if (i == (int)PanchConst.Rahu)
                                {
                                    dblDeg[i] = pobjAstro.CalcValues((byte)PanchConst.Rahu, JD, ref Speed);
                                }
                                else
                                {
                                    // A node at 200 degrees gives 200 - 180 = 20 degrees for the
                                    // opposite slot.
                                    dblDeg[i] = Astronomy.Modulo(pobjAstro.CalcValues((byte)PanchConst.Rahu, JD, ref Speed) - 180, 360);
                                }
                            }
                            else
                            {
                                if (i == (int)PanchConst.Rahu)
                                {
                                    dblDeg[i] = pobjAstro.CalcValues((byte)PanchConst.Ketu, JD, ref Speed);
                                }
                                else
                                {
                                    dblDeg[i] = Astronomy.Modulo(pobjAstro.CalcValues((byte)PanchConst.Ketu, JD, ref Speed) - 180, 360);
                                }
                            }
                        }
                        else
                        {
                            dblDeg[i] = pobjAstro.CalcValues((Byte)i, JD, ref Speed);
                        }
                        // Every slot, including the derived node, gets the same ayanamsa shift for
                        // this entry's JD.
                        if (GlobalFunction.OptAyanamsaIndex > 0)
                        {
                            dblDeg[i] = dblDeg[i] + pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD) -
                                    pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
                        }
                    }
                    // The sign index is 0-based. 250 degrees gives index 8 and 10 degrees within
                    // the sign.
                    intRashi[i] = (int)(Math.Floor(dblDeg[i] / 30) + 1 - 1);
                    dblDegInSign[i] = Astronomy.Modulo(dblDeg[i], 30);
                }
                pPlanetDegArr.Add(dd,dblDegInSign);
                pRashiArr.Add(dd,intRashi);
                // Entries are five days apart, matching the 76-entry span above.
                piday = pobjAstro.DatePlus(piday, 5);
            }
            // The calculation mode and the calendar mode are both put back. Otherwise the Punjab
            // mode would stay active.
            GlobalFunction.OptCalculationMode = TmpBln;
            GlobalFunction.OptCalanderMode = TmpByt;
        }
        /// <summary>
        /// Produces 12 entries, one per month, keeping the start date's day of month. Each holds
        /// Kerala tithi and month, Tamil paksha, tithi and month, the ayanamsa for that entry, the
        /// weekday and planet positions for indexes 1 to 12.
        /// </summary>
        public void CallEphemeriesReportTamilKerala(DtType piday, out System.Collections.Hashtable pDayArr, out System.Collections.Hashtable pDay, out System.Collections.Hashtable pPlanetDegArr, out System.Collections.Hashtable pRashiArr, out System.Collections.Hashtable pAyanDeg, out string[] Paksharr, out string[] thithiarr, out string[] Maharr, out System.DateTime[] dtarr, out string[] KeralaTithi, out string[] KeralaMah)
        {
            Astronomy pobjAstro = new Astronomy();
            pDay = new System.Collections.Hashtable();
            pDayArr = new System.Collections.Hashtable();
            pPlanetDegArr = new System.Collections.Hashtable();
            pRashiArr = new System.Collections.Hashtable();
            pAyanDeg = new System.Collections.Hashtable();
            TmType lstTime = new TmType();
            double JD = 0;
            double[] dblDeg = new double[12 + 1];
            int[] intRashi = new int[12 + 1];
            double[] dblDegInSign = new double[12 + 1];
            System.DateTime langM = new System.DateTime(piday.Year, piday.Month, piday.Day);
            // 12 entries with the month stepped once per pass cover one year.
            long Test1 = 12+0;
            long Test = Test1;
            pobjAstro.filopt_new(piday.Year);
            Paksharr = new string[Test];
            thithiarr = new string[Test];
            Maharr = new string[Test];
            dtarr = new System.DateTime[Test];

            KeralaTithi = new string[Test];
            KeralaMah = new string[Test];

            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            lstTime.Hour = GlobalFunction.ActiveSet.TOB.Hour;
            lstTime.Minute = GlobalFunction.ActiveSet.TOB.Minute;
            lstTime.Second = GlobalFunction.ActiveSet.TOB.Second;
            System.Boolean TmpBln = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = true;
            JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);
            double[] Speed = new double[4];
            double aynamsaval = 0;
            int paksha, tithi, tithi1, mah1, Mah, extra;
            int i;
            byte TmpByt = GlobalFunction.OptCalanderMode;
            for (int dd = 0; dd < Test; dd++)
            {
                // The mode must be set before each call, as in the Bengali and Punjabi report.
                GlobalFunction.OptCalanderMode = (byte)PanchConst.TamilKeralaCalender;
                CallAfterCalanderChange(piday, out paksha, out tithi, out tithi1, out mah1, out Mah, out extra);

                KeralaTithi[dd] = tithi.ToString();
                KeralaMah[dd] = Mah.ToString();


                // A second call with the TamilKerala mode overwrites the out variables, so the
                // Kerala values are copied first.
                GlobalFunction.OptCalanderMode = (byte)PanchConst.TamilKerala;
                CallAfterCalanderChange(piday, out paksha, out tithi, out tithi1, out mah1, out Mah, out extra);
                thithiarr[dd] = tithi.ToString();
                Maharr[dd] = Mah.ToString();
                Paksharr[dd] = paksha.ToString();
                dtarr[dd] = new DateTime(piday.Year, piday.Month, piday.Day);
                JD = pobjAstro.Days(piday, GlobalFunction.ActiveSet.TOB);

                // Unlike the Punjabi and Bengali report, the ayanamsa is recomputed and stored for
                // every entry.
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    aynamsaval = pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
                }
                else
                {
                    aynamsaval = pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD);
                }
                pAyanDeg.Add(dd,aynamsaval);
                weekDay = (short)Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 1, 7);  //'Key
                pDayArr.Add(dd, piday.Day);
                pDay.Add(dd,weekDay);      //'Key
                dblDeg = null;
                dblDeg = new double[12 + 1];
                intRashi = null;
                intRashi = new int[12 + 1];
                dblDegInSign = null;
                dblDegInSign = new double[12 + 1];
                // OptRahu is saved because the loop forces it per node, and it is restored right
                // after the loop.
                var Newrashi = GlobalFunction.OptRahu;
                for (i = 1; i < 13; ++i)
                {
                    if (i <= 12)
                    {
                        // For Rahu, OptRahu is forced true before its CalcValues call. For Ketu it
                        // is forced false.
                        if (i == (int)PanchConst.Rahu)
                        {
                            GlobalFunction.OptRahu = true;

                            dblDeg[i] = pobjAstro.CalcValues((byte)PanchConst.Rahu, JD, ref Speed);
                        }
                        if (i == (int)PanchConst.Ketu)
                        {
                            GlobalFunction.OptRahu = false;
                            dblDeg[i] = pobjAstro.CalcValues((byte)PanchConst.Ketu, JD, ref Speed);
                        }
                        else
                        {
                            dblDeg[i] = pobjAstro.CalcValues((Byte)i, JD, ref Speed);
                        }
                        if (GlobalFunction.OptAyanamsaIndex > 0)
                        {
                            dblDeg[i] = dblDeg[i] + pobjAstro.LahiriAyanamsa(JD) + pobjAstro.Nutation(JD) -
                                    pobjAstro.SelectedAyanamsa(JD, GlobalFunction.OptAyanamsaIndex);
                        }
                    }
                    // The sign index is 0-based and the degree is reduced to 0 to 30 within the
                    // sign.
                    intRashi[i] = (int)(Math.Floor(dblDeg[i] / 30) + 1 - 1);
                    dblDegInSign[i] = Astronomy.Modulo(dblDeg[i], 30);
                }
                // Restoring here keeps the caller's OptRahu setting after each entry.
                GlobalFunction.OptRahu = Newrashi;

                pPlanetDegArr.Add(dd, dblDegInSign);
                pRashiArr.Add(dd, intRashi);

                // Only the month is stepped, with 12 wrapping to 1 and the year incremented. The
                // day of the month stays as given.
                piday.Month = piday.Month + 1;
                if (piday.Month > 12)
                {
                    piday.Month = 1;
                    piday.Year = piday.Year + 1;
                }

            }
            GlobalFunction.OptCalculationMode = TmpBln;
            GlobalFunction.OptCalanderMode = TmpByt;
        }
        /// <summary>
        /// Returns sunrise and sunset for each day from piday to the month end, using the monthDays
        /// length for the month. pRiseSet[i][0] holds sunrise and pRiseSet[i][1] sunset. The return
        /// value is that day count.
        /// </summary>
        public int CallPanchSunRiseSunSet(DtType piday, out System.Collections.Hashtable pDayArr, out double[][] pRiseSet)
        {
            Astronomy pobjAstro = new Astronomy();

            int i = 0;
            TmType lstTime = new TmType();
            pobjAstro.filopt_new(piday.Year);
            int Day = pobjAstro.monthDays[piday.Month];
            int Days = Day - piday.Day + 1;
            pDayArr = new System.Collections.Hashtable();
            // The full jagged array is allocated before the try block. If the loop stops early,
            // later rows stay at zero and the day count is still returned.
            pRiseSet = new double[Days][];
            for (i = 0; i < Days; ++i)
            {
                pRiseSet[i] = new double[2];
            }
            // Any exception in the loop is swallowed, and pDayArr then holds only the days done so
            // far.
            try
            {
                double JD = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                lstTime.Hour = 12;
                lstTime.Minute = 0;
                lstTime.Second = 0;
                for (i = 0; i < Days; ++i)
                {
                    JD = pobjAstro.Days(piday, lstTime);
                    pDayArr.Add(i, piday.DateToStr());
                    pRiseSet[i][0] = pobjAstro.SunRise(JD);
                    // Both sunrise and sunset are found from the same noon JD.
                    pRiseSet[i][1] = pobjAstro.SunSet(JD);

                    piday = pobjAstro.DatePlus(piday, 1);
                }
            }
            catch (Exception)
            {
            }
            return Days;
        }

        /// <summary>
        /// Turns decimal hours into "HH:MM" text, prefixed with "-" for negative input. Seconds are
        /// rounded away into the minute.
        /// </summary>
        private void HoursToTimeText(double decimalHours, out string text)
        {
            text = "";
            try
            {
                // The sign is taken first, and the magnitude is formatted after Math.Abs.
                if (decimalHours < 0)
                { text = "-"; }
                else
                {
                    text = string.Empty;
                }
                decimalHours = Math.Abs(decimalHours);
                int hours = (int)Math.Floor(decimalHours);
                double minutes = decimalHours - hours;
                minutes *= 60;
                int i = (int)Math.Floor(minutes);
                int j;
                double k = minutes - i;
                k *= 60;
                j = (int)Math.Round(k);
                // Seconds above 30 round the minute up, and exactly 30 does not. 5.7583 hours
                // gives 45 minutes and 30 seconds, so the text is "05:45".
                if (j > 30)
                {
                    i += 1;
                    // The minute can carry into the hour. 1.9999 hours gives 59 minutes and 60
                    // seconds, which becomes "02:00".
                    if (i > 59)
                    {
                        hours += 1;
                        i -= 60;
                    }
                }
                // D2 pads to two digits but does not cut off larger values, so 125 hours prints as
                // "125".
                text += string.Format("{0:D2}:{1:D2}", hours, i);
            }
            catch (Exception) { }
        }
    }
}
