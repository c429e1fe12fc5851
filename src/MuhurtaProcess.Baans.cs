using System;
using System.Data;
using System.Globalization;
namespace DallaRa
{
	public partial class MuhurtaProcess
	{
		private void MarkPaadVedh (byte planet, byte nakshatra, byte moonNakshatra, int index)
		{
			double dayNum = MuhurtaArray[index].MuDayNum;
			double moonStart = moonNakshatra * 40 / 3d;
			Panchang panchang = new Panchang();
			astronomy = new Astronomy();
			double pada1Time = panchang.CalculateTransit(dayNum - 2d, moonStart, 2, 1);
			double pada1Deg = astronomy.CalcDegreePanchang(planet, pada1Time);
			int pada1 = Convert.ToInt32(Math.Floor(pada1Deg * 3d / 10d)) % 4;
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
			auxInt1 = index;

			if ((pada1 == 3 && Convert.ToByte(Math.Floor(pada1Deg * 3d / 40d)) == nakshatra) || (pada2 == 3 && Convert.ToByte(Math.Floor(pada2Deg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[auxInt1].MuDayNum > pada1Time && auxInt1 < Cntr - 1 && auxInt1 > 0) {
					auxInt1--;
				}
				while (MuhurtaArray[auxInt1].MuDayNum < pada1Time && auxInt1 < Cntr - 1 && pada1Time - MuhurtaArray[auxInt1].MuDayNum > 0.0002) {
					auxInt1++;
				}
				if (auxInt1 > 0) {
					if (MuhurtaArray[auxInt1].MuDayNum > pada1Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada1Time && MuhurtaArray[auxInt1].MuDayNum - pada1Time > 0.0002 && pada1Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada1Time;
						Cntr++;
					}
				} else if (MuhurtaArray[auxInt1].MuDayNum > pada1Time && MuhurtaArray[auxInt1].MuDayNum - pada1Time > 0.0002) {
					MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
					MuhurtaArray[auxInt1].MuDayNum = pada1Time;
					Cntr++;
				}
				if (auxInt1 < Cntr - 1) {
					auxInt1++;
					MuhurtaArray[auxInt1].PaadVedh = planet;
					while (MuhurtaArray[auxInt1].MuDayNum < pada2Time && auxInt1 < Cntr - 1) {
						MuhurtaArray[auxInt1].PaadVedh = planet;
						auxInt1++;
					}
					if (MuhurtaArray[auxInt1].MuDayNum > pada2Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada2Time && MuhurtaArray[auxInt1].MuDayNum - pada2Time > 0.0002 && pada2Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada2Time;
						MuhurtaArray[auxInt1].PaadVedh = planet;
						Cntr++;
						auxInt1++;
					}
				}
			}

			if ((pada2 == 2 && Convert.ToByte(Math.Floor(pada2Deg * 3d / 40d)) == nakshatra) || (pada3 == 2 && Convert.ToByte(Math.Floor(pada3Deg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[auxInt1].MuDayNum < pada2Time && auxInt1 < Cntr - 1) {
					auxInt1++;
				}
				if (auxInt1 > 0) {
					if (MuhurtaArray[auxInt1].MuDayNum > pada2Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada2Time && MuhurtaArray[auxInt1].MuDayNum - pada2Time > 0.0002 && pada2Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada2Time;
						Cntr++;
					}
				} else if (MuhurtaArray[auxInt1].MuDayNum > pada2Time && MuhurtaArray[auxInt1].MuDayNum - pada2Time > 0.0002) {
					MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
					MuhurtaArray[auxInt1].MuDayNum = pada2Time;
					Cntr++;
				}
				if (auxInt1 < Cntr - 1) {
					auxInt1++;
					MuhurtaArray[auxInt1].PaadVedh = planet;
					while (MuhurtaArray[auxInt1].MuDayNum < pada3Time && auxInt1 < Cntr - 1) {
						MuhurtaArray[auxInt1].PaadVedh = planet;
						auxInt1++;
					}
					if (MuhurtaArray[auxInt1].MuDayNum > pada3Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada3Time && MuhurtaArray[auxInt1].MuDayNum - pada3Time > 0.0002 && pada3Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada3Time;
						Cntr++;
						MuhurtaArray[auxInt1].PaadVedh = planet;
						auxInt1++;
					}
				}
			}

			if ((pada3 == 1 && Convert.ToByte(Math.Floor(pada3Deg * 3d / 40d)) == nakshatra) || (pada4 == 1 && Convert.ToByte(Math.Floor(pada4Deg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[auxInt1].MuDayNum < pada3Time && auxInt1 < Cntr - 1) {
					auxInt1++;
				}
				if (auxInt1 > 0) {
					if (MuhurtaArray[auxInt1].MuDayNum > pada3Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada3Time && MuhurtaArray[auxInt1].MuDayNum - pada3Time > 0.0002 && pada3Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada3Time;
						Cntr++;
					}
				} else if (MuhurtaArray[auxInt1].MuDayNum > pada3Time && MuhurtaArray[auxInt1].MuDayNum - pada3Time > 0.0002) {
					MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
					MuhurtaArray[auxInt1].MuDayNum = pada3Time;
					Cntr++;
				}
				if (auxInt1 < Cntr - 1) {
					auxInt1++;
					MuhurtaArray[auxInt1].PaadVedh = planet;
					while (MuhurtaArray[auxInt1].MuDayNum < pada4Time && auxInt1 < Cntr - 1) {
						MuhurtaArray[auxInt1].PaadVedh = planet;
						auxInt1++;
					}
					if (MuhurtaArray[auxInt1].MuDayNum > pada4Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada4Time && MuhurtaArray[auxInt1].MuDayNum - pada4Time > 0.0002 && pada4Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada4Time;
						MuhurtaArray[auxInt1].PaadVedh = planet;
						Cntr++;
						auxInt1++;
					}
				}
			}

			if ((pada4 == 0 && Convert.ToByte(Math.Floor(pada4Deg * 3d / 40d)) == nakshatra) || (endPada == 0 && Convert.ToByte(Math.Floor(endDeg * 3d / 40d)) == nakshatra)) {
				while (MuhurtaArray[auxInt1].MuDayNum < pada4Time && auxInt1 < Cntr - 1) {
					auxInt1++;
				}
				if (auxInt1 > 0) {
					if (MuhurtaArray[auxInt1].MuDayNum > pada4Time && MuhurtaArray[auxInt1 - 1].MuDayNum < pada4Time && MuhurtaArray[auxInt1].MuDayNum - pada4Time > 0.0002 && pada4Time - MuhurtaArray[auxInt1 - 1].MuDayNum > 0.0002) {
						MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
						MuhurtaArray[auxInt1].MuDayNum = pada4Time;
						Cntr++;
					}
				} else if (MuhurtaArray[auxInt1].MuDayNum > pada4Time && MuhurtaArray[auxInt1].MuDayNum - pada4Time > 0.0002) {
					MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
					MuhurtaArray[auxInt1].MuDayNum = pada4Time;
					Cntr++;
				}
				if (auxInt1 < Cntr - 1) {
					auxInt1++;
					MuhurtaArray[auxInt1].PaadVedh = planet;
					while (MuhurtaArray[auxInt1].MuDayNum <= endTime && auxInt1 < Cntr - 1) {
						MuhurtaArray[auxInt1].PaadVedh = planet;
						auxInt1++;
					}
					if (MuhurtaArray[auxInt1].MuDayNum > endTime && MuhurtaArray[auxInt1 - 1].MuDayNum < endTime && MuhurtaArray[auxInt1].MuDayNum - endTime <= 0.0002) {
						MuhurtaArray[auxInt1].PaadVedh = planet;
						auxInt1++;
					}
				}
			}
		}

		private void MarkKrantiSamya ()
		{
			double firstSunRise = astronomy.SunRise(MuhurtaArray[0].MuDayNum);
			double lastSunRise = astronomy.SunRise(MuhurtaArray[Cntr].MuDayNum);
			string query = "Select top 1 * from TransitKrantiSamya  where EndDate>" + lastSunRise.ToString(CultureInfo.InvariantCulture) + " Order By EndDate";
			DataTable table = DBModule.GetDataTable(query, "LeoMaster", true);
			double rangeEnd = Convert.ToDouble(table.Rows[0]["EndDate"]) + 0.000000001;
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
					if (!(MuhurtaArray[pos].MuDayNum < startDate)) {
						auxInt1 = pos;
						if (endDate > MuhurtaArray[auxInt1].MuDayNum && auxInt1 < Cntr && startDate < MuhurtaArray[auxInt1].MuDayNum && auxInt1 > 0 && startDate > MuhurtaArray[auxInt1 - 1].MuDayNum) {
							MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
							MuhurtaArray[auxInt1].MuDayNum = startDate;
							Cntr++;
							auxInt1++;
						}
						while (endDate > MuhurtaArray[auxInt1].MuDayNum) {
							if (auxInt1 == Cntr) {
								for (int k = pos + 1; k <= Cntr; k++) MuhurtaArray[k].KrantiSamya = 1;
								pos = Cntr;
								break;
							}
							auxInt1++;
							advance = auxInt1 - pos;
						}
						if (endDate != MuhurtaArray[auxInt1].MuDayNum && auxInt1 > pos) {
							MuhurtaArray.Insert(auxInt1, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[auxInt1]));
							MuhurtaArray[auxInt1].MuDayNum = endDate;
							Cntr++;
						}
						while (auxInt1 > pos) {
							MuhurtaArray[auxInt1].KrantiSamya = 1;
							auxInt1--;
						}
						pos = pos + advance;
					}
				}
			}
		}

		private void MarkMrityuBaan ()
		{
			binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
			long savedRecord = binaryFile.CurrRec;
			int pos = 0;
			double lastDay = MuhurtaArray[Cntr].MuDayNum;
			if (binaryFile.N2TD.SunDeg % 30 % 9 == 2) {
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
			while (binaryFile.N2TD.Date < lastDay) {
				if (binaryFile.N2TD.SunDeg % 30 % 9 == 1) {
					while (binaryFile.N2TD.Date > MuhurtaArray[pos].MuDayNum)
						pos++;
					MuhurtaArray.Insert(pos, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[pos]));
					MuhurtaArray[pos].MuDayNum = binaryFile.N2TD.Date;
					pos++;
					Cntr++;
					if (!binaryFile.ReadForward((short)2))
						break;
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
			binaryFile.SetPosToRecordNo(savedRecord, 2);
		}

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
