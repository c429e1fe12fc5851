/*
 * Splits the shared MuhurtaArray timeline at computed boundary times and sets per-row flags for
 * paad vedh, kranti samya and five baan periods. Every method uses the same approach: find where a
 * boundary time falls among rows kept in ascending MuDayNum order, insert a copy of the
 * neighbouring row restamped with that time, and flag the rows between two such boundaries.
 * Boundaries come from moon and planet longitudes, from the TransitKrantiSamya table, or from the
 * Date and SunDeg records of stream 2 of binaryFile. Cntr is raised on every insert so that loops
 * bounded by it stay in step with the list, and the baan methods restore the stream 2 position
 * when they finish.
 */
using System;
using System.Data;
using System.Globalization;
namespace DallaRa
{
	public partial class MuhurtaProcess
	{
		/// <summary>
		/// Finds five moon times, searching from two days before the row at index: entry into
		/// moonNakshatra, each later quarter of it, and the exit. Moon quarter k (0 to 3) is paired
		/// with the planet's pada 3-k of nakshatra, and a quarter's rows get PaadVedh = planet when
		/// the planet is in that pada at either end of the quarter. The rowIndex field carries over
		/// from block to block and only moves forward after the first block.
		/// </summary>
		private void MarkPaadVedh (byte planet, byte nakshatra, byte moonNakshatra, int index)
		{
			double dayNum = MuhurtaArray[index].MuDayNum;
			// A nakshatra spans 40/3 degrees, so moonNakshatra 5 starts at 66.667 degrees.
			double moonStart = moonNakshatra * 40 / 3d;
			Panchang panchang = new Panchang();
			astronomy = new Astronomy();
			// Because the search starts two days back, pada1Time can fall before the row at index,
			// which is why the first block can rewind rowIndex.
			double pada1Time = panchang.CalculateTransit(dayNum - 2d, moonStart, 2, 1);
			double pada1Deg = astronomy.CalcDegreePanchang(planet, pada1Time);
			// A pada is 10/3 degrees, so deg*3/10 counts padas from 0 degrees and %4 gives the
			// pada within its nakshatra: 47.5 gives 14.25, then 14, then 2 (third pada), and the
			// nakshatra below is floor(47.5*3/40) = 3.
			int pada1 = Convert.ToInt32(Math.Floor(pada1Deg * 3d / 10d)) % 4;
			// Each search starts from the previous crossing time and targets the next quarter
			// boundary, 10/3 degrees further on.
			double pada2Time = panchang.CalculateTransit(pada1Time, moonStart + 3.3333333333333335, 2, 1);
			double pada2Deg = astronomy.CalcDegreePanchang(planet, pada2Time);
			int pada2 = Convert.ToInt32(Math.Floor(pada2Deg * 3d / 10d)) % 4;
			double pada3Time = panchang.CalculateTransit(pada2Time, moonStart + 6.666666666666667, 2, 1);
			double pada3Deg = astronomy.CalcDegreePanchang(planet, pada3Time);
			int pada3 = Convert.ToInt32(Math.Floor(pada3Deg * 3d / 10d)) % 4;
			double pada4Time = panchang.CalculateTransit(pada3Time, moonStart + 10d, 2, 1);
			double pada4Deg = astronomy.CalcDegreePanchang(planet, pada4Time);
			int pada4 = Convert.ToInt32(Math.Floor(pada4Deg * 3d / 10d)) % 4;
			double endTime = panchang.CalculateTransit(pada4Time, moonStart + 13.333333333333334, 2, 1);
			double endDeg = astronomy.CalcDegreePanchang(planet, endTime);
			int endPada = Convert.ToInt32(Math.Floor(endDeg * 3d / 10d)) % 4;
			rowIndex = index;

			// First moon quarter against the planet's fourth pada (index 3).
			if ((pada1 == 3 && Convert.ToByte(Math.Floor(pada1Deg * 3d / 40d)) == nakshatra) || (pada2 == 3 && Convert.ToByte(Math.Floor(pada2Deg * 3d / 40d)) == nakshatra)) {
				// Rewind to a row at or before pada1Time, stopping at row 0.
				while (MuhurtaArray[rowIndex].MuDayNum > pada1Time && rowIndex < Cntr - 1 && rowIndex > 0) {
					rowIndex--;
				}
				// Move to the first row at or after pada1Time, where a row less than 0.0002 below
				// it counts as already on it.
				while (MuhurtaArray[rowIndex].MuDayNum < pada1Time && rowIndex < Cntr - 1 && pada1Time - MuhurtaArray[rowIndex].MuDayNum > 0.0002) {
					rowIndex++;
				}
				if (rowIndex > 0) {
					// Split only when pada1Time lies strictly between two rows with more than
					// 0.0002 to each. The restamped copy is inserted before the later row, so
					// rowIndex then points at the boundary row.
					if (MuhurtaArray[rowIndex].MuDayNum > pada1Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada1Time && MuhurtaArray[rowIndex].MuDayNum - pada1Time > 0.0002 && pada1Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada1Time;
						Cntr++;
					}
				} else if (MuhurtaArray[rowIndex].MuDayNum > pada1Time && MuhurtaArray[rowIndex].MuDayNum - pada1Time > 0.0002) {
					MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
					MuhurtaArray[rowIndex].MuDayNum = pada1Time;
					Cntr++;
				}
				// Step past the boundary row, then flag the rows up to pada2Time.
				if (rowIndex < Cntr - 1) {
					rowIndex++;
					MuhurtaArray[rowIndex].PaadVedh = planet;
					while (MuhurtaArray[rowIndex].MuDayNum < pada2Time && rowIndex < Cntr - 1) {
						MuhurtaArray[rowIndex].PaadVedh = planet;
						rowIndex++;
					}
					// Split at pada2Time as well and flag the new row, so the flagged run ends at
					// that time and rowIndex is left just past it.
					if (MuhurtaArray[rowIndex].MuDayNum > pada2Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada2Time && MuhurtaArray[rowIndex].MuDayNum - pada2Time > 0.0002 && pada2Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada2Time;
						MuhurtaArray[rowIndex].PaadVedh = planet;
						Cntr++;
						rowIndex++;
					}
				}
			}

			// Second quarter against the third pada. The search starts from the current rowIndex
			// without rewinding, which relies on the boundary times rising.
			if ((pada2 == 2 && Convert.ToByte(Math.Floor(pada2Deg * 3d / 40d)) == nakshatra) || (pada3 == 2 && Convert.ToByte(Math.Floor(pada3Deg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[rowIndex].MuDayNum < pada2Time && rowIndex < Cntr - 1) {
					rowIndex++;
				}
				if (rowIndex > 0) {
					if (MuhurtaArray[rowIndex].MuDayNum > pada2Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada2Time && MuhurtaArray[rowIndex].MuDayNum - pada2Time > 0.0002 && pada2Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada2Time;
						Cntr++;
					}
				} else if (MuhurtaArray[rowIndex].MuDayNum > pada2Time && MuhurtaArray[rowIndex].MuDayNum - pada2Time > 0.0002) {
					MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
					MuhurtaArray[rowIndex].MuDayNum = pada2Time;
					Cntr++;
				}
				if (rowIndex < Cntr - 1) {
					rowIndex++;
					MuhurtaArray[rowIndex].PaadVedh = planet;
					while (MuhurtaArray[rowIndex].MuDayNum < pada3Time && rowIndex < Cntr - 1) {
						MuhurtaArray[rowIndex].PaadVedh = planet;
						rowIndex++;
					}
					if (MuhurtaArray[rowIndex].MuDayNum > pada3Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada3Time && MuhurtaArray[rowIndex].MuDayNum - pada3Time > 0.0002 && pada3Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada3Time;
						Cntr++;
						MuhurtaArray[rowIndex].PaadVedh = planet;
						rowIndex++;
					}
				}
			}

			// Third quarter against the second pada.
			if ((pada3 == 1 && Convert.ToByte(Math.Floor(pada3Deg * 3d / 40d)) == nakshatra) || (pada4 == 1 && Convert.ToByte(Math.Floor(pada4Deg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[rowIndex].MuDayNum < pada3Time && rowIndex < Cntr - 1) {
					rowIndex++;
				}
				if (rowIndex > 0) {
					if (MuhurtaArray[rowIndex].MuDayNum > pada3Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada3Time && MuhurtaArray[rowIndex].MuDayNum - pada3Time > 0.0002 && pada3Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada3Time;
						Cntr++;
					}
				} else if (MuhurtaArray[rowIndex].MuDayNum > pada3Time && MuhurtaArray[rowIndex].MuDayNum - pada3Time > 0.0002) {
					MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
					MuhurtaArray[rowIndex].MuDayNum = pada3Time;
					Cntr++;
				}
				if (rowIndex < Cntr - 1) {
					rowIndex++;
					MuhurtaArray[rowIndex].PaadVedh = planet;
					while (MuhurtaArray[rowIndex].MuDayNum < pada4Time && rowIndex < Cntr - 1) {
						MuhurtaArray[rowIndex].PaadVedh = planet;
						rowIndex++;
					}
					if (MuhurtaArray[rowIndex].MuDayNum > pada4Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada4Time && MuhurtaArray[rowIndex].MuDayNum - pada4Time > 0.0002 && pada4Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada4Time;
						MuhurtaArray[rowIndex].PaadVedh = planet;
						Cntr++;
						rowIndex++;
					}
				}
			}

			// Last quarter against the first pada, ending when the moon leaves the nakshatra.
			if ((pada4 == 0 && Convert.ToByte(Math.Floor(pada4Deg * 3d / 40d)) == nakshatra) || (endPada == 0 && Convert.ToByte(Math.Floor(endDeg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[rowIndex].MuDayNum < pada4Time && rowIndex < Cntr - 1) {
					rowIndex++;
				}
				if (rowIndex > 0) {
					if (MuhurtaArray[rowIndex].MuDayNum > pada4Time && MuhurtaArray[rowIndex - 1].MuDayNum < pada4Time && MuhurtaArray[rowIndex].MuDayNum - pada4Time > 0.0002 && pada4Time - MuhurtaArray[rowIndex - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
						MuhurtaArray[rowIndex].MuDayNum = pada4Time;
						Cntr++;
					}
				} else if (MuhurtaArray[rowIndex].MuDayNum > pada4Time && MuhurtaArray[rowIndex].MuDayNum - pada4Time > 0.0002) {
					MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
					MuhurtaArray[rowIndex].MuDayNum = pada4Time;
					Cntr++;
				}
				if (rowIndex < Cntr - 1) {
					rowIndex++;
					MuhurtaArray[rowIndex].PaadVedh = planet;
					// <= also flags a row stamped exactly at endTime.
					while (MuhurtaArray[rowIndex].MuDayNum <= endTime && rowIndex < Cntr - 1) {
						MuhurtaArray[rowIndex].PaadVedh = planet;
						rowIndex++;
					}
					// No split is made at endTime. A row less than 0.0002 past it is flagged
					// instead.
					if (MuhurtaArray[rowIndex].MuDayNum > endTime && MuhurtaArray[rowIndex - 1].MuDayNum < endTime && MuhurtaArray[rowIndex].MuDayNum - endTime <= 0.0002) {
						MuhurtaArray[rowIndex].PaadVedh = planet;
						rowIndex++;
					}
				}
			}
		}

		/// <summary>
		/// Sets KrantiSamya = 1 on rows covered by periods from the TransitKrantiSamya table. It
		/// uses the shared astronomy field, which MarkPaadVedh replaces with a new instance.
		/// </summary>
		private void MarkKrantiSamya ()
		{
			double firstSunRise = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
			double lastSunRise = astronomy.SunRise(MuhurtaArray[Cntr].MuDayNum);
			// The window ends at the first period ending after the last row's sunrise. Adding 1e-9
			// keeps that row inside the later EndDate<= test once the value is printed back into
			// SQL. If this lookup or the next one returns no rows, Rows[0] throws.
			string query = "Select top 1 * from TransitKrantiSamya  where EndDate>" + lastSunRise.ToString(CultureInfo.InvariantCulture) + " Order By EndDate";
			DataTable table = DBModule.GetDataTable(query, "LeoMaster", true);
			double rangeEnd = Convert.ToDouble(table.Rows[0]["EndDate"]) + 0.000000001;
			// The window starts at the period with the highest Sno that starts before the first
			// row's sunrise, less 1e-9 for the same reason.
			query = "Select top 1 * from TransitKrantiSamya  where StartDate<" + firstSunRise.ToString(CultureInfo.InvariantCulture) + " Order By Sno desc";
			table = DBModule.GetDataTable(query, "LeoMaster", true);
			double rangeStart = Convert.ToDouble(table.Rows[0]["StartDate"]) - 0.000000001;
			query = "Select * from TransitKrantiSamya  where StartDate>=" + rangeStart.ToString(CultureInfo.InvariantCulture) + "  and EndDate<=" + rangeEnd.ToString(CultureInfo.InvariantCulture) + " Order By Sno";
			DataTable periods = DBModule.GetDataTable(query, "LeoMaster", true);
			double startDate = 0;
			double endDate = 0;
			int advance = 0;
			int row;
			for (row = 0; row < periods.Rows.Count; row++) {
				startDate = Convert.ToDouble(periods.Rows[row]["StartDate"]);
				endDate = Convert.ToDouble(periods.Rows[row]["EndDate"]);
				int pos;
				for (pos = 0; pos <= Cntr; pos++) {
					advance = 0;
					// Rows before startDate are skipped. The first row at or after it handles the
					// period. Later rows past endDate do nothing, because the walk, the split and
					// the flagging loop are all skipped.
					if (!(MuhurtaArray[pos].MuDayNum < startDate)) {
						rowIndex = pos;
						// Split at startDate only when it lies strictly between this row and the
						// previous one and the period runs past this row. rowIndex then moves to
						// the original row.
						if (endDate > MuhurtaArray[rowIndex].MuDayNum && rowIndex < Cntr && startDate < MuhurtaArray[rowIndex].MuDayNum && rowIndex > 0 && startDate > MuhurtaArray[rowIndex - 1].MuDayNum) {
							MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
							MuhurtaArray[rowIndex].MuDayNum = startDate;
							Cntr++;
							rowIndex++;
						}
						// Walk to the first row at or after endDate. advance records how far the
						// walk went past pos.
						while (endDate > MuhurtaArray[rowIndex].MuDayNum) {
							// On reaching the last row, every row after pos is flagged and pos =
							// Cntr ends the scan.
							if (rowIndex == Cntr) {
								for (int k = pos + 1; k <= Cntr; k++) MuhurtaArray[k].KrantiSamya = 1;
								pos = Cntr;
								break;
							}
							rowIndex++;
							advance = rowIndex - pos;
						}
						// Split at endDate unless a row already sits exactly on it.
						if (endDate != MuhurtaArray[rowIndex].MuDayNum && rowIndex > pos) {
							MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
							MuhurtaArray[rowIndex].MuDayNum = endDate;
							Cntr++;
						}
						// Flags rows pos+1 through rowIndex, and leaves row pos, the startDate
						// boundary, unflagged.
						while (rowIndex > pos) {
							MuhurtaArray[rowIndex].KrantiSamya = 1;
							rowIndex--;
						}
						// Example: rows 1.0, 1.2, 1.4, 1.6 and a period from 1.1 to 1.5. At pos 1,
						// 1.1 is inserted and 1.5 is split in, giving 1.0, 1.1, 1.2, 1.4, 1.5,
						// 1.6. Rows 1.2, 1.4 and 1.5 are flagged, and pos jumps by 3.
						pos = pos + advance;
					}
				}
			}
		}

		/// <summary>
		/// Sets MrityuBaan from stream 2 records, where SunDeg%30%9 == 1 opens a period and the
		/// next record closes it. For example, SunDeg 28 gives 28%9 = 1.
		/// </summary>
		private void MarkMrityuBaan ()
		{
			// Positions stream 2 for the muhurta date range and saves the record number, which is
			// restored at the end.
			binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
			long savedRecord = binaryFile.CurrRec;
			int pos = 0;
			// lastDay is taken before any insert and stops the record scan.
			double lastDay = MuhurtaArray[Cntr].MuDayNum;
			// A first record already at the closing value means the period was running at the
			// start of the range. Rows before its date are flagged, and a flagged row is split in
			// at that date.
			if (binaryFile.N2TD.SunDeg % 30 % 9 == 2) {
				while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
					MuhurtaArray[pos].MrityuBaan = 1;
					pos++;
					if (pos > Cntr)
						break;
				}
				// The split is skipped when the flagging ran past the last row.
				if (pos < Cntr + 1) {
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					MuhurtaArray[pos].MrityuBaan = 1;
					pos++;
					Cntr++;
				}
			}
			while (binaryFile.N2TD.Date < lastDay) {
				if (binaryFile.N2TD.SunDeg % 30 % 9 == 1) {
					// Advance to the first row at or after the opening record's date and split
					// there. This method does not flag that row.
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum)
						pos++;
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					pos++;
					Cntr++;
					// Read the closing record. If none is left, the scan stops.
					if (!binaryFile.ReadForward((short)2))
						break;
					// Flag rows up to the closing record's date, then split in a flagged row at
					// that date.
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
						MuhurtaArray[pos].MrityuBaan = 1;
						pos++;
						if (pos > Cntr)
							break;
					}
					if (pos < Cntr + 1) {
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						MuhurtaArray[pos].MrityuBaan = 1;
						pos++;
						Cntr++;
					}
				}
				if (!binaryFile.ReadForward((short)2))
					break;
			}
			// Restores the saved position so later stream 2 readers continue from where they were.
			binaryFile.SetPosToRecordNo(savedRecord, 2);
		}

		/// <summary>
		/// Same as MarkMrityuBaan for AgniBaan, with 2 opening and 3 closing. Nothing is done when
		/// mmVastuSpecial[3] or mmVastuSpecial[4] equals 4.
		/// </summary>
		private void MarkAgniBaan ()
		{
			if (mmVastuSpecial[4] != 4 && mmVastuSpecial[3] != 4) {
				binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
				long savedRecord = binaryFile.CurrRec;
				int pos = 0;
				double lastDay = MuhurtaArray[Cntr].MuDayNum;
				if (binaryFile.N2TD.SunDeg % 30 % 9 == 3) {
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
						MuhurtaArray[pos].AgniBaan = 1;
						pos++;
						if (pos > Cntr)
							break;
					}
					if (pos < Cntr + 1) {
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						MuhurtaArray[pos].AgniBaan = 1;
						pos++;
						Cntr++;
					}
				}
				while (binaryFile.N2TD.Date < lastDay) {
					if (binaryFile.N2TD.SunDeg % 30 % 9 == 2) {
						while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum)
							pos++;
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						pos++;
						Cntr++;
						if (!binaryFile.ReadForward((short)2))
							break;
						while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
							MuhurtaArray[pos].AgniBaan = 1;
							pos++;
							if (pos > Cntr)
								break;
						}
						if (pos < Cntr + 1) {
							MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
							MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
							MuhurtaArray[pos].AgniBaan = 1;
							pos++;
							Cntr++;
						}
					}
					if (!binaryFile.ReadForward((short)2))
						break;
				}
				binaryFile.SetPosToRecordNo(savedRecord, 2);
			}
		}

		/// <summary>
		/// Same as MarkMrityuBaan for NripBaan, with 4 opening and 5 closing.
		/// </summary>
		private void MarkNripBaan ()
		{
			binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
			long savedRecord = binaryFile.CurrRec;
			int pos = 0;
			double lastDay = MuhurtaArray[Cntr].MuDayNum;
			if (binaryFile.N2TD.SunDeg % 30 % 9 == 5) {
				while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
					MuhurtaArray[pos].NripBaan = 1;
					pos++;
					if (pos > Cntr)
						break;
				}
				if (pos < Cntr + 1) {
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					MuhurtaArray[pos].NripBaan = 1;
					pos++;
					Cntr++;
				}
			}
			while (binaryFile.N2TD.Date < lastDay) {
				if (binaryFile.N2TD.SunDeg % 30 % 9 == 4) {
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum)
						pos++;
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					pos++;
					Cntr++;
					if (!binaryFile.ReadForward((short)2))
						break;
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
						MuhurtaArray[pos].NripBaan = 1;
						pos++;
						if (pos > Cntr)
							break;
					}
					if (pos < Cntr + 1) {
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						MuhurtaArray[pos].NripBaan = 1;
						pos++;
						Cntr++;
					}
				}
				if (!binaryFile.ReadForward((short)2))
					break;
			}
			binaryFile.SetPosToRecordNo(savedRecord, 2);
		}

		/// <summary>
		/// Same as MarkMrityuBaan for ChorBaan, with 6 opening and 7 closing. Nothing is done when
		/// mmYatra[5] or mmYatra[6] equals 4.
		/// </summary>
		private void MarkChorBaan ()
		{
			if (mmYatra[6] != 4 && mmYatra[5] != 4) {
				binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
				long savedRecord = binaryFile.CurrRec;
				int pos = 0;
				double lastDay = MuhurtaArray[Cntr].MuDayNum;
				if (binaryFile.N2TD.SunDeg % 30 % 9 == 7) {
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
						MuhurtaArray[pos].ChorBaan = 1;
						pos++;
						if (pos > Cntr)
							break;
					}
					if (pos < Cntr + 1) {
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						MuhurtaArray[pos].ChorBaan = 1;
						pos++;
						Cntr++;
					}
				}
				while (binaryFile.N2TD.Date < lastDay) {
					if (binaryFile.N2TD.SunDeg % 30 % 9 == 6) {
						while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum)
							pos++;
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						pos++;
						Cntr++;
						if (!binaryFile.ReadForward((short)2))
							break;
						while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
							MuhurtaArray[pos].ChorBaan = 1;
							pos++;
							if (pos > Cntr)
								break;
						}
						if (pos < Cntr + 1) {
							MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
							MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
							MuhurtaArray[pos].ChorBaan = 1;
							pos++;
							Cntr++;
						}
					}
					if (!binaryFile.ReadForward((short)2))
						break;
				}
				binaryFile.SetPosToRecordNo(savedRecord, 2);
			}
		}

		/// <summary>
		/// Same as MarkMrityuBaan for RogaBaan, with 8 opening and 0 closing, wrapping past the top
		/// of %9. For example, SunDeg 17 opens a period and SunDeg 27 closes one.
		/// </summary>
		private void MarkRogaBaan ()
		{
			binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
			long savedRecord = binaryFile.CurrRec;
			int pos = 0;
			double lastDay = MuhurtaArray[Cntr].MuDayNum;
			if (binaryFile.N2TD.SunDeg % 30 % 9 == 0) {
				while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
					MuhurtaArray[pos].RogaBaan = 1;
					pos++;
					if (pos > Cntr)
						break;
				}
				if (pos < Cntr + 1) {
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					MuhurtaArray[pos].RogaBaan = 1;
					pos++;
					Cntr++;
				}
			}
			while (binaryFile.N2TD.Date < lastDay) {
				if (binaryFile.N2TD.SunDeg % 30 % 9 == 8) {
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum)
						pos++;
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					pos++;
					Cntr++;
					if (!binaryFile.ReadForward((short)2))
						break;
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum) {
						MuhurtaArray[pos].RogaBaan = 1;
						pos++;
						if (pos > Cntr)
							break;
					}
					if (pos < Cntr + 1) {
						MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
						MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
						MuhurtaArray[pos].RogaBaan = 1;
						pos++;
						Cntr++;
					}
				}
				if (!binaryFile.ReadForward((short)2))
					break;
			}
			binaryFile.SetPosToRecordNo(savedRecord, 2);
		}
	}
}
