/*
 * Builds the data behind printed almanac reports. These cover: the events of one planet over a
 * calendar year; a planet's sign and nakshatra entries; planet longitudes every five days or every
 * month; daily moon positions over a year aligned to weeks; and one month of daily tithi,
 * nakshatra, yoga and karana rows. Each report method creates its own Astronomy object, turns
 * dates into day numbers with Days, and returns mostly Hashtables keyed by 0-based integer rows.
 * Several methods write GlobalFunction settings and Panchang fields such as sunRiseDays, weekDay
 * and paksha as they go.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections;
using System.Security.Cryptography;
using DallaRa;
using System.Resources;

namespace DallaRa
{
	public partial class Panchang
	{
		#region Public Methods
		/// <summary>
		/// Lists successive events returned by NextRiseSet for planet PlnNo through the calendar
		/// year of piday. pdayNum maps each row to the event's day number. pRetroFlag maps the same
		/// row to objAstronomy.RiseSet[PlnNo], read right after that call. The return value is the
		/// row count. The loop records an event before it tests the year end, so the last row can
		/// fall after the year's final day.
		/// </summary>
		public int CallPlanetCombustReportPrint(DtType piday, byte PlnNo, out Hashtable pdayNum, out Hashtable pRetroFlag)
		{
			pdayNum = new Hashtable();
			pRetroFlag = new Hashtable();
			Astronomy objAstronomy = new Astronomy();
			objAstronomy.InitCombust();
			// GlobalFunction.Lmt1 is shared state; it is set before any day-number work here and
			// is not put back afterwards.
			GlobalFunction.Lmt1 = 10964;
			double pday = objAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
			double ActualAngle=0;
			double RollNum = 0;
			// HorizonCombust is checked on the start day; a return of 1 makes FirstAproxDayNum
			// begin its search 25 days earlier than piday.
			byte func=objAstronomy.HorizonCombust(pday, PlnNo, ref ActualAngle);
			if (func == 1)
			{
				RollNum = 25;
			}
			pday = objAstronomy.FirstAproxDayNum(pday-RollNum, PlnNo);
			// The year bounds are 1 January of piday's year and the day before the next 1 January.
			// Each is formatted dd/MM/yyyy, parsed back into a DtType and turned into a day number
			// with the same TOB as the start.
			DateTime dt = new DateTime(piday.Year, 1, 1);
			DateTime dtd;
			dtd = dt.AddYears(1);
			dtd = dtd.AddDays(-1);
			DtType piff;
			piff = new DtType();
			piff.StrToDtType(dtd.ToString("dd/MM/yyyy"));
			double dtend = objAstronomy.Days(piff, GlobalFunction.ActiveSet.TOB);
			piff.StrToDtType(dt.ToString("dd/MM/yyyy"));
			double dtstart = objAstronomy.Days(piff, GlobalFunction.ActiveSet.TOB);
			int rNum = 0;
			do
			{
				// Each NextRiseSet call starts from the previous event, so rows come in time order
				// under keys 0, 1, 2 and so on.
				pday = objAstronomy.NextRiseSet(pday, PlnNo);
				pdayNum.Add(rNum, pday);
				pRetroFlag.Add(rNum, objAstronomy.RiseSet[PlnNo]);
				rNum = rNum + 1;
				// An event more than 100 days before 1 January ends the loop, but it has already
				// been recorded, so it stays in both tables and in the count.
				if (pday < dtstart && dtstart - pday > 100)
				{
					break;
				}
			}
			while (pday < dtend);
			return rNum;
		}

		/// <summary>
		/// Collects transits of planet PlnNo from piday to the end of its year through
		/// CalcPlanetTransits, which fills the day and RetroArr tables and a local longitude table.
		/// Each longitude becomes a 0-based sign (longitude / 30) and a 0-based nakshatra
		/// (longitude × 3/40, that is 27 parts of 40/3 degrees). The method returns the number of
		/// rows.
		/// </summary>
		public int CallPlanetRasiEntryReport(DtType piday, byte PlnNo, bool RetroFlag, byte RasiNakFlag, out Hashtable MyDaysArr, out Hashtable pSign, out Hashtable RetroArr, out Hashtable pNak)
		{
			Astronomy ast = new Astronomy();
			TmType objTime = GlobalFunction.ActiveSet.TOB;
			// Lmt1 is derived as Lmt minus 2000, so both globals are set together here and left
			// changed.
			GlobalFunction.Lmt = 12964;
			GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
			double pday = ast.Days(piday, objTime);
			DateTime fromDate = new DateTime(piday.Year, 1, 1);
			DateTime toDate;
			// The range ends on the day before the next 1 January, but it starts at piday itself,
			// not at 1 January.
			toDate = fromDate.AddMonths(12);
			toDate = toDate.AddDays(-1);
			DtType piff;
			piff = new DtType();
			piff.StrToDtType(toDate.ToString("dd/MM/yyyy"));
			double pdtend = ast.Days(piff, objTime);
			int pNum = 12;
			MyDaysArr = new Hashtable();
			RetroArr = new Hashtable();
			pSign = new Hashtable();
			pNak = new Hashtable();
			Hashtable MyFutArr;
			// The MyDaysArr and RetroArr tables created just above are replaced by the ones
			// CalcPlanetTransits outputs; pSign and pNak stay the local tables filled below.
			pNum = CalcPlanetTransits(PlnNo, pdtend, pday, out MyDaysArr, out MyFutArr, out RetroArr, RetroFlag, RasiNakFlag);
			// With no transit in range, row 0 takes the sign and nakshatra of MyFutArr[0]. For
			// example, 100 degrees gives sign floor(100/30) = 3 and nakshatra floor(300/40) = 7.
			// The count stays 0, so the loop below runs zero times.
			if (pNum == 0)
			{
				pSign[0] = Convert.ToByte(Math.Floor(Convert.ToDouble(MyFutArr[0]) / 30));
				pNak[0] = Convert.ToByte(Math.Floor(Convert.ToDouble(MyFutArr[0]) * 3 / 40));
			}
			// When the first transit day lies past the year end, row 0 reports the sign and
			// nakshatra one before that longitude's, wrapped by Modulo (sign 0 becomes 11,
			// nakshatra 0 becomes 26). The count is then forced to 0.
			if (pNum > 0 && Convert.ToDouble(MyDaysArr[0]) > pdtend)
			{
				pSign[0] = Convert.ToByte(Astronomy.Modulo((Math.Floor(Convert.ToDouble(MyFutArr[0]) / 30)-1),12));
				pNak[0] = Convert.ToByte(Astronomy.Modulo((Math.Floor(Convert.ToDouble(MyFutArr[0]) * 3 / 40)-1),27));
				pNum = 0;
			}
			else
			{
				for (int I = 0; I < pNum; I++)
				{
					// Rows whose RetroArr value is 0 are pulled back 0.0001 degree first. A
					// longitude on a boundary such as 60.0 becomes 59.9999 and counts as sign 1
					// instead of 2, and 0.0 wraps to 359.9999, sign 11.
					if (Convert.ToInt32(RetroArr[I]) == 0)
					{
						MyFutArr[I] = Astronomy.Modulo(Convert.ToDouble(MyFutArr[I]) - 0.0001, 360);
					}
					pSign[I] = Convert.ToByte(Math.Floor(Convert.ToDouble(MyFutArr[I]) / 30));
					pNak[I] = Convert.ToByte(Math.Floor(Convert.ToDouble(MyFutArr[I]) * 3 / 40));
					// After the sign and nakshatra are taken, the entry is cut to degrees within
					// the sign; MyFutArr is local, so this value is not returned.
					MyFutArr[I] = Astronomy.Modulo(Convert.ToDouble(MyFutArr[I]), 30);
				}
			}
			return pNum;
		}

		/// <summary>
		/// Builds 76 rows five days apart from piday (76 × 5 = 380 days). Each row holds the date,
		/// day of month, weekday, calendar values from CallAfterCalanderChange as text, and the
		/// longitudes of bodies 1 to 12 split into sign and degree within the sign. pAyanDeg is
		/// computed once, for the start date only. OptCalculationMode and OptCalanderMode are
		/// switched to true and 1 for the run and restored at the end; OptSunRise and Lmt1 stay as
		/// set.
		/// </summary>
		public void CallEphemeriesReportPunjabi(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pPlanetDegArr, out Hashtable pRashiArr, out double pAyanDeg, out string[] Paksharr, out string[] thithiarr, out string[] Maharr, out DateTime[] dtarr)
		{
			Astronomy objAstronomy = new Astronomy();
			pDay = new Hashtable();
			pDayArr = new Hashtable();
			pPlanetDegArr = new Hashtable();
			pRashiArr = new Hashtable();
			DateTime MyDate = new DateTime(piday.Year, piday.Month, piday.Day);
			// These 12-element arrays are replaced inside the loop by fresh 13-element arrays for
			// every row. Index 0 stays 0 and indices 1 to 12 hold bodies, and stored rows never
			// share one array.
			double[] dblPlanetDeg = new double[12];
			int[] pRashiEntryArr = new int[12];
			double[] pPlanetDegArr2 = new double[12];
			string typ;
			string myv;
			typ = string.Empty;
			myv = string.Empty;
			TmType obTm = new TmType();
			int I=0;
			int M = 0;
			double pday= 0;
			objAstronomy.filopt_new(piday.Year);
			short pNum = 76;
			Paksharr= new string[76];
			thithiarr= new string[76];
			Maharr= new string[76];
			dtarr = new DateTime[76];
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964;
			obTm.Hour = GlobalFunction.ActiveSet.TOB.Hour;
			obTm.Minute = GlobalFunction.ActiveSet.TOB.Minute;
			obTm.Second = GlobalFunction.ActiveSet.TOB.Second;
			bool BoolFlag=GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = true;
			pday = objAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
			// A positive OptAyanamsaIndex selects SelectedAyanamsa; otherwise the value is Lahiri
			// plus nutation, the same baseline that the per-body shift below removes.
			if (GlobalFunction.OptAyanamsaIndex>0) {
				pAyanDeg = objAstronomy.SelectedAyanamsa(pday, GlobalFunction.OptAyanamsaIndex);
			}
			else
			{
				pAyanDeg = objAstronomy.LahiriAyanamsa(pday) + objAstronomy.Nutation(pday);
			}
			double[] pPlLon=new double[4];
				int adhLen;
				int ActTh;
				int monthno;
				int monthnoNew;
				int monthnoLast;
				int pakshflag;
				byte disp;
				disp=GlobalFunction.OptCalanderMode;
				GlobalFunction.OptCalanderMode = 1;
				for (M = 0; M < pNum; M++)
					{
					// CallAfterCalanderChange is called with the row's date while OptCalanderMode
					// is 1. Its paksha, tithi and month outputs are stored as text; adhLen,
					// monthnoNew and monthnoLast are dropped.
					CallAfterCalanderChange(piday, out pakshflag, out ActTh, out adhLen, out monthnoNew, out monthno, out monthnoLast);
					thithiarr[M]=ActTh.ToString();
					Maharr[M]=monthno.ToString();
					Paksharr[M]=pakshflag.ToString();
					dtarr[M]=new DateTime(piday.Year,piday.Month,piday.Day);
						pday = objAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
						// The weekday is the day number plus the zone fraction dZone/360, minus 1,
						// taken modulo 7 and truncated to short; it is also written to the shared
						// weekDay field.
						this.weekDay = (short)Astronomy.Modulo((pday + GlobalFunction.ActiveSet.dZone / 360 -1.0), 7.0);
						pDayArr.Add(M, piday.Day);
						pDay.Add(M, this.weekDay);
						dblPlanetDeg = new double[12+1];
						pRashiEntryArr = new int[12+1];
						pPlanetDegArr2 = new double[12+1];
						for (I = 1; I < 12+1; I++)
							{
							if (I < 12 + 1)
								{
								// Indices 8 and 9 are a pair exactly 180 degrees apart. Both come
								// from body 8 when OptRahu is true and from body 9 otherwise.
								// Index 9 is that longitude minus 180, wrapped into 0–360, so 10
								// gives 190.
								if (I == 8 || I == 9)
									{
										if (GlobalFunction.OptRahu == true) {
											if (I == 8) {
												dblPlanetDeg[I] = objAstronomy.CalcValues(8, pday, ref pPlLon);
											} else {
												dblPlanetDeg[I] = Astronomy.Modulo((objAstronomy.CalcValues(8, pday, ref pPlLon) - 180.0), 360);
											}
										} else {
											if (I == 8) {
												dblPlanetDeg[I] = objAstronomy.CalcValues(9, pday, ref pPlLon);
											} else {
												dblPlanetDeg[I] = Astronomy.Modulo((objAstronomy.CalcValues(9, pday, ref pPlLon) - 180.0), 360);
											}
										}
									}
								else
									{
									 dblPlanetDeg[I] = objAstronomy.CalcValues(Convert.ToByte(I), pday,ref pPlLon);
									}
									// With a selected ayanamsa, the longitude is shifted by Lahiri
									// plus nutation minus the selected value and wrapped into
									// 0–360. This moves it from the Lahiri baseline to the
									// selected one.
									if (GlobalFunction.OptAyanamsaIndex>0) {
										dblPlanetDeg[I] = Astronomy.Modulo(dblPlanetDeg[I] + objAstronomy.LahiriAyanamsa(pday) + objAstronomy.Nutation(pday) - objAstronomy.SelectedAyanamsa(pday, GlobalFunction.OptAyanamsaIndex), 360);
									}
								}
							// The +1 and −1 cancel, so the sign is 0-based: 275.5 degrees gives
							// sign 9 and 5.5 degrees within it.
							pRashiEntryArr[I] = Convert.ToInt32(Math.Floor(dblPlanetDeg[I] / 30) + 1 - 1);
							pPlanetDegArr2[I] = Astronomy.Modulo(dblPlanetDeg[I], 30);
							}
						pPlanetDegArr.Add(M, pPlanetDegArr2);
						pRashiArr.Add(M, pRashiEntryArr);
			// DatePlus moves the date on five days; only the row count limits the run, so later
			// rows can pass into the next year.
			piday = objAstronomy.DatePlus(piday, 5);
			}
		GlobalFunction.OptCalculationMode=BoolFlag;
		GlobalFunction.OptCalanderMode = disp;
	}

	/// <summary>
	/// Only the year of d is used. The result is the Sunday on or before 1 January of that year,
	/// found by matching the DayOfWeek name against a Sunday-first list. For example, Wednesday
	/// gives index 3 and a date three days earlier, in the previous December.
	/// </summary>
	private DateTime GetSundayofCurrDate(DateTime d)
	{
		DateTime r= new DateTime(d.Year,1, 1);
		string x= r.DayOfWeek.ToString();
		string[] i= new string[] {"Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"};
		int j=0;
		for (int M=0; M<i.Length; M++)
		{
			if (x==i[M].ToString() )
			{
				j = M;
				break;
			}
		}
		return r.AddDays(0 - j);
	}

	/// <summary>
	/// Uses the same row layout as the five-day report, but with 12 rows one month apart and
	/// OptCalanderMode 2. The ayanamsa is stored per row in pAyanDeg rather than once.
	/// </summary>
	public void CallEphemeriesReportBen(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pPlanetDegArr, out Hashtable pRashiArr, out Hashtable pAyanDeg, out string[] Paksharr, out string[] thithiarr, out string[] Maharr, out DateTime[] dtarr)
		{
			Astronomy objAstronomy = new Astronomy();
			pDay = new Hashtable();
			pDayArr = new Hashtable();
			pPlanetDegArr = new Hashtable();
			pRashiArr = new Hashtable();
			pAyanDeg = new Hashtable();
			DateTime MyDate = new DateTime(piday.Year, piday.Month, piday.Day);
			double[] dblPlanetDeg = new double[12];
			int[] pRashiEntryArr = new int[12];
			double[] pPlanetDegArr2 = new double[12];
			string typ;
			string myv;
			typ = string.Empty;
			myv = string.Empty;
			TmType obTm = new TmType();
			int I=0;
			int M = 0;
			double pday= 0;
			objAstronomy.filopt_new(piday.Year);
			short pNum = 12;
			Paksharr= new string[12];
			thithiarr= new string[12];
			Maharr= new string[12];
			dtarr = new DateTime[12];
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964;
			obTm.Hour = GlobalFunction.ActiveSet.TOB.Hour;
			obTm.Minute = GlobalFunction.ActiveSet.TOB.Minute;
			obTm.Second = GlobalFunction.ActiveSet.TOB.Second;
			bool BoolFlag=GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = true;
			pday = objAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
			double[] pPlLon=new double[4];
				int adhLen;
				int ActTh;
				int monthno;
				int monthnoNew;
				int monthnoLast;
				int pakshflag;
				byte disp;
				disp=GlobalFunction.OptCalanderMode;
				GlobalFunction.OptCalanderMode = 2;
				for (M = 0; M < pNum; M++)
					{
					CallAfterCalanderChange(piday, out pakshflag, out ActTh, out adhLen, out monthnoNew, out monthno, out monthnoLast);
					thithiarr[M]=ActTh.ToString();
					Maharr[M]=monthno.ToString();
					Paksharr[M]=pakshflag.ToString();
					dtarr[M]=new DateTime(piday.Year,piday.Month,piday.Day);
						pday = objAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
						if (GlobalFunction.OptAyanamsaIndex>0) {
							pAyanDeg.Add(M,objAstronomy.SelectedAyanamsa(pday, GlobalFunction.OptAyanamsaIndex));
						}
						else
						{
							pAyanDeg.Add(M,objAstronomy.LahiriAyanamsa(pday) + objAstronomy.Nutation(pday));
						}
						this.weekDay = (short)Astronomy.Modulo((pday + GlobalFunction.ActiveSet.dZone / 360 -1.0), 7.0);
						pDayArr.Add(M, piday.Day);
						pDay.Add(M, this.weekDay);
						dblPlanetDeg = new double[12+1];
						pRashiEntryArr = new int[12+1];
						pPlanetDegArr2 = new double[12+1];
						// OptRahu is saved and then forced to true for the body-8 call and false
						// for the body-9 call, so each call sees a fixed setting whatever it was
						// before. It is restored after the body loop, and index 9 here is computed
						// on its own rather than as 8 minus 180.
						bool lclbln=GlobalFunction.OptRahu;
						for (I = 1; I < 12+1; I++)
							{
							if (I < 12 + 1)
								{
								if (I == 8)
									{
									GlobalFunction.OptRahu=true;
									dblPlanetDeg[I] = objAstronomy.CalcValues(8, pday,ref pPlLon);
									}
								if (I == 9)
									{
									GlobalFunction.OptRahu=false;
									dblPlanetDeg[I] =objAstronomy.CalcValues(9, pday,ref pPlLon);
									}
								else
									{
									dblPlanetDeg[I] = objAstronomy.CalcValues(Convert.ToByte(I), pday,ref pPlLon);
									}
									if (GlobalFunction.OptAyanamsaIndex>0) {
										dblPlanetDeg[I] = Astronomy.Modulo(dblPlanetDeg[I] + objAstronomy.LahiriAyanamsa(pday) + objAstronomy.Nutation(pday) - objAstronomy.SelectedAyanamsa(pday, GlobalFunction.OptAyanamsaIndex), 360);
									}
								}
								pRashiEntryArr[I] = Convert.ToInt32(Math.Floor(dblPlanetDeg[I] / 30) + 1 - 1);
								pPlanetDegArr2[I] = Astronomy.Modulo(dblPlanetDeg[I], 30);
							}
						GlobalFunction.OptRahu=lclbln;
						pPlanetDegArr.Add(M, pPlanetDegArr2);
						pRashiArr.Add(M, pRashiEntryArr);
						// Only the month field is advanced; the day and year stay as given.
						piday.Month=piday.Month+1;
					}
				GlobalFunction.OptCalculationMode = BoolFlag;
					GlobalFunction.OptCalanderMode = disp;
				}

		/// <summary>
		/// Builds one row per day from the Sunday on or before 1 January of piday's year. Each row
		/// holds the date, the 0-based lunar month, the adhik flag, the tithi and 0-based paksha at
		/// sunrise, and the moon's sign and degree within the sign at TOB. Rows run, up to 400,
		/// until a date in a later year follows a day whose computed weekday is 6. The return value
		/// is the row count.
		/// </summary>
		public int CallEphemeriesMoonDegree(DtType piday, out Hashtable pDayArr, out Hashtable pPlanetDegArr, out Hashtable pRashiArr, out Hashtable Paksharr, out Hashtable tithiarr, out Hashtable Maharr, out Hashtable pAdhik)
		{
			Astronomy objAstronomy = new Astronomy();
			// EginYear keeps the requested year, because piday is moved back to the Sunday start,
			// which can fall in the previous year.
			int EginYear = piday.Year;
			DateTime dtg = new DateTime(piday.Year, piday.Month, piday.Day);
			dtg = GetSundayofCurrDate(dtg);
			piday.Year = dtg.Year;
			piday.Month = dtg.Month;
			piday.Day = dtg.Day;
			string typ;
			string myv;
			typ = string.Empty;
			myv = string.Empty;
			TmType obTm = new TmType();
			double SNoonRise;
			double f = 0;
			double pday;
			double RNCycle = 0;
			short RKaran = 0;
			int yearWork = 0;
			double yearsmonth = 0;
			double ANoon = 0;
			double dCAngle = 0;
			double MoonDegree = 0;
			double AdhikNum = 0;
			int UpperBound = 0;
			int M = 0;
			objAstronomy.filopt_new(piday.Year);
			int pNum = 400;
			int comparepnum;
			comparepnum = pNum;
			pDayArr = new Hashtable();
			pPlanetDegArr = new Hashtable();
			pRashiArr = new Hashtable();
			Paksharr= new Hashtable();
			tithiarr= new Hashtable();
			Maharr= new Hashtable();
			pAdhik = new Hashtable();
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964;
			obTm.Hour = 12;
			obTm.Minute = 0;
			obTm.Second = 0;
			bool BoolFlag=GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = true;
			byte displayMode;
			displayMode=GlobalFunction.OptCalanderMode;
			GlobalFunction.OptCalanderMode = 6;
			double[] pPlLon=new double[4];
		
			for (M = 0; M < comparepnum; M++)
				{
				// weekDay still holds the value computed for the previous row (or the field's
				// earlier value on the first pass). So the row with weekday 6 is written, and the
				// loop stops before the next date.
				if (piday.Year > EginYear && this.weekDay == 6)
					{
					break;
					}
					// Sunrise is located from noon of the row's date. SunRise is then asked about
					// a point 1.5 days later, and that result bounds the transition loop below;
					// the TimeNum results are not kept.
					pday = objAstronomy.Days(piday, obTm);
					this.sunRiseDays = objAstronomy.SunRise(pday);
					f = this.sunRiseDays;
					this.nextSunRiseDays = objAstronomy.SunRise(this.sunRiseDays + 1.5);
					SNoonRise = objAstronomy.SunSet(this.sunRiseDays);
					objAstronomy.TimeNum(SNoonRise);
					objAstronomy.TimeNum(f);
					SunDeg = objAstronomy.CalcDegreePanchang(1, this.sunRiseDays);
					MonDeg = objAstronomy.CalcDegreePanchang(2, this.sunRiseDays);
					// The moon-minus-sun elongation divided by 12 gives the 0-based tithi index
					// 0–29. For example, 200 degrees gives 16: tithi 16 % 15 + 1 = 2, and paksha
					// floor(16/15) + 1 = 2, stored 0-based as 1.
					UpperBound = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 12));
					this.tithiAtSunrise = Convert.ToInt16(UpperBound % 15 + 1);
					// CalcAdhikMonth returns the flag and writes a month count into ANoon. The
					// lunar month is (ANoon + 1) % 12 + 1 and is stored minus 1.
					this.adhikFlag = this.CalcAdhikMonth(ref ANoon,this.MonDeg, this.SunDeg, this.sunRiseDays);
					this.paksha = Convert.ToInt16(Math.Floor(UpperBound / 15.0));
					lunarMonth = (short)((ANoon + 1) % 12);
					this.lunarMonth = Convert.ToInt16(this.lunarMonth + 1);
					this.paksha = Convert.ToInt16(this.paksha + 1);
					shakaYear = this.vikramYear - 135;
					this.weekDay = (short)Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1.0, 7.0);
					this.workInt4 = this.CalcSolarDate(pday);
					
					Maharr.Add(M, this.lunarMonth -1);
					pAdhik.Add(M, this.adhikFlag);
					tithiarr.Add(M, this.tithiAtSunrise);
					pDayArr.Add(M, piday);
					tithiEnd = this.sunRiseDays;
					// The next tithi boundary is at (index + 1) mod 30 times 12 degrees of
					// elongation; CalculateTransit with mode 3 finds when it is reached, starting
					// from sunrise.
					yearsmonth = Astronomy.Modulo(UpperBound + 1, 30);
					ANoon = CalculateTransit(tithiEnd, (yearsmonth * 12), 3, 1);
					tithiEnd = this.CalcTime(ref ANoon);
					Paksharr.Add(M, this.paksha -1);
					RKaran = this.paksha;
					// This loop steps through later tithi boundaries before the next sunrise and
					// updates only the sunRiseDays, paksha and adhikFlag fields. The row's table
					// entries were added above, so they keep the sunrise values.
					while (ANoon < this.nextSunRiseDays)
						{
						this.CheckSunRiseEvent(ref tithiEnd);
						 this.sunRiseDays = ANoon;
						RNCycle = yearsmonth;
						yearsmonth = Astronomy.Modulo(yearsmonth + 1, 30);
						ANoon= CalculateTransit(this.sunRiseDays, (yearsmonth * 12), 3, 1);
						tithiEnd = this.CalcTime(ref ANoon);
						if (ANoon >= this.nextSunRiseDays)
							{
							break;
							}
						this.tithiAtSunrise = Convert.ToInt16(RNCycle % 15 + 1);
						this.paksha = Convert.ToInt16(Math.Floor(RNCycle / 15));
						this.paksha = Convert.ToInt16(this.paksha + 1);
						if (RKaran != this.paksha)
							{
							f = objAstronomy.CalcDegreePanchang(1, ANoon);
							MoonDegree = objAstronomy.CalcDegreePanchang(2, ANoon);
							this.adhikFlag = this.CalcAdhikMonth(ref AdhikNum, MoonDegree, f, this.nextSunRiseDays);
							}
						RKaran = this.paksha;
						}
					// The moon columns are taken at the configured TOB, not at sunrise, and the
					// weekday used by the stop test is recomputed from that same day number.
					pday = objAstronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
					this.weekDay = (short)Astronomy.Modulo((pday + GlobalFunction.ActiveSet.dZone / 360 - 1.0), 7.0);
					dCAngle = objAstronomy.CalcValues(2, pday,ref pPlLon);
					if (GlobalFunction.OptAyanamsaIndex>0) {
						dCAngle = Astronomy.Modulo(dCAngle + objAstronomy.LahiriAyanamsa(pday) + objAstronomy.Nutation(pday) - objAstronomy.SelectedAyanamsa(pday, GlobalFunction.OptAyanamsaIndex), 360);
					}
					yearWork = Convert.ToInt32(Math.Floor(dCAngle / 30) + 1 - 1);
					dCAngle = Astronomy.Modulo(dCAngle, 30);
					pRashiArr.Add(M, yearWork);
					pPlanetDegArr.Add(M, dCAngle);
					piday = objAstronomy.DatePlus(piday, (short)1);
					}
				GlobalFunction.OptCalculationMode = BoolFlag;
				GlobalFunction.OptCalanderMode = displayMode;
				return M;
				}

		/// <summary>
		/// For each day from piday to the month's end, writes rows with the sunrise tithi,
		/// nakshatra, yoga and karana and the times they end before the next sunrise. A day gets
		/// extra rows when a further tithi, nakshatra or yoga starts and ends within it. The passes
		/// share row keys that begin at the day's first row. Any exception ends the loop silently,
		/// and l is returned as it stands.
		/// </summary>
		public int CallPanchang4Report(DtType piday, out Hashtable pDayArr, out Hashtable pDay, out Hashtable pPaksh, out Hashtable pTithi, out Hashtable pTithiEnding, out Hashtable pNakshatra, out Hashtable pNEnding, out Hashtable pYoga, out Hashtable pYEnding, out Hashtable pKaran, out Hashtable pKEnding, out Hashtable pChMah, out Hashtable pAdhik, out Hashtable pKMah, out Hashtable pKAdhik)
		{
			Astronomy objAstronomy = new Astronomy();
			string typ;
			string myv;
			typ = string.Empty;
			myv = string.Empty;
			int M;
			TmType obTm = new TmType();
			double SNoonRise;
			double f = 0;
			short RKaran = 0;
			short UpperBound;
			short NakNum;
			short UpperBound1;
			short UpperBound2;
			double yearWork = 0;
			double ANoon = 0;
			double dCAngle = 0;
			double MoonDegree = 0;
			double degreesPerday = 0;
			double TithiNum;
			short u = 0;
			short kmonthAdhik;
			pDayArr = new Hashtable();
			pDay = new Hashtable();
			pPaksh = new Hashtable();
			pTithi = new Hashtable();
			pTithiEnding = new Hashtable();
			pNakshatra = new Hashtable();
			pNEnding = new Hashtable();
			pYoga = new Hashtable();
			pYEnding = new Hashtable();
			pKaran = new Hashtable();
			pKEnding = new Hashtable();
			pChMah = new Hashtable();
			pAdhik = new Hashtable();
			pKMah = new Hashtable();
			pKAdhik = new Hashtable();
			double pd= 0;
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964;
			obTm.Hour = 12;
			obTm.Minute = 0;
			obTm.Second = 0;
			GlobalFunction.ActiveSet.OptSunRise = false;
			int l = 0;
			int ic = 0;
            int A = 0;
            try
			{
				objAstronomy.filopt_new(piday.Year);
				int mona = objAstronomy.monthDays[piday.Month];
				// The loop covers the days left in the month, counting piday's own day: a 30-day
				// month starting on day 10 gives 21 passes. monthDays is read after filopt_new has
				// run for the year.
				int fbal = Convert.ToInt32(mona + 1 - piday.Day);
				short dshtmiPaksh = 0;
				short fshtmiMah = 0;
				short dshtmiMah = 0;

				for (M = 0; M < fbal; M++)
				{
					pd = objAstronomy.Days(piday, obTm);
					sunRiseDays = objAstronomy.SunRise(pd);
					f = sunRiseDays;
					nextSunRiseDays = objAstronomy.SunRise(sunRiseDays + 1.5);
					SNoonRise = objAstronomy.SunSet(sunRiseDays);
					objAstronomy.TimeNum(SNoonRise);
					objAstronomy.TimeNum(f);
					SunDeg = objAstronomy.CalcDegreePanchang(1, sunRiseDays);
					MonDeg = objAstronomy.CalcDegreePanchang(2, sunRiseDays);
					// All four indexes come from the sunrise longitudes: tithi = elongation / 12
					// (0–29), nakshatra = moon × 3/40 (0–26), yoga = (moon + sun) × 3/40 (0–26),
					// and half-tithi = elongation / 6 (0–59).
					UpperBound = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 12));
					NakNum = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg , 360) * 3 / 40));
					UpperBound1 = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360) * 3 / 40));
					UpperBound2 = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6));
					tithiAtSunrise = Convert.ToInt16(UpperBound % 15 + 1);
					nakshatraAtSunrise = Convert.ToInt16(Astronomy.Modulo(NakNum + 1, 27));
					if (nakshatraAtSunrise == 0)
					{
						nakshatraAtSunrise = 27;
					}
					yogaAtSunrise = Convert.ToInt16(UpperBound1 + 1);
					moonSign = Convert.ToInt16(Math.Floor(this.MonDeg / 30) + 1);
					// Half-tithi index k maps to a karana number: 0 gives 11, 57–59 give 8–10, and
					// 1–56 cycle through 1–7 by (k − 1) % 7 + 1. For example, k = 8 gives 1.
					if (UpperBound2 == 0)
					{
						UpperBound2 = 10;
					}
					else if (UpperBound2 > 56)
					{
						UpperBound2 = Convert.ToInt16(UpperBound2 - 50);
					}
					else
					{
						UpperBound2 = Convert.ToInt16((UpperBound2 - 1) % 7);
					}
					karanaAtSunrise = Convert.ToInt16(UpperBound2 + 1);
					UpperBound2 = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6));
					// The same mapping applied to the next half-tithi (k + 1, wrapping at 60)
					// gives workShort1. UpperBound2 is then reset to the raw k, which the karana
					// transit uses.
					UpperBound2 = Convert.ToInt16((UpperBound2 + 1) % 60);
					if (UpperBound2 == 0)
					{
						UpperBound2 = 10;
					}
					else if (UpperBound2 > 56)
					{
						UpperBound2 = Convert.ToInt16(UpperBound2 - 50);
					}
					else
					{
						UpperBound2 = Convert.ToInt16((UpperBound2 - 1) % 7);
					}
					workShort1 = Convert.ToInt16(UpperBound2 + 1);
					UpperBound2 = Convert.ToInt16(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6));
					// Two month reckonings are kept. CalcAdhikMonth feeds lunarMonth and adhikFlag
					// (pChMah, pAdhik). CalcAdhikMonthUnwrapped, with ANoon reset to 0, feeds
					// kmonthAdhik and fshtmiMah (pKMah, pKAdhik). Both month numbers are (ANoon +
					// 1) % 12 + 1, stored minus 1.
					adhikFlag = CalcAdhikMonth(ref ANoon,this.MonDeg, this.SunDeg, this.sunRiseDays);
					paksha = Convert.ToInt16(Math.Floor(UpperBound / 15.0));
					lunarMonth = (short)((ANoon + 1) % 12);
					this.lunarMonth = Convert.ToInt16(this.lunarMonth + 1);
					this.paksha = Convert.ToInt16(this.paksha + 1);
					shakaYear = vikramYear - 135;
					ANoon = 0;
					SunDeg = objAstronomy.CalcDegreePanchang(1, sunRiseDays);
					MonDeg = objAstronomy.CalcDegreePanchang(2, sunRiseDays);
					fshtmiMah = CalcAdhikMonthUnwrapped(ref ANoon,MonDeg, SunDeg, sunRiseDays);
					kmonthAdhik = (short)((ANoon + 1) % 12);
					kmonthAdhik = Convert.ToInt16(kmonthAdhik + 1);
					SunDeg = objAstronomy.CalcDegreePanchang(1, sunRiseDays);
					MonDeg = objAstronomy.CalcDegreePanchang(2, sunRiseDays);
					this.weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360 - 1.0, 7.0);
					pChMah.Add(l, this.lunarMonth -1);
					pAdhik.Add(l, this.adhikFlag);
					pTithi.Add(l, this.tithiAtSunrise);
					pDayArr.Add(l, piday.Day);
					pDay.Add(l, this.weekDay);
					pKMah.Add(l, kmonthAdhik -1);
					pKAdhik.Add(l, fshtmiMah);
					// The end-time fields all start at this day's sunrise and serve as the search
					// starts for the tithi, nakshatra, yoga and karana passes.
					tithiEnd = this.sunRiseDays;
					nakshatraEnd = this.sunRiseDays;
					yogaEnd = this.sunRiseDays;
                    karanaEnd = this.sunRiseDays;
					moonSignEnd = sunRiseDays - 0.00001;
					dCAngle = Astronomy.Modulo(UpperBound + 1, 30);
					ANoon = this.CalculateTransit(tithiEnd, (dCAngle * 12), 3, 1);
					tithiEnd = this.CalcTime(ref ANoon);
					pPaksh.Add(l, this.paksha -1);
					RKaran = this.paksha;
					dshtmiPaksh = Convert.ToInt16(lunarMonth - 1);
					dshtmiMah = Convert.ToInt16(kmonthAdhik - 1);
                    // A and ic record the day's first row so each pass can restart there; u tracks
                    // the highest row any pass has opened.
                    A = l;
					// Take tithi index i. The first transit is the end of tithi i, written as row
					// l's ending. The loop then targets the end of tithi i+1. If that comes before
					// the next sunrise, row l+1 opens for tithi i+1 and its end is written on the
					// next pass; otherwise the loop stops and tithi i+1 gets no row today. A tithi
					// that does not end before the next sunrise gets ending 0.
					while (ANoon < this.nextSunRiseDays)
					{
                        this.CheckSunRiseEvent(ref tithiEnd);
						pTithiEnding.Add(l, tithiEnd);
						this.sunRiseDays = ANoon;
						degreesPerday = dCAngle;
						dCAngle = Astronomy.Modulo(dCAngle + 1, 30);
						ANoon = this.CalculateTransit(sunRiseDays, (dCAngle * 12), 3, 1);
						tithiEnd = this.CalcTime(ref ANoon);
						if (ANoon >= this.nextSunRiseDays)
						{
							break;
						}
						u = Convert.ToInt16(Math.Max(u, l + 1));
						l = Convert.ToInt32(l + 1);
						// A new row takes the date and weekday only if no earlier pass has already
						// made that row.
						if (!pDayArr.Contains(l))
						{
							pDayArr.Add(l, piday.Day);
							pDay.Add(l, this.weekDay);
						}
						TithiNum = Convert.ToInt16(degreesPerday % 15 + 1);
						paksha = Convert.ToInt16(Math.Floor(degreesPerday / 15));
						paksha = Convert.ToInt16(this.paksha + 1);
						pTithi.Add(l, TithiNum);
						pPaksh.Add(l, this.paksha -1);
						// When the paksha changes within the day, the two reckonings advance at
						// different halves. A change into paksha 1 moves the second to kmonthAdhik
						// % 12; a change into paksha 2 moves the first to lunarMonth % 12, so 12
						// wraps to 0. The adhik flags are recomputed at the moment of transition.
						if (RKaran == paksha)
						{
							dshtmiPaksh = Convert.ToInt16(lunarMonth - 1);
							dshtmiMah = Convert.ToInt16(kmonthAdhik - 1);
						}
						else
						{
							if (paksha == 1)
							{
								dshtmiPaksh = Convert.ToInt16(lunarMonth - 1);
								dshtmiMah = Convert.ToInt16(kmonthAdhik % 12);
							}
							else
							{
								dshtmiPaksh = Convert.ToInt16(((int)lunarMonth) % 12);
								dshtmiMah = Convert.ToInt16(kmonthAdhik - 1);
							}
							f = objAstronomy.CalcDegreePanchang(1, ANoon);
							MoonDegree = objAstronomy.CalcDegreePanchang(2, ANoon);
							this.adhikFlag = this.CalcAdhikMonth(ref yearWork, MoonDegree, f, this.nextSunRiseDays);
							yearWork = 0;
							f = objAstronomy.CalcDegreePanchang(1, ANoon);
							MoonDegree = objAstronomy.CalcDegreePanchang(2, ANoon);
							fshtmiMah = this.CalcAdhikMonth(ref yearWork, MoonDegree, f, this.nextSunRiseDays);
						}
						pChMah.Add(l, dshtmiPaksh);
						pAdhik.Add(l, this.adhikFlag);
						pKMah.Add(l, dshtmiMah);
						pKAdhik.Add(l, fshtmiMah);
						RKaran = paksha;
					}
					if (!pTithiEnding.Contains(l))
					{
						pTithiEnding.Add(l, 0);
					}
                    l = A; ic = A;
					// The nakshatra pass restarts at the day's first row and repeats the tithi
					// pattern with 27 divisions of 40/3 degrees and CalculateTransit mode 2.
					// Stored values are 0-based, and a target index of 0 wraps to 27, so it is
					// stored as 26.
					pNakshatra.Add(l, (nakshatraAtSunrise - 1));
					dCAngle = Astronomy.Modulo((NakNum + 1), 27);
					ANoon = CalculateTransit(nakshatraEnd, (dCAngle * 40 / 3), 2, 1);
					nakshatraEnd = CalcTime(ref ANoon);
					while (ANoon < nextSunRiseDays)
					{
						CheckSunRiseEvent(ref nakshatraEnd);
						pNEnding.Add(l, nakshatraEnd);
						sunRiseDays = ANoon;
						dCAngle = Astronomy.Modulo((dCAngle + 1), 27);
						nakshatraAtSunrise = Convert.ToInt16(dCAngle);
						if (nakshatraAtSunrise == 0)
							nakshatraAtSunrise = 27;
						ANoon = CalculateTransit(sunRiseDays, (dCAngle * 40 / 3), 2, 1);
						nakshatraEnd = CalcTime(ref ANoon);
						if (ANoon >= nextSunRiseDays)
						break;
						u = Convert.ToInt16(Math.Max(u, l + 1));
						l = Convert.ToInt32(l + 1);
						if (!pDayArr.Contains(l))
						{
							pDayArr.Add(l, piday.Day);
							pDay.Add(l, this.weekDay);
						}
						pNakshatra.Add(l, (nakshatraAtSunrise - 1));
					}
					if (!pNEnding.Contains(l))
					{
						pNEnding.Add(l, 0);
					}
					l = ic;
					// The yoga pass uses the sum of both longitudes with mode 4. Its sunrise value
					// is rebuilt from the next boundary index, so UpperBound1 = 26 gives target 0,
					// shown as 27 and stored as 26.
					dCAngle = Astronomy.Modulo(UpperBound1 + 1, 27) ;
					ANoon = this.CalculateTransit(yogaEnd, (dCAngle * 40 / 3), 4, 1);
					yogaEnd = CalcTime(ref ANoon);
					yogaAtSunrise = Convert.ToInt16(dCAngle);
					if (yogaAtSunrise == 0)
					{
						yogaAtSunrise = 27;
					}
					pYoga.Add(l, (yogaAtSunrise - 1));
					while (ANoon < nextSunRiseDays)
					{
						CheckSunRiseEvent(ref yogaEnd);
						pYEnding.Add(l, yogaEnd);
						sunRiseDays = ANoon;
						dCAngle = Astronomy.Modulo((dCAngle + 1), 27);
						ANoon = CalculateTransit(sunRiseDays,(dCAngle * 40 / 3), 4, 1);
						yogaEnd = CalcTime(ref ANoon);
						if (ANoon >= nextSunRiseDays)
							break;
						u = Convert.ToInt16(Math.Max(u, l + 1));
						l = Convert.ToInt32(l + 1);
						if (!pDayArr.Contains(l))
						{
							pDayArr.Add(l, piday.Day);
							pDay.Add(l, this.weekDay);
						}
						yogaAtSunrise = Convert.ToInt16(dCAngle);
						if (yogaAtSunrise == 0)
						{
							yogaAtSunrise = 27;
						}
						pYoga.Add(l, (yogaAtSunrise - 1));
					}
					if (!pYEnding.Contains(l))
					{
						pYEnding.Add(l, 0);
					}
					// Karana gets one row only: the sunrise karana, plus its end if that comes
					// before the next sunrise, otherwise 0. An ending already at that row is
					// overwritten rather than added.
					l = ic;
					dCAngle = Astronomy.Modulo(UpperBound2 + 1, 60);
					ANoon = CalculateTransit(karanaEnd, (dCAngle * 6), 3, 1);
					karanaEnd = CalcTime(ref ANoon);
					pKaran.Add(l, karanaAtSunrise - 1);
					if (ANoon < nextSunRiseDays)
					{
						CheckSunRiseEvent(ref karanaEnd);
                        if (!pKEnding.Contains(l))
                        {
                            pKEnding.Add(l, karanaEnd);
                        }
                        else
                            pKEnding[l] = karanaEnd;
					}
					else
						pKEnding.Add(l, 0);
					piday = objAstronomy.DatePlus(piday, (short)1);
					// The next day starts one past the highest row used by any pass. For example,
					// a day starting at row 5 with two nakshatra rows leaves u at 6, so the next
					// day starts at row 7.
					if (u > l)
					{
						l = u;
					}
					l = l + 1;
				}
			}
			catch (Exception ex)
			{
			}
			return l;
		}
		#endregion

	}
}
