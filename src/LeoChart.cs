/*
 * Turns the chart data held in GlobalFunction.ActiveSet into a 13-slot byte array for a requested
 * chart number, along with the KP cusp and chalit arrays from House_KP. Each ShowChart overload
 * first runs any prerequisite calculation (chalit positions, or the ashtakvarga tables when their
 * flag is unset), then picks a source by GlobalFunction.gPackageType: the VarshPhal path, the
 * mundane path, or a switch over chart numbers. Most switch cases map each planet's longitude and
 * sign (RASI) to a derived sign with modulo-12 arithmetic. Other cases copy values from LalKitab,
 * Jamini or the ashtakvarga tables. BuildAshtakvargaChart does the same ashtakvarga lookup on
 * caller-supplied tables.
 */
using System;

namespace DallaRa
{
	/// <summary>
	/// Holds no fields; every method reads or updates the shared GlobalFunction.ActiveSet state or
	/// builds its own helper objects.
	/// </summary>
	public class LeoChart
	{
		/// <summary>
		/// Returns the chart for ChartNo in pChartArray. Package type 3 takes its chart from the
		/// supplied VarshPhal, package type 13 from the mundane moments, and every other package
		/// from the switch. Any other ChartNo reaching the switch throws.
		/// </summary>
		public void ShowChart(Byte ChartNo, out Byte[] pChartArray, out Byte[] pPlanetBhavaRasi, out Byte[] pCUSPRASI, ref VarshPhal varsh)
		{
			pChartArray = null;
			pPlanetBhavaRasi = null;
			pCUSPRASI = null;
			try
			{
				LalKitab lobLalKitab = new LalKitab();
				// Created for every chart because its cuspRasi and chalitRasi arrays are returned
				// as outputs whatever ChartNo is.
				House_KP pHOUSE = new House_KP(); //kp houses
				// Ten slots, indexes 0 to 9, filled by FillVarshHouses in cases 33 and 34.
				Byte[] Jaimini = new Byte[10];
				// Array assignment shares the reference, so RASI is ActiveSet.Rasi itself. The
				// loops below copy element by element, so ptemp never aliases it, except where a
				// case replaces ptemp wholesale.
				Byte[] RASI = GlobalFunction.ActiveSet.Rasi;
				// Slots a case does not write keep the default 0 of a new byte array.
				Byte[] ptemp = new Byte[13];
				// Chalit positions are computed only for these three charts. Case 61 reads
				// chalitRasi directly, and case 65 only passes it on through the outputs.
				if ((((ChartNo == 65) || (ChartNo == 61)) || (ChartNo == 62)))
				{
					pHOUSE.CalcChalitPositions(); //kp houses
				}
				// Cases 70 to 78 read SarvAshtak and PPOS, so the tables must be built first. The
				// flag skips rebuilding them when they already exist.
				if ((ChartNo >= 70) && (ChartNo <= 78)) //ashtakvarga chart processing
				{
					Astronomy lobAstronomy = new Astronomy();
					if ((!GlobalFunction.ActiveSet.AshtakVargaCalcFlag))
					{
						lobAstronomy.AshtakVargaCalc(); //makeAshtakvarga
					}
				}
				// This branch bypasses the switch, so any ChartNo is accepted here. The
				// prerequisite steps above have still run based on ChartNo.
				if ((GlobalFunction.gPackageType == 3))
				{
					GetVarshphalChart(ChartNo, out ptemp, ref varsh);
				}
				else if ((GlobalFunction.gPackageType == 13))
				{
					GetMundaneChart(ChartNo, out ptemp);
				}
				else
				{
					switch (ChartNo)
					{
						// Plain copy of the sign of every slot.
						case 0:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = RASI[i];
							}
							if ((((GlobalFunction.gPackageType == 6) && (GlobalFunction.ActiveSet.KPNo != 0))))
							{
								// With package 6 and a nonzero KPNo, slot 0 becomes the 30-degree
								// segment of Cusp[1], counted from 1: Cusp[1]=95 gives
								// floor(3.17)+1=4.
								ptemp[0] = ((Byte)((System.Math.Floor((GlobalFunction.ActiveSet.Cusp[1] / 30)) + 1)));
							}
							break;
						case 61:
							for (int i = 0; (i < 13); i++)
							{
								ptemp[i] = pHOUSE.chalitRasi[i];
							}
							break;
						case 62:
							// Runs before PlanetIncusp is read in the loop.
							pHOUSE.CalcCuspDetails();
							for (int i = 0; (i < 13); i++)
							{
								// Shifts each value by the whole 30-degree segments in Cusp[1] and
								// folds a result of 0 to 12: PlanetIncusp=9 with Cusp[1]=95 gives
								// (9+3) mod 12 = 0, stored as 12.
								ptemp[i] = ((Byte)(Astronomy.Modulo((GlobalFunction.ActiveSet.PlanetIncusp[i] + System.Math.Floor(((GlobalFunction.ActiveSet.Cusp[1]) / 30))), 12)));
								if ((ptemp[i] == 0))
								{
									ptemp[i] = 12;
								}
							}
							break;
						case 2:
							for (int i = 0; (i <= 12); i++)
							{
								// The value kept between the subtraction and the +45 always lies
								// in [-45, 15), so the result before the byte cast lies in [4, 6)
								// and truncates to 4 or 5. For example, degree 100 gives
								// 100-120+45=25, then 25/30+4=4.83, stored as 4.
								ptemp[i] = ((Byte)((((GlobalFunction.ActiveSet.PlanetDegree[i] - (((int)((GlobalFunction.ActiveSet.PlanetDegree[i] + 45) / 60)) * 60)) + 45) / 30 + 4)));
							}
							break;
						case 3:
							for (int i = 0; (i <= 12); i++)
							{
								// Advances the sign by 4 for each full 10 degrees inside it: sign
								// 1 at 25 degrees gives (0+4*2) mod 12 + 1 = 9.
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (4 * (int)((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30) / 10))))), 12) + 1)));
							}
							break;
						case 4:
							for (int i = 0; (i <= 12); i++)
							{
								// Advances the sign by 3 for each quarter of the 30-degree sign:
								// 20 degrees gives floor(80/30)=2, so the sign moves 6 places.
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (3 * (int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 4) / 30))))), 12) + 1)));
							}
							break;
						case 5:
							for (int i = 0; (i <= 12); i++)
							{
								// The start depends on the parity of the zero-based sign, 6 for
								// even and 1 for odd. Sign 1 at 7 degrees gives floor(35/30)+6=7,
								// mod 12 + 1 = 8.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 5) / 30)) + (((((RASI[i] - 1) % 2) == 0) ? 6 : 1))), 12) + 1)));
							}
							break;
						case 6:
							for (int i = 0; (i <= 12); i++)
							{
								// Cases 6, 7, 8, 9, 11, 13, 14 and 16 use the full longitude
								// rather than the degree within the sign, scaled by a multiplier
								// over 30 and truncated.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 6) / 30))), 12) + 1)));
							}
							break;
						case 7:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 7) / 30))), 12) + 1)));
							}
							break;
						case 8:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 8) / 30))), 12) + 1)));
							}
							break;
						case 9:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 9) / 30))), 12) + 1)));
							}
							if ((((GlobalFunction.gPackageType == 6) && (GlobalFunction.ActiveSet.KPNo != 0))))
							{
								// With package 6 and a nonzero KPNo, slot 0 is computed with the
								// same rule from Cusp[1]: Cusp[1]=100 gives 900/30=30, 30 mod 12 =
								// 6, stored as 7.
								ptemp[0] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.Cusp[1] * 9) / 30))), 12) + 1)));
							}
							break;
						case 10:
							for (int i = 0; (i <= 12); i++)
							{
								// Odd zero-based signs add 8 on top of their own index: sign 2 at
								// 15 degrees gives 5+8+1=14, mod 12 = 2, stored as 3.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 10) / 30) + ((((RASI[i] - 1) % 2) * 8) + (RASI[i] - 1))), 12) + 1)));
							}
							break;
						case 11:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 11) / 30))), 12) + 1)));
							}
							break;
						case 12:
							for (int i = 0; (i <= 12); i++)
							{
								// Adds one sign per 2.5 degrees inside the sign, starting from the
								// planet's own sign.
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 12) / 30)))), 12) + 1)));
							}
							break;
						case 13:
							for (int i = 0; i <= 12; i++)
							{
								// The multiplier is 16, not the case number.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 16) / 30))), 12) + 1)));
							}
							break;
						case 14:
							for (int i = 0; i <= 12; i++)
							{
								// The multiplier is 20, not the case number.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 20) / 30))), 12) + 1)));
							}
							break;
						case 15:
							for (int i = 0; (i <= 12); i++)
							{
								// Even zero-based signs start 4 ahead and odd ones 3 ahead: sign 1
								// at 10 degrees gives 8+4=12, mod 12 = 0, stored as 1.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 24) / 30) + ((((RASI[i] - 1) % 2) == 0) ? 4 : 3)), 12) + 1)));
							}
							break;
						case 16:
							for (int i = 0; (i <= 12); i++)
							{
								// The multiplier is 27, not the case number.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 27) / 30))), 12) + 1)));
							}
							break;
						case 17:
							for (int i = 0; (i <= 12); i++)
							{
								// Here the result is a fixed sign number picked by degree band, so
								// no modulo or +1 is applied.
								Double DEG = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30);
								int sign = (RASI[i] - 1);
								// Even zero-based signs use the bands 5, 10, 18 and 25, and odd
								// ones use 5, 12, 20 and 25. Sign 2 at 15 degrees takes the odd
								// branch and falls below 20, giving 12.
								if (((sign % 2) == 0))
								{
									if ((DEG < 5))
									{
										sign = 1;
									}
									else if ((DEG < 10))
									{
										sign = 11;
									}
									else if ((DEG < 18))
									{
										sign = 9;
									}
									else if ((DEG < 25))
									{
										sign = 3;
									}
									else
									{
										sign = 7;
									}
								}
								else
								{
									if ((DEG < 5))
									{
										sign = 2;
									}
									else if ((DEG < 12))
									{
										sign = 6;
									}
									else if ((DEG < 20))
									{
										sign = 12;
									}
									else if ((DEG < 25))
									{
										sign = 10;
									}
									else
									{
										sign = 8;
									}
								}
								ptemp[i] = ((Byte)(sign));
							}
							break;
						case 18:
							for (int i = 0; (i <= 12); i++)
							{
								// Odd zero-based signs start 6 signs on: sign 2 at 3 degrees gives
								// floor(120/30/30*30)… that is floor(3*40/30)=4, plus 6 = 10,
								// stored as 11.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 40) / 30)) + (((((RASI[i] - 1) % 2) == 0) ? 0 : 6))), 12) + 1)));
							}
							break;
						case 19:
							for (int i = 0; (i <= 12); i++)
							{
								// The start offset is 0, 4 or 8 by the zero-based sign index
								// modulo 3.
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 45) / 30)) + ((((RASI[i] - 1) % 3) * 4))), 12) + 1)));
							}
							break;
						case 20:
							for (int i = 0; (i <= 12); i++)
							{
								// Advances one sign per half degree, from the planet's own sign:
								// sign 3 at 17.6 degrees gives 2+35=37, mod 12 = 1, stored as 2.
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (int)((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 2))), 12) + 1)));
							}
							break;
						case 31:
							for (int i = 0; (i <= 9); i++)
							{
								// Counts slots 0 to 9 relative to slot 0's sign, so slot 0 is
								// always 1. RASI[0]=3 with RASI[i]=7 gives 4+1=5. Slots 10 to 12
								// are zeroed.
								ptemp[i] = ((Byte)((Astronomy.Modulo((RASI[i] - RASI[0]), 12) + 1)));
							}
							for (int i = 10; (i <= 12); i++)
							{
								ptemp[i] = (0);
							}
							break;
						case 32:
							// The offset moves slot 2's sign onto slot 0's sign. RASI[0]=5 with
							// RASI[2]=3 gives offset 2, so slot 2 becomes 5. A modulo result of 0
							// is stored as 12.
							int offset = (int)Astronomy.Modulo((RASI[0] - RASI[2]), 12);
							ptemp[0] = 1;
							for (int i = 1; (i <= 9); i++)
							{
								int house = (int)Astronomy.Modulo((RASI[i] + offset), 12);
								if ((house == 0))
								{
									house = 12;
								}
								ptemp[i] = ((Byte)(house));
							}
							for (int i = 10; (i <= 12); i++)
							{
								ptemp[i] = (0);
							}
							break;
						case 33:
                            // Fills Jaimini for the year in GlobalFunction.LKVarshYear; only its
                            // slots 1 to 9 are copied.
                            lobLalKitab.FillVarshHouses(Jaimini, GlobalFunction.LKVarshYear);
							ptemp[0] = 1;
							for (int i = 1; (i <= 9); i++)
							{
								ptemp[i] = Jaimini[i];
							}
							for (int i = 10; (i <= 12); i++)
							{
								ptemp[i] = (0);
							}
							break;
						case 34:
                            lobLalKitab.FillVarshHouses(Jaimini, GlobalFunction.LKVarshYear);
							// Same offset rule as case 32, applied to the Jaimini houses. Slots 10
							// to 12 are not written, so they keep the 0 from allocation.
							int jaiminiOffset = (int)Astronomy.Modulo((Jaimini[0] - Jaimini[2]), 12);
							ptemp[0] = 1;
							for (int i = 1; (i <= 9); i++)
							{
								int house = (int)Astronomy.Modulo((Jaimini[i] + jaiminiOffset), 12);
								if ((house == 0))
								{
									house = 12;
								}
								ptemp[i] = ((Byte)(house));
							}
							break;
						case 63: //sade satti chart 
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = RASI[i];
							}
							// Same as case 0, except slot 0 takes the sign in slot 1.
							ptemp[0] = RASI[1];
							break;
						case 64: //panoti
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = RASI[i];
							}
							// Same as case 0, except slot 0 takes the sign in slot 2.
							ptemp[0] = RASI[2];
							break;
						case 65://chandra kundli
							for (int i = 0; (i < 13); i++)
							{
								ptemp[i] = RASI[i];
							}
							if ((GlobalFunction.gPackageType == 6)
									&& (GlobalFunction.ActiveSet.KPNo != 0))
							{
								// Same KP override of slot 0 as case 0.
								ptemp[0] = ((Byte)((System.Math.Floor(GlobalFunction.ActiveSet.Cusp[1] / 30)) + 1));
							}
							break;
						case 81://kp bnhavchalit
                            Byte ind;
                            Byte temp;
							ptemp[0] = RASI[0];
							for (int i = 1; (i <= 12); i++)
							{
								// Walks the 12 signs from slot 0's sign. Astronomy.RLord of each
								// sign number picks the RASI index to read. The result reduces to
								// (2*RASI[ind] - RASI[0] - i) mod 12 + 1: RASI[ind]=4, RASI[0]=2
								// and i=3 give temp 0, stored as 4.
								ind = ((Byte)(Astronomy.Modulo((RASI[0] - 1 + i - 1), 12)));
                                ind = (Byte)Astronomy.RLord((Byte)(ind + 1));
								temp = ((Byte)(Astronomy.Modulo((RASI[ind] - (RASI[0] + i - 1)), 12)));
								ptemp[i] = ((Byte)((Astronomy.Modulo((RASI[ind] - 1 + temp), 12) + 1)));
							}
							break;
						case 82://jamini nauvansh
                            Jamini lobJamini = new Jamini();
                            // The out argument replaces ptemp entirely, so its length comes from
                            // GetUpagrahaRasi.
                            lobJamini.GetUpagrahaRasi(out ptemp);
							break;
						case 70: //SAV chart
							for (int i = 1; (i <= 12); i++)
							{
								// Slots 1 to 12 take the values from table row 8, and slot 0 keeps
								// the first sign from RASI.
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.SarvAshtak[8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 71: //SAV Sun chart
							for (int i = 1; (i <= 12); i++)
							{
								// Cases 71 to 77 read row 8 of PPOS at the same index as the
								// case's distance from 70.
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[1][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 72: //SAV moon chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[2][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 73: //SAV mars chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[3][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 74: //SAV mercury chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[4][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 75: //SAV Jupiter chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[5][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 76: //SAV Venus chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[6][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 77:
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[7][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 78:
							for (int i = 1; (i <= 12); i++)
							{
								// Reads PPOS[0], the only slot not used by cases 71 to 77.
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[0][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						default:
							// Reached for any chart number not listed, when the package is neither
							// 3 nor 13.
							throw new System.Exception("Wrong Overload used: Show Chart");
					} //switch
				} //else
				// The cusp and chalit arrays are handed out as the House_KP instance holds them,
				// whether or not CalcChalitPositions ran for this ChartNo.
				pChartArray = ptemp;
				pCUSPRASI = pHOUSE.cuspRasi;
				pPlanetBhavaRasi = pHOUSE.chalitRasi;
			}
			catch (System.Exception)
			{
				// Rethrows with the original stack, so callers see every failure, including the
				// default case.
				throw;
			}
		} //function
		
		/// <summary>
		/// Same as the overload above but without a VarshPhal. Package type 3 therefore gets no
		/// varshphal branch and falls through to the switch like any other non-mundane package.
		/// </summary>
		public void ShowChart(Byte ChartNo, out Byte[] pChartArray, out Byte[] pPlanetBhavaRasi, out Byte[] pCUSPRASI)
		{
			pChartArray = null;
			pPlanetBhavaRasi = null;
			pCUSPRASI = null;
			try
			{
				LalKitab lobLalKitab = new LalKitab();
				House_KP pHOUSE = new House_KP(); //kp houses
				Byte[] Jaimini = new Byte[10];
				Byte[] RASI = GlobalFunction.ActiveSet.Rasi;
				Byte[] ptemp = new Byte[13];
				if ((((ChartNo == 65) || (ChartNo == 61)) || (ChartNo == 62)))
				{
					pHOUSE.CalcChalitPositions(); //kp houses
				}
				if ((ChartNo >= 70) && (ChartNo <= 78)) //ashtakvarga chart processing
				{
					Astronomy lobAstronomy = new Astronomy();
					if ((!GlobalFunction.ActiveSet.AshtakVargaCalcFlag))
					{
						lobAstronomy.AshtakVargaCalc(); //makeAshtakvarga
					}
				}
				// Only the mundane package bypasses the switch in this overload.
				if ((GlobalFunction.gPackageType == 13))
				{
					GetMundaneChart(ChartNo, out ptemp);
				}
				else
				{
					// Each case uses the same arithmetic as its counterpart in the first overload;
					// a change to one should be mirrored in the other.
					switch (ChartNo)
					{
						case 0:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = RASI[i];
							}
							if ((((GlobalFunction.gPackageType == 6) && (GlobalFunction.ActiveSet.KPNo != 0))))
							{
								ptemp[0] = ((Byte)((System.Math.Floor((GlobalFunction.ActiveSet.Cusp[1] / 30)) + 1)));
							}
							break;
						case 65:
							for (int i = 0; (i < 13); i++)
							{
								ptemp[i] = RASI[i];
							}
							if ((GlobalFunction.gPackageType == 6)
									&& (GlobalFunction.ActiveSet.KPNo != 0))
							{
								ptemp[0] = ((Byte)((System.Math.Floor(GlobalFunction.ActiveSet.Cusp[1] / 30)) + 1));
							}
							break;
						case 61:
							for (int i = 0; (i < 13); i++)
							{
								ptemp[i] = pHOUSE.chalitRasi[i];
							}
							break;
						case 62:
							pHOUSE.CalcCuspDetails();
							for (int i = 0; (i < 13); i++)
							{
								// Same cusp shift as case 62 above, with 0 folded to 12.
								ptemp[i] = ((Byte)(Astronomy.Modulo((GlobalFunction.ActiveSet.PlanetIncusp[i] + System.Math.Floor(((GlobalFunction.ActiveSet.Cusp[1]) / 30))), 12)));
								if ((ptemp[i] == 0))
								{
									ptemp[i] = 12;
								}
							}
							break;
						case 63: //sade satti chart 
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = RASI[i];
							}
							ptemp[0] = RASI[1];
							break;
						case 64: //panoti
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = RASI[i];
							}
							ptemp[0] = RASI[2];
							break;
						case 2:
							for (int i = 0; (i <= 12); i++)
							{
								// Results are always 4 or 5, as traced in the first overload.
								ptemp[i] = ((Byte)((((GlobalFunction.ActiveSet.PlanetDegree[i] - (((int)((GlobalFunction.ActiveSet.PlanetDegree[i] + 45) / 60)) * 60)) + 45) / 30 + 4)));
							}
							break;
						case 3:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (4 * (int)((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30) / 10))))), 12) + 1)));
							}
							break;
						case 4:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (3 * (int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 4) / 30))))), 12) + 1)));
							}
							break;
						case 5:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 5) / 30)) + (((((RASI[i] - 1) % 2) == 0) ? 6 : 1))), 12) + 1)));
							}
							break;
						case 6:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 6) / 30))), 12) + 1)));
							}
							break;
						case 7:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 7) / 30))), 12) + 1)));
							}
							break;
						case 8:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 8) / 30))), 12) + 1)));
							}
							break;
						case 9:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 9) / 30))), 12) + 1)));
							}
							if ((((GlobalFunction.gPackageType == 6) && (GlobalFunction.ActiveSet.KPNo != 0))))
							{
								ptemp[0] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.Cusp[1] * 9) / 30))), 12) + 1)));
							}
							break;
						case 10:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 10) / 30) + ((((RASI[i] - 1) % 2) * 8) + (RASI[i] - 1))), 12) + 1)));
							}
							break;
						case 11:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 11) / 30))), 12) + 1)));
							}
							break;
						case 12:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 12) / 30)))), 12) + 1)));
							}
							break;
						case 13:
							for (int i = 0; i <= 12; i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 16) / 30))), 12) + 1)));
							}
							break;
						case 14:
							for (int i = 0; i <= 12; i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 20) / 30))), 12) + 1)));
							}
							break;
						case 15:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 24) / 30) + ((((RASI[i] - 1) % 2) == 0) ? 4 : 3)), 12) + 1)));
							}
							break;
						case 16:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)(((GlobalFunction.ActiveSet.PlanetDegree[i] * 27) / 30))), 12) + 1)));
							}
							break;
						case 17:
							for (int i = 0; (i <= 12); i++)
							{
								// Same degree-band table as case 17 above.
								Double DEG = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30);
								int sign = (RASI[i] - 1);
								if (((sign % 2) == 0))
								{
									if ((DEG < 5))
									{
										sign = 1;
									}
									else if ((DEG < 10))
									{
										sign = 11;
									}
									else if ((DEG < 18))
									{
										sign = 9;
									}
									else if ((DEG < 25))
									{
										sign = 3;
									}
									else
									{
										sign = 7;
									}
								}
								else
								{
									if ((DEG < 5))
									{
										sign = 2;
									}
									else if ((DEG < 12))
									{
										sign = 6;
									}
									else if ((DEG < 20))
									{
										sign = 12;
									}
									else if ((DEG < 25))
									{
										sign = 10;
									}
									else
									{
										sign = 8;
									}
								}
								ptemp[i] = ((Byte)(sign));
							}
							break;
						case 18:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 40) / 30)) + (((((RASI[i] - 1) % 2) == 0) ? 0 : 6))), 12) + 1)));
							}
							break;
						case 19:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo(((int)((((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 45) / 30)) + ((((RASI[i] - 1) % 3) * 4))), 12) + 1)));
							}
							break;
						case 20:
							for (int i = 0; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)((Astronomy.Modulo((((RASI[i] - 1) + (int)((Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30)) * 2))), 12) + 1)));
							}
							break;
						case 31:
							for (int i = 0; (i <= 9); i++)
							{
								// Slot 0 is always 1, since RASI[0] minus itself is 0.
								ptemp[i] = ((Byte)((Astronomy.Modulo((RASI[i] - RASI[0]), 12) + 1)));
							}
							for (int i = 10; (i <= 12); i++)
							{
								ptemp[i] = (0);
							}
							break;
						case 32:
							int offset = (int)Astronomy.Modulo((RASI[0] - RASI[2]), 12);
							ptemp[0] = 1;
							for (int i = 1; (i <= 9); i++)
							{
								int house = (int)Astronomy.Modulo((RASI[i] + offset), 12);
								if ((house == 0))
								{
									house = 12;
								}
								ptemp[i] = ((Byte)(house));
							}
							for (int i = 10; (i <= 12); i++)
							{
								ptemp[i] = (0);
							}
							break;
						case 33:
                            lobLalKitab.FillVarshHouses(Jaimini, GlobalFunction.LKVarshYear);
							ptemp[0] = 1;
							for (int i = 1; (i <= 9); i++)
							{
								ptemp[i] = Jaimini[i];
							}
							for (int i = 10; (i <= 12); i++)
							{
								ptemp[i] = (0);
							}
							break;
						case 34:
                            lobLalKitab.FillVarshHouses(Jaimini, GlobalFunction.LKVarshYear);
							// Slots 10 to 12 stay 0 from allocation, as in the first overload.
							int jaiminiOffset = (int)Astronomy.Modulo((Jaimini[0] - Jaimini[2]), 12);
							ptemp[0] = 1;
							for (int i = 1; (i <= 9); i++)
							{
								int house = (int)Astronomy.Modulo((Jaimini[i] + jaiminiOffset), 12);
								if ((house == 0))
								{
									house = 12;
								}
								ptemp[i] = ((Byte)(house));
							}
							break;
						case 81:
                            Byte ind;
                            Byte temp;
							ptemp[0] = RASI[0];
							for (int i = 1; (i <= 12); i++)
							{
								ind = ((Byte)(Astronomy.Modulo((RASI[0] - 1 + i - 1), 12)));
                                // The RLord result is an index into RASI and must stay within 0 to
                                // 12.
                                ind = (Byte)Astronomy.RLord((Byte)(ind + 1));
								temp = ((Byte)(Astronomy.Modulo((RASI[ind] - (RASI[0] + i - 1)), 12)));
								ptemp[i] = ((Byte)((Astronomy.Modulo((RASI[ind] - 1 + temp), 12) + 1)));
							}
							break;
						case 82:
                            Jamini lobJamini = new Jamini();
                            // Replaces ptemp wholesale, as in the first overload.
                            lobJamini.GetUpagrahaRasi(out ptemp);
							break;
						case 70: //SAV chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.SarvAshtak[8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 71: //SAV Sun chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[1][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 72: //SAV moon chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[2][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 73: //SAV mars chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[3][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 74: //SAV mercury chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[4][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 75: //SAV Jupiter chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[5][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 76: //SAV Venus chart
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[6][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 77:
							for (int i = 1; (i <= 12); i++)
							{
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[7][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						case 78:
							for (int i = 1; (i <= 12); i++)
							{
								// PPOS[0] here as well, matching case 78 above.
								ptemp[i] = ((Byte)(GlobalFunction.ActiveSet.PPOS[0][8][i]));
							}
							ptemp[0] = RASI[0];
							break;
						default:
							throw new System.Exception("Wrong Overload used: Show Chart");
					} //switch
				} //else
				pChartArray = ptemp;
				pCUSPRASI = pHOUSE.cuspRasi;
				// Outputs are set only when no exception occurred.
				pPlanetBhavaRasi = pHOUSE.chalitRasi;
			}
			catch (System.Exception)
			{
				throw;
			}
		} //function
		
		/// <summary>
		/// Builds the ashtakvarga layout from the caller's arrays instead of ActiveSet. arg_GAshtak
		/// row 8 serves chart 70, and arg_GData[n][8] serves charts 71 to 78, with 78 using index
		/// 0. The result stays in the local tempRasi, and the method returns true in every case,
		/// because the empty catch absorbs every exception, including the default throw.
		/// </summary>
		internal Boolean BuildAshtakvargaChart(Byte arg_CHARTNO, Int16[][][] arg_GData, Int32[][] arg_GAshtak)
		{
			Byte i;
			Byte[] RASI;
			Byte[] tempRasi = new Byte[13];
			try
			{
				// Only slot 0 of RASI is read, to fill slot 0 of tempRasi.
				RASI = GlobalFunction.ActiveSet.Rasi;
				Byte ChartNo = arg_CHARTNO;
				switch (ChartNo)
				{
					case 70:
						for (i = 1; (i <= 12); i++)
						{
							// Each value is cast to a byte, so values above 255 wrap around.
							tempRasi[i] = ((Byte)(arg_GAshtak[8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 71:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[1][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 72:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[2][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 73:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[3][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 74:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[4][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 75:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[5][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 76:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[6][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 77:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[7][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					case 78:
						for (i = 1; (i <= 12); i++)
						{
							tempRasi[i] = ((Byte)(arg_GData[0][8][i]));
						}
						tempRasi[0] = RASI[0];
						break;
					default:
						// Absorbed by the empty catch below, so an unknown chart number also
						// returns true.
						throw new System.Exception("Wrong Overload called");
				}
			} //try
			catch (System.Exception)
			{
			}
			return true;
		} //function
		
		/// <summary>
		/// Supplies the chart for package type 3. ChartNo 1 copies the birth signs, 13 takes
		/// progressed signs from lobVarsh, and any other number reads a row of the varga charts
		/// from lobVarsh. The last two fill only slots 0 to 10.
		/// </summary>
		internal void GetVarshphalChart(Byte ChartNo, out Byte[] Dwadasvarga, ref VarshPhal lobVarsh)
		{
			Dwadasvarga = null;
			try
			{
				Byte[] ptemp = new Byte[13];
				Dwadasvarga = new Byte[13];
                // Copies all 13 slots, then puts the sign from slot 2 into slot 0.
                if (ChartNo == 1)
				{
					for (Byte i = 0; (i <= 12); i++)
					{
						Dwadasvarga[i] = GlobalFunction.ActiveSet.Rasi[i];
					}
					Dwadasvarga[0] = GlobalFunction.ActiveSet.Rasi[2];
				}
                else if (ChartNo == 13)
				{
					// Only the first 11 entries of the short array are used, cast to bytes, so the
					// array needs at least 11 entries.
					short[] dasu = lobVarsh.GetProgressedRasi();
					for (Byte i = 0; (i <= 10); i++)
					{
						ptemp[i] = ((Byte)(dasu[i]));
					}
					// Slots 11 and 12 are cleared for layouts that show only 11 values.
					ptemp[11] = 0;
					ptemp[12] = 0;
					Dwadasvarga = ptemp;
				}
				else
				{
					Byte[][] vargaCharts;
					// The varga charts are rebuilt on every call; nothing is cached here.
					lobVarsh.CallVarshPhalDwadasvarga(out vargaCharts);
					Byte no = ChartNo;
					// Maps ChartNo to a row one lower, so ChartNo 9 reads row 8. ChartNo 0 stays
					// at row 0, and ChartNo 13 never reaches this branch.
					if ((no > 1))
					{
						no--;
					}
                    for (Byte i = 0; (i <= 10); i++)
                    {
                        // The source values are zero-based, so 1 is added: a stored 0 becomes sign
                        // 1.
                        ptemp[i] = ((Byte)(vargaCharts[no][i] + 1));
                    }
					ptemp[11] = 0;
					ptemp[12] = 0;
					Dwadasvarga = ptemp;
				}
			} //try
			catch (System.Exception)
			{
				throw;
			}
		} //function
		
		/// <summary>
		/// Supplies the chart for package type 13. ChartNo 1 to 4 each call a different Mundane
		/// setter first. Any other number just copies the current ActiveSet.Rasi.
		/// </summary>
		internal void GetMundaneChart(Byte ChartNo, out Byte[] ptemp)
        {
            ptemp = null;
            Byte[] local_temp = new Byte[13];
            Mundane lobMundane = new Mundane();
            // Each setter runs before the copy below, so the copy holds whatever ActiveSet.Rasi
            // contains after the setter returns.
            if (ChartNo == 1)
            {
                lobMundane.SetNewMoonMoment(); //8 rays
            }
            else if (ChartNo == 2)
            {
                lobMundane.SetMeshaIngressMoment(); //12 rays
            }
            else if (ChartNo == 3)
            {
                lobMundane.SetVrischikaIngressMoment();
            }
            else if (ChartNo == 4)
            {
                lobMundane.SetVrishabhaIngressMoment();
            }
            // Copies element by element, so the returned array does not share storage with
            // ActiveSet.Rasi.
            for (Int16 i = 0; (i <= 12); i++)
            {
                local_temp[i] = GlobalFunction.ActiveSet.Rasi[i];
            }
            // Assigned last, so ptemp stays null if the Mundane constructor or a setter throws.
            ptemp = local_temp;
		}
	}
}
