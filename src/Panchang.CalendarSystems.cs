/*
 * Computes calendar fields for a date: a day count, month, half-month, year numbers, month length
 * and a special-month flag. GlobalFunction.OptCalanderMode selects the method: fixed Gregorian
 * boundaries, sun-longitude boundaries, or the moon-minus-sun angle with new-moon searches.
 * Results are not returned directly; each Calc method writes the instance fields workInt3 through
 * workInt10, workDouble1, SunDeg and MonDeg, and the public callers copy them into out parameters.
 * CallAfterCalanderChange may swap GlobalFunction.ActiveSet for a fixed location while calculating
 * and puts the saved copy back afterwards. FillBinaryData builds a deduplicated table from stored
 * transit records, and FillSubEvents builds and caches an event table from database lookups.
 */
using System;
using System.Data;

namespace DallaRa
{
	public partial class Panchang
	{
		/// <summary>
		/// Replaces DTBinaryFile with one row per distinct transit record whose Date lies between
		/// the sunrise at or before noon of piday and the sunrise computed from noon of pEndDate.
		/// </summary>
		public void FillBinaryData(DtType piday, DtType pEndDate)
		{
			checked
			{
				this.DTBinaryFile = new DataTable();
				DataColumnCollection dataColumnCollection = this.DTBinaryFile.Columns;
				DataColumn[] columns = new DataColumn[11];
				columns[0] = new DataColumn("SRDays", typeof(double));
				columns[1] = new DataColumn("Mah", typeof(int));
				columns[2] = new DataColumn("Tithi", typeof(int));
				columns[3] = new DataColumn("Vaar", typeof(int));
				columns[4] = new DataColumn("SunRasiNx", typeof(int));
				columns[5] = new DataColumn("MoonRasiNx", typeof(int));
				columns[6] = new DataColumn("Eclipse", typeof(int));
				columns[7] = new DataColumn("Yoga", typeof(int));
				columns[8] = new DataColumn("Karan", typeof(int));
				columns[9] = new DataColumn("SrNo", typeof(long));
				columns[10] = new DataColumn("Sansarp", typeof(int));
				dataColumnCollection.AddRange(columns);
				Astronomy astronomy = new Astronomy();
				int num = 0;
				TmType t = default(TmType);
				t.StrToTmType("12:00:00");
				DtType dt = default(DtType);
				double num2 = 0.0;
				// These globals are assigned before any Astronomy call in this method; Lmt1 is
				// always kept 2000 below Lmt.
				GlobalFunction.Lmt = 12964.0;
				GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
				dt.Day = piday.Day;
				dt.Month = piday.Month;
				dt.Year = piday.Year;
				num2 = astronomy.Days(dt, t);
				this.workDouble3 = astronomy.SunRise(num2);
				// If SunRise of the noon value lands after noon, the sunrise of the day before is
				// used instead, so the lower bound never starts after piday's noon.
				if (this.workDouble3 > num2)
				{
					this.workDouble3 = astronomy.SunRise(num2 - 1.0);
				}
				dt.Day = pEndDate.Day;
				dt.Month = pEndDate.Month;
				dt.Year = pEndDate.Year;
				num2 = astronomy.Days(dt, t);
				double num3 = astronomy.SunRise(num2);
				// Both bounds are on the same day-number scale as the Date column; ordering by Sno
				// fixes the row order, and SrNo records the position within this result.
				string text = string.Concat(new object[]
				{
					"Select * from TransitMasterRec1_2000  where Date>=",
					this.workDouble3,
					"  and Date<=",
					num3,
					" Order By Sno"
				});
				this.workTable2 = DBModule.GetDataTable(text, "LeoMaster");
				dt.Day = piday.Day;
				dt.Month = piday.Month;
				dt.Year = piday.Year;
				byte b = 0;
				bool flag = false;
				for (int num4 = 0; num4 < this.workTable2.Rows.Count; num4++)
				{
					num2 = Convert.ToDouble(this.workTable2.Rows[num4]["Date"]);
					this.workDouble3 = astronomy.SunRise(num2);
					// Convert.ToInt32 rounds to the nearest integer rather than truncating, so a
					// remainder of 3.6 gives weekday 4 and 6.7 gives 7.
					num = Convert.ToInt32(Astronomy.Modulo(this.workDouble3 + 0.25, 7.0));
					string text2 = this.workTable2.Rows[num4]["Value"].ToString();
					char[] separator = new char[]
					{
						','
					};
					// Value must hold at least seven comma-separated numbers, each from 0 to 255.
					// Fewer fields throw IndexOutOfRangeException, and larger numbers throw
					// OverflowException from Convert.ToByte; nothing in this method catches
					// either.
					string[] array = text2.Split(separator);
					this.workByte6 = Convert.ToByte(array[0]);
					this.workByte7 = Convert.ToByte(array[1]);
					this.workByte4 = Convert.ToByte(array[2]);
					// Tithi is derived from the third field by integer halving: 0 gives 1, 7 gives
					// 4 and 29 gives 15. Karan keeps the raw field.
					this.workByte1 = (byte)(this.workByte4 / 2 + 1);
					this.workByte3 = Convert.ToByte(array[3]);
					b = Convert.ToByte(array[4]);
					this.workByte5 = Convert.ToByte(array[5]);
					this.workByte8 = Convert.ToByte(array[6]);
					this.workByte2 = b;
					DataRow dataRow = this.DTBinaryFile.NewRow();
					dataRow["SrNo"] = num4;
					dataRow["SRDays"] = num2;
					dataRow["Mah"] = this.workByte2;
					dataRow["Tithi"] = this.workByte1;
					dataRow["Vaar"] = num;
					dataRow["SunRasiNx"] = this.workByte6;
					dataRow["MoonRasiNx"] = this.workByte7;
					dataRow["Eclipse"] = this.workByte5;
					dataRow["Yoga"] = this.workByte3;
					dataRow["Karan"] = this.workByte4;
					dataRow["Sansarp"] = this.workByte8;
					// A new row is dropped when an existing row matches it on SRDays, Mah, Tithi,
					// Vaar, both rasi fields, Eclipse and Sansarp. Yoga, Karan and SrNo are not
					// compared, so a record that differs only in those is discarded. The scan is
					// linear, so the total work grows with the square of the row count.
					flag = false;
					for (int num7 = 0; num7 < this.DTBinaryFile.Rows.Count; num7++)
					{
						if (Convert.ToDouble(this.DTBinaryFile.Rows[num7]["SRDays"]) == Convert.ToDouble(dataRow["SRDays"]) && Convert.ToByte(this.DTBinaryFile.Rows[num7]["Mah"]) == Convert.ToByte(dataRow["Mah"]) && Convert.ToByte(this.DTBinaryFile.Rows[num7]["Tithi"]) == Convert.ToByte(dataRow["Tithi"]) && Convert.ToInt32(this.DTBinaryFile.Rows[num7]["Vaar"]) == Convert.ToInt32(dataRow["Vaar"]) && Convert.ToInt32(this.DTBinaryFile.Rows[num7]["SunRasiNx"]) == Convert.ToInt32(dataRow["SunRasiNx"]) && Convert.ToInt32(this.DTBinaryFile.Rows[num7]["MoonRasiNx"]) == Convert.ToInt32(dataRow["MoonRasiNx"]) && Convert.ToInt32(this.DTBinaryFile.Rows[num7]["Eclipse"]) == Convert.ToInt32(dataRow["Eclipse"]) && Convert.ToInt32(this.DTBinaryFile.Rows[num7]["Sansarp"]) == Convert.ToInt32(dataRow["Sansarp"]))
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						this.DTBinaryFile.Rows.Add(dataRow);
					}
				}
			}
		}

