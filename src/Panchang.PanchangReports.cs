/*
 * Builds month-style panchang and ephemeris tables. Each public method starts at the given date,
 * takes one day per pass up to the last day of that month, and fills parallel Hashtables keyed by
 * row numbers from 0. CallPanchang1Report and CallPanchang2Report measure sun and moon longitudes
 * at local sunrise and derive tithi, paksha, lunar month, era years, ayan, gola and season. They
 * then search forward with CalculateTransit for each end time before the next sunrise, opening
 * extra rows when more than one element begins in a day. CallEphemeriesReport instead stores, for
 * each day, sign indexes and degrees within the sign for twelve bodies. Working values go into
 * class members such as sunRiseDays, SunDeg and MonDeg, and GlobalFunction settings are changed,
 * so concurrent calls would overwrite each other's state.
 */
using System;
using System.Linq;
using System.Collections;

namespace DallaRa
{
 public partial class Panchang
  {
    //For Panchang 1 Report
    public int CallPanchang1Report( DtType piday,out Hashtable pDayArr,out Hashtable pDay, 
                           out Hashtable pSunRise,out Hashtable pSunSet,
                           out Hashtable pPaksh,out Hashtable pTithi,out Hashtable pTithiEnding, 
                           out Hashtable pChSamvat,out Hashtable pChSaka,out Hashtable pChMah, 
                           out Hashtable pKSamvat,out Hashtable pKSaka,out Hashtable pKMah, 
                           out Hashtable pSeason, out Hashtable pGola, out Hashtable pAyan)
    {
      // Adds one row per day plus one extra row for each further tithi that begins before the next
      // sunrise. Per-day values such as sunrise, sunset and era years sit only on a day's first
      // row, while pTithi, pPaksh, pTithiEnding, pDayArr and pDay cover every row. The return
      // value is the next free key, which equals the row count. Example: start on the 30th of a
      // 31-day month with one extra tithi on the 30th; this fills rows 0, 1 and 2 and returns 3.
      Astronomy lCPanchang = new Astronomy();
      int i, j;
      string lCSunRiseTime = String.Empty ;
      string lCSunSetTime = String.Empty ;

      TmType lCtime;
      lCtime = default(TmType);

      double lCs;
      double lCt;
      double lCTempD;
      double lCTempS;
      double lCD;
      short lCK;
      short lCP;
      double lXTemp = 0;
      double lCTempSR;

      pDayArr = new Hashtable();
      pDay = new Hashtable();
      pSunRise = new Hashtable();
      pSunSet = new Hashtable();
      pPaksh = new Hashtable();
      pTithi = new Hashtable() ;
      pTithiEnding = new Hashtable();
      pChSamvat = new Hashtable();
      pChSaka = new Hashtable();
      pChMah = new Hashtable();
      pKSamvat = new Hashtable();
      pKSaka = new Hashtable();
      pKMah = new Hashtable();
      pSeason = new Hashtable();
      pGola = new Hashtable();
      pAyan = new Hashtable();


      // fix for Sun rise
      GlobalFunction.ActiveSet.OptSunRise = false;
      // Both GlobalFunction settings are global and stay changed after this method returns.
      GlobalFunction.Lmt1 = (3 * 3600) + (2 * 60) + (44);

      // Midday time
      lCtime.Hour = 12;
      lCtime.Minute = 0;
      lCtime.Second = 0;
      GlobalFunction.ActiveSet.OptSunRise = false;
      // lCDayCount is the key of the row being filled, lCSDay remembers the day's first row, and
      // lCTotal holds the last extra row key made so far.
      int lCDayCount = 0;
      int lCSDay = 0;
      int lCTotal = 0;

      try
      {
        lCPanchang.filopt_new(piday.Year);
        // The loop runs from piday.Day to monthDays of piday's month, so day 20 in a 31-day month
        // gives 12 passes. i only counts passes; piday itself is advanced with DatePlus at the end
        // of each pass.
        int lCEndDay = lCPanchang.monthDays[piday.Month];
        for (i = piday.Day; i <= lCEndDay; i++)
        {
          // lXTemp is the day number at 12:00:00 of piday. Ayan, gola and season below use this
          // noon value, while the tithi and month work uses sunrise.
          lXTemp = lCPanchang.Days(piday, lCtime);
          sunRiseDays = lCPanchang.SunRise(lXTemp);
          double lCStartTime = sunRiseDays;
          // nextSunRiseDays, taken from 1.5 days past this sunrise, bounds every transit search
          // made for this day.
          nextSunRiseDays = lCPanchang.SunRise(sunRiseDays + 1.5);
          double lCEndTime = lCPanchang.SunSet(sunRiseDays);
          lCTempSR = (float)(lCPanchang.TimeNum(lCEndTime) - lCPanchang.TimeNum(lCStartTime));

          SunDeg = lCPanchang.CalcDegreePanchang(1, sunRiseDays);
          MonDeg = lCPanchang.CalcDegreePanchang(2, sunRiseDays);
          // lCK counts 12-degree steps of the moon's elongation from the sun, 0 to 29. For
          // example, 200 degrees gives 16, so tithiAtSunrise is 16 % 15 + 1 = 2, and paksha below
          // is floor(16 / 15) = 1.
          lCK = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 12d);
          // 'calculation Tithi        
          tithiAtSunrise = (short)((lCK % 15) + 1);
          // Wrapping the elongation into -180..180 makes the search below head for the nearest
          // conjunction, stepping forward in time when the elongation exceeds 180.
          lCTempD = Astronomy.Modulo(MonDeg - SunDeg, 360d);
          if (lCTempD > 180)
          {
            lCTempD = lCTempD - 360;
          }
          lCD = sunRiseDays;
          for (j = 1; j <= 10; j++)
          {
            // Each step moves lCD by the remaining gap scaled to a 29.5-day cycle, so 36 degrees
            // moves it back 2.95 days. It then measures again and stops after 10 steps or once the
            // gap is under 0.0001 degrees.
            lCD -= (lCTempD * 29.5) / 360;
            SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
            MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
            lCTempD = MonDeg - SunDeg;
            if (lCTempD > 180) { lCTempD -= 360; }
            else if (lCTempD < -180) { lCTempD += 360; }
            if (System.Math.Abs(lCTempD) < 0.0001) 
              break;
          }
          // lCTempD becomes the sun's 30-degree sign index, 0 to 11, at the conjunction found.
          lCTempD = System.Math.Floor(SunDeg/30);
          adhikFlag = 0;
          lCTempS = SunDeg  - lCTempD * 30;
          // When the sun is more than 27 degrees into its sign, a further search starts 29.5 days
          // earlier, since lCs = 360 gives 360 * 29.5 / 360. adhikFlag is 1 only if the sun's sign
          // there matches the sign found first.
          if (lCTempS > 27)
          {
            lCs = 360;
            for (j = 1; j <=10; j++)
            {
              lCD -= (lCs * 29.5) / 360;
              SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
              MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
              lCs = MonDeg - SunDeg;
              if (lCs > 180) { lCs -= 360; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001)
                break;
            }
            lCs = System.Math.Floor(SunDeg / 30);
            if (lCTempD == lCs) { adhikFlag = 1; }
          }
          paksha = (short)System.Math.Floor(lCK / 15d);
          // lunarMonth is the sign index plus one, wrapped to 0..11, so sign index 11 gives 0.
          lunarMonth = (short)((lCTempD + 1) % 12);
          lCP = (short)piday.Month;
          // vikramYear starts at the civil year plus 57, so 2024 gives 2081. It drops by one for
          // months below 6 when lunarMonth exceeds 6. It also drops by one for lunarMonth 0 in
          // paksha 1, and the next-but-one line adds that year back when adhikFlag is set.
          vikramYear = piday.Year + 57;
          if (lCP < 6 & lunarMonth > 6) { vikramYear -= 1; }
          if ((lunarMonth == 0) & (paksha == 1)) { vikramYear -= 1; }
          if ((lunarMonth == 0) & (paksha == 1) & (adhikFlag == 1)) { vikramYear += 1; }
          
          // Both become one-based here; the tables below store them minus one again.
          lunarMonth += 1;
          paksha += 1;
          // shakaYear trails vikramYear by 135, so 2081 gives 1946.
          shakaYear = (vikramYear - 135);

          // A second pass produces the pKSamvat, pKSaka and pKMah values. Here the starting
          // elongation is not wrapped, so the first step always moves back in time rather than
          // toward the nearest conjunction.
          SunDeg = lCPanchang.CalcDegreePanchang(1, sunRiseDays);
          MonDeg = lCPanchang.CalcDegreePanchang(2, sunRiseDays);
          lCTempD = Astronomy.Modulo(MonDeg - SunDeg, 360d);
          lCD = sunRiseDays;
          for (j = 1; j <= 10; j++)
          {
            lCD -= (lCTempD * 29.5) / 360;
            SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
            MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
            lCTempD = MonDeg  - SunDeg;
            if (lCTempD > 180) { lCTempD -= 360; }
            else if (lCTempD < -180) { lCTempD += 360; }
            if (System.Math.Abs(lCTempD) < 0.0001) 
              break;
          }
          lCTempD = System.Math.Floor(SunDeg / 30);
          adhikFlag = 0;
          lCTempS = SunDeg  - lCTempD * 30;
          if (lCTempS > 27)
          {
            lCs = 360;
            for (j=1; j <= 10; j++)
            {
              lCD -= (lCs * 29.5)/360;
              SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
              MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
              lCs = MonDeg - SunDeg;
              if (lCs > 180) { lCs -= 360; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001) 
                break;
            }
            lCs = System.Math.Floor(SunDeg/30);
            if (lCTempD == lCs) { adhikFlag = 1; }
          }
          workShort2 = (short)System.Math.Floor(lCK / 15d);
          workShort3 = (short)((lCTempD + 1) % 12);
          lCP = (short)piday.Month;
          // workInt1 starts at the civil year plus 56 and gains one for months above 6 when
          // workShort3 exceeds 6. For example, 2024 in month 10 with workShort3 8 gives 2081;
          // workInt2 is 135 less.
          workInt1 = piday.Year + 56;
          if ((lCP > 6) & (workShort3  > 6)) { workInt1 += 1; }

          workShort3 += 1;
          workShort2 += 1;
          workInt2 = (workInt1 - 135);

          // The shifted day number is reduced modulo 7, and the short cast drops the fraction,
          // leaving 0 to 6.
          weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7);
          
          pChSamvat.Add(lCDayCount, vikramYear);
          pChSaka.Add(lCDayCount, shakaYear);
          pChMah.Add(lCDayCount, (lunarMonth - 1));
          pKSamvat.Add(lCDayCount, workInt1);
          pKSaka.Add(lCDayCount, workInt2);
          pKMah.Add(lCDayCount, (workShort3 - 1));
          pTithi.Add(lCDayCount, tithiAtSunrise);
          pDayArr.Add(lCDayCount, piday.Day);
          pSunRise.Add(lCDayCount, lCStartTime);
          pSunSet.Add(lCDayCount, lCEndTime);

          pDay.Add(lCDayCount, weekDay);
          tithiEnd = sunRiseDays;
          // lFTemp is the sun's longitude at noon plus ActiveSet.Dayan, wrapped to 0..360.
          double lFTemp = Astronomy.Modulo(lCPanchang.CalcDegreePanchang(1, lXTemp) + GlobalFunction.ActiveSet.Dayan, 360d);
          // The + 1d - 1d terms cancel. Shifting by 90 degrees and dividing by 180 gives ayan 0 or
          // 1, dividing the same shifted value by 60 gives season 0 to 5, and gola is 0 below 180
          // degrees. Example: lFTemp 100 shifts to 190, giving ayan 1, season 3 and gola 0.
          int lEAyan = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 180.0 + 1d - 1d)); // Ayan
          int lEGola = Convert.ToInt32(System.Math.Floor(lFTemp / 180.0 + 1d - 1d)); // Gola
          int lESeason = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 60.0 + 1d - 1d)); // Season
          pAyan.Add(lCDayCount, lEAyan);
          pGola.Add(lCDayCount, lEGola);
          pSeason.Add(lCDayCount, lESeason);

          // The next tithi starts when the elongation reaches (lCK + 1) * 12 degrees, wrapped so
          // that index 29 targets 0. CalculateTransit searches from sunrise and returns a day
          // number, and CalcTime's result is what pTithiEnding stores.
          lCTempS = Astronomy.Modulo(lCK + 1, 30d);
          lCTempD = CalculateTransit(tithiEnd, lCTempS * 12, 3, 1);
          tithiEnd = CalcTime(ref lCTempD);

          // Paksha is stored zero-based, as paksha - 1.
          pPaksh.Add(lCDayCount, paksha - 1);

          lCSDay = lCDayCount;

          bool lCEnded = false;
          // Each pass records the end of the current row's tithi and then finds the following
          // transit. If that transit also falls before nextSunRiseDays, a new row opens for the
          // tithi that just began; otherwise the loop breaks. Since the loop test and the inner
          // test are the same, lCEnded stays false only when the first tithi already runs past the
          // next sunrise, and that row then gets 0 as its ending.
          while (lCTempD < nextSunRiseDays)
          {
            // tithiEnd is passed by ref, so whatever CheckSunRiseEvent leaves in it is what gets
            // stored.
            CheckSunRiseEvent(ref tithiEnd);
            pTithiEnding.Add(lCDayCount, tithiEnd);
            // sunRiseDays is reused as the search start, so after this loop it no longer holds the
            // sunrise.
            sunRiseDays = lCTempD;
            // lCt keeps the boundary just crossed, which is the zero-based index of the tithi now
            // starting. For example, 17 gives tithi 17 % 15 + 1 = 3 and a stored paksha of 1.
            lCt = lCTempS;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 30d);
            lCTempD = CalculateTransit(sunRiseDays, lCTempS * 12, 3, 1);
            tithiEnd = CalcTime(ref lCTempD);
            if (lCTempD < nextSunRiseDays)
            {
              lCTotal = lCDayCount + 1;
              lCDayCount++;
              // Extra rows repeat the calendar day and weekday. The check keeps Add from throwing
              // on a key that already exists.
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, weekDay);
              }
              // lCTempSR is reused here to hold the tithi number for the new row.
              lCTempSR = (short)((lCt % 15) + 1);
              paksha = (short)System.Math.Floor(lCt / 15d);
              paksha += 1;
              
              pTithi.Add(lCDayCount, lCTempSR);
              pPaksh.Add(lCDayCount, (paksha - 1));

            }
            else
            {
              lCEnded = true;
              break;
            }
          }
          if (!lCEnded)
          {
            pTithiEnding.Add(lCDayCount, 0);
          }
          // Rewinding to the day's first row and then taking lCTotal when it is larger moves the
          // next day past every extra row. For example, first row 5 with one extra row gives
          // lCTotal 6, and the next day starts at row 7.
          lCDayCount = lCSDay;
          piday = lCPanchang.DatePlus(piday, 1);
          if (lCTotal > lCDayCount)
          {
            lCDayCount = lCTotal;
          }
          lCDayCount += 1;
        }
      }
      catch (Exception lee)
      { }

      // If any step throws, the tables keep the rows added so far, and the key reached by then is
      // returned.
      return lCDayCount;
    }

    //For Panchang 2 Report
    public int CallPanchang2Report( DtType piday,out Hashtable pDayArr, out Hashtable pDay,
                             out Hashtable pSunRise, out Hashtable pSunSet, out Hashtable pDayDuration, 
                             out Hashtable pPaksh, out Hashtable pTithi, out Hashtable pTithiEnding, 
                             out Hashtable pNakshatra, out Hashtable pNEnding, 
                             out Hashtable pYoga, out Hashtable pYEnding, 
                             out Hashtable pKaran, out Hashtable pKEnding, 
                             out Hashtable pRashi, out Hashtable pREnding, 
                             out Hashtable pChSamvat, out Hashtable pChSaka, out Hashtable pChMah, 
                             out Hashtable pKSamvat, out Hashtable pKSaka, out Hashtable pKMah, 
                             out Hashtable pSeason, out Hashtable pGola, out Hashtable pAyan, 
                             out Hashtable pMoonRise, out Hashtable pMoonSet)
    {
      // Uses the same day loop and row scheme as CallPanchang1Report, adding day length, moon rise
      // and set, and nakshatra, yoga, karana and rashi with their end times. Tithi, nakshatra and
      // yoga each restart at the day's first row and may add extra rows. lCTotal keeps the
      // furthest row any of them reached, so a day takes as many rows as its busiest element.
      Astronomy lCPanchang = new Astronomy();

      int i, j;
      string lCSunRiseTime = string.Empty;
      string lCSunSetTime = string.Empty;

      TmType lCtime;
      lCtime = default(TmType);

      double lCs;
      double lCt;
      double lCTempD;
      double lCTempS;
      double lCD;
      double lCT;
      short lCK;
      short lCN;
      short lCP;
      short lCM;
      double lXTemp = 0;
      double lCTempSR;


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
      pKSamvat = new Hashtable();
      pKSaka = new Hashtable();
      pKMah = new Hashtable();
      pSeason = new Hashtable();
      pGola = new Hashtable();
      pAyan = new Hashtable();
      pMoonRise = new Hashtable();
      pMoonSet = new Hashtable();

      // fix for Sun rise
      GlobalFunction.ActiveSet.OptSunRise = false;
      GlobalFunction.Lmt1 = (3 * 3600) + (2 * 60) + (44);

      // Midday time
      lCtime.Hour = 12;
      lCtime.Minute = 0;
      lCtime.Second = 0;

      GlobalFunction.ActiveSet.OptSunRise = false;

      int lCDayCount = 0;
      int lCSDay = 0;
      int lCTotal = 0;

      try
      {
        lCPanchang.filopt_new(piday.Year);
        int lCEndDay = lCPanchang.monthDays[piday.Month];
        for (i = piday.Day; i <= lCEndDay; i++)
        {
          lXTemp = lCPanchang.Days(piday, lCtime);
          sunRiseDays = lCPanchang.SunRise(lXTemp);
          double lCStartTime = sunRiseDays;
          nextSunRiseDays = lCPanchang.SunRise(sunRiseDays + 1.5);

          double lCEndTime = lCPanchang.SunSet(sunRiseDays);
          // The TimeNum difference between sunset and sunrise is stored as pDayDuration.
          lCTempSR = lCPanchang.TimeNum(lCEndTime) - lCPanchang.TimeNum(lCStartTime);


          SunDeg = lCPanchang.CalcDegreePanchang(1, sunRiseDays);
          MonDeg = lCPanchang.CalcDegreePanchang(2, sunRiseDays);
          // lCN counts 12-degree steps of elongation (0 to 29), and lCT counts 40/3-degree steps
          // of moon longitude (0 to 26). lCK counts the same steps of the wrapped sum of moon and
          // sun longitudes, and lCP counts 6-degree steps of elongation (0 to 59).
          lCN = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 12d);
          lCT = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360d) * 3 / 40);
          lCK = (short)System.Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360d) * 3 / 40);
          lCP = (short)(System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 6d));

          tithiAtSunrise = (short)((lCN % 15) + 1);
          // lCT + 1 is wrapped by 27, with 0 mapped back to 27, giving 1 to 27; for example, lCT
          // 26 gives 27.
          nakshatraAtSunrise = (short)Astronomy.Modulo(lCT + 1, 27d);
          if (nakshatraAtSunrise == 0)
          {
            nakshatraAtSunrise = 27;
          }
          yogaAtSunrise = (short)(lCK + 1);
          // moonSign is the moon's 30-degree sign index plus one.
          moonSign = (short)(System.Math.Floor(MonDeg / 30) + 1);
          // Maps the 60 steps to 11 values. Step 0 gives 10, steps 57 to 59 give 7 to 9, and steps
          // 1 to 56 cycle through 0 to 6. Adding one gives karanaAtSunrise, so step 0 gives 11,
          // step 8 gives 1 and step 58 gives 9.
          if (lCP == 0)
          {
            lCP = 10;
          }
          else if (lCP > 56)
          {
            lCP -= 50;
          }
          else
          {
            lCP = (short)((lCP - 1) % 7);
          }
          karanaAtSunrise = (short)(lCP + 1);
          // The same mapping, applied to the following step (lCP + 1) % 60, gives workShort1; for
          // example, step 59 wraps to 0 and yields 11.
          lCP = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 6d);
          lCP = (short)((lCP + 1) % 60);
          if (lCP == 0)
          {
            lCP = 10;
          }
          else if (lCP > 56)
          {
            lCP -= 50;
          }
          else
          {
            lCP = (short)((lCP - 1) % 7);
          }
          workShort1 = (short)(lCP + 1);
          // lCP is reset to the raw step because the karana transit search below targets the
          // boundary after it.
          lCP = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 6d);

          // calculationt Tithi
          lCTempD = Astronomy.Modulo(MonDeg - SunDeg, 360d);
          // This block and the pass starting with the second CalcDegreePanchang pair repeat the
          // conjunction search, adhikFlag test and era-year rules of CallPanchang1Report step for
          // step.
          if (lCTempD > 180) { lCTempD -= 360; }
          lCD = sunRiseDays;
          for (j = 1; j <= 10; j++)
          {
            lCD -= (lCTempD * 29.5) / 360;
            SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
            MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
            lCTempD = MonDeg - SunDeg;
            if (lCTempD > 180) { lCTempD -= 360; }
            else if (lCTempD < -180) { lCTempD += 360; }
            if (System.Math.Abs(lCTempD) < 0.0001) 
              break;
          }
          lCTempD = System.Math.Floor(SunDeg / 30);

          adhikFlag = 0;
          lCTempS = SunDeg - lCTempD * 30;
          if (lCTempS > 27)
          {
            lCs = 360;
            for (j = 1; j <= 10; j++)
            {
              lCD -= (lCs * 29.5) / 360;
              SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
              MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
              lCs = MonDeg - SunDeg;
              if (lCs > 180) { lCs -= 360; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001) 
                break;
            }
            lCs = System.Math.Floor(SunDeg / 30);
            if (lCTempD == lCs) { adhikFlag = 1; }
          }
          paksha = (short)(System.Math.Floor(lCN / 15d));
          lunarMonth = (short)((lCTempD + 1) % 12);
          lCM = (short)piday.Month;
          vikramYear = (piday.Year + 57);
          if (lCM < 6 & lunarMonth > 6) { vikramYear -= 1; }
          if ((lunarMonth == 0) & (paksha == 1)) { vikramYear -= 1; }
          if ((lunarMonth == 0) & (paksha == 1) & (adhikFlag == 1)) { vikramYear += 1; }
          lunarMonth += 1; 
          paksha += 1;
          shakaYear = (vikramYear - 135);
          SunDeg = lCPanchang.CalcDegreePanchang(1, sunRiseDays);
          MonDeg = lCPanchang.CalcDegreePanchang(2, sunRiseDays);
          lCTempD = Astronomy.Modulo((MonDeg - SunDeg), 360d);
          lCD = sunRiseDays;
          for (j = 1; j <= 10; j++)
          {
            lCD -= (lCTempD * 29.5) / 360;
            SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
            MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
            lCTempD = MonDeg - SunDeg;
            if (lCTempD > 180) { lCTempD -= 360; }
            else if (lCTempD < -180) { lCTempD += 360; }
            if (System.Math.Abs(lCTempD) < 0.0001) 
              break;
          }
          lCTempD = System.Math.Floor(SunDeg / 30);
          adhikFlag = 0;
          lCTempS = SunDeg - (lCTempD * 30);
          if (lCTempS > 27)
          {
            lCs = 360;
            for (j = 1; j <= 10; j++)
            {
              lCD -= (lCs * 29.5) / 360;
              SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
              MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
              lCs = MonDeg - SunDeg;
              if (lCs > 180) { lCs -= 360; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001) 
                break;
            }
            lCs = System.Math.Floor(SunDeg / 30);
            if (lCTempD == lCs) { adhikFlag = 1; }
          }
          workShort2 = (short)(System.Math.Floor(lCN / 15d));
          workShort3 = (short)((lCTempD + 1) % 12);

          lCM = (short)piday.Month;
          workInt1 = piday.Year + 56;

          if ((lCM > 6) & (workShort3 > 6)) { workInt1 += 1; }
          workShort3 += 1; 
          workShort2 += 1;
          workInt2 = (workInt1 - 135);

          weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7d);

          pChSamvat.Add(lCDayCount, vikramYear);
          pChSaka.Add(lCDayCount, shakaYear); 
          pChMah.Add(lCDayCount, (lunarMonth - 1));
          pKSamvat.Add(lCDayCount, workInt1); 
          pKSaka.Add(lCDayCount, workInt2); 
          pKMah.Add(lCDayCount, (workShort3 - 1));
          pTithi.Add(lCDayCount, tithiAtSunrise); 
          pDayArr.Add(lCDayCount, piday.Day); 
          pSunRise.Add(lCDayCount, lCStartTime); 
          pSunSet.Add(lCDayCount, lCEndTime); 
          pDay.Add(lCDayCount, weekDay); 
          pDayDuration.Add(lCDayCount, lCTempSR);

          // MoonRiseSet fills the two string locals by ref for piday at the active latitude and
          // longitude, and those strings are stored as pMoonRise and pMoonSet.
          lCPanchang.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref lCSunRiseTime, ref lCSunSetTime);

          pMoonRise.Add(lCDayCount, lCSunRiseTime);
          pMoonSet.Add(lCDayCount, lCSunSetTime);
          // Every element's search start is saved before the tithi loop, which reuses sunRiseDays
          // as its cursor. Placing these lines after that loop would start the later searches from
          // a tithi transit. moonSignEnd starts 0.00001 before sunrise, while the others start at
          // sunrise.
          tithiEnd = sunRiseDays;
          nakshatraEnd = sunRiseDays;
          yogaEnd = sunRiseDays;
          karanaEnd = sunRiseDays;
          moonSignEnd = sunRiseDays - 0.00001;


          double lFTemp = Astronomy.Modulo(lCPanchang.CalcDegreePanchang(1, lXTemp) + GlobalFunction.ActiveSet.Dayan, 360d);
          int lEAyan = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 180.0 + 1d - 1d)); // Ayan
          int lEGola = Convert.ToInt32(System.Math.Floor(lFTemp / 180.0 + 1d - 1d)); // Gola
          int lESeason = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 60.0 + 1d - 1d)); // Season
          pAyan.Add(lCDayCount, lEAyan);
          pGola.Add(lCDayCount, lEGola);
          pSeason.Add(lCDayCount, lESeason);

          // fix for Tithi
          lCTempS = Astronomy.Modulo(lCN + 1, 30d);
          lCTempD = CalculateTransit(tithiEnd, lCTempS * 12, 3, 1);
          tithiEnd = CalcTime(ref lCTempD);
          pPaksh.Add(lCDayCount, (paksha - 1));
          lCSDay = lCDayCount;

          bool lCEnded = false;
          while (lCTempD < nextSunRiseDays)
          {
            CheckSunRiseEvent(ref tithiEnd);
            pTithiEnding.Add(lCDayCount, tithiEnd);
            sunRiseDays = lCTempD;
            lCt = lCTempS;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 30d);
            lCTempD = CalculateTransit(sunRiseDays, lCTempS * 12, 3, 1);
            tithiEnd = CalcTime(ref lCTempD);
            if (lCTempD < nextSunRiseDays)
            {
              lCTotal = lCDayCount + 1;
              lCDayCount++;
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, weekDay);
              }
              lCTempSR = (short)((lCt % 15) + 1);
              paksha = (short)System.Math.Floor(lCt / 15d);
              paksha += 1;
              pTithi.Add(lCDayCount, lCTempSR);
              pPaksh.Add(lCDayCount, (paksha - 1));
            }
            else
            {
              lCEnded = true;
              break;
            }
          }

          if (!lCEnded)
          {
            pTithiEnding.Add(lCDayCount, 0);
          }

          // Each later element starts again at the day's first row.
          lCDayCount = lCSDay;

          //Nakshatra
          pNakshatra.Add(lCDayCount, (nakshatraAtSunrise - 1));
          // Nakshatra boundaries lie every 40/3 degrees of moon longitude, so lCT 5 targets 6 * 40
          // / 3 = 80 degrees. This search passes 2 as the third argument, where the tithi search
          // passes 3 and the yoga search passes 4.
          lCTempS = Astronomy.Modulo(lCT + 1d, 27d);
          lCTempD = CalculateTransit(nakshatraEnd, lCTempS * 40 / 3, 2, 1);
          nakshatraEnd = CalcTime(ref lCTempD);
          lCSDay = lCDayCount;

          lCEnded = false;
          while (lCTempD < nextSunRiseDays)
          {
            CheckSunRiseEvent(ref nakshatraEnd);
            pNEnding.Add(lCDayCount, nakshatraEnd);
            sunRiseDays = lCTempD;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 27d);
            // Holds the one-based number of the nakshatra that just began, with 0 wrapped to 27.
            nakshatraAtSunrise = (short)lCTempS;
            if (nakshatraAtSunrise == 0)
            {
              nakshatraAtSunrise = 27;
            }

            lCTempD = CalculateTransit(sunRiseDays, lCTempS * 40 / 3, 2, 1);
            nakshatraEnd = CalcTime(ref lCTempD);
            if (lCTempD < nextSunRiseDays)
            {
              // Math.Max keeps the furthest row reached this day, because the tithi loop may
              // already have gone past this one.
              lCTotal = System.Math.Max(lCTotal, lCDayCount + 1);
              lCDayCount++; 

              // Rows the tithi loop already opened keep their day and weekday; only new rows get
              // them here.
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, weekDay);
              }
              pNakshatra.Add(lCDayCount, (nakshatraAtSunrise - 1));
            }
            else
            {
              lCEnded = true;
              break;
            }
          }
          if (!lCEnded)
          {
            pNEnding.Add(lCDayCount, 0);
          }

          lCDayCount = lCSDay; 
          //Yoga
          lCTempS = Astronomy.Modulo(lCK + 1d, 27d);
          lCTempD = CalculateTransit(yogaEnd, lCTempS * 40 / 3, 4, 1);
          yogaEnd = CalcTime(ref lCTempD);
          yogaAtSunrise = (short)lCTempS;
          if (yogaAtSunrise == 0)
          {
            yogaAtSunrise = 27;
          }
          pYoga.Add(lCDayCount, (yogaAtSunrise - 1));
          lCSDay = lCDayCount;

          lCEnded = false;
          while (lCTempD < nextSunRiseDays)
          {
            CheckSunRiseEvent(ref yogaEnd);
            pYEnding.Add(lCDayCount, yogaEnd);
            sunRiseDays = lCTempD;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 27d);
            lCTempD = CalculateTransit(sunRiseDays, lCTempS * 40 / 3, 4, 1);
            yogaEnd = CalcTime(ref lCTempD);
            if (lCTempD < nextSunRiseDays)
            {
              lCTotal = System.Math.Max(lCTotal, lCDayCount + 1);
              lCDayCount++;
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, weekDay);
              }
              yogaAtSunrise = (short)lCTempS;
              if (yogaAtSunrise == 0)
              {
                yogaAtSunrise = 27;
              }
              pYoga.Add(lCDayCount, (yogaAtSunrise - 1));
            }
            else
            {
              lCEnded = true;
              break;
            }
          }
          if (!lCEnded)
          {
            pYEnding.Add(lCDayCount, 0);
          }

          lCDayCount = lCSDay; 
          //Karan
          lCTempS = Astronomy.Modulo(lCP + 1d, 60d);
          lCTempD = CalculateTransit(karanaEnd, lCTempS * 6, 3, 1);
          karanaEnd = CalcTime(ref lCTempD);
          pKaran.Add(lCDayCount, (karanaAtSunrise - 1));
          if (lCTempD < nextSunRiseDays)
          {
            CheckSunRiseEvent(ref karanaEnd); 
            // The Contains check keeps Add from throwing if the row already has an ending.
            if (!pKEnding.Contains(lCDayCount))
            {
              pKEnding.Add(lCDayCount, karanaEnd);
            }
            else
            {
              pKEnding[lCDayCount] = karanaEnd;
            }
          }
          else
          {
            pKEnding.Add(lCDayCount, 0);
          }
          //Rashi
          lCTempS = Astronomy.Modulo(moonSign, 12d);
          lCTempD = CalculateTransit(moonSignEnd, lCTempS * 30, 2, 1);
          moonSignEnd = CalcTime(ref lCTempD);

          int lFTemp3 = 0;

          // If the sign changes before the next sunrise, pRashi gets moonSign % 12, the zero-based
          // index of the sign being entered. Otherwise it gets moonSign - 1, the current sign. For
          // example, moonSign 3 stores 3 or 2 respectively.
          if (lCTempD < nextSunRiseDays)
          {
            lFTemp3 = moonSign % 12;
          }
          else
          {
            lFTemp3 = moonSign - 1;
          }

          pRashi.Add(lCDayCount, lFTemp3);
          if (lCTempD < nextSunRiseDays)
          {
            CheckSunRiseEvent(ref moonSignEnd);
            pREnding.Add(lCDayCount, moonSignEnd);
          }
          else
          {
            pREnding.Add(lCDayCount, 0);
          }

          piday = lCPanchang.DatePlus(piday, 1);
          if (lCTotal > lCDayCount)
          {
            lCDayCount = lCTotal;
          }
          // The next day starts past every row that tithi, nakshatra or yoga opened.
          lCDayCount += 1;
        }
      }
      catch (Exception lee)
      { }
      return lCDayCount;
    }

    public void CallEphemeriesReport(DtType  piday, out Hashtable pDayArr, out Hashtable pDay,
        out Hashtable pPlanetDegArr, out Hashtable pRashiArr, out double pAyanDeg)
    {
      // For each day from piday to the end of its month, at GlobalFunction.ActiveSet.TOB, stores
      // the weekday, a sign-index array and a degree-within-sign array for bodies 1 to 12.
      // pAyanDeg is computed once, for the first day only.
      Astronomy lCPanchang = new Astronomy();
      pDay = new Hashtable();
      pDayArr = new Hashtable();
      pPlanetDegArr = new Hashtable();
      pRashiArr = new Hashtable();

      double[] lCRashiDegree = new double[12];
      int[] lCRashi = new int[12];
      double[] lCRashiDeg = new double[12];

      int i = 0;
      double lXTemp = 0;

      lCPanchang.filopt_new(piday.Year);
      int lCEndDay = lCPanchang.monthDays[piday.Month];
      // Number of days left in the month including the start day, so day 20 of 31 gives 12.
      int lCDays = lCEndDay - piday.Day + 1;

      GlobalFunction.ActiveSet.OptSunRise = false;
      // Set no sun rise date fix
      GlobalFunction.Lmt1 = (3 * 3600) + (2 * 60) + (44);

      //set calculation mode to ephemeries
      bool lSaveCalMode = GlobalFunction.OptCalculationMode;
      // OptCalculationMode, saved just above, is forced to true for these positions and written
      // back after the loop.
      GlobalFunction.OptCalculationMode = true;
      lXTemp = lCPanchang.Days(piday, GlobalFunction.ActiveSet.TOB);
      // With a selected index the chosen ayanamsa is used; otherwise Lahiri plus nutation.
      if (GlobalFunction.OptAyanamsaIndex > 0)
      {
        pAyanDeg = lCPanchang.SelectedAyanamsa(lXTemp, GlobalFunction.OptAyanamsaIndex);
      }
      else
      {
        pAyanDeg = lCPanchang.LahiriAyanamsa(lXTemp) + lCPanchang.Nutation(lXTemp);
      }

      // This array is passed by ref to every CalcValues call and shared across all bodies and
      // days.
      double[] lCRashiPhaseAlPlanet = new double[4];

      for (i = 0; i < lCDays; i++)
      {
        lXTemp = lCPanchang.Days(piday, GlobalFunction.ActiveSet.TOB);

        weekDay = (short)Astronomy.Modulo(lXTemp + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7d);

        pDayArr.Add(i, piday.Day);
        pDay.Add(i, weekDay);

        // New arrays are made every day because the Hashtables store array references; refilling
        // one array would make every row show the last day's values. Index 0 stays 0.
        lCRashiDegree = null;
        lCRashiDegree = new double[13];

        lCRashi = null;
        lCRashi = new int [13];

        lCRashiDeg  = null;
        lCRashiDeg  = new double[13];

        for (int j = 1; j < 13; j++)
        {
          if (j < 13)
          {
            // Bodies 8 and 9 both come from one CalcValues code, 8 when OptRahu is set and 9 when
            // it is not. Body 8 gets that longitude and body 9 the point opposite it, so 100 gives
            // 280.
            if (j == 8 || j == 9)
            {
              if (GlobalFunction.OptRahu)
              {
                if (j == 8)
                {
                  lCRashiDegree[j] = lCPanchang.CalcValues((byte)8, lXTemp, ref lCRashiPhaseAlPlanet);
                }
                else
                {
                  lCRashiDegree[j] = Astronomy.Modulo(lCPanchang.CalcValues((byte)0x8, lXTemp, ref lCRashiPhaseAlPlanet) - 180.0, 360.0);
                }
              }
              else if (j == 8)
              {
                lCRashiDegree[j] = lCPanchang.CalcValues((byte)0x9, lXTemp, ref lCRashiPhaseAlPlanet);
              }
              else
              {
                lCRashiDegree[j] = Astronomy.Modulo(lCPanchang.CalcValues((byte)0x9, lXTemp, ref lCRashiPhaseAlPlanet) - 180.0, 360.0);
              }
            }
            else
            {
              lCRashiDegree[j] = lCPanchang.CalcValues((byte)j, lXTemp, ref lCRashiPhaseAlPlanet);
            }
            // With a selected ayanamsa, the longitude is shifted by Lahiri plus nutation minus
            // SelectedAyanamsa and wrapped to 0..360.
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
              lCRashiDegree[j] = Astronomy.Modulo(((lCRashiDegree[j] + lCPanchang.LahiriAyanamsa(lXTemp)) + lCPanchang.Nutation(lXTemp)) - lCPanchang.SelectedAyanamsa(lXTemp, GlobalFunction.OptAyanamsaIndex), 360.0);
            }
          }
          // Sign index 0 to 11 and the degree within the sign; the + 1 - 1 terms cancel. For
          // example, 47.5 gives sign 1 and 17.5 degrees.
          lCRashi[j] = (int)(System.Math.Floor(lCRashiDegree[j] / 30.0) + 1 - 1);
          lCRashiDeg[j] = Astronomy.Modulo(lCRashiDegree[j], 30.0);
        }

        // Keys are zero-based day offsets from the start date, one row per day.
        pPlanetDegArr.Add(i, lCRashiDeg);
        pRashiArr.Add(i, lCRashi);

        piday = lCPanchang.DatePlus(piday, 1);

      }

      //Reset to Original calculation mode
      GlobalFunction.OptCalculationMode = lSaveCalMode;

    }
  }
}
