/*
 * Flags time-ordered entries of MuhurtaArray for yoga spans, lunar-month halves and daily
 * sub-periods, splitting an entry where a span boundary falls between two existing ones.
 * GetTransitTable reads transit records for a day range and unpacks each comma-separated Value
 * into SunRasiNx, MoonRasiNx, Karan, a derived Tithi, Yoga, Mah, Eclipse and Sansarp columns.
 * GetTransitTableFromPakshEnd first walks back to a record whose tithi is 15 or 30 and then calls
 * GetTransitTable. MarkParighVishkumbhYoga and MarkMahPaksh find runs of consecutive transit rows
 * that match a yoga or a month half, then flag entries up to a day derived from each run.
 * MarkChaugharia works out RahuKaal, GulikKaal and YumghantakKaal windows and eight day and eight
 * night chaughariya parts from sunrise and sunset. The markers share MuhurtaArray, its last index
 * Cntr and the rowIndex field, insert entries in place and raise Cntr; most sections run only when
 * their slot in mmSpecialCheck, mmMahPaksh or mmChaugharia is not 4.
 */
using System;
using System.Data;
using System.Globalization;

namespace DallaRa
{
	public partial class MuhurtaProcess
	{
		/// <summary>
		/// Builds one row per distinct transit record whose Date lies between fromDay and toDay +
		/// 1.5, in Sno order. Each record's Value must hold at least seven comma-separated fields
		/// that each parse as a byte, or the read or conversion throws.
		/// </summary>
		private DataTable GetTransitTable(double fromDay, double toDay)
		{
			DataTable table = new DataTable();
			DataColumnCollection columns = table.Columns;
			DataColumn[] columnArray = new DataColumn[11] {
				new DataColumn("SRDays", typeof(double)), new DataColumn("Mah", typeof(int)), new DataColumn("Tithi", typeof(int)), new DataColumn("Vaar", typeof(int)), new DataColumn("SunRasiNx", typeof(int)), new DataColumn("MoonRasiNx", typeof(int)), new DataColumn("Eclipse", typeof(int)), new DataColumn("Yoga", typeof(int)), new DataColumn("Karan", typeof(int)), new DataColumn("SrNo", typeof(long)),
				new DataColumn("Sansarp", typeof(int))
			};
			columns.AddRange(columnArray);
			string[] values;
			byte month = 0;
			bool duplicate = false;
			byte tithi = 0;
			byte mah = 0;
			byte yoga = 0;
			byte karan = 0;
			byte eclipse = 0;
			byte sunRasiNx = 0;
			byte moonRasiNx = 0;
			byte sansarp = 0;
			double dayNum, sunRise;
			int weekDay = 0;
			string query;
			// The upper bound runs 1.5 days past toDay so that a span still running at toDay has
			// its closing rows in the table. The invariant culture keeps '.' as the decimal point
			// in the query text.
			query = "Select * from TransitMasterRec1_2000  where Date>=" + fromDay.ToString(CultureInfo.InvariantCulture) + "  and Date<=" + (toDay + 1.5).ToString(CultureInfo.InvariantCulture) + " Order By Sno";
			DataTable transits = DBModule.GetDataTable(query, "LeoMaster", true);
			for (var i = 0; i < transits.Rows.Count; i++)
			{

				dayNum = Convert.ToDouble(transits.Rows[i]["Date"]);
				// Vaar comes from the sunrise of the record's day, reduced modulo 7 and rounded by
				// Convert.ToInt32, not from Date itself.
				sunRise = astronomy.SunRise(dayNum);
				weekDay = Convert.ToInt32(Astronomy.Modulo(sunRise, 7.0));
				values = transits.Rows[i]["Value"].ToString().Split(',');
				sunRasiNx = Convert.ToByte(values[0]);
				moonRasiNx = Convert.ToByte(values[1]);
				karan = Convert.ToByte(values[2]);
				// Integer division maps each pair of karan values to one tithi: karan 0 and 1 give
				// 1, karan 7 gives 4, karan 59 gives 30.
				tithi = (byte)(karan / 2 + 1);
				yoga = Convert.ToByte(values[3]);
				month = Convert.ToByte(values[4]);
				eclipse = Convert.ToByte(values[5]);
				sansarp = Convert.ToByte(values[6]);
				mah = month;
				DataRow row = table.NewRow();
				// SrNo is the source row's position i, not its Sno, so callers can find a row's
				// predecessor as SrNo - 1. A skipped duplicate still uses up its index, so the row
				// after it has no predecessor to find.
				row["SrNo"] = i;
				row["SRDays"] = dayNum;
				row["Mah"] = mah;
				row["Tithi"] = tithi;
				row["Vaar"] = weekDay;
				row["SunRasiNx"] = sunRasiNx;
				row["MoonRasiNx"] = moonRasiNx;
				row["Eclipse"] = eclipse;
				row["Yoga"] = yoga;
				row["Karan"] = karan;
				row["Sansarp"] = sansarp;
				// A row is dropped if a kept row matches it on SRDays, Mah, Tithi, Vaar,
				// SunRasiNx, MoonRasiNx, Eclipse and Sansarp. Yoga and Karan are not compared, so
				// of two records differing only there, the first is kept. Each row is checked
				// against every kept row, so the build is quadratic in the record count.
				duplicate = false;
		
				for (int j = 0 ; j < table.Rows.Count ; j++)
				{
					if (Convert.ToDouble((table.Rows[j]["SRDays"])) == Convert.ToDouble((row["SRDays"])) && 
						Convert.ToByte((table.Rows[j]["Mah"])) == Convert.ToByte((row["Mah"])) && 
						Convert.ToByte((table.Rows[j]["Tithi"])) == Convert.ToByte((row["Tithi"])) && 
						Convert.ToInt32((table.Rows[j]["Vaar"])) == Convert.ToInt32((row["Vaar"])) && 
						Convert.ToInt32(table.Rows[j]["SunRasiNx"]) == Convert.ToInt32(row["SunRasiNx"]) && 
						Convert.ToInt32(table.Rows[j]["MoonRasiNx"]) == Convert.ToInt32(row["MoonRasiNx"]) && 
						Convert.ToInt32(table.Rows[j]["Eclipse"]) == Convert.ToInt32(row["Eclipse"]) &&
						Convert.ToInt32(table.Rows[j]["Sansarp"]) == Convert.ToInt32(row["Sansarp"]))
					{
						duplicate = true;
						break;
					}
				}
				if (!duplicate)
				{
					table.Rows.Add(row);
				}
			}
			return table;
		}

