/*
 * Scans a run of calendar days from a start date and, for each day, finds time windows set by the
 * degree values that CalcDegreePanchang returns. It writes them into five Hashtables that share
 * one running integer key. CallBhadra follows 6-degree steps of MonDeg minus SunDeg. The other
 * methods test which 40/3-degree segment of MonDeg holds at sunrise, or is entered during the day,
 * against a per-weekday table. Each method first sets the same global options, then walks each day
 * from sunrise to the next sunrise, overwriting shared class fields such as sunRiseDays,
 * nextSunRiseDays, MonDeg and weekDay, so calls on one instance must not overlap. Any exception
 * stops the scan silently and returns the counter reached so far, with whatever entries were
 * already added.
 */
using System;
using System.Collections;
namespace DallaRa
{
	public partial class Panchang
	{
		/// <summary>
		/// Finds each 6-degree step of MonDeg minus SunDeg whose index is a multiple of 7, from 7
		/// to 56, and records when such a step begins (pYStart/pYStartDay) and when it ends
		/// (pYEnding/pYEndingDay). Each event gets its own key, and pDayArr maps that key to the
		/// day being scanned. The return value is one past the largest key used, and keys have
		/// gaps.
		/// </summary>
		public int CallBhadra(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			DateTime dt;
			DateTime dt1;
			int tday;
			TimeSpan dt2;
			double jd;
			Astronomy mAstro = new Astronomy();
			int lp;
			TmType mTime = new TmType();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double transit;
			double nextKarana;
			short karana;
			short CurrWeekday;
			// Keys start at 0 here, while the other reports start at 2.
			int vCounter = 0;
			try
			{
				// Number of days is inclusive: for a 15 January start and AddMonths = 1, dt1 is 14
				// February, the difference is 30 days and tday = 31. AddMonths of 0 or less gives
				// tday <= 0 and no iterations. An invalid date throws here and the method returns
				// 0 with empty tables.
				dt = new DateTime(piday.Year, piday.Month, piday.Day);
				dt1 = dt.AddMonths(AddMonths);
				dt1 = dt1.AddDays(-1);
				dt2 = dt1.Subtract(dt);
				tday = dt2.Days + 1;
				// These global settings are changed for the whole program and are not restored
				// afterwards.
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964;
				// Each day is anchored at noon of piday, and sunrise is then searched from that
				// instant.
				mTime.Hour = 12;
				mTime.Minute = 0;
				mTime.Second = 0;
				for (lp = 0; lp < tday; lp++)
				{
					jd = mAstro.Days(piday, mTime);
					sunRiseDays = mAstro.SunRise(jd);
					// Searching from 1.5 days after this sunrise yields the following sunrise,
					// which bounds the day's scan.
					nextSunRiseDays = mAstro.SunRise(sunRiseDays + 1.5);
					// Shifts the sunrise day count by dZone/360 days and takes the result modulo
					// 7. The cast truncates it to a weekday index from 0 to 6.
					CurrWeekday = (short) Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
					SunDeg = mAstro.CalcDegreePanchang(1, sunRiseDays);
					MonDeg = mAstro.CalcDegreePanchang(2, sunRiseDays);
					// Raw step index from 0 to 59: for example, an elongation of 100 degrees gives
					// floor(100/6) = 16.
					karana = (short) Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.0) / 6);
					// Maps the raw index to a 0-based id. Index 0 becomes 60 and then 10. Indexes
					// 57 to 59 become 7 to 9. Indexes 1 to 56 cycle through 0 to 6, so 16 gives
					// (16-1)%7 = 1.
					if (karana == 0)
					{
						karana = 60;
					}
					if (karana == 60)
					{
						karana = 10;
					}
					else if (karana > 56)
					{
						karana -= 50;
					}
					else
					{
						karana = (short) ((karana - 1) % 7);
					}
					// Stores the 1-based id, so 0 gives 11, 57 gives 8 and 16 gives 2.
					karanaAtSunrise = (short) (karana + 1);
					// Recomputes the raw index, because the mapping above overwrote karana.
					karana = (short) Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.0) / 6);
					nextKarana = Astronomy.Modulo(karana + 1, 60.0);
					// Searches from sunrise for the time the elongation reaches the next step
					// boundary. For raw index 16 the target is 17*6 = 102 degrees.
					transit = CalculateTransit(sunRiseDays, nextKarana * 6, 3, 1);
					karanaEnd = CalcTime(ref transit);
					// Walks one step boundary at a time until a boundary falls at or after the
					// next sunrise. Both break tests enforce the same bound.
					while (true)
					{
						if (!(transit < nextSunRiseDays))
						{
							break;
						}
						// karanaEnd is passed by reference, so any adjustment made here is what
						// gets stored below.
						CheckSunRiseEvent(ref karanaEnd);
						// A boundary at nextKarana*6 degrees is where raw index nextKarana begins.
						// Multiples of 7 (7, 14, …, 56) are the indexes whose (k-1)%7 is 6. The >
						// 5 test excludes boundary 0, where 60 wraps to 0.
						if ((nextKarana % 7 == 0) && (nextKarana > 5))
						{
							// This uses the indexer and the other tables use Add, which throws on
							// a duplicate key. Such a throw ends the whole scan through the catch.
							pYStart[vCounter] = karanaEnd;
							pDayArr.Add(vCounter, piday);
							pYStartDay.Add(vCounter, CurrWeekday);
							vCounter += 1;
						}
						else if ((nextKarana % 7 == 1) && (nextKarana > 5))
						{
							pYEnding.Add(vCounter, karanaEnd);
							pDayArr.Add(vCounter, piday);
							pYEndingDay.Add(vCounter, CurrWeekday);
							vCounter += 1;
						}
						// The search restarts from the boundary just found, so the next
						// CalculateTransit finds the following boundary rather than the same one.
						sunRiseDays = transit;
						karana = (short) nextKarana;
						nextKarana = Astronomy.Modulo(nextKarana + 1, 60.0);
						transit = CalculateTransit(sunRiseDays, nextKarana * 6, 3, 1);
						karanaEnd = CalcTime(ref transit);
						if (!(transit < nextSunRiseDays))
						{
							break;
						}
						// Same mapping as at sunrise, applied to the step that began at the last
						// boundary, so karanaAtSunrise ends the day holding the id of the last
						// step begun before the next sunrise.
						if (karana == 0)
						{
							karana = 60;
						}
						if (karana == 60)
						{
							karana = 10;
						}
						else if (karana > 56)
						{
							karana -= 50;
						}
						else
						{
							karana = (short) ((karana - 1) % 7);
						}
						karanaAtSunrise = (short) (karana + 1);
					}
					piday = mAstro.DatePlus(piday, 1);
					// Advances the key once more per day, so the keys of consecutive days are not
					// contiguous.
					vCounter += 1;
				}
			}
			catch (Exception)
			{
			}
			return vCounter;
		}
		
		/// <summary>
		/// Records windows in which the degree segment of MonDeg is listed for the current weekday.
		/// Each day is tested in three ways: the segment held at sunrise, the segment held at the
		/// next sunrise, or a segment that begins and ends entirely within the day. A start time
		/// and an end time, in hours, go under consecutive keys, and pDayArr gets an entry for
		/// both.
		/// </summary>
		public int CallSarvarthSiddhiYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			DateTime dt;
			DateTime dt1;
			int tday;
			TimeSpan dt2;
			double sunRise;
			short yid;
			short yid1;
			double transit;
			double transit2;
			Astronomy mAstro = new Astronomy();
			int lp;
			TmType mTime = new TmType();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double dtm = 0;
			// Keys start at 2, and the returned value is one past the last key used, or 2 if
			// nothing was found.
			int vCounter = 2;
			double vStartTime = 0;
			double vEndTime = 0;
			double vLastTime;
			try
			{
				// Inclusive day count, as in CallBhadra: a 15 January start with AddMonths = 1
				// scans 31 days.
				dt = new DateTime(piday.Year, piday.Month, piday.Day);
				dt1 = dt.AddMonths(AddMonths);
				dt1 = dt1.AddDays(-1);
				dt2 = dt1.Subtract(dt);
				tday = dt2.Days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964;
				mTime.Hour = 12;
				mTime.Minute = 0;
				mTime.Second = 0;
				for (lp = 0; lp < tday; lp++)
				{
					dtm = mAstro.Days(piday, mTime);
					sunRiseDays = mAstro.SunRise(dtm);
					sunRise = sunRiseDays;
					// Writes the shared weekDay field with the same sunrise-plus-dZone/360 modulo
					// 7 formula. The table tests below read this field.
					weekDay = (short) Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
					nextSunRiseDays = mAstro.SunRise(sunRiseDays + 1.5);
					MonDeg = mAstro.CalcDegreePanchang(2, sunRiseDays);
					// Splits 360 degrees into 27 segments of 40/3 degrees, giving ids 0 to 26. For
					// example, MonDeg = 100 gives floor(7.5) = 7.
					yid = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
					vStartTime = 0;
					vEndTime = 0;
					// Case 1: the segment held at sunrise is listed for this weekday, so the
					// window opens at sunrise.
					if (((weekDay == 0) && ((yid == 12) || (yid == 18) || (yid == 11) || (yid == 20) || (yid == 25) || (yid == 7) || (yid == 0)))
						|| ((weekDay == 1) && ((yid == 21) || (yid == 3) || (yid == 4) || (yid == 7) || (yid == 16)))
						|| ((weekDay == 2) && ((yid == 0) || (yid == 25) || (yid == 2) || (yid == 8)))
						|| ((weekDay == 3) && ((yid == 3) || (yid == 16) || (yid == 12) || (yid == 2) || (yid == 4)))
						|| ((weekDay == 4) && ((yid == 26) || (yid == 16) || (yid == 0) || (yid == 6) || (yid == 7)))
						|| ((weekDay == 5) && ((yid == 26) || (yid == 16) || (yid == 0) || (yid == 6) || (yid == 21)))
						|| ((weekDay == 6) && ((yid == 21) || (yid == 3) || (yid == 14))))
					{
						vStartTime = sunRise;
						// The window closes when MonDeg reaches the end of segment yid, at
						// (yid+1)*40/3 degrees. For yid 12 on weekday 0 that is 173.33 degrees.
						transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
						// A segment that lasts past the next sunrise is cut off at that sunrise,
						// which keeps each window within one day.
						if (transit > nextSunRiseDays)
						{
							vEndTime = nextSunRiseDays;
						}
						else
						{
							vEndTime = transit;
						}
					}
					else
					{
						// Case 2: the segment held at the next sunrise is listed. The window runs
						// from its entry at yid1*40/3 degrees up to the next sunrise.
						MonDeg = mAstro.CalcDegreePanchang(2, nextSunRiseDays);
						yid1 = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
						if (((weekDay == 0) && ((yid1 == 12) || (yid1 == 18) || (yid1 == 11) || (yid1 == 20) || (yid1 == 25) || (yid1 == 7) || (yid1 == 0)))
							|| ((weekDay == 1) && ((yid1 == 21) || (yid1 == 3) || (yid1 == 4) || (yid1 == 7) || (yid1 == 16)))
							|| ((weekDay == 2) && ((yid1 == 0) || (yid1 == 25) || (yid1 == 2) || (yid1 == 8)))
							|| ((weekDay == 3) && ((yid1 == 3) || (yid1 == 16) || (yid1 == 12) || (yid1 == 2) || (yid1 == 4)))
							|| ((weekDay == 4) && ((yid1 == 26) || (yid1 == 16) || (yid1 == 0) || (yid1 == 6) || (yid1 == 7)))
							|| ((weekDay == 5) && ((yid1 == 26) || (yid1 == 16) || (yid1 == 0) || (yid1 == 6) || (yid1 == 21)))
							|| ((weekDay == 6) && ((yid1 == 21) || (yid1 == 3) || (yid1 == 14))))
						{
							vEndTime = nextSunRiseDays;
							transit2 = CalculateTransit(sunRise, yid1 * 40f / 3f, 2, 1);
							vStartTime = transit2;
						}
						else
						{
							// Case 3: if yid1 is two segments ahead of yid, modulo 27, then
							// segment yid+1 began and ended between the two sunrises.
							if (((yid1 - yid + 27) % 27) == 2)
							{
								// This table is the one above with every id raised by 1, and 26
								// wrapping to 0. Matching yid1 here therefore means the middle
								// segment yid1-1 is listed: for weekday 3, yid 15 and yid1 17
								// select segment 16.
								if (((weekDay == 0) && ((yid1 == 13) || (yid1 == 19) || (yid1 == 12) || (yid1 == 21) || (yid1 == 26) || (yid1 == 8) || (yid1 == 1)))
									|| ((weekDay == 1) && ((yid1 == 22) || (yid1 == 4) || (yid1 == 5) || (yid1 == 8) || (yid1 == 17)))
									|| ((weekDay == 2) && ((yid1 == 1) || (yid1 == 26) || (yid1 == 3) || (yid1 == 9)))
									|| ((weekDay == 3) && ((yid1 == 4) || (yid1 == 17) || (yid1 == 13) || (yid1 == 3) || (yid1 == 5)))
									|| ((weekDay == 4) && ((yid1 == 0) || (yid1 == 17) || (yid1 == 1) || (yid1 == 7) || (yid1 == 8)))
									|| ((weekDay == 5) && ((yid1 == 0) || (yid1 == 17) || (yid1 == 1) || (yid1 == 7) || (yid1 == 22)))
									|| ((weekDay == 6) && ((yid1 == 22) || (yid1 == 4) || (yid1 == 15))))
								{
									// The window runs from entry into the middle segment to entry
									// into yid1. In the example that is 213.33 degrees to 226.67
									// degrees. yid1 is already within 0 to 26, so % 27 has no
									// effect.
									transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
									vStartTime = transit;
									transit = CalculateTransit(sunRise, yid1 % 27 * 40f / 3f, 2, 1);
									vEndTime = transit;
								}
								else
								{
									// Zero in both times means no window for this day. Only
									// positive values are recorded below.
									vEndTime = 0;
									vStartTime = 0;
								}
							}
							else
							{
								vEndTime = 0;
								vStartTime = 0;
							}
						}
					}
					// sunRise is passed by reference and read after this call, so the offsets
					// below use any value CalcTime leaves in it.
					vLastTime = CalcTime(ref sunRise);
					if ((vStartTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						// Converts a day offset from sunrise to hours and adds it to the sunrise
						// time: a window 0.25 days after sunrise, with vLastTime 6.0, is stored as
						// 12.0. It can exceed 24 for times after midnight.
						vStartTime = ((vStartTime - sunRise) * 24) + vLastTime;
						pYStart.Add(vCounter, vStartTime);
						pYStartDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					// The end time gets its own key, one after the start key, and pDayArr holds
					// the day for that key as well.
					if ((vEndTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vEndTime = ((vEndTime - sunRise) * 24) + vLastTime;
						pYEnding.Add(vCounter, vEndTime);
						pYEndingDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					piday = mAstro.DatePlus(piday, 1);
					sunRiseDays = nextSunRiseDays;
					weekDay = ((short) ((weekDay + 1) % 7));
				}
			}
			catch (Exception)
			{
			}
			return vCounter;
		}
		
		/// <summary>
		/// Uses the same three-case window search as CallSarvarthSiddhiYogaReport, but each weekday
		/// lists exactly one segment, so at most one window qualifies per day.
		/// </summary>
		public int CallAmritSiddhiYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			DateTime dt;
			DateTime dt1;
			int tday;
			TimeSpan dt2;
			double sunRise;
			short yid;
			short yid1;
			double transit;
			double transit2;
			Astronomy mAstro = new Astronomy();
			int lp;
			TmType mTime = new TmType();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double dtm = 0;
			int vCounter = 2;
			double vStartTime = 0;
			double vEndTime = 0;
			double vLastTime;
			try
			{
				dt = new DateTime(piday.Year, piday.Month, piday.Day);
				dt1 = dt.AddMonths(AddMonths);
				dt1 = dt1.AddDays(-1);
				dt2 = dt1.Subtract(dt);
				tday = dt2.Days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964;
				mTime.Hour = 12;
				mTime.Minute = 0;
				mTime.Second = 0;
				for (lp = 0; lp < tday; lp++)
				{
					dtm = mAstro.Days(piday, mTime);
					sunRiseDays = mAstro.SunRise(dtm);
					sunRise = sunRiseDays;
					weekDay = (short) Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
					nextSunRiseDays = mAstro.SunRise(sunRiseDays + 1.5);
					MonDeg = mAstro.CalcDegreePanchang(2, sunRiseDays);
					yid = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
					vStartTime = 0;
					vEndTime = 0;
					// One segment per weekday: for example, weekday 1 qualifies only when yid is
					// 4.
					if (((weekDay == 0) && (yid == 12)) || ((weekDay == 1) && (yid == 4)) || ((weekDay == 2) && (yid == 0)) || ((weekDay == 3) && (yid == 16)) || ((weekDay == 4) && (yid == 7)) || ((weekDay == 5) && (yid == 26)) || ((weekDay == 6) && (yid == 3)))
					{
						vStartTime = sunRise;
						transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
						if (transit > nextSunRiseDays)
						{
							vEndTime = nextSunRiseDays;
						}
						else
						{
							vEndTime = transit;
						}
					}
					else
					{
						MonDeg = mAstro.CalcDegreePanchang(2, nextSunRiseDays);
						yid1 = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
						if (((weekDay == 0) && (yid1 == 12)) || ((weekDay == 1) && (yid1 == 4)) || ((weekDay == 2) && (yid1 == 0)) || ((weekDay == 3) && (yid1 == 16)) || ((weekDay == 4) && (yid1 == 7)) || ((weekDay == 5) && (yid1 == 26)) || ((weekDay == 6) && (yid1 == 3)))
						{
							vEndTime = nextSunRiseDays;
							transit2 = CalculateTransit(sunRise, yid1 * 40f / 3f, 2, 1);
							vStartTime = transit2;
						}
						else
						{
							if (((yid1 - yid + 27) % 27) == 2)
							{
								// Each id here is one more than the listed one, modulo 27, so
								// weekday 5 tests 0 because its listed segment is 26.
								if (((weekDay == 0) && (yid1 == 13)) || ((weekDay == 1) && (yid1 == 5)) || ((weekDay == 2) && (yid1 == 1)) || ((weekDay == 3) && (yid1 == 17)) || ((weekDay == 4) && (yid1 == 8)) || ((weekDay == 5) && (yid1 == 0)) || ((weekDay == 6) && (yid1 == 4)))
								{
									transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
									vStartTime = transit;
									transit = CalculateTransit(sunRise, yid1 % 27 * 40f / 3f, 2, 1);
									vEndTime = transit;
								}
								else
								{
									vEndTime = 0;
									vStartTime = 0;
								}
							}
							else
							{
								vEndTime = 0;
								vStartTime = 0;
							}
						}
					}
					vLastTime = CalcTime(ref sunRise);
					if ((vStartTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vStartTime = ((vStartTime - sunRise) * 24) + vLastTime;
						pYStart.Add(vCounter, vStartTime);
						pYStartDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					if ((vEndTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vEndTime = ((vEndTime - sunRise) * 24) + vLastTime;
						pYEnding.Add(vCounter, vEndTime);
						pYEndingDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					piday = mAstro.DatePlus(piday, 1);
					sunRiseDays = nextSunRiseDays;
					weekDay = ((short) ((weekDay + 1) % 7));
				}
			}
			catch (Exception)
			{
			}
			return vCounter;
		}
		
		/// <summary>
		/// Uses the same three-case window search, with its own table of one segment per weekday,
		/// and the same key and hour conventions.
		/// </summary>
		public int CallSiddhiNakshatraYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			DateTime dt;
			DateTime dt1;
			int tday;
			TimeSpan dt2;
			double sunRise;
			short yid;
			short yid1;
			double transit;
			double transit2;
			Astronomy mAstro = new Astronomy();
			int lp;
			TmType mTime = new TmType();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double dtm = 0;
			int vCounter = 2;
			double vStartTime = 0;
			double vEndTime = 0;
			double vLastTime;
			try
			{
				dt = new DateTime(piday.Year, piday.Month, piday.Day);
				dt1 = dt.AddMonths(AddMonths);
				dt1 = dt1.AddDays(-1);
				dt2 = dt1.Subtract(dt);
				tday = dt2.Days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964;
				mTime.Hour = 12;
				mTime.Minute = 0;
				mTime.Second = 0;
				for (lp = 0; lp < tday; lp++)
				{
					dtm = mAstro.Days(piday, mTime);
					sunRiseDays = mAstro.SunRise(dtm);
					sunRise = sunRiseDays;
					weekDay = (short) Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
					nextSunRiseDays = mAstro.SunRise(sunRiseDays + 1.5);
					MonDeg = mAstro.CalcDegreePanchang(2, sunRiseDays);
					yid = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
					vStartTime = 0;
					vEndTime = 0;
					// Weekday 0 needs segment 18, and weekday 6 needs segment 14.
					if (((((weekDay == 0) && (yid == 18)) || (((weekDay == 1) && (yid == 21)) || (((weekDay == 2) && (yid == 25)) || (((weekDay == 3) && (yid == 2)) || (((weekDay == 4) && (yid == 6)) || (((weekDay == 5) && (yid == 10)) || ((weekDay == 6) && (yid == 14))))))))))
					{
						vStartTime = sunRise;
						transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
						if (transit > nextSunRiseDays)
						{
							vEndTime = nextSunRiseDays;
						}
						else
						{
							vEndTime = transit;
						}
					}
					else
					{
						MonDeg = mAstro.CalcDegreePanchang(2, nextSunRiseDays);
						yid1 = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
						if (((((weekDay == 0) && (yid1 == 18)) || (((weekDay == 1) && (yid1 == 21)) || (((weekDay == 2) && (yid1 == 25)) || (((weekDay == 3) && (yid1 == 2)) || (((weekDay == 4) && (yid1 == 6)) || (((weekDay == 5) && (yid1 == 10)) || ((weekDay == 6) && (yid1 == 14))))))))))
						{
							vEndTime = nextSunRiseDays;
							transit2 = CalculateTransit(sunRise, yid1 * 40f / 3f, 2, 1);
							vStartTime = transit2;
						}
						else
						{
							if (((((yid1 - yid + 27) % 27) == 2)))
							{
								// The listed ids shifted up by one: weekday 0 tests 19 so that the
								// middle segment 18 is the one found between the two sunrises.
								if (((((weekDay == 0) && (yid1 == 19)) || (((weekDay == 1) && (yid1 == 22)) || (((weekDay == 2) && (yid1 == 26)) || (((weekDay == 3) && (yid1 == 3)) || (((weekDay == 4) && (yid1 == 7)) || (((weekDay == 5) && (yid1 == 11)) || ((weekDay == 6) && (yid1 == 15))))))))))
								{
									transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
									vStartTime = transit;
									transit = CalculateTransit(sunRise, yid1 % 27 * 40f / 3f, 2, 1);
									vEndTime = transit;
								}
								else
								{
									vEndTime = 0;
									vStartTime = 0;
								}
							}
							else
							{
								vEndTime = 0;
								vStartTime = 0;
							}
						}
					}
					vLastTime = CalcTime(ref sunRise);
					if ((vStartTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vStartTime = ((vStartTime - sunRise) * 24) + vLastTime;
						pYStart.Add(vCounter, vStartTime);
						pYStartDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					if ((vEndTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vEndTime = ((vEndTime - sunRise) * 24) + vLastTime;
						pYEnding.Add(vCounter, vEndTime);
						pYEndingDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					piday = mAstro.DatePlus(piday, 1);
					sunRiseDays = nextSunRiseDays;
					weekDay = ((short) ((weekDay + 1) % 7));
				}
			}
			catch (Exception)
			{
			}
			return vCounter;
		}
		
		/// <summary>
		/// Uses the same three-case window search, with one segment per weekday from its own table.
		/// </summary>
		public int CallPrashastYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			DateTime dt;
			DateTime dt1;
			int tday;
			TimeSpan dt2;
			double sunRise;
			short yid;
			short yid1;
			double transit;
			double transit2;
			Astronomy mAstro = new Astronomy();
			int lp;
			TmType mTime = new TmType();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double dtm = 0;
			int vCounter = 2;
			double vStartTime = 0;
			double vEndTime = 0;
			double vLastTime;
			try
			{
				dt = new DateTime(piday.Year, piday.Month, piday.Day);
				dt1 = dt.AddMonths(AddMonths);
				dt1 = dt1.AddDays(-1);
				dt2 = dt1.Subtract(dt);
				tday = dt2.Days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964;
				mTime.Hour = 12;
				mTime.Minute = 0;
				mTime.Second = 0;
				for (lp = 0; lp < tday; lp++)
				{
					dtm = mAstro.Days(piday, mTime);
					sunRiseDays = mAstro.SunRise(dtm);
					sunRise = sunRiseDays;
					weekDay = (short) Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
					nextSunRiseDays = mAstro.SunRise(sunRiseDays + 1.5);
					MonDeg = mAstro.CalcDegreePanchang(2, sunRiseDays);
					yid = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
					vStartTime = 0;
					vEndTime = 0;
					// Weekday 0 needs segment 26, and weekday 4 needs segment 14.
					if (((((weekDay == 0) && (yid == 26)) || (((weekDay == 1) && (yid == 12)) || (((weekDay == 2) && (yid == 7)) || (((weekDay == 3) && (yid == 3)) || (((weekDay == 4) && (yid == 14)) || (((weekDay == 5) && (yid == 11)) || ((weekDay == 6) && (yid == 18))))))))))
					{
						vStartTime = sunRise;
						transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
						if (transit > nextSunRiseDays)
						{
							vEndTime = nextSunRiseDays;
						}
						else
						{
							vEndTime = transit;
						}
					}
					else
					{
						MonDeg = mAstro.CalcDegreePanchang(2, nextSunRiseDays);
						yid1 = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
						if (((((weekDay == 0) && (yid1 == 26)) || (((weekDay == 1) && (yid1 == 12)) || (((weekDay == 2) && (yid1 == 7)) || (((weekDay == 3) && (yid1 == 3)) || (((weekDay == 4) && (yid1 == 14)) || (((weekDay == 5) && (yid1 == 11)) || ((weekDay == 6) && (yid1 == 18))))))))))
						{
							vEndTime = nextSunRiseDays;
							transit2 = CalculateTransit(sunRise, yid1 * 40f / 3f, 2, 1);
							vStartTime = transit2;
						}
						else
						{
							if (((((yid1 - yid + 27) % 27) == 2)))
							{
								// Weekday 0 tests 0, because 26 plus one wraps modulo 27.
								if (((((weekDay == 0) && (yid1 == 0)) || (((weekDay == 1) && (yid1 == 13)) || (((weekDay == 2) && (yid1 == 8)) || (((weekDay == 3) && (yid1 == 4)) || (((weekDay == 4) && (yid1 == 15)) || (((weekDay == 5) && (yid1 == 12)) || ((weekDay == 6) && (yid1 == 19))))))))))
								{
									transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
									vStartTime = transit;
									transit = CalculateTransit(sunRise, yid1 % 27 * 40f / 3f, 2, 1);
									vEndTime = transit;
								}
								else
								{
									vEndTime = 0;
									vStartTime = 0;
								}
							}
							else
							{
								vEndTime = 0;
								vStartTime = 0;
							}
						}
					}
					vLastTime = CalcTime(ref sunRise);
					if ((vStartTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vStartTime = ((vStartTime - sunRise) * 24) + vLastTime;
						pYStart.Add(vCounter, vStartTime);
						pYStartDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					if ((vEndTime > 0))
					{
						pDayArr.Add(vCounter, piday);
						vEndTime = ((vEndTime - sunRise) * 24) + vLastTime;
						pYEnding.Add(vCounter, vEndTime);
						pYEndingDay.Add(vCounter, weekDay);
						vCounter += 1;
					}
					piday = mAstro.DatePlus(piday, 1);
					sunRiseDays = nextSunRiseDays;
					weekDay = ((short) ((weekDay + 1) % 7));
				}
			}
			catch (Exception)
			{
			}
			return vCounter;
		}
		
		/// <summary>
		/// Records windows only on weekday 0, when MonDeg is in segment 7 (93.33 to 106.67
		/// degrees). It uses the same three cases, keys and hour conversion as the other segment
		/// reports. On other weekdays nothing is computed or recorded for the day.
		/// </summary>
		public int CallRaviPushyaYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			DateTime dt;
			DateTime dt1;
			int tday;
			TimeSpan dt2;
			double sunRise;
			short yid;
			short yid1;
			double transit;
			double transit2;
			Astronomy mAstro = new Astronomy();
			int lp;
			TmType mTime = new TmType();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double dtm = 0;
			int vCounter = 2;
			double vStartTime = 0;
			double vEndTime = 0;
			double vLastTime;
			try
			{
				dt = new DateTime(piday.Year, piday.Month, piday.Day);
				dt1 = dt.AddMonths(AddMonths);
				dt1 = dt1.AddDays(-1);
				dt2 = dt1.Subtract(dt);
				tday = dt2.Days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964;
				mTime.Hour = 12;
				mTime.Minute = 0;
				mTime.Second = 0;
				for (lp = 0; lp < tday; lp++)
				{
					dtm = mAstro.Days(piday, mTime);
					sunRiseDays = mAstro.SunRise(dtm);
					sunRise = sunRiseDays;
					weekDay = (short) Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
					// The next sunrise and the segments are computed only for weekday 0.
					if ((weekDay == 0))
					{
						nextSunRiseDays = mAstro.SunRise(sunRiseDays + 1.5);
						MonDeg = mAstro.CalcDegreePanchang(2, sunRiseDays);
						yid = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
						vStartTime = 0;
						vEndTime = 0;
						if ((yid == 7))
						{
							vStartTime = sunRise;
							transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
							if (transit > nextSunRiseDays)
							{
								vEndTime = nextSunRiseDays;
							}
							else
							{
								vEndTime = transit;
							}
						}
						else
						{
							MonDeg = mAstro.CalcDegreePanchang(2, nextSunRiseDays);
							yid1 = (short) Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3 / 40);
							// Segment 7 is held at the next sunrise, so the window runs from its
							// entry at 93.33 degrees to the next sunrise.
							if ((yid1 == 7))
							{
								vEndTime = nextSunRiseDays;
								transit2 = CalculateTransit(sunRise, yid1 * 40f / 3f, 2, 1);
								vStartTime = transit2;
							}
							else
							{
								// The middle-segment case needs yid 6 and yid1 8, so segment 7
								// began and ended within the day.
								if (((((yid1 - yid + 27) % 27) == 2) && (yid1 == 8)))
								{
									transit = CalculateTransit(sunRise, (yid + 1) * 40f / 3f, 2, 1);
									vStartTime = transit;
									transit = CalculateTransit(sunRise, yid1 % 27 * 40f / 3f, 2, 1);
									vEndTime = transit;
								}
								else
								{
									vEndTime = 0;
									vStartTime = 0;
								}
							}
						}
						vLastTime = CalcTime(ref sunRise);
						if ((vStartTime > 0))
						{
							pDayArr.Add(vCounter, piday);
							vStartTime = ((vStartTime - sunRise) * 24) + vLastTime;
							pYStart.Add(vCounter, vStartTime);
							pYStartDay.Add(vCounter, weekDay);
							vCounter += 1;
						}
						if ((vEndTime > 0))
						{
							pDayArr.Add(vCounter, piday);
							vEndTime = ((vEndTime - sunRise) * 24) + vLastTime;
							pYEnding.Add(vCounter, vEndTime);
							pYEndingDay.Add(vCounter, weekDay);
							vCounter += 1;
						}
					}
					// Advances to the next calendar day. weekDay is recomputed from the new
					// sunrise at the top of the loop.
					piday = mAstro.DatePlus(piday, 1);
					sunRiseDays = nextSunRiseDays;
					weekDay = ((short) ((weekDay + 1) % 7));
				}
			}
			catch (Exception)
			{
			}
			return vCounter;
		}
	}
}
