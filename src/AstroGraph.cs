/*
 * Computes a series of 0..100 scores for the chart held in GlobalFunction.ActiveSet, one score per
 * step across a day, week, month, twelve months or ten years, and returns them as a byte array.
 * GetGraphPoints stores the graph type and runs CalculateGraph, which loads the tables for
 * GraphCategory and that type, turns the chart's planet degrees into natal sign and navamsa
 * numbers, then steps graphDate and graphTime forward from cDOB. At each step CalculatePositions
 * fills the Astronomy instance with transit positions, and CalculateScore adds table points for
 * three dasha lords and the transiting planets into the shared score field. GraphCategory and cDOB
 * must be set before GetGraphPoints is called.
 */
namespace DallaRa
{
	using System;

	public class AstroGraph
	{
		/// <summary>
		/// Read in pairs by CalculateScore: a dasha lord numbered n (1..7) uses entries 2n-1 and
		/// 2n, and a zero in the second entry means only the first sign counts.
		/// </summary>
		private byte[] ownedSigns = new byte[]{0, 5, 0, 4, 0, 1, 8, 3, 6, 9, 12, 2, 7, 10, 11};

		private float firstWeight;
		private float secondWeight;
		private float thirdWeight;
		private byte[] natalSigns;
		private byte[] natalNavamsas;
		private byte[] extraSigns;
		private byte[] graphPoints;
		private DtType graphDate;
		private TmType graphTime;
		private byte[] planetActive;
		private float[] planetWeights;
		private sbyte[] signBonus;
		private byte[] lagnaPoints;
		private byte[] moonPoints;
		private byte[] navamsaPoints;
		private int firstLord;
		private int secondLord;
		private int thirdLord;
		public int GraphCategory;
		private float score;
		private float previousScore;
		private int navamsaIndex;
		public DtType cDOB;
		public TmType cTOB;
		private Astronomy astronomy;
		private byte graphType;
		/// <summary>
		/// Fixed sizes: ten planet slots, thirteen sign slots used as 1..12, and 32 graph slots
		/// (slot 0 holds the count, so at most 31 points).
		/// </summary>
		public AstroGraph()
		{
			natalSigns = new byte[10];
			natalNavamsas = new byte[10];
			extraSigns = new byte[10];
			graphPoints = new byte[32];
			planetActive = new byte[10];
			planetWeights = new float[10];
			signBonus = new sbyte[13];
			lagnaPoints = new byte[13];
			moonPoints = new byte[13];
			navamsaPoints = new byte[10];
			cDOB = new DtType();
			cTOB = new TmType();
			astronomy = new Astronomy();
		}
		/// <summary>
		/// Fills cDOB with today's date as dd/MM/yyyy and cTOB with the current time; minute and
		/// second are unpadded, which StrToTmType accepts because it splits on the colons. Any
		/// parse error is swallowed and leaves the old values.
		/// </summary>
		public void SetAGraphCurrentDateTime()
		{
			System.DateTime T1;
			try
			{
				T1 = System.DateTime.Now;
				cDOB.StrToDtType(T1.ToString("dd/MM/yyyy"));
				System.DateTime T2 = System.DateTime.Now;
				cTOB.StrToTmType(T2.ToString("HH:m:s"));
			} //End Try
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Sets up the Astronomy instance for one moment; CalculateScore then reads the transit
		/// degrees from astronomy.planetValues. An exception here is swallowed, so the values from
		/// the previous step would stay in place.
		/// </summary>
		private void CalculatePositions(DtType date, TmType time)
		{
			double dayCount, ayanamsa;
			try
			{
				dayCount = astronomy.Days(date, time);
				// A selected ayanamsa is computed from the chart's own ActiveSet.DayNum, not from
				// dayCount; the default path uses Lahiri plus nutation at dayCount.
				if (GlobalFunction.OptAyanamsaIndex > 0)
				{
					ayanamsa = astronomy.SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
				}
				else
				{
					ayanamsa = astronomy.LahiriAyanamsa(dayCount) + astronomy.Nutation(dayCount);
				}
				astronomy.CalcTransitPositions(time, dayCount, ayanamsa);
			} //End Try
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// The order matters: planet signs and the tables must be loaded before the points are
		/// scored.
		/// </summary>
		internal void CalculateGraph()
		{
			CalculatePlanetSigns();
			CalculateGraphPoints();
		}
		/// <summary>
		/// Works out the graph of GraphCategory (1, 2 or 3) starting from cDOB and returns its points:
		/// [0] = the number of points, [1..] = the scores (0..100). pGraphType: 1 a day (two-hourly from 6:00),
		/// 2 a week, 3 a month (SetMonthlyGraphNoOfDays points, SetAddNoOfDaysInMonth days apart),
		/// 4 twelve months, 5 ten years.
		/// </summary>
		public byte[] GetGraphPoints(byte pGraphType)
		{
			// graphType has to be stored before CalculateGraph, because LoadGraphTables chooses
			// its rows and lord weights from it.
			graphType = pGraphType;
			CalculateGraph();
			return graphPoints;
		}
		private void CalculatePlanetSigns()
		{
			byte I;
			try
			{
				// The tables are reloaded on every call, so a change to GraphCategory or the graph
				// type takes effect on the next GetGraphPoints.
				LoadGraphTables();
				for (I = 0; I <= 9; I++)
				{
					// A degree of 0..<360 gives sign 1..12; for example 95 degrees gives
					// floor(3.17)+1 = 4.
					natalSigns[I] = Convert.ToByte(Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[I] / 30) + 1);
					// Each unit here spans 40/3 degrees, which gives 1..27; for example 95 * 3 /
					// 40 = 7.125 gives 8. CalculateScore later reduces the differences modulo 9.
					natalNavamsas[I] = Convert.ToByte((Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[I] * 3 / 40) + 1));
				}
			} //End Try
			catch (System.Exception)
			{
			}
		}
		private void LoadGraphTables()
		{
			int row;
			byte[][] activeTable = new byte[9][];
			byte[][] weightTable = new byte[9][];
			sbyte[][] bonusTable = new sbyte[3][];
			byte[][] lagnaTable = new byte[3][];
			byte[][] moonTable = new byte[3][];
			byte[][] navamsaTable = new byte[3][];
			byte[] activeRow = new byte[10];
			byte[] weightRow = new byte[10];
			try
			{
				row = 0;
				activeTable[0] = new byte[]{0, 1, 0, 1, 0, 1, 0, 1, 1, 1};
				activeTable[1] = new byte[]{0, 0, 0, 0, 0, 1, 0, 1, 1, 1};
				activeTable[2] = new byte[]{0, 1, 1, 1, 0, 1, 0, 1, 1, 1};
				activeTable[3] = new byte[]{0, 0, 0, 0, 1, 1, 0, 1, 1, 0};
				activeTable[4] = new byte[]{0, 0, 0, 0, 0, 1, 0, 1, 1, 0};
				activeTable[5] = new byte[]{0, 0, 1, 0, 1, 1, 1, 0, 1, 0};
				activeTable[6] = new byte[]{0, 1, 0, 0, 0, 0, 0, 1, 1, 0};
				activeTable[7] = activeRow;
				activeRow[7] = 1;
				activeRow[8] = 1;
				activeTable[8] = new byte[]{0, 0, 1, 0, 0, 0, 0, 1, 1, 0};
				weightTable[0] = new byte[]{0, 20, 0, 20, 0, 15, 0, 20, 15, 10};
				weightTable[1] = new byte[]{0, 0, 0, 0, 0, 20, 0, 50, 20, 10};
				weightTable[2] = new byte[]{0, 25, 25, 10, 0, 10, 0, 10, 10, 10};
				weightTable[3] = new byte[]{0, 0, 0, 0, 30, 30, 0, 20, 20, 0};
				weightTable[4] = new byte[]{0, 0, 0, 0, 0, 50, 0, 35, 15, 0};
				weightTable[5] = new byte[]{0, 0, 25, 0, 30, 15, 20, 0, 10, 0};
				weightTable[6] = new byte[]{0, 40, 0, 0, 0, 0, 0, 30, 30, 0};
				weightTable[7] = weightRow;
				weightRow[7] = 60;
				weightRow[8] = 40;
				weightTable[8] = new byte[]{0, 0, 40, 0, 0, 0, 0, 35, 25, 0};
				bonusTable[0] = new sbyte[]{0, 2, 0, -1, 0, 0, -2, 0, -2, 0, 0, 0, -2};
				bonusTable[1] = new sbyte[]{0, 0, 2, 0, 0, 0, 0, 0, -1, 0, 0, 2, -2};
				bonusTable[2] = new sbyte[]{0, 2, 0, 0, 2, 2, 0, -2, 0, 2, 0, 0, 0};
				lagnaTable[0] = new byte[]{0, 10, 8, 2, 5, 10, 1, 5, 0, 10, 10, 10, 3};
				lagnaTable[1] = new byte[]{0, 5, 10, 5, 10, 8, 3, 5, 3, 8, 8, 10, 0};
				lagnaTable[2] = new byte[]{0, 8, 8, 5, 10, 10, 3, 5, 0, 10, 7, 8, 3};
				moonTable[0] = new byte[]{0, 5, 5, 8, 5, 10, 3, 4, 0, 10, 5, 10, 3};
				moonTable[1] = new byte[]{0, 5, 10, 7, 8, 10, 5, 6, 2, 8, 8, 10, 0};
				moonTable[2] = new byte[]{0, 0, 5, 8, 3, 8, 5, 5, 0, 10, 8, 10, 2};
				navamsaTable[0] = new byte[]{0, 5, 3, 1, 3, 1, 4, 0, 3, 4};
				navamsaTable[1] = new byte[]{0, 2, 5, 2, 4, 2, 4, 0, 4, 5};
				navamsaTable[2] = new byte[]{0, 4, 5, 0, 4, 1, 5, 0, 3, 5};
				// Category 1, 2 or 3 picks a block of three rows, and inside it graph type 4, 5 or
				// anything else picks the row. For example, category 2 with type 5 gives row 4.
				// Any other category leaves row 0.
				if (GraphCategory == 1)
				{
					if (graphType == 4)
					{
						row = 0;
					}
					else if (graphType == 5)
					{
						row = 1;
					}
					else
					{
						row = 2;
					}
				}
				else if (GraphCategory == 2)
				{
					if (graphType == 4)
					{
						row = 3;
					}
					else if (graphType == 5)
					{
						row = 4;
					}
					else
					{
						row = 5;
					}
				}
				else if (GraphCategory == 3)
				{
					if (graphType == 4)
					{
						row = 6;
					}
					else if (graphType == 5)
					{
						row = 7;
					}
					else
					{
						row = 8;
					}
				}
				for (int index = 0; index < 10; index++)
				{
					planetActive[index] = activeTable[row][index];
					planetWeights[index] = weightTable[row][index];
				}
				// The bonus, lagna, moon and navamsa tables have one row per category (category
				// minus one), with the same fallback to row 0.
				if (GraphCategory == 1)
					row = 0;
				else if (GraphCategory == 2)
					row = 1;
				else if (GraphCategory == 3)
					row = 2;
				for (int index = 0; index < 13; index++)
				{
					signBonus[index] = bonusTable[row][index];
					lagnaPoints[index] = lagnaTable[row][index];
					moonPoints[index] = moonTable[row][index];
				}
				for (int index = 0; index <= 9; index++)
				{
					navamsaPoints[index] = navamsaTable[row][index];
				}
				// These are the weights of the three dasha levels in CalculateScore; for the
				// ten-year graph the third level gets zero.
				if (graphType == 5)
				{
					firstWeight = 40;
					secondWeight = 60;
					thirdWeight = 0;
				}
				else
				{
					firstWeight = 20;
					secondWeight = 30;
					thirdWeight = 50;
				}
			} //End Try
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Adds to score, which the caller resets to zero first. There are three dasha-lord terms,
		/// then lagna and moon points for each active transiting planet, then navamsa points, then
		/// sign bonuses. The total is divided by 3 and capped at 100.
		/// </summary>
		private void CalculateScore()
		{
			Dashas dasha;
			int index;
			int savedWeight;
			double[] transitDegrees = new double[10];
			short[] transitSigns = new short[10];
			short[] transitNavamsas = new short[10];
			try
			{
				dasha = new Dashas();
				savedWeight = 0;
				for (index = 0; index <= 9; index++)
				{
					// Each planet's transit degree becomes a sign (1..12) and a navamsa unit
					// (1..27), worked out the same way as the natal values.
					transitDegrees[index] = astronomy.planetValues[index];
					transitSigns[index] = Convert.ToInt16(Math.Floor(transitDegrees[index] / 30) + 1);
					transitNavamsas[index] = Convert.ToInt16((Math.Floor(transitDegrees[index] * 3 / 40) + 1));
				}
				dasha.yearType = 0;
				dasha.dashaSystem = 0;
				dasha.dashaLevel = 2;
				// The lords are taken at the stepped graphDate but with the chart's own birth time
				// (ActiveSet.TOB), so for the day graph all twelve points share the same lords.
				dasha.eventDayNum = astronomy.Days(graphDate, GlobalFunction.ActiveSet.TOB);
				dasha.CalcDashaLords();
				firstLord = (int)dasha.dashaLords[21];
				dasha.dashaLevel = 3;
				dasha.CalcDashaLords();
				secondLord = (int)dasha.dashaLords[21];
				dasha.dashaLevel = 4;
				dasha.CalcDashaLords();
				thirdLord = (int)dasha.dashaLords[21];
				float divisor;
				float position;
				int signOffset;
				int pointIndex;
				// For a lord numbered 1..7, the houses of its ownedSigns entries, counted from
				// natalSigns[0], add lagnaPoints: one sign takes weight/20, two signs take
				// weight/40 each. The lord's own natal house then adds weight/20. Lords above 7
				// skip the first part and add weight/10 instead.
				if (firstLord <= 7)
				{
					divisor = 20;
					previousScore = score;
					for (index = 1; index <= 7; index++)
					{
						if (firstLord == index)
						{
							// Example: lord 2 gives position 3; ownedSigns[3] = 4 and
							// ownedSigns[4] = 0, so only sign 4 counts. With natalSigns[0] = 1 the
							// offset is 3, which gives lagnaPoints[4] * firstWeight / 20.
							position = Convert.ToSingle(1 + (index - 1) * 2);
							signOffset = ownedSigns[Convert.ToInt32(position)] - natalSigns[0];
							pointIndex = (int)Astronomy.Modulo(signOffset, 12) + 1;
							if (ownedSigns[Convert.ToInt32(position + 1)] == 0)
							{
								score += lagnaPoints[pointIndex] * (firstWeight / 20);
							}
							else
							{
								score += lagnaPoints[pointIndex] * (firstWeight / 40);
								signOffset = ownedSigns[Convert.ToInt32(position + 1)] - natalSigns[0];
								signOffset = (int)Astronomy.Modulo(signOffset, 12);
								score += lagnaPoints[signOffset + 1] * (firstWeight / 40);
							}
							break;
						}
					}
				}
				else
				{
					divisor = 10;
				}
				// natalSigns[firstLord] requires the lord number to lie in 0..9.
				previousScore = score;
				signOffset = natalSigns[firstLord] - natalSigns[0];
				score += lagnaPoints[(int)Astronomy.Modulo(signOffset, 12) + 1] * firstWeight / divisor;

				if (secondLord <= 7)
				{
					divisor = 20;
					previousScore = score;
					for (index = 1; index <= 7; index++)
					{
						if (secondLord == index)
						{
							position = Convert.ToSingle(1 + (index - 1) * 2);
							signOffset = ownedSigns[Convert.ToInt32(position)] - natalSigns[0];
							pointIndex = (int)Astronomy.Modulo(signOffset, 12) + 1;
							if (ownedSigns[Convert.ToInt32(position + 1)] == 0)
							{
								score += lagnaPoints[pointIndex] * (secondWeight / 20);
							}
							else
							{
								score += lagnaPoints[pointIndex] * (secondWeight / 40);
								signOffset = ownedSigns[Convert.ToInt32(position + 1)] - natalSigns[0];
								score += lagnaPoints[(int)Astronomy.Modulo(signOffset, 12) + 1] * (secondWeight / 40);
							}
							break;
						}
					}
				}
				else
				{
					divisor = 10;
				}
				previousScore = score;
				score += lagnaPoints[(int)Astronomy.Modulo(natalSigns[secondLord] - natalSigns[0], 12) + 1] * secondWeight / divisor;

				if (thirdLord <= 7)
				{
					divisor = 20;
					previousScore = score;
					for (index = 1; index <= 7; index++)
					{
						if (thirdLord == index)
						{
							position = Convert.ToSingle(1 + (index - 1) * 2);
							signOffset = ownedSigns[Convert.ToInt32(position)] - natalSigns[0];
							pointIndex = (int)(Astronomy.Modulo(signOffset, 12) + 1);
							if (ownedSigns[Convert.ToInt32(position + 1)] == 0)
							{
								score += lagnaPoints[pointIndex] * (thirdWeight / 20);
							}
							else
							{
								score += lagnaPoints[pointIndex] * (thirdWeight / 40);
								score += lagnaPoints[(int)Astronomy.Modulo(ownedSigns[Convert.ToInt32(position + 1)] - natalSigns[0], 12) + 1] * (thirdWeight / 40);
							}
							break;
						}
					}
				}
				else
				{
					divisor = 10;
				}
				previousScore = score;
				signOffset = natalSigns[thirdLord] - natalSigns[0];
				score += lagnaPoints[(int)Astronomy.Modulo(signOffset, 12) + 1] * thirdWeight / divisor;

				int weightReplaced = 0;
				// On the day graph, the planet returned by RLord for the first transit sign gets
				// weight 50 for this loop, even when its planetActive flag is 0. The old weight is
				// restored after the loop.
				for (index = 1; index <= 9; index++)
				{
					if (index == Astronomy.RLord((byte)transitSigns[0]) && graphType == 1)
					{
						savedWeight = (int)planetWeights[index];
						planetWeights[index] = 50;
						weightReplaced = 1;
					}
					else if (planetActive[index] == 0)
					{
						continue;
					}
					previousScore = score;
					score += lagnaPoints[(int)Astronomy.Modulo(transitSigns[index] - natalSigns[0], 12) + 1] * planetWeights[index] / 10;
					previousScore = score;
					// Moon points count the transit sign from natalSigns[2], whereas the lagna
					// points above count it from natalSigns[0].
					score += moonPoints[(int)Astronomy.Modulo(transitSigns[index] - natalSigns[2], 12) + 1] * planetWeights[index] / 20;
				}

				// The restore is needed because planetWeights persists between points and is only
				// reloaded on the next GetGraphPoints.
				if (weightReplaced == 1)
				{
					planetWeights[(int)Astronomy.RLord((byte)transitSigns[0])] = savedWeight;
					weightReplaced = 0;
				}

				weightReplaced = 0;
				for (index = 1; index <= 9; index++)
				{
					if (index == Astronomy.RLord((byte)transitSigns[0]) && graphType == 1)
					{
						savedWeight = (int)planetWeights[index];
						planetWeights[index] = 50;
						weightReplaced = 1;
					}
					else if (planetActive[index] == 0)
					{
						continue;
					}
					// The navamsa distance from natalNavamsas[2] is folded into 1..9 to index
					// navamsaPoints[1..9].
					navamsaIndex = (int)(Astronomy.Modulo(transitNavamsas[index] - natalNavamsas[2], 9) + 1);
					previousScore = score;
					score += navamsaPoints[navamsaIndex] * planetWeights[index] / 10;
				}

				if (weightReplaced == 1)
				{
					planetWeights[(int)Astronomy.RLord((byte)transitSigns[0])] = savedWeight;
					weightReplaced = 0;
				}

				for (index = 1; index <= 9; index++)
				{
					if (planetActive[index] != 0)
					{
						previousScore = score;
						// The bonus values run from -2 to 2, so each active planet moves the score
						// by -20..20.
						score += signBonus[(int)Astronomy.Modulo(transitSigns[index] - natalSigns[0], 12) + 1] * 10;
					}
				}

				// After the cap, category 2 on the ten-year graph loses 10 more; a negative result
				// is raised to 0 by the caller before it is stored.
				score /= 3;
				if (score > 100)
					score = 100;
				if (GraphCategory == 2 && graphType == 5)
					score -= 10;
			} //End Try
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// The number of points in the month graph; graphPoints has room for at most 31 of them.
		/// </summary>
		private int monthlyGraphDays = 15;
		public int SetMonthlyGraphNoOfDays
		{
			get
			{
				return this.monthlyGraphDays;
			}
			set
			{
				monthlyGraphDays = value;
			}
		}
		/// <summary>
		/// The gap in days between points of the month graph; the defaults of 15 points two days
		/// apart cover days 1..29.
		/// </summary>
		private int daysStep = 2;
		public int SetAddNoOfDaysInMonth
		{
			get
			{
				return this.daysStep;
			}
			set
			{
				daysStep = value;
			}
		}
		/// <summary>
		/// Each branch writes its point count into graphPoints[0] and then the ceiling of each
		/// score, for example 42.1 becomes 43. Points default to noon on cDOB's date, and graphDate
		/// and graphTime are struct fields updated in place between points.
		/// </summary>
		private void CalculateGraphPoints()
		{
			int index;
			try
			{
				graphTime.Hour = 12;
				graphTime.Minute = 0;
				graphTime.Second = 0;
				graphDate.Day = cDOB.Day;
				graphDate.Month = cDOB.Month;
				graphDate.Year = cDOB.Year;
				if (graphType == 1)
				{
					// The day graph starts at 6:00 and adds two hours per point, twelve times.
					graphTime.Hour = 6;
					graphPoints[0] = 12;
					for (index = 1; index <= 12; index++)
					{
						score = 0;
						CalculatePositions(graphDate, graphTime);
						CalculateScore();
						if (score < 0)
							score = 0;
						graphPoints[index] = Convert.ToByte(Math.Ceiling(Convert.ToDouble(score)));
						graphTime.Hour += 2;
					}
				}
				if (graphType == 2) //week graph
				{
					graphPoints[0] = 7;
					for (index = 1; index <= 7; index++)
					{
						score = 0;
						CalculatePositions(graphDate, graphTime);
						CalculateScore();
						if (score < 0)
							score = 0;
						graphPoints[index] = Convert.ToByte(Math.Ceiling(Convert.ToDouble(score)));
						graphDate = astronomy.DatePlus(graphDate, 1);
					}
				}
				if (graphType == 3) //month graph
				{
					// The month graph starts on day 1 of cDOB's month.
					graphDate.Day = 1;
					graphPoints[0] = Convert.ToByte(monthlyGraphDays);
					for (index = 1; index <= monthlyGraphDays; index++)
					{
						score = 0;
						CalculatePositions(graphDate, graphTime);
						CalculateScore();
						if (score < 0)
							score = 0;
						graphPoints[index] = Convert.ToByte(Math.Ceiling(Convert.ToDouble(score)));
						graphDate = astronomy.DatePlus(graphDate, daysStep);
					}
				}

				if (graphType == 4) //twelve-month graph
				{
					// The twelve-month graph samples the 15th and moves on by the length of the
					// current month; for example, 15 January plus 31 days gives 15 February.
					graphDate.Day = 15;
					graphPoints[0] = 12;
					for (index = 1; index <= 12; index++)
					{
						score = 0;
						CalculatePositions(graphDate, graphTime);
						CalculateScore();
						if (score < 0)
							score = 0;
						graphPoints[index] = Convert.ToByte(Math.Ceiling(Convert.ToDouble(score)));
						astronomy.filopt_new(graphDate.Year);
						int daysInMonth = astronomy.monthDays[graphDate.Month];
						graphDate = astronomy.DatePlus(graphDate, daysInMonth);
					}
				}

				if (graphType == 5) //year graph
				{
					// The ten-year graph samples 1 July of each year, starting with cDOB's year.
					graphDate.Day = 1;
					graphDate.Month = 7;
					graphPoints[0] = 10;
					for (index = 1; index <= 10; index++)
					{
						score = 0;
						CalculatePositions(graphDate, graphTime);
						CalculateScore();
						if (score < 0)
							score = 0;
						graphPoints[index] = Convert.ToByte(Math.Ceiling(Convert.ToDouble(score)));
						graphDate.Year++;
					}
				}
			} //End Try
			catch (System.Exception)
			{
			}
		}
	}
}
