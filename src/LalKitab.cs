/*
 * Derives house numbers for planets 1 to 9, plus index 0, from the shared GlobalFunction.ActiveSet
 * chart, and runs rule tables over them to build flag arrays and keys for prediction lookups.
 * FillLkHouses gives natal houses counted from the sign at index 0. FillVarshHouses maps each
 * natal house through the year table GlobalFunction.Lk for a chosen year. Most public Call methods
 * start from one of these two and then apply FillNekManda, FillSoyaHouses or their own rules.
 * Results return through out arrays indexed by planet or house; the reading methods instead write
 * GlobalFunction.gPredictionText through GlobalFunction.m_DBClass.Getprediction. Most methods
 * swallow exceptions, so a failure leaves arrays partly filled or zero.
 */
using System;

namespace DallaRa
{
    public class LalKitab
    {
        /// <summary>
        /// A 9 by 9 pairwise table indexed by planet number minus one, so planets 1 to 9 map to
        /// rows and columns 0 to 8. The diagonal is 0. The table is not symmetric: [1][3] is 3
        /// while [3][1] is 2. Lookups therefore depend on which planet supplies the row.
        /// </summary>
        private byte[][] lkFriendship;
        /// <summary>
        /// Fills every row and cell explicitly, so the table always has 9 rows of 9 entries before
        /// any method reads it.
        /// </summary>
        public LalKitab()
        {
            lkFriendship = new byte[9][];
            lkFriendship[0] = new byte[9];
            lkFriendship[0][0] = 0;
            lkFriendship[0][1] = 3;
            lkFriendship[0][2] = 3;
            lkFriendship[0][3] = 1;
            lkFriendship[0][4] = 3;
            lkFriendship[0][5] = 2;
            lkFriendship[0][6] = 2;
            lkFriendship[0][7] = 2;
            lkFriendship[0][8] = 1;
            lkFriendship[1] = new byte[9];
            lkFriendship[1][0] = 3;
            lkFriendship[1][1] = 0;
            lkFriendship[1][2] = 1;
            lkFriendship[1][3] = 3;
            lkFriendship[1][4] = 1;
            lkFriendship[1][5] = 1;
            lkFriendship[1][6] = 1;
            lkFriendship[1][7] = 1;
            lkFriendship[1][8] = 2;
            lkFriendship[2] = new byte[9];
            lkFriendship[2][0] = 3;
            lkFriendship[2][1] = 3;
            lkFriendship[2][2] = 0;
            lkFriendship[2][3] = 2;
            lkFriendship[2][4] = 3;
            lkFriendship[2][5] = 1;
            lkFriendship[2][6] = 1;
            lkFriendship[2][7] = 1;
            lkFriendship[2][8] = 2;
            lkFriendship[3] = new byte[9];
            lkFriendship[3][0] = 3;
            lkFriendship[3][1] = 2;
            lkFriendship[3][2] = 1;
            lkFriendship[3][3] = 0;
            lkFriendship[3][4] = 1;
            lkFriendship[3][5] = 3;
            lkFriendship[3][6] = 1;
            lkFriendship[3][7] = 3;
            lkFriendship[3][8] = 1;
            lkFriendship[4] = new byte[9];
            lkFriendship[4][0] = 3;
            lkFriendship[4][1] = 3;
            lkFriendship[4][2] = 3;
            lkFriendship[4][3] = 2;
            lkFriendship[4][4] = 0;
            lkFriendship[4][5] = 2;
            lkFriendship[4][6] = 1;
            lkFriendship[4][7] = 1;
            lkFriendship[4][8] = 1;
            lkFriendship[5] = new byte[9];
            lkFriendship[5][0] = 2;
            lkFriendship[5][1] = 2;
            lkFriendship[5][2] = 1;
            lkFriendship[5][3] = 3;
            lkFriendship[5][4] = 1;
            lkFriendship[5][5] = 0;
            lkFriendship[5][6] = 3;
            lkFriendship[5][7] = 2;
            lkFriendship[5][8] = 3;
            lkFriendship[6] = new byte[9];
            lkFriendship[6][0] = 2;
            lkFriendship[6][1] = 2;
            lkFriendship[6][2] = 2;
            lkFriendship[6][3] = 3;
            lkFriendship[6][4] = 1;
            lkFriendship[6][5] = 3;
            lkFriendship[6][6] = 0;
            lkFriendship[6][7] = 3;
            lkFriendship[6][8] = 1;
            lkFriendship[7] = new byte[9];
            lkFriendship[7][0] = 2;
            lkFriendship[7][1] = 1;
            lkFriendship[7][2] = 2;
            lkFriendship[7][3] = 3;
            lkFriendship[7][4] = 1;
            lkFriendship[7][5] = 2;
            lkFriendship[7][6] = 3;
            lkFriendship[7][7] = 0;
            lkFriendship[7][8] = 3;
            lkFriendship[8] = new byte[9];
            lkFriendship[8][0] = 1;
            lkFriendship[8][1] = 2;
            lkFriendship[8][2] = 2;
            lkFriendship[8][3] = 1;
            lkFriendship[8][4] = 1;
            lkFriendship[8][5] = 3;
            lkFriendship[8][6] = 1;
            lkFriendship[8][7] = 3;
            lkFriendship[8][8] = 0;
        }
        /// <summary>
        /// Writes houses[0..9] as each body's sign minus the sign at index 0, taken modulo 12 plus
        /// one. Index 0 therefore always lands in house 1. For example, Rasi[3] = 5 and Rasi[0] = 2
        /// give 3 + 1, so house 4. The array must hold at least 10 entries, and so must
        /// ActiveSet.Rasi. An exception stops filling silently. The ref is never reassigned, so
        /// only the contents change.
        /// </summary>
        internal void FillLkHouses(ref byte[] houses)
        {
            try
            {
                byte planet = 0;
                while (planet <= 9)
                {
                    houses[planet] = (byte)(Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[planet] - GlobalFunction.ActiveSet.Rasi[0], 12.0) + 1.0);
                    planet += 1;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Looks up a per-planet value for planets 1 to 9 from the sign in rasi, which must be 1 to
        /// 12. It then overrides that value for some planets using the degree within the sign. The
        /// value is written into strength, and strength[0] is forced to 0.
        /// </summary>
        internal void FillRasiStrength(ref byte[] rasi, ref byte[] strength)
        {
            try
            {
                // Degrees within the sign, from PlanetDegree modulo 30. Only the override checks
                // below read them.
                double[] degrees = new double[10];
                byte[] row = new byte[12];
                // Nine rows of 12 columns: row p-1 serves planet p, and each column is a sign
                // number minus one.
                byte[] table = new byte[108]
                {
                     1,  6,  5,  4, 3, 5, 7, 4, 4, 6, 6, 4,
                     5,  1,  4,  3, 4, 4, 5, 7, 5, 5, 5, 5,
                     3,  5,  6,  7, 4, 6, 5, 3, 4, 1, 5, 4,
                     5,  4,  3,  6, 4, 1, 4, 5, 5, 5, 5, 7,
                     4,  6,  6,  1, 4, 6, 6, 4, 3, 7, 5, 3,
                     5,  3,  4,  6, 6, 7, 3, 5, 5, 4, 4, 1,
                     7,  4,  4,  6, 6, 4, 1, 6, 5, 3, 3, 5,
                     6,  4,  1,  6, 6, 2, 4, 6, 7, 4, 4, 5,
                     4,  5,  7,  4, 6, 6, 5, 4, 1, 6, 6, 2
                };
                byte tableIndex = 0;
                byte planet = 0;
                while (planet <= 9)
                {
                    degrees[planet] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[planet], 30.0);
                    planet += 1;
                }
                // tableIndex advances 12 per planet, so planet p's row starts at table[(p-1)*12].
                // Planet 1 in sign 5 reads table[4], which is 3. A rasi value of 0 or above 12
                // indexes outside the row and throws, and the catch then leaves later planets
                // unfilled.
                for (planet = 1; planet <= 9; planet++)
                {
                    for (byte column = 0; column <= 11; column++)
                    {
                        row[column] = table[tableIndex];
                        tableIndex++;
                    }
                    strength[planet] = row[rasi[planet] - 1];
                }
                // Each override applies only for one sign and one range of degrees within that
                // sign. These run after the table lookup, so they win over it.
                if (rasi[1] == 5 && degrees[1] < 20.0)
                {
                    strength[1] = 2;
                }
                if (rasi[2] == 2 && degrees[2] >= 3.0)
                {
                    strength[2] = 2;
                }
                if (rasi[3] == 1 && degrees[3] < 12.0)
                {
                    strength[3] = 2;
                }
                if (rasi[4] == 6 && degrees[4] >= 15.0)
                {
                    strength[4] = 2;
                }
                // Must stay after the 15-degree check. At 22 degrees both conditions match, and
                // this later assignment leaves 3 rather than 2.
                if (rasi[4] == 6 && degrees[4] >= 20.0)
                {
                    strength[4] = 3;
                }
                if (rasi[5] == 9 && degrees[5] < 5.0)
                {
                    strength[5] = 2;
                }
                if (rasi[6] == 7 && degrees[6] < 20.0)
                {
                    strength[6] = 2;
                }
                if (rasi[7] == 11 && degrees[7] < 20.0)
                {
                    strength[7] = 2;
                }
                strength[0] = 0;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Passes the shared ActiveSet.Rasi array itself to FillRasiStrength and returns that same
        /// reference as pLkRasi. A caller writing into pLkRasi therefore changes the active chart.
        /// pLkPlacement receives the looked-up values for planets 1 to 9, with index 0 set to 0.
        /// </summary>
        public void CallLKPlanetPosition(out byte[] pLkPlacement, out byte[] pLkRasi)
        {
            byte[] d = new byte[10];
            byte[] e = new byte[10];
            e = GlobalFunction.ActiveSet.Rasi;
            FillRasiStrength(ref e, ref d);
            pLkPlacement = d;
            pLkRasi = e;
        }
        /// <summary>
        /// Fills houses for the year varshYear. It takes each planet's natal house, counted the
        /// same way as FillLkHouses, and reads GlobalFunction.Lk at row (year number - 1) and
        /// column (natal house - 1), with 12 columns per row. The caller supplies a zeroed 10-entry
        /// array. Entries whose index falls beyond Lk stay 0.
        /// </summary>
        internal void FillVarshHouses(byte[] houses, short varshYear)
        {
            try
            {
                byte[] birthHouses = new byte[10];
                byte planet = 0;
                while (planet <= 9)
                {
                    birthHouses[planet] = (byte)(Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[planet] - GlobalFunction.ActiveSet.Rasi[0], 12.0) + 1.0);
                    planet += 1;
                }
                // When BCFlag is set the method returns before writing anything, so the caller's
                // array keeps its prior contents. Every caller passes a fresh all-zero array.
                if (GlobalFunction.ActiveSet.BCFlag)
                {
                    return;
                }
                // Year number 1 is the birth year. DOB.Year 1990 with varshYear 2000 gives 11, so
                // a planet in natal house 3 reads Lk[(11-1)*12 + 3 - 1], which is Lk[122].
                byte yearNo = (byte)(varshYear - GlobalFunction.ActiveSet.DOB.Year + 1);
                // Index 0 is fixed at house 1 rather than read from the table.
                houses[0] = 1;
                for (planet = 1; planet <= 9; planet++)
                {
                    if ((yearNo - 1) * 12 + birthHouses[planet] - 1 < GlobalFunction.Lk.Length)
                    {
                        houses[planet] = GlobalFunction.Lk[(yearNo - 1) * 12 + birthHouses[planet] - 1];
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds four per-planet flag arrays from either natal houses (RepNo 1) or year houses
        /// (any other RepNo). pAndhe marks tenth-house planets when a pair among them has a table
        /// value of 2. pDharmi covers planets 7, 8 and 9 only. pSoya covers planets in houses 1 to
        /// 6 or 8. pNekManda comes from FillNekManda. The affliction counts it produces are
        /// discarded here.
        /// </summary>
        public void CallLKPlanetAndhaSoya(byte RepNo, out byte[] pNekManda, out byte[] pAndhe, out byte[] pDharmi, out byte[] pSoya, short pLkVarshYear)
        {
            pNekManda = new byte[10];
            pAndhe = new byte[10];
            pDharmi = new byte[10];
            pSoya = new byte[10];
            byte[] d = new byte[10];
            byte[] afflictions = new byte[10];
            byte[] tenthHousePlanets = new byte[10];
            if (RepNo == 1)
            {
                FillLkHouses(ref d);
            }
            else
            {
                FillVarshHouses(d, pLkVarshYear);
            }
            byte count = 0;
            // Collects, in ascending planet order, the planets whose house is 10. count says how
            // many slots of tenthHousePlanets are valid.
            for (byte planet = 1; planet <= 9; planet++)
            {
                if (d[planet] == 10)
                {
                    tenthHousePlanets[count] = planet;
                    count++;
                }
            }
            byte enemies = 0;
            if (count > 1)
            {
                // The inner loop breaks when j reaches i, so each planet is compared only against
                // planets collected before it, using its own row. With planets 2 and 4 in house
                // 10, i = 1 and j = 0 read lkFriendship[3][1], which is 2, so the flag is set. The
                // outer loop stops once enemies is 1.
                for (byte i = 0; i <= count - 1 && enemies == 0; i++)
                {
                    for (byte j = 0; j <= count - 1; j++)
                    {
                        if (j == i)
                        {
                            break;
                        }
                        if (lkFriendship[tenthHousePlanets[i] - 1][tenthHousePlanets[j] - 1] == 2)
                        {
                            enemies = 1;
                            break;
                        }
                    }
                }
            }
            // A single matching pair marks every tenth-house planet, not only the two in the pair.
            // With fewer than two planets in house 10, nothing is marked.
            if (enemies == 1)
            {
                for (byte i = 0; i <= count - 1; i++)
                {
                    pAndhe[tenthHousePlanets[i]] = 1;
                }
            }
            // Planets 8 and 9 are flagged when in house 4 or when sharing a house with planet 2.
            // Planet 7 is flagged when in house 11 or when sharing a house with planet 5. The
            // sharing checks only set flags, so they cannot clear a flag set by the house checks.
            if (d[8] == 4)
            {
                pDharmi[8] = 1;
            }
            else
            {
                pDharmi[8] = 0;
            }
            if (d[9] == 4)
            {
                pDharmi[9] = 1;
            }
            else
            {
                pDharmi[9] = 0;
            }
            if (d[8] == d[2])
            {
                pDharmi[8] = 1;
            }
            if (d[9] == d[2])
            {
                pDharmi[9] = 1;
            }
            if (d[7] == 11)
            {
                pDharmi[7] = 1;
            }
            else
            {
                pDharmi[7] = 0;
            }
            if (d[7] == d[5])
            {
                pDharmi[7] = 1;
            }
            // A qualifying planet starts flagged and is cleared if any other planet sits at one of
            // the listed counts from it. The count is inclusive, so the same house is 1. House 1
            // to house 7 gives 6 + 1 = 7, which clears a planet in house 1. House 6 has no
            // clearing rule, so a planet there always keeps 1.
            for (byte planet = 1; planet <= 9; planet++)
            {
                if (d[planet] >= 1 && d[planet] <= 6 || d[planet] == 8)
                {
                    pSoya[planet] = 1;
                    for (byte other = 1; other <= 9; other++)
                    {
                        if (planet != other)
                        {
                            byte distance = (byte)(Astronomy.Modulo(d[other] - d[planet], 12.0) + 1.0);
                            if (d[planet] == 1 && distance == 7)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 4 && distance == 7)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 3 && distance == 7)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 3 && distance == 9)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 5 && distance == 5)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 2 && distance == 5)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 8 && distance == 5)
                            {
                                pSoya[planet] = 0;
                            }
                            else if (d[planet] == 8 && distance == 7)
                            {
                                pSoya[planet] = 0;
                            }
                        }
                    }
                }
            }
            // Receives a fresh all-zero afflictions array, as FillNekManda requires, because it
            // adds to that array rather than assigning it.
            FillNekManda(d, pNekManda, afflictions);
        }
        /// <summary>
        /// Sets e[0..9] to 1, then applies fixed rules over the houses in d. Each matching rule
        /// sets e for its planet to 0 and adds 1 or 2 to n for that planet. n accumulates, so the
        /// caller must pass it zeroed. For example, d[5] = d[4] = 7 adds 1 for house 7 and 2 for
        /// sharing with planet 4, giving n[5] = 3 and e[5] = 0.
        /// </summary>
        internal void FillNekManda(byte[] d, byte[] e, byte[] n)
        {
            try
            {
                byte b = 0;
                while (b <= 9)
                {
                    e[b] = 1;
                    b += 1;
                }
                if (d[5] == 7 || d[5] == 10 || d[5] == 11)
                {
                    e[5] = 0;
                    n[5] += 1;
                }
                if (d[5] == d[6] || d[5] == d[8])
                {
                    e[5] = 0;
                    n[5] += 1;
                }
                if (d[5] == d[4])
                {
                    e[5] = 0;
                    n[5] += 2;
                }
                if (d[1] == d[8] || d[1] == d[9])
                {
                    e[1] = 0;
                    n[1] += 1;
                }
                if (d[1] == 10 || d[1] == 11)
                {
                    e[1] = 0;
                    n[1] += 1;
                }
                if (Astronomy.Modulo(d[7] - d[1], 12.0) + 1.0 == 7.0)
                {
                    e[1] = 0;
                    n[1] += 2;
                }
                if (d[2] == d[8] || d[2] == d[9] || d[2] == d[7])
                {
                    e[2] = 0;
                    n[2] += 1;
                }
                if (d[2] == 10 || d[2] == 11 || d[2] == 12)
                {
                    e[2] = 0;
                    n[2] += 1;
                }
                if (d[2] == 6 || d[2] == 8)
                {
                    e[2] = 0;
                    n[2] += 2;
                }
                if (d[7] == d[1])
                {
                    e[7] = 0;
                    n[7] += 2;
                }
                // The && binds tighter than ||. This reads as planets 8 and 2 both in house 12, or
                // planet 7 in house 5 or 6.
                if (d[8] == 12 && d[2] == 12 || d[7] == 5 || d[7] == 6)
                {
                    e[7] = 0;
                    n[7] += 1;
                }
                if (d[6] == d[8])
                {
                    e[6] = 0;
                    n[6] += 1;
                }
                // Reads e[7] as set by the rules above. Moving planet 7's rules after this line
                // would change planet 6's result.
                if (e[7] == 0 || Astronomy.Modulo(d[7] - d[1], 12.0) + 1.0 == 7.0)
                {
                    e[6] = 0;
                    n[6] += 1;
                }
                if (d[6] == 8 || d[6] == 9)
                {
                    e[6] = 0;
                    n[6] += 1;
                }
                if (d[3] == d[9] || d[1] == d[7])
                {
                    e[3] = 0;
                    n[3] += 1;
                }
                if (d[3] == d[4])
                {
                    e[3] = 0;
                    n[3] += 2;
                }
                if (d[3] == 8)
                {
                    e[3] = 0;
                    n[3] += 1;
                }
                if (d[4] == d[9])
                {
                    e[4] = 0;
                    n[4] += 2;
                }
                if (d[4] == d[5] && d[4] != 2 && d[4] != 4)
                {
                    e[4] = 0;
                    n[4] += 1;
                }
                if (d[4] == 3 || d[4] == 8 || d[4] == 9 || d[4] == 12)
                {
                    e[4] = 0;
                    n[4] += 1;
                }
                if (d[8] == d[1] || d[8] == d[5])
                {
                    e[8] = 0;
                    n[8] += 1;
                }
                if (d[8] == 5 || d[8] == 7 || d[8] == 8 || d[8] == 9 || d[8] == 11)
                {
                    e[8] = 0;
                    n[8] += 1;
                }
                if (d[9] == d[3] || d[9] == d[2] || d[9] == d[4] || d[9] == 3 || d[9] == 4)
                {
                    e[9] = 0;
                    n[9] += 1;
                }
                if (d[9] == 6 || d[9] == 8)
                {
                    e[9] = 0;
                    n[9] += 1;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns 13 flags indexed by house 1 to 12 for the natal houses. Index 0 is never written
        /// and stays 0.
        /// </summary>
        public void CallLkHouseStatus(out byte[] pSoyaHouse)
        {
            pSoyaHouse = new byte[13];
            try
            {
                byte[] houses = new byte[10];
                FillLkHouses(ref houses);
                FillSoyaHouses(houses, pSoyaHouse);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// First marks each house 1 when no planet from 1 to 9 occupies it, and 0 otherwise. Then
        /// each occupied house listed below clears one or two fixed other houses. With nine planets
        /// a different index b2 always exists, so each rule depends only on houses[b]. A planet in
        /// house 8, for example, clears houses 12 and 2. A planet with house 0 clears nothing in
        /// either pass.
        /// </summary>
        private void FillSoyaHouses(byte[] houses, byte[] pSoyaHouse)
        {
            for (byte house = 1; house <= 12; house++)
            {
                pSoyaHouse[house] = 1;
                for (byte planet = 1; planet <= 9; planet++)
                {
                    if (houses[planet] == house)
                    {
                        pSoyaHouse[house] = 0;
                        break;
                    }
                }
            }
            for (byte b = 1; b <= 9; b++)
            {
                for (byte b2 = 1; b2 <= 9; b2++)
                {
                    if (b != b2)
                    {
                        if (houses[b] == 1)
                        {
                            pSoyaHouse[7] = 0;
                        }
                        if (houses[b] == 4)
                        {
                            pSoyaHouse[10] = 0;
                        }
                        if (houses[b] == 3)
                        {
                            pSoyaHouse[9] = 0;
                            pSoyaHouse[11] = 0;
                        }
                        if (houses[b] == 5)
                        {
                            pSoyaHouse[9] = 0;
                        }
                        if (houses[b] == 2)
                        {
                            pSoyaHouse[6] = 0;
                        }
                        if (houses[b] == 8)
                        {
                            pSoyaHouse[12] = 0;
                            pSoyaHouse[2] = 0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands out the class's own array, not a copy, so changes made through it alter the checks
        /// in CallLKPlanetAndhaSoya.
        /// </summary>
        public void CallLkFriendShipTable(out byte[][] pLKFriendship)
        {
            pLKFriendship = lkFriendship;
        }
        /// <summary>
        /// Returns natal houses in pLkRasi and a per-planet grade in pPhala. The grade is 2 when
        /// the planet number appears in either row of the first table at column house - 1, 1 when
        /// it appears in any row of the second table, and 0 otherwise. Planet 5 in house 5 finds 5
        /// at array[0][4], giving 2. Zero cells never match, because planets start at 1.
        /// </summary>
        public void CallGrahaRashiPhal(out byte[] pPhala, out byte[] pLkRasi)
        {
            pLkRasi = new byte[10];
            pPhala = new byte[10];
            try
            {
                byte[][] array = new byte[2][]
                {
                    new byte[12] { 3, 8, 7, 2, 5, 4, 6, 3, 5, 7, 5, 8 },
                    new byte[12] { 0, 9, 0, 0, 1, 9, 0, 0, 0, 0, 7, 0 }
                };
                byte[][] array2 = new byte[4][]
                {
                    new byte[12] { 8, 0, 7, 3, 0, 1, 1, 0, 7, 4, 0, 4 },
                    new byte[12] { 0, 0, 0, 6, 0, 3, 5, 0, 0, 9, 0, 0 },
                    new byte[12] { 0, 0, 0, 9, 0, 5, 8, 0, 0, 0, 0, 0 },
                    new byte[12]
                };
                // Adds the only non-zero cell of the fourth row. Planet 7 in house 6 misses the
                // first table but matches here, giving 1.
                array2[3][5] = 7;
                FillLkHouses(ref pLkRasi);
                byte b = 1;
                while (b <= 9)
                {
                    pPhala[b] = 0;
                    if (b == array[0][pLkRasi[b] - 1] || b == array[1][pLkRasi[b] - 1])
                    {
                        pPhala[b] = 2;
                    }
                    else if (b == array2[0][pLkRasi[b] - 1] || b == array2[1][pLkRasi[b] - 1] || b == array2[2][pLkRasi[b] - 1] || b == array2[3][pLkRasi[b] - 1])
                    {
                        pPhala[b] = 1;
                    }
                    b += 1;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writes three flags, each 0 when its condition holds and 1 otherwise. Index 0 requires
        /// planet 1 in house 4 and planet 7 in house 7. Index 1 requires planets 5 and 7 in the
        /// same house. Index 2 requires planet 4 in house 1, 4, 7 or 10 while no other planet from
        /// 1 to 9 is in any of those four houses.
        /// </summary>
        public void CallGetLkTeva(out byte[] pLkTeva)
        {
            pLkTeva = new byte[3];
            byte[] d = new byte[10];
            FillLkHouses(ref d);
            if (d[1] == 4 && d[7] == 7)
            {
                pLkTeva[0] = 0;
            }
            else
            {
                pLkTeva[0] = 1;
            }
            if (d[5] == d[7])
            {
                pLkTeva[1] = 0;
            }
            else
            {
                pLkTeva[1] = 1;
            }
            byte b3 = 0;
            byte b = 4;
            if (d[b] == 1 || d[b] == 4 || d[b] == 7 || d[b] == 10)
            {
                b3 = 1;
            }
            byte num = b3;
            b3 = 0;
            // Once b3 is set it stays set. A match breaks with b3 = 0 when the planet is below 7
            // or num is 1. Only a full pass leaves b at 10, and then b3 takes num. So b3 ends as 1
            // only when num is 1 and no other planet matched. With num 0, a match at planet 8 ends
            // the loop but is then overwritten by num.
            for (b = 1; b <= 9; b++)
            {
                if (b != 4)
                {
                    if (d[b] == 1 || d[b] == 4 || d[b] == 7 || d[b] == 10)
                    {
                        b3 = 1;
                    }
                    if (b < 7 && b3 == 1)
                    {
                        b3 = 0;
                        break;
                    }
                    if (num == 1 && b3 == 1)
                    {
                        b3 = 0;
                        break;
                    }
                }
            }
            if (b > 9)
            {
                b3 = num;
            }
            if (b3 == 1)
            {
                pLkTeva[2] = 0;
            }
            else
            {
                pLkTeva[2] = 1;
            }
        }
        /// <summary>
        /// Returns a house number selected by tRinaNo from 0 to 8, or 0 when no listed planet is in
        /// a listed house or tRinaNo is out of range. Where several planets are listed, the first
        /// in the if chain wins. For tRinaNo 4, with d[6] = 3 and d[4] = 9, planet 6 fails and
        /// planet 4 returns 9. Cases 0 and 1 return a fixed house rather than d.
        /// </summary>
        public byte CallGetLkRina(byte tRinaNo)
        {
            byte b = 0;
            byte[] d = new byte[10];
            try
            {
                FillLkHouses(ref d);
                switch (tRinaNo)
                {
                    case 0:
                        if (d[6] == 5)
                        {
                            b = 5;
                        }
                        else if (d[7] == 5)
                        {
                            b = 5;
                        }
                        else if (d[8] == 5)
                        {
                            b = 5;
                        }
                        break;
                    case 1:
                        if (d[9] == 4)
                        {
                            b = 4;
                        }
                        break;
                    case 2:
                        if (d[4] == 1 || d[4] == 8)
                        {
                            b = d[4];
                        }
                        else if (d[9] == 1 || d[9] == 8)
                        {
                            b = d[9];
                        }
                        break;
                    case 3:
                        if (d[2] == 3 || d[2] == 6)
                        {
                            b = d[2];
                        }
                        break;
                    case 4:
                        if (d[6] == 2 || d[6] == 5 || d[6] == 9 || d[6] == 12)
                        {
                            b = d[6];
                        }
                        else if (d[4] == 2 || d[4] == 5 || d[4] == 9 || d[4] == 12)
                        {
                            b = d[4];
                        }
                        else if (d[8] == 2 || d[8] == 5 || d[8] == 9 || d[8] == 12)
                        {
                            b = d[8];
                        }
                        break;
                    case 5:
                        if (d[1] == 2 || d[1] == 7)
                        {
                            b = d[1];
                        }
                        else if (d[8] == 2 || d[8] == 7)
                        {
                            b = d[8];
                        }
                        else if (d[2] == 2 || d[2] == 7)
                        {
                            b = d[2];
                        }
                        break;
                    case 6:
                        if (d[1] == 10 || d[1] == 11)
                        {
                            b = d[1];
                        }
                        else if (d[3] == 10 || d[3] == 11)
                        {
                            b = d[3];
                        }
                        else if (d[2] == 10 || d[2] == 11)
                        {
                            b = d[2];
                        }
                        break;
                    case 7:
                        if (d[1] == 12)
                        {
                            b = d[1];
                        }
                        else if (d[6] == 12)
                        {
                            b = d[6];
                        }
                        else if (d[3] == 12)
                        {
                            b = d[3];
                        }
                        break;
                    case 8:
                        if (d[2] == 6)
                        {
                            b = d[2];
                        }
                        else if (d[3] == 6)
                        {
                            b = d[3];
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
            return b;
        }
        /// <summary>
        /// Uses year houses for year d and returns the planet from 1 to 9 with the highest
        /// FillNekManda count. The strict &lt; keeps the lowest-numbered planet on a tie. With n[3]
        /// = 3 and n[5] = 3, it returns 3. It returns 0 when every count is 0 or when the houses
        /// are all zero under BCFlag.
        /// </summary>
        internal byte GetMostAfflictedPlanet(short d)
        {
            byte[] pLkPlacement = new byte[10];
            byte[] afflictions = new byte[10];
            byte[] pNekManda = new byte[10];
            byte b = 0;
            try
            {
                FillVarshHouses(pLkPlacement, d);
                FillNekManda(pLkPlacement, pNekManda, afflictions);
                byte b2 = 0;
                for (byte b3 = 1; b3 <= 9; b3++)
                {
                    if (b2 < afflictions[b3])
                    {
                        b = b3;
                        b2 = afflictions[b3];
                    }
                }
            }
            catch (Exception)
            {
            }
            return b;
        }
        /// <summary>
        /// Sets the language, then fetches one prediction into GlobalFunction.gPredictionText. Type
        /// 1 uses natal house for planet optSub + 1, so optSub counts from 0. Type 2 uses year
        /// houses. PredictionFromDBFlag is set even for other types, in which case no query runs
        /// and the previous text remains.
        /// </summary>
        public void CallGetLkReading(short ReadingType, byte optSub, byte optSubSub, byte currentLangCode, short pLkVarshYear)
        {
            try
            {
                GlobalFunction.SetLanguageChanges(currentLangCode);
                byte[] d = new byte[10];
                byte[] d2 = new byte[10];
                byte[] d3 = new byte[10];
                string text = string.Empty;
                byte planet = 0;
                byte house = 0;
                byte flag = 0;
                switch (ReadingType)
                {
                    case 1:
                        FillLkHouses(ref d);
                        text = "Lalkitab";
                        planet = (byte)(optSub + 1);
                        house = d[optSub + 1];
                        flag = 0;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, 0, house, planet, 0, 0, 0, 0, 0, 0);
                        break;
                    case 2:
                        FillVarshHouses(d, pLkVarshYear);
                        if (optSubSub == 0)
                        {
                            // When every count is 0, b is 0 and the query uses planet 0 with house
                            // d[0]. FillVarshHouses sets d[0] to 1 unless BCFlag is set.
                            byte b = GetMostAfflictedPlanet(pLkVarshYear);
                            text = "LkVarshRemedies";
                            planet = b;
                            house = d[b];
                            flag = 0;
                            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, 0, house, planet, 0, 0, 0, 0, 0, 0);
                        }
                        else
                        {
                            FillNekManda(d, d3, d2);
                            text = "LkVarshPred";
                            planet = optSubSub;
                            house = d[optSubSub];
                            // Inverts FillNekManda's flag, so the lookup key becomes 1 when the
                            // planet failed a rule (e = 0) and 0 when it passed.
                            flag = d3[optSubSub];
                            if (flag == 0)
                            {
                                flag = 1;
                            }
                            else
                            {
                                flag = 0;
                            }
                            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, flag, house, planet, 0, 0, 0, 0, 0, 0);
                        }
                        break;
                }
                GlobalFunction.PredictionFromDBFlag = true;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fetches a "LkVarshPredictSpecial" prediction for planet optSubSub. The house key is 0
        /// for types 1 and 3, 1 for type 4, and the planet's year house for type 2. Like
        /// CallGetLkReading, it sets PredictionFromDBFlag for any type, and an exception skips that
        /// step.
        /// </summary>
        public void CallGetLkVarshReadingSpl(short ReadingType, byte currentLangCode, byte optSubSub, short pLkVarshYear)
        {
            try
            {
                GlobalFunction.SetLanguageChanges(currentLangCode);
                byte[] d = new byte[10];
                byte[] d2 = new byte[10];
                byte[] d3 = new byte[10];
                string text = string.Empty;
                byte planet = 0;
                byte house = 0;
                switch (ReadingType)
                {
                    case 1:
                        text = "LkVarshPredictSpecial";
                        planet = optSubSub;
                        house = 0;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, 0, house, planet, 0, 0, 0, 0, 0, 0);
                        break;
                    case 2:
                        FillVarshHouses(d, pLkVarshYear);
                        FillNekManda(d, d3, d2);
                        text = "LkVarshPredictSpecial";
                        planet = optSubSub;
                        house = d[optSubSub];
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, 0, house, planet, 0, 0, 0, 0, 0, 0);
                        break;
                    case 3:
                        text = "LkVarshPredictSpecial";
                        planet = optSubSub;
                        house = 0;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, 0, house, planet, 0, 0, 0, 0, 0, 0);
                        break;
                    case 4:
                        text = "LkVarshPredictSpecial";
                        planet = optSubSub;
                        house = 1;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(text, 0, house, planet, 0, 0, 0, 0, 0, 0);
                        break;
                }
                GlobalFunction.PredictionFromDBFlag = true;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same house flags as CallLkHouseStatus, but computed from year houses. Under BCFlag every
        /// placement is 0, so the first pass marks all houses 1 and no clearing rule fires.
        /// </summary>
        public void CallLkVarshHouseStatus(out byte[] pSoyaHouse, short pLkVarshYear)
        {
            pSoyaHouse = new byte[13];
            try
            {
                byte[] pLkPlacement = new byte[10];
                FillVarshHouses(pLkPlacement, pLkVarshYear);
                FillSoyaHouses(pLkPlacement, pSoyaHouse);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Has no try block, unlike the other reading methods, so failures from the language switch
        /// or the query reach the caller. PredictionFromDBFlag is not set here.
        /// </summary>
        public void CallGetLKDebtsPrediction(byte debtNo, byte tCase, byte currentLangCode)
        {
            GlobalFunction.SetLanguageChanges(currentLangCode);
            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction("LKDebts", debtNo, tCase, 0, 0, 0, 0, 0, 0, 0);
        }
    }
}
