using System;
using System.Collections;
namespace DallaRa
{
	public partial class Panchang
	{
		/// <summary>
		/// Lists yoga windows from piday up to the day before the same date AddMonths months later,
		/// testing only days whose weekDay is 6 or 2. Start and end rows take separate keys from
		/// one counter. pDayArr holds the date for both kinds of row. pYStart and pYStartDay hold
		/// only start keys, and pYEnding and pYEndingDay hold only end keys.
		/// </summary>
		public int CallRajPradYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			// Keys start at 2, so callers iterate from 2 up to the returned value, and the row
			// count is the result minus 2.
			int index = 2;
			double transit = 0.0;
			double riseHours = 0.0;
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			Astronomy astronomy = new Astronomy();
			try
			{
				DateTime startDate = new DateTime(piday.Year, piday.Month, piday.Day);
				// dayCount covers piday through endDate inclusive. Starting on the 1st with
				// AddMonths 1 in a 31-day month gives endDate on the 31st, days 30 and dayCount
				// 31. AddMonths of 0 or less gives no iterations and a return of 2.
				DateTime endDate = startDate.AddMonths(AddMonths).AddDays(-1);
				TimeSpan timeSpan = endDate.Subtract(startDate);
				int days = timeSpan.Days;
				int dayCount = days + 1;
				// These global settings stay changed after return. CallMoonRasiEntryForPrint
				// reaches the same Lmt1 of 10964 as 12964 - 2000.
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964.0;
				// Each day's sunrise search starts from 12:00 of piday.
				TmType noon = default(TmType);
				noon.Hour = 12;
				noon.Minute = 0;
				noon.Second = 0;
				for (int i = 0; i < dayCount; i++)
				{
					double julianDays = astronomy.Days(piday, noon);
					this.sunRiseDays = astronomy.SunRise(julianDays);
					double sunRise = this.sunRiseDays;
					// dZone / 360 turns degrees into a fraction of a day, so 90 gives 0.25. The
					// short cast truncates the result to 0..6.
					this.weekDay = (short)Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
					if (this.weekDay == 6 || this.weekDay == 2)
					{
						// nextSunRiseDays bounds the day's window and is computed only on the days
						// that are tested.
						this.nextSunRiseDays = astronomy.SunRise(this.sunRiseDays + 1.5);
						this.SunDeg = astronomy.CalcDegreePanchang(1, this.sunRiseDays);
						this.MonDeg = astronomy.CalcDegreePanchang(2, this.sunRiseDays);
						double yogaEnd = 0.0;
						double yogaStart = 0.0;
						// The elongation in 12-degree steps gives 0..29. paksha is 0 for the first
						// fifteen and 1 for the rest, and tithi then runs 0..14 within it. For
						// example, 250 degrees gives 20, so paksha 1 and tithi 5.
						short tithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
						short paksha = (short)(tithi / 15);
						tithi = (short)(tithi % 15);
						// Here the tithi already holds at sunrise, so the window opens at sunrise
						// and closes where the elongation reaches the end of that tithi, (tithi +
						// 1 + paksha * 15) * 12. Tithi 8 in paksha 0 gives 108 degrees.
						if (tithi == 3 || tithi == 8 || tithi == 13)
						{
							yogaStart = sunRise;
							transit = CalculateTransit(yogaStart, (tithi + 1 + paksha * 15) * 12, 3, 1);
							// An end after the next sunrise is cut to it, so a window never runs
							// past that sunrise.
							if (transit > this.nextSunRiseDays)
							{
								yogaEnd = this.nextSunRiseDays;
							}
							else
							{
								yogaEnd = transit;
							}
						}
						else
						{
							// SunDeg and MonDeg now hold the values at the next sunrise, and the
							// fields keep them after return.
							this.SunDeg = astronomy.CalcDegreePanchang(1, this.nextSunRiseDays);
							this.MonDeg = astronomy.CalcDegreePanchang(2, this.nextSunRiseDays);
							short nextTithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
							short nextPaksha = (short)(nextTithi / 15);
							nextTithi = (short)(nextTithi % 15);
							if (nextTithi == 3 || nextTithi == 8 || nextTithi == 13)
							{
								// Here the tithi holds at the next sunrise, so it began during
								// this day, at elongation (nextTithi + nextPaksha * 15) * 12.
								// NextTithi 3 in paksha 0 gives 36 degrees. yogaStart is still 0
								// at this point, so any positive transit becomes the start.
								transit = CalculateTransit(sunRise, (nextTithi + nextPaksha * 15) * 12, 3, 1);
								if (yogaStart < transit)
								{
									yogaStart = transit;
								}
								yogaEnd = this.nextSunRiseDays;
							}
							else
							{
								// A step of 2 between the two sunrises means one tithi began and
								// ended in between without holding at either sunrise. Examples are
								// tithi 2 then 4, or across the wrap 14 then 1, since (1 - 14 +
								// 15) % 15 = 2.
								if ((nextTithi - tithi + 15) % 15 == 2)
								{
									// The skipped tithi is the one after tithi, so the window runs
									// from the end of tithi to the start of nextTithi. Tithi 2 and
									// nextTithi 4 in paksha 0 give 36 to 48 degrees. Otherwise
									// both values stay 0 and no row is written.
									if (tithi == 2 || tithi == 7 || tithi == 12)
									{
										yogaStart = CalculateTransit(sunRise, (tithi + 1 + paksha * 15) * 12, 3, 1);
										yogaEnd = CalculateTransit(yogaStart, (nextTithi + nextPaksha * 15) * 12, 3, 1);
									}
								}
								else
								{
									yogaEnd = 0.0;
									yogaStart = 0.0;
								}
							}
						}
						// Times are stored in hours: the offset from sunrise in days times 24,
						// plus CalcTime's value for sunrise. With 6.25 for sunrise and a start 0.1
						// day later, the result is 2.4 + 6.25 = 8.65. Times after midnight come
						// out above 24.
						riseHours = CalcTime(ref sunRise);
						// Only positive values are written. A day with both a start and an end
						// uses two consecutive keys.
						if (yogaStart > 0.0)
						{
							pDayArr.Add(index, piday);
							yogaStart = (yogaStart - sunRise) * 24.0 + riseHours;
							pYStart.Add(index, yogaStart);
							pYStartDay.Add(index, this.weekDay);
							index++;
						}
						if (yogaEnd > 0.0)
						{
							pDayArr.Add(index, piday);
							yogaEnd = (yogaEnd - sunRise) * 24.0 + riseHours;
							pYEnding.Add(index, yogaEnd);
							pYEndingDay.Add(index, this.weekDay);
							index++;
						}
					}
					piday = astronomy.DatePlus(piday, 1);
					this.sunRiseDays = this.nextSunRiseDays;
					this.weekDay = (short)((this.weekDay + 1) % 7);
				}
			}
			catch (Exception)
			{
			}
			// This is also reached after an exception is swallowed, so the tables then hold only
			// the days handled before it.
			return index;
		}
		/// <summary>
		/// This is the same scan as CallRajPradYogaReport, with the same rows, keys and return
		/// value, but every day is tested against a tithi set chosen by weekDay.
		/// </summary>
		public int CallMrityuYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			int index = 2;
			double transit = 0.0;
			double riseHours = 0.0;
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			Astronomy astronomy = new Astronomy();
			try
			{
				DateTime startDate = new DateTime(piday.Year, piday.Month, piday.Day);
				DateTime endDate = startDate.AddMonths(AddMonths).AddDays(-1);
				TimeSpan timeSpan = endDate.Subtract(startDate);
				int days = timeSpan.Days;
				int dayCount = days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964.0;
				TmType noon = default(TmType);
				noon.Hour = 12;
				noon.Minute = 0;
				noon.Second = 0;
				for (int i = 0; i < dayCount; i++)
				{
					double julianDays = astronomy.Days(piday, noon);
					this.sunRiseDays = astronomy.SunRise(julianDays);
					double sunRise = this.sunRiseDays;
					this.weekDay = (short)Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
					this.nextSunRiseDays = astronomy.SunRise(this.sunRiseDays + 1.5);
					this.SunDeg = astronomy.CalcDegreePanchang(1, this.sunRiseDays);
					this.MonDeg = astronomy.CalcDegreePanchang(2, this.sunRiseDays);
					double yogaEnd = 0.0;
					double yogaStart = 0.0;
					short tithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
					short paksha = (short)(tithi / 15);
					tithi = (short)(tithi % 15);
					// Each weekDay allows three tithis five apart: 0,5,10 for weekDay 0 and 2;
					// 1,6,11 for 1 and 5; 2,7,12 for 3; 3,8,13 for 4; and 4,9,14 for 6.
					if ((this.weekDay == 0 && (tithi == 0 || tithi == 5 || tithi == 10)) || (this.weekDay == 1 && (tithi == 1 || tithi == 6 || tithi == 11)) || (this.weekDay == 2 && (tithi == 0 || tithi == 5 || tithi == 10)) || (this.weekDay == 3 && (tithi == 2 || tithi == 7 || tithi == 12)) || (this.weekDay == 4 && (tithi == 3 || tithi == 8 || tithi == 13)) || (this.weekDay == 5 && (tithi == 1 || tithi == 6 || tithi == 11)) || (this.weekDay == 6 && (tithi == 4 || tithi == 9 || tithi == 14)))
					{
						yogaStart = sunRise;
						transit = CalculateTransit(yogaStart, (tithi + 1 + paksha * 15) * 12, 3, 1);
						if (transit > this.nextSunRiseDays)
						{
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							yogaEnd = transit;
						}
					}
					else
					{
						this.SunDeg = astronomy.CalcDegreePanchang(1, this.nextSunRiseDays);
						this.MonDeg = astronomy.CalcDegreePanchang(2, this.nextSunRiseDays);
						short nextTithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
						short nextPaksha = (short)(nextTithi / 15);
						nextTithi = (short)(nextTithi % 15);
						// The next sunrise's tithi is still tested against this day's weekDay.
						if ((this.weekDay == 0 && (nextTithi == 0 || nextTithi == 5 || nextTithi == 10)) || (this.weekDay == 1 && (nextTithi == 1 || nextTithi == 6 || nextTithi == 11)) || (this.weekDay == 2 && (nextTithi == 0 || nextTithi == 5 || nextTithi == 10)) || (this.weekDay == 3 && (nextTithi == 2 || nextTithi == 7 || nextTithi == 12)) || (this.weekDay == 4 && (nextTithi == 3 || nextTithi == 8 || nextTithi == 13)) || (this.weekDay == 5 && (nextTithi == 1 || nextTithi == 6 || nextTithi == 11)) || (this.weekDay == 6 && (nextTithi == 4 || nextTithi == 9 || nextTithi == 14)))
						{
							transit = CalculateTransit(sunRise, (nextTithi + nextPaksha * 15) * 12, 3, 1);
							if (yogaStart < transit)
							{
								yogaStart = transit;
							}
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							if ((nextTithi - tithi + 15) % 15 == 2)
							{
								// Each tithi here is one below a tithi in the set above, with 14
								// standing before 0, so the skipped tithi is the one in the set.
								if ((this.weekDay == 0 && (tithi == 14 || tithi == 4 || tithi == 9)) || (this.weekDay == 1 && (tithi == 0 || tithi == 5 || tithi == 10)) || (this.weekDay == 2 && (tithi == 14 || tithi == 4 || tithi == 9)) || (this.weekDay == 3 && (tithi == 1 || tithi == 6 || tithi == 11)) || (this.weekDay == 4 && (tithi == 2 || tithi == 7 || tithi == 12)) || (this.weekDay == 5 && (tithi == 0 || tithi == 5 || tithi == 10)) || (this.weekDay == 6 && (tithi == 3 || tithi == 8 || tithi == 13)))
								{
									yogaStart = CalculateTransit(sunRise, (tithi + 1 + paksha * 15) * 12, 3, 1);
									yogaEnd = CalculateTransit(yogaStart, (nextTithi + nextPaksha * 15) * 12, 3, 1);
								}
							}
							else
							{
								yogaEnd = 0.0;
								yogaStart = 0.0;
							}
						}
					}
					riseHours = CalcTime(ref sunRise);
					if (yogaStart > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaStart = (yogaStart - sunRise) * 24.0 + riseHours;
						pYStart.Add(index, yogaStart);
						pYStartDay.Add(index, this.weekDay);
						index++;
					}
					if (yogaEnd > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaEnd = (yogaEnd - sunRise) * 24.0 + riseHours;
						pYEnding.Add(index, yogaEnd);
						pYEndingDay.Add(index, this.weekDay);
						index++;
					}
					piday = astronomy.DatePlus(piday, 1);
					this.sunRiseDays = this.nextSunRiseDays;
					this.weekDay = (short)((this.weekDay + 1) % 7);
				}
			}
			catch (Exception)
			{
			}
			return index;
		}
		/// <summary>
		/// This is the same scan as CallMrityuYogaReport, with one tithi per weekDay.
		/// </summary>
		public int CallDagdhaYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			int index = 2;
			double transit = 0.0;
			double riseHours = 0.0;
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			Astronomy astronomy = new Astronomy();
			try
			{
				DateTime startDate = new DateTime(piday.Year, piday.Month, piday.Day);
				DateTime endDate = startDate.AddMonths(AddMonths).AddDays(-1);
				TimeSpan timeSpan = endDate.Subtract(startDate);
				int days = timeSpan.Days;
				int dayCount = days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964.0;
				TmType noon = default(TmType);
				noon.Hour = 12;
				noon.Minute = 0;
				noon.Second = 0;
				for (int i = 0; i < dayCount; i++)
				{
					double julianDays = astronomy.Days(piday, noon);
					this.sunRiseDays = astronomy.SunRise(julianDays);
					double sunRise = this.sunRiseDays;
					this.weekDay = (short)Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
					this.nextSunRiseDays = astronomy.SunRise(this.sunRiseDays + 1.5);
					this.SunDeg = astronomy.CalcDegreePanchang(1, this.sunRiseDays);
					this.MonDeg = astronomy.CalcDegreePanchang(2, this.sunRiseDays);
					double yogaEnd = 0.0;
					double yogaStart = 0.0;
					short tithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
					short paksha = (short)(tithi / 15);
					tithi = (short)(tithi % 15);
					// weekDay 0..6 pairs with tithi 11, 10, 4, 2, 5, 7 and 8 in that order.
					if ((this.weekDay == 0 && tithi == 11) || (this.weekDay == 1 && tithi == 10) || (this.weekDay == 2 && tithi == 4) || (this.weekDay == 3 && tithi == 2) || (this.weekDay == 4 && tithi == 5) || (this.weekDay == 5 && tithi == 7) || (this.weekDay == 6 && tithi == 8))
					{
						yogaStart = sunRise;
						transit = CalculateTransit(yogaStart, (tithi + 1 + paksha * 15) * 12, 3, 1);
						if (transit > this.nextSunRiseDays)
						{
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							yogaEnd = transit;
						}
					}
					else
					{
						this.SunDeg = astronomy.CalcDegreePanchang(1, this.nextSunRiseDays);
						this.MonDeg = astronomy.CalcDegreePanchang(2, this.nextSunRiseDays);
						short nextTithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
						short nextPaksha = (short)(nextTithi / 15);
						nextTithi = (short)(nextTithi % 15);
						if ((this.weekDay == 0 && nextTithi == 11) || (this.weekDay == 1 && nextTithi == 10) || (this.weekDay == 2 && nextTithi == 4) || (this.weekDay == 3 && nextTithi == 2) || (this.weekDay == 4 && nextTithi == 5) || (this.weekDay == 5 && nextTithi == 7) || (this.weekDay == 6 && nextTithi == 8))
						{
							transit = CalculateTransit(sunRise, (nextTithi + nextPaksha * 15) * 12, 3, 1);
							if (yogaStart < transit)
							{
								yogaStart = transit;
							}
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							if ((nextTithi - tithi + 15) % 15 == 2)
							{
								// These are the tithis just before each pair's tithi, for the
								// skipped-tithi case: 10, 9, 3, 1, 4, 6 and 7.
								if ((this.weekDay == 0 && tithi == 10) || (this.weekDay == 1 && tithi == 9) || (this.weekDay == 2 && tithi == 3) || (this.weekDay == 3 && tithi == 1) || (this.weekDay == 4 && tithi == 4) || (this.weekDay == 5 && tithi == 6) || (this.weekDay == 6 && tithi == 7))
								{
									yogaStart = CalculateTransit(sunRise, (tithi + 1 + paksha * 15) * 12, 3, 1);
									yogaEnd = CalculateTransit(yogaStart, (nextTithi + nextPaksha * 15) * 12, 3, 1);
								}
							}
							else
							{
								yogaEnd = 0.0;
								yogaStart = 0.0;
							}
						}
					}
					riseHours = CalcTime(ref sunRise);
					if (yogaStart > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaStart = (yogaStart - sunRise) * 24.0 + riseHours;
						pYStart.Add(index, yogaStart);
						pYStartDay.Add(index, this.weekDay);
						index++;
					}
					if (yogaEnd > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaEnd = (yogaEnd - sunRise) * 24.0 + riseHours;
						pYEnding.Add(index, yogaEnd);
						pYEndingDay.Add(index, this.weekDay);
						index++;
					}
					piday = astronomy.DatePlus(piday, 1);
					this.sunRiseDays = this.nextSunRiseDays;
					this.weekDay = (short)((this.weekDay + 1) % 7);
				}
			}
			catch (Exception)
			{
			}
			return index;
		}
		/// <summary>
		/// This is the same scan as CallMrityuYogaReport, with one tithi per weekDay.
		/// </summary>
		public int CallVishYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			int index = 2;
			double transit = 0.0;
			double riseHours = 0.0;
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			Astronomy astronomy = new Astronomy();
			try
			{
				DateTime startDate = new DateTime(piday.Year, piday.Month, piday.Day);
				DateTime endDate = startDate.AddMonths(AddMonths).AddDays(-1);
				TimeSpan timeSpan = endDate.Subtract(startDate);
				int days = timeSpan.Days;
				int dayCount = days + 1;
				GlobalFunction.ActiveSet.OptSunRise = false;
				GlobalFunction.Lmt1 = 10964.0;
				TmType noon = default(TmType);
				noon.Hour = 12;
				noon.Minute = 0;
				noon.Second = 0;
				for (int i = 0; i < dayCount; i++)
				{
					double julianDays = astronomy.Days(piday, noon);
					this.sunRiseDays = astronomy.SunRise(julianDays);
					double sunRise = this.sunRiseDays;
					this.weekDay = (short)Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
					this.nextSunRiseDays = astronomy.SunRise(this.sunRiseDays + 1.5);
					this.SunDeg = astronomy.CalcDegreePanchang(1, this.sunRiseDays);
					this.MonDeg = astronomy.CalcDegreePanchang(2, this.sunRiseDays);
					double yogaEnd = 0.0;
					double yogaStart = 0.0;
					short tithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
					short paksha = (short)(tithi / 15);
					tithi = (short)(tithi % 15);
					// The tithi is weekDay + 4, running from 4 for weekDay 0 to 10 for weekDay 6.
					if ((this.weekDay == 0 && tithi == 4) || (this.weekDay == 1 && tithi == 5) || (this.weekDay == 2 && tithi == 6) || (this.weekDay == 3 && tithi == 7) || (this.weekDay == 4 && tithi == 8) || (this.weekDay == 5 && tithi == 9) || (this.weekDay == 6 && tithi == 10))
					{
						yogaStart = sunRise;
						transit = CalculateTransit(yogaStart, (tithi + 1 + paksha * 15) * 12, 3, 1);
						if (transit > this.nextSunRiseDays)
						{
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							yogaEnd = transit;
						}
					}
					else
					{
						this.SunDeg = astronomy.CalcDegreePanchang(1, this.nextSunRiseDays);
						this.MonDeg = astronomy.CalcDegreePanchang(2, this.nextSunRiseDays);
						short nextTithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
						short nextPaksha = (short)(nextTithi / 15);
						nextTithi = (short)(nextTithi % 15);
						if ((this.weekDay == 0 && nextTithi == 4) || (this.weekDay == 1 && nextTithi == 5) || (this.weekDay == 2 && nextTithi == 6) || (this.weekDay == 3 && nextTithi == 7) || (this.weekDay == 4 && nextTithi == 8) || (this.weekDay == 5 && nextTithi == 9) || (this.weekDay == 6 && nextTithi == 10))
						{
							transit = CalculateTransit(sunRise, (nextTithi + nextPaksha * 15) * 12, 3, 1);
							if (yogaStart < transit)
							{
								yogaStart = transit;
							}
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							if ((nextTithi - tithi + 15) % 15 == 2)
							{
								// Here it is one lower, weekDay + 3, for the skipped-tithi case.
								if ((this.weekDay == 0 && tithi == 3) || (this.weekDay == 1 && tithi == 4) || (this.weekDay == 2 && tithi == 5) || (this.weekDay == 3 && tithi == 6) || (this.weekDay == 4 && tithi == 7) || (this.weekDay == 5 && tithi == 8) || (this.weekDay == 6 && tithi == 9))
								{
									yogaStart = CalculateTransit(sunRise, (tithi + 1 + paksha * 15) * 12, 3, 1);
									yogaEnd = CalculateTransit(yogaStart, (nextTithi + nextPaksha * 15) * 12, 3, 1);
								}
							}
							else
							{
								yogaEnd = 0.0;
								yogaStart = 0.0;
							}
						}
					}
					riseHours = CalcTime(ref sunRise);
					if (yogaStart > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaStart = (yogaStart - sunRise) * 24.0 + riseHours;
						pYStart.Add(index, yogaStart);
						pYStartDay.Add(index, this.weekDay);
						index++;
					}
					if (yogaEnd > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaEnd = (yogaEnd - sunRise) * 24.0 + riseHours;
						pYEnding.Add(index, yogaEnd);
						pYEndingDay.Add(index, this.weekDay);
						index++;
					}
					piday = astronomy.DatePlus(piday, 1);
					this.sunRiseDays = this.nextSunRiseDays;
					this.weekDay = (short)((this.weekDay + 1) % 7);
				}
			}
			catch (Exception)
			{
			}
			return index;
		}
		/// <summary>
		/// This is the same scan as CallVishYogaReport.
		/// </summary>
		public int CallHutashanYogaReport(DtType piday, int AddMonths, out Hashtable pDayArr, out Hashtable pYStart, out Hashtable pYEnding, out Hashtable pYStartDay, out Hashtable pYEndingDay)
		{
			Astronomy astronomy = new Astronomy();
			pDayArr = new Hashtable();
			pYStart = new Hashtable();
			pYEnding = new Hashtable();
			pYStartDay = new Hashtable();
			pYEndingDay = new Hashtable();
			double julianDays = 0.0;
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964.0;
			TmType noon = default(TmType);
			noon.Hour = 12;
			noon.Minute = 0;
			noon.Second = 0;
			int index = 2;
			double transit = 0.0;
			double riseHours = 0.0;
			short tithi;
			short paksha;
			try
			{
				DateTime startDate = new DateTime(piday.Year, piday.Month, piday.Day);
				DateTime endDate = startDate.AddMonths(AddMonths).AddDays(-1);
				TimeSpan timeSpan = endDate.Subtract(startDate);
				int days = timeSpan.Days;
				int dayCount = days + 1;
				for (int i = 0; i < dayCount; i++)
				{
					julianDays = astronomy.Days(piday, noon);
					this.sunRiseDays = astronomy.SunRise(julianDays);
					double sunRise = this.sunRiseDays;
					this.weekDay = (short)Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
					this.nextSunRiseDays = astronomy.SunRise(this.sunRiseDays + 1.5);
					this.SunDeg = astronomy.CalcDegreePanchang(1, this.sunRiseDays);
					this.MonDeg = astronomy.CalcDegreePanchang(2, this.sunRiseDays);
					double yogaEnd = 0.0;
					double yogaStart = 0.0;
					tithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
					paksha = (short)(tithi / 15);
					tithi = (short)(tithi % 15);
					// This matches CallVishYogaReport except that weekDay 0 takes tithi 11 instead
					// of 4.
					if ((this.weekDay == 0 && tithi == 11) || (this.weekDay == 1 && tithi == 5) || (this.weekDay == 2 && tithi == 6) || (this.weekDay == 3 && tithi == 7) || (this.weekDay == 4 && tithi == 8) || (this.weekDay == 5 && tithi == 9) || (this.weekDay == 6 && tithi == 10))
					{
						yogaStart = sunRise;
						transit = CalculateTransit(yogaStart, (tithi + 1 + paksha * 15) * 12, 3, 1);
						if (transit > this.nextSunRiseDays)
						{
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							yogaEnd = transit;
						}
					}
					else
					{
						this.SunDeg = astronomy.CalcDegreePanchang(1, this.nextSunRiseDays);
						this.MonDeg = astronomy.CalcDegreePanchang(2, this.nextSunRiseDays);
						short nextTithi = (short)Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
						short nextPaksha = (short)(nextTithi / 15);
						nextTithi = (short)(nextTithi % 15);
						if ((this.weekDay == 0 && nextTithi == 11) || (this.weekDay == 1 && nextTithi == 5) || (this.weekDay == 2 && nextTithi == 6) || (this.weekDay == 3 && nextTithi == 7) || (this.weekDay == 4 && nextTithi == 8) || (this.weekDay == 5 && nextTithi == 9) || (this.weekDay == 6 && nextTithi == 10))
						{
							transit = CalculateTransit(sunRise, (nextTithi + nextPaksha * 15) * 12, 3, 1);
							if (yogaStart < transit)
							{
								yogaStart = transit;
							}
							yogaEnd = this.nextSunRiseDays;
						}
						else
						{
							if ((nextTithi - tithi + 15) % 15 == 2)
							{
								// weekDay 0 takes 10 here, and the others take weekDay + 3.
								if ((this.weekDay == 0 && tithi == 10) || (this.weekDay == 1 && tithi == 4) || (this.weekDay == 2 && tithi == 5) || (this.weekDay == 3 && tithi == 6) || (this.weekDay == 4 && tithi == 7) || (this.weekDay == 5 && tithi == 8) || (this.weekDay == 6 && tithi == 9))
								{
									yogaStart = CalculateTransit(sunRise, (tithi + 1 + paksha * 15) * 12, 3, 1);
									yogaEnd = CalculateTransit(yogaStart, (nextTithi + nextPaksha * 15) * 12, 3, 1);
								}
							}
							else
							{
								yogaEnd = 0.0;
								yogaStart = 0.0;
							}
						}
					}
					riseHours = CalcTime(ref sunRise);
					if (yogaStart > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaStart = (yogaStart - sunRise) * 24.0 + riseHours;
						pYStart.Add(index, yogaStart);
						pYStartDay.Add(index, this.weekDay);
						index++;
					}
					if (yogaEnd > 0.0)
					{
						pDayArr.Add(index, piday);
						yogaEnd = (yogaEnd - sunRise) * 24.0 + riseHours;
						pYEnding.Add(index, yogaEnd);
						pYEndingDay.Add(index, this.weekDay);
						index++;
					}
					piday = astronomy.DatePlus(piday, 1);
					this.sunRiseDays = this.nextSunRiseDays;
					this.weekDay = (short)((this.weekDay + 1) % 7);
				}
			}
			catch (Exception)
			{
			}
			return index;
		}
		/// <summary>
		/// Finds entries of planet 2 from piday at the TOB time over a 12-month year. The search
		/// runs to 16 months. It returns the entry count, and pSign and pNak are keyed from 0.
		/// </summary>
		public int CallMoonRasiEntryForPrint(DtType piday, bool RetroFlag, byte RasiNakFlag, out Hashtable MyDaysArr, out Hashtable pSign, out Hashtable RetroArr, out Hashtable pNak)
		{
			byte planet = 2;
			Astronomy astronomy = new Astronomy();
			TmType birthTime = GlobalFunction.ActiveSet.TOB;
			GlobalFunction.Lmt = 12964.0;
			GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
			double startDays = astronomy.Days(piday, birthTime);
			DateTime startDate = new DateTime(piday.Year, piday.Month, piday.Day);
			DateTime endDate = startDate.AddMonths(12);
			// yearEndDays is the day before the same date 12 months later. searchEndDays uses 16
			// months, so the search runs four months past the year.
			endDate = endDate.AddDays(-1.0);
			DtType endDay = default(DtType);
			// "/" in a custom format stands for the current culture's date separator, so the text
			// given to StrToDtType follows the culture.
			endDay.StrToDtType(endDate.ToString("dd/MM/yyyy"));
			double yearEndDays = astronomy.Days(endDay, birthTime);
			startDate = new DateTime(piday.Year, piday.Month, piday.Day);
			endDate = startDate.AddMonths(16);
			endDate = endDate.AddDays(-1.0);
			endDay = default(DtType);
			endDay.StrToDtType(endDate.ToString("dd/MM/yyyy"));
			double searchEndDays = astronomy.Days(endDay, birthTime);
			int entryCount = 12;
			MyDaysArr = new Hashtable();
			RetroArr = new Hashtable();
			pSign = new Hashtable();
			pNak = new Hashtable();
			Hashtable degrees = new Hashtable();
			// The search end is passed before the start.
			entryCount = CalcSunMoonTransits(planet, searchEndDays, startDays, ref MyDaysArr, ref degrees, RasiNakFlag);
			if (entryCount == 0)
			{
				// degrees[0] of 100 gives pSign 3 and pNak 7, since 300 / 40 = 7.5. A missing
				// degrees[0] converts to 0, making both 0.
				pSign[0] = Convert.ToByte(Math.Floor(Convert.ToDouble(degrees[0]) / 30.0));
				pNak[0] = Convert.ToByte(Math.Floor(Convert.ToDouble(degrees[0]) * 3.0 / 40.0));
			}
			// When the first entry falls after the year end, the year has no entry. The values one
			// before that entry's are reported, wrapping, so 5 degrees gives 0 and 0, reported as
			// 11 and 26. The count drops to 0.
			if (entryCount > 0 && Convert.ToDouble(MyDaysArr[0]) > yearEndDays)
			{
				pSign[0] = Convert.ToByte(Astronomy.Modulo(Math.Floor(Convert.ToDouble(degrees[0]) / 30.0) - 1.0, 12.0));
				pNak[0] = Convert.ToByte(Astronomy.Modulo(Math.Floor(Convert.ToDouble(degrees[0]) * 3.0 / 40.0) - 1.0, 27.0));
				entryCount = 0;
			}
			else
			{
				// Only the first entry is checked against the year end, so later entries up to
				// searchEndDays are kept.
				for (int i = 0; i < entryCount; i++)
				{
					pSign[i] = Convert.ToByte(Math.Floor(Convert.ToDouble(degrees[i]) / 30.0));
					pNak[i] = Convert.ToByte(Math.Floor(Convert.ToDouble(degrees[i]) * 3.0 / 40.0));
					degrees[i] = Astronomy.Modulo(Convert.ToDouble(degrees[i]), 30.0);
				}
			}
			return entryCount;
		}
	}
}
