/*
 * Turns the shared chart in GlobalFunction.ActiveSet into per-planet index tables that callers
 * receive through out arrays. The inputs are planet longitudes, signs, combustion flags, dignity
 * codes and birth time. Each method allocates its output arrays first and fills them inside a try
 * block whose catch discards the exception, so a failure part-way leaves the unfilled entries at
 * zero. Most arrays are indexed by planet number from 1, with slot 0 unused or holding the
 * ascendant. The upagraha methods write intermediate times into the shared GlobalFunction.pd1 and
 * GlobalFunction.Lmt, and on success reset pd1 to the birth time. GetUpagrahaRasi wraps the
 * four-output upagraha calculation.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using Microsoft.VisualBasic;


namespace DallaRa
{
	/// <summary>
	/// Has no fields: every method builds its own Teva, Astronomy or House_KP helpers and reads
	/// only shared global chart state.
	/// </summary>
	public class Jamini
	{
        
		/// <summary>
		/// Ranks planets 1..7 by degree within their sign, highest first, so pKaraka[planet]
		/// receives its rank 1..7. Slots 8 and 9 are fixed to 8 and 9, and slot 0 stays 0. Example:
		/// if planet 3 sits at 29° and planet 1 at 25° within their signs, planet 3 gets 1 and
		/// planet 1 gets 2.
		/// </summary>
		public void CallKarakCalc(out short[] pKaraka)
		{
			double[] PD;
			sbyte i;

			pKaraka = new Int16[10];

			try {
				PD = new double[(7 + 1)];
				for (i = 1; i <= 7; i++) {
					// Reduces each longitude to its degree inside the sign, e.g. 95.5° becomes
					// 5.5°.
					PD[i] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30.0);
				}

				for (i = 1; i <= 7; i++) {
					// Selection pass: the strict > keeps the lowest-numbered planet on ties.
					double pdMax = PD[1];
					sbyte maxi = 1;

					sbyte j;
					for (j = 2; j <= 7; j++) {
						if (PD[j] > pdMax) {
							maxi = j;
							pdMax = PD[j];
						}
					}

					pKaraka[maxi] = i;
					// Marks the chosen planet as taken; -1 works because every unranked value is
					// at least 0.
					PD[maxi] = -1;
				}

				pKaraka[8] = 8;
				pKaraka[9] = 9;
			} catch (System.Exception ee) { }
		}

		/// <summary>
		/// Fills three tables for planets 1..9: pBaladi from 6° bands of the sign, pDeeptadi from
		/// combustion, dignity and house distance, and pSayanadi from a nakshatra/time formula.
		/// </summary>
		public void CallAvasthaCalc(out sbyte[] pBaladi, out sbyte[] pDeeptadi, out sbyte[] pSayanadi)
		{
			byte[] Rashi;
			double[] PD;
			Teva clsTeva = new Teva();
			sbyte i, Osum;
			sbyte val, ValLeng, Temp;
			Astronomy clsDob = new Astronomy();

			pBaladi = new sbyte[10];
			pDeeptadi = new sbyte[10];
			pSayanadi = new sbyte[10];

			try {
				Rashi = new byte[10];
				PD = new double[10];

				for (i = 1; i <= 9; i++) {
					PD[i] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30.0);
				}

				for (i = 1; i <= 9; i++) {
					// Splits the sign into five 6° bands numbered 0..4. When Rasi[i] is even the
					// order is reversed. Example: 29° gives band 4, which becomes 0 in an even
					// sign.
					val = (sbyte)Math.Floor(PD[i] / 6.0);
					sbyte t1 = (sbyte)(GlobalFunction.ActiveSet.Rasi[i] % 2);
					if (t1 == 0) {
						val = (sbyte)(4 - val);
					}
					pBaladi[i] = val;
				}

				// CalcDignity writes a dignity code per planet into Rashi, and the chain below
				// maps these codes.
				clsTeva.CalcDignity(ref Rashi, GlobalFunction.ActiveSet.Rasi);

				for (i = 1; i <= 9; i++) {
					val = 0;
					// Combustion overrides every dignity code. Codes 1, 2/3, 4, 6 and 7 map
					// directly; any other code falls through to the house-distance rule.
					if (GlobalFunction.ActiveSet.Combust[i] > 0) {
						val = 8;
					} else if (Rashi[i] == 1) {
						val = 0;
					} else if (Rashi[i] == 3 || Rashi[i] == 2) {
						val = 1;
					} else if (Rashi[i] == 4) {
						val = 2;
					} else if (Rashi[i] == 6) {
						val = 7;
					} else if (Rashi[i] == 7) {
						val = 6;
					} else {
						// Osum is the 1-based count from the sign in Rasi[0] to the planet's sign.
						// Example: Rasi[0]=3 and Rasi[i]=9 give 6+1=7, so val is 3.
						Osum = (sbyte)(Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[i] - GlobalFunction.ActiveSet.Rasi[0], 12.0) + 1);
						if (Osum == 1 || Osum == 8 || Osum == 10 || Osum == 11) {
							val = 5;
						} else if (Osum == 2 || Osum == 7 || Osum == 9 || Osum == 12) {
							val = 3;
						} else {
							val = 4;
						}
					}
					pDeeptadi[i] = val;
				}

				// Ghati is derived from birth date and time; the sbyte cast below discards its
				// fraction after the sum.
				double Ghati = clsDob.TimeToGhati(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);
				sbyte DOBNak = (sbyte)GlobalFunction.ActiveSet.Nakshatra[2];
				sbyte DOBRasi = (sbyte)GlobalFunction.ActiveSet.Rasi[0];
				for (i = 1; i <= 9; i++) {
					ValLeng = (sbyte)GlobalFunction.ActiveSet.Nakshatra[i];
					Temp = (sbyte)i;
					// ValTau is the 1-based 3⅓° segment of the sign; e.g. 5° gives floor(1.5+1)=2.
					sbyte ValTau = (sbyte)Math.Floor(PD[i] / 3.333333 + 1);
					// Multiplies nakshatra, planet number and segment, adds birth nakshatra (taken
					// from Nakshatra[2]), ghati and Rasi[0], and reduces the total modulo 12.
					ValLeng = (sbyte)Astronomy.Modulo((ValLeng * Temp * ValTau) + DOBNak + Ghati + DOBRasi - 1, 12.0);
					pSayanadi[i] = ValLeng;
				}
			} catch (System.Exception ee) { }
		}

		/// <summary>
		/// Produces pKIRAN, a ray value for planets 1..7 with 8 and 9 zero, and pISTR, which mixes
		/// a shadbala-derived score with the planet's position inside its bhava.
		/// </summary>
		public void CallRashmiCalc(out float[] pKIRAN, out float[] pISTR)
		{
			Teva clsTeva = new Teva();
			Astronomy ClsAstro = new Astronomy();
			House_KP ClsKP = new House_KP();

			// Multiplier table indexed by PlStatus, so every status value must fall in 0..8.
			float[] rVibra = { 0, 3, 2, 1.5f, 1.333333f, 1.2f, 1, 0.5F, 0.4F };
			// Reference longitude per planet; the planet's distance from it scales the rays.
			int[] kIRAN1 = { 0, 10, 33, 298, 165, 95, 357, 200, 75, 255 };
			// Maximum ray count per planet 1..7, reached at zero distance from the reference.
			byte[] wPlLocStatus = { 0, (byte)10, (byte)9, 5, 5, 7, 8, (byte)5 };

			byte i, j;
			double MaxDeg, Deg, Diff;
			byte Indx;

			byte[] Rashi2 = new byte[(12 + 1)];
			byte[] PlStatus = new byte[(7 + 1)];
			byte[] Rashi = new Byte[10];

			double[] SHADBALSTR = new double[7];

			double[] IstrDeg = new double[10];

			pKIRAN = new float[10];
			pISTR = new float[10];

			try {
				// Astro data and dignity are prepared first; shadbala is computed only when the
				// chart flag shows it has not been.
				ClsAstro.SetAstroData();
				clsTeva.CalcDignity(ref Rashi, GlobalFunction.ActiveSet.Rasi);

				if ((!GlobalFunction.ActiveSet.ShadbalaCalcFlag)) {
					ClsAstro.CalcShadbala();
				}

				// Fills ClsKP.bhavaStart and bhavaMiddle (1-based, 12 bhavas) from cusps 1 and 10;
				// the position loop below reads them.
				ClsKP.CalcBhavaChalit(GlobalFunction.ActiveSet.Cusp[1], GlobalFunction.ActiveSet.Cusp[10]);

				for (i = 0; i <= 6; i++) {
					// Row 19 of SHAD is read per planet; planet i+1 lands in 0-based slot i.
					SHADBALSTR[i] = GlobalFunction.ActiveSet.SHAD[19][(i + 1)];
				}

				for (i = 0; i <= 12; i++) {
					Rashi2[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] - 1);
				}

				// Dignity codes 0..3 are used directly as status. Higher codes become 6 minus the
				// temporary-friendship entry between the sign's lord and the planet.
				for (i = 1; i <= 7; i++) {
					if (Rashi[i] <= 3) {
						PlStatus[i] = Rashi[i];
					} else {
						PlStatus[i] = (byte)(6 - GlobalFunction.ActiveSet.FriendTemporary[Astronomy.RLord((byte)(Rashi2[i] + 1))][i]);
					}
				}

				for (i = 1; i <= 7; i++) {
					// Folds the distance to 0..180°, so rays fall linearly from full to zero.
					// Example: planet 2 (maximum 10) lying 90° away gets 10×90/180 = 5 before the
					// multiplier.
					Deg = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i] - kIRAN1[i], 360.0);
					if (Deg > 180.0) {
						Deg = 360.0 - Deg;
					}
					pKIRAN[i] = Convert.ToSingle(wPlLocStatus[i] * (180.0 - Deg) / 180.0);

					// Planets 6 and 7 keep their rays even when combust; the others drop to 0 when
					// Combust is positive.
					if (i != 7 && i != 6) {
						if (GlobalFunction.ActiveSet.Combust[i] <= 0) {
							pKIRAN[i] = (float)(rVibra[PlStatus[i]] * pKIRAN[i]);
						} else {
							pKIRAN[i] = 0;
						}
					} else {
						pKIRAN[i] = (float)(rVibra[PlStatus[i]] * pKIRAN[i]);
					}
				}

				pKIRAN[8] = 0;
				pKIRAN[9] = 0;

				// Each planet is matched to the first bhava j (stored at j+1) where it lies within
				// 30° after the start and before the middle. IstrDeg is the remaining distance to
				// the middle as a percentage of the start–middle span. Example: start 0°, middle
				// 20°, planet 5° gives floor(15×100/20)=75. If no bhava matches, IstrDeg stays 0.
				for (i = 1; i <= 9; i++) {
					for (j = 0; j <= 11; j++) {
						MaxDeg = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i] - ClsKP.bhavaStart[j + 1], 360.0);
						Diff = Astronomy.Modulo(ClsKP.bhavaMiddle[j + 1] - GlobalFunction.ActiveSet.PlanetDegree[i], 360.0);

						if (MaxDeg <= 30 && Diff <= 30) {
							IstrDeg[i] = Math.Floor(Diff * 100 / Astronomy.Modulo(ClsKP.bhavaMiddle[j + 1] - ClsKP.bhavaStart[j + 1], 360.0));
							break;
						}

						MaxDeg = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i] - ClsKP.bhavaMiddle[j + 1], 360.0);
						// Indx equals j+1, so bhavaStart[Indx % 12 + 1] is the next bhava's start,
						// wrapping from bhava 12 to 1.
						Indx = (byte)(Astronomy.Modulo(j, 12.0) + 1);

						if (Indx <= 12) {
							Diff = Astronomy.Modulo(ClsKP.bhavaStart[Indx % 12 + 1] - GlobalFunction.ActiveSet.PlanetDegree[i], 360.0);
							if (MaxDeg <= 30 && Diff <= 30) {
								// Second half of the bhava: percentage of the distance left to the
								// next start. Example: middle 20°, next start 40°, planet 30°
								// gives 50.
								IstrDeg[i] = Math.Floor(Diff * 100 / Astronomy.Modulo(ClsKP.bhavaStart[Indx % 12 + 1] - ClsKP.bhavaMiddle[j + 1], 360.0));
								break;
							}
						}
					}
				}

				for (i = 1; i <= 9; i++) {
					if (i <= 7) {
						// Maps the shadbala value linearly (7 becomes 50) and averages it with
						// IstrDeg. Planets 8 and 9 use IstrDeg alone.
						pISTR[i] = (float)Math.Floor((SHADBALSTR[(i - 1)] - 4) * 100 / 6);
						pISTR[i] = (float)Math.Floor((pISTR[i] + IstrDeg[i]) / 2);
					} else {
						pISTR[i] = Convert.ToSingle(IstrDeg[i]);
					}
				}
			} catch (System.Exception ee) { }
		}

		/// <summary>
		/// Computes six points, each returned as a 0-based sign index in pHLRasi and a degree
		/// within that sign in pHLDeg. Every point adds a multiple of the birth ghati to a base
		/// longitude.
		/// </summary>
		public void CallPranpadaCalc(out byte[] pHLRasi, out double[] pHLDeg)
		{
			Astronomy ClsAstro = new Astronomy();
			byte i;
			byte[] r = new Byte[(12 + 1)];
			double g, d, h;

			pHLRasi = new byte[6];
			pHLDeg = new double[6];

			try {
				double Ghati = ClsAstro.TimeToGhati(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);

				for (i = 0; i <= 12; i++) {
					r[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] - 1);
				}

				g = Ghati * 12;
				// The base longitude index is (r[0]+1) mod 2, so the parity of the ascendant sign
				// picks PlanetDegree[0] or [1]. Slot 4 adds Ghati×12.
				d = Astronomy.Modulo(Convert.ToDouble(g) + GlobalFunction.ActiveSet.PlanetDegree[(short)Astronomy.Modulo(r[0] + 1, 2.0)], 360.0);
				pHLRasi[4] = (byte)Math.Floor(d / 30);
				pHLDeg[4] = Astronomy.Modulo(d, 30.0);

				// Slot 5 starts from slot 4's longitude and mirrors it when its sign index is odd.
				// It adds or subtracts the ascendant longitude, itself mirrored for an odd r[0].
				// It subtracts when exactly one of the two signs is odd, and mirrors again if the
				// result lands in an odd sign.
				if (Astronomy.Modulo(pHLRasi[4], 2.0) == 1) {
					d = 360 - d;
				}

				if (Astronomy.Modulo(r[0], 2.0) == 1) {
					h = 360 - GlobalFunction.ActiveSet.PlanetDegree[0];
				} else {
					h = GlobalFunction.ActiveSet.PlanetDegree[0];
				}

				if (Astronomy.Modulo(pHLRasi[4], 2.0) + Astronomy.Modulo(r[0], 2.0) == 1) {
					d = Astronomy.Modulo(d - h, 360.0);
				} else {
					d = Astronomy.Modulo(d + h, 360.0);
				}

				if (Astronomy.Modulo(Math.Floor(d / 30), 2.0) == 1) {
					d = 360 - d;
				}

				pHLRasi[5] = (byte)Math.Floor(d / 30);
				pHLDeg[5] = Astronomy.Modulo(d, 30.0);

				// Slot 1 uses the same base with Ghati×6; slot 2 uses PlanetDegree[1] with
				// Ghati×30.
				d = Ghati * 6;
				d = Astronomy.Modulo(d + GlobalFunction.ActiveSet.PlanetDegree[(short)Astronomy.Modulo(r[0] + 1, 2.0)], 360.0);
				pHLRasi[1] = (byte)Math.Floor(d / 30);
				pHLDeg[1] = Astronomy.Modulo(d, 30.0);

				d = Ghati * 30;
				d = Astronomy.Modulo(d + GlobalFunction.ActiveSet.PlanetDegree[1], 360.0);
				pHLRasi[2] = (byte)Math.Floor(d / 30);
				pHLDeg[2] = Astronomy.Modulo(d, 30.0);

				// Slot 0 adds 120×(3 − r[1] mod 3); e.g. r[1]=4 adds 240°, and r[1]=6 adds 360°,
				// which wraps to nothing.
				d = Astronomy.Modulo(Ghati * 120 + GlobalFunction.ActiveSet.PlanetDegree[1] + 120 * (3 - Astronomy.Modulo(r[1], 3.0)), 360.0);
				pHLRasi[0] = (byte)Math.Floor(d / 30);
				pHLDeg[0] = Astronomy.Modulo(d, 30.0);

				// Finds, among planets 1..8, the one with the largest degree within its sign
				// (first wins ties) and keeps its full longitude in h. If none exceeds 0, h keeps
				// the ascendant-based value from above.
				d = 0;
				for (i = 1; i <= 8; i++) {
					if (Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30.0) > d) {
						d = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30.0);
						h = GlobalFunction.ActiveSet.PlanetDegree[i];
					}
				}

				// Slot 3 is that longitude ×9 modulo 360; e.g. 100° gives 180°, sign index 6 at
				// 0°.
				d = Astronomy.Modulo(h * 9, 360.0);
				pHLRasi[3] = (byte)Math.Floor(d / 30);
				pHLDeg[3] = Astronomy.Modulo(d, 30.0);
			} catch (System.Exception ee) { }
		}

		/// <summary>
		/// Returns 13 points: 0 is the ascendant, and 1..5 and 11 are ascendants cast at times
		/// derived from the birth day or night. 6..10 are a chain of fixed offsets and reflections
		/// from PlanetDegree[1], and 12 is fixed at 0. Exal and Plac flag points whose sign matches
		/// fixed tables.
		/// </summary>
		public void CallUpagrahaCalc(out double[] UPDEGREE, out byte[] UPPlnrashi, out byte[] Exal, out byte[] Plac)
		{
			Astronomy ClsAstro = new Astronomy();
			double[] PD = new Double[13];
			byte[] Mate1 = new Byte[(10 + 1)];
			byte[] Mate2 = new byte[(12 + 1)];
			byte[] sLord = new byte[(10 + 1)];

			TmType tr = new TmType();
			byte[] planets = new byte[(10 + 1)];
			byte[] PlanetOrder = new byte[(7 + 1)];
			double tm2, DOBNum;
			double Mandi, Kala, HlFactor, RashiFactor;
			short UPAddition, DowAddition, DayLordNUm, i;

			UPDEGREE = new double[13];
			UPPlnrashi = new byte[13];
			Exal = new byte[13];
			Plac = new byte[13];

			try {
				// Clears the shared OptSunRise option before sunrise and sunset are read; it stays
				// false after the call.
				GlobalFunction.ActiveSet.OptSunRise = false;

				double tStRiseGLeng = ClsAstro.TimeNum(ClsAstro.SunRise(GlobalFunction.ActiveSet.DayNum));
				double tStSetGLeng = ClsAstro.TimeNum(ClsAstro.SunSet(GlobalFunction.ActiveSet.DayNum));

				DOBNum = ClsAstro.DateToDayNum(GlobalFunction.ActiveSet.DOB) + 7306;
				DOBNum = DOBNum + (GlobalFunction.ActiveSet.TOB.Hour + ((GlobalFunction.ActiveSet.TOB.Minute + (GlobalFunction.ActiveSet.TOB.Second / 60.0)) / 60) + ((GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15) + GlobalFunction.ActiveSet.dTCor) / 24;

				for (i = 0; i <= 12; i++) {
					Mate2[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] - 1);
				}

				PD[0] = GlobalFunction.ActiveSet.PlanetDegree[0];
				PD[6] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[1] + 133.33333333, 360.0);
				PD[7] = Astronomy.Modulo(360 - PD[6], 360.0);
				PD[8] = Astronomy.Modulo(180 + PD[7], 360.0);
				PD[9] = Astronomy.Modulo(360 - PD[8], 360.0);
				PD[10] = Astronomy.Modulo(16.66666666 + PD[9], 360.0);

				// Slots 0..5 hold 99, which no sign index 0..11 can equal, so those points never
				// get Exal or Plac flags.
				for (i = 0; i <= 5; i++) {
					Mate1[i] = 99;
					sLord[i] = 99;
				}

				Mate1[6] = 4;
				Mate1[7] = 7;
				Mate1[8] = 2;
				Mate1[9] = 8;
				Mate1[10] = 10;

				sLord[6] = 10;
				sLord[7] = 1;
				sLord[8] = 8;
				sLord[9] = 2;
				sLord[10] = 4;

				planets[0] = 99;
				planets[1] = 10;
				planets[2] = 9;
				planets[3] = 7;
				planets[4] = 8;
				planets[5] = 2;
				planets[6] = 9;
				planets[7] = 2;
				planets[8] = 8;
				planets[9] = 3;
				planets[10] = 3;

				// Birth clock time in hours, corrected by (longitude − zone)/15 and TCor, and
				// stored in shared state. Example: 10:30 with longitude 75 and zone 82.5 gives
				// 10.0 plus TCor.
				GlobalFunction.Lmt = Convert.ToDouble(GlobalFunction.ActiveSet.TOB.Hour + (GlobalFunction.ActiveSet.TOB.Minute / 60.0) + (GlobalFunction.ActiveSet.TOB.Second / 3600.0) + ((GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15) + GlobalFunction.ActiveSet.TCor);

				// A birth between sunrise and sunset uses the day span from sunrise. Otherwise the
				// span is 24 minus the day length, starting at sunset.
				if (GlobalFunction.Lmt >= tStRiseGLeng && GlobalFunction.Lmt < tStSetGLeng) {
					UPAddition = 0;
				} else {
					UPAddition = 1;
				}

				RashiFactor = tStSetGLeng - tStRiseGLeng;
				if (UPAddition == 1) {
					RashiFactor = 24 - RashiFactor;
				}

				// Divides the active span into 8 parts.
				HlFactor = RashiFactor / 8;
				// Derives a weekday index from DayNum, shifted by zone/360. Night births shift it
				// by 4 more, modulo 7.
				DayLordNUm = (short)Astronomy.Modulo(GlobalFunction.ActiveSet.DayNum + GlobalFunction.ActiveSet.dZone / 360 - 1, 7.0);
				DowAddition = DayLordNUm;

				if (UPAddition == 1) {
					DowAddition = (short)Astronomy.Modulo(DayLordNUm + 4, 7.0);
				}

				tm2 = tStRiseGLeng;
				if (UPAddition == 1) {
					tm2 = tStSetGLeng;
				}

				PlanetOrder[1] = 6;
				PlanetOrder[2] = 0;
				PlanetOrder[3] = 2;
				PlanetOrder[4] = 4;
				PlanetOrder[5] = 3;

				// Each point's time is the end of part ((PlanetOrder[i] − DowAddition) mod 7)+1
				// after the span start. Example: 12 h day, sunrise 6, order 6, DowAddition 2 gives
				// 5×1.5+6 = 13.5 h.
				for (i = 1; i <= 5; i++) {
					Mandi = (Astronomy.Modulo(PlanetOrder[i] - DowAddition, 7.0) + 1) * HlFactor + tm2;

					// The time becomes a TmType, and Days turns it and the birth date into the
					// value CalcAscendant takes. pd1 mirrors each intermediate time.
					tr.NumToTmType(Mandi);

					Kala = ClsAstro.Days(GlobalFunction.ActiveSet.DOB, tr);
					GlobalFunction.pd1.hour = tr.Hour;
					GlobalFunction.pd1.min = tr.Minute;
					GlobalFunction.pd1.sec = tr.Second;

					// With an ayanamsa option set, the ascendant gets Lahiri ayanamsa and nutation
					// added and the selected ayanamsa subtracted.
					if (GlobalFunction.OptAyanamsaIndex > 0) {
						PD[i] = ClsAstro.CalcAscendant(Kala) + ClsAstro.LahiriAyanamsa(Kala) + ClsAstro.Nutation(Kala) - ClsAstro.SelectedAyanamsa(Kala, GlobalFunction.OptAyanamsaIndex);
					} else {
						PD[i] = ClsAstro.CalcAscendant(Kala);
					}
				}

				// PD[11] uses 30 parts and index ×4+2. Example: 12 h day, index 4, sunrise 6 gives
				// 18×0.4+6 = 13.2 h.
				HlFactor = RashiFactor / 30;
				Mandi = (Astronomy.Modulo(PlanetOrder[1] - DowAddition, 7.0) * 4 + 2) * HlFactor + tm2;
                tr.NumToTmType(Mandi);
				Kala = ClsAstro.Days(GlobalFunction.ActiveSet.DOB, tr);
				GlobalFunction.pd1.hour = tr.Hour;
				GlobalFunction.pd1.min = tr.Minute;
				GlobalFunction.pd1.sec = tr.Second;

				if (GlobalFunction.OptAyanamsaIndex > 0) {
					PD[11] = ClsAstro.CalcAscendant(Kala) + ClsAstro.LahiriAyanamsa(Kala) + ClsAstro.Nutation(Kala) - ClsAstro.SelectedAyanamsa(Kala, GlobalFunction.OptAyanamsaIndex);
				} else {
					PD[11] = ClsAstro.CalcAscendant(Kala);
				}

				PD[12] = 0.0;

				// UPDEGREE is the degree within the sign and UPPlnrashi the 0-based sign; PD[12]=0
				// yields sign 0 at 0°.
				for (i = 0; i <= 12; i++) {
					UPDEGREE[i] = Astronomy.Modulo(PD[i], 30.0);
					UPPlnrashi[i] = (byte)Math.Floor(Astronomy.Modulo(PD[i], 360.0) / 30);
				}

				// Exal is 1 on a Mate1 match, 7 on an sLord match, else 0. Plac is 2 on a planets
				// match. Points 11 and 12 keep 0.
				for (i = 0; i <= 10; i++) {
					if (UPPlnrashi[i] == Mate1[i]) {
						Exal[i] = 1;
					} else if (UPPlnrashi[i] == sLord[i]) {
						Exal[i] = 7;
					} else {
						Exal[i] = 0;
					}

					if (UPPlnrashi[i] == planets[i]) {
						Plac[i] = 2;
					} else {
						Plac[i] = 0;
					}
				}

				// Resets pd1 to the birth time after the intermediate times.
				GlobalFunction.pd1.hour = GlobalFunction.ActiveSet.TOB.Hour;
				GlobalFunction.pd1.min = GlobalFunction.ActiveSet.TOB.Minute;
				GlobalFunction.pd1.sec = GlobalFunction.ActiveSet.TOB.Second;
			} catch (System.Exception ee) { }
		}

		/// <summary>
		/// Returns 1-based sign numbers 1..12 for points 0..11 and forces point 12 to 0. Points the
		/// calculation never filled read as 1.
		/// </summary>
		internal void GetUpagrahaRasi(out byte[] pRasi)
		{
			double[] dg = new double[13];
			byte[] rs = new byte[13];
			byte[] e = new byte[13];
			byte[] p = new byte[13];
			CallUpagrahaCalc(out dg, out rs, out e, out p);
			pRasi = new byte[13];
			for (int i = 0; i <= 12; i++) {
				pRasi[i] = (byte)(rs[i] + 1);
			}

			pRasi[12] = 0;
		}

		/// <summary>
		/// Runs the same computation as the four-output overload and also returns each point's
		/// nakshatra (1..27) and quarter (1..4).
		/// </summary>
		public void CallUpagrahaCalc(out double[] UPDEGREE, out byte[] UPPlnrashi, out byte[] Exal, out byte[] Plac, out byte[] UPNak, out int[] UPCharan)
		{
			Astronomy ClsAstro = new Astronomy();
			double[] PD = new Double[13];
			byte[] Mate1 = new Byte[(10 + 1)];
			byte[] Mate2 = new byte[(12 + 1)];
			byte[] sLord = new byte[(10 + 1)];

			TmType tr = new TmType();
			byte[] planets = new byte[(10 + 1)];
			byte[] PlanetOrder = new byte[(7 + 1)];
			double tm2, DOBNum;
			double Mandi, Kala, HlFactor, RashiFactor;
			short UPAddition, DowAddition, DayLordNUm, i;

			UPDEGREE = new double[13];
			UPPlnrashi = new byte[13];
			Exal = new byte[13];
			Plac = new byte[13];
			UPNak = new byte[13];
			UPCharan = new int[13];

			try {
				GlobalFunction.ActiveSet.OptSunRise = false;

				double tStRiseGLeng = ClsAstro.TimeNum(ClsAstro.SunRise(GlobalFunction.ActiveSet.DayNum));
				double tStSetGLeng = ClsAstro.TimeNum(ClsAstro.SunSet(GlobalFunction.ActiveSet.DayNum));

				DOBNum = ClsAstro.DateToDayNum(GlobalFunction.ActiveSet.DOB) + 7306;
				DOBNum = DOBNum + (GlobalFunction.ActiveSet.TOB.Hour + ((GlobalFunction.ActiveSet.TOB.Minute + (GlobalFunction.ActiveSet.TOB.Second / 60.0)) / 60) + ((GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15) + GlobalFunction.ActiveSet.dTCor) / 24;

				for (i = 0; i <= 12; i++) {
					Mate2[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] - 1);
				}

				PD[0] = GlobalFunction.ActiveSet.PlanetDegree[0];
				PD[6] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[1] + 133.33333333, 360.0);
				PD[7] = Astronomy.Modulo(360 - PD[6], 360.0);
				PD[8] = Astronomy.Modulo(180 + PD[7], 360.0);
				PD[9] = Astronomy.Modulo(360 - PD[8], 360.0);
				PD[10] = Astronomy.Modulo(16.66666666 + PD[9], 360.0);

				for (i = 0; i <= 5; i++) {
					Mate1[i] = 99;
					sLord[i] = 99;
				}

				Mate1[6] = 4;
				Mate1[7] = 7;
				Mate1[8] = 2;
				Mate1[9] = 8;
				Mate1[10] = 10;

				sLord[6] = 10;
				sLord[7] = 1;
				sLord[8] = 8;
				sLord[9] = 2;
				sLord[10] = 4;

				planets[0] = 99;
				planets[1] = 10;
				planets[2] = 9;
				planets[3] = 7;
				planets[4] = 8;
				planets[5] = 2;
				planets[6] = 9;
				planets[7] = 2;
				planets[8] = 8;
				planets[9] = 3;
				planets[10] = 3;

				GlobalFunction.Lmt = Convert.ToDouble(GlobalFunction.ActiveSet.TOB.Hour + (GlobalFunction.ActiveSet.TOB.Minute / 60.0) + (GlobalFunction.ActiveSet.TOB.Second / 3600.0) + ((GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15) + GlobalFunction.ActiveSet.TCor);

				if (GlobalFunction.Lmt >= tStRiseGLeng && GlobalFunction.Lmt < tStSetGLeng) {
					UPAddition = 0;
				} else {
					UPAddition = 1;
				}

				RashiFactor = tStSetGLeng - tStRiseGLeng;
				if (UPAddition == 1) {
					RashiFactor = 24 - RashiFactor;
				}

				HlFactor = RashiFactor / 8;
				DayLordNUm = (short)Astronomy.Modulo(GlobalFunction.ActiveSet.DayNum + GlobalFunction.ActiveSet.dZone / 360 - 1, 7.0);
				DowAddition = DayLordNUm;

				if (UPAddition == 1) {
					DowAddition = (short)Astronomy.Modulo(DayLordNUm + 4, 7.0);
				}

				tm2 = tStRiseGLeng;
				if (UPAddition == 1) {
					tm2 = tStSetGLeng;
				}

				PlanetOrder[1] = 6;
				PlanetOrder[2] = 0;
				PlanetOrder[3] = 2;
				PlanetOrder[4] = 4;
				PlanetOrder[5] = 3;

				for (i = 1; i <= 5; i++) {
					Mandi = (Astronomy.Modulo(PlanetOrder[i] - DowAddition, 7.0) + 1) * HlFactor + tm2;

					tr.NumToTmType(Mandi);

					Kala = ClsAstro.Days(GlobalFunction.ActiveSet.DOB, tr);
					GlobalFunction.pd1.hour = tr.Hour;
					GlobalFunction.pd1.min = tr.Minute;
					GlobalFunction.pd1.sec = tr.Second;

					if (GlobalFunction.OptAyanamsaIndex > 0) {
						PD[i] = ClsAstro.CalcAscendant(Kala) + ClsAstro.LahiriAyanamsa(Kala) + ClsAstro.Nutation(Kala) - ClsAstro.SelectedAyanamsa(Kala, GlobalFunction.OptAyanamsaIndex);
					} else {
						PD[i] = ClsAstro.CalcAscendant(Kala);
					}
				}

				HlFactor = RashiFactor / 30;
				Mandi = (Astronomy.Modulo(PlanetOrder[1] - DowAddition, 7.0) * 4 + 2) * HlFactor + tm2;
                tr.NumToTmType(Mandi);
				Kala = ClsAstro.Days(GlobalFunction.ActiveSet.DOB, tr);
				GlobalFunction.pd1.hour = tr.Hour;
				GlobalFunction.pd1.min = tr.Minute;
				GlobalFunction.pd1.sec = tr.Second;

				if (GlobalFunction.OptAyanamsaIndex > 0) {
					PD[11] = ClsAstro.CalcAscendant(Kala) + ClsAstro.LahiriAyanamsa(Kala) + ClsAstro.Nutation(Kala) - ClsAstro.SelectedAyanamsa(Kala, GlobalFunction.OptAyanamsaIndex);
				} else {
					PD[11] = ClsAstro.CalcAscendant(Kala);
				}

				PD[12] = 0.0;

				for (i = 0; i <= 12; i++) {
					UPDEGREE[i] = Astronomy.Modulo(PD[i], 30.0);
					UPPlnrashi[i] = (byte)Math.Floor(Astronomy.Modulo(PD[i], 360.0) / 30);
					// Nakshatras span 13°20′, so longitude×3/40 counts them; e.g. 100° gives
					// floor(7.5)+1 = 8.
					UPNak[i] = (byte)(Math.Floor(Astronomy.Modulo(PD[i], 360.0) * 3 / 40) + 1);

					// Quarters span 3°20′; 360°×3/10 = 108 is divisible by 4, so raw longitudes
					// give the same quarter. Example: 100° gives 30 mod 4 + 1 = 3.
					double UPChr = Math.Floor(PD[i] * 3 / 10);
					UPCharan[i] = Convert.ToInt32(Astronomy.Modulo(UPChr, 4.0) + 1);
				}

				for (i = 0; i <= 10; i++) {
					if (UPPlnrashi[i] == Mate1[i]) {
						Exal[i] = 1;
					} else if (UPPlnrashi[i] == sLord[i]) {
						Exal[i] = 7;
					} else {
						Exal[i] = 0;
					}

					if (UPPlnrashi[i] == planets[i]) {
						Plac[i] = 2;
					} else {
						Plac[i] = 0;
					}
				}

				GlobalFunction.pd1.hour = GlobalFunction.ActiveSet.TOB.Hour;
				GlobalFunction.pd1.min = GlobalFunction.ActiveSet.TOB.Minute;
				GlobalFunction.pd1.sec = GlobalFunction.ActiveSet.TOB.Second;
			} catch (System.Exception ee) { }
		}
	}
}