		/// <summary>
		/// Returns GetTransitTable from the nearest record at or before startDay whose tithi is 15
		/// or 30, up to endDay. The first query takes the earliest record at or after startDay;
		/// each later pass fetches the record whose Sno is one lower. The walk therefore moves back
		/// one record per query and has no bound other than reaching such a tithi. Each query must
		/// return a row, since Rows[0] is read without a check.
		/// </summary>
		private DataTable GetTransitTableFromPakshEnd(double startDay, double endDay, int days)
		{
			DataTable table = new DataTable();
			string[] values;
			byte tithi = 0;
			byte karan = 0;
			double dayNum;
			string query = "";
			query = "Select top 1 * from TransitMasterRec1_2000  where Date>=" + startDay.ToString(CultureInfo.InvariantCulture) + " Order By Date";
			DataTable record = new DataTable();
			while (true)
			{
				record = DBModule.GetDataTable(query, "LeoMaster", true);
				dayNum = Convert.ToDouble(record.Rows[0]["Date"]);
				values = record.Rows[0]["Value"].ToString().Split(',');
				karan = Convert.ToByte(values[2]);
				tithi = (byte)(karan / 2 + 1);
				// tithi % 15 is zero only for 15 and 30: karan 28 or 29 give tithi 15 and stop the
				// walk, while karan 27 gives 14 and steps back again.
				if (tithi % 15 == 0)
				{
					break;
				}
				query = "Select * from TransitMasterRec1_2000  where Sno=" + (Convert.ToDouble(record.Rows[0]["SNo"]) - 1.0).ToString(CultureInfo.InvariantCulture) + " Order By Sno";
			}
			table = GetTransitTable(dayNum, endDay);
			return table;
		}

