/*
 * Builds a yearly chart from the natal chart, then derives sign arrays, friendship codes,
 * divisional placements, strength scores, the year lord, fifty sensitive longitudes, yoga result
 * slots, progressed signs and monthly dates, and fetches matching text through
 * GlobalFunction.m_DBClass.Getprediction. All data passes through the shared sets in
 * GlobalFunction: MaleSet holds the natal positions, VarshPhalSet the yearly ones, and ActiveSet
 * selects which set Astronomy.SetAstroData recomputes. SetVarshphalDateTime or
 * CallMonthlyPrediction fixes the yearly moment first. VarshphalInit then fills natalRasi and
 * varshRasi and writes the advanced point at index 10 of VarshPhalSet, and the calculation methods
 * call it before reading those arrays. The yoga checks pass operands and results through instance
 * fields such as planetA, planetB and the flag bytes, so their call order is part of the logic,
 * and most public methods catch every exception and return whatever their outputs held at that
 * point.
 */
using System;
using System.Web;

namespace DallaRa
{
    public class VarshPhal
    {
        /// <summary>
        /// Twelve entries indexed by a 0-based sign (0 to 11); each value is used as a body index,
        /// for example into PlanetDegree or varshRasi, to pick the planet tied to that sign.
        /// </summary>
        private  byte[] signLord = new byte[] { 3, 6, 4, 2, 1, 4, 6, 3, 5, 7, 7, 5 };
        /// <summary>
        /// One flag per result slot, set to 1 by FillYogaDetails when the slot's condition holds:
        /// slots 0 and 1 for yogaTable rows 1 and 2, slots from 2 for row 3, slots from 10 for row
        /// 4, and slots 18 to 29 for rows 5 to 16 in order. It is readonly yet reassigned in the
        /// constructor, which the language allows.
        /// </summary>
        private readonly short[] yogaFormed = new short[30];
        /// <summary>
        /// Per slot, four entries holding planet numbers or a kind code copied from yogaTable;
        /// which entry holds what differs by slot, as FillYogaDetails shows.
        /// </summary>
        private short[][] yogaPlanet;
        /// <summary>
        /// Per slot, two small codes that FillYogaDetails derives from retro values, placement
        /// codes or the kind stored in yogaTable.
        /// </summary>
        private short[][] yogaPosition;
        /// <summary>
        /// Per slot, the 1-based signs of the two planets in yogaPlanet entries 0 and 1; only the
        /// slots fed from rows 3 and 4 set them.
        /// </summary>
        private short[][] yogaRasi;
        /// <summary>
        /// Per slot, the prediction number FillYogaDetails picks, either from SetPredictionNo's
        /// formula or a fixed value.
        /// </summary>
        private short[] yogaPredNo;
        /// <summary>
        /// Per slot, the degrees within their signs (0 up to 30) of the same two planets that
        /// yogaRasi describes.
        /// </summary>
        private double[][] yogaDegree;
        /// <summary>
        /// 0-based signs, floor(longitude / 30), of the 13 natal bodies in MaleSet, filled by
        /// VarshphalInit.
        /// </summary>
        private byte[] natalRasi;
        /// <summary>
        /// 0-based signs of the 13 yearly bodies in VarshPhalSet, filled by VarshphalInit after it
        /// moves index 10; a method that reads this without calling VarshphalInit sees the signs of
        /// the last call.
        /// </summary>
        private byte[] varshRasi;
        /// <summary>
        /// Scratch values shared by several helpers: degreeA, degreeB and degreeC are the inputs
        /// and degreeResult the output of CalcSaham, while CheckAspect and CheckOrb overwrite
        /// degreeC with their separations and VarshphalInit reuses degreeResult; dayValue,
        /// risingTime and dayOffset carry CalcRisingTime's state.
        /// </summary>
        private double degreeA, degreeB, degreeC, degreeResult, dayValue, risingTime, dayOffset;
        /// <summary>
        /// dayBirth is 1 when the yearly time lies between sunrise and sunset and 0 otherwise;
        /// CalcSaham swaps degreeA and degreeB when it is 0. relativeRasi holds a sign count from
        /// index 0's sign.
        /// </summary>
        private byte dayBirth, relativeRasi;
        /// <summary>
        /// Start of a sign in degrees, a multiple of 30, for which CalcRisingTime finds the rising
        /// moment.
        /// </summary>
        private short signDegree;
        /// <summary>
        /// Yearly date whose Year is stored minus GlobalFunction.DB_Epoch; CalcRisingTime adds the
        /// epoch back before using it.
        /// </summary>
        private DtType tempDate = new DtType();
        /// <summary>
        /// Per body (0 to 12) for the yoga checks, filled by FillVarshYoga: the 0-based sign, the
        /// retro value, and the placement code Teva.CalcDignity returns, which exists only for
        /// bodies 0 to 9.
        /// </summary>
        private short[] planetRasi, planetRetro, planetPlacement;
        /// <summary>
        /// Degree within the sign (0 up to 30) per body; CheckOrb and CheckSpeed compare these, so
        /// two planets at 29° and 1° of neighbouring signs count as 28° apart.
        /// </summary>
        private double[] planetDegree;
        /// <summary>
        /// Seventeen rows of eight columns; rows 3 to 16 use columns 1 to 7 as planet numbers, rows
        /// 1 and 2 use only column 1, and a cell holds 0 when nothing was found or a planet number
        /// or kind code when a check succeeded.
        /// </summary>
        internal short[][] yogaTable;
        /// <summary>
        /// Results of the pair checks: aspectFlag and friendlyAspectFlag come from CheckAspect,
        /// orbFlag from CheckOrb, applyingFlag from CheckSpeed; lagnaLord is the planet tied to
        /// index 0's sign, and predictionNo the last number SetPredictionNo or FillYogaDetails
        /// built.
        /// </summary>
        private byte lagnaLord, aspectFlag, orbFlag, applyingFlag, friendlyAspectFlag, searchFlag, predictionNo;
        /// <summary>
        /// Operands of the pair checks: planetA and planetB are the pair under test, savedPlanetA
        /// and savedPlanetB hold it while a helper borrows the operands, planetIndex is a loop
        /// counter shared across helpers, planetAFirst and planetBFirst come from CheckSpeed, and
        /// foundPlanet and foundFlag carry the CheckRow8Yoga and CheckRow14Yoga searches.
        /// </summary>
        private short orderIndex, planetA, planetB, savedPlanetB, savedPlanetA, planetIndex, planetAFirst, planetBFirst, foundPlanet, foundFlag;
        public bool FillVarshYogaFlag;
        /// <summary>
        /// Month number set by CallMonthlyPrediction; VarshphalInit adds 2.5° per month to the
        /// index 10 point, and the value stays in force for every later VarshphalInit call on this
        /// instance.
        /// </summary>
        private int monthOffset;

        /// <summary>
        /// Allocates every array once; bodies use 13 entries (indices 0 to 12) and yoga results 30
        /// slots, and later methods only overwrite entries, so the arrays CallVPYoga hands out stay
        /// the same instances across calls.
        /// </summary>
        public VarshPhal()
        {
            this.yogaFormed = new short[30];
            this.yogaPlanet = new short[30][];
            this.yogaRasi = new short[30][];
            this.yogaPosition = new short[30][];
            this.yogaPredNo = new short[30];
            this.yogaDegree = new double[30][];
            this.natalRasi = new byte[13];
            this.varshRasi = new byte[13];
            this.planetRasi = new short[13];
            this.planetDegree = new double[13];
            this.planetRetro = new short[13];
            this.planetPlacement = new short[13];
            byte num2 = 0;
            // Each of the 30 slots gets four planet entries and two entries each for position,
            // sign and degree.
            while (num2 < 30)
            {
                this.yogaPlanet[num2] = new short[4];
                this.yogaPosition[num2] = new short[2];
                this.yogaRasi[num2] = new short[2];
                this.yogaDegree[num2] = new double[2];
                num2 = (byte)(num2 + 1);
            }
            // 0x11 is 17 rows (0 to 16), each eight wide so a planet number 1 to 7 can index a
            // column directly.
            this.yogaTable = new short[0x11][];
            byte num3 = 0;
            while (num3 < 0x11)
            {
                this.yogaTable[num3] = new short[8];
                num3 = (byte)(num3 + 1);
            }
        }

        /// <summary>
        /// Finds the moment of the yearly chart for OptPredictionYear, stores it in
        /// VarshPhalSet.DOB and TOB, recomputes the yearly positions and refreshes the sign arrays.
        /// The computation runs only when CurrentVarshYear differs from PrevVarshYear; otherwise
        /// only ActiveSet is pointed at VarshPhalSet.
        /// </summary>
        public void SetVarshphalDateTime()
        {
            try
            {
                Astronomy objAstronomy = new Astronomy();
                if (GlobalFunction.CurrentVarshYear != GlobalFunction.PrevVarshYear)
                {
                    // The yearly moment is measured from the natal positions, so when MaleSet is
                    // not yet computed it is made active, computed, and VarshPhalSet made active
                    // again. When MaleSet is already computed ActiveSet is not switched here, so
                    // the steps below act on whichever set is active and callers are expected to
                    // have VarshPhalSet active.
                    if (!GlobalFunction.MaleSet.PlanetDegreeCalcFlag)
                    {
                        GlobalFunction.ActiveSet = null;
                        GlobalFunction.ActiveSet = GlobalFunction.MaleSet;
                        objAstronomy.SetAstroData();
                        GlobalFunction.ActiveSet = null;
                        GlobalFunction.ActiveSet = GlobalFunction.VarshPhalSet;
                    }
                    // Clearing PlanetDegreeCalcFlag, the same flag tested for MaleSet above,
                    // before SetAstroData gives a first pass of the active set's positions before
                    // the yearly moment is known.
                    GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
                    objAstronomy.SetAstroData();
                    double num = 0.0;
                    // Length of the year in days for the four supported methods. Any other
                    // OptVarshphalMethod throws, the catch below swallows it, and PrevVarshYear,
                    // VarshPhalSet's date and the sign arrays stay as they were.
                    switch (GlobalFunction.VarshPhalSet.OptVarshphalMethod)
                    {
                        case 0:
                            num = 365.25875;
                            break;

                        case 1:
                            num = 365.242193;
                            break;

                        case 2:
                            num = 365.256363;
                            break;

                        case 3:
                            num = 365.25;
                            break;

                        default:
                            throw new Exception("Wrong Varshphal Method!!!");
                    }
                    GlobalFunction.Lmt1 = 10964.0;
                    double num2 = objAstronomy.Days(GlobalFunction.MaleSet.DOB, GlobalFunction.MaleSet.TOB);
                    // First estimate: whole years elapsed times the year length, added to the
                    // birth day number. Example: birth in 1990 and prediction year 2024 with
                    // method 3 give 34 × 365.25 = 12418.5 days after the birth moment.
                    double num5 = ((GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year) * num) + num2;
                    // Method 3 does not keep the fixed-length estimate: it searches for the day on
                    // which the longitude CalcDegree gives for body 1 equals its value at birth.
                    if (GlobalFunction.VarshPhalSet.OptVarshphalMethod == 3)
                    {
                        double num6 = 365.25;
                        double num7 = objAstronomy.CalcDegree(1, objAstronomy.Days(GlobalFunction.MaleSet.DOB, GlobalFunction.MaleSet.TOB));
                        if (GlobalFunction.OptAyanamsaIndex > 0)
                        {
                            // Dayan is set for the estimated day, from SelectedAyanamsa when an
                            // index above 0 is chosen and otherwise from LahiriAyanamsa plus
                            // Nutation; CalcRisingTime later adds it to sign starts.
                            GlobalFunction.VarshPhalSet.Dayan = objAstronomy.SelectedAyanamsa(num5, GlobalFunction.OptAyanamsaIndex);
                        }
                        else
                        {
                            GlobalFunction.VarshPhalSet.Dayan = objAstronomy.LahiriAyanamsa(num5) + objAstronomy.Nutation(num5);
                        }
                        // Signed gap in degrees from the current body 1 longitude to the target,
                        // brought into [-180, 180) so the search moves the short way round.
                        // Example: target 355° and estimate 10° give 345 + 180 = 525, mod 360 =
                        // 165, minus 180 = -15°.
                        double num8 = Astronomy.Modulo((num7 - objAstronomy.CalcDegree(1, num5)) + 180.0, 360.0) - 180.0;
                        // The first correction converts the gap at 365.25 days per 360°, about
                        // 1.0146 days per degree, so a gap of -15° moves the estimate back about
                        // 15.2 days.
                        double num9 = num5 + ((num8 * num6) / 360.0);
                        int num10 = 0;
                        // Stops once the gap is at most 0.0001° or after 50 steps, whichever comes
                        // first, so a search that does not settle still returns its last estimate.
                        while (Math.Abs(num8) > 0.0001 && (num10 < 50))
                        {
                            num10++;
                            num8 = num7 - objAstronomy.CalcDegree(1, num9);
                            // Wraps the raw difference by adding or subtracting 360; for example a
                            // target of 2° and a current 358° give -356 + 360 = 4°.
                            if (num8 > 180.0)
                            {
                                num8 -= 360.0;
                            }
                            if (num8 < -180.0)
                            {
                                num8 += 360.0;
                            }
                            // Later steps divide by 720 instead of 360, half the first step's
                            // gain, which damps overshoot; a gap of 0.4° moves about 0.4 × 365.25
                            // / 720 ≈ 0.203 days.
                            num9 += (num8 * num6) / 720.0;
                        }
                        // Only method 3 replaces the estimate; the other methods keep years × year
                        // length + birth day number as the yearly moment.
                        num5 = num9;
                    }
                    // The chosen day number becomes the yearly date and time, and Name becomes a
                    // label such as "Year-2024".
                    GlobalFunction.VarshPhalSet.DOB.NumToDateType(num5);
                    GlobalFunction.VarshPhalSet.TOB.NumToTimeType(num5);
                    GlobalFunction.VarshPhalSet.Name = "Year-" + GlobalFunction.VarshPhalSet.OptPredictionYear;
                    // Positions are recomputed a second time, now for the final yearly moment, so
                    // the active set holds the chart the other methods read.
                    GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
                    objAstronomy.SetAstroData();
                    // PrevVarshYear is updated last, so if anything above throws the next call
                    // retries the whole computation.
                    GlobalFunction.PrevVarshYear = GlobalFunction.CurrentVarshYear;
                }
                else
                {
                    // Same year as the previous call: the stored moment and positions are reused
                    // and only the active set changes.
                    GlobalFunction.ActiveSet = null;
                    GlobalFunction.ActiveSet = GlobalFunction.VarshPhalSet;
                }
                // Refreshes natalRasi, varshRasi and the index 10 point on both paths.
                this.VarshphalInit();
            }
            catch (Exception exception2)
            {
            }
        }