		/// <summary>
		/// Copies the current settings first. Modes 1 to 5 then install a fixed-location setting
		/// set, and every mode dispatches to a Calc method. Afterwards the saved settings are
		/// restored and the out values are read from the work fields.
		/// </summary>
		public void CallAfterCalanderChange(DtType piday, out int pCalendarPaksh, out int pCalendarTithi, out int pCalendarSamvat, out int pCalendarSaka, out int pCalendarMah, out int pCalendarAdhik)
		{
			checked
			{
				TmType t = default(TmType);
				t.Hour = 12;
				t.Minute = 0;
				t.Second = 0;
				// The four Copy calls fill a separate SetClass from ActiveSet; it is reassigned to
				// ActiveSet at the end, so the caller's settings are back in place after a normal
				// return.
				SetClass setClass = new SetClass();
				setClass.CopyAstroOptions(ref GlobalFunction.ActiveSet);
				setClass.CopyCalculations(ref GlobalFunction.ActiveSet);
				setClass.CopyInputVars(ref GlobalFunction.ActiveSet);
				setClass.CopyHoraryData(ref GlobalFunction.ActiveSet);
				// Modes 1 to 5 each build a new SetClass that differs only in longitude, latitude,
				// zone and city. SetAstroData runs after ActiveSet points at it, so later
				// Astronomy calls use it. Mode 0, mode 6 and higher modes keep the caller's
				// settings.
				if (GlobalFunction.OptCalanderMode == 1)
				{
					SetClass calendarSet = new SetClass();
					GlobalFunction.ActiveSet = null;
					calendarSet.DOB.StrToDtType("01/01/2000");
					calendarSet.TOB.StrToTmType("05:30");
					calendarSet.Longitude.StrToLatLongType("74:56E");
					calendarSet.Latitude.StrToLatLongType("31:35N");
					calendarSet.Zone.StrToLatLongType("82:30E");
					calendarSet.City = "Amritsar";
					calendarSet.TCor = 0.0;
					calendarSet.TCorString = "S";
					GlobalFunction.ActiveSet = calendarSet;
					GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
					Astronomy astronomy = new Astronomy();
					astronomy.SetAstroData();
				}
				else
				{
					if (GlobalFunction.OptCalanderMode == 2)
					{
						SetClass calendarSet = new SetClass();
						GlobalFunction.ActiveSet = null;
						calendarSet.DOB.StrToDtType("01/01/2000");
						calendarSet.TOB.StrToTmType("05:30");
						calendarSet.Longitude.StrToLatLongType("88:20E");
						calendarSet.Latitude.StrToLatLongType("22:30N");
						calendarSet.Zone.StrToLatLongType("82:30E");
						calendarSet.City = "Calcutta";
						calendarSet.TCor = 0.0;
						calendarSet.TCorString = "S";
						GlobalFunction.ActiveSet = calendarSet;
						GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
						Astronomy astronomy2 = new Astronomy();
						astronomy2.SetAstroData();
					}
					else
					{
						if (GlobalFunction.OptCalanderMode == 3)
						{
							SetClass calendarSet = new SetClass();
							GlobalFunction.ActiveSet = null;
							calendarSet.DOB.StrToDtType("01/01/2000");
							calendarSet.TOB.StrToTmType("05:30");
							calendarSet.Longitude.StrToLatLongType("80:18E");
							calendarSet.Latitude.StrToLatLongType("13:05N");
							calendarSet.Zone.StrToLatLongType("82:30E");
							calendarSet.City = "Chennai";
							calendarSet.TCor = 0.0;
							calendarSet.TCorString = "S";
							GlobalFunction.ActiveSet = calendarSet;
							GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
							Astronomy astronomy3 = new Astronomy();
							astronomy3.SetAstroData();
						}
						else
						{
							if (GlobalFunction.OptCalanderMode == 4)
							{
								SetClass calendarSet = new SetClass();
								GlobalFunction.ActiveSet = null;
								calendarSet.DOB.StrToDtType("01/01/2000");
								calendarSet.TOB.StrToTmType("05:30");
								calendarSet.Longitude.StrToLatLongType("76:95E");
								calendarSet.Latitude.StrToLatLongType("08:48N");
								calendarSet.Zone.StrToLatLongType("82:30E");
								calendarSet.City = "Thiruvananthapuram";
								calendarSet.TCor = 0.0;
								calendarSet.TCorString = "S";
								GlobalFunction.ActiveSet = calendarSet;
								GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
								Astronomy astronomy4 = new Astronomy();
								astronomy4.SetAstroData();
							}
							else
							{
								if (GlobalFunction.OptCalanderMode == 5)
								{
									SetClass calendarSet = new SetClass();
									GlobalFunction.ActiveSet = null;
									calendarSet.DOB.StrToDtType("01/01/2000");
									calendarSet.TOB.StrToTmType("05:30");
									calendarSet.Longitude.StrToLatLongType("85:04E");
									calendarSet.Latitude.StrToLatLongType("27:05N");
									calendarSet.Zone.StrToLatLongType("86:15E");
									calendarSet.City = "Kathmandu";
									calendarSet.TCor = 0.0;
									calendarSet.TCorString = "S";
									GlobalFunction.ActiveSet = calendarSet;
									GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
									Astronomy astronomy5 = new Astronomy();
									astronomy5.SetAstroData();
								}
							}
						}
					}
				}
				// Mode 0 uses fixed Gregorian boundaries, and modes up to 5 use the sun-longitude
				// method. A negative mode also reaches CalcSolarCalendar and takes its default
				// sunrise branch there. Mode 6 goes to CalcPurnimantaCalendar, and any higher mode
				// goes to CalcAmantaCalendar.
				if (GlobalFunction.OptCalanderMode == 0)
				{
					this.CalcNationalCalendar(piday);
				}
				else
				{
					if (GlobalFunction.OptCalanderMode <= 5)
					{
						this.CalcSolarCalendar(piday, t);
					}
					else
					{
						if (GlobalFunction.OptCalanderMode == 6)
						{
							this.CalcPurnimantaCalendar(piday, t);
						}
						else
						{
							this.CalcAmantaCalendar(piday, t);
						}
					}
				}
				GlobalFunction.ActiveSet = null;
				GlobalFunction.ActiveSet = setClass;
				// CalcNationalCalendar and CalcSolarCalendar never write workInt9 or workInt8, so
				// in modes 0 to 5 the paksh and adhik outputs carry whatever a previous call left
				// there.
				pCalendarPaksh = this.workInt9;
				pCalendarTithi = this.workInt4;
				pCalendarSamvat = this.workInt6;
				pCalendarSaka = this.workInt5;
				pCalendarMah = this.workInt3;
				pCalendarAdhik = this.workInt8;
			}
		}