		/// <summary>
		/// Sets Parigh_VishkumbhYoga to 1 on entries covered by spans of yogas 16, 18 and 26, and
		/// to 2 for yogas 0, 5, 8, 9, 12 and 14. Each group has its own control slot, and both
		/// depend on slot 20. A span is a run of transit rows with that yoga and consecutive SrNo.
		/// It starts at the SRDays of the row just before the run and ends at the SRDays of the
		/// run's last row, so a run with no predecessor row in the table is skipped.
		/// </summary>
		private void MarkParighVishkumbhYoga()
		{
			if (mmSpecialCheck[20] != 4)
			{
				if (mmSpecialCheck[13] != 4)
				{
					byte yoga = MuhurtaArray[0].Yoga;
					double span = 0.0;
					double startDay = 0.0;
					double endDay = 0.0;
					rowIndex = 1;
					int srNo;
					int lastIndex = 0;
					int step = 0;
					// The transit window runs from the sunrise of the first entry's day to the
					// sunrise of the entry at index Cntr.
					double fromDay = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
					double toDay = astronomy.SunRise(MuhurtaArray[Cntr].MuDayNum);
					DataTable transits = GetTransitTable(fromDay, toDay);
					yoga = Convert.ToByte(transits.Rows[0]["Yoga"]);
					// If the window opens inside yoga 18, its first row (SrNo 0) has no
					// predecessor and that span would be skipped, so the table is read again from
					// one day earlier.
					if (yoga == 18)
					{
						fromDay = astronomy.SunRise(MuhurtaArray[0].MuDayNum - 1.0);
						transits = GetTransitTable(fromDay, toDay);
					}
					int shift = 0;
					foreach (byte yogaNum in new byte[] { 16, 18, 26 })
					{
						yoga = yogaNum;
						DataRow[] yogaRows = transits.Select("Yoga=" + yoga, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
						DataRow[] previous = null;
						if (yogaRows.Length > 0)
						{
							for (int i = 0 ; i < yogaRows.Length ; i++)
							{
								srNo = Convert.ToInt32(yogaRows[i]["SrNo"]) - 1;
								previous = transits.Select("SrNo=" + srNo);
								if (previous.Length > 0)
								{
									startDay = Convert.ToDouble(previous[0]["SRDays"]);
									lastIndex = 0;
									step = 0;
									// Extends the run while SrNo rises by one per step. With SrNo
									// 10, 11, 12, 15 starting at i, srNo is 9, steps 1 to 3 match
									// 10 to 12, and step 4 expects 13, so lastIndex stops at the
									// row with 12. The first comparison always matches, so
									// lastIndex is at least i.
									for (int j = i ; j < yogaRows.Length ; j++)
									{
										step++;
										if (Convert.ToInt32(yogaRows[j]["SrNo"]) != srNo + step)
										{
											break;
										}
										lastIndex = j;
									}
									srNo = Convert.ToInt32(yogaRows[lastIndex]["SrNo"]);
									// Jumping i to lastIndex lets the loop's increment resume
									// after the run, so each run is handled once.
									i = lastIndex;
									previous = transits.Select("SrNo=" + srNo);
									if (previous.Length > 0)
									{
										endDay = Convert.ToDouble(previous[0]["SRDays"]);
										span = endDay - startDay;
										double markDay = 0.0;
										// Yoga 18 is marked only up to the midpoint of its span:
										// start 100.2 and end 101.0 give a markDay of 100.6. Yogas
										// 16 and 26 mark up to the span's end.
										if (yoga == 18)
										{
											markDay = startDay + span / 2.0;
										}
										else
										{
											markDay = endDay;
										}
										// The first entry k at or after startDay is the anchor.
										// rowIndex advances to the first entry not before markDay,
										// and entries k+1 through rowIndex get the flag; if the
										// anchor already lies at or past markDay, nothing is
										// flagged. Later entries also lie at or past markDay, so
										// for them the inner loops do nothing.
										for (int k = 0 ; k <= Cntr ; k++)
										{
											shift = 0;
											if (!(MuhurtaArray[k].MuDayNum < startDay))
											{
												rowIndex = k;
												while (markDay > MuhurtaArray[rowIndex].MuDayNum)
												{
													// markDay lies beyond the last entry, so every entry
													// after the anchor is flagged and k is set to Cntr
													// to end the outer loop.
													if (rowIndex == Cntr)
													{
														for (int m = k + 1 ; m <= Cntr ; m++) MuhurtaArray[m].Parigh_VishkumbhYoga = 1;
														k = Cntr;
														break;
													}
													rowIndex++;
													shift = rowIndex - k;
												}
												// When markDay falls strictly between two entries,
												// an entry is built by CopyMuhurtaArrayObject from
												// the entry it is inserted before and given markDay
												// as its time. The flagged range then ends exactly
												// at markDay, and Cntr grows so it stays the last
												// index of the list.
												if (markDay != MuhurtaArray[rowIndex].MuDayNum && rowIndex > k)
												{
													MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
													MuhurtaArray[rowIndex].MuDayNum = markDay;
													Cntr++;
												}
												while (rowIndex > k)
												{
													MuhurtaArray[rowIndex].Parigh_VishkumbhYoga = 1;
													rowIndex--;
												}
												// Moves k to the entry at markDay; the loop's k++
												// then continues after it.
												k += shift;
											}
										}
									}
								}
							}
						}
					}
				}
				// Uses the same span search and marking as the block above, with flag value 2.
				// Here markDay is a fixed offset after startDay rather than a point derived from
				// endDay.
				if (mmSpecialCheck[14] != 4)
				{
					byte yoga = MuhurtaArray[0].Yoga;
					double startDay = 0.0;
					double endDay = 0.0;
					rowIndex = 1;
					int srNo;
					int lastIndex = 0;
					int step = 0;
					double fromDay = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
					double toDay = astronomy.SunRise(MuhurtaArray[Cntr].MuDayNum);
					DataTable transits = GetTransitTable(fromDay, toDay);
					yoga = Convert.ToByte(transits.Rows[0]["Yoga"]);
					// The window is widened by a day when it opens in any of the six yogas,
					// because a run starting at the first row would have no predecessor.
					if (yoga == 0 || yoga == 14 || yoga == 5 || yoga == 9 || yoga == 8 || yoga == 12)
					{
						fromDay = astronomy.SunRise(MuhurtaArray[0].MuDayNum - 1.0);
						transits = GetTransitTable(fromDay, toDay);
					}
					int shift = 0;
					foreach (byte yogaNum in new byte[] { 0, 5, 8, 9, 12, 14 })
					{
						yoga = yogaNum;
						DataRow[] yogaRows = transits.Select("Yoga=" + yoga, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
						DataRow[] previous = null;
						if (yogaRows.Length > 0)
						{
							for (int i = 0 ; i < yogaRows.Length ; i++)
							{
								srNo = Convert.ToInt32(yogaRows[i]["SrNo"]) - 1;
								previous = transits.Select("SrNo=" + srNo);
								if (previous.Length > 0)
								{
									startDay = Convert.ToDouble(previous[0]["SRDays"]);
									lastIndex = 0;
									step = 0;
									for (int j = i ; j < yogaRows.Length ; j++)
									{
										step++;
										if (Convert.ToInt32(yogaRows[j]["SrNo"]) != srNo + step)
										{
											break;
										}
										lastIndex = j;
									}
									srNo = Convert.ToInt32(yogaRows[lastIndex]["SrNo"]);
									i = lastIndex;
									previous = transits.Select("SrNo=" + srNo);
									if (previous.Length > 0)
									{
										endDay = Convert.ToDouble(previous[0]["SRDays"]);
										double markDay = 0.0;
										// Offsets are in days: for a span starting at 200.0, yoga
										// 0 or 14 marks up to 200.05, yoga 8 up to 200.0833, and
										// yoga 12 up to 200.15.
										if (yoga == 0 || yoga == 14)
										{
											markDay = startDay + 0.05000000000000001;
										}
										else if (yoga == 5 || yoga == 9)
										{
											markDay = startDay + 0.10000000000000002;
										}
										else if (yoga == 8)
										{
											markDay = startDay + 0.08333333333333333;
										}
										else if (yoga == 12)
										{
											markDay = startDay + 0.15;
										}
										// Uses the same anchor, insert and flag steps as the first
										// block, with flag value 2.
										for (int k = 0 ; k <= Cntr ; k++)
										{
											shift = 0;
											if (!(MuhurtaArray[k].MuDayNum < startDay))
											{
												rowIndex = k;
												while (markDay > MuhurtaArray[rowIndex].MuDayNum)
												{
													if (rowIndex == Cntr)
													{
														for (int m = k + 1 ; m <= Cntr ; m++) MuhurtaArray[m].Parigh_VishkumbhYoga = 2;
														k = Cntr;
														break;
													}
													rowIndex++;
													shift = rowIndex - k;
												}
												if (markDay != MuhurtaArray[rowIndex].MuDayNum && rowIndex > k)
												{
													MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
													MuhurtaArray[rowIndex].MuDayNum = markDay;
													Cntr++;
												}
												while (rowIndex > k)
												{
													MuhurtaArray[rowIndex].Parigh_VishkumbhYoga = 2;
													rowIndex--;
												}
												k += shift;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets MahPakshFlag to 1 on entries covered by each month half whose slot in mmMahPaksh is
		/// not 4. The loop stops three slots short of the end of mmMahPaksh, and slots 24, 25 and
		/// 26 are read as controls. Spans are runs of consecutive SrNo found as in
		/// MarkParighVishkumbhYoga and are marked up to the run's end. The window is not widened,
		/// so a run starting at the first transit row has no predecessor and is skipped.
		/// </summary>
		private void MarkMahPaksh()
		{
			if (mmMahPaksh[26] != 4)
			{
				double fromDay = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
				double toDay = astronomy.SunRise(MuhurtaArray[Cntr].MuDayNum);
				DataTable transits = GetTransitTable(fromDay, toDay);
				for (int paksh = 0 ; paksh < mmMahPaksh.Length - 3 ; paksh++)
				{
					byte month = 0;
					byte startTithi = 0;
					byte endTithi = 0;
					byte leapMonth = 0;
					if (mmMahPaksh[paksh] != 4)
					{
						// Slot paksh selects month paksh/2, with the tithi 1–15 half for even
						// paksh and the 16–30 half for odd paksh. For example, paksh 5 gives month
						// 2, leapMonth 14 and tithi 16–30. When slot 25 is 0, that dark half
						// accepts Mah 15 (month + 13) instead of 14.
						month = (byte)Math.Floor(paksh / 2.0);
						leapMonth = (byte)(month + 12);
						if (paksh % 2 == 0)
						{
							startTithi = 1;
							endTithi = 15;
						}
						else
						{
							startTithi = 16;
							endTithi = 30;
						}
						if (mmMahPaksh[25] == 0 && startTithi > 15)
						{
							leapMonth = (byte)(month + 1 + 12);
						}
						double startDay = 0.0;
						double endDay = 0.0;
						rowIndex = 1;
						int srNo;
						int lastIndex = 0;
						int step = 0;
						int shift = 0;
						byte startSunSign = 0;
						byte endSunSign = 0;
						DataTable dataTable = transits;
						// Rows qualify when Mah equals month or leapMonth and Tithi lies inside
						// the half's range, sorted into time order for run detection.
						DataRow[] pakshRows = dataTable.Select(string.Concat(new object[]
						                                       {
						                                       	"(Mah=", month,
						                                       	" or Mah=", leapMonth,
						                                       	") and (Tithi>=", startTithi,
						                                       	" and Tithi<=", endTithi, ")"
						                                       }), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
						DataRow[] previous = null;
						if (pakshRows.Length > 0)
						{
							for (int i = 0 ; i < pakshRows.Length ; i++)
							{
								srNo = Convert.ToInt32(pakshRows[i]["SrNo"]) - 1;
								previous = transits.Select("SrNo=" + srNo);
								if (previous.Length > 0)
								{
									startDay = Convert.ToDouble(previous[0]["SRDays"]);
									// The sun sign is SunRasiNx / 3 + 1 with integer division, so
									// 0–2 give 1 and 10 gives 4. startSunSign comes from the row
									// before the run and endSunSign from the run's last row.
									startSunSign = (byte)(Convert.ToByte(previous[0]["SunRasiNx"]) / 3 + 1);
									lastIndex = 0;
									step = 0;
									for (int j = i ; j < pakshRows.Length ; j++)
									{
										step++;
										if (Convert.ToInt32(pakshRows[j]["SrNo"]) != srNo + step)
										{
											break;
										}
										lastIndex = j;
									}
									srNo = Convert.ToInt32(pakshRows[lastIndex]["SrNo"]);
									i = lastIndex;
									previous = transits.Select("SrNo=" + srNo);
									if (previous.Length > 0)
									{
										endDay = Convert.ToDouble(previous[0]["SRDays"]);
										endSunSign = (byte)(Convert.ToByte(previous[0]["SunRasiNx"]) / 3 + 1);
										double markDay = endDay;
										bool allowed = true;
										// When slot 24 is not 4, a span of month 0, 2, 3, 5, 6, 7,
										// 9 or 10 is skipped if the sun sign at either end equals
										// the value paired with that month below. Months 1, 4, 8
										// and 11 are never skipped.
										if (mmMahPaksh[24] != 4)
										{
											if (month == 0)
											{
												if (startSunSign == 1 || endSunSign == 1)
												{
													allowed = false;
												}
											}
											else if (month == 2)
											{
												if (startSunSign == 2 || endSunSign == 2)
												{
													allowed = false;
												}
											}
											else if (month == 3)
											{
												if (startSunSign == 4 || endSunSign == 4)
												{
													allowed = false;
												}
											}
											else if (month == 5)
											{
												if (startSunSign == 5 || endSunSign == 5)
												{
													allowed = false;
												}
											}
											else if (month == 6)
											{
												if (startSunSign == 7 || endSunSign == 7)
												{
													allowed = false;
												}
											}
											else if (month == 7)
											{
												if (startSunSign == 6 || endSunSign == 6)
												{
													allowed = false;
												}
											}
											else if (month == 9)
											{
												if (startSunSign == 10 || endSunSign == 10)
												{
													allowed = false;
												}
											}
											else if (month == 10)
											{
												if (startSunSign == 9 || endSunSign == 9)
												{
													allowed = false;
												}
											}
										}
										if (allowed)
										{
											// Uses the same anchor, insert and flag procedure as
											// MarkParighVishkumbhYoga, with markDay at the run's
											// end.
											for (int k = 0 ; k <= Cntr ; k++)
											{
												shift = 0;
												if (!(MuhurtaArray[k].MuDayNum < startDay))
												{
													rowIndex = k;
													while (markDay > MuhurtaArray[rowIndex].MuDayNum)
													{
														if (rowIndex == Cntr)
														{
															for (int m = k + 1 ; m <= Cntr ; m++) MuhurtaArray[m].MahPakshFlag = 1;
															k = Cntr;
															break;
														}
														rowIndex++;
														shift = rowIndex - k;
													}
													if (markDay != MuhurtaArray[rowIndex].MuDayNum && rowIndex > k)
													{
														MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
														MuhurtaArray[rowIndex].MuDayNum = markDay;
														Cntr++;
													}
													while (rowIndex > k)
													{
														MuhurtaArray[rowIndex].MahPakshFlag = 1;
														rowIndex--;
													}
													k += shift;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Runs up to four independent passes over MuhurtaArray, one day at a time between
		/// sunrises. The RahuKaal, GulikKaal and YumghantakKaal passes each flag one eighth of
		/// daylight, and the last pass gives a Chaughariya number to each of eight day and eight
		/// night parts. A day is processed only when loop index i reaches the first entry at or
		/// after that day's following sunrise. The window is then placed, a boundary entry is
		/// inserted when needed, and the next day's values are recomputed from entry i.
		/// </summary>
		private void MarkChaugharia()
		{
			if (mmChaugharia[10] != 4)
			{
				double sunRise = 0.0;
				double nextSunRise = 0.0;
				double sunSet = 0.0;
				double dayLength = 0.0;
				double rahuStart = 0.0;
				double rahuEnd = 0.0;
				double gulikStart = 0.0;
				double gulikEnd = 0.0;
				double yamStart = 0.0;
				double yamEnd = 0.0;
				byte weekDay = 0;
				if (mmChaugharia[7] != 4)
				{
					// Indexed by the weekday, taken as the truncated Modulo of sunrise plus
					// Zone/360. Each value is how many eighths of daylight pass before the Rahu
					// window opens.
					byte[] rahuParts = new byte[8] {
						2, 7, 1, 6, 4, 5, 3, 2
					};
					sunRise = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
					// nextSunRise comes from calling SunRise on the sunrise offset by Zone/360
					// plus 1.5 days, and it marks the end of the day being processed.
					nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
					sunSet = astronomy.SunSet(sunRise);
					dayLength = astronomy.TimeNum(sunSet) - astronomy.TimeNum(sunRise);
					weekDay = (byte)Astronomy.Modulo(sunRise + this.Zone / 360.0, 7.0);
					// With dayLength 12 and a table value of 7, rahuStart is sunrise + 12/8*7/24 =
					// sunrise + 0.4375, and rahuEnd lies 12/8/24 = 0.0625 later.
					rahuStart = dayLength / 8.0 * (double)rahuParts[(int)weekDay] / 24.0 + sunRise;
					rahuEnd = rahuStart + dayLength / 8.0 / 24.0;
					this.rowIndex = 0;
					int i;
					for (i = 1 ; i <= Cntr ; i++)
					{
						if (!(nextSunRise > MuhurtaArray[i].MuDayNum))
						{
							// Stops rowIndex at the first entry of the day not before rahuStart,
							// or at i.
							while (rahuStart > MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex < i)
							{
								this.rowIndex++;
							}
							// If rahuStart falls before that entry, an entry at rahuStart is
							// inserted, built from the entry it precedes. i and rowIndex then move
							// up one so they point at the same entries as before, and the inserted
							// start entry itself stays unflagged.
							if (rahuStart < MuhurtaArray[this.rowIndex].MuDayNum)
							{
								MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
								MuhurtaArray[this.rowIndex].MuDayNum = rahuStart;
								Cntr++;
								i++;
								this.rowIndex++;
							}
							// Flags each entry from there whose time is at or before rahuEnd; this
							// loop is bounded by rahuEnd, not by i.
							while (MuhurtaArray[this.rowIndex].MuDayNum <= rahuEnd)
							{
								MuhurtaArray[this.rowIndex].RahuKaal = 1;
								this.rowIndex++;
							}
							if (this.rowIndex > 0)
							{
								if (rahuEnd < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - rahuEnd < 1E-06 && rahuEnd > MuhurtaArray[this.rowIndex - 1].MuDayNum && rahuEnd - MuhurtaArray[this.rowIndex - 1].MuDayNum < 1E-06)
								{
									MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
									MuhurtaArray[this.rowIndex].MuDayNum = rahuEnd;
									MuhurtaArray[this.rowIndex].RahuKaal = 1;
									Cntr++;
									i++;
								}
							}
							else
							{
								if (rahuEnd < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - rahuEnd < 1E-06)
								{
									MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
									MuhurtaArray[this.rowIndex].MuDayNum = rahuEnd;
									MuhurtaArray[this.rowIndex].RahuKaal = 1;
									Cntr++;
									i++;
								}
							}
							// Restarts from entry i: sunrise is taken 0.001 day past its time,
							// then sunset, weekday and the window are recomputed for that day.
							this.rowIndex = i;
							sunRise = astronomy.SunRise(MuhurtaArray[i].MuDayNum + 0.001);
							nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
							sunSet = astronomy.SunSet(sunRise);
							dayLength = astronomy.TimeNum(sunSet) - astronomy.TimeNum(sunRise);
							weekDay = (byte)Astronomy.Modulo(sunRise + this.Zone / 360.0, 7.0);
							rahuStart = dayLength / 8.0 * (double)rahuParts[(int)weekDay] / 24.0 + sunRise;
							rahuEnd = rahuStart + dayLength / 8.0 / 24.0;
						}
					}
				}
				if (mmChaugharia[8] != 4)
				{
					sunRise = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
					nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
					sunSet = astronomy.SunSet(sunRise);
					dayLength = astronomy.TimeNum(sunSet) - astronomy.TimeNum(sunRise);
					// This weekday is Truncate(sunrise + Zone/360) - 2 taken modulo 7, plus 1, so
					// it counts from 1, unlike the index used for Rahu.
					weekDay = (byte)(Astronomy.Modulo(Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
					// Gulik opens (13 - weekDay) % 7 eighths after sunrise: weekDay 1 gives 5,
					// weekDay 6 gives 0, and weekDay 7 gives 6.
					gulikStart = dayLength / 8.0 * (double)((14 - (int)weekDay - 1) % 7) / 24.0 + sunRise;
					gulikEnd = gulikStart + dayLength / 8.0 / 24.0;
					this.rowIndex = 0;
					int i;
					// Uses the same per-day scan, start insertion and flagging as the RahuKaal
					// pass, setting GulikKaal.
					for (i = 1 ; i <= Cntr ; i++)
					{
						if (!(nextSunRise > MuhurtaArray[i].MuDayNum))
						{
							while (gulikStart > MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex < i)
							{
								this.rowIndex++;
							}
							if (gulikStart < MuhurtaArray[this.rowIndex].MuDayNum)
							{
								MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
								MuhurtaArray[this.rowIndex].MuDayNum = gulikStart;
								Cntr++;
								i++;
								this.rowIndex++;
							}
							while (MuhurtaArray[this.rowIndex].MuDayNum <= gulikEnd)
							{
								MuhurtaArray[this.rowIndex].GulikKaal = 1;
								this.rowIndex++;
							}
							if (this.rowIndex > 0)
							{
								if (gulikEnd < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - gulikEnd < 1E-06 && gulikEnd > MuhurtaArray[this.rowIndex - 1].MuDayNum && gulikEnd - MuhurtaArray[this.rowIndex - 1].MuDayNum < 1E-06)
								{
									MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
									MuhurtaArray[this.rowIndex].MuDayNum = gulikEnd;
									MuhurtaArray[this.rowIndex].GulikKaal = 1;
									Cntr++;
									i++;
								}
							}
							else
							{
								if (gulikEnd < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - gulikEnd < 1E-06)
								{
									MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
									MuhurtaArray[this.rowIndex].MuDayNum = gulikEnd;
									MuhurtaArray[this.rowIndex].GulikKaal = 1;
									Cntr++;
									i++;
								}
							}
							this.rowIndex = i;
							sunRise = astronomy.SunRise(MuhurtaArray[i].MuDayNum + 0.001);
							nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
							sunSet = astronomy.SunSet(sunRise);
							dayLength = astronomy.TimeNum(sunSet) - astronomy.TimeNum(sunRise);
							weekDay = (byte)(Astronomy.Modulo(Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
							gulikStart = dayLength / 8.0 * (double)((14 - (int)weekDay - 1) % 7) / 24.0 + sunRise;
							gulikEnd = gulikStart + dayLength / 8.0 / 24.0;
						}
					}
				}
				if (mmChaugharia[9] != 4)
				{
					sunRise = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
					nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
					sunSet = astronomy.SunSet(sunRise);
					dayLength = astronomy.TimeNum(sunSet) - astronomy.TimeNum(sunRise);
					weekDay = (byte)(Astronomy.Modulo(Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
					// Yam opens (11 - weekDay) % 7 eighths after sunrise: weekDay 1 gives 3,
					// weekDay 4 gives 0, and weekDay 7 gives 4.
					yamStart = dayLength / 8.0 * (double)((12 - (int)weekDay - 1) % 7) / 24.0 + sunRise;
					yamEnd = yamStart + dayLength / 8.0 / 24.0;
					this.rowIndex = 0;
					int i;
					// Uses the same per-day scan as the RahuKaal pass, setting YumghantakKaal.
					for (i = 1 ; i <= Cntr ; i++)
					{
						if (!(nextSunRise > MuhurtaArray[i].MuDayNum))
						{
							while (yamStart > MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex < i)
							{
								this.rowIndex++;
							}
							if (yamStart < MuhurtaArray[this.rowIndex].MuDayNum)
							{
								MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
								MuhurtaArray[this.rowIndex].MuDayNum = yamStart;
								Cntr++;
								i++;
								this.rowIndex++;
							}
							while (MuhurtaArray[this.rowIndex].MuDayNum <= yamEnd)
							{
								MuhurtaArray[this.rowIndex].YumghantakKaal = 1;
								this.rowIndex++;
							}
							if (this.rowIndex > 0)
							{
								if (yamEnd < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - yamEnd < 1E-06 && yamEnd > MuhurtaArray[this.rowIndex - 1].MuDayNum && yamEnd - MuhurtaArray[this.rowIndex - 1].MuDayNum < 1E-06)
								{
									MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
									MuhurtaArray[this.rowIndex].MuDayNum = yamEnd;
									MuhurtaArray[this.rowIndex].YumghantakKaal = 1;
									Cntr++;
									i++;
								}
							}
							else
							{
								if (yamEnd < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - yamEnd < 1E-06)
								{
									MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
									MuhurtaArray[this.rowIndex].MuDayNum = yamEnd;
									MuhurtaArray[this.rowIndex].YumghantakKaal = 1;
									Cntr++;
									i++;
								}
							}
							this.rowIndex = i;
							sunRise = astronomy.SunRise(MuhurtaArray[i].MuDayNum + 0.001);
							nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
							sunSet = astronomy.SunSet(sunRise);
							dayLength = astronomy.TimeNum(sunSet) - astronomy.TimeNum(sunRise);
							weekDay = (byte)(Astronomy.Modulo(Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
							yamStart = dayLength / 8.0 * (double)((12 - (int)weekDay - 1) % 7) / 24.0 + sunRise;
							yamEnd = yamStart + dayLength / 8.0 / 24.0;
						}
					}
				}
				// Runs when any of slots 0 to 6 is not 4. Each entry of the day gets the number of
				// the part whose end it lies at or before.
				if (mmChaugharia[0] != 4 || mmChaugharia[1] != 4 || mmChaugharia[2] != 4 || mmChaugharia[3] != 4 || mmChaugharia[4] != 4 || mmChaugharia[5] != 4 || mmChaugharia[6] != 4)
				{
					short step;
					byte chaughariya = 0;
					byte part;
					double partLength = 0.0;
					double dayStart = 0.0;
					sunRise = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
					sunSet = astronomy.SunSet(sunRise);
					weekDay = (byte)(Astronomy.Modulo(Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
					nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
					// dayStart keeps the day's sunrise, because sunRise is reused below as a
					// cursor that moves to the end of each part.
					dayStart = sunRise;
					this.rowIndex = 0;
					int i;
					for (i = 1 ; i <= Cntr ; i++)
					{
						if (!(MuhurtaArray[i].MuDayNum < nextSunRise))
						{
							for (int half = 0 ; half < 2 ; half++)
							{
								if (half == 0)
								{
									// The day half is split into eight equal parts between sunrise
									// and sunset, and the numbers step by 5 modulo 7.
									partLength = (sunSet - sunRise) / 8.0;
									step = 5;
								}
								else
								{
									// The night half runs from sunset to one day after dayStart.
									// The weekday base moves back 3 (a result of 0 becomes 7), and
									// the numbers step by 4.
									partLength = (dayStart + 1.0 - sunSet) / 8.0;
									sunRise = sunSet;
									step = 4;
									weekDay = (byte)Astronomy.Modulo((double)weekDay - 3.0, 7.0);
									if (weekDay == 0)
									{
										weekDay = 7;
									}
								}
								for (part = 1 ; part <= 8 ; part++)
								{
									chaughariya = part;
									sunRise += partLength;
									// With weekDay 2 in the day half, parts 1 to 4 give 2, 7, 12
									// and 17 before Modulo, which are stored as 3, 1, 6 and 4
									// after the +1.
									chaughariya = (byte)Astronomy.Modulo((double)weekDay + (double)step * ((double)chaughariya - 1.0), 7.0);
									// Entries up to this part's end, and below i, take its number.
									// rowIndex carries over, so the next part continues where this
									// one stopped.
									while (sunRise >= MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex < i)
									{
										MuhurtaArray[this.rowIndex].Chaughariya = (byte)(chaughariya + 1);
										this.rowIndex++;
									}
									if (this.rowIndex > 0)
									{
										if (sunRise < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - sunRise < 1E-06 && sunRise > MuhurtaArray[this.rowIndex - 1].MuDayNum && sunRise - MuhurtaArray[this.rowIndex - 1].MuDayNum < 1E-06)
										{
											MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
											MuhurtaArray[this.rowIndex].MuDayNum = sunRise;
											MuhurtaArray[this.rowIndex].Chaughariya = (byte)(chaughariya + 1);
											Cntr++;
											i++;
											this.rowIndex++;
										}
									}
									else
									{
										if (sunRise < MuhurtaArray[this.rowIndex].MuDayNum && MuhurtaArray[this.rowIndex].MuDayNum - sunRise < 1E-06)
										{
											MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[this.rowIndex]));
											MuhurtaArray[this.rowIndex].MuDayNum = sunRise;
											MuhurtaArray[this.rowIndex].Chaughariya = (byte)(chaughariya + 1);
											Cntr++;
											i++;
											this.rowIndex++;
										}
									}
								}
							}
							// The next day starts from entry i, with sunrise recomputed 0.001 day
							// after its time and dayStart reset to that sunrise.
							this.rowIndex = i;
							sunRise = astronomy.SunRise(MuhurtaArray[i].MuDayNum + 0.001);
							sunSet = astronomy.SunSet(sunRise);
							weekDay = (byte)(Astronomy.Modulo(Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
							nextSunRise = astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
							dayStart = sunRise;
						}
					}
				}
			}
		}
	}
}
