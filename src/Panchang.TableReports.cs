/*
 * Builds day-by-day and sidereal-time tables for astrology reports. The day-based reports start at
 * the given date, run to the end of its month and step one day at a time with DatePlus. The
 * sub-lord, sidereal-time, sunrise and moonrise reports give one row per day. The tithi and
 * nakshatra reports add extra rows when more than one change falls before the next sunrise, and
 * return how many rows they wrote. The midheaven and ascendant tables instead step sidereal time
 * through one day. Many methods write shared state (GlobalFunction.Lmt, Lmt1, OptSunRise,
 * OptCalculationMode and fields such as weekDay, SidTmBack and sunRiseDays), so results depend on
 * the order of calls.
 */
using System;
using System.Collections;
using Microsoft.VisualBasic;
namespace DallaRa
{
	public partial class Panchang
	{
		/// <summary>
		/// For each day, computes longitudes for indices 1..12 at the active TOB. Each is turned
		/// into a sign index, nakshatra, nakshatra lord, degree within sign and sub-lord. Every
		/// output Hashtable is keyed by row 0..n-1, and each value is a 13-slot array whose slot 0
		/// stays zero. pAyanDeg is computed once, for the start day only.
		/// </summary>
		public void CallNakSubLordReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pPlanetDegArr, out Hashtable pRashiArr, out Hashtable pNakLordArr, out Hashtable pSubLordArr, out double pAyanDeg)
		{
			Astronomy obj = new Astronomy();
			pDay = new Hashtable();
			pDayArr = new Hashtable();
			pPlanetDegArr = new Hashtable();
			pRashiArr = new Hashtable();
			pNakLordArr = new Hashtable();
			pSubLordArr = new Hashtable();
			double[] pDeg = new double[13];
			byte[] pRashiNum = new byte[13];
			byte[] pNakshNum = new byte[13];
			byte[] pNakLord = new byte[13];
			double[] pDegr = new double[13];
			byte[] pSubLord = new byte[13];
			byte[] gm_Retro = new byte[13];
			int day = 0;
			double dayFloat = 0;
			obj.filopt_new(piday.Year);
			int maxDay = obj.monthDays[piday.Month];
			// The count includes the start day, so a 31-day month starting on the 20th gives 31 -
			// 20 + 1 = 12 rows.
			int iMaxDay = maxDay - piday.Day + 1;

			GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            bakTOB.Hour = 12;
            bakTOB.Minute = (byte)0;
            bakTOB.Second = (byte)0;
			// The caller's calculation mode is kept here and put back after the loop; the loop
			// runs with it forced off.
			bool on = GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = false;
			// This first day count is used only for the reported ayanamsa. The loop recomputes
			// dayFloat for each day.
			dayFloat = obj.Days(piday, GlobalFunction.ActiveSet.TOB);
			// A positive index picks an ayanamsa through SelectedAyanamsa. Zero falls back to
			// Lahiri plus nutation.
			if (GlobalFunction.OptAyanamsaIndex > 0)
			{
				pAyanDeg = obj.SelectedAyanamsa(dayFloat, GlobalFunction.OptAyanamsaIndex);
			}
			else
			{
				pAyanDeg = obj.LahiriAyanamsa(dayFloat) + obj.Nutation(dayFloat);
			}
			double[] tD = new double[4];
			for (day = 0; day < iMaxDay; day++)
			{
				dayFloat = obj.Days(piday, GlobalFunction.ActiveSet.TOB);
				// The day count is shifted by dZone/360 and by one, then reduced modulo 7; the
				// short cast truncates it to 0..6. The result goes into the shared weekDay field
				// and is then copied into pDay.
				weekDay = (short) Astronomy.Modulo(dayFloat + Convert.ToDouble(GlobalFunction.ActiveSet.dZone) / 360 - 1, 7);
				pDayArr.Add(day, piday.Day);
				pDay.Add(day, weekDay);

				// New arrays are needed each day because the Hashtables hold references. Reusing
				// one array would make every row show the last day's values.
				pDeg = new double[13];
				pRashiNum = new byte[13];
				pNakshNum = new byte[13];
				pNakLord = new byte[13];
				pDegr = new double[13];
				pSubLord = new byte[13];
				gm_Retro = new byte[13];

				// Starting at 1 leaves slot 0 of every array at its default zero.
				for (int i = 1; i < 13; i++)
				{
					// Slots 8 and 9 are a pair of opposite points. Slot 9 is slot 8's source value
					// minus 180, wrapped, so 10° gives 190°. OptRahu picks whether CalcValues body
					// 8 or body 9 feeds both slots.
					if (i == 8 || i == 9)
					{
						if (GlobalFunction.OptRahu)
						{
							if (i == 8)
							{
								pDeg[i] = obj.CalcValues(8, dayFloat, ref tD);
							}
							else
							{
								pDeg[i] = Astronomy.Modulo(obj.CalcValues(8, dayFloat, ref tD) - 180, (double) (360));
							}
						}
						else
						{
							if (i == 8)
							{
								pDeg[i] = obj.CalcValues(9, dayFloat, ref tD);
							}
							else
							{
								pDeg[i] = Astronomy.Modulo(obj.CalcValues(9, dayFloat, ref tD) - 180, (double) (360));
							}
						}
					}
					else
					{
						pDeg[i] = obj.CalcValues(Convert.ToByte(i), dayFloat, ref tD);
					}

					// With a non-default ayanamsa, the Lahiri-plus-nutation amount is added back
					// and the selected ayanamsa subtracted. The result is wrapped to 0..360.
					if (GlobalFunction.OptAyanamsaIndex > 0)
					{
						pDeg[i] = Astronomy.Modulo(pDeg[i] + obj.LahiriAyanamsa(Convert.ToDouble(dayFloat)) + obj.Nutation(dayFloat) - obj.SelectedAyanamsa(dayFloat, GlobalFunction.OptAyanamsaIndex), (double) (360));
					}
					// The +1 and -1 cancel, giving a 0-based sign index 0..11. For example, 95°
					// gives floor(3.17) = 3.
					pRashiNum[i] = (byte)(((int) Math.Floor(pDeg[i] / 30) + 1) - 1);
					// Each nakshatra spans 40/3 degrees, so this gives 1..27. For example, 95°
					// gives floor(7.125) + 1 = 8.
					pNakshNum[i] = (byte) (Math.Floor(pDeg[i] * 3/ 40) + 1);
					// Lords repeat every nine nakshatras: nakshatra 8 maps to lord index 8, and
					// nakshatra 10 maps back to 1.
					pNakLord[i] = Astronomy.nLord((int) (Astronomy.Modulo(pNakshNum[i] - 1, 9) + 1));
					// Degree within the sign, so 95° becomes 5°.
					pDegr[i] = Astronomy.Modulo(pDeg[i], 30);
				}
				// CalcSubLords works from the full longitudes, not the in-sign degrees. gm_Retro
				// is filled by reference but stored in no output.
				CalcSubLords(pDeg, pNakshNum, ref pSubLord, ref gm_Retro);
				pPlanetDegArr.Add(day, pDegr);
				pRashiArr.Add(day, pRashiNum);
				pNakLordArr.Add(day, pNakLord);
				pSubLordArr.Add(day, pSubLord);
				// The date advances after the row is stored, so the next iteration's Days call
				// sees the following day.
				piday = (DtType)obj.DatePlus(piday, 1);
			}
			GlobalFunction.OptCalculationMode = on;
		}

