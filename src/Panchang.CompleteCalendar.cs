using System;
using System.Collections;
using System.Data;
namespace DallaRa
{
	public partial class Panchang
	{
		/// <summary>
		/// Builds one month of dates from piday in eight calendar modes. There is one row per
		/// Gregorian day, plus an extra row dated the day before when mode 6 or 7 finds a skipped
		/// tithi. It changes GlobalFunction.OptCalanderMode and the shared weekDay, sunRiseDays and
		/// bakTOB fields, and restores only the calendar mode.
		/// </summary>
		public DataTable CallPanchCompleteCalendar(DtType piday)
		{
			Hashtable hashtable = new Hashtable();
			Hashtable hashtable2 = new Hashtable();
			Hashtable hashtable3 = new Hashtable();
			Hashtable hashtable4 = new Hashtable();
			Hashtable hashtable5 = new Hashtable();
			Hashtable hashtable6 = new Hashtable();
			Hashtable hashtable7 = new Hashtable();
			Hashtable hashtable8 = new Hashtable();
			Hashtable hashtable9 = new Hashtable();
			Hashtable hashtable10 = new Hashtable();
			Hashtable hashtable11 = new Hashtable();
			Hashtable hashtable12 = new Hashtable();
			Hashtable hashtable13 = new Hashtable();
			Hashtable hashtable14 = new Hashtable();
			Hashtable hashtable15 = new Hashtable();
			Hashtable hashtable16 = new Hashtable();
			Hashtable hashtable17 = new Hashtable();
			Hashtable hashtable18 = new Hashtable();
			Hashtable hashtable19 = new Hashtable();
			Hashtable hashtable20 = new Hashtable();
			Hashtable hashtable21 = new Hashtable();
			Hashtable hashtable22 = new Hashtable();
			Hashtable hashtable23 = new Hashtable();
			Hashtable hashtable24 = new Hashtable();
			Hashtable hashtable25 = new Hashtable();
			Hashtable hashtable26 = new Hashtable();
			Hashtable hashtable27 = new Hashtable();
			Hashtable hashtable28 = new Hashtable();
			Hashtable hashtable29 = new Hashtable();
			Hashtable hashtable30 = new Hashtable();
			Hashtable hashtable31 = new Hashtable();
			Hashtable hashtable32 = new Hashtable();
			Hashtable hashtable33 = new Hashtable();
			Hashtable hashtable34 = new Hashtable();
			int num = 0;
			byte opt = GlobalFunction.OptCalanderMode;
			DataTable dataTable = new DataTable();
			DataColumnCollection columns = dataTable.Columns;
			// Date and Day come first, then four columns per calendar in the same order as modes 0
			// to 7 of the inner loop; the final loop relies on this pairing.
			DataColumn[] columnArray = new DataColumn[34]
			{
				new DataColumn("Date", typeof(int)),
				new DataColumn("Day", typeof(int)),
				new DataColumn("NatMah", typeof(int)),
				new DataColumn("NatTithi", typeof(int)),
				new DataColumn("NatSamvat", typeof(int)),
				new DataColumn("NatSaka", typeof(int)),
				new DataColumn("PunMah", typeof(int)),
				new DataColumn("PunTithi", typeof(int)),
				new DataColumn("PunSamvat", typeof(int)),
				new DataColumn("PunSaka", typeof(int)),
				new DataColumn("BenMah", typeof(int)),
				new DataColumn("BenTithi", typeof(int)),
				new DataColumn("BenSamvat", typeof(int)),
				new DataColumn("BenSaka", typeof(int)),
				new DataColumn("TamMah", typeof(int)),
				new DataColumn("TamTithi", typeof(int)),
				new DataColumn("TamSamvat", typeof(int)),
				new DataColumn("TamSaka", typeof(int)),
				new DataColumn("KerMah", typeof(int)),
				new DataColumn("KerTithi", typeof(int)),
				new DataColumn("KerSamvat", typeof(int)),
				new DataColumn("KerSaka", typeof(int)),
				new DataColumn("NepMah", typeof(int)),
				new DataColumn("NepTithi", typeof(int)),
				new DataColumn("NepSamvat", typeof(int)),
				new DataColumn("NepSaka", typeof(int)),
				new DataColumn("ChMah", typeof(int)),
				new DataColumn("ChTithi", typeof(int)),
				new DataColumn("ChSamvat", typeof(int)),
				new DataColumn("ChSaka", typeof(int)),
				new DataColumn("KrMah", typeof(int)),
				new DataColumn("KrTithi", typeof(int)),
				new DataColumn("KrSamvat", typeof(int)),
				new DataColumn("KrSaka", typeof(int))
			};
			columns.AddRange(columnArray);
			DateTime dateTime = new DateTime(piday.Year, piday.Month, piday.Day);
			DateTime dateTime2 = dateTime.AddMonths(1);
			// The range runs to the same date next month. Jan 15 gives 31 days, while Jan 31 gives
			// 28 or 29 because AddMonths clamps to February's last day.
			int num2 = dateTime2.Subtract(dateTime).Days;
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964.0;
			bakTOB.Hour = 12;
			bakTOB.Minute = 0;
			bakTOB.Second = 0;
			Astronomy astronomy = new Astronomy();
			int num3 = 0;
			int piArrayLength = 0;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			int num7 = 0;
			num3 = 0;
			DtType dtType = default(DtType);
			sunRiseDays = astronomy.Days(piday, bakTOB);
			// dZone/360 shifts the day count by a fraction of a day before the weekday is taken
			// modulo 7; after that each day just steps it by one.
			weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
			for (int i = 0; i < num2; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					GlobalFunction.OptCalanderMode = (byte)j;
					// The out values arrive as num, tithi, samvat, saka, month. The month goes
					// into the Mah table, and num is tested below as 1 or 2.
					CallAfterCalanderChange(piday, out num, out piArrayLength, out int piArrayLength2, out int piArrayLength3, out int piArrayLength4, out int piArrayLength5);
					if (j == 0)
					{
						// Modes 0 to 5 are stored under the current row key as given; only modes 6
						// and 7 check for skipped tithis.
						hashtable.Add(num3, piArrayLength4);
						hashtable2.Add(num3, piArrayLength);
						hashtable3.Add(num3, piArrayLength2);
						hashtable4.Add(num3, piArrayLength3);
					}
					else if (j == 1)
					{
						hashtable5.Add(num3, piArrayLength4);
						hashtable6.Add(num3, piArrayLength);
						hashtable7.Add(num3, piArrayLength2);
						hashtable8.Add(num3, piArrayLength3);
					}
					else if (j == 2)
					{
						hashtable9.Add(num3, piArrayLength4);
						hashtable10.Add(num3, piArrayLength);
						hashtable11.Add(num3, piArrayLength2);
						hashtable12.Add(num3, piArrayLength3);
					}
					else if (j == 3)
					{
						hashtable13.Add(num3, piArrayLength4);
						hashtable14.Add(num3, piArrayLength);
						hashtable15.Add(num3, piArrayLength2);
						hashtable16.Add(num3, piArrayLength3);
					}
					else if (j == 4)
					{
						hashtable17.Add(num3, piArrayLength4);
						hashtable18.Add(num3, piArrayLength);
						hashtable19.Add(num3, piArrayLength2);
						hashtable20.Add(num3, piArrayLength3);
					}
					else if (j == 5)
					{
						hashtable21.Add(num3, piArrayLength4);
						hashtable22.Add(num3, piArrayLength);
						hashtable23.Add(num3, piArrayLength2);
						hashtable24.Add(num3, piArrayLength3);
					}
					else if (j == 6)
					{
						// num4 holds yesterday's tithi folded into 1..15, and 0 means there is no
						// previous day yet. A jump of more than one within the same half means a
						// tithi never held at a sunrise. For example, yesterday 5 and today 7
						// gives an extra row with 6 (21 when num is 2), dated yesterday.
						if (num4 > 0 && piArrayLength - num4 > 1)
						{
							if (num == 2)
							{
								piArrayLength += 15;
							}
							dtType = astronomy.DatePlus(piday, -1);
							hashtable26.Add(num3, dtType.Day);
							hashtable25.Add(num3, (int)Astronomy.Modulo(weekDay - 1, 7.0));
							hashtable27.Add(num3, piArrayLength4);
							hashtable28.Add(num3, piArrayLength - 1);
							hashtable29.Add(num3, piArrayLength2);
							hashtable30.Add(num3, piArrayLength3);
							// The extra row takes the current key, so today's values move to the
							// next key.
							num3++;
						}
						else if (piArrayLength < num4)
						{
							// On crossing into a new half the raw tithi restarts at 1, so a skip
							// shows as a pair. 14 then 1 means 15 was skipped (stored as 30 when
							// num is 1). 15 then 2 means 1 was skipped (stored as 16 when num is
							// 2).
							if (piArrayLength == 1 && num4 == 14)
							{
								num6 = num4 + 1;
								if (num == 1)
								{
									num6 += 15;
								}
								dtType = astronomy.DatePlus(piday, -1);
								hashtable26.Add(num3, dtType.Day);
								hashtable25.Add(num3, (int)Astronomy.Modulo(weekDay - 1, 7.0));
								hashtable27.Add(num3, num7);
								hashtable28.Add(num3, num6);
								hashtable29.Add(num3, piArrayLength2);
								hashtable30.Add(num3, piArrayLength3);
								num3++;
							}
							else if (piArrayLength == 2 && num4 == 15)
							{
								if (num == 2)
								{
									piArrayLength += 15;
								}
								dtType = astronomy.DatePlus(piday, -1);
								hashtable26.Add(num3, dtType.Day);
								hashtable25.Add(num3, (int)Astronomy.Modulo(weekDay - 1, 7.0));
								hashtable27.Add(num3, piArrayLength4);
								hashtable28.Add(num3, piArrayLength - 1);
								hashtable29.Add(num3, piArrayLength2);
								hashtable30.Add(num3, piArrayLength3);
								num3++;
							}
						}
						// Second-half tithis are kept as 16 to 30. The <= 15 test stops a second
						// add when a skip branch above has already shifted the value.
						if (num == 2 && piArrayLength <= 15)
						{
							piArrayLength += 15;
						}
						hashtable26.Add(num3, piday.Day);
						hashtable25.Add(num3, weekDay);
						hashtable27.Add(num3, piArrayLength4);
						hashtable28.Add(num3, piArrayLength);
						hashtable29.Add(num3, piArrayLength2);
						hashtable30.Add(num3, piArrayLength3);
						// Folds back to 1..15 for tomorrow's comparison, with 0 mapped to 15: 30
						// gives 15 and 20 gives 5.
						num4 = (int)Astronomy.Modulo(piArrayLength, 15.0);
						if (num4 == 0)
						{
							num4 = 15;
						}
					}
					else if (j == 7)
					{
						// a tithi skipped today gave the Chaitradi table an extra row just before today's: Kartikadi's extra row goes on the same key
						if (num3 > 0 && hashtable26.Contains(num3 - 1) && !hashtable31.Contains(num3 - 1)) num3--;
						// Same skip detection for mode 7, tracked in num5 and written to the Kr
						// tables.
						if (num5 > 0 && piArrayLength - num5 > 1)
						{
							if (num == 2)
							{
								piArrayLength += 15;
							}
							hashtable31.Add(num3, piArrayLength4);
							hashtable32.Add(num3, piArrayLength - 1);
							hashtable33.Add(num3, piArrayLength2);
							hashtable34.Add(num3, piArrayLength3);
							num3++;
						}
						else if (piArrayLength < num5)
						{
							if (piArrayLength == 1 && num5 == 14)
							{
								num6 = num5 + 1;
								if (num == 1)
								{
									num6 += 15;
								}
								hashtable31.Add(num3, num7);
								hashtable32.Add(num3, num6);
								hashtable33.Add(num3, piArrayLength2);
								hashtable34.Add(num3, piArrayLength3);
								num3++;
							}
							else if (piArrayLength == 2 && num5 == 15)
							{
								if (num == 2)
								{
									piArrayLength += 15;
								}
								hashtable31.Add(num3, piArrayLength4);
								hashtable32.Add(num3, piArrayLength - 1);
								hashtable33.Add(num3, piArrayLength2);
								hashtable34.Add(num3, piArrayLength3);
								num3++;
							}
						}
						if (num == 2 && piArrayLength <= 15)
						{
							piArrayLength += 15;
						}
						hashtable31.Add(num3, piArrayLength4);
						hashtable32.Add(num3, piArrayLength);
						hashtable33.Add(num3, piArrayLength2);
						hashtable34.Add(num3, piArrayLength3);
						num5 = (int)Astronomy.Modulo(piArrayLength, 15.0);
						if (num5 == 0)
						{
							num5 = 15;
						}
					}
				}
				// on such a day the other six calendars were stored on the extra row's key: move them to today's row
				if (!hashtable.Contains(num3))
				{
					foreach (Hashtable h in new Hashtable[] { hashtable, hashtable2, hashtable3, hashtable4, hashtable5, hashtable6, hashtable7, hashtable8, hashtable9, hashtable10, hashtable11, hashtable12, hashtable13, hashtable14, hashtable15, hashtable16, hashtable17, hashtable18, hashtable19, hashtable20, hashtable21, hashtable22, hashtable23, hashtable24 })
					{
						// Moving leaves the extra row's key empty in these 24 tables, so that row
						// shows blanks in their columns.
						h[num3] = h[num3 - 1];
						h.Remove(num3 - 1);
					}
				}
				// Each Gregorian day ends one past its last row key, so the keys stay contiguous
				// from 0.
				piday = astronomy.DatePlus(piday, 1);
				weekDay = (short)((weekDay + 1) % 7);
				num3++;
			}
			// Restores the caller's mode, which the loop left at 7.
			GlobalFunction.OptCalanderMode = opt;
			sunRiseDays = astronomy.Days(piday, bakTOB);
			weekDay = (short)Astronomy.Modulo(sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
			// Rows are read by key from 0 to Count-1 of the Date table, which gets an entry for
			// every key used. A calendar with no entry for a key leaves its four columns DBNull.
			for (int k = 0; k < hashtable26.Count; k++)
			{
				DataRow row = dataTable.NewRow();
				row["Date"] = hashtable26[k];
				row["Day"] = hashtable25[k];
				if (hashtable.Contains(k))
				{
					row["NatMah"] = Convert.ToInt32(hashtable[k]);
					row["NatTithi"] = Convert.ToInt32(hashtable2[k]);
					row["NatSamvat"] = Convert.ToInt32(hashtable3[k]);
					row["NatSaka"] = Convert.ToInt32(hashtable4[k]);
				}
				if (hashtable5.Contains(k))
				{
					row["PunMah"] = Convert.ToInt32(hashtable5[k]);
					row["PunTithi"] = Convert.ToInt32(hashtable6[k]);
					row["PunSamvat"] = Convert.ToInt32(hashtable7[k]);
					row["PunSaka"] = Convert.ToInt32(hashtable8[k]);
				}
				if (hashtable9.Contains(k))
				{
					row["BenMah"] = Convert.ToInt32(hashtable9[k]);
					row["BenTithi"] = Convert.ToInt32(hashtable10[k]);
					row["BenSamvat"] = Convert.ToInt32(hashtable11[k]);
					row["BenSaka"] = Convert.ToInt32(hashtable12[k]);
				}
				if (hashtable13.Contains(k))
				{
					row["TamMah"] = Convert.ToInt32(hashtable13[k]);
					row["TamTithi"] = Convert.ToInt32(hashtable14[k]);
					row["TamSamvat"] = Convert.ToInt32(hashtable15[k]);
					row["TamSaka"] = Convert.ToInt32(hashtable16[k]);
				}
				if (hashtable17.Contains(k))
				{
					row["KerMah"] = Convert.ToInt32(hashtable17[k]);
					row["KerTithi"] = Convert.ToInt32(hashtable18[k]);
					row["KerSamvat"] = Convert.ToInt32(hashtable19[k]);
					row["KerSaka"] = Convert.ToInt32(hashtable20[k]);
				}
				if (hashtable21.Contains(k))
				{
					row["NepMah"] = Convert.ToInt32(hashtable21[k]);
					row["NepTithi"] = Convert.ToInt32(hashtable22[k]);
					row["NepSamvat"] = Convert.ToInt32(hashtable23[k]);
					row["NepSaka"] = Convert.ToInt32(hashtable24[k]);
				}
				if (hashtable27.Contains(k))
				{
					row["ChMah"] = Convert.ToInt32(hashtable27[k]);
					row["ChTithi"] = Convert.ToInt32(hashtable28[k]);
					row["ChSamvat"] = Convert.ToInt32(hashtable29[k]);
					row["ChSaka"] = Convert.ToInt32(hashtable30[k]);
				}
				if (hashtable31.Contains(k))
				{
					row["KrMah"] = Convert.ToInt32(hashtable31[k]);
					row["KrTithi"] = Convert.ToInt32(hashtable32[k]);
					row["KrSamvat"] = Convert.ToInt32(hashtable33[k]);
					row["KrSaka"] = Convert.ToInt32(hashtable34[k]);
				}
				dataTable.Rows.Add(row);
				weekDay = (short)((weekDay + 1) % 7);
			}
			return dataTable;
		}