		/// <summary>
		/// Uses the same mode dispatch as CallAfterCalanderChange but never swaps ActiveSet, so
		/// modes 1 to 5 compute with the current location settings. Only the year field is
		/// returned.
		/// </summary>
		public void CallForSamvat(DtType piday, out int pCalendarSamvat)
		{
			TmType t = default(TmType);
			t.Hour = 12;
			t.Minute = 0;
			t.Second = 0;
			if (GlobalFunction.OptCalanderMode == 0)
			{
				this.CalcNationalCalendar(piday);
			}
			else
			{
				if (GlobalFunction.OptCalanderMode <= 5)
				{
					this.CalcSolarCalendar(piday, t);
				}
				else
				{
					if (GlobalFunction.OptCalanderMode == 6)
					{
						this.CalcPurnimantaCalendar(piday, t);
					}
					else
					{
						this.CalcAmantaCalendar(piday, t);
					}
				}
			}
			pCalendarSamvat = this.workInt6;
		}

		private void CalcNationalCalendar(DtType d)
		{
			checked
			{
				try
				{
					// Entry i is the day of Gregorian month March+i on which a new month begins;
					// index 0, which is March, drops from 22 to 21 in a leap year.
					int[] array = new int[]
					{
						22,
						21,
						22,
						22,
						23,
						23,
						23,
						23,
						22,
						22,
						21,
						20
					};
					if (GlobalFunction.LeapYear(Math.Abs(d.Year)))
					{
						array[0]--;
					}
					// Maps Gregorian months onto table indexes: March gives 0, December gives 9
					// and February gives 11.
					this.workInt3 = (d.Month + 9) % 12;
					// Worked case for a non-leap year: 25 March has index 0, and 25 is at least
					// 22, so the day becomes 4 and the month 1. Otherwise the day is counted from
					// the previous month's boundary using MonthDays at the previous Gregorian
					// month number (April uses 3, January uses 12). For 10 April, if MonthDays[3]
					// is 31, the day is 10+31-22+1 = 20 and the month is 1.
					if (d.Day >= array[this.workInt3])
					{
						this.workInt4 = d.Day - array[this.workInt3] + 1;
						this.workInt3++;
					}
					else
					{
						GlobalFunction.CalcMonthDays(Math.Abs(d.Year));
						this.workInt4 = d.Day + GlobalFunction.MonthDays[(d.Month + 10) % 12 + 1] - array[(d.Month + 8) % 12] + 1;
						this.workInt3 = (this.workInt3 + 11) % 12 + 1;
					}
					// For 10 February 2024, the month index 11 is before its boundary of 20, so
					// the month becomes 11. Because 11 is greater than 6 and February is before
					// June, the year becomes 2080 rather than 2081, and workInt5 becomes 1945.
					this.workInt6 = d.Year + 57;
					if (this.workInt3 > 6 && d.Month < 6)
					{
						this.workInt6--;
					}
					this.workInt5 = this.workInt6 - 135;
					// workInt7 is the month length: 31 for months 1 to 6 and 30 for later months,
					// except that month 1 is 30 in a non-leap year.
					this.workInt7 = 30;
					if (this.workInt3 < 7)
					{
						this.workInt7 = 31;
					}
					if (!GlobalFunction.LeapYear(Math.Abs(d.Year)) && this.workInt3 == 1)
					{
						this.workInt7 = 30;
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Takes the sun longitude (CalcDegree with 1) at a mode-specific reference moment and
		/// searches back to the last 30-degree boundary crossing. It snaps that crossing to the
		/// mode's day boundary, and the day count since then gives workInt4. A second search
		/// forward to the next boundary gives the month length in workInt7.
		/// </summary>
		private void CalcSolarCalendar(DtType d, TmType e)
		{
			checked
			{
				try
				{
					Astronomy astronomy = new Astronomy();
					// OptSunRise is set false on whatever ActiveSet is current and is not restored
					// by this method.
					GlobalFunction.ActiveSet.OptSunRise = false;
					double num = astronomy.Days(d, e);
					// Reference moment by mode: 2 uses the local day start, 3 sunset, 4 sunrise
					// plus 0.3 day, 5 the next local day start, and every other mode the next
					// day's sunrise.
					if (GlobalFunction.OptCalanderMode == 2)
					{
						num = this.LocalDayStart(num);
					}
					else
					{
						if (GlobalFunction.OptCalanderMode == 3)
						{
							num = astronomy.SunSet(num);
						}
						else
						{
							if (GlobalFunction.OptCalanderMode == 4)
							{
								num = astronomy.SunRise(num) + 0.3;
							}
							else
							{
								if (GlobalFunction.OptCalanderMode == 5)
								{
									num = this.LocalDayStart(num) + 1.0;
								}
								else
								{
									num = astronomy.SunRise(num + 1.0);
								}
							}
						}
					}
					double num4 = num;
					this.SunDeg = astronomy.CalcDegree(1, num4);
					this.workDouble1 = Math.Floor(this.SunDeg / 30.0);
					double num5 = this.SunDeg - this.workDouble1 * 30.0;
					int num6 = 1;
					// Each step moves back by the degrees past the boundary at 365.25/360 days per
					// degree. The remainder is wrapped into ±180, and setting the counter to 99
					// stops the loop once it is under 0.0001 degrees; otherwise it stops after 10
					// steps. Sun at 45.6 degrees gives boundary 30, so the first step goes back
					// about 15.8 days.
					while (num6 <= 10)
					{
						num4 -= num5 * 365.25 / 360.0;
						this.SunDeg = astronomy.CalcDegree(1, num4);
						num5 = this.SunDeg - this.workDouble1 * 30.0;
						if (num5 > 180.0)
						{
							num5 -= 360.0;
						}
						else
						{
							if (num5 < -180.0)
							{
								num5 += 360.0;
							}
						}
						if (Math.Abs(num5) < 0.0001)
						{
							num6 = 99;
						}
						num6++;
					}
					// num7 adds one extra day only in mode 3, where days start at sunset.
					int num7 = 0;
					double num3;
					// Snaps the crossing to the day it falls in. In mode 3, a crossing after that
					// day's sunset moves to the next sunset. In mode 4, a crossing less than 0.3
					// day after sunrise counts from the previous sunrise, and either way 0.3 is
					// added. The default branch uses the sunrise at or before the crossing.
					if (GlobalFunction.OptCalanderMode == 2)
					{
						num4 = this.LocalDayStart(num4);
					}
					else
					{
						if (GlobalFunction.OptCalanderMode == 3)
						{
							num3 = astronomy.SunSet(num4);
							if (num4 > num3)
							{
								num4 = num3 + 1.0;
							}
							else
							{
								num4 = num3;
							}
							num7 = 1;
						}
						else
						{
							if (GlobalFunction.OptCalanderMode == 4)
							{
								num3 = astronomy.SunRise(num4);
								if ((num4 - num3) * 60.0 < 18.0)
								{
									num3 = astronomy.SunRise(num3 - 0.5);
								}
								num4 = num3 + 0.3;
							}
							else
							{
								if (GlobalFunction.OptCalanderMode == 5)
								{
									num4 = this.LocalDayStart(num4);
								}
								else
								{
									num3 = astronomy.SunRise(num4);
									if (num3 > num4)
									{
										num4 = num3 - 1.0;
									}
									else
									{
										num4 = num3;
									}
								}
							}
						}
					}
					num5 = num - num4;
					num5 = num5 + 0.5 + (double)num7;
					// The day number is the rounded gap plus num7, and a result of 0 is raised to
					// 1. For example, a gap of 14.2 days in the default mode gives floor(14.7) =
					// 14.
					this.workInt4 = Convert.ToInt32(Math.Floor(num5));
					if (workInt4 == 0)
					{
						workInt4 = 1;
					}
					workInt6 = d.Year + 57;
					// With sign index 11, modes 3 and 4 give month 12. Other modes give
					// (11+1)%12+1 = 1 and take one off the year.
					if (GlobalFunction.OptCalanderMode == 3 || GlobalFunction.OptCalanderMode == 4)
					{
						this.workInt3 = Convert.ToInt32(Astronomy.Modulo(workDouble1, 12.0) + 1.0);
					}
					else
					{
						this.workInt3 = Convert.ToInt32(Astronomy.Modulo(this.workDouble1 + 1.0, 12.0) + 1.0);
						if (workInt3 == 1)
						{
							this.workInt6--;
						}
					}
					if (d.Month < 6 && this.workInt3 > 6)
					{
						this.workInt6--;
					}
					// Mode 4 subtracts 881 from the year and one more for months 1 to 4, mode 2
					// subtracts 650, and other modes subtract 135. For example, 2081 becomes 1200
					// or 1199 in mode 4.
					if (GlobalFunction.OptCalanderMode == 4)
					{
						this.workInt5 = this.workInt6 - 881;
						if (this.workInt3 < 5)
						{
							this.workInt5--;
						}
					}
					else
					{
						if (GlobalFunction.OptCalanderMode == 2)
						{
							this.workInt5 = this.workInt6 - 650;
						}
						else
						{
							this.workInt5 = this.workInt6 - 135;
						}
					}
					num = num4;
					// SunDeg now sits near the found boundary k*30, so adding 31 and flooring
					// selects k+1. The search therefore starts about 30 degrees behind the target
					// and moves forward to the next crossing.
					this.workDouble1 = Math.Floor((this.SunDeg + 31.0) / 30.0);
					num5 = this.SunDeg - this.workDouble1 * 30.0;
					num6 = 1;
					while (num6 <= 10)
					{
						num4 -= num5 * 365.25 / 360.0;
						this.SunDeg = astronomy.CalcDegree(1, num4);
						num5 = this.SunDeg - this.workDouble1 * 30.0;
						if (num5 > 180.0)
						{
							num5 -= 360.0;
						}
						else
						{
							if (num5 < -180.0)
							{
								num5 += 360.0;
							}
						}
						if (Math.Abs(num5) < 0.0001)
						{
							num6 = 99;
						}
						num6++;
					}
					num7 = 0;
					if (GlobalFunction.OptCalanderMode == 2)
					{
						num4 = this.LocalDayStart(num4);
					}
					else
					{
						if (GlobalFunction.OptCalanderMode == 3)
						{
							num3 = astronomy.SunSet(num4);
							if (num4 > num3)
							{
								num4 = num3 + 1.0;
							}
							else
							{
								num4 = num3;
							}
							num7 = 1;
						}
						else
						{
							if (GlobalFunction.OptCalanderMode == 4)
							{
								num3 = astronomy.SunRise(num4);
								if ((num4 - num3) * 60.0 < 18.0)
								{
									num3 = astronomy.SunRise(num3 - 0.5);
								}
								num4 = num3 + 0.3;
							}
							else
							{
								if (GlobalFunction.OptCalanderMode == 5)
								{
									num4 = this.LocalDayStart(num4);
								}
								else
								{
									num3 = astronomy.SunRise(num4);
									if (num3 > num4)
									{
										num4 = num3 - 1.0;
									}
									else
									{
										num4 = num3;
									}
								}
							}
						}
					}
					// Month length is the gap between the two snapped boundaries, rounded by
					// adding 0.5 and truncating.
					this.workInt7 = (int)(num4 - num + 0.5);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Runs the CalcAmantaCalendar method and then adjusts its result: months below 8 raise
		/// both year numbers by one, and in the second half (workInt9 of 2) the month advances,
		/// with 12 wrapping to 1.
		/// </summary>
		private void CalcPurnimantaCalendar(DtType d, TmType e)
		{
			checked
			{
				try
				{
					this.CalcAmantaCalendar(d, e);
					if (this.workInt3 < 8)
					{
						this.workInt6++;
						this.workInt5++;
					}
					if (this.workInt9 == 2)
					{
						this.workInt3 = this.workInt3 % 12 + 1;
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Takes the moon-minus-sun angle at sunrise (CalcDegree 2 minus CalcDegree 1, kept in 0 to
		/// 360) and divides it by 12 to get a day index from 0 to 29. It then finds the nearest new
		/// moon, reads the sun's 30-degree sign there and splits the index into half-month and day.
		/// </summary>
		private void CalcAmantaCalendar(DtType d, TmType e)
		{
			checked
			{
				try
				{
					Astronomy astronomy = new Astronomy();
					DtType date = d;
					this.workInt10 = 0;
					double num = astronomy.Days(d, e);
					double num2 = astronomy.SunRise(num);
					double num3 = Astronomy.Modulo(astronomy.CalcDegree(2, num2) - astronomy.CalcDegree(1, num2), 360.0);
					double num4 = num2;
					double num5;
					double num6;
					int b;
					this.workDouble1 = num3 / 12.0;
					this.workInt4 = Convert.ToInt32(Math.Floor(this.workDouble1));
					// Angle 145.2 gives 12.1, whose fraction 0.1 is under 0.2, so the next sunrise
					// is checked and workInt10 becomes 1 if it has the same index. Above 0.8, the
					// previous sunrise is compared (2), otherwise the next one is compared for an
					// index two ahead modulo 30 (3).
					if (this.workDouble1 - (double)this.workInt4 < 0.2)
					{
						num5 = astronomy.SunRise(num + 1.0);
						num6 = Astronomy.Modulo(astronomy.CalcDegree(2, num5) - astronomy.CalcDegree(1, num5), 360.0) / 12.0;
						b = Convert.ToInt32(Math.Floor(num6));
						if (this.workInt4 == b)
						{
							this.workInt10 = 1;
						}
					}
					else
					{
						if (this.workDouble1 - (double)this.workInt4 > 0.8)
						{
							num5 = astronomy.SunRise(num - 1.0);
							num6 = Astronomy.Modulo(astronomy.CalcDegree(2, num5) - astronomy.CalcDegree(1, num5), 360.0) / 12.0;
							b = Convert.ToInt32(Math.Floor(num6));
							if (this.workInt4 == b)
							{
								this.workInt10 = 2;
							}
							else
							{
								num5 = astronomy.SunRise(num + 1.0);
								num6 = Astronomy.Modulo(astronomy.CalcDegree(2, num5) - astronomy.CalcDegree(1, num5), 360.0) / 12.0;
								b = Convert.ToInt32(Math.Floor(num6));
								if (this.workInt4 == Astronomy.Modulo(b - 2, 30.0))
								{
									this.workInt10 = 3;
									num4 += 0.5;
									num6 = Astronomy.Modulo(astronomy.CalcDegree(2, num4) - astronomy.CalcDegree(1, num4), 360.0);
								}
							}
						}
					}
					// workDouble1 returns to degrees. In mode 6, angles of 180 or more become
					// negative, and a negative value makes FindNewMoon move forward to the
					// following conjunction rather than back to the preceding one.
					this.workDouble1 *= 12.0;
					if (GlobalFunction.OptCalanderMode == 6 && this.workDouble1 >= 180.0)
					{
						this.workDouble1 -= 360.0;
					}
					// On return, num2 is the conjunction moment and workDouble1 is the sun
					// longitude there.
					this.FindNewMoon(ref num2, ref this.workDouble1);
					date.NumToDateType(num2);
					// num7 is the sun's position within its 30-degree sign at the conjunction, and
					// workDouble1 becomes the sign index.
					double num7 = Astronomy.Modulo(this.workDouble1, 30.0);
					this.workDouble1 = Math.Floor(this.workDouble1 / 30.0);
					this.workInt8 = 0;
					// An initial value of -360 steps forward one lunation, and 360 steps back one.
					// workInt8 can become 1, 3 or 4 in this branch and 2, 3 or 5 in the next,
					// depending on whether the neighbouring conjunction falls within 3 degrees of
					// the same sign edge.
					if (num7 < 3.0)
					{
						num6 = -360.0;
						num5 = num2;
						this.FindNewMoon(ref num2, ref num6);
						if (Astronomy.Modulo(num6, 30.0) > 27.0)
						{
							this.workInt8 = 1;
						}
						if (GlobalFunction.OptCalanderMode == 6)
						{
							num2 = num5;
							num6 = 360.0;
							this.FindNewMoon(ref num2, ref num6);
							if (Astronomy.Modulo(num6, 30.0) > 27.0)
							{
								this.workInt8 += 3;
							}
						}
					}
					else
					{
						if (num7 > 27.0)
						{
							num6 = 360.0;
							num5 = num2;
							this.FindNewMoon(ref num2, ref num6);
							if (Astronomy.Modulo(num6, 30.0) < 3.0)
							{
								this.workInt8 = 2;
							}
							if (GlobalFunction.OptCalanderMode == 7)
							{
								num2 = num5;
								num6 = -360.0;
								this.FindNewMoon(ref num2, ref num6);
								if (Astronomy.Modulo(num6, 30.0) < 3.0)
								{
									this.workInt8 += 3;
								}
							}
						}
					}
					// Index 17 gives workInt9 1 and day 3, and after the later increment workInt9
					// is 2.
					this.workInt9 = Convert.ToInt32(Math.Floor((double)this.workInt4 / 15.0));
					this.workInt4 = this.workInt4 - this.workInt9 * 15 + 1;
					// Mode 6 in the second half uses the sign index itself and the other cases use
					// the sign index plus one, both modulo 12. For example, sign 11 in mode 7
					// gives 0, which becomes month 1 after the increment.
					if (GlobalFunction.OptCalanderMode == 6 && this.workInt9 == 1)
					{
						this.workInt3 = (int)this.workDouble1 % 12;
					}
					else
					{
						this.workInt3 = ((int)this.workDouble1 + 1) % 12;
					}
					// For October 2024 with month index 7, the year becomes 2081 and workInt5
					// becomes 1946.
					this.workInt6 = d.Year + 56;
					if (this.workInt3 > 6 && d.Month > 6)
					{
						this.workInt6++;
					}
					this.workInt3++;
					this.workInt9++;
					this.workInt5 = this.workInt6 - 135;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Shifts d by dZone/360 and by -TCor/24, so dZone is used as degrees and TCor as hours. It
		/// then floors the shifted value and removes the shift, giving the start of the local day
		/// on the same scale as d.
		/// </summary>
		private double LocalDayStart(double d)
		{
			double num = d;
			return Math.Floor(num + GlobalFunction.ActiveSet.dZone / 360.0 - GlobalFunction.ActiveSet.TCor / 24.0) - GlobalFunction.ActiveSet.dZone / 360.0 + GlobalFunction.ActiveSet.TCor / 24.0;
		}

		/// <summary>
		/// Iterates d toward the moment the moon-minus-sun angle reaches zero. The caller's e is
		/// the angle to remove, and each step moves d back by e at 29.53 days per 360 degrees, then
		/// rewraps the angle into ±180. The loop stops below 0.0001 degrees or after 10 steps. On
		/// return, e holds the sun longitude at d, and SunDeg and MonDeg hold the last computed
		/// values.
		/// </summary>
		private void FindNewMoon(ref double d, ref double e)
		{
			checked
			{
				Astronomy astronomy = new Astronomy();
				int num = 1;
				while (num <= 10)
				{
					d -= e * 29.53 / 360.0;
					this.SunDeg = astronomy.CalcDegree(1, d);
					this.MonDeg = astronomy.CalcDegree(2, d);
					e = this.MonDeg - this.SunDeg;
					if (e > 180.0)
					{
						e -= 360.0;
					}
					else
					{
						if (e < -180.0)
						{
							e += 360.0;
						}
					}
					if (Math.Abs(e) < 0.0001)
					{
						num = 99;
					}
					num++;
				}
				e = this.SunDeg;
			}
		}

		/// <summary>
		/// Once any row has been added, FillSubEventFlag makes every later call return the same
		/// workTable1 regardless of arguments; if no row is added, the next call rebuilds it. Any
		/// exception ends the fill and the partly filled table is returned.
		/// </summary>
		public DataTable FillSubEvents(string StrPanchang, byte languagecode)
		{
			string b = string.Empty;
			if (this.FillSubEventFlag)
			{
				return this.workTable1;
			}
			this.workTable1 = new DataTable();
			DataColumnCollection dataColumnCollection = this.workTable1.Columns;
			DataColumn[] columns = new DataColumn[12];
			columns[0] = new DataColumn("GroupID", typeof(int));
			columns[1] = new DataColumn("EventID", typeof(int));
			columns[2] = new DataColumn("GroupName", typeof(string));
			columns[3] = new DataColumn("EventName", typeof(string));
			columns[4] = new DataColumn("EventVal", typeof(double));
			columns[5] = new DataColumn("EventText", typeof(string));
			columns[6] = new DataColumn("EventCategory", typeof(int));
			columns[7] = new DataColumn("SpecialRule", typeof(string));
			columns[8] = new DataColumn("Place", typeof(string));
			columns[9] = new DataColumn("AdhikMahRule", typeof(int));
			columns[10] = new DataColumn("MasikFestivalFlag", typeof(int));
			columns[11] = new DataColumn("EventTextH", typeof(string));
			dataColumnCollection.AddRange(columns);
			try
			{
				// Single quotes in the name are doubled so the value stays inside the SQL string
				// literal.
				string selectCommandText = "Select Events,SubEvents from Events where Name='" + (StrPanchang ?? string.Empty).Replace("'", "''") + "'";
				DataTable dataTable = new DataTable();
				dataTable = DBModule.GetDataTable(selectCommandText, "LeoMaster", true);
				DataTable dataTable3 = new DataTable();
				for (int num = 0; num < dataTable.Rows.Count; num++)
				{
					string text2 = dataTable.Rows[num]["SubEvents"].ToString();
					char[] separator = new char[]
					{
						'#'
					};
					// SubEvents holds '#'-separated groups; group i is a comma list of event ids
					// belonging to the i-th id in the comma-separated Events column. A group
					// beyond the number of Events ids throws, which ends the fill.
					string[] array = text2.Split(separator);
					string text3 = dataTable.Rows[num]["Events"].ToString();
					char[] separator2 = new char[]
					{
						','
					};
					string[] array2 = text3.Split(separator2);
					this.workText1 = dataTable.Rows[num]["Events"].ToString();
					for (int num4 = 0; num4 < array.Length; num4++)
					{
						string text4 = array[num4];
						char[] separator3 = new char[]
						{
							','
						};
						string[] array3 = text4.Split(separator3);
						selectCommandText = "Select EventName from EventMaster where Eventid=" + array2[num4];
						b = DBModule.GetExecuteScalar(selectCommandText, "LeoMaster", true).ToString();
						for (int num7 = 0; num7 < array3.Length; num7++)
						{
							selectCommandText = "Select * from EventMaster where Eventid=" + array3[num7] + " order by EventId";
							dataTable3.Rows.Clear();
							dataTable3 = DBModule.GetDataTable(selectCommandText, "LeoMaster", true);
							// Only the first matching EventMaster row is copied, and ids with no
							// row are skipped.
							if (dataTable3.Rows.Count > 0)
							{
								DataRow dataRow = this.workTable1.NewRow();
								dataRow["GroupID"] = array2[num4];
								dataRow["EventID"] = dataTable3.Rows[0]["EventID"];
								dataRow["GroupName"] = b;
								dataRow["EventName"] = dataTable3.Rows[0]["EventName"];
								dataRow["EventVal"] = dataTable3.Rows[0]["EventVal"];
								dataRow["EventText"] = dataTable3.Rows[0]["EventText"];
								dataRow["EventCategory"] = dataTable3.Rows[0]["EventCategory"];
								dataRow["SpecialRule"] = dataTable3.Rows[0]["SpecialRule"];
								dataRow["Place"] = dataTable3.Rows[0]["Place"];
								dataRow["AdhikMahRule"] = dataTable3.Rows[0]["AdhikMahRule"];
								dataRow["MasikFestivalFlag"] = dataTable3.Rows[0]["MasikFestivalFlag"];
								dataRow["EventTextH"] = dataTable3.Rows[0]["EventTextH"];
								this.workTable1.Rows.Add(dataRow);
								this.FillSubEventFlag = true;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return this.workTable1;
		}

		/// <summary>
		/// Maps 0 to 10, values 1 to 56 to (d-1)%7 in the range 0 to 6, and 57 or more to d-50. For
		/// example, 9 gives 1 and 60 gives 10.
		/// </summary>
		private byte GetWeekdayIndex(byte d)
		{
			checked
			{
				int result = 0;
				try
				{
					if (d == 0)
					{
						result = 10;
					}
					else
					{
						if (d >= 57)
						{
							int num = (int)(d - 50);
							result = num;
						}
						else
						{
							if (d > 0 && d < 57)
							{
								result = (int)((d - 1) % 7);
							}
						}
					}
				}
				catch (Exception)
				{
				}
				return (byte)result;
			}
		}
	}
}