		/// <summary>
		/// Same table as the overload above, but the ayanamsa comes from pOptAyanamsaName through
		/// GetAyanamsaIndex. GlobalFunction.OptAyanamsaIndex is not read here.
		/// </summary>
		public void CallNakSubLordReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pPlanetDegArr, out Hashtable pRashiArr, out Hashtable pNakLordArr, out Hashtable pSubLordArr, out double pAyanDeg, char pOptAyanamsaName)
        {
            Astronomy obj = new Astronomy();
            pDay = new Hashtable();
            pDayArr = new Hashtable();
            pPlanetDegArr = new Hashtable();
            pRashiArr = new Hashtable();
            pNakLordArr = new Hashtable();
            pSubLordArr = new Hashtable();
            double[] pDeg = new double[13];
            byte[] pRashiNum = new byte[13];
            byte[] pNakshNum = new byte[13];
            byte[] pNakLord = new byte[13];
            double[] pDegr = new double[13];
            byte[] pSubLord = new byte[13];
            byte[] gm_Retro = new byte[13];
            int day = 0;
            double dayFloat = 0;
            obj.filopt_new(piday.Year);
            int maxDay = obj.monthDays[piday.Month];
            int iMaxDay = maxDay - piday.Day + 1;
            GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            bakTOB.Hour = 12;
            bakTOB.Minute = (byte)0;
            bakTOB.Second = (byte)0;
            bool on = GlobalFunction.OptCalculationMode;
            GlobalFunction.OptCalculationMode = false;
            dayFloat = obj.Days(piday, GlobalFunction.ActiveSet.TOB);
            byte optAyanamshaIndex;
            // The index is narrowed to byte. Zero again means Lahiri plus nutation, both for
            // pAyanDeg and for the per-body re-basing below.
            optAyanamshaIndex = (byte)obj.GetAyanamsaIndex(pOptAyanamsaName);
            if (optAyanamshaIndex > 0)
            {
                pAyanDeg = obj.SelectedAyanamsa(dayFloat, optAyanamshaIndex);
            }
            else
            {
                pAyanDeg = obj.LahiriAyanamsa(dayFloat) + obj.Nutation(dayFloat);
            }
            double[] tD = new double[4];
            for (day = 0; day < iMaxDay; day++)
            {
                dayFloat = obj.Days(piday, GlobalFunction.ActiveSet.TOB);
                weekDay = (short)Astronomy.Modulo(dayFloat + Convert.ToDouble(GlobalFunction.ActiveSet.dZone) / 360 - 1, 7);
                pDayArr.Add(day, piday.Day);
                pDay.Add(day, weekDay);

                pDeg = new double[13];
                pRashiNum = new byte[13];
                pNakshNum = new byte[13];
                pNakLord = new byte[13];
                pDegr = new double[13];
                pSubLord = new byte[13];
                gm_Retro = new byte[13];

                for (int i = 1; i < 13; i++)
                {
                    if (i == 8 || i == 9)
                    {
                        if (GlobalFunction.OptRahu)
                        {
                            if (i == 8)
                            {
                                pDeg[i] = obj.CalcValues(8, dayFloat, ref tD);
                            }
                            else
                            {
                                pDeg[i] = Astronomy.Modulo(obj.CalcValues(8, dayFloat, ref tD) - 180, (double)360);
                            }
                        }
                        else
                        {
                            if (i == 8)
                            {
                                pDeg[i] = obj.CalcValues(9, dayFloat, ref tD);
                            }
                            else
                            {
                                pDeg[i] = Astronomy.Modulo(obj.CalcValues(9, dayFloat, ref tD) - 180, (double)360);
                            }
                        }
                    }
                    else
                    {
                        pDeg[i] = obj.CalcValues(Convert.ToByte(i), dayFloat, ref tD);
                    }

                    if (optAyanamshaIndex > 0)
                    {
                        pDeg[i] = Astronomy.Modulo(pDeg[i] + obj.LahiriAyanamsa(Convert.ToDouble(dayFloat)) + obj.Nutation(dayFloat) - obj.SelectedAyanamsa(dayFloat, optAyanamshaIndex), (double)360);
                    }
                    pRashiNum[i] = (byte)(((int)Math.Floor(pDeg[i] / 30) + 1) - 1);
                    pNakshNum[i] = (byte)(Math.Floor(pDeg[i] * 3 / 40) + 1);
                    pNakLord[i] = Astronomy.nLord((int)(Astronomy.Modulo(pNakshNum[i] - 1, 9) + 1));
                    pDegr[i] = Astronomy.Modulo(pDeg[i], 30);
                }
                CalcSubLords(pDeg, pNakshNum, ref pSubLord, ref gm_Retro);
                pPlanetDegArr.Add(day, pDegr);
                pRashiArr.Add(day, pRashiNum);
                pNakLordArr.Add(day, pNakLord);
                pSubLordArr.Add(day, pSubLord);
                piday = (DtType)obj.DatePlus(piday, 1);
            }
            GlobalFunction.OptCalculationMode = on;
        }
		
		/// <summary>
		/// For each day, gives three sidereal times in hours (0..24) as parallel arrays with the
		/// day-of-month text. pVal1 is based on the day count with the TOB removed, pVal2 on half a
		/// day later, and pVal3 on the day count at the TOB itself. Byte i is enough because a
		/// month has at most 31 rows.
		/// </summary>
		public void CallSiderialTimeReport(DtType piday, out string[] pDates, out double[] pVal1, out double[] pVal2, out double[] pVal3)
		{
			Astronomy obj = new Astronomy();
            double TOP1 = 0;
			double TOP = 0;
			double TOP2 = 0;
			TmType TimeSet = GlobalFunction.ActiveSet.TOB;
			byte i = 0;
			
			obj.filopt_new(piday.Year);
			double TimeFloat;
			int maxDay = obj.monthDays[piday.Month];
			int iMaxDay = maxDay - piday.Day + 1;
			pDates = new string[iMaxDay];
			pVal1 = new double[iMaxDay];
			pVal2 = new double[iMaxDay];
			pVal3 = new double[iMaxDay];

			GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
			TOP1 = obj.Days(piday, TimeSet);
			// The TOB's StrToDec value, divided by 24, is taken out of the day count, so TOP is
			// the same day with the clock time removed.
			TOP = TOP1 - (TimeSet.StrToDec() / 24);
			// TOP2 sits half a day after TOP. That pairs with the extra 12 hours added to
			// TimeFloat for pVal2.
			TOP2 = TOP + 0.5;
			for (i = 0; i < iMaxDay; i++)
			{
		        pDates[i] = Convert.ToString(piday.Day);
				// The longitude minus zone difference, divided by 15 (15° per hour), converts to
				// hours. TCor is then added.
				TimeFloat = (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 + GlobalFunction.ActiveSet.TCor;
				// The day count is scaled to hours and offset. Modulo 24 keeps the result in
				// 0..24, so 25.5 becomes 1.5.
				pVal1[i] = Astronomy.Modulo((TOP + i + 1) / 365.2422 * 24 - 17.401211 + TimeFloat, 24);
		        TimeFloat = (12 + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15) + GlobalFunction.ActiveSet.TCor;
		        pVal2[i] = Astronomy.Modulo((TOP2 + i + 1) / 365.2422 * 24 - 17.401211 + TimeFloat, 24);
				// For pVal3 the TOB clock time itself is added in hours, matching the day count
				// TOP1 taken at that time.
				TimeFloat = (TimeSet.Hour + TimeSet.Minute / 60.0 + TimeSet.Second / 3600.0) + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 + GlobalFunction.ActiveSet.TCor;
				pVal3[i] = Astronomy.Modulo((TOP1 + i + 1) / 365.2422 * 24 - 17.401211 + TimeFloat, 24);
				piday = (DtType)obj.DatePlus(piday, 1);
			}
		}
		
		/// <summary>
		/// Tabulates the sidereal midheaven longitude over one day of sidereal time. It starts from
		/// the SidTmBack field and steps by MinNextSet minutes. The obliquity and ayanamsa come
		/// from a single day count, so they stay fixed for the whole table. Unlike
		/// CallAscTableReport, it leaves SidTmBack unchanged.
		/// </summary>
		public void CallMidHevenTimeReport(DtType piday, out double[] pSidTime, out double[] pDeg)
		{
			// Minutes per day divided by the step gives the row count: a 5-minute step gives 288
			// rows.
			int CNT = Convert.ToInt32(1440 / MinNextSet);
			pSidTime = new double[CNT];
			pDeg = new double[CNT];
			Astronomy obj = new Astronomy();
			double pDay = 0;
			double pVar = 0;
			double pDegValue = 0;
			double pMin5 = 0;
			TmType tm;
			tm = new TmType();

            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

			// A default TmType is used, so the whole table uses one day count for the date.
			pDay = obj.Days(piday, tm);
			pMin5 = SidTmBack;
			for (int j = 0; j < CNT; j++)
			{
				pMin5 = Astronomy.Modulo(pMin5, 24);
				pSidTime[j] = pMin5;
				pDegValue = pMin5 * 15;
				pVar = pDegValue * Math.PI / 180;
				// pV2 scales the day count to centuries plus one. pV1 is the obliquity in degrees,
				// as a linear function of pV2.
				double pV2 = pDay / 36525 + 1;
				double pV1 = 23.4522944 - (0.0130125) * (pV2);
				// The midheaven is atan(tan RAMC / cos obliquity). Atan only returns -90..90, so
				// the next test moves the result to the correct half of the circle.
				double pQ = Math.Atan(Math.Tan(pVar) / Math.Cos(pV1 * Math.PI / 180)) * 180 / Math.PI;
				// For RAMC strictly between 90 and 270 the result is shifted by 180. For example,
				// RAMC 180° gives atan(0) = 0, which becomes 180.
				if (pDegValue > 90 & pDegValue < 270)
				{
					pQ = pQ + 180;
				}
				double pAyanamsa = 0;
				if (GlobalFunction.OptAyanamsaIndex > 0)
				{
					pAyanamsa = obj.SelectedAyanamsa(pDay, GlobalFunction.OptAyanamsaIndex);
				}
				else
				{
					pAyanamsa = obj.LahiriAyanamsa(pDay) + obj.Nutation(pDay);
				}
				// Subtracting the ayanamsa gives the sidereal longitude, wrapped to 0..360.
				pDeg[j] = Astronomy.Modulo(pQ - pAyanamsa, 360);
				// MinNextSet minutes become hours: a step of 5 adds 0.0833.
				pMin5 = pMin5 + (1.0 / 60) * MinNextSet;
			}
		}
		
		/// <summary>
		/// Tabulates the ascendant at the active latitude over one day of sidereal time. Row count,
		/// start (SidTmBack) and step (MinNextSet) are the same as in CallMidHevenTimeReport. The
		/// ascendant is built as a base longitude, for right ascension RAMC + 90, plus a
		/// latitude-dependent correction.
		/// </summary>
		public void CallAscTableReport(DtType piday, out double[] pSidTime, out double[] pDeg)
		{
			int CNT = Convert.ToInt32(1440 / MinNextSet);
			pSidTime = new double[CNT];
			pDeg = new double[CNT];
			Astronomy obj = new Astronomy();
			double pDay = 0;
			double pVar = 0;
			double pDegValue = 0;
			double pMin5 = 0;
			double pQ2 = 0;
			TmType tm;
			double pCTd;
			double pSTd;
			double pV2;
			tm = new TmType();

            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

			pDay = obj.Days(piday, tm);
			pMin5 = SidTmBack;
			int k = 0;
			for (k = 0; k < CNT; k++)
			{
				pMin5 = Astronomy.Modulo(pMin5, 24);
				pSidTime[k] = pMin5;
				pDegValue = pMin5 * 15;
				// pV2 first holds centuries for the obliquity, then is overwritten at the arcsine
				// below. This only works because it is recomputed at the top of each pass.
				pV2 = pDay / 36525 + 1;
				double pV1 = 23.4522944 - (0.0130125) * (pV2);
				double pNo = GlobalFunction.ActiveSet.dLatitude * Math.PI / 180;
				double pAsc = pDegValue + 90;
				// The ecliptic longitude for right ascension RAMC + 90 is atan(tan · cos
				// obliquity). As with the midheaven, it needs a half-circle fix when the angle
				// lies between 90 and 270.
				pVar = Math.Atan(Math.Tan(pAsc * Math.PI / 180) * Math.Cos(pV1 * Math.PI / 180));
				if (pAsc > 90 & pAsc < 270)
				{
					pVar = pVar + Math.PI;
				}
				double pDN = Math.Sin(pAsc * Math.PI / 180) * Math.Sin(pV1 * Math.PI / 180);
				// atan(x / sqrt(1 - x²)) equals asin(x) for |x| < 1, so pCTd and, two lines below,
				// pV2 are arcsines.
				pCTd = Math.Atan(pDN / Math.Sqrt(1 - pDN * pDN));
				pSTd = Math.Sin(pV1 * Math.PI / 180) * Math.Cos(pVar);
				pV2 = Math.Atan(pSTd / Math.Sqrt(1 - pSTd * pSTd));
				// The latitude enters only here: it is added to pV2 inside the tangent. That
				// correction, in radians, is added to pVar below.
				pQ2 = Math.Atan(Math.Sin(pCTd) * Math.Tan(pV2 + pNo));
				double pAyanamsa = 0;
				if (GlobalFunction.OptAyanamsaIndex > 0)
				{
					pAyanamsa = obj.SelectedAyanamsa(pDay, GlobalFunction.OptAyanamsaIndex);
				}
				else
				{
					pAyanamsa = obj.LahiriAyanamsa(pDay) + obj.Nutation(pDay);
				}
				// The radian sum is converted to degrees, reduced by the ayanamsa and wrapped to
				// 0..360.
				pDeg[k] = Astronomy.Modulo((pVar + pQ2) * 180 / Math.PI - pAyanamsa, 360);
				// SidTmBack is set before the step, so after the loop it holds the last row's
				// time. A later call starting from SidTmBack begins with that same time.
				SidTmBack = pMin5;
				pMin5 = pMin5 + (1.0 / 60) * MinNextSet;
			}
		}
		
		/// <summary>
		/// Print version of the ascendant table: always 144 rows of 10 minutes starting at 0h (144
		/// × 10 = 1440). MinNextSet and the incoming SidTmBack are ignored, but SidTmBack is still
		/// updated, ending at 23h50m (23.8333).
		/// </summary>
		public void CallAscTableReportForPrint(DtType piday, out double[] pSidTime, out double[] pDeg)
		{
			pSidTime = new double[144];
			pDeg = new double[144];
			Astronomy obj = new Astronomy();
			double pDay = 0;
			double pVar = 0;
			double pDegValue = 0;
			double min10 = 0;
			TmType tm = new TmType();
			double pV2;
			double pCTd;
			double pSTd;
			double pCheckD;
			double pAscm;
			double pDN;

			GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

			pDay = obj.Days(piday, tm);
			int i = 0;
			for (i = 0; i < pSidTime.Length; i++)
			{
				min10 = Astronomy.Modulo(min10, 24);
				pSidTime[i] = min10;
				pDegValue = min10 * 15;
				pV2 = pDay / 36525 + 1;
				double pV1 = 23.4522944 - (0.0130125) * (pV2);
				double pL = GlobalFunction.ActiveSet.dLatitude * Math.PI / 180;
				pCheckD = pDegValue + 90;
				pVar = Math.Atan(Math.Tan(pCheckD * Math.PI / 180) * Math.Cos(pV1 * Math.PI / 180));
				if (pCheckD > 90 & pCheckD < 270)
				{
					pVar = pVar + Math.PI;
				}
				pDN = Math.Sin(pCheckD * Math.PI / 180) * Math.Sin(pV1 * Math.PI / 180);
				pCTd = Math.Atan(pDN / Math.Sqrt(1 - pDN * pDN));
				pSTd = Math.Sin(pV1 * Math.PI / 180) * Math.Cos(pVar);
				pV2 = Math.Atan(pSTd / Math.Sqrt(1 - pSTd * pSTd));
				pAscm = Math.Atan(Math.Sin(pCTd) * Math.Tan(pV2 + pL));
                double ayanamsaValue = 0;
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    ayanamsaValue = obj.SelectedAyanamsa(pDay, GlobalFunction.OptAyanamsaIndex);
                }
                else
                {
                    ayanamsaValue = obj.LahiriAyanamsa(pDay) + obj.Nutation(pDay);
                }
				pDeg[i] = Astronomy.Modulo((pVar + pAscm) * 180 / Math.PI - ayanamsaValue, 360);
				SidTmBack = min10;
				min10 = min10 + (10.0 / 60);
			}
		}
		
		/// <summary>
		/// Print version of the midheaven table: always 144 rows of 10 minutes starting at 0h, with
		/// the same formula as CallMidHevenTimeReport. SidTmBack is not touched.
		/// </summary>
		public void CallMidHevenTimeReportForPrint(DtType piday, out double[] pSidTime, out double[] pDeg)
		{
			pSidTime = new double[144];
			pDeg = new double[144];
			Astronomy obj = new Astronomy();
			double pDay = 0;
			double var = 0;
			double pDegValue = 0;
			double pMin10 = 0;
			TmType tm;
			double pv2;
			double pv1;
			double pQ;

			tm = new TmType();

			GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

			pDay = obj.Days(piday, tm);
			int i = 0;
			for (i = 0; i < pSidTime.Length; i++)
			{
				pMin10 = Astronomy.Modulo(pMin10, 24);
				pSidTime[i] = pMin10;
				pDegValue = pMin10 * 15;
				var = pDegValue * Math.PI / 180;
				pv2 = pDay / 36525 + 1;
				pv1 = 23.4522944 - (0.0130125) * (pv2);
				pQ = Math.Atan(Math.Tan(var) / Math.Cos(pv1 * Math.PI / 180)) * 180 / Math.PI;
				if (pDegValue > 90 & pDegValue < 270)
				{
					pQ = pQ + 180;
				}
                double ayanamsaValue = 0;
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    ayanamsaValue = obj.SelectedAyanamsa(pDay, GlobalFunction.OptAyanamsaIndex);
                }
                else
                {
                    ayanamsaValue = obj.LahiriAyanamsa(pDay) + obj.Nutation(pDay);
                }

				pDeg[i] = Astronomy.Modulo(pQ - ayanamsaValue, 360);
				pMin10 = pMin10 + (10.0 / 60);
			}
		}
		
		/// <summary>
		/// For each day, gives [day of month, weekday] and [SunRise, SunSet] from the day count at
		/// 12:00. PlnNo is not read.
		/// </summary>
		public void CallSunRiseReport(DtType piday, byte PlnNo, out short[][] pDayArr, out double[][] pRiseSet)
		{
			Astronomy obj = new Astronomy();
			short i;
			
			obj.filopt_new(piday.Year);
			int maxDay = obj.monthDays[piday.Month];
			int iMaxDay = maxDay - piday.Day + 1;
			// Every row is allocated before the try block, so callers always get full-size arrays.
			// Rows after a failure keep zeros, because the catch discards the exception.
			pDayArr = new short[iMaxDay][];
			pRiseSet = new double[iMaxDay][];
			i = 0;
			for (; i < iMaxDay; i++)
			{
				pDayArr[i] = new short[2];
				pRiseSet[i] = new double[2];
			}
			
			try
			{
                TmType tm;
				double pDay = 0;
				GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                tm = new TmType();
                tm.Hour = 12;
                tm.Minute = (byte)0;
                tm.Second = (byte)0;
				i = 0;
				for (;i < iMaxDay; i++)
				{
					pDay = obj.Days(piday, tm);
					pDayArr[i][0] = Convert.ToInt16(piday.Day);
					// Same weekday formula as the other reports, applied to the noon day count.
					pDayArr[i][1] = (short) Astronomy.Modulo(pDay + Convert.ToDouble(GlobalFunction.ActiveSet.dZone) / 360 - 1, 7);
					pRiseSet[i][0] = obj.SunRise(pDay);
					pRiseSet[i][1] = obj.SunSet(pDay);
					piday = (DtType)obj.DatePlus(piday, 1);
				}
			}
			catch(Exception e)
			{
			}
		}
		
		
		/// <summary>
		/// For each day, gives [day of month, weekday] and the two strings that MoonRiseSet returns
		/// through Hr and Min. The rows are allocated up front, and any rows left unfilled after an
		/// exception stay null.
		/// </summary>
		public void CallMoonRiseReport(DtType piday, byte PlnNo, out short[][] pDayArr, out string[][] pRiseSet)
		{
			Astronomy obj = new Astronomy();
			short i;
			string Hr = string.Empty;
			string Min = string.Empty;
			
			obj.filopt_new(piday.Year);
			int maxDay = obj.monthDays[piday.Month];
			int iMaxDay = maxDay - piday.Day + 1;
			pDayArr = new short[iMaxDay][];
			pRiseSet = new string[iMaxDay][];
			i = 0;
			for (; i < iMaxDay; i++)
			{
				pDayArr[i] = new short[2];
				pRiseSet[i] = new string[2];
			}
			
			try
			{
                TmType tm;
                tm = new TmType();
				double pDay = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                tm.Hour = 12;
                tm.Minute = (byte)0;
                tm.Second = (byte)0;
				i = 0;
				for (; i < iMaxDay; i++)
				{
					pDay = obj.Days(piday, tm);
					pDayArr[i][0] = Convert.ToInt16(piday.Day);
					pDayArr[i][1] = (short) Astronomy.Modulo(pDay + Convert.ToDouble(GlobalFunction.ActiveSet.dZone) / 360 - 1, 7);
					// Hr and Min are ref locals shared across days, so a call that does not assign
					// them leaves the previous day's strings in place.
					obj.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref Hr, ref Min);
					pRiseSet[i][0] = Hr;
					pRiseSet[i][1] = Min;
					piday = (DtType)obj.DatePlus(piday, 1);
				}
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// For each day from the start date, finds the tithi at sunrise, the lunar month (with an
		/// adhik flag) and the Vikram and Shaka years. Each tithi ending before the next sunrise
		/// gets its own row. Rows are keyed 0..n-1, and the return value is the number of rows
		/// written. Along the way it overwrites shared fields (sunRiseDays, nextSunRiseDays,
		/// SunDeg, MonDeg, paksha, lunarMonth, vikramYear, shakaYear, adhikFlag, weekDay,
		/// tithiEnd).
		/// </summary>
		public int CallTithiReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pPaksh, out Hashtable pTithi, out Hashtable pTithiEnding, out Hashtable pChMah)
		{
			Astronomy obj = new Astronomy();
			int i;
			int cnt;
			TmType tm;
			
			tm = new TmType();
			pDayArr = new Hashtable();
			pDay = new Hashtable();
			pPaksh = new Hashtable();
			pTithi = new Hashtable();
			pTithiEnding = new Hashtable();
			pChMah = new Hashtable();
            double var5;
			double Degree;
			double BaseDegree;
			double TmBaseDegree;
			short TithiNumber;
			double Var;
			double PreDegree;
			double var6;
			double Diff;
			short MonthIdx;
			GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            tm.Hour = 12;
            tm.Minute = (byte)0;
            tm.Second = (byte)0;
			bool SaveCalc;
			// Calculation mode is forced on for the panchang degrees. The finally block restores
			// it even when the catch swallows an error.
			SaveCalc = GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = true;
			GlobalFunction.ActiveSet.OptSunRise = false;
			int add = 0;
			int tmpCnt = 0;
			int saveCnt = 0;
			try
			{
				obj.filopt_new(piday.Year);
				int maxDay = obj.monthDays[piday.Month];
				int iMaxDay = maxDay - piday.Day + 1;
				for (i = 0; i < iMaxDay; i++)
				{
					var6 = obj.Days(piday, tm);
					// The noon day count is turned into that day's sunrise, which anchors every
					// value in the row.
					sunRiseDays = obj.SunRise(var6);
					
					double pStartTime = sunRiseDays;
					
					// Adding 1.5 days to sunrise lands past the next noon, so SunRise returns the
					// following morning's sunrise. That sunrise bounds which tithi endings belong
					// to this row.
					nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
					
					double sunSet = obj.SunSet(sunRiseDays);
					obj.TimeNum(sunSet);
					obj.TimeNum(pStartTime);

					SunDeg = obj.CalcDegreePanchang(1, sunRiseDays);
					MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);

					// Elongation divided by 12 gives tithi 0..29; the tithi within its paksha is
					// then 1..15. For example, 200° gives 16, which maps to 16 % 15 + 1 = 2 in the
					// second paksha.
					TithiNumber = (short) Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, (double) (360)) / 12);
					tithiAtSunrise = (short) (TithiNumber % 15 + 1);

					// Var is mapped to -180..180, so the search below goes to the nearest
					// conjunction. For 300° elongation, Var is -60 and the search moves forward to
					// the coming new moon.
					Var = Astronomy.Modulo(MonDeg - SunDeg, (double) (360));
					if (Var > 180)
					{
                        Var -= 360;
					}
					PreDegree = sunRiseDays;
					// This is a Newton-style search for the conjunction, with up to 10 steps. It
					// stops once the elongation is below 0.0001°, and PreDegree ends as that day
					// count.
					for (cnt = 1; cnt <= 10; cnt++)
					{
						// Elongation grows about 360° per 29.5 days, so 24° moves back 24 × 29.5 /
						// 360 ≈ 1.97 days.
						PreDegree = PreDegree - Var * 29.5 / 360;
						SunDeg = obj.CalcDegreePanchang(1, PreDegree);
						MonDeg = obj.CalcDegreePanchang(2, PreDegree);
						Var = MonDeg - SunDeg;
						if (Var > 180)
						{
							Var -= 360;
						}
						else if (Var < -180)
						{
							Var = Var + 360;
						}
						if (Math.Abs(Var) < 0.0001)
						{
							break;
						}
					}
					// Var is reused here as the Sun's sign index 0..11 at the conjunction found.
					Var = Math.Floor(SunDeg / 30);
					adhikFlag = 0;
					Diff = (SunDeg - Var * 30);
					// Only when the Sun is in the last 3° of its sign is the previous conjunction
					// checked.
					if (Diff > 27)
					{
						// Starting BaseDegree at 360 makes the first step a full 29.5 days back.
						// The loop then closes in on the preceding conjunction.
						BaseDegree = 360;
						for (cnt = 1; cnt <= 10; cnt++)
						{
							PreDegree = PreDegree - BaseDegree * 29.5 / 360;
							SunDeg = obj.CalcDegreePanchang(1, PreDegree);
							MonDeg = obj.CalcDegreePanchang(2, PreDegree);
							BaseDegree = MonDeg - SunDeg;
							if (BaseDegree > 180)
							{
								BaseDegree = BaseDegree - 360;
							}
							else if (BaseDegree < -180)
							{
								BaseDegree = BaseDegree + 360;
							}
							if (Math.Abs(BaseDegree) < 0.0001)
							{
								break;
							}
						}
						BaseDegree = Math.Floor(SunDeg / 30);
                        // If the Sun is in the same sign at both conjunctions, adhikFlag is set to
                        // 1.
                        if (Var == BaseDegree)
						{
							adhikFlag = 1;
						}
					}
					
                    // Paksha is 0 for tithis 0..14 and 1 for 15..29. Both paksha and lunarMonth
                    // stay 0-based until the increments below.
                    paksha = (short)Math.Floor(TithiNumber / 15.0);
					lunarMonth = (short) ((Var + 1) % 12);
					MonthIdx = Convert.ToInt16(piday.Month);
					
					// The Vikram year starts as the Gregorian year plus 57. The tests below adjust
					// it using the 0-based lunarMonth and paksha.
					vikramYear = piday.Year + 57;
					// Early in the Gregorian year (month < 6), a lunar month index above 6 belongs
					// to the previous Vikram year.
					if (MonthIdx < 6 && lunarMonth > 6)
					{
						vikramYear--;
					}
					// Month index 0 in the second paksha counts one year earlier, unless adhikFlag
					// is set, in which case the next test adds the year back.
					if (lunarMonth == 0 && paksha == 1)
					{
						vikramYear = vikramYear - 1;
					}
					if (lunarMonth == 0 && paksha == 1 && adhikFlag == 1)
					{
						vikramYear = vikramYear + 1;
					}
					
					lunarMonth++;
					paksha++;
					// Shaka year is derived from the Vikram year after the adjustments.
					shakaYear = vikramYear - 135;
					
					weekDay = (short) Astronomy.Modulo(sunRiseDays + Convert.ToDouble(GlobalFunction.ActiveSet.dZone) / 360 - 1, 7);

					// Month and paksha are stored 0-based again, one less than the shared fields,
					// which were just incremented.
					pChMah.Add(add, lunarMonth - 1);
					pTithi.Add(add, tithiAtSunrise);
					pDayArr.Add(add, piday.Day);
					pDay.Add(add, weekDay);
					tithiEnd = sunRiseDays;
					// The first ending is the next 12° boundary of elongation. TithiNumber 29
					// wraps to 0, so its target is 0°.
					BaseDegree = Astronomy.Modulo(TithiNumber + 1, 30);
					TmBaseDegree = CalculateTransit(tithiEnd, BaseDegree * 12, 3, 1);
					tithiEnd = CalcTime(ref TmBaseDegree);
					pPaksh.Add(add, paksha - 1);
					
					saveCnt = add;
					// If the current tithi outlasts the next sunrise, its ending is stored as 0.
					if (!(TmBaseDegree < nextSunRiseDays))
					{
						pTithiEnding.Add(add, 0);
					}
					// Each pass stores the ending for the current row, after CheckSunRiseEvent
					// adjusts it, then looks for the following boundary. Both sunRiseDays and
					// BaseDegree move forward each time.
					while (TmBaseDegree < nextSunRiseDays)
					{
                        CheckSunRiseEvent(ref tithiEnd);
						pTithiEnding.Add(add, tithiEnd);
						
						sunRiseDays = TmBaseDegree;
						// var5 is the 0-based tithi that begins at the ending just stored. For
						// example, TithiNumber 4 gives var5 = 5, stored as tithi 6 with paksha 0.
						var5 = BaseDegree;
						
						BaseDegree = Astronomy.Modulo(BaseDegree + 1, 30);
						
						TmBaseDegree = this.CalculateTransit(sunRiseDays, BaseDegree * 12, 3, 1);
						
						tithiEnd = CalcTime(ref TmBaseDegree);
						
						// Another ending before the next sunrise opens an extra row for the same
						// date. tmpCnt remembers the highest row used.
						if (TmBaseDegree < nextSunRiseDays)
						{
							tmpCnt = add + 1;
							add++;
							if (!pDayArr.Contains(add))
							{
								pDayArr.Add(add, piday.Day);
                                pDay.Add(add, weekDay);

							}
                            Degree = (short)(var5 % 15 + 1);
                            paksha = (short)Math.Floor(var5 / 15);
							paksha++;
							pTithi.Add(add, Degree);					
							pPaksh.Add(add, paksha - 1);
						}
					}

                    // add returns to the day's first row, then jumps past any extra rows via
                    // tmpCnt. The next date therefore starts on a fresh key, since Hashtable.Add
                    // throws on an existing key.
                    add = saveCnt;
					
					piday = (DtType) obj.DatePlus(piday, 1);
					if (tmpCnt > add)
					{
						add = tmpCnt;
					}
					add++;
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				GlobalFunction.OptCalculationMode = SaveCalc;
			}
			// The return value is the next unused key, which equals the row count. After a
			// swallowed exception it counts only the rows reached.
			return add;
		}
		
		/// <summary>
		/// Same row scheme as CallTithiReport, but it follows the Moon's nakshatra (40/3° each)
		/// instead of the tithi. It stores the nakshatra at sunrise and at each change before the
		/// next sunrise, 0-based, with endings in pNEnding. It also overwrites the shared
		/// sunRiseDays, nextSunRiseDays, SunDeg, MonDeg, nakshatraAtSunrise, nakshatraEnd and
		/// weekDay fields.
		/// </summary>
		public int CallNakshatraReport(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pNakshatra, out Hashtable pNEnding)
		{
			Astronomy obj = new Astronomy();
			int i;
			TmType tm;
			tm = new TmType();
			pDayArr = new Hashtable();
			pDay = new Hashtable();
			pNakshatra = new Hashtable();
			pNEnding = new Hashtable();
			double pStartTime;
            short NakTemp;
			double EndDegree;
			double dTemp;
			double pPSunRiseTime;
			double sunSetTime;
            int tmpCnt;
            int add;
            int saveCnt;
			GlobalFunction.ActiveSet.OptSunRise = false;
            GlobalFunction.Lmt1 = 10964;
            tm.Hour = 12;
            tm.Minute = (byte)0;
            tm.Second = (byte)0;
			bool SaveCalc;
			SaveCalc = GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = true;
			GlobalFunction.ActiveSet.OptSunRise = false;
            tmpCnt = 0;
            add = 0;
            saveCnt = 0;
			try
			{
				obj.filopt_new(piday.Year);
				int maxDay = obj.monthDays[piday.Month];
				int iMaxDay = maxDay - piday.Day + 1;
				// The start value iMaxDay - iMaxDay is simply 0.
				for (i = iMaxDay - iMaxDay; i < iMaxDay; i++)
				{
					pPSunRiseTime = obj.Days(piday, tm);
					sunRiseDays = obj.SunRise(pPSunRiseTime);
					pStartTime = sunRiseDays;
					
					nextSunRiseDays = obj.SunRise(sunRiseDays + 1.5);
					
					sunSetTime = obj.SunSet(sunRiseDays);
					obj.TimeNum(sunSetTime);

					obj.TimeNum(pStartTime);

					//Check For Exact Nakshatra Number
					SunDeg = obj.CalcDegreePanchang(1, sunRiseDays);
					MonDeg = obj.CalcDegreePanchang(2, sunRiseDays);
					
					// The Moon's longitude divided by 40/3 gives NakTemp, a 0-based nakshatra
					// 0..26. For example, 95° gives 7.
					NakTemp = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3 / 40);
					nakshatraAtSunrise = (short) Astronomy.Modulo(NakTemp + 1, 27);
					// When NakTemp is 26, (26 + 1) mod 27 is 0, which is mapped to 27. The value
					// stored in pNakshatra (minus 1) is therefore 26.
					if (nakshatraAtSunrise == 0)
					{
						nakshatraAtSunrise = 27;
					}

                    weekDay = (short) Astronomy.Modulo(sunRiseDays + Convert.ToDouble(GlobalFunction.ActiveSet.dZone) / 360 - 1, 7);
					
					pDayArr.Add(add, piday.Day);
					pDay.Add(add, weekDay);
					nakshatraEnd = sunRiseDays;
					pNakshatra.Add(add, nakshatraAtSunrise - 1);
                    
					// EndDegree is the 0-based nakshatra that starts at the next boundary, whose
					// longitude is EndDegree × 40 / 3. NakTemp 26 wraps to boundary 0°.
					EndDegree = Astronomy.Modulo(NakTemp + 1, 27);
					dTemp = this.CalculateTransit(nakshatraEnd, EndDegree * 40 / 3, 2, 1);
					nakshatraEnd = CalcTime(ref dTemp);
					
					saveCnt = add;
					if (!(dTemp < nextSunRiseDays))
					{
						pNEnding.Add(add, 0);
					}
					// As in the tithi report, each ending before the next sunrise is stored for
					// the current row, and the search continues from that ending.
					while (dTemp < nextSunRiseDays)
					{
                        CheckSunRiseEvent(ref nakshatraEnd);
						pNEnding.Add(add, nakshatraEnd);
						
						sunRiseDays = dTemp;
						// After the increment, EndDegree minus 1 is the nakshatra that just began.
						// So nakshatraAtSunrise minus 1, with 0 mapped to 27, stores that
						// nakshatra's 0-based index.
						EndDegree = Astronomy.Modulo(EndDegree + 1, 27);
						nakshatraAtSunrise = (short) EndDegree;
						if (nakshatraAtSunrise == 0)
						{
							nakshatraAtSunrise = 27;
						}
						
						dTemp = this.CalculateTransit(sunRiseDays, EndDegree * 40 / 3, 2, 1);
						nakshatraEnd = CalcTime(ref dTemp);
						
						// An extra row keeps the same date and weekday. The Contains check stops a
						// duplicate key in pDayArr.
						if (dTemp < nextSunRiseDays)
						{
							tmpCnt = add + 1;
							add++;
							if (!pDayArr.Contains(add))
							{
								pDayArr.Add(add, piday.Day);
                                pDay.Add(add, weekDay);
							}
							pNakshatra.Add(add, nakshatraAtSunrise - 1);
						}
					}
					
					// add is reset and advanced exactly as in CallTithiReport, so keys stay
					// consecutive across days.
					add = saveCnt;
					
					piday = (DtType) obj.DatePlus(piday, 1);
					if (tmpCnt > add)
					{
						add = tmpCnt;
					}
					
					add++;
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				GlobalFunction.OptCalculationMode = SaveCalc;
			}
			// Returns the next unused key, which equals the number of rows written.
			return add;
		}
	}

}