		/// <summary>
		/// Length of the Moon's current 13°20′ division (27 per circle), as the time between the
		/// boundary that opened it and the one that closes it, times 60. It moves piday,
		/// TrDaysToAdd, weekDay, MonDeg and nextSunRiseDays on the shared state.
		/// </summary>
		public double GetBhabhog(DtType piday)
		{
			Astronomy astronomy = new Astronomy();
			TmType TimeOfDay = default(TmType);
			short num = 0;
			double dt = 0.0;
			float num2 = 0f;
			short num3 = 0;
			short num4 = 0;
			short num5 = 0;
			short num8 = 0;
			double[] array = new double[2];
			TimeOfDay.Hour = 12;
			TimeOfDay.Minute = 0;
			TimeOfDay.Second = 0;
			DateTime dateTime = default(DateTime);
			// DateTime accepts only years 1 to 9999, so with BCFlag the year is mapped to 1 -
			// Year: Year -99 gives 100.
			dateTime = ((!GlobalFunction.ActiveSet.BCFlag) ? new DateTime(piday.Year, piday.Month, piday.Day) : new DateTime(1 - piday.Year, piday.Month, piday.Day));
			MonDeg = GlobalFunction.ActiveSet.PlanetDegree[2];
			// The division index is floor(longitude × 3 / 40), from 0 to 26, with 0 written as 27
			// to match num8 below. For example, 100° gives 7, the division from 93.33° to 106.67°.
			num3 = (short)Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3.0 / 40.0);
			if (num3 == 0)
			{
				num3 = 27;
			}
			// The search starts two days back at sunrise. The Moon crosses a division in about a
			// day, so the opening boundary of the current one lies ahead of this start.
			dateTime = dateTime.AddDays(-2.0);
			piday.StrToDtType(dateTime.ToString("dd/MM/yyyy"));
			double piJd = astronomy.Days(piday, TimeOfDay);
			piJd = astronomy.SunRise(piJd);
			MonDeg = astronomy.CalcDegreePanchang(2, piJd);
			num4 = (short)Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3.0 / 40.0);
			num2 = 13.333333f;
			num5 = 2;
			// The first target is the boundary after the division the Moon was in two days ago;
			// num8 names the division that boundary opens.
			double pidDegree = Astronomy.Modulo(num4 + 1, 27.0);
			double piJd2 = CalculateTransit(piJd, pidDegree * 40.0 / 3.0, 2, 1);
			dt = piJd2;
			num8 = (short)pidDegree;
			if (num8 == 0)
			{
				num8 = 27;
			}
			ushort num6 = 0;
			int num7 = 0;
			// Ten steps bound the search, and a time not found stays 0 in the array. When no
			// boundary falls before the next sunrise, num6 = 0 moves on one day and recomputes
			// nextSunRiseDays from there.
			for (num = 0; num < 10; num = (short)(num + 1))
			{
				if (num6 == 0)
				{
					nextSunRiseDays = astronomy.SunRise(piJd + 1.5);
				}
				if (piJd2 < nextSunRiseDays)
				{
					// The first match is the boundary that opened the current division. num3 then
					// advances, so the second match is the boundary that closes it.
					if (dt < nextSunRiseDays && num8 == num3)
					{
						array[num7] = dt;
						num7++;
						num3 = (short)Astronomy.Modulo(num3 + 1, 27.0);
						if (num3 == 0)
						{
							num3 = 27;
						}
						if (num7 > 1)
						{
							break;
						}
					}
					piJd = piJd2;
					pidDegree = Astronomy.Modulo(pidDegree + 1.0, 27.0);
					num8 = (short)pidDegree;
					if (num8 == 0)
					{
						num8 = 27;
					}
					piJd2 = CalculateTransit(piJd, pidDegree * (double)num2, num5, 1);
					dt = piJd2;
					num6 = ((!(piJd2 < nextSunRiseDays)) ? ((ushort)0) : ((ushort)1));
				}
				else
				{
					num6 = 0;
				}
				if (num6 == 0)
				{
					piday = astronomy.DatePlus(piday, 1);
					TrDaysToAdd = (ushort)(TrDaysToAdd + 1);
					weekDay = (short)((weekDay + 1) % 7);
					piJd = nextSunRiseDays;
				}
			}
			// Day numbers times 60, so a division lasting 1.05 days gives 63.
			return (array[1] - array[0]) * 60.0;
		}

		/// <summary>
		/// Time already spent in the Moon's current division: ActiveSet.DayNum minus the boundary
		/// that opened it, times 60. It uses the same search as GetBhabhog, with the same
		/// shared-state changes.
		/// </summary>
		public double GetBhayat(DtType piday)
		{
			Astronomy astronomy = new Astronomy();
			TmType TimeOfDay = default(TmType);
			short num = 0;
			double dt = 0.0;
			float num2 = 0f;
			short num3 = 0;
			short num4 = 0;
			short num5 = 0;
			short num8 = 0;
			double[] array = new double[2];
			TimeOfDay.Hour = 12;
			TimeOfDay.Minute = 0;
			TimeOfDay.Second = 0;
			DateTime dateTime = default(DateTime);
			dateTime = ((!GlobalFunction.ActiveSet.BCFlag) ? new DateTime(piday.Year, piday.Month, piday.Day) : new DateTime(1 - piday.Year, piday.Month, piday.Day));
			MonDeg = GlobalFunction.ActiveSet.PlanetDegree[2];
			num3 = (short)Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3.0 / 40.0);
			if (num3 == 0)
			{
				num3 = 27;
			}
			dateTime = dateTime.AddDays(-2.0);
			piday.StrToDtType(dateTime.ToString("dd/MM/yyyy"));
			double piJd = astronomy.Days(piday, TimeOfDay);
			piJd = astronomy.SunRise(piJd);
			MonDeg = astronomy.CalcDegreePanchang(2, piJd);
			num4 = (short)Math.Floor(Astronomy.Modulo(MonDeg, 360.0) * 3.0 / 40.0);
			num2 = 13.333333f;
			num5 = 2;
			double pidDegree = Astronomy.Modulo(num4 + 1, 27.0);
			double piJd2 = CalculateTransit(piJd, pidDegree * 40.0 / 3.0, 2, 1);
			dt = piJd2;
			num8 = (short)pidDegree;
			if (num8 == 0)
			{
				num8 = 27;
			}
			ushort num6 = 0;
			int num7 = 0;
			for (num = 0; num < 10; num = (short)(num + 1))
			{
				if (num6 == 0)
				{
					nextSunRiseDays = astronomy.SunRise(piJd + 1.5);
				}
				if (piJd2 < nextSunRiseDays)
				{
					if (dt < nextSunRiseDays && num8 == num3)
					{
						array[num7] = dt;
						num7++;
						num3 = (short)Astronomy.Modulo(num3 + 1, 27.0);
						if (num3 == 0)
						{
							num3 = 27;
						}
						if (num7 > 1)
						{
							break;
						}
					}
					piJd = piJd2;
					pidDegree = Astronomy.Modulo(pidDegree + 1.0, 27.0);
					num8 = (short)pidDegree;
					if (num8 == 0)
					{
						num8 = 27;
					}
					piJd2 = CalculateTransit(piJd, pidDegree * (double)num2, num5, 1);
					dt = piJd2;
					num6 = ((!(piJd2 < nextSunRiseDays)) ? ((ushort)0) : ((ushort)1));
				}
				else
				{
					num6 = 0;
				}
				if (num6 == 0)
				{
					piday = astronomy.DatePlus(piday, 1);
					TrDaysToAdd = (ushort)(TrDaysToAdd + 1);
					weekDay = (short)((weekDay + 1) % 7);
					piJd = nextSunRiseDays;
				}
			}
			// Only the opening boundary is used; a DayNum 0.4 day after it gives 24.
			return (GlobalFunction.ActiveSet.DayNum - array[0]) * 60.0;
		}

		/// <summary>
		/// Fills one entry per day from piday for a year's count of days (366 in leap years), so a
		/// start after Jan 1 runs into the next year.
		/// </summary>
		public void CallPlanetentryReport(DtType piday, out string[] pDayArr, out string[] pDay, out double[] pPlanetDegArr, out int[] pRashiArr, out double pAyanDeg, out string[] Paksharr, out string[] thithiarr, out string[] Maharr, out DateTime[] dtarr)
		{
			Astronomy astronomy = new Astronomy();
			// The round trip through DateTime throws for an impossible date before any array is
			// built.
			DateTime dateTime = new DateTime(piday.Year, piday.Month, piday.Day);
			piday.Year = dateTime.Year;
			piday.Month = dateTime.Month;
			piday.Day = dateTime.Day;
			TmType timeOfDay = GlobalFunction.ActiveSet.TOB;
			short num = 0;
			int num2 = 0;
			double num3 = 0.0;
			astronomy.filopt_new(piday.Year);
			int num4 = DateTime.IsLeapYear(piday.Year) ? 366 : 365;
			int num5 = num4;
			pDay = new string[num4];
			pDayArr = new string[num4];
			pPlanetDegArr = new double[num4];
			pRashiArr = new int[num4];
			Paksharr = new string[num4];
			thithiarr = new string[num4];
			Maharr = new string[num4];
			dtarr = new DateTime[num4];
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964.0;
			timeOfDay.Hour = 12;
			timeOfDay.Minute = 0;
			timeOfDay.Second = 0;
			bool optCalculationMode = GlobalFunction.OptCalculationMode;
			// Forced on for the whole report and restored at the end.
			GlobalFunction.OptCalculationMode = true;
			num3 = astronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
			if (GlobalFunction.OptAyanamsaIndex > 0)
			{
				pAyanDeg = astronomy.SelectedAyanamsa(num3, GlobalFunction.OptAyanamsaIndex);
			}
			else
			{
				pAyanDeg = astronomy.LahiriAyanamsa(num3) + astronomy.Nutation(num3);
			}
			double[] array = new double[4];
			num2 = 0;
			while (num2 < num5)
			{
				num3 = astronomy.Days(piday, timeOfDay);
				sunRiseDays = astronomy.SunRise(num3);
				double sunRise = sunRiseDays;
				nextSunRiseDays = astronomy.SunRise(sunRiseDays + 1.5);
				double num6 = astronomy.SunSet(sunRiseDays);
				astronomy.TimeNum(num6);
				astronomy.TimeNum(sunRise);
				SunDeg = astronomy.CalcDegreePanchang(1, sunRiseDays);
				MonDeg = astronomy.CalcDegreePanchang(2, sunRiseDays);
				// Elongation / 12 is the tithi index 0..29. For example, 200° gives 16, which is
				// tithi 2 of the second half (paksha index 1).
				num = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.0) / 12.0);
				tithiAtSunrise = (short)(num % 15 + 1);
				// The elongation is folded to -180..180, then stepped at 29.5 days per 360° until
				// it is within 0.0001°. This gives the nearest conjunction: before sunrise when
				// the elongation is under 180°, after it otherwise. At 90° the first step goes
				// back about 7.4 days.
				double num7 = Astronomy.Modulo(MonDeg - SunDeg, 360.0);
				if (num7 > 180.0)
				{
					num7 -= 360.0;
				}
				double piJd = sunRiseDays;
				for (int i = 1; i <= 10; i++)
				{
					piJd -= num7 * 29.5 / 360.0;
					SunDeg = astronomy.CalcDegreePanchang(1, piJd);
					MonDeg = astronomy.CalcDegreePanchang(2, piJd);
					num7 = MonDeg - SunDeg;
					if (num7 > 180.0)
					{
						num7 -= 360.0;
					}
					else if (num7 < -180.0)
					{
						num7 += 360.0;
					}
					if (Math.Abs(num7) < 0.0001)
					{
						break;
					}
				}
				// The Sun's sign index at the conjunction names the month.
				num7 = Math.Floor(SunDeg / 30.0);
				adhikFlag = 0;
				double num8 = SunDeg - num7 * 30.0;
				// With the Sun in the last 3° of a sign, the search continues a full 29.5 days
				// back to the previous conjunction. If the Sun is in the same sign at both,
				// adhikFlag is set.
				if (num8 > 27.0)
				{
					double num9 = 360.0;
					for (int i = 1; i <= 10; i++)
					{
						piJd -= num9 * 29.5 / 360.0;
						SunDeg = astronomy.CalcDegreePanchang(1, piJd);
						MonDeg = astronomy.CalcDegreePanchang(2, piJd);
						num9 = MonDeg - SunDeg;
						if (num9 > 180.0)
						{
							num9 -= 360.0;
						}
						else if (num9 < -180.0)
						{
							num9 += 360.0;
						}
						if (Math.Abs(num9) < 0.0001)
						{
							break;
						}
					}
					num9 = Math.Floor(SunDeg / 30.0);
					if (num7 == num9)
					{
						adhikFlag = 1;
					}
				}
				paksha = (short)Math.Floor((double)num / 15.0);
				// The month index is the sign after the Sun's, so sign 11 gives 0.
				lunarMonth = (short)((num7 + 1.0) % 12.0);
				long num10 = piday.Month;
				// The Vikram year is the Gregorian year + 57, so 2024 gives 2081. It is one less
				// for a late lunar month in the first five Gregorian months, and for the second
				// half of month 0 unless adhik. Shaka is 135 less, giving 1946.
				vikramYear = piday.Year + 57;
				if (num10 < 6 && lunarMonth > 6)
				{
					vikramYear--;
				}
				if (lunarMonth == 0 && paksha == 1)
				{
					vikramYear--;
				}
				if (lunarMonth == 0 && paksha == 1 && adhikFlag == 1)
				{
					vikramYear++;
				}
				lunarMonth = (short)(lunarMonth + 1);
				paksha = (short)(paksha + 1);
				shakaYear = vikramYear - 135;
				// The searches left SunDeg and MonDeg at the conjunction; these lines reset them
				// to sunrise.
				SunDeg = astronomy.CalcDegreePanchang(1, sunRiseDays);
				MonDeg = astronomy.CalcDegreePanchang(2, sunRiseDays);
				thithiarr[num2] = tithiAtSunrise.ToString();
				Maharr[num2] = (lunarMonth - 1).ToString();
				double piDay = astronomy.Days(piday, GlobalFunction.ActiveSet.TOB);
				weekDay = (short)Astronomy.Modulo(piDay + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
				pDayArr[num2] = piday.Day.ToString();
				pDay[num2] = weekDay.ToString();
				Paksharr[num2] = (paksha - 1).ToString();
				dtarr[num2] = dateTime.AddDays(num2);
				// When an ayanamsa is selected, the CalcValues result is moved from the
				// Lahiri-plus-nutation frame to the selected one.
				pPlanetDegArr[num2] = astronomy.CalcValues(2, piDay, ref array);
				if (GlobalFunction.OptAyanamsaIndex > 0)
				{
					pPlanetDegArr[num2] = Astronomy.Modulo(pPlanetDegArr[num2] + astronomy.LahiriAyanamsa(piDay) + astronomy.Nutation(piDay) - astronomy.SelectedAyanamsa(piDay, GlobalFunction.OptAyanamsaIndex), 360.0);
				}
				// The + 1 - 1 cancels, leaving the sign index 0..11; the next line takes the
				// degrees within the sign.
				pRashiArr[num2] = (int)(Math.Floor(pPlanetDegArr[num2] / 30.0) + 1.0 - 1.0);
				pPlanetDegArr[num2] = Astronomy.Modulo(pPlanetDegArr[num2], 30.0);
				piday = astronomy.DatePlus(piday, 1);
				num2++;
			}
			GlobalFunction.OptCalculationMode = optCalculationMode;
		}

		/// <summary>
		/// Lists full and new moons from piday to the end of its year. Both kinds share one key
		/// counter, so pFullMoon and pNewMoon hold disjoint keys and pDayArr has one entry per
		/// event. Returns the event count.
		/// </summary>
		public int CallFullMoonNewMoonReport(DtType piday, out Hashtable pNewMoon, out Hashtable pFullMoon, out Hashtable pDayArr)
		{
			Astronomy astronomy = new Astronomy();
			int num2 = 0;
			TmType TimeOfDay = default(TmType);
			pNewMoon = new Hashtable();
			pFullMoon = new Hashtable();
			pDayArr = new Hashtable();
			double dt = 0.0;
			GlobalFunction.ActiveSet.OptSunRise = false;
			GlobalFunction.Lmt1 = 10964.0;
			TimeOfDay.Hour = 12;
			TimeOfDay.Minute = 0;
			TimeOfDay.Second = 0;
			bool optCalculationMode = GlobalFunction.OptCalculationMode;
			GlobalFunction.OptCalculationMode = true;
			GlobalFunction.ActiveSet.OptSunRise = false;
			int num3 = 0;
			int num4 = piday.Year;
			try
			{
				astronomy.filopt_new(piday.Year);
				// 400 passes bound the scan; the year check normally ends it sooner.
				int num5 = 400;
				dt = astronomy.Days(piday, TimeOfDay);
				sunRiseDays = astronomy.SunRise(dt);
				double sunRise = sunRiseDays;
				nextSunRiseDays = astronomy.SunRise(sunRiseDays + 1.5);
				double num6 = astronomy.SunSet(sunRiseDays);
				astronomy.TimeNum(num6);
				astronomy.TimeNum(sunRise);
				SunDeg = astronomy.CalcDegreePanchang(1, sunRiseDays);
				MonDeg = astronomy.CalcDegreePanchang(2, sunRiseDays);
				short num7 = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360.0) / 12.0);
				paksha = (short)Math.Floor((double)num7 / 15.0);
				paksha = (short)(paksha + 1);
				tithiEnd = sunRiseDays;
				// Tithi index 0..14 targets boundary 15 (180°, a full moon); 15..29 targets
				// boundary 0 (0°, a new moon).
				num7 = (short)((num7 < 15) ? 14 : 29);
				double num8 = Astronomy.Modulo(num7 + 1, 30.0);
				double piJd = CalculateTransit(tithiEnd, num8 * 12.0, 3, 1);
				tithiEnd = CalcTime(ref piJd);
				sunRiseDays = piJd;
				int num9 = 0;
				for (num2 = 0; num2 < num5; num2++)
				{
					if (piday.Year > num4)
					{
						break;
					}
					if (num9 == 0)
					{
						nextSunRiseDays = astronomy.SunRise(sunRiseDays + 1.5);
					}
					// num8 = 0 marks a new moon (paksha 2) and 15 a full moon (paksha 1).
					if (num8 == 0.0)
					{
						paksha = 2;
					}
					else
					{
						paksha = 1;
					}
					// An event is recorded only if tithiAtSunrise is still 15 after
					// CheckSunRiseEvent.
					tithiAtSunrise = 15;
					if (piJd < nextSunRiseDays)
					{
						CheckSunRiseEvent(ref tithiEnd);
						if (paksha == 1 && tithiAtSunrise == 15)
						{
							// The date is taken from the sunrise of the event day. An event in the
							// next year stops the scan without being recorded.
							piday.NumToDateType(astronomy.SunRise(piJd));
							if (piday.Year > num4)
							{
								break;
							}
							pFullMoon.Add(num3, tithiEnd);
							pDayArr.Add(num3, piday);
							num3++;
						}
						else if (paksha == 2 && tithiAtSunrise == 15)
						{
							piday.NumToDateType(astronomy.SunRise(piJd));
							if (piday.Year > num4)
							{
								break;
							}
							pNewMoon.Add(num3, tithiEnd);
							pDayArr.Add(num3, piday);
							num3++;
						}
						// Skipping 12 days past the event keeps the next search off the same
						// boundary. num8 alternates between 0 and 15, so the phases alternate.
						sunRiseDays = piJd + 12.0;
						num8 = Astronomy.Modulo(num8 + 15.0, 30.0);
						piJd = CalculateTransit(sunRiseDays, num8 * 12.0, 3, 1);
						tithiEnd = CalcTime(ref piJd);
						sunRiseDays = piJd;
						num9 = ((!(piJd < nextSunRiseDays)) ? ((short)0) : ((short)1));
					}
					else
					{
						num9 = 0;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				GlobalFunction.OptCalculationMode = optCalculationMode;
			}
			// After an exception, the count covers only the events stored before it.
			return num3;
		}
	}
}