        /// <summary>
        /// Copies the active set's positions into 0-based arrays for display and, on the way,
        /// refreshes VarshPhalSet's index 10 data and sub-lords. Outputs start as null and 0, so a
        /// failure before they are allocated leaves the caller with those values.
        /// </summary>
        public void CallVarshPlanetDegreeCalc(out double[] pPlanetDeg, out byte[] pRasi, out byte[] pNakshatra, out byte[] pPlacement, out int[] pCharan, out int pAyanIndex, out double pAyanDeg)
        {
            pPlanetDeg = null;
            pRasi = null;
            pNakshatra = null;
            pPlacement = null;
            pCharan = null;
            pAyanIndex = 0;
            pAyanDeg = 0.0;
            try
            {
                Astronomy objAstronomy = new Astronomy();
                DtType[] arr = new DtType[GlobalFunction.AyanamsaEpochDates.Length / 3];
                for (byte num = 0; num < (GlobalFunction.AyanamsaEpochDates.Length / 3); num = (byte)(num + 1))
                {
                    arr[num].Year = GlobalFunction.AyanamsaEpochDates[num * 3];
                    arr[num].Month = GlobalFunction.AyanamsaEpochDates[(num * 3) + 1];
                    arr[num].Day = GlobalFunction.AyanamsaEpochDates[(num * 3) + 2];
                }
                // Placement codes for bodies 0 to 9 computed from the active set's 1-based signs;
                // the same buffer is returned as pPlacement, so it has 10 entries while the other
                // outputs have 13.
                Teva teva = new Teva();
                byte[] buffer = new byte[10];
                teva.CalcDignity(ref buffer, GlobalFunction.ActiveSet.Rasi);
                short num2 = 12;
                pPlanetDeg = new double[13];
                pCharan = new int[13];
                pRasi = new byte[13];
                pNakshatra = new byte[13];
                pPlacement = buffer;
                pAyanIndex = 0;
                pAyanDeg = 0.0;
                // For each of the 13 bodies the 1-based sign and nakshatra become 0-based, the
                // longitude is cut to its degree within the sign, and the quarter is
                // floor(longitude × 0.3) mod 4, plus 1. Example: 45.5° gives floor(13.65) = 13, 13
                // mod 4 = 1, quarter 2; floor(longitude × 0.3) stays below 108, so it fits the
                // byte cast.
                for (short i = 0; i <= num2; i = (short)(i + 1))
                {
                    pRasi[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] - 1);
                    pPlanetDeg[i] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[i], 30.0);
                    pCharan[i] = (((int)Astronomy.Modulo((byte)Math.Floor((double)(GlobalFunction.ActiveSet.PlanetDegree[i] * (3.0 / 10.0))), 4.0)) + 1);
                    pNakshatra[i] = (byte)(GlobalFunction.ActiveSet.Nakshatra[i] - 1);
                }
                // VarshphalInit and SetSubLords work on the yearly set, so the current ActiveSet
                // is held in a local, VarshPhalSet is made active for them, and the held set is
                // restored afterwards.
                SetClass objSetClass = new SetClass();
                objSetClass = GlobalFunction.ActiveSet;
                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = GlobalFunction.VarshPhalSet;
                this.VarshphalInit();
                objAstronomy.SetSubLords();
                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = objSetClass;
                objSetClass = null;
                // Index 10 is replaced: its degree is natal body 0's longitude mod 30, which
                // equals VarshPhalSet's index 10 degree mod 30 when monthOffset is 0, since
                // VarshphalInit only adds whole multiples of 30° per year; its sign and nakshatra
                // come from VarshPhalSet.
                short num3 = 10;
                double degs = Astronomy.Modulo(GlobalFunction.MaleSet.PlanetDegree[0], 30.0);
                pPlanetDeg[num3] = degs;
                pRasi[num3] = (byte)(GlobalFunction.VarshPhalSet.Rasi[num3] - 1);
                pNakshatra[num3] = (byte)(GlobalFunction.VarshPhalSet.Nakshatra[num3] - 1);
                // The lord of index 10 follows a cycle of nine over the nakshatra number:
                // (nakshatra - 1) mod 9 + 1. Example: nakshatra 12 gives 11 mod 9 = 2, so
                // nLord(3).
                GlobalFunction.VarshPhalSet.NakshatraLord[10] = Astronomy.nLord((int)(Astronomy.Modulo((byte)(GlobalFunction.VarshPhalSet.Nakshatra[10] - 1), 9.0) + 1.0));
            }
            catch (Exception exception2)
            {
            }
        }

        /// <summary>
        /// Builds a 10 × 10 code matrix for bodies 0 to 9 from the number of signs between them in
        /// the yearly chart, with 0 on the diagonal. The table satisfies buffer[d] = buffer[12 - d]
        /// (buffer[1] = buffer[11], buffer[3] = buffer[9] and so on), so friendship[a][b] equals
        /// friendship[b][a]. Requires varshRasi to have been filled by VarshphalInit.
        /// </summary>
        private void GetFriendship(out byte[][] friendship)
        {
            byte[] buffer = new byte[] { 3, 2, 1, 3, 1, 2, 3, 2, 1, 3, 1, 2 };
            friendship = new byte[10][];
            for (byte num = 0; num <= 9; num = (byte)(num + 1))
            {
                friendship[num] = new byte[10];
                for (byte num2 = 0; num2 <= 9; num2 = (byte)(num2 + 1))
                {
                    if (num == num2)
                    {
                        friendship[num][num2] = 0;
                    }
                    else
                    {
                        // Separation counted forward from body num to body num2, 0 to 11, relying
                        // on Modulo to give a non-negative remainder for negative differences.
                        // Example: signs 2 and 5 give 3 and buffer[3] = 3; two bodies in the same
                        // sign get buffer[0] = 3.
                        byte index = (byte)Astronomy.Modulo((short)(this.varshRasi[num2] - this.varshRasi[num]), 12.0);
                        friendship[num][num2] = buffer[index];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the 7 × 7 block of GetFriendship for planets 1 to 7 shifted to 0-based indices,
        /// with 4 on the diagonal in place of the 0 GetFriendship stores for a planet against
        /// itself. There is no try block, so exceptions reach the caller.
        /// </summary>
        public void CallVarshPhalFriendship(out byte[][] pFriendship)
        {
            byte num = 0;
            byte num2 = 0;
            this.VarshphalInit();
            byte[][] numArray;
            this.GetFriendship(out numArray);
            pFriendship = new byte[7][];
            num = 0;
            while (num <= 6)
            {
                pFriendship[num] = new byte[7];
                num2 = 0;
                while (num2 <= 6)
                {
                    if (num == num2)
                    {
                        pFriendship[num][num2] = 4;
                    }
                    else
                    {
                        pFriendship[num][num2] = numArray[num + 1][num2 + 1];
                    }
                    num2 = (byte)(num2 + 1);
                }
                num = (byte)(num + 1);
            }
        }

        /// <summary>
        /// Scores planets 1 to 7 on five factors, returned as rows 0 to 4 of a 6 × 8 array indexed
        /// by planet number; row 5 and column 0 stay 0. The row maxima are 30, 20, 15, 10 and 5, so
        /// the five rows total at most 80, which CallVarshphalVarsheshwar divides by 4.
        /// </summary>
        public void CallVarshPhalPanchvargeeyaBala(out float[][] pPanchb)
        {
            pPanchb = null;
            // Per sign, six boundaries in degrees from 0 to 30 that split the sign into five
            // unequal spans for row 2.
            byte[][] numArray = new byte[12][];
            numArray[0] = new byte[] { 0, 6, 12, 20, 25, 30 };
            numArray[1] = new byte[] { 0, 8, 14, 22, 27, 30 };
            numArray[2] = new byte[] { 0, 6, 12, 17, 24, 30 };
            numArray[3] = new byte[] { 0, 7, 13, 19, 26, 30 };
            numArray[4] = new byte[] { 0, 6, 11, 18, 24, 30 };
            numArray[5] = new byte[] { 0, 7, 17, 21, 28, 30 };
            numArray[6] = new byte[] { 0, 6, 14, 21, 28, 30 };
            numArray[7] = new byte[] { 0, 7, 11, 19, 24, 30 };
            numArray[8] = new byte[] { 0, 12, 17, 21, 26, 30 };
            numArray[9] = new byte[] { 0, 7, 14, 22, 26, 30 };
            numArray[10] = new byte[] { 0, 7, 13, 20, 25, 30 };
            numArray[11] = new byte[] { 0, 12, 16, 19, 28, 30 };
            byte[][] numArray2 = numArray;
            // Per sign, the planet number assigned to each of those five spans; the values index
            // the friendship matrix directly.
            byte[][] numArray3 = new byte[12][];
            numArray3[0] = new byte[] { 5, 6, 4, 3, 7 };
            numArray3[1] = new byte[] { 6, 4, 5, 7, 3 };
            numArray3[2] = new byte[] { 4, 6, 5, 3, 7 };
            numArray3[3] = new byte[] { 3, 6, 4, 5, 7 };
            numArray3[4] = new byte[] { 5, 6, 7, 4, 3 };
            numArray3[5] = new byte[] { 4, 6, 5, 3, 7 };
            numArray3[6] = new byte[] { 7, 4, 5, 6, 3 };
            numArray3[7] = new byte[] { 3, 6, 4, 5, 7 };
            numArray3[8] = new byte[] { 5, 6, 4, 3, 7 };
            numArray3[9] = new byte[] { 4, 5, 6, 7, 3 };
            numArray3[10] = new byte[] { 6, 4, 5, 3, 7 };
            numArray3[11] = new byte[] { 6, 5, 4, 3, 7 };
            byte[][] numArray4 = numArray3;
            // buffer2 and buffer3 give, for planets 1 to 7 at positions 0 to 6, the signs mapped
            // to each planet; together they cover all 12 signs and each sign belongs to one planet
            // only, so the sign-to-planet searches below always find exactly one match.
            byte[] buffer2 = new byte[] { 4, 3, 0, 2, 8, 1, 9 };
            byte[] buffer3 = new byte[] { 4, 3, 7, 5, 11, 6, 10 };
            // Reference longitude per planet 1 to 7 for row 1; entry 0 is never read.
            short[] numArray5 = new short[] { 0, 10, 33, 298, 165, 95, 357, 200 };
            // 36 entries, three per sign, indexed by sign × 3 + floor(degree within sign / 10);
            // each value is a 0-based sign.
            byte[] buffer = new byte[] { 
                0, 4, 6, 5, 3, 9, 8, 0, 4, 1, 5, 3, 10, 8, 0, 4,
                1, 5, 3, 10, 8, 7, 4, 1, 2, 3, 10, 11, 7, 4, 6, 2,
                3, 9, 11, 7
             };
            try
            {
                this.VarshphalInit();
                pPanchb = new float[6][];
                for (byte i = 0; i < 6; i = (byte)(i + 1))
                {
                    pPanchb[i] = new float[8];
                }
                byte[][] numArray6;
                this.GetFriendship(out numArray6);
                // Row 0: find the planet whose sign list holds planet j's sign and score (4 -
                // code) × 7.5 from j's friendship code toward it; setting k to 7 ends the search.
                // Example: code 3 gives 7.5, code 1 gives 22.5, and a planet in one of its own
                // signs has code 0 and gets 30.
                for (byte j = 1; j <= 7; j = (byte)(j + 1))
                {
                    for (byte k = 1; k <= 7; k = (byte)(k + 1))
                    {
                        if ((this.varshRasi[j] == buffer2[k - 1]) || (this.varshRasi[j] == buffer3[k - 1]))
                        {
                            byte num5 = numArray6[j][k];
                            k = 7;
                            pPanchb[0][j] = (4 - num5) * 7.5f;
                        }
                    }
                }
                // Row 1 scores (180 - separation from the reference) / 9, so 20 at the reference
                // and 0 opposite it. Example: longitude 250° and reference 10° give 250 - 10 - 180
                // = 60, not above 180, so 60 / 9 ≈ 6.67, matching a 120° separation.
                for (byte m = 1; m <= 7; m = (byte)(m + 1))
                {
                    pPanchb[1][m] = (float)Astronomy.Modulo((GlobalFunction.VarshPhalSet.PlanetDegree[m] - numArray5[m]) - 180.0, 360.0);
                    if (pPanchb[1][m] > 180f)
                    {
                        pPanchb[1][m] = 360f - pPanchb[1][m];
                    }
                    pPanchb[1][m] /= 9f;
                }
                // Row 2: find the span of the sign that holds the degree, take the planet assigned
                // to that span, and score (4 - code) × 3.75. Example: sign 0 at 8° lies in the
                // span 6 to 12, which names planet 6.
                for (byte num9 = 1; num9 <= 7; num9 = (byte)(num9 + 1))
                {
                    byte index = this.varshRasi[num9];
                    double num10 = Astronomy.Modulo(GlobalFunction.VarshPhalSet.PlanetDegree[num9], 30.0);
                    for (byte num11 = 0; num11 <= 4; num11 = (byte)(num11 + 1))
                    {
                        if ((num10 >= numArray2[index][num11]) && (num10 < numArray2[index][num11 + 1]))
                        {
                            byte num12 = numArray4[index][num11];
                            byte num13 = numArray6[num9][num12];
                            pPanchb[2][num9] = (4 - num13) * 3.75f;
                        }
                    }
                }
                // Row 3: read the sign for the planet's third of its sign, map that sign to a
                // planet through buffer2 and buffer3, and score (4 - code) × 2.5. Example: sign 1
                // at 15° reads entry 1 × 3 + 1 = 4, which holds sign 3, mapped to planet 2.
                for (byte num14 = 1; num14 <= 7; num14 = (byte)(num14 + 1))
                {
                    byte num15 = buffer[(this.varshRasi[num14] * 3) + ((byte)Math.Floor((double)(Astronomy.Modulo(GlobalFunction.VarshPhalSet.PlanetDegree[num14], 30.0) / 10.0)))];
                    for (byte num16 = 0; num16 <= 6; num16 = (byte)(num16 + 1))
                    {
                        if ((num15 == buffer2[num16]) || (num15 == buffer3[num16]))
                        {
                            num15 = (byte)(num16 + 1);
                            num16 = 6;
                        }
                    }
                    num15 = numArray6[num14][num15];
                    pPanchb[3][num14] = (4 - num15) * 2.5f;
                }
                // Row 4 uses the full longitude: floor(longitude × 0.3) mod 12, one step per 3⅓°,
                // mapped to a planet and scored (4 - code) × 1.25. Example: 45° gives floor(13.5)
                // = 13, mod 12 = 1, which maps to planet 6.
                for (byte num17 = 1; num17 <= 7; num17 = (byte)(num17 + 1))
                {
                    byte num18 = (byte)Astronomy.Modulo((double)Math.Floor((double)(GlobalFunction.VarshPhalSet.PlanetDegree[num17] * 0.3)), 12.0);
                    for (byte num19 = 0; num19 <= 6; num19 = (byte)(num19 + 1))
                    {
                        if ((num18 == buffer2[num19]) || (num18 == buffer3[num19]))
                        {
                            num18 = (byte)(num19 + 1);
                            num19 = 6;
                        }
                    }
                    num18 = numArray6[num17][num18];
                    pPanchb[4][num17] = (4 - num18) * 1.25f;
                }
            }
            catch (Exception exception2)
            {
            }
        }

        /// <summary>
        /// Places bodies 0 to 10 in twelve divisions of their signs; row r, column j holds the
        /// 0-based sign body j falls in for division r, except row 1, which holds 3 or 4. Rows 1 to
        /// 11 split the sign into 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 and 12 parts. There is no try
        /// block, so failures reach the caller.
        /// </summary>
        public void CallVarshPhalDwadasvarga(out byte[][] pDwad)
        {
            byte[] buffer2 = new byte[] { 
                0, 4, 6, 5, 3, 9, 8, 0, 4, 1, 5, 3, 10, 8, 0, 4,
                1, 5, 3, 10, 8, 7, 4, 1, 2, 3, 10, 11, 7, 4, 6, 2,
                3, 9, 11, 7
             };
            // Ten sign values read by 6° part: the first five serve signs with an even 0-based
            // index, the last five those with an odd index.
            byte[] buffer7 = new byte[] { 0, 10, 8, 2, 6, 1, 5, 11, 9, 7 };
            // Three groups of four signs that set the starting count for row 7.
            byte[] buffer5 = new byte[] { 0, 3, 6, 9 };
            byte[] buffer8 = new byte[] { 1, 4, 7, 10 };
            byte[] buffer6 = new byte[] { 2, 5, 8, 11 };
            pDwad = new byte[12][];
            for (byte i = 0; i < 12; i = (byte)(i + 1))
            {
                pDwad[i] = new byte[11];
            }
            this.VarshphalInit();
            for (byte j = 0; j <= 10; j = (byte)(j + 1))
            {
                pDwad[0][j] = this.varshRasi[j];
                // num3 is 1 for even 0-based signs (0, 2, and so on) and 0 for odd ones; row 1
                // adds it to the half index, so an even sign gives 4 in its first half and 3 in
                // its second, and an odd sign the reverse.
                byte num3 = (byte)Astronomy.Modulo((byte)(this.varshRasi[j] + 1), 2.0);
                double num7 = Astronomy.Modulo(GlobalFunction.VarshPhalSet.PlanetDegree[j], 30.0);
                byte num4 = (byte)Math.Floor((double)((num7 / 15.0) + ((double)num3)));
                pDwad[1][j] = 4;
                if (num4 != 1)
                {
                    pDwad[1][j] = 3;
                }
                num4 = (byte)Math.Floor((double)(num7 / 10.0));
                pDwad[2][j] = buffer2[(this.varshRasi[j] * 3) + num4];
                // Row 3: each 7.5° quarter moves three signs on. Example: sign 1 at 20° is quarter
                // 2, giving 1 + 6 = 7.
                num4 = (byte)Math.Floor((double)(num7 / 7.5));
                pDwad[3][j] = (byte)Astronomy.Modulo((this.varshRasi[j] + ((double)(num4 * 3))), 12.0);
                // Row 4 picks from buffer7 by 6° part; row 5 counts 5° parts from sign 0 for even
                // signs and from sign 6 for odd ones.
                num4 = (byte)Math.Floor((double)(num7 / 6.0));
                num3 = (byte)Astronomy.Modulo((byte)(this.varshRasi[j] + 1), 2.0);
                if (num3 == 1)
                {
                    pDwad[4][j] = buffer7[num4];
                }
                else
                {
                    pDwad[4][j] = buffer7[num4 + 5];
                }
                num4 = (byte)Math.Floor((double)(num7 / 5.0));
                if (num3 == 1)
                {
                    pDwad[5][j] = num4;
                }
                else
                {
                    pDwad[5][j] = (byte)(num4 + 6);
                }
                // Rows 6 and 8 use the full longitude rather than the degree within the sign:
                // floor(longitude × 7 / 30) and floor(longitude × 0.3), each mod 12.
                pDwad[6][j] = (byte)Astronomy.Modulo(Math.Floor((double)((GlobalFunction.VarshPhalSet.PlanetDegree[j] * 7.0) / 30.0)), 12.0);
                // Row 7: 3.75° parts, 0 to 7, offset by 0, 4 or 1 signs by group; setting k to 3
                // ends the search. Example: sign 4 at 10° is part 2 in the second group, giving 6.
                num4 = (byte)Math.Floor((double)(num7 / 3.75));
                for (byte k = 0; k <= 3; k = (byte)(k + 1))
                {
                    if (this.varshRasi[j] == buffer5[k])
                    {
                        pDwad[7][j] = num4;
                        k = 3;
                    }
                    if (this.varshRasi[j] == buffer8[k])
                    {
                        pDwad[7][j] = (byte)Astronomy.Modulo((byte)(num4 + 4), 12.0);
                        k = 3;
                    }
                    if (this.varshRasi[j] == buffer6[k])
                    {
                        pDwad[7][j] = (byte)(num4 + 1);
                        k = 3;
                    }
                }
                pDwad[8][j] = (byte)Astronomy.Modulo(Math.Floor((double)(GlobalFunction.VarshPhalSet.PlanetDegree[j] * 0.3)), 12.0);
                // Row 9: 3° parts counted from the sign itself for even signs and from eight signs
                // further on for odd ones. Example: sign 1 at 10° gives 3.33 + 1 + 8 = 12.33,
                // floor 12, mod 12 = 0.
                pDwad[9][j] = (byte)Astronomy.Modulo(Math.Floor((double)(((num7 / 3.0) + this.varshRasi[j]) + ((8.0 * Astronomy.Modulo(this.varshRasi[j], 2.0))))), 12.0);
                // Row 10: parts of 30/11° counted from the sign before the body's sign. Example:
                // sign 2 at 10° is part 3, giving 2 + 3 - 1 = 4.
                num4 = (byte)Math.Floor((double)(num7 / 2.727272727272727));
                pDwad[10][j] = (byte)Astronomy.Modulo((double)((this.varshRasi[j] + num4) - 1), 12.0);
                // Row 11: 2.5° parts counted from the body's sign. Example: sign 5 at 10° gives 5
                // + 4 = 9.
                pDwad[11][j] = (byte)Astronomy.Modulo((double)(this.varshRasi[j] + ((byte)Math.Floor((double)(0.4 * num7)))), 12.0);
            }
        }

        /// <summary>
        /// For each of the twelve divisions and planets 1 to 7, maps the division's sign to a
        /// planet through the two sign lists and stores the planet's friendship code toward it at
        /// column planet - 1. Row 1's values 3 and 4 go through the same lists and map to planets 2
        /// and 1. There is no try block, so failures reach the caller.
        /// </summary>
        public void CallDwadasvargeeya(out byte[][] pDwadasvargeeya)
        {
            byte[] buffer = new byte[] { 4, 3, 0, 2, 8, 1, 9 };
            byte[] buffer2 = new byte[] { 4, 3, 7, 5, 11, 6, 10 };
            pDwadasvargeeya = new byte[12][];
            for (short i = 0; i < 12; i = (short)(i + 1))
            {
                pDwadasvargeeya[i] = new byte[8];
            }
            this.VarshphalInit();
            byte[][] numArray;
            this.GetFriendship(out numArray);
            byte[][] numArray2;
            this.CallVarshPhalDwadasvarga(out numArray2);
            for (short j = 0; j <= 11; j = (short)(j + 1))
            {
                for (short k = 1; k <= 7; k = (short)(k + 1))
                {
                    short index = numArray2[j][k];
                    // Every sign 0 to 11 is in one of the lists, so index always ends as a planet
                    // number 1 to 7 before the matrix is read; setting m to 6 stops at the match.
                    for (short m = 0; m <= 6; m = (short)(m + 1))
                    {
                        if ((index == buffer[m]) || (index == buffer2[m]))
                        {
                            index = (short)(m + 1);
                            m = 6;
                        }
                    }
                    pDwadasvargeeya[j][k - 1] = numArray[k][index];
                }
            }
        }

        /// <summary>
        /// Counts, per planet 1 to 7, the divisions whose sign maps to a planet with friendship
        /// code 0 or 1 (pGOODT), 2 (pNEUT) or 3 (pEVILT), each at most 12; pNET is 0 when good
        /// outnumbers evil, 1 when evil outnumbers good and 2 on a tie, and index 0 of each output
        /// stays 0. Example: 5 good, 3 neutral and 4 evil give pNET 0.
        /// </summary>
        public void CallShowVPAmsa(out byte[] pGOODT, out byte[] pNEUT, out byte[] pEVILT, out byte[] pNET)
        {
            byte[] buffer = new byte[] { 4, 3, 0, 2, 8, 1, 9 };
            byte[] buffer2 = new byte[] { 4, 3, 7, 5, 11, 6, 10 };
            byte[][] numArray = new byte[12][];
            byte[][] numArray2 = new byte[12][];
            byte[][] numArray3 = new byte[12][];
            for (short i = 0; i < 12; i = (short)(i + 1))
            {
                numArray[i] = new byte[8];
                numArray2[i] = new byte[8];
                numArray3[i] = new byte[8];
            }
            pGOODT = new byte[8];
            pNEUT = new byte[8];
            pEVILT = new byte[8];
            pNET = new byte[8];
            try
            {
                this.VarshphalInit();
                byte[][] numArray4;
                byte[][] numArray5;
                this.GetFriendship(out numArray4);
                this.CallVarshPhalDwadasvarga(out numArray5);
                // Each division and planet pair is visited once, so the per-division arrays hold 0
                // or 1 and the sums below equal the counts.
                for (short j = 0; j <= 11; j = (short)(j + 1))
                {
                    for (short k = 1; k <= 7; k = (short)(k + 1))
                    {
                        short index = numArray5[j][k];
                        for (short m = 0; m <= 6; m = (short)(m + 1))
                        {
                            if ((index == buffer[m]) || (index == buffer2[m]))
                            {
                                index = (short)(m + 1);
                                m = 6;
                            }
                        }
                        byte num5 = numArray4[k][index];
                        if ((num5 == 1) || (num5 == 0))
                        {
                            numArray[j][k] = (byte)(numArray[j][k] + 1);
                        }
                        else if (num5 == 2)
                        {
                            numArray2[j][k] = (byte)(numArray2[j][k] + 1);
                        }
                        else if (num5 == 3)
                        {
                            numArray3[j][k] = (byte)(numArray3[j][k] + 1);
                        }
                    }
                }
                for (short n = 1; n <= 7; n = (short)(n + 1))
                {
                    for (short num9 = 0; num9 <= 11; num9 = (short)(num9 + 1))
                    {
                        pGOODT[n] = (byte)(pGOODT[n] + numArray[num9][n]);
                        pNEUT[n] = (byte)(pNEUT[n] + numArray2[num9][n]);
                        pEVILT[n] = (byte)(pEVILT[n] + numArray3[num9][n]);
                    }
                    if (pGOODT[n] > pEVILT[n])
                    {
                        pNET[n] = 0;
                    }
                    else if (pGOODT[n] < pEVILT[n])
                    {
                        pNET[n] = 1;
                    }
                    else
                    {
                        pNET[n] = 2;
                    }
                }
            }
            catch (Exception exception2)
            {
            }
        }

        /// <summary>
        /// Gives planets 1 to 7 either 0 or 5 in rows 0 to 3 of a 5 × 8 array (row 4 stays 0), from
        /// sign distances to index 0's sign, fixed sign lists, and whether the yearly moment falls
        /// by day.
        /// </summary>
        public void CallVarshPhalHarshaBala(out short[][] pHarsh)
        {
            short degree;
            Astronomy objAstronomy = new Astronomy();
            // Sign distances from index 0's sign for row 2: buffer2 applies to planets 2, 4, 6 and
            // 7, buffer3 to planets 1, 3 and 5.
            byte[] buffer2 = new byte[] { 0, 1, 2, 6, 7, 8 };
            byte[] buffer3 = new byte[] { 3, 4, 5, 9, 10, 11 };
            // Row 0: per planet, read at planet - 1, the one distance from index 0's sign that
            // earns 5. Example: planet 1 earns it when it is 8 signs on.
            byte[] buffer4 = new byte[] { 8, 2, 5, 0, 10, 4, 11 };
            // Row 1: three sign lists read at planet - 1; a planet earns 5 when its sign appears
            // in any of them.
            byte[] buffer5 = new byte[] { 4, 3, 0, 2, 8, 1, 9 };
            byte[] buffer6 = new byte[] { 4, 3, 7, 5, 11, 6, 10 };
            byte[] buffer7 = new byte[] { 0, 1, 9, 5, 3, 11, 6 };
            pHarsh = new short[5][];
            for (degree = 0; degree < 5; degree = (short)(degree + 1))
            {
                pHarsh[degree] = new short[8];
            }
            try
            {
                this.VarshphalInit();
                for (degree = 1; degree <= 7; degree = (short)(degree + 1))
                {
                    byte num3 = (byte)Astronomy.Modulo((short)(this.varshRasi[degree] - this.varshRasi[0]), 12.0);
                    if (num3 == buffer4[degree - 1])
                    {
                        pHarsh[0][degree] = 5;
                    }
                    if ((this.varshRasi[degree] == buffer5[degree - 1]) || (this.varshRasi[degree] == buffer6[degree - 1]) || (this.varshRasi[degree] == buffer7[degree - 1]))
                    {
                        pHarsh[1][degree] = 5;
                    }
                }
                short num4 = 0;
                // Sunrise and sunset of the yearly day as clock hours shifted by TotCor, compared
                // with the yearly time as hours + minutes / 60 + seconds / 3600, so 14:30:00
                // counts as 14.5.
                double num5 = objAstronomy.TimeNum(objAstronomy.SunRise(GlobalFunction.VarshPhalSet.DayNum)) + GlobalFunction.VarshPhalSet.TotCor;
                double num6 = objAstronomy.TimeNum(objAstronomy.SunSet(GlobalFunction.VarshPhalSet.DayNum)) + GlobalFunction.VarshPhalSet.TotCor;
                // Planets 1, 3 and 5: row 3 earns 5 when the yearly time lies between sunrise and
                // sunset inclusive, and row 2 when their distance from index 0's sign is in
                // buffer3. The day test does not depend on the planet, so all three get the same
                // row 3 value.
                for (degree = 1; degree <= 5; degree = (short)(degree + 2))
                {
                    byte index = (byte)Astronomy.Modulo(this.varshRasi[degree] - this.varshRasi[0], 12.0);
                    if ((((GlobalFunction.VarshPhalSet.TOB.Hour + (((double)GlobalFunction.VarshPhalSet.TOB.Minute) / 60.0)) + (((double)GlobalFunction.VarshPhalSet.TOB.Second) / 3600.0)) >= num5) && (((GlobalFunction.VarshPhalSet.TOB.Hour + (((double)GlobalFunction.VarshPhalSet.TOB.Minute) / 60.0)) + (((double)GlobalFunction.VarshPhalSet.TOB.Second) / 3600.0)) <= num6))
                    {
                        pHarsh[3][degree] = 5;
                        num4 = 1;
                    }
                    for (short j = 0; j <= 5; j = (short)(j + 1))
                    {
                        if (index == buffer3[j])
                        {
                            pHarsh[2][degree] = 5;
                        }
                    }
                }
                // For a night moment row 3 goes to planets 2, 4, 6 and 7 instead.
                if (num4 == 0)
                {
                    pHarsh[3][2] = 5;
                    pHarsh[3][4] = 5;
                    pHarsh[3][6] = 5;
                    pHarsh[3][7] = 5;
                }
                // Steps 2, 4, 6, then turns 6 into 5 so the next step lands on 7 and the one
                // after, 9, ends the loop; row 2 is therefore checked for planets 2, 4, 6 and 7.
                for (degree = 2; degree <= 7; degree = (short)(degree + 2))
                {
                    byte num2 = (byte)Astronomy.Modulo(this.varshRasi[degree] - this.varshRasi[0], 12.0);
                    for (short k = 0; k <= 5; k = (short)(k + 1))
                    {
                        if (num2 == buffer2[k])
                        {
                            pHarsh[2][degree] = 5;
                        }
                    }
                    if (degree == 6)
                    {
                        degree = 5;
                    }
                }
            }
            catch (Exception exception2)
            {
            }
        }

        /// <summary>
        /// Chooses the year lord among five candidate planets and returns the candidates, their
        /// aspect kinds, and each planet's five-factor total divided by 4. The candidates are the
        /// planets tied to the natal and yearly signs of index 0, to the sign of index 10, to the
        /// sign of body 1 by day or body 2 by night, and a day or night table entry for index 0's
        /// sign.
        /// </summary>
        public void CallVarshphalVarsheshwar(out byte[] pLORD, out float[] pVIMSOPAKT, out byte[] pAspect, out byte pYearLord)
        {
            byte num;
            Astronomy objAstronomy = new Astronomy();
            // Weights by aspect kind 0 to 4 (0x4e2 is 1250). 1250 and 250 exceed 80, the largest
            // five-factor sum, so kinds 0 and 1 outrank any lower kind, while 50 and 10 can be
            // overtaken: kind 2 with sum 10 scores 60, below kind 4 with sum 70.
            short[] numArray = new short[] { 0x4e2, 250, 50, 10, 0 };
            // Day and night tables of planet numbers indexed by index 0's 0-based sign, for the
            // fifth candidate.
            byte[] buffer2 = new byte[] { 1, 6, 7, 6, 5, 2, 4, 3, 7, 3, 5, 2 };
            byte[] buffer3 = new byte[] { 5, 2, 4, 3, 1, 6, 7, 6, 7, 3, 5, 2 };
            float[] numArray2 = new float[8];
            byte[] buffer4 = new byte[5];
            short[] numArray3 = new short[5];
            pYearLord = 0;
            pVIMSOPAKT = new float[8];
            pLORD = new byte[5];
            pAspect = new byte[5];
            short num3;
            try
            {
                this.VarshphalInit();
                float[][] numArray4;
                this.CallVarshPhalPanchvargeeyaBala(out numArray4);
                // buffer4 records which candidate slot each score came from, so the sort below can
                // move scores and still name the winner.
                for (num = 0; num <= 4; num = (byte)(num + 1))
                {
                    buffer4[num] = num;
                    numArray3[num] = 0;
                }
                // Sum of the five factor rows per planet, at most 80; pVIMSOPAKT divides it by 4,
                // so it stays within 20.
                for (byte i = 1; i <= 7; i = (byte)(i + 1))
                {
                    numArray2[i] = 0f;
                    num = 0;
                    while (num <= 4)
                    {
                        numArray2[i] += numArray4[num][i];
                        num = (byte)(num + 1);
                    }
                }
                for (byte j = 1; j <= 7; j = (byte)(j + 1))
                {
                    pVIMSOPAKT[j] = numArray2[j] / 4f;
                }
                pLORD[0] = this.signLord[this.natalRasi[0]];
                pLORD[1] = this.signLord[this.varshRasi[0]];
                pLORD[2] = this.signLord[this.varshRasi[10]];
                double num6 = objAstronomy.TimeNum(objAstronomy.SunRise(GlobalFunction.VarshPhalSet.DayNum)) + GlobalFunction.VarshPhalSet.TotCor;
                double num7 = objAstronomy.TimeNum(objAstronomy.SunSet(GlobalFunction.VarshPhalSet.DayNum)) + GlobalFunction.VarshPhalSet.TotCor;
                // A yearly time inside [sunrise, sunset] selects the day candidates.
                if ((((GlobalFunction.VarshPhalSet.TOB.Hour + (((double)GlobalFunction.VarshPhalSet.TOB.Minute) / 60.0)) + (((double)GlobalFunction.VarshPhalSet.TOB.Second) / 3600.0)) >= num6) && (((GlobalFunction.VarshPhalSet.TOB.Hour + (((double)GlobalFunction.VarshPhalSet.TOB.Minute) / 60.0)) + (((double)GlobalFunction.VarshPhalSet.TOB.Second) / 3600.0)) <= num7))
                {
                    pLORD[3] = this.signLord[this.varshRasi[1]];
                    pLORD[4] = buffer2[this.varshRasi[0]];
                }
                else
                {
                    pLORD[3] = this.signLord[this.varshRasi[2]];
                    pLORD[4] = buffer3[this.varshRasi[0]];
                }
                // Aspect kind from the candidate's house counted from index 0's sign, 1 to 12:
                // houses 5 and 9 give 0, 3 and 11 give 1, 4 and 10 give 2, 7 gives 3, and every
                // other house gives 4.
                for (num = 0; num <= 4; num = (byte)(num + 1))
                {
                    num3 = (short)(Astronomy.Modulo(this.varshRasi[pLORD[num]] - this.varshRasi[0], 12.0) + 1.0);
                    pAspect[num] = 4;
                    if ((num3 == 5) || (num3 == 9))
                    {
                        pAspect[num] = 0;
                        continue;
                    }
                    if ((num3 == 3) || (num3 == 11))
                    {
                        pAspect[num] = 1;
                        continue;
                    }
                    if ((num3 == 4) || (num3 == 10))
                    {
                        pAspect[num] = 2;
                        continue;
                    }
                    if (num3 == 7)
                    {
                        pAspect[num] = 3;
                    }
                }
                // When at least one candidate has a kind below 4 each score is weight plus raw
                // five-factor sum, otherwise the raw sum alone; the cast to short drops fractions,
                // so 23.75 counts as 23.
                bool flag = false;
                num = 0;
                while (num <= 4)
                {
                    if (pAspect[num] != 4)
                    {
                        flag = true;
                        break;
                    }
                    num = (byte)(num + 1);
                }
                if (flag)
                {
                    for (num = 0; num <= 4; num = (byte)(num + 1))
                    {
                        numArray3[num] = (short)(numArray[pAspect[num]] + numArray2[pLORD[num]]);
                    }
                }
                else
                {
                    num = 0;
                    while (num <= 4)
                    {
                        numArray3[num] = (short)numArray2[pLORD[num]];
                        num = (byte)(num + 1);
                    }
                }
                // Bubble sort into ascending order that swaps only on strictly greater, so equal
                // scores keep slot order and the last position holds the highest score, ties going
                // to the higher slot. Example: scores 1260, 30, 1275, 40 and 20 leave slot 2 last,
                // so the year lord is pLORD[2].
                do
                {
                    flag = false;
                    for (num = 0; num <= 3; num = (byte)(num + 1))
                    {
                        if (numArray3[num] > numArray3[num + 1])
                        {
                            num3 = numArray3[num + 1];
                            numArray3[num + 1] = numArray3[num];
                            numArray3[num] = num3;
                            num3 = buffer4[num + 1];
                            buffer4[num + 1] = buffer4[num];
                            buffer4[num] = (byte)num3;
                            flag = true;
                        }
                    }
                }
                while (flag);
                pYearLord = pLORD[buffer4[4]];
            }
            catch (Exception exception2)
            {
            }
        }

        /// <summary>
        /// Computes 50 sensitive longitudes with CalcSaham, then a 0-based sign and a time value
        /// for each from the rising moments of the twelve signs on the yearly day. CalcSaham reads
        /// degreeA, degreeB, degreeC and dayBirth from fields, and degreeC is only assigned when it
        /// changes, so each block depends on the ones before it and reordering or removing a block
        /// changes later results.
        /// </summary>
        public void CallVarshSahams(out short[] pRasi1, out double[] pSAHAM, out double[] pDOF, out double pAddDays)
        {
            double num2;
            double num3;
            double num4;
            double num5;
            double num7;
            Astronomy objAstronomy = new Astronomy();
            double[] buffer = new double[13];
            pAddDays = 0.0;
            pSAHAM = new double[50];
            pDOF = new double[50];
            pRasi1 = new short[50];
            try
            {
                double num6;
                this.VarshphalInit();
                // Bhava middles for the yearly cusps 1 and 10; several points below read
                // bhavaMiddle entries.
                House_KP objHouse_KP = new House_KP();
                objHouse_KP.CalcBhavaChalit(GlobalFunction.VarshPhalSet.Cusp[1], GlobalFunction.VarshPhalSet.Cusp[10]);
                num7 = 0.0;
                GlobalFunction.VarshPhalSet.OptSunRise = false;
                num5 = objAstronomy.TimeNum(objAstronomy.SunRise(GlobalFunction.VarshPhalSet.DayNum)) + GlobalFunction.VarshPhalSet.TotCor;
                num6 = objAstronomy.TimeNum(objAstronomy.SunSet(GlobalFunction.VarshPhalSet.DayNum)) + GlobalFunction.VarshPhalSet.TotCor;
                num4 = GlobalFunction.VarshPhalSet.TOB.Hour;
                num3 = GlobalFunction.VarshPhalSet.TOB.Minute;
                num2 = GlobalFunction.VarshPhalSet.TOB.Second;
                // dayBirth is 1 when the yearly time is at or after sunrise and before sunset;
                // num9 keeps that value so blocks that force day mode can restore it.
                if ((((((double)num4) + (((double)num3) / 60.0)) + (((double)num2) / 3600.0)) >= num5) && (((((double)num4) + (((double)num3) / 60.0)) + (((double)num2) / 3600.0)) < num6))
                {
                    this.dayBirth = 1;
                }
                else
                {
                    this.dayBirth = 0;
                }
                byte num9 = this.dayBirth;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                // Point 0 is body 2 - body 1 + body 0, swapped to body 1 - body 2 + body 0 at
                // night by CalcSaham; point 1 uses the reversed pair and point 2 copies point 1.
                this.CalcSaham();
                pSAHAM[0] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.CalcSaham();
                pSAHAM[1] = this.degreeResult;
                pSAHAM[2] = pSAHAM[1];
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.degreeB = pSAHAM[0];
                this.CalcSaham();
                pSAHAM[3] = this.degreeResult;
                this.degreeA = pSAHAM[1];
                this.degreeB = pSAHAM[0];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.CalcSaham();
                pSAHAM[4] = this.degreeResult;
                this.degreeA = pSAHAM[0];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.CalcSaham();
                pSAHAM[5] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.CalcSaham();
                pSAHAM[6] = this.degreeResult;
                // When RLord of index 0's 1-based sign is 3 the point uses bodies 5 and 3 in day
                // mode; otherwise body 3 against the planet signLord gives for index 0's 0-based
                // sign, with the real dayBirth.
                if (Astronomy.RLord(GlobalFunction.VarshPhalSet.Rasi[0]) == 3)
                {
                    this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                    this.dayBirth = 1;
                }
                else
                {
                    this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[this.signLord[this.varshRasi[0]]];
                }
                this.CalcSaham();
                // Restoring num9 after each CalcSaham call that forced dayBirth to 1 keeps later
                // dayBirth tests, such as the night choice below, on the real value; every forced
                // block follows this pattern.
                this.dayBirth = num9;
                pSAHAM[7] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[8] = this.degreeResult;
                // Inputs differ by day and night and CalcSaham still swaps at night: night gives
                // body 1 - body 5 + body 2, day gives body 5 - body 2 + body 1, each plus the
                // conditional 30.
                if (this.dayBirth == 0)
                {
                    this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                    this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                }
                else
                {
                    this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                    this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                }
                this.CalcSaham();
                pSAHAM[9] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.CalcSaham();
                pSAHAM[10] = this.degreeResult;
                pSAHAM[11] = pSAHAM[10];
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.CalcSaham();
                pSAHAM[12] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[13] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[14] = this.degreeResult;
                pSAHAM[15] = pSAHAM[12];
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.CalcSaham();
                pSAHAM[0x10] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.CalcSaham();
                pSAHAM[0x11] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                // RLord takes the 1-based sign from VarshPhalSet.Rasi while signLord takes the
                // 0-based varshRasi value; both results are used as body indexes into
                // PlanetDegree.
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[(int)Astronomy.RLord(GlobalFunction.VarshPhalSet.Rasi[0])];
                this.CalcSaham();
                pSAHAM[0x12] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.CalcSaham();
                pSAHAM[0x13] = this.degreeResult;
                pSAHAM[20] = pSAHAM[0x13];
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.CalcSaham();
                pSAHAM[0x15] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x16] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.CalcSaham();
                pSAHAM[0x17] = this.degreeResult;
                // Points from here mix in House_KP bhava middles as longitudes; where a lord is
                // needed, floor(middle / 30) gives the 0-based sign that signLord reads.
                this.degreeA = objHouse_KP.bhavaMiddle[8];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x18] = this.degreeResult;
                this.degreeA = objHouse_KP.bhavaMiddle[9];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[(int)this.signLord[(int)((short)Math.Floor((double)(objHouse_KP.bhavaMiddle[9] / 30.0)))]];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x19] = this.degreeResult;
                this.degreeA = objHouse_KP.bhavaMiddle[2];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[(int)this.signLord[(int)((short)Math.Floor((double)(objHouse_KP.bhavaMiddle[2] / 30.0)))]];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x1a] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x1b] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.CalcSaham();
                pSAHAM[0x1c] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x1d] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[(int)Astronomy.RLord(GlobalFunction.VarshPhalSet.Rasi[1])];
                // By day the point uses bodies 7 and 1 with the body RLord gives for Rasi[1]; by
                // night bodies 7 and 2 with RLord of Rasi[2], computed in day mode.
                if (this.dayBirth == 1)
                {
                    this.CalcSaham();
                    pSAHAM[30] = this.degreeResult;
                }
                else
                {
                    this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                    this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[(int)Astronomy.RLord(GlobalFunction.VarshPhalSet.Rasi[2])];
                    this.dayBirth = 1;
                    this.CalcSaham();
                    this.dayBirth = num9;
                    pSAHAM[30] = this.degreeResult;
                }
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x1f] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.CalcSaham();
                pSAHAM[0x20] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.degreeC = objHouse_KP.bhavaMiddle[6];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x21] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x22] = this.degreeResult;
                // Points 35 to 37 reuse earlier results: 35 combines points 2 and 0 in day mode,
                // and 36 and 37 copy point 3.
                this.degreeA = pSAHAM[2];
                this.degreeB = pSAHAM[0];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x23] = this.degreeResult;
                pSAHAM[0x24] = pSAHAM[3];
                pSAHAM[0x25] = pSAHAM[3];
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.CalcSaham();
                pSAHAM[0x26] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x27] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                if (this.dayBirth == 1)
                {
                    this.CalcSaham();
                    pSAHAM[40] = this.degreeResult;
                }
                else
                {
                    this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                    this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                    this.dayBirth = 1;
                    this.CalcSaham();
                    this.dayBirth = num9;
                    pSAHAM[40] = this.degreeResult;
                }
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                this.CalcSaham();
                pSAHAM[0x29] = this.degreeResult;
                this.degreeA = pSAHAM[0];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[3];
                this.CalcSaham();
                pSAHAM[0x2a] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[5];
                this.CalcSaham();
                pSAHAM[0x2b] = this.degreeResult;
                this.degreeA = pSAHAM[0];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[4];
                // With degreeC equal to degreeB two of CalcSaham's three tests always hold, so
                // nothing is added: by day the result is point 0 itself and by night twice body
                // 4's longitude minus point 0, mod 360.
                this.degreeC = this.degreeB;
                this.CalcSaham();
                pSAHAM[0x2c] = this.degreeResult;
                // Fixed longitudes enter here: by day the point is 10° - body 1 + body 0, at night
                // 33° - body 2 + body 0 computed in day mode; the next point uses 105° against
                // body 7 with the real dayBirth, so it swaps at night.
                this.degreeA = 10.0;
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.degreeC = GlobalFunction.VarshPhalSet.PlanetDegree[0];
                if (this.dayBirth == 1)
                {
                    this.CalcSaham();
                    pSAHAM[0x2d] = this.degreeResult;
                }
                else
                {
                    this.degreeA = 33.0;
                    this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                    this.dayBirth = 1;
                    this.CalcSaham();
                    this.dayBirth = num9;
                    pSAHAM[0x2d] = this.degreeResult;
                }
                this.degreeA = 105.0;
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.CalcSaham();
                pSAHAM[0x2e] = this.degreeResult;
                this.degreeA = pSAHAM[0];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[7];
                this.CalcSaham();
                pSAHAM[0x2f] = this.degreeResult;
                this.degreeA = GlobalFunction.VarshPhalSet.PlanetDegree[6];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[2];
                this.dayBirth = 1;
                this.CalcSaham();
                this.dayBirth = num9;
                pSAHAM[0x30] = this.degreeResult;
                this.degreeA = pSAHAM[0];
                this.degreeB = GlobalFunction.VarshPhalSet.PlanetDegree[1];
                this.degreeC = objHouse_KP.bhavaMiddle[11];
                this.CalcSaham();
                pSAHAM[0x31] = this.degreeResult;
                // Setup for the rising times: tempDate takes the yearly date with its year made
                // relative to DB_Epoch, and dayOffset is the yearly date's day of the year counted
                // from 1 on 1 January of the prediction year. Example: 1 March in a non-leap
                // prediction year gives 59 + 1 = 60.
                this.tempDate.Day = GlobalFunction.VarshPhalSet.DOB.Day;
                this.tempDate.Month = GlobalFunction.VarshPhalSet.DOB.Month;
                this.tempDate.Year = GlobalFunction.VarshPhalSet.DOB.Year - GlobalFunction.DB_Epoch;
                DateTime time = new DateTime((int)GlobalFunction.VarshPhalSet.OptPredictionYear, 1, 1);
                DateTime time2 = new DateTime(GlobalFunction.VarshPhalSet.DOB.Year, GlobalFunction.VarshPhalSet.DOB.Month, GlobalFunction.VarshPhalSet.DOB.Day);
                TimeSpan span = time2.Subtract(time);
                this.dayOffset = span.Days + 1;
                // num7 is 0, so num8 is minus the yearly clock time plus TotCor as a fraction of a
                // day; 06:00 with TotCor 0 gives -0.25.
                double num8 = num7 - ((((num4 + (((double)num3) / 60.0)) + (((double)num2) / 3600.0)) + GlobalFunction.VarshPhalSet.TotCor) / 24.0);
                // Starting at index 0's sign, each of the twelve signs gets its rising moment from
                // CalcRisingTime, and the fractional day is stored as hours × 150, so a fraction
                // of 0.5 (12 hours) stores 1800. Results are stored by absolute sign, not by count
                // from index 0.
                for (byte i = 0; i <= 11; i = (byte)(i + 1))
                {
                    this.dayValue = num8;
                    this.signDegree = (short)(Astronomy.Modulo((byte)(i + this.varshRasi[0]), 12.0) * 30.0);
                    this.CalcRisingTime();
                    buffer[(int)Astronomy.Modulo((byte)(i + this.varshRasi[0]), 12.0)] = ((this.dayValue - Math.Floor(this.dayValue)) * 24.0) * 2.5 * 60.0;
                }
                // buffer[0] is copied first because the loop overwrites it before the last sign
                // needs it; each entry then becomes the gap to the next sign's value, mod 3600,
                // which is 24 hours × 150.
                this.dayValue = buffer[0];
                for (byte j = 0; j <= 10; j = (byte)(j + 1))
                {
                    buffer[j] = Astronomy.Modulo(buffer[(int)Astronomy.Modulo((byte)(j + 1), 12.0)] - buffer[j], 3600.0);
                }
                buffer[11] = Astronomy.Modulo((double)(this.dayValue - buffer[11]), 3600.0);
                // For each point: its 0-based sign, its sign count from index 0, and the arc from
                // the longitude of the planet tied to its sign to the point, mod 360, times the
                // gap stored at that count and divided by 300, added to num8. Example: an arc of
                // 30° with a gap of 1800 adds 30 × 1800 / 300 = 180.
                for (byte k = 0; k <= 0x31; k = (byte)(k + 1))
                {
                    pRasi1[k] = (short)Math.Floor((double)(pSAHAM[k] / 30.0));
                    this.relativeRasi = (byte)Astronomy.Modulo((double)(pRasi1[k] - this.varshRasi[0]), 12.0);
                    double num11 = (Astronomy.Modulo((double)(pSAHAM[k] - GlobalFunction.VarshPhalSet.PlanetDegree[this.signLord[pRasi1[k]]]), 360.0) * buffer[this.relativeRasi]) / 300.0;
                    pDOF[k] = num8 + num11;
                }
                // pAddDays is the day number of the yearly date at 00:00:00 as Astronomy.Days
                // returns it.
                DtType dateValue = new DtType();
                dateValue.Year = GlobalFunction.VarshPhalSet.DOB.Year;
                dateValue.Month = GlobalFunction.VarshPhalSet.DOB.Month;
                dateValue.Day = GlobalFunction.VarshPhalSet.DOB.Day;
                TmType timeValue = new TmType();
                timeValue.Hour = 0;
                timeValue.Minute = 0;
                timeValue.Second = 0;
                pAddDays = objAstronomy.Days(dateValue, timeValue);
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Computes degreeA - degreeB + degreeC mod 360 into degreeResult, adding 30 unless at
        /// least two of three tests hold: degreeC ≤ degreeA, degreeC ≥ degreeB, degreeA &lt;
        /// degreeB. When dayBirth is 0 degreeA and degreeB are swapped first and stay swapped in
        /// the fields. Example by day: A 100, B 40, C 10 passes only the first test, so 100 - 40 +
        /// 10 + 30 = 100; A 40, B 100, C 200 passes the last two, so 40 - 100 + 200 = 140.
        /// </summary>
        private void CalcSaham()
        {
            try
            {
                if (this.dayBirth == 0)
                {
                    double temp = this.degreeA;
                    this.degreeA = this.degreeB;
                    this.degreeB = temp;
                }
                byte num = 0;
                if (this.degreeC <= this.degreeA)
                {
                    num = (byte)(num + 1);
                }
                if (this.degreeC >= this.degreeB)
                {
                    num = (byte)(num + 1);
                }
                if (this.degreeA < this.degreeB)
                {
                    num = (byte)(num + 1);
                }
                if (num > 1)
                {
                    num = 0;
                }
                else
                {
                    num = 30;
                }
                this.degreeResult = Astronomy.Modulo((((this.degreeA - this.degreeB) + this.degreeC) + ((double) num)), 360.0);
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Finds the clock time at which the sign start in signDegree rises at the yearly place on
        /// the day given by dayOffset, stores it in risingTime in hours, and adds it to dayValue as
        /// a fraction of a day; a rising earlier than the yearly time of day is moved one step
        /// later. The caller must set tempDate, dayOffset, dayValue and signDegree first.
        /// </summary>
        private void CalcRisingTime()
        {
            double num9;
            double num10;
            double num11;
            double num12;
            double num15;
            try
            {
                // d scales the day value, shifted by 29218.5, to units of 36525 days; only the
                // obliquity below uses it.
                double d = ((29218.5 + this.dayValue) / 36525.0);
                // Degree-to-radian and radian-to-degree factors.
                double num2 = 0.01745329277777778;
                double num3 = 57.29577866666166;
                // The sign start plus Dayan gives the longitude the trigonometry works in, reduced
                // to 0 up to 360.
                double num4 = Astronomy.Modulo(this.signDegree + GlobalFunction.VarshPhalSet.Dayan, 360.0);
                double num5 = 23.4522944 - (0.0130125 * d);
                double num6 = GlobalFunction.VarshPhalSet.dLatitude * num2;
                // Right ascension from atan(tan λ · cos ε), with ε the obliquity of the ecliptic
                // computed just above; atan only returns -90° to 90°, so π is added for longitudes
                // between 90° and 270° to put the result in the right half of the circle.
                double num7 = Math.Atan(Math.Tan(num4 * num2) * Math.Cos(num5 * num2));
                if ((num4 > 90.0) && (num4 < 270.0))
                {
                    num7 += 3.1415927;
                }
                // Sine of the declination; num1 turns it into tan δ = sin δ / √(1 - sin² δ), num9
                // multiplies by the tangent of the latitude, and num10 is asin(num9) written with
                // atan. When |num9| exceeds 1 the square root argument is negative and the result
                // is NaN.
                double num8 = Math.Sin(num4 * num2) * Math.Sin(num5 * num2);
                double num1 = num8 / Math.Sqrt(1 - (num8 * num8));
                num9 = num1 * Math.Tan(num6);
                num10 = Math.Atan(num9 / Math.Sqrt(1 - (num9 * num9)));
                // Hour value from right ascension minus that angle, less 90°, divided by 15° per
                // hour; num12 is the place's longitude in hours.
                num11 = (((num7 - num10) * num3) - 90.0) / 15.0;
                num12 = GlobalFunction.VarshPhalSet.dLongitude / 15.0;
                // Years since 1980 (0x7bc) and a leap-day count: floor((years + 3) / 4) for later
                // years, floor(years / 4) for earlier ones, plus 1 for years up to 1900 (0x76c).
                // Example: 2024 gives 44 years and 11 leap days, so num16 = 16060 + 11 = 16071.
                int num13 = (this.tempDate.Year + GlobalFunction.DB_Epoch) - 0x7bc;
                int num14 = (int)Math.Floor((double)((num13 + 3.0) / 4.0));
                if (num13 < 0)
                {
                    num14 = (int)Math.Floor((double)(num13 / 4.0));
                }
                if (((this.tempDate.Year + GlobalFunction.DB_Epoch) < 0x76c) || ((this.tempDate.Year + GlobalFunction.DB_Epoch) == 0x76c))
                {
                    num14 += 1;
                }
                double num16 = ((365.0 * num13) + num14);
                // Base hour for the year: 17.411472 minus 24 hours for every 365.2422 days in
                // num16, kept within 0 to 24.
                double num17 = Astronomy.Modulo(17.411472 - ((num16 / 365.2422) * 24.0), 24.0);
                // Combines the hour value, a longitude term, the year's base hour and 0.0657098
                // hours per day of dayOffset, then divides by 1.002738; the next line adds back
                // 0.0657098 / 1.002738 hours per whole day the sum spans, subtracts TCor, adds
                // 0.0001 and reduces mod 24.
                double num18 = (((num11 + (num12 * 0.002738)) + num17) - (this.dayOffset * 0.0657098)) / 1.002738;
                num15 = (Astronomy.Modulo(((Math.Floor((double)(num18 / 24.0)) * 0.0657098) / 1.002738) + num18 - GlobalFunction.VarshPhalSet.TCor + 0.0001, 24.0));
                this.risingTime = num15;
                this.dayValue += num15 / 24.0;
                num18 = (((double)GlobalFunction.VarshPhalSet.TOB.Hour) + (((double)GlobalFunction.VarshPhalSet.TOB.Minute) / 60.0)) + (((double)GlobalFunction.VarshPhalSet.TOB.Second) / 3600.0);
                // A rising earlier than the yearly time of day moves to the next one: 0.9972696
                // days is the same span as 23.93447 hours (0.9972696 × 24). Example: 5.0 hours
                // before a 9.0-hour yearly time becomes 28.93447 mod 24 = 4.93447 hours, one step
                // later in dayValue.
                if (this.risingTime < num18)
                {
                    this.dayValue += 0.9972696;
                    this.risingTime = Astronomy.Modulo((double)(this.risingTime + 23.93447), 24.0);
                }
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Counts the houses, 1 to 12 from VarshPhalSet.Rasi[0], of the index 10 point and of the
        /// body RLord gives for its sign, and sets result to 1 when the point is in house 4, 6, 7,
        /// 8 or 12, else 0; mode does not change the outcome. Example: Rasi[0] 3 and Rasi[10] 9
        /// give 6 + 1 = 7, so result 1.
        /// </summary>
        internal void GetMunthaReading(short mode, ref short position, ref short lordPosition, ref short result)
        {
            try
            {
                this.VarshphalInit();
                position = (short)(Astronomy.Modulo((double)(GlobalFunction.VarshPhalSet.Rasi[10] - GlobalFunction.VarshPhalSet.Rasi[0]), 12.0) + 1.0);
                lordPosition = (short)(Astronomy.Modulo((double)(GlobalFunction.VarshPhalSet.Rasi[Astronomy.RLord(GlobalFunction.VarshPhalSet.Rasi[10])] - GlobalFunction.VarshPhalSet.Rasi[0]), 12.0) + 1.0);
                if ((((position == 7) || (position == 8)) || (position == 12)) || ((position == 4) || (position == 6)))
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Finds the year lord through CallVarshphalVarsheshwar, then grades the house of the index
        /// 10 point: mode 3 gives 2 for houses 7, 8 and 12, 1 for houses 2, 4 and 6, else 0; other
        /// modes give 1 for houses 4, 6, 7, 8 and 12. On return position is the year lord's planet
        /// number in mode 3 and the house of index 0's lord otherwise.
        /// </summary>
        internal void GetLordReading(short mode, ref short position, ref short lordPosition, ref short result)
        {
            try
            {
                float[] numArray = new float[8];
                byte[] buffer = new byte[5];
                byte[] buffer2 = new byte[5];
                byte num;
                this.CallVarshphalVarsheshwar(out buffer, out numArray, out buffer2, out num);
                // Same house counts as GetMunthaReading, except that lordPosition follows the lord
                // of Rasi[0] rather than that of the index 10 point.
                position = (short)(Astronomy.Modulo((double)(GlobalFunction.VarshPhalSet.Rasi[10] - GlobalFunction.VarshPhalSet.Rasi[0]), 12.0) + 1.0);
                lordPosition = (short)(Astronomy.Modulo((double)(GlobalFunction.VarshPhalSet.Rasi[Astronomy.RLord(GlobalFunction.VarshPhalSet.Rasi[0])] - GlobalFunction.VarshPhalSet.Rasi[0]), 12.0) + 1.0);
                if (mode == 3)
                {
                    if (((position == 7) || (position == 8)) || (position == 12))
                    {
                        result = 2;
                    }
                    else if (((position == 2) || (position == 4)) || (position == 6))
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if ((((position == 7) || (position == 8)) || (position == 12)) || ((position == 4) || (position == 6)))
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
                if (mode == 3)
                {
                    position = num;
                }
                else
                {
                    position = lordPosition;
                }
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Loads into gPredictionText the stored text for one of four readings with every selector
        /// and sex set to 0, in the chosen language, then sets PredictionFromDBFlag. An OptSub
        /// outside 0 to 3 fetches nothing, leaves gPredictionText as it was, and still sets the
        /// flag.
        /// </summary>
        public void CallVPReadingNotes(int OptSub, byte currentLangCode)
        {
            short num = 0;
            short num2 = 0;
            try
            {
                GlobalFunction.SetLanguageChanges(currentLangCode);
                string name = string.Empty;
                switch (OptSub)
                {
                    case 0:
                        name = "Muntha";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, 0, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;

                    case 1:
                        name = "Munthesh";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, 0, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;

                    case 2:
                        name = "Varshesh";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, 0, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;

                    case 3:
                        name = "Varsh_Lagnesh";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, 0, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;
                }
                GlobalFunction.PredictionFromDBFlag = true;
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Like CallVPReadingNotes but fills the selectors from the yearly chart: case 0 passes the
        /// index 10 point's house, case 1 the house of that point's lord, case 2 the year lord's
        /// number and case 3 the house of index 0's lord, each with the grade as the last argument
        /// and VarshPhalSet.Sex.
        /// </summary>
        public void CallVPReading(int OptSub, byte currentLangCode)
        {
            short num = 0;
            short num2 = 0;
            short num3 = 0;
            try
            {
                GlobalFunction.SetLanguageChanges(currentLangCode);
                string name = string.Empty;
                switch(OptSub)
                {
                    case 0:
                        this.GetMunthaReading(1, ref num, ref num3, ref num2);
                        name = "Muntha";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, GlobalFunction.VarshPhalSet.Sex, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;

                    case 1:
                        this.GetMunthaReading(2, ref num, ref num3, ref num2);
                        name = "Munthesh";
                        num = num3;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, GlobalFunction.VarshPhalSet.Sex, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;

                    case 2:
                        this.GetLordReading(3, ref num, ref num3, ref num2);
                        name = "Varshesh";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, GlobalFunction.VarshPhalSet.Sex, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;

                    case 3:
                        this.GetLordReading(4, ref num, ref num3, ref num2);
                        name = "Varsh_Lagnesh";
                        num = num3;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(name, GlobalFunction.VarshPhalSet.Sex, (ushort)num, 0, 0, 0, 0, 0, 0, (ushort)num2);
                        break;
                }
                GlobalFunction.PredictionFromDBFlag = true;
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Runs FillVarshYoga, clears the slot arrays and lets FillYogaDetails fill them from
        /// yogaTable. The outputs are this instance's own arrays, not copies, so a later call on
        /// the same instance changes what an earlier caller holds.
        /// </summary>
        public void CallVPYoga(out short[] tVPYogaFormed, out short[][] tVPYogaPlanet, out short[][] tVPYogaPosition, out short[][] tVPYogaRasi, out short[] tVPYogaPredNo, out double[][] tVPYogaDeg)
        {
            tVPYogaFormed = null;
            tVPYogaPlanet = null;
            tVPYogaPosition = null;
            tVPYogaRasi = null;
            tVPYogaPredNo = null;
            tVPYogaDeg = null;
            try
            {
                short[][] numArray;
                this.FillVarshYoga(out numArray);
                // FillYogaDetails only writes slots whose condition holds, so flags, prediction
                // numbers, position codes, signs and planet entries are set to 0 first.
                for (int i = 0; i < 30; i++)
                {
                    this.yogaFormed[i] = 0;
                    this.yogaPredNo[i] = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        this.yogaPosition[i][j] = 0;
                        this.yogaRasi[i][j] = 0;
                    }
                    for (int k = 0; k < 4; k++)
                    {
                        this.yogaPlanet[i][k] = 0;
                    }
                }
                this.FillYogaDetails();
                tVPYogaFormed = this.yogaFormed;
                tVPYogaPlanet = this.yogaPlanet;
                tVPYogaPosition = this.yogaPosition;
                tVPYogaRasi = this.yogaRasi;
                tVPYogaPredNo = this.yogaPredNo;
                tVPYogaDeg = this.yogaDegree;
            }
            catch (Exception exception3)
            {
            }
        }

        /// <summary>
        /// Fills yogaTable by testing the planet tied to index 0's sign against each other planet 1
        /// to 7, then runs two searches involving planet 1, and returns yogaTable itself. The
        /// CheckRow helpers share planetA, planetB and the flag fields, so the order of calls below
        /// is part of the logic.
        /// </summary>
        public void FillVarshYoga(out short[][] pVPYoga)
        {
            pVPYoga = null;
            try
            {
                byte[] buffer = new byte[10];
                this.VarshphalInit();
                // The shared operands and flags start at 0 so the helpers begin from a known
                // state.
                this.predictionNo = 0;
                this.searchFlag = 0;
                this.friendlyAspectFlag = 0;
                this.applyingFlag = 0;
                this.orbFlag = 0;
                this.lagnaLord = 0;
                this.aspectFlag = 0;
                this.foundFlag = 0;
                this.planetA = 0;
                this.planetB = 0;
                this.savedPlanetB = 0;
                this.savedPlanetA = 0;
                this.planetIndex = 0;
                this.planetAFirst = 0;
                this.planetBFirst = 0;
                this.foundPlanet = 0;
                Teva teva = new Teva();
                teva.CalcDignity(ref buffer, GlobalFunction.VarshPhalSet.Rasi);
                // Copies the 13 bodies into 0-based signs, degrees within the sign and retro
                // values; placement codes exist only for bodies 0 to 9.
                for (short m = 0; m <= 12; m = (short)(m + 1))
                {
                    this.planetRasi[m] = (short)(GlobalFunction.VarshPhalSet.Rasi[m] - 1);
                    this.planetDegree[m] = Astronomy.Modulo(GlobalFunction.VarshPhalSet.PlanetDegree[m], 30.0);
                    this.planetRetro[m] = GlobalFunction.VarshPhalSet.Retro[m];
                    if (m < 10)
                    {
                        this.planetPlacement[m] = buffer[m];
                    }
                }
                // Row 1 cell 1 is 1 unless some planet 1 to 7 sits 2, 5, 8 or 11 signs after index
                // 0's sign; row 2 cell 1 is 1 only when all seven do.
                this.yogaTable[1][1] = 1;
                for (byte i = 1; i <= 7; i = (byte)(i + 1))
                {
                    if (((this.planetRasi[i] == Astronomy.Modulo((double)(this.planetRasi[0] + 2), 12.0)) || (this.planetRasi[i] == Astronomy.Modulo((double)(this.planetRasi[0] + 5), 12.0))) || ((this.planetRasi[i] == Astronomy.Modulo((double)(this.planetRasi[0] + 8), 12.0)) || (this.planetRasi[i] == Astronomy.Modulo((double)(this.planetRasi[0] + 11), 12.0))))
                    {
                        this.yogaTable[1][1] = 0;
                    }
                }
                this.yogaTable[2][1] = 1;
                for (byte j = 1; j <= 7; j = (byte)(j + 1))
                {
                    if (((this.planetRasi[j] != Astronomy.Modulo((double)(this.planetRasi[0] + 2), 12.0)) && (this.planetRasi[j] != Astronomy.Modulo((double)(this.planetRasi[0] + 5), 12.0))) && ((this.planetRasi[j] != Astronomy.Modulo((double)(this.planetRasi[0] + 8), 12.0)) && (this.planetRasi[j] != Astronomy.Modulo((double)(this.planetRasi[0] + 11), 12.0))))
                    {
                        this.yogaTable[2][1] = 0;
                    }
                }
                // Each planet k other than the lord is paired with the lord: no aspect, or an
                // aspect outside the orb, runs rows 5, 6 and 14; an aspect within the orb but
                // separating marks row 4; an aspect within the orb and applying sets the row 3
                // kind and runs rows 7, 8, 11, 12 and 13.
                this.lagnaLord = this.signLord[this.planetRasi[0]];
                for (byte k = 1; k <= 7; k = (byte)(k + 1))
                {
                    if (this.lagnaLord != k)
                    {
                        this.planetA = this.lagnaLord;
                        this.planetB = k;
                        this.CheckAspect();
                        if (this.aspectFlag == 0)
                        {
                            this.CheckRow5Yoga();
                            this.CheckRow6Yoga();
                            this.CheckRow14Yoga();
                        }
                        else
                        {
                            // CheckSpeed sets applyingFlag, which chooses between row 4 and the
                            // row 3 branch once the orb test passes; CheckOrb runs after it so
                            // degreeC still holds the orb difference when SetRow3Kind reads it.
                            this.CheckSpeed();
                            this.CheckOrb();
                            if (this.orbFlag == 0)
                            {
                                this.CheckRow5Yoga();
                                this.CheckRow6Yoga();
                                this.CheckRow14Yoga();
                            }
                            else if (this.applyingFlag == 0)
                            {
                                this.yogaTable[4][this.planetB] = 1;
                            }
                            else
                            {
                                // SetRow3Kind reads degreeC as CheckOrb left it, so no aspect
                                // check may run between the two.
                                this.SetRow3Kind();
                                this.CheckRow7Yoga();
                                this.CheckRow8Yoga();
                                this.CheckRow11Yoga();
                                // The helpers leave planetA and planetB changed, so the pair is
                                // put back from savedPlanetA and savedPlanetB before the next
                                // helper runs.
                                this.planetA = this.savedPlanetA;
                                this.planetB = this.savedPlanetB;
                                this.CheckRow12Yoga();
                                this.planetA = this.savedPlanetA;
                                this.planetB = this.savedPlanetB;
                                this.CheckRow13Yoga();
                                this.planetA = this.savedPlanetA;
                                this.planetB = this.savedPlanetB;
                            }
                        }
                    }
                }
                // Keeps the current pair so it can be put back after the two searches below.
                this.savedPlanetA = this.planetA;
                this.savedPlanetB = this.planetB;
                // Row 15: when planetA has a placement code 1 to 4, the first other planet 1 to 7
                // with a code 1 to 4 gets a 1 and the search stops.
                if ((this.planetPlacement[this.planetA] > 0) && (this.planetPlacement[this.planetA] < 5))
                {
                    for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                    {
                        if (((this.planetIndex != this.planetA) && (this.planetPlacement[this.planetIndex] > 0)) && (this.planetPlacement[this.planetIndex] < 5))
                        {
                            this.yogaTable[15][this.planetIndex] = 1;
                            break;
                        }
                    }
                    if (this.planetIndex > 7)
                    {
                        this.planetIndex = 7;
                    }
                }
                this.planetIndex = 1;
                // Row 16 is searched only when column 1 of row 15 is 0; it starts by testing
                // planetA against planet 1, where planetA being planet 1 leaves the friendly flag
                // 0 and any other planet gets CheckAspect.
                if (this.yogaTable[15][this.planetIndex] == 0)
                {
                    this.savedPlanetA = this.planetA;
                    this.savedPlanetB = this.planetB;
                    this.planetB = 1;
                    if (this.planetA == 1)
                    {
                        this.friendlyAspectFlag = 0;
                    }
                    else
                    {
                        this.CheckAspect();
                    }
                    // If planetA has a friendly sign distance to planet 1, is retro, or has
                    // placement 6 or 7, the first other planet passing the same test against
                    // planet 1 gets a 1 in row 16.
                    if (((this.friendlyAspectFlag == 1) || (this.planetRetro[this.planetA] > 0)) || ((this.planetPlacement[this.planetA] == 6) || (this.planetPlacement[this.planetA] == 7)))
                    {
                        for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                        {
                            if (this.planetIndex != this.planetA)
                            {
                                this.planetB = 1;
                                this.planetA = this.planetIndex;
                                if (this.planetA == 1)
                                {
                                    this.friendlyAspectFlag = 0;
                                }
                                else
                                {
                                    this.CheckAspect();
                                }
                                if ((((this.friendlyAspectFlag == 1) || (this.planetRetro[this.planetIndex] > 0)) || ((this.planetPlacement[this.planetIndex] == 6) || (this.planetPlacement[this.planetIndex] == 7))))
                                {
                                    this.yogaTable[0x10][this.planetIndex] = 1;
                                    break;
                                }
                            }
                        }
                        if (this.planetIndex > 7)
                        {
                            this.planetIndex = 7;
                        }
                    }
                }
                // Restores the pair; FillYogaDetails reads planetA as it stands here.
                this.planetA = this.savedPlanetA;
                this.planetB = this.savedPlanetB;
                pVPYoga = this.yogaTable;
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Turns yogaTable rows into the 30 result slots: a flag, the planets involved, their signs
        /// and degrees where relevant, position codes and a prediction number. It reads planetA as
        /// FillVarshYoga left it and overwrites planetB and planetIndex. For rows 5 to 16 the loop
        /// keeps the last planet with a nonzero cell, so the highest-numbered planet is reported.
        /// </summary>
        private void FillYogaDetails()
        {
            short temp;
            try
            {
                if (this.yogaTable[1][1] == 1)
                {
                    this.yogaFormed[0] = 1;
                }
                if (this.yogaTable[2][1] == 1)
                {
                    this.yogaFormed[1] = 1;
                }
                // Row 3 fills one slot per planet with a nonzero cell starting at slot 2, so at
                // most seven slots (2 to 8); the kind from SetRow3Kind goes in entry 2.
                short num = 2;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[3][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                        this.yogaPlanet[num][2] = this.yogaTable[3][this.planetB];
                        // CheckSpeed decides which planet is listed first: when planetB comes
                        // first in its order the pair is swapped for the copy and swapped back, so
                        // SetPredictionNo still sees the original planetB.
                        this.CheckSpeed();
                        if (this.planetBFirst == 1)
                        {
                            temp = this.planetA;
                            this.planetA = this.planetB;
                            this.planetB = temp;
                        }
                        this.yogaPlanet[num][0] = this.planetA;
                        this.yogaRasi[num][0] = (short)(this.planetRasi[this.planetA] + 1);
                        this.yogaDegree[num][0] = this.planetDegree[this.planetA];
                        this.yogaPlanet[num][1] = this.planetB;
                        this.yogaRasi[num][1] = (short)(this.planetRasi[this.planetB] + 1);
                        this.yogaDegree[num][1] = this.planetDegree[this.planetB];
                        if (this.planetBFirst == 1)
                        {
                            temp = this.planetA;
                            this.planetA = this.planetB;
                            this.planetB = temp;
                        }
                        this.SetPredictionNo();
                        this.yogaPredNo[num] = this.predictionNo;
                        num = (short)(num + 1);
                    }
                }
                // Row 4 starts at slot 10 and swaps when planetA comes first, the opposite test to
                // row 3. Its prediction number is 72 (0x48) plus SetPredictionNo's formula;
                // example: index 0 in sign 2, lord 3 and planetB 5 give 72 + 12 + 4 = 88.
                num = 10;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[4][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                        this.CheckSpeed();
                        if (this.planetAFirst == 1)
                        {
                            temp = this.planetA;
                            this.planetA = this.planetB;
                            this.planetB = temp;
                        }
                        this.yogaPlanet[num][0] = this.planetA;
                        this.yogaRasi[num][0] = (short)(this.planetRasi[this.planetA] + 1);
                        this.yogaDegree[num][0] = this.planetDegree[this.planetA];
                        this.yogaPlanet[num][1] = this.planetB;
                        this.yogaRasi[num][1] = (short)(this.planetRasi[this.planetB] + 1);
                        this.yogaDegree[num][1] = this.planetDegree[this.planetB];
                        if (this.planetAFirst == 1)
                        {
                            temp = this.planetA;
                            this.planetA = this.planetB;
                            this.planetB = temp;
                        }
                        this.predictionNo = (byte)(0x48 + (this.planetRasi[0] * 6));
                        if (this.planetB > this.lagnaLord)
                        {
                            this.predictionNo = (byte)(this.predictionNo + (((byte)this.planetB) - 1));
                        }
                        else
                        {
                            this.predictionNo = (byte)(this.predictionNo + ((byte)this.planetB));
                        }
                        this.yogaPredNo[num] = this.predictionNo;
                        num = (short)(num + 1);
                    }
                }
                num = 0x12;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[5][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    this.yogaPlanet[num][2] = this.yogaTable[5][this.planetB];
                    this.SetPredictionNo();
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x13;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[6][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    this.yogaPlanet[num][2] = this.yogaTable[6][this.planetB];
                    // When row 5 is also set for the same planet, the fixed number 154 (0x9a)
                    // replaces SetPredictionNo's value.
                    if (this.yogaTable[5][this.planetB] == 0)
                    {
                        this.SetPredictionNo();
                    }
                    else
                    {
                        this.predictionNo = 0x9a;
                    }
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 20;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[7][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    // CheckRow7Yoga writes 3 or 7 when the pair's first planet made the hard
                    // aspect and 4 or 8 when the second did; either way entry 2 ends as planet 3
                    // or 7 (4 - 1, 8 - 1) and entry 3 names the pair member involved.
                    if ((this.yogaTable[7][this.planetB] == 3) || (this.yogaTable[7][this.planetB] == 7))
                    {
                        this.yogaPlanet[num][3] = this.planetA;
                        this.yogaPlanet[num][2] = this.yogaTable[7][this.planetB];
                    }
                    else
                    {
                        this.yogaPlanet[num][3] = this.planetB;
                        this.yogaPlanet[num][2] = (short)(this.yogaTable[7][this.planetB] - 1);
                    }
                    // Rows 7 to 13 get fixed prediction numbers 147 (0x93) to 153 (0x99) in row
                    // order.
                    this.predictionNo = 0x93;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x15;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[8][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    this.yogaPlanet[num][2] = this.yogaTable[8][this.planetB];
                    this.predictionNo = 0x94;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x16;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[9][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    this.yogaPlanet[num][2] = this.yogaTable[9][this.planetB];
                    this.predictionNo = 0x95;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x17;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[10][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    this.predictionNo = 150;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x18;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[11][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    // Values below 8 are a planet number from the friendly branch of
                    // CheckRow11Yoga and give position 4; codes 8 to 13 come in pairs for retro,
                    // placement 7 and placement 6, even codes naming planetA and odd ones planetB,
                    // with positions 5, 6 and 7.
                    if (this.yogaTable[11][this.planetB] < 8)
                    {
                        this.yogaPlanet[num][2] = this.yogaTable[11][this.planetB];
                        this.yogaPosition[num][0] = 4;
                    }
                    else
                    {
                        if (this.yogaTable[11][this.planetB] == 8)
                        {
                            this.yogaPlanet[num][2] = this.planetA;
                            this.yogaPosition[num][0] = 5;
                        }
                        if (this.yogaTable[11][this.planetB] == 9)
                        {
                            this.yogaPlanet[num][2] = this.planetB;
                            this.yogaPosition[num][0] = 5;
                        }
                        if (this.yogaTable[11][this.planetB] == 10)
                        {
                            this.yogaPlanet[num][2] = this.planetA;
                            this.yogaPosition[num][0] = 6;
                        }
                        if (this.yogaTable[11][this.planetB] == 11)
                        {
                            this.yogaPlanet[num][2] = this.planetB;
                            this.yogaPosition[num][0] = 6;
                        }
                        if (this.yogaTable[11][this.planetB] == 12)
                        {
                            this.yogaPlanet[num][2] = this.planetA;
                            this.yogaPosition[num][0] = 7;
                        }
                        if (this.yogaTable[11][this.planetB] == 13)
                        {
                            this.yogaPlanet[num][2] = this.planetB;
                            this.yogaPosition[num][0] = 7;
                        }
                    }
                    this.predictionNo = 0x97;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x19;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[12][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    // Here the pair is swapped when planetB comes first and is not swapped back,
                    // so entry 2 and the position codes below read the swapped pair.
                    this.CheckSpeed();
                    if (this.planetBFirst == 1)
                    {
                        temp = this.planetA;
                        this.planetA = this.planetB;
                        this.planetB = temp;
                    }
                    this.yogaPlanet[num][2] = this.planetA;
                    // Cell value 1, a friendly distance found by CheckRow12Yoga, gives position 3;
                    // value 2 gives 5, 6 or 7 for retro, placement 6 or placement 7 of planetA.
                    // Position entry 1 then maps planetB's placement 1 to 4 onto 8 to 11.
                    if (this.yogaTable[12][this.planetB] == 1)
                    {
                        this.yogaPosition[num][0] = 3;
                    }
                    if (this.yogaTable[12][this.planetB] == 2)
                    {
                        if (this.planetRetro[this.planetA] > 0)
                        {
                            this.yogaPosition[num][0] = 5;
                        }
                        else if (this.planetPlacement[this.planetA] == 6)
                        {
                            this.yogaPosition[num][0] = 6;
                        }
                        else if (this.planetPlacement[this.planetA] == 7)
                        {
                            this.yogaPosition[num][0] = 7;
                        }
                    }
                    this.yogaPlanet[num][3] = this.planetB;
                    if (this.planetPlacement[this.planetB] == 1)
                    {
                        this.yogaPosition[num][1] = 8;
                    }
                    else if (this.planetPlacement[this.planetB] == 2)
                    {
                        this.yogaPosition[num][1] = 9;
                    }
                    else if (this.planetPlacement[this.planetB] == 3)
                    {
                        this.yogaPosition[num][1] = 10;
                    }
                    else if (this.planetPlacement[this.planetB] == 4)
                    {
                        this.yogaPosition[num][1] = 11;
                    }
                    this.predictionNo = 0x98;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x1a;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[13][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    // Value 8 from CheckRow13Yoga's second branch sets position entry 0; any other
                    // value is the found planet, stored with planetB in entries 2 and 3.
                    if (this.yogaTable[13][this.planetB] == 8)
                    {
                        this.yogaPosition[num][0] = 1;
                    }
                    else
                    {
                        this.yogaPosition[num][1] = 1;
                        this.yogaPlanet[num][2] = this.yogaTable[13][this.planetB];
                        this.yogaPlanet[num][3] = this.planetB;
                    }
                    this.predictionNo = 0x99;
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x1b;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[14][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPlanet[num][0] = this.planetA;
                    this.yogaPlanet[num][1] = this.planetB;
                    this.yogaPlanet[num][2] = this.planetB;
                    // Row 14 holds the planet FindRow14Planet found; its placement code 1 to 4
                    // maps onto position 8 to 11.
                    this.yogaPlanet[num][3] = this.yogaTable[14][this.planetB];
                    if (this.planetPlacement[this.yogaTable[14][this.planetB]] == 1)
                    {
                        this.yogaPosition[num][0] = 8;
                    }
                    else if (this.planetPlacement[this.yogaTable[14][this.planetB]] == 2)
                    {
                        this.yogaPosition[num][0] = 9;
                    }
                    else if (this.planetPlacement[this.yogaTable[14][this.planetB]] == 3)
                    {
                        this.yogaPosition[num][0] = 10;
                    }
                    else if (this.planetPlacement[this.yogaTable[14][this.planetB]] == 4)
                    {
                        this.yogaPosition[num][0] = 11;
                    }
                    // SetPredictionNo applies only when rows 5 and 6 are both clear for planetB;
                    // otherwise row 5 gives 154 and, failing that, row 6 gives 155.
                    if ((this.yogaTable[5][this.planetB] == 0) && (this.yogaTable[6][this.planetB] == 0))
                    {
                        this.SetPredictionNo();
                    }
                    if (this.yogaTable[5][this.planetB] != 0)
                    {
                        this.predictionNo = 0x9a;
                    }
                    else if (this.yogaTable[6][this.planetB] != 0)
                    {
                        this.predictionNo = 0x9b;
                    }
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x1c;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[15][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                // Rows 15 and 16 carry only a flag and the fixed numbers 156 (0x9c) and 157
                // (0x9d); no planets are stored for them.
                this.predictionNo = 0x9c;
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPredNo[num] = this.predictionNo;
                }
                num = 0x1d;
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if (this.yogaTable[16][this.planetIndex] != 0)
                    {
                        this.yogaFormed[num] = 1;
                        this.planetB = this.planetIndex;
                    }
                }
                if (this.planetIndex > 7)
                {
                    this.planetIndex = 7;
                }
                this.predictionNo = 0x9d;
                if (this.yogaFormed[num] == 1)
                {
                    this.yogaPredNo[num] = this.predictionNo;
                }
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Returns the text for one entry of TableName in the chosen language, or an empty string
        /// when the lookup throws.
        /// </summary>
        public string CallVPYogaDetails(string TableName, byte optsub, bool YogaFormed, byte currentLangCode)
        {
            string text2 = "";
            try
            {
                GlobalFunction.SetLanguageChanges(currentLangCode);
                string str2 = GlobalFunction.m_DBClass.Getprediction(TableName, optsub, 0, 0, 0, 0, 0, 0, 0, 0);
                text2 = str2;
            }
            catch (Exception exception1)
            {
            }
            return text2;
        }

        /// <summary>
        /// Returns 1-based signs for indices 0 to 10, with 11 and 12 left 0: indices 0 and 10 come
        /// from the yearly chart, and bodies 1 to 9 step forward or back from their natal signs by
        /// cycles over the year count.
        /// </summary>
        internal short[] GetProgressedRasi()
        {
            short[] numArray = new short[13];
            this.VarshphalInit();
            // The year count is 1 when the prediction year equals the birth year, so a prediction
            // year five after birth gives 6.
            ushort num = (ushort)(1 + (GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year));
            numArray[0] = this.varshRasi[0];
            for (byte i = 1; i <= 8; i = (byte)(i + 1))
            {
                // Bodies 1 to 8 move forward (count mod 4) - 1 signs, with mod 0 meaning 3, so
                // counts 1, 2, 3, 4 and 5 give 0, 1, 2, 3 and 0. Example: count 6 moves natal sign
                // 11 by 1 to 0, returned as 1.
                byte num3 = (byte)Astronomy.Modulo((double)num, 4.0);
                if (num3 == 0)
                {
                    num3 = 3;
                    numArray[i] = (short)Astronomy.Modulo((double)(this.natalRasi[i] + num3), 12.0);
                }
                else
                {
                    num3 = (byte)(num3 - 1);
                    numArray[i] = (short)Astronomy.Modulo((double)(this.natalRasi[i] + num3), 12.0);
                }
                // Body 2 instead follows a cycle of nine: (count mod 9) - 1 signs, with mod 0
                // meaning 8.
                if (i == 2)
                {
                    num3 = (byte)Astronomy.Modulo((double)num, 9.0);
                    if (num3 == 0)
                    {
                        num3 = 8;
                        numArray[i] = (short)Astronomy.Modulo((double)(this.natalRasi[i] + num3), 12.0);
                    }
                    else
                    {
                        num3 = (byte)(num3 - 1);
                        numArray[i] = (short)Astronomy.Modulo((double)(this.natalRasi[i] + num3), 12.0);
                    }
                }
                // Body 8 instead moves backward by (count mod 4) - 1 signs, with mod 0 meaning 5,
                // and body 9 is always six signs from it.
                if (i == 8)
                {
                    num3 = (byte)Astronomy.Modulo((double)num, 4.0);
                    if (num3 == 0)
                    {
                        num3 = 5;
                        numArray[i] = (short)Astronomy.Modulo((double)(this.natalRasi[i] - num3), 12.0);
                        numArray[i + 1] = (short)Astronomy.Modulo((double)(numArray[i] + 6), 12.0);
                    }
                    else
                    {
                        num3 = (byte)(num3 - 1);
                        numArray[i] = (short)Astronomy.Modulo((double)(this.natalRasi[i] - num3), 12.0);
                        numArray[i + 1] = (short)Astronomy.Modulo((double)(numArray[i] + 6), 12.0);
                    }
                }
            }
            numArray[10] = this.varshRasi[10];
            // Converts indices 0 to 10 from 0-based to 1-based signs.
            for (byte j = 0; j < 11; j = (byte)(j + 1))
            {
                numArray[j]++;
            }
            return numArray;
        }

        /// <summary>
        /// Refreshes natalRasi from MaleSet, moves VarshPhalSet's index 10 point for the year and
        /// month, sets its sign, nakshatra, retro and combust values, then refreshes varshRasi.
        /// varshRasi is filled last so its index 10 reflects the moved point.
        /// </summary>
        public void VarshphalInit()
        {
            try
            {
                for (short i = 0; i <= 12; i = (short)(i + 1))
                {
                    // 0-based natal sign; the + 1 and - 1 cancel out.
                    this.natalRasi[i] = (byte)((Math.Floor((double)(GlobalFunction.MaleSet.PlanetDegree[i] / 30.0)) + 1.0) - 1.0);
                }
                // Natal body 0's longitude plus 30° per year since birth plus 2.5° per month in
                // monthOffset, mod 360. Example: natal 100°, five years on, month 4: 100 + 150 +
                // 10 = 260°, sign floor(260 / 30) + 1 = 9 and nakshatra floor(260 × 3 / 40) + 1 =
                // 20.
                GlobalFunction.VarshPhalSet.PlanetDegree[10] = Astronomy.Modulo((GlobalFunction.MaleSet.PlanetDegree[0] + (30 * (GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year))) + (2.5 * this.monthOffset), 360.0);
                GlobalFunction.VarshPhalSet.Rasi[10] = (byte)(Math.Floor((double)(GlobalFunction.VarshPhalSet.PlanetDegree[10] / 30.0)) + 1.0);
                GlobalFunction.VarshPhalSet.Retro[10] = 0;
                GlobalFunction.VarshPhalSet.Nakshatra[10] = (byte)(Math.Floor((double)((GlobalFunction.VarshPhalSet.PlanetDegree[10] * 3.0) / 40.0)) + 1.0);
                GlobalFunction.VarshPhalSet.Combust[10] = 0;
                // Separation from body 1 folded into 0 to 180: within 15° sets Combust to 1,
                // within 3° to 2, the later test overriding the earlier. Example: index 10 at 359°
                // and body 1 at 1° give 358, folded to 2, so Combust 2.
                this.degreeResult = Astronomy.Modulo(GlobalFunction.VarshPhalSet.PlanetDegree[10] - GlobalFunction.VarshPhalSet.PlanetDegree[1], 360.0);
                if (this.degreeResult > 180.0)
                {
                    this.degreeResult = 360.0 - this.degreeResult;
                }
                if (this.degreeResult <= 15.0)
                {
                    GlobalFunction.VarshPhalSet.Combust[10] = 1;
                }
                if (this.degreeResult <= 3.0)
                {
                    GlobalFunction.VarshPhalSet.Combust[10] = 2;
                }
                for (short j = 0; j <= 12; j = (short)(j + 1))
                {
                    this.varshRasi[j] = (byte)Math.Floor((double)(GlobalFunction.VarshPhalSet.PlanetDegree[j] / 30.0));
                }
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Puts the sign distance from planetA to planetB, in whole 30° steps, into degreeC: 0, 120
        /// and 240 set both flags, 60, 90, 180, 270 and 300 set only aspectFlag, and 30, 150, 210
        /// and 330 leave both 0. Example: signs 1 and 5 give 120, a friendly aspect. Each listed
        /// set also holds 360 - x for its values, so swapping the pair does not change the flags.
        /// </summary>
        private void CheckAspect()
        {
            this.aspectFlag = 0;
            this.friendlyAspectFlag = 0;
            this.degreeC = Astronomy.Modulo((double)((this.planetRasi[this.planetB] * 30) - (this.planetRasi[this.planetA] * 30)), 360.0);
            if (((((this.degreeC == 0.0) || (this.degreeC == 110.0)) || (this.degreeC == 130.0)) || ((this.degreeC == 120.0) || (this.degreeC == 240.0))) || ((this.degreeC == 230.0) || (this.degreeC == 250.0)))
            {
                this.friendlyAspectFlag = 1;
                this.aspectFlag = 1;
            }
            if ((((this.degreeC == 60.0) || (this.degreeC == 300.0)) || (this.degreeC == 180.0)) || ((this.degreeC == 90.0) || (this.degreeC == 270.0)))
            {
                this.aspectFlag = 1;
            }
        }

        /// <summary>
        /// Sets orbFlag when the difference of the two planets' degrees within their signs is at
        /// most the mean of their orbs, read by planet number. Example: planets 1 and 2 allow (15 +
        /// 12) / 2 = 13.5, so 5° and 17°, 12 apart, pass. degreeC is left holding the difference.
        /// </summary>
        private void CheckOrb()
        {
            double[] numArray = new double[] { 0.0, 15.0, 12.0, 8.0, 7.0, 9.0, 7.0, 9.0 };
            this.orbFlag = 0;
            this.degreeC = Math.Abs((double)(this.planetDegree[this.planetB] - this.planetDegree[this.planetA]));
            if (this.degreeC <= ((numArray[this.planetB] + numArray[this.planetA]) / 2.0))
            {
                this.orbFlag = 1;
            }
        }

        /// <summary>
        /// Walks the order 2, 4, 6, 1, 3, 5, 7 (entries 1 to 7) and stops at whichever of planetA
        /// and planetB comes first, setting planetAFirst or planetBFirst; applyingFlag is 1 when
        /// that planet has the smaller degree within its sign. Example: planetA 1 and planetB 2
        /// meet 2 first, so planetBFirst is 1 and the pair applies when planet 2's degree is below
        /// planet 1's. Planets outside 1 to 7 never match.
        /// </summary>
        private void CheckSpeed()
        {
            byte[] buffer = new byte[] { 0, 2, 4, 6, 1, 3, 5, 7 };
            this.applyingFlag = 0;
            this.planetAFirst = 0;
            this.planetBFirst = 0;
            this.orderIndex = 1;
            while (this.orderIndex <= 7)
            {
                if (this.planetA == buffer[this.orderIndex])
                {
                    this.planetAFirst = 1;
                    if (this.planetDegree[this.planetA] < this.planetDegree[this.planetB])
                    {
                        this.applyingFlag = 1;
                    }
                }
                if (this.planetB == buffer[this.orderIndex])
                {
                    this.planetBFirst = 1;
                    if (this.planetDegree[this.planetB] < this.planetDegree[this.planetA])
                    {
                        this.applyingFlag = 1;
                    }
                }
                if (this.planetAFirst == 1)
                {
                    break;
                }
                if (this.planetBFirst == 1)
                {
                    return;
                }
                this.orderIndex = (short)(this.orderIndex + 1);
            }
        }

        /// <summary>
        /// Writes the row 3 kind for planetB: after resetting planetBFirst to 0 it compares
        /// degreeC, the orb difference from CheckOrb, against it, so kind 1 means a difference of 0
        /// or less; otherwise 3 when the planets are in different signs and 2 when they share one.
        /// </summary>
        private void SetRow3Kind()
        {
            this.planetBFirst = 0;
            if (this.degreeC <= this.planetBFirst)
            {
                this.yogaTable[3][this.planetB] = 1;
            }
            else if (this.planetRasi[this.planetB] != this.planetRasi[this.planetA])
            {
                this.yogaTable[3][this.planetB] = 3;
            }
            else
            {
                this.yogaTable[3][this.planetB] = 2;
            }
        }

        /// <summary>
        /// Searches for a third planet that CheckSpeed puts ahead of both pair members and that has
        /// an aspect within orb with each, and stores it at row 5 under planetB. The loop does not
        /// stop at a match, so the last qualifying planet is kept; the pair is restored at the end.
        /// </summary>
        private void CheckRow5Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            this.searchFlag = 1;
            for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
            {
                if ((this.planetIndex != this.savedPlanetA) && (this.planetIndex != this.savedPlanetB))
                {
                    this.planetA = this.planetIndex;
                    this.planetB = this.savedPlanetA;
                    this.CheckSpeed();
                    if (this.planetAFirst == 1)
                    {
                        this.planetB = this.savedPlanetB;
                        this.CheckSpeed();
                        if (this.planetAFirst == 1)
                        {
                            this.planetB = this.savedPlanetA;
                            this.CheckAspect();
                            if (this.aspectFlag != 0)
                            {
                                this.CheckOrb();
                                if (this.orbFlag != 0)
                                {
                                    this.planetB = this.savedPlanetB;
                                    this.CheckAspect();
                                    if (this.aspectFlag != 0)
                                    {
                                        this.CheckOrb();
                                        if (this.orbFlag != 0)
                                        {
                                            this.yogaTable[5][this.savedPlanetB] = this.planetIndex;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.planetA = this.savedPlanetA;
            this.planetB = this.savedPlanetB;
            this.searchFlag = 0;
        }

        /// <summary>
        /// Same search as CheckRow5Yoga, except the third planet must come after both pair members
        /// in CheckSpeed's order; the result goes to row 6.
        /// </summary>
        private void CheckRow6Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            this.searchFlag = 1;
            for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
            {
                if ((this.planetIndex != this.savedPlanetA) && (this.planetIndex != this.savedPlanetB))
                {
                    this.planetA = this.planetIndex;
                    this.planetB = this.savedPlanetA;
                    this.CheckSpeed();
                    if (this.planetBFirst == 1)
                    {
                        this.planetB = this.savedPlanetB;
                        this.CheckSpeed();
                        if (this.planetBFirst == 1)
                        {
                            this.planetB = this.savedPlanetA;
                            this.CheckAspect();
                            if (this.aspectFlag != 0)
                            {
                                this.CheckOrb();
                                if (this.orbFlag != 0)
                                {
                                    this.planetB = this.savedPlanetB;
                                    this.CheckAspect();
                                    if (this.aspectFlag != 0)
                                    {
                                        this.CheckOrb();
                                        if (this.orbFlag != 0)
                                        {
                                            this.yogaTable[6][this.savedPlanetB] = this.planetIndex;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.planetA = this.savedPlanetA;
            this.planetB = this.savedPlanetB;
            this.searchFlag = 0;
        }

        /// <summary>
        /// Runs only when neither pair member is planet 3 or 7. Tests planetA with 3, planetA with
        /// 7, planetB with 3 and planetB with 7, in that order, for a 90°, 180° or 270° sign
        /// distance within orb, writes 3, 7, 4 or 8 respectively at row 7 for the first hit, and
        /// returns.
        /// </summary>
        private void CheckRow7Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            if ((((this.planetA != 3) && (this.planetA != 7)) && (this.planetB != 3)) && (this.planetB != 7))
            {
                this.planetA = this.savedPlanetA;
                this.planetB = 3;
                this.CheckAspect();
                if (this.aspectFlag == 1)
                {
                    if (((this.degreeC == 180.0) || (this.degreeC == 90.0)) || (this.degreeC == 270.0))
                    {
                        this.CheckOrb();
                        if (this.orbFlag == 1)
                        {
                            this.yogaTable[7][this.savedPlanetB] = 3;
                            this.planetB = this.savedPlanetB;
                            return;
                        }
                    }
                }
                this.planetA = this.savedPlanetA;
                this.planetB = 7;
                this.CheckAspect();
                if (this.aspectFlag == 1)
                {
                    if (((this.degreeC == 180.0) || (this.degreeC == 90.0)) || (this.degreeC == 270.0))
                    {
                        this.CheckOrb();
                        if (this.orbFlag == 1)
                        {
                            this.yogaTable[7][this.savedPlanetB] = 7;
                            this.planetB = this.savedPlanetB;
                            return;
                        }
                    }
                }
                this.planetA = this.savedPlanetB;
                this.planetB = 3;
                this.CheckAspect();
                if (this.aspectFlag == 1)
                {
                    if (((this.degreeC == 180.0) || (this.degreeC == 90.0)) || (this.degreeC == 270.0))
                    {
                        this.CheckOrb();
                        if (this.orbFlag == 1)
                        {
                            this.yogaTable[7][this.savedPlanetB] = 4;
                            this.planetA = this.savedPlanetA;
                            this.planetB = this.savedPlanetB;
                            return;
                        }
                    }
                }
                this.planetA = this.savedPlanetB;
                this.planetB = 7;
                this.CheckAspect();
                if (this.aspectFlag == 1)
                {
                    if (((this.degreeC == 180.0) || (this.degreeC == 90.0)) || (this.degreeC == 270.0))
                    {
                        this.CheckOrb();
                        if (this.orbFlag == 1)
                        {
                            this.yogaTable[7][this.savedPlanetB] = 8;
                            this.planetA = this.savedPlanetA;
                            this.planetB = this.savedPlanetB;
                            return;
                        }
                    }
                }
                this.planetA = this.savedPlanetA;
                this.planetB = this.savedPlanetB;
            }
        }

        /// <summary>
        /// With planet 2 outside the pair: if planetA applies to planet 2 within orb row 8 gets
        /// planetA, else if planet 2 applies to planetB within orb row 8 gets planetB. Otherwise,
        /// when planet 2 is beyond 28° of its sign, the first other planet with placement 1 to 3
        /// that planet 2 applies to within orb goes into row 9, and row 10 gets 1 if none does.
        /// When the pair includes planet 2, row 10 gets 1 at once.
        /// </summary>
        private void CheckRow8Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            this.foundFlag = 0;
            if ((this.planetA != 2) && (this.planetB != 2))
            {
                this.planetB = 2;
                this.CheckAspect();
                if (this.aspectFlag == 1)
                {
                    this.CheckSpeed();
                }
                if ((this.aspectFlag == 1) && (this.applyingFlag == 1))
                {
                    this.CheckOrb();
                }
                if ((this.aspectFlag == 1) && (this.applyingFlag == 1) && (this.orbFlag == 1))
                {
                    this.foundPlanet = this.savedPlanetA;
                }
                else
                {
                    this.planetA = 2;
                    this.planetB = this.savedPlanetB;
                    this.CheckAspect();
                    if (this.aspectFlag == 1)
                    {
                        this.CheckSpeed();
                    }
                    if ((this.aspectFlag == 1) && (this.applyingFlag == 1))
                    {
                        this.CheckOrb();
                    }
                    if ((this.aspectFlag == 1) && (this.applyingFlag == 1) && (this.orbFlag == 1))
                    {
                        this.foundPlanet = this.savedPlanetB;
                    }
                    else
                    {
                        // At 28° or less within its sign no row is written, and the method returns
                        // with the operands still holding planet 2 and planetB.
                        if (this.planetDegree[2] <= 28.0)
                        {
                            return;
                        }
                        for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                        {
                            if ((((this.planetIndex != this.savedPlanetA) && (this.planetIndex != this.savedPlanetB)) && ((this.planetIndex != 2) && (this.planetPlacement[this.planetIndex] != 0))) && (this.planetPlacement[this.planetIndex] < 4))
                            {
                                this.planetA = 2;
                                this.planetB = this.planetIndex;
                                this.CheckAspect();
                                if (this.aspectFlag != 0)
                                {
                                    this.CheckSpeed();
                                    if (this.applyingFlag != 0)
                                    {
                                        this.CheckOrb();
                                        if (this.orbFlag != 0)
                                        {
                                            this.yogaTable[9][this.savedPlanetB] = this.planetIndex;
                                            this.foundFlag = 1;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (this.foundFlag == 0)
                        {
                            this.yogaTable[10][this.savedPlanetB] = 1;
                        }
                        this.planetA = this.savedPlanetA;
                        this.planetB = this.savedPlanetB;
                        this.foundFlag = 0;
                        return;
                    }
                }
                this.yogaTable[8][this.savedPlanetB] = this.foundPlanet;
                this.planetA = this.savedPlanetA;
                this.planetB = this.savedPlanetB;
            }
            else
            {
                this.yogaTable[10][this.savedPlanetB] = 1;
            }
        }

        /// <summary>
        /// When neither pair member is planet 1, row 11 gets planetA if planetA has a friendly sign
        /// distance to planet 1, else planetB if planet 1 has one to planetB. When one of them is
        /// planet 1, row 11 gets 8, 10 or 12 for planetA retro, placement 7 or placement 6, then 9,
        /// 11 or 13 for the same states of planetB, which override planetA's code. relativeRasi
        /// records which branch ran, 0 or 1.
        /// </summary>
        private void CheckRow11Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            if ((this.savedPlanetA != 1) && (this.savedPlanetB != 1))
            {
                this.relativeRasi = 0;
                this.planetB = 1;
                this.CheckAspect();
                if (this.friendlyAspectFlag == 1)
                {
                    this.yogaTable[11][this.savedPlanetB] = this.savedPlanetA;
                }
                else
                {
                    this.planetA = 1;
                    this.planetB = this.savedPlanetB;
                    this.CheckAspect();
                    if (this.friendlyAspectFlag == 1)
                    {
                        this.yogaTable[11][this.savedPlanetB] = this.savedPlanetB;
                    }
                }
            }
            else
            {
                this.relativeRasi = 1;
                if (this.planetRetro[this.savedPlanetA] > 0)
                {
                    this.yogaTable[11][this.savedPlanetB] = 8;
                }
                else if (this.planetPlacement[this.savedPlanetA] == 7)
                {
                    this.yogaTable[11][this.savedPlanetB] = 10;
                }
                else if (this.planetPlacement[this.savedPlanetA] == 6)
                {
                    this.yogaTable[11][this.savedPlanetB] = 12;
                }
                if (this.planetRetro[this.savedPlanetB] > 0)
                {
                    this.yogaTable[11][this.savedPlanetB] = 9;
                }
                else if (this.planetPlacement[this.savedPlanetB] == 7)
                {
                    this.yogaTable[11][this.savedPlanetB] = 11;
                }
                else if (this.planetPlacement[this.savedPlanetB] == 6)
                {
                    this.yogaTable[11][this.savedPlanetB] = 13;
                }
            }
        }

        /// <summary>
        /// Whichever pair member CheckSpeed puts first is tested against planet 1 (friendly sign
        /// distance, retro, or placement 6 or 7); if it passes while the other member has placement
        /// 1 to 4, row 12 gets 1 for a friendly distance and 2 for the other reasons. A member that
        /// is planet 1 counts as not friendly.
        /// </summary>
        private void CheckRow12Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            this.CheckSpeed();
            if (this.planetAFirst == 1)
            {
                this.planetB = 1;
            }
            if (this.savedPlanetA == 1)
            {
                this.friendlyAspectFlag = 0;
            }
            else
            {
                this.CheckAspect();
            }
            if (this.planetAFirst == 1)
            {
                if (((this.friendlyAspectFlag == 1) || (this.planetRetro[this.planetA] > 0)) || ((this.planetPlacement[this.planetA] == 6) || (this.planetPlacement[this.planetA] == 7)))
                {
                    if ((this.planetPlacement[this.savedPlanetB] > 0) && (this.planetPlacement[this.savedPlanetB] < 5))
                    {
                        if (this.friendlyAspectFlag == 1)
                        {
                            this.yogaTable[12][this.savedPlanetB] = 1;
                        }
                        else
                        {
                            this.yogaTable[12][this.savedPlanetB] = 2;
                        }
                    }
                }
            }
            if (this.planetBFirst == 1)
            {
                this.planetA = 1;
            }
            this.planetB = this.savedPlanetB;
            if (this.savedPlanetB == 1)
            {
                this.friendlyAspectFlag = 0;
            }
            else
            {
                this.CheckAspect();
            }
            if (this.planetBFirst == 1)
            {
                if (((this.friendlyAspectFlag == 1) || (this.planetRetro[this.planetB] > 0)) || ((this.planetPlacement[this.planetB] == 6) || (this.planetPlacement[this.planetB] == 7)))
                {
                    if ((this.planetPlacement[this.savedPlanetA] > 0) && (this.planetPlacement[this.savedPlanetA] < 5))
                    {
                        if (this.friendlyAspectFlag == 1)
                        {
                            this.yogaTable[12][this.savedPlanetB] = 1;
                        }
                        else
                        {
                            this.yogaTable[12][this.savedPlanetB] = 2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If planetA fails the planet 1 test (no friendly distance, not retro, placement neither 6
        /// nor 7), it looks for a third planet and stores it at row 13 under planetA or planetB,
        /// whichever applies to it within orb first, stopping at the first hit. If planetA passes,
        /// planetB is tested the same way and row 13 under planetB gets 8 when it passes.
        /// </summary>
        private void CheckRow13Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            this.planetB = 1;
            if (this.planetA == 1)
            {
                this.friendlyAspectFlag = 0;
            }
            else
            {
                this.CheckAspect();
            }
            if (!((this.friendlyAspectFlag == 1) || (this.planetRetro[this.planetA] > 0)) && !((this.planetPlacement[this.planetA] == 6) || (this.planetPlacement[this.planetA] == 7)))
            {
                for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
                {
                    if ((this.planetIndex != this.savedPlanetA) && (this.planetIndex != this.savedPlanetB))
                    {
                        if (this.planetIndex == 1)
                        {
                            this.friendlyAspectFlag = 0;
                        }
                        else
                        {
                            this.planetB = this.planetIndex;
                            this.planetA = 1;
                            this.CheckAspect();
                        }
                        // After the aspect check planetA is planet 1, so the retro and placement
                        // parts of this test read planet 1's values; for planetIndex 1 no aspect
                        // check runs and planetA keeps its earlier value.
                        if (((this.friendlyAspectFlag != 1) && (this.planetRetro[this.planetA] <= 0)) && ((this.planetPlacement[this.planetA] != 6) && (this.planetPlacement[this.planetA] != 7)))
                        {
                            this.planetA = this.savedPlanetA;
                            this.CheckAspect();
                            if (this.aspectFlag != 0)
                            {
                                this.CheckSpeed();
                                if (this.applyingFlag != 0)
                                {
                                    this.CheckOrb();
                                    if (this.orbFlag != 0)
                                    {
                                        this.yogaTable[13][this.savedPlanetA] = this.planetIndex;
                                        break;
                                    }
                                }
                            }
                            this.planetA = this.savedPlanetB;
                            this.CheckAspect();
                            if (this.aspectFlag != 0)
                            {
                                this.CheckSpeed();
                                if (this.applyingFlag != 0)
                                {
                                    this.CheckOrb();
                                    if (this.orbFlag != 0)
                                    {
                                        this.yogaTable[13][this.savedPlanetB] = this.planetIndex;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                this.planetA = 1;
                this.planetB = this.savedPlanetB;
                if (this.planetB == 1)
                {
                    this.friendlyAspectFlag = 0;
                }
                else
                {
                    this.CheckAspect();
                }
                if (((this.friendlyAspectFlag == 1) || (this.planetRetro[this.planetB] > 0)) || ((this.planetPlacement[this.planetB] == 6) || (this.planetPlacement[this.planetB] == 7)))
                {
                    this.yogaTable[13][this.savedPlanetB] = 8;
                    return;
                }
            }
            if (this.planetIndex > 7)
            {
                this.planetIndex = 7;
            }
        }

        /// <summary>
        /// When planetA is beyond 29° within its sign, FindRow14Planet looks for a planet it
        /// applies to and row 14 under planetA gets that planet; if none is found and planetB is
        /// also beyond 29°, the same search runs for planetB. planetB is only tried inside
        /// planetA's branch, and the pair is not restored here.
        /// </summary>
        private void CheckRow14Yoga()
        {
            this.savedPlanetA = this.planetA;
            this.savedPlanetB = this.planetB;
            if (this.planetDegree[this.savedPlanetA] > 29.0)
            {
                this.foundPlanet = this.savedPlanetA;
                this.FindRow14Planet();
                if (this.foundFlag == 1)
                {
                    this.yogaTable[14][this.foundPlanet] = this.planetIndex;
                    this.foundFlag = 0;
                }
                else if (this.planetDegree[this.savedPlanetB] > 29.0)
                {
                    this.foundPlanet = this.savedPlanetB;
                    this.FindRow14Planet();
                    if (this.foundFlag == 1)
                    {
                        this.yogaTable[14][this.foundPlanet] = this.planetIndex;
                        this.foundFlag = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Searches planets 1 to 7 for one in a different sign from foundPlanet, with placement 1
        /// to 4, that foundPlanet aspects with an applying motion within orb, and stops with
        /// foundFlag 1 at the first. planetA and planetB are rewritten each pass, so the skip test
        /// compares against the previous pass's pair; without a hit planetIndex ends at 8 and is
        /// set back to 7.
        /// </summary>
        private void FindRow14Planet()
        {
            this.foundFlag = 0;
            for (this.planetIndex = 1; this.planetIndex <= 7; this.planetIndex = (short)(this.planetIndex + 1))
            {
                if ((this.planetIndex != this.planetA) && (this.planetIndex != this.planetB))
                {
                    this.planetA = this.foundPlanet;
                    this.planetB = this.planetIndex;
                    if ((this.planetRasi[this.planetA] != this.planetRasi[this.planetB]) && (this.planetPlacement[this.planetIndex] != 0))
                    {
                        if (this.planetPlacement[this.planetIndex] > 4)
                        {
                            continue;
                        }
                        this.CheckAspect();
                        if (this.aspectFlag != 0)
                        {
                            this.CheckSpeed();
                            if (this.applyingFlag != 0)
                            {
                                this.CheckOrb();
                                if (this.orbFlag != 0)
                                {
                                    this.foundFlag = 1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (this.planetIndex > 7)
            {
                this.planetIndex = 7;
            }
        }

        /// <summary>
        /// Prediction number is index 0's 0-based sign × 6 plus planetB, less 1 when planetB is
        /// above the lord, so each sign gets six numbers for the six planets other than the lord.
        /// Example: sign 2 and lord 3: planetB 2 gives 12 + 2 = 14, planetB 5 gives 12 + 4 = 16.
        /// </summary>
        private void SetPredictionNo()
        {
            this.predictionNo = (byte)(this.planetRasi[0] * 6);
            if (this.planetB > this.lagnaLord)
            {
                this.predictionNo = (byte)(this.predictionNo + (((byte)this.planetB) - 1));
            }
            else
            {
                this.predictionNo = (byte)(this.predictionNo + ((byte)this.planetB));
            }
        }

        /// <summary>
        /// Sets the yearly chart to the start of month pMonthNo of the prediction year, recomputes
        /// it with monthOffset set so the index 10 point moves 2.5° per month, and returns the
        /// start of the next month as endDate and endTime. Like SetVarshphalDateTime it acts on
        /// ActiveSet after making sure the natal positions exist, and it updates PrevVarshYear.
        /// </summary>
        public void CallMonthlyPrediction(byte pMonthNo, out DtType endDate, out TmType endTime)
        {
            endDate = new DtType();
            endTime = new TmType();
            try
            {
                double num;
                double num2;
                Astronomy objAstronomy = new Astronomy();
                Panchang objPanchang = new Panchang();
                if (!GlobalFunction.MaleSet.PlanetDegreeCalcFlag)
                {
                    GlobalFunction.ActiveSet = null;
                    GlobalFunction.ActiveSet = GlobalFunction.MaleSet;
                    objAstronomy.SetAstroData();
                    GlobalFunction.ActiveSet = null;
                    GlobalFunction.ActiveSet = GlobalFunction.VarshPhalSet;
                }
                GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
                objAstronomy.SetAstroData();
                switch (GlobalFunction.VarshPhalSet.OptVarshphalMethod)
                {
                    case 0:
                        num = 365.25875;
                        break;

                    case 1:
                        num = 365.242193;
                        break;

                    case 2:
                        num = 365.256363;
                        break;

                    case 3:
                        num = 365.25;
                        break;

                    default:
                        throw new Exception("Wrong Varshphal Method!!!");
                }
                GlobalFunction.Lmt1 = 10964.0;
                double num4 = objAstronomy.Days(GlobalFunction.MaleSet.DOB, GlobalFunction.MaleSet.TOB);
                double num5 = ((GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year) * num) + num4;
                // Method 3 starts 25 days per month past the year estimate, sets Dayan for that
                // day, and passes the target longitude, natal body 1 plus 30° per month, to
                // Panchang.CalculateTransit, whose result becomes the month start.
                if (GlobalFunction.VarshPhalSet.OptVarshphalMethod == 3)
                {
                    num5 += 25 * pMonthNo;
                    num2 = Astronomy.Modulo(objAstronomy.CalcDegree(1, objAstronomy.Days(GlobalFunction.MaleSet.DOB, GlobalFunction.MaleSet.TOB)) + (30 * pMonthNo), 360.0);
                    if (GlobalFunction.OptAyanamsaIndex > 0)
                    {
                        GlobalFunction.VarshPhalSet.Dayan = objAstronomy.SelectedAyanamsa(num5, GlobalFunction.OptAyanamsaIndex);
                    }
                    else
                    {
                        GlobalFunction.VarshPhalSet.Dayan = objAstronomy.LahiriAyanamsa(num5) + objAstronomy.Nutation(num5);
                    }
                    num5 = objPanchang.CalculateTransit(num5, num2, 1, 1);
                }
                else
                {
                    // Other methods split the year evenly: for method 1, month 3 adds 3 ×
                    // 365.242193 / 12 ≈ 91.31 days.
                    num5 = ((GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year) * num) + num4;
                    num5 += (num / 12.0) * pMonthNo;
                }
                GlobalFunction.VarshPhalSet.DOB.NumToDateType(num5);
                GlobalFunction.VarshPhalSet.TOB.NumToTimeType(num5);
                GlobalFunction.VarshPhalSet.Name = "Year-" + GlobalFunction.VarshPhalSet.OptPredictionYear;
                GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
                objAstronomy.SetAstroData();
                GlobalFunction.PrevVarshYear = GlobalFunction.CurrentVarshYear;
                // monthOffset must be set before VarshphalInit for the index 10 point to include
                // the month.
                this.monthOffset = pMonthNo;
                this.VarshphalInit();
                // The end is the start of the next month computed the same way, without
                // recomputing Dayan for method 3; only endDate and endTime receive it, and the
                // yearly chart keeps the start moment.
                pMonthNo = (byte)(pMonthNo + 1);
                num5 = ((GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year) * num) + num4;
                if (GlobalFunction.VarshPhalSet.OptVarshphalMethod == 3)
                {
                    num5 += 25 * pMonthNo;
                    num2 = Astronomy.Modulo(objAstronomy.CalcDegree(1, num4) + (30 * pMonthNo), 360.0);
                    num5 = objPanchang.CalculateTransit(num5, num2, 1, 1);
                }
                else
                {
                    num5 = ((GlobalFunction.VarshPhalSet.OptPredictionYear - GlobalFunction.MaleSet.DOB.Year) * num) + num4;
                    num5 += (num / 12.0) * pMonthNo;
                }
                endDate.NumToDateType(num5);
                endTime.NumToTimeType(num5);
            }
            catch (Exception exception1)
            {
            }
        }

        /// <summary>
        /// Fetches into gPredictionText the text for a month, passing the 0-based MonthNo as
        /// 1-based, and a house number, in the chosen language, then sets PredictionFromDBFlag.
        /// </summary>
        public void CallMonthlyPredictionText(int MonthNo, int HouseNo, byte currentLangCode)
        {
            try
            {
                GlobalFunction.SetLanguageChanges(currentLangCode);
                string str1 = "Monthly_Prediction";
                int num = MonthNo + 1;
                GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(str1, (ushort)num, (ushort)HouseNo, 0, 0, 0, 0, 0, 0, 0);
                GlobalFunction.PredictionFromDBFlag = true;
            }
            catch (Exception exception1)
            {
            }
        }
    }
}
