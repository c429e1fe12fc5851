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
        lCPanchang.aab(piday.Year);
        int lCEndDay = lCPanchang.monthDays[piday.Month];
        for (i = 0; i < lCEndDay - piday.Day + 1; i++)
        {
          lXTemp = lCPanchang.Days(piday, lCtime);
          aqs = lCPanchang.SunRise(lXTemp);
          double lCStartTime = aqs;
          aqt = lCPanchang.SunRise(aqs + 1.5);
          double lCEndTime = lCPanchang.SunSet(aqs);
          lCTempSR = (float)(lCPanchang.TimeNum(lCEndTime) - lCPanchang.TimeNum(lCStartTime));

          SunDeg = lCPanchang.CalcDegreePanchang(1, aqs);
          MonDeg = lCPanchang.CalcDegreePanchang(2, aqs);
          lCK = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 12d);
          // 'calculation Tithi        
          ara = (short)((lCK % 15) + 1);
          lCTempD = Astronomy.Modulo(MonDeg - SunDeg, 360d);
          if (lCTempD > 180)
          {
            lCTempD = lCTempD - 360;
          }
          lCD = aqs;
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
          lCTempD = System.Math.Floor(SunDeg/30);
          arw = 0;
          lCTempS = SunDeg  - lCTempD * 30;
          if (lCTempS > 27)
          {
            lCs = 360;
            for (j = 1; j <=10; j++)
            {
              lCD -= (lCs * 29.5) / 360;
              SunDeg = lCPanchang.CalcDegreePanchang(1, lCD);
              MonDeg = lCPanchang.CalcDegreePanchang(2, lCD);
              lCs = MonDeg - SunDeg;
              if (lCs > 180) { lCs = 360 - lCs; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001)
                break;
            }
            lCs = System.Math.Floor(SunDeg / 30);
            if (lCTempD == lCs) { arw = 1; }
          }
          arx = (short)System.Math.Floor(lCK / 15d);
          ary = (short)((lCTempD + 1) % 12);
          lCP = (short)piday.Month;
          arr = piday.Year + 57;
          if (lCP < 6 & ary > 6) { arr -= 1; }
          if ((ary == 0) & (arx == 1)) { arr -= 1; }
          if ((ary == 0) & (arx == 1) & (arw == 1)) { arr += 1; }
          
          ary += 1;
          arx += 1;
          ars = (arr - 135);

          SunDeg = lCPanchang.CalcDegreePanchang(1, aqs);
          MonDeg = lCPanchang.CalcDegreePanchang(2, aqs);
          lCTempD = Astronomy.Modulo(MonDeg - SunDeg, 360d);
          lCD = aqs;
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
          arw = 0;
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
              if (lCs > 180) { lCs = 360 - lCs; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001) 
                break;
            }
            lCs = System.Math.Floor(SunDeg/30);
            if (lCTempD == lCs) { arw = 1; }
          }
          asa = (short)System.Math.Floor(lCK / 15d);
          asb = (short)((lCTempD + 1) % 12);
          lCP = (short)piday.Month;
          aru = piday.Year + 56;
          if ((lCP > 6) & (asb  > 6)) { aru += 1; }

          asb += 1;
          asa += 1;
          arv = (aru - 135);

          arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7);
          
          pChSamvat.Add(lCDayCount, arr);
          pChSaka.Add(lCDayCount, ars);
          pChMah.Add(lCDayCount, (ary - 1));
          pKSamvat.Add(lCDayCount, aru);
          pKSaka.Add(lCDayCount, arv);
          pKMah.Add(lCDayCount, (asb - 1));
          pTithi.Add(lCDayCount, ara);
          pDayArr.Add(lCDayCount, piday.Day);
          pSunRise.Add(lCDayCount, lCStartTime);
          pSunSet.Add(lCDayCount, lCEndTime);

          pDay.Add(lCDayCount, arz);
          arl = aqs;
          double lFTemp = Astronomy.Modulo(lCPanchang.CalcDegreePanchang(1, lXTemp) + GlobalFunction.ActiveSet.Dayan, 360d);
          int lEAyan = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 180.0 + 1d - 1d)); // Ayan
          int lEGola = Convert.ToInt32(System.Math.Floor(lFTemp / 180.0 + 1d - 1d)); // Gola
          int lESeason = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 60.0 + 1d - 1d)); // Season
          pAyan.Add(lCDayCount, lEAyan);
          pGola.Add(lCDayCount, lEGola);
          pSeason.Add(lCDayCount, lESeason);

          lCTempS = Astronomy.Modulo(lCK + 1, 30d);
          lCTempD = CalculateTransit(arl, lCTempS * 12, 3, 1);
          arl = auc(ref lCTempD);

          pPaksh.Add(lCDayCount, arx - 1);

          lCSDay = lCDayCount;

          bool lCEnded = false;
          while (lCTempD < aqt)
          {
            aub(ref arl);
            pTithiEnding.Add(lCDayCount, arl);
            aqs = lCTempD;
            lCt = lCTempS;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 30d);
            lCTempD = CalculateTransit(aqs, lCTempS * 12, 3, 1);
            arl = auc(ref lCTempD);
            if (lCTempD < aqt)
            {
              lCTotal = lCDayCount + 1;
              lCDayCount++;
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, arz);
              }
              lCTempSR = (short)((lCt % 15) + 1);
              arx = (short)System.Math.Floor(lCt / 15d);
              arx += 1;
              
              pTithi.Add(lCDayCount, lCTempSR);
              pPaksh.Add(lCDayCount, (arx - 1));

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
          lCDayCount = lCSDay;
          piday = lCPanchang.aaf(piday, 1);
          if (lCTotal > lCDayCount)
          {
            lCDayCount = lCTotal;
          }
          lCDayCount += 1;
        }
      }
      catch (Exception lee)
      { }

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
        lCPanchang.aab(piday.Year);
        int lCEndDay = lCPanchang.monthDays[piday.Month];
        for (i = 0; i < lCEndDay - piday.Day + 1; i++)
        {
          lXTemp = lCPanchang.Days(piday, lCtime);
          aqs = lCPanchang.SunRise(lXTemp);
          double lCStartTime = aqs;
          aqt = lCPanchang.SunRise(aqs + 1.5);

          double lCEndTime = lCPanchang.SunSet(aqs);
          lCTempSR = lCPanchang.TimeNum(lCEndTime) - lCPanchang.TimeNum(lCStartTime);


          SunDeg = lCPanchang.CalcDegreePanchang(1, aqs);
          MonDeg = lCPanchang.CalcDegreePanchang(2, aqs);
          lCN = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 12d);
          lCT = (short)System.Math.Floor(Astronomy.Modulo(MonDeg, 360d) * 3 / 40);
          lCK = (short)System.Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360d) * 3 / 40);
          lCP = (short)(System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 6d));

          ara = (short)((lCN % 15) + 1);
          arb = (short)Astronomy.Modulo(lCT + 1, 27d);
          if (arb == 0)
          {
            arb = 27;
          }
          arc = (short)(lCK + 1);
          art = (short)(System.Math.Floor(MonDeg / 30) + 1);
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
          ard = (short)(lCP + 1);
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
          are = (short)(lCP + 1);
          lCP = (short)System.Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360d) / 6d);

          // calculationt Tithi
          lCTempD = Astronomy.Modulo(MonDeg - SunDeg, 360d);
          if (lCTempD > 180) { lCTempD -= 360; }
          lCD = aqs;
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

          arw = 0;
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
              if (lCs > 180) { lCs = 360 - lCs; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001) 
                break;
            }
            lCs = System.Math.Floor(SunDeg / 30);
            if (lCTempD == lCs) { arw = 1; }
          }
          arx = (short)(System.Math.Floor(lCN / 15d));
          ary = (short)((lCTempD + 1) % 12);
          lCM = (short)piday.Month;
          arr = (piday.Year + 57);
          if (lCM < 6 & ary > 6) { arr -= 1; }
          if ((ary == 0) & (arx == 1)) { arr -= 1; }
          if ((ary == 0) & (arx == 1) & (arw == 1)) { arr += 1; }
          ary += 1; 
          arx += 1;
          ars = (arr - 135);
          SunDeg = lCPanchang.CalcDegreePanchang(1, aqs);
          MonDeg = lCPanchang.CalcDegreePanchang(2, aqs);
          lCTempD = Astronomy.Modulo((MonDeg - SunDeg), 360d);
          lCD = aqs;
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
          arw = 0;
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
              if (lCs > 180) { lCs = 360 - lCs; }
              else if (lCs < -180) { lCs += 360; }
              if (System.Math.Abs(lCs) < 0.0001) 
                break;
            }
            lCs = System.Math.Floor(SunDeg / 30);
            if (lCTempD == lCs) { arw = 1; }
          }
          asa = (short)(System.Math.Floor(lCN / 15d));
          asb = (short)((lCTempD + 1) % 12);

          lCM = (short)piday.Month;
          aru = piday.Year + 56;

          if ((lCM > 6) & (asb > 6)) { aru += 1; }
          asb += 1; 
          asa += 1;
          arv = (aru - 135);

          arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7d);

          pChSamvat.Add(lCDayCount, arr);
          pChSaka.Add(lCDayCount, ars); 
          pChMah.Add(lCDayCount, (ary - 1));
          pKSamvat.Add(lCDayCount, aru); 
          pKSaka.Add(lCDayCount, arv); 
          pKMah.Add(lCDayCount, (asb - 1));
          pTithi.Add(lCDayCount, ara); 
          pDayArr.Add(lCDayCount, piday.Day); 
          pSunRise.Add(lCDayCount, lCStartTime); 
          pSunSet.Add(lCDayCount, lCEndTime); 
          pDay.Add(lCDayCount, arz); 
          pDayDuration.Add(lCDayCount, lCTempSR);

          lCPanchang.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref lCSunRiseTime, ref lCSunSetTime);

          pMoonRise.Add(lCDayCount, lCSunRiseTime);
          pMoonSet.Add(lCDayCount, lCSunSetTime);
          arl = aqs;
          ari = aqs;
          arh = aqs;
          arj = aqs;
          arf = aqs - 0.00001;


          double lFTemp = Astronomy.Modulo(lCPanchang.CalcDegreePanchang(1, lXTemp) + GlobalFunction.ActiveSet.Dayan, 360d);
          int lEAyan = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 180.0 + 1d - 1d)); // Ayan
          int lEGola = Convert.ToInt32(System.Math.Floor(lFTemp / 180.0 + 1d - 1d)); // Gola
          int lESeason = Convert.ToInt32(System.Math.Floor(Astronomy.Modulo(lFTemp + 90d, 360d) / 60.0 + 1d - 1d)); // Season
          pAyan.Add(lCDayCount, lEAyan);
          pGola.Add(lCDayCount, lEGola);
          pSeason.Add(lCDayCount, lESeason);

          // fix for Tithi
          lCTempS = Astronomy.Modulo(lCN + 1, 30d);
          lCTempD = CalculateTransit(arl, lCTempS * 12, 3, 1);
          arl = auc(ref lCTempD);
          pPaksh.Add(lCDayCount, (arx - 1));
          lCSDay = lCDayCount;

          bool lCEnded = false;
          while (lCTempD < aqt)
          {
            aub(ref arl);
            pTithiEnding.Add(lCDayCount, arl);
            aqs = lCTempD;
            lCt = lCTempS;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 30d);
            lCTempD = CalculateTransit(aqs, lCTempS * 12, 3, 1);
            arl = auc(ref lCTempD);
            if (lCTempD < aqt)
            {
              lCTotal = lCDayCount + 1;
              lCDayCount++;
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, arz);
              }
              lCTempSR = (short)((lCt % 15) + 1);
              arx = (short)System.Math.Floor(lCt / 15d);
              arx += 1;
              pTithi.Add(lCDayCount, lCTempSR);
              pPaksh.Add(lCDayCount, (arx - 1));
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

          lCDayCount = lCSDay;

          //Nakshatra
          pNakshatra.Add(lCDayCount, (arb - 1));
          lCTempS = Astronomy.Modulo(lCT + 1d, 27d);
          lCTempD = CalculateTransit(ari, lCTempS * 40 / 3, 2, 1);
          ari = auc(ref lCTempD);
          lCSDay = lCDayCount;

          lCEnded = false;
          while (lCTempD < aqt)
          {
            aub(ref ari);
            pNEnding.Add(lCDayCount, ari);
            aqs = lCTempD;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 27d);
            arb = (short)lCTempS;
            if (arb == 0)
            {
              arb = 27;
            }

            lCTempD = CalculateTransit(aqs, lCTempS * 40 / 3, 2, 1);
            ari = auc(ref lCTempD);
            if (lCTempD < aqt)
            {
              lCTotal = lCDayCount + 1;
              lCDayCount++; 

              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, arz);
              }
              pNakshatra.Add(lCDayCount, (arb - 1));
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
          lCTempD = CalculateTransit(arh, lCTempS * 40 / 3, 4, 1);
          arh = auc(ref lCTempD);
          arc = (short)lCTempS;
          if (arc == 0)
          {
            arc = 27;
          }
          pYoga.Add(lCDayCount, (arc - 1));
          lCSDay = lCDayCount;

          lCEnded = false;
          while (lCTempD < aqt)
          {
            aub(ref arh);
            pYEnding.Add(lCDayCount, arh);
            aqs = lCTempD;
            lCTempS = Astronomy.Modulo(lCTempS + 1d, 27d);
            lCTempD = CalculateTransit(aqs, lCTempS * 40 / 3, 4, 1);
            arh = auc(ref lCTempD);
            if (lCTempD < aqt)
            {
              lCTotal = lCDayCount + 1;
              lCDayCount++;
              if (!pDayArr.Contains(lCDayCount))
              {
                pDayArr.Add(lCDayCount, piday.Day);
                pDay.Add(lCDayCount, arz);
              }
              arc = (short)lCTempS;
              if (arc == 0)
              {
                arc = 27;
              }
              pYoga.Add(lCDayCount, (arc - 1));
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
          lCTempD = CalculateTransit(arj, lCTempS * 6, 3, 1);
          arj = auc(ref lCTempD);
          pKaran.Add(lCDayCount, (ard - 1));
          if (lCTempD < aqt)
          {
            aub(ref arj); 
            if (!pKEnding.Contains(lCDayCount))
            {
              pKEnding.Add(lCDayCount, arj);
            }
            else
            {
              pKEnding[lCDayCount] = arj;
            }
          }
          else
          {
            pKEnding.Add(lCDayCount, 0);
          }
          //Rashi
          lCTempS = Astronomy.Modulo(art, 12d);
          lCTempD = CalculateTransit(arf, lCTempS * 30, 2, 1);
          arf = auc(ref lCTempD);

          int lFTemp3 = 0;

          if (lCTempD < aqt)
          {
            lFTemp3 = art % 12;
          }
          else
          {
            lFTemp3 = art - 1;
          }

          pRashi.Add(lCDayCount, lFTemp3);
          if (lCTempD < aqt)
          {
            aub(ref arf);
            pREnding.Add(lCDayCount, arf);
          }
          else
          {
            pREnding.Add(lCDayCount, 0);
          }

          piday = lCPanchang.aaf(piday, 1);
          if (lCTotal > lCDayCount)
          {
            lCDayCount = lCTotal;
          }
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

      lCPanchang.aab(piday.Year);
      int lCEndDay = lCPanchang.monthDays[piday.Month];
      int lCDays = lCEndDay - piday.Day + 1;

      GlobalFunction.ActiveSet.OptSunRise = false;
      // Set no sun rise date fix
      GlobalFunction.Lmt1 = (3 * 3600) + (2 * 60) + (44);

      //set calculation mode to ephemeries
      bool lSaveCalMode = GlobalFunction.OptCalculationMode;
      GlobalFunction.OptCalculationMode = true;
      lXTemp = lCPanchang.Days(piday, GlobalFunction.ActiveSet.TOB);
      if (GlobalFunction.OptAyanamsaIndex > 0)
      {
        pAyanDeg = lCPanchang.SelectedAyanamsa(lXTemp, GlobalFunction.OptAyanamsaIndex);
      }
      else
      {
        pAyanDeg = lCPanchang.LahiriAyanamsa(lXTemp) + lCPanchang.Nutation(lXTemp);
      }

      double[] lCRashiPhaseAlPlanet = new double[4];

      for (i = 0; i < lCDays; i++)
      {
        lXTemp = lCPanchang.Days(piday, GlobalFunction.ActiveSet.TOB);

        arz = (short)Astronomy.Modulo(lXTemp + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7d);

        pDayArr.Add(i, piday.Day);
        pDay.Add(i, arz);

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
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
              lCRashiDegree[j] = ((lCRashiDegree[j] + lCPanchang.LahiriAyanamsa(lXTemp)) + lCPanchang.Nutation(lXTemp)) - lCPanchang.SelectedAyanamsa(lXTemp, GlobalFunction.OptAyanamsaIndex);
            }
          }
          lCRashi[j] = (int)(System.Math.Floor(lCRashiDegree[j] / 30.0) + 1 - 1);
          lCRashiDeg[j] = Astronomy.Modulo(lCRashiDegree[j], 30.0);
        }

        pPlanetDegArr.Add(i, lCRashiDeg);
        pRashiArr.Add(i, lCRashi);

        piday = lCPanchang.aaf(piday, 1);

      }

      //Reset to Original calculation mode
      GlobalFunction.OptCalculationMode = lSaveCalMode;

    }
  }
}
