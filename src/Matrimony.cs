/*
 * Scores how well two birth charts in GlobalFunction.MaleSet and GlobalFunction.FemaleSet match,
 * and turns the scores into prediction texts. PrepareMatchingData makes each set active in turn
 * and copies its signs, Moon data and Avakhada group numbers into fields. CalculateAshtakoot then
 * writes eight points, dosha markers, factor arrays and nine Value codes onto MaleSet and gives
 * FemaleSet the same values. The public methods call PrepareMatchingData first and then read those
 * MaleSet arrays; together with the byte field index, they are the state the methods share.
 * CallManglikMatchingPrediction adds a Mars-placement test whose rules depend on OptMatchingStyle,
 * and the Calc*Factors methods reduce the charts to codes that key database texts.
 */
using System;
namespace DallaRa
{
    public class Matrimony
    {
        /// <summary>
        /// Created again on every PrepareMatchingData call and used only for the two Avakhada
        /// lookups there. CallManglikMatchingPrediction makes its own local Teva instead of using
        /// this one.
        /// </summary>
        private Teva tevaCalc;
        /// <summary>
        /// Created on the first PrepareMatchingData call and reused after that. It is only asked to
        /// fill planet degrees for a set whose PlanetDegreeCalcFlag is still false.
        /// </summary>
        private Astronomy astroCalc;
        /// <summary>
        /// Set to 1 by the non-zero-style rules in CallManglikMatchingPrediction when any placement
        /// check in a person's switch fires. Both flags are reset to 0 on every call to that method
        /// and returned as pMPARIHAR and pFPARIHAR.
        /// </summary>
        private short malePariharFlag;
        private short femalePariharFlag;
        /// <summary>
        /// Sum of the eight Melapak points, refreshed by each PrepareMatchingData call.
        /// CallManglikMatchingPrediction tests it against 27 and returns it as pMKSOBT.
        /// </summary>
        private float totalGunaMarks;
        /// <summary>
        /// Moon nakshatra numbers are treated as 1-based: CalculateAshtakoot subtracts 1 before the
        /// modulo-27 arithmetic and the pada formula. The Moon longitudes below are in degrees and
        /// are read from slot 2 of each set's PlanetDegree array.
        /// </summary>
        private byte maleNakshatra;
        private byte femaleNakshatra;
        private double maleMoonDegree;
        private double femaleMoonDegree;
        /// <summary>
        /// Byte loop counter shared by several methods: CalculateAshtakoot, PrepareMatchingData,
        /// CallAshtakootChartPrediction, CallManglikMatchingPrediction and
        /// CallMatchingConclusionCalc. Each one resets it before looping, so no method may rely on
        /// its value after calling another. Several search loops end early by assigning it a value
        /// at or past the loop bound.
        /// </summary>
        private byte index;
        /// <summary>
        /// Six 1-based group numbers per person, in the order CalculateAshtakoot reads them back:
        /// varna, vashya, yoni, gana, nadi, varga. PrepareMatchingData fills them from Avakhada
        /// slots 12, 13, 10, 9, 11 and 14 respectively.
        /// </summary>
        private short[] maleKoota = new short[6];
        private short[] femaleKoota = new short[6];
        /// <summary>
        /// Copies of each set's Rasi array, read by position: slot 0 is used as the ascendant sign,
        /// slot 2 as the Moon's and slot 3 as Mars's. There are 13 slots because the house loops in
        /// CallManglikMatchingPrediction walk indices 0 to 12. These same arrays are handed out
        /// through paramMRasi and paramFRasi.
        /// </summary>
        private byte[] maleRasi = new byte[13];
        private byte[] femaleRasi = new byte[13];

        /// <summary>
        /// No setup happens here; both calculators are created on demand by PrepareMatchingData.
        /// </summary>
        public Matrimony()
        {
        }

        /// <summary>
        /// Loads both charts into this object's fields and recomputes every match score. It must
        /// run before anything reads MaleSet.Melapak, Dosha, MaleArr, FemaleArr or Value. That is
        /// why each public calculation method calls it first. Any exception inside ends the method
        /// silently, and the restore of the caller's active set is then skipped.
        /// </summary>
        internal void PrepareMatchingData()
        {
            byte nRasi = 0;
            // Holds the caller's active set so it can be put back once both charts have been read.
            SetClass previousSet = null;

            try
            {
                tevaCalc = new Teva();

                if (astroCalc == null)
                {
                    astroCalc = new Astronomy();
                }

                // Switching the global active set is what selects the chart. SetAstroData and
                // CallAvakhadaCalc below take no chart argument, and the identical calls after the
                // second switch run with FemaleSet active instead.
                previousSet = GlobalFunction.ActiveSet;
                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = GlobalFunction.MaleSet;

                // Planet degrees are computed only once per set; the flag skips the work when they
                // already exist.
                if (!GlobalFunction.ActiveSet.PlanetDegreeCalcFlag)
                {
                    astroCalc.SetAstroData();
                }

                // Precondition: the set's Rasi array must hold no more than 13 entries, because
                // maleRasi has 13 slots. Each element is read through Array.GetValue and cast to
                // byte.
                for (nRasi = 0; nRasi < GlobalFunction.MaleSet.Rasi.Length; nRasi = (byte)(nRasi + 1))
                {
                    maleRasi[(int)nRasi] = (byte)GlobalFunction.MaleSet.Rasi.GetValue((int)nRasi);
                }

                // Slot 2 of Nakshatra and PlanetDegree is the entry this class uses as the Moon
                // throughout, including the nakshatra, pada and vashya rules.
                maleNakshatra = GlobalFunction.MaleSet.Nakshatra[2];
                maleMoonDegree = GlobalFunction.MaleSet.PlanetDegree[2];

                byte[] avakhada;
                // Of the returned array, only slots 9 to 14 are used here, and they are copied
                // before the second call reuses the same variable.
                tevaCalc.CallAvakhadaCalc(out avakhada);

                // Each value gets 1 added so that CalculateAshtakoot can subtract 1 to index its
                // zero-based tables. For example, a raw 0 becomes group 1 and so reads row 0.
                maleKoota[3] = (short)(avakhada[9] + 1);
                maleKoota[2] = (short)(avakhada[10] + 1);
                maleKoota[4] = (short)(avakhada[11] + 1);
                maleKoota[0] = (short)(avakhada[12] + 1);
                maleKoota[1] = (short)(avakhada[13] + 1);
                maleKoota[5] = (short)(avakhada[14] + 1);

                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = GlobalFunction.FemaleSet;

                if (!GlobalFunction.ActiveSet.PlanetDegreeCalcFlag)
                {
                    astroCalc.SetAstroData();
                }

                // Same copy as for the male chart; femaleRasi also has 13 slots.
                for (nRasi = 0; nRasi < GlobalFunction.FemaleSet.Rasi.Length; nRasi++)
                {
                    femaleRasi[(int)nRasi] = (byte)GlobalFunction.FemaleSet.Rasi.GetValue((int)nRasi);
                }

                femaleNakshatra = GlobalFunction.FemaleSet.Nakshatra[2];
                femaleMoonDegree = GlobalFunction.FemaleSet.PlanetDegree[2];

                tevaCalc.CallAvakhadaCalc(out avakhada);

                femaleKoota[3] = (short)(avakhada[9] + 1);
                femaleKoota[2] = (short)(avakhada[10] + 1);
                femaleKoota[4] = (short)(avakhada[11] + 1);
                femaleKoota[0] = (short)(avakhada[12] + 1);
                femaleKoota[1] = (short)(avakhada[13] + 1);
                femaleKoota[5] = (short)(avakhada[14] + 1);

                // The caller's set is restored before CalculateAshtakoot runs. So the
                // OptMatchingStyle that CalculateAshtakoot reads comes from that restored set, not
                // from MaleSet or FemaleSet.
                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = previousSet;
                previousSet = null;

                CalculateAshtakoot();

                // Re-adds Melapak[0..7], the same eight points CalculateAshtakoot totals
                // internally. With the highest value each rule can give (1, 2, 3, 4, 5, 6, 7, 8),
                // the total is 36.
                totalGunaMarks = 0f;

                for (index = 0; index <= 7; index++)
                {
                    totalGunaMarks = totalGunaMarks + GlobalFunction.MaleSet.Melapak[(int)index];
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recomputes the match and returns the first eight factor pairs, the eight points as text,
        /// and their total. MaleArr and FemaleArr entries come back one lower than stored: a stored
        /// gana group of 3, for example, is returned as 2. Slot 8 (varga) is not returned because
        /// the outputs have eight entries.
        /// </summary>
        public void CallAshtakootChartCalc(out short[] MaleArr, out short[] FemaleArr, out string[] Dosha, out string[] Melapak, out string pTotalMarks)
        {
            short d = 0;

            PrepareMatchingData();

            // The outputs are allocated before the try block, so every out parameter is assigned
            // even if reading MaleSet fails partway through.
            float totalMarks = 0.0F;
            MaleArr = new short[8];
            FemaleArr = new short[8];
            Dosha = new string[8];
            Melapak = new string[8];

            try
            {
                for (d = 0; d <= (7); d++)
                {
                    MaleArr[d] = (short)(GlobalFunction.MaleSet.MaleArr[d] - 1);
                    FemaleArr[d] = (short)(GlobalFunction.MaleSet.FemaleArr[d] - 1);
                    // The "F" format uses the current culture's default number of decimals and its
                    // decimal separator, so 1.5 typically prints as "1.50".
                    Melapak[d] = GlobalFunction.MaleSet.Melapak[d].ToString("F");
                    Dosha[d] = GlobalFunction.MaleSet.Dosha[d];

                    totalMarks = totalMarks + GlobalFunction.MaleSet.Melapak[d];
                }
            }
            catch (Exception)
            {
            }
            // Assigned outside the try block, so a failure midway still returns the sum of the
            // points read so far.
            pTotalMarks = totalMarks.ToString("F");
        }

        /// <summary>
        /// Returns all nine slots of the stored factor pairs and Value codes, unadjusted, plus the
        /// eight dosha markers. Under OptMatchingStyle 0, when the two nadi values are equal, it
        /// also reports a Moon-position code for each person.
        /// </summary>
        public void CallAshtakootChartPrediction(out short[] MaleArr, out short[] FemaleArr, out string[] Dosha, out short[] Value, out short NadiSeverityEffectivenessM, out short NadiSeverityEffectivenessF)
        {
            short num = 0;

            PrepareMatchingData();
            MaleArr = new short[9];
            FemaleArr = new short[9];
            Dosha = new string[8];
            Value = new short[9];

            // index is the shared field; this loop leaves it at 9 and the next loop resets it to
            // 0.
            for (index = 0; index <= 8; index = (byte)(index + 1))
            {
                MaleArr[index] = GlobalFunction.MaleSet.MaleArr[index];
                FemaleArr[index] = GlobalFunction.MaleSet.FemaleArr[index];
                Value[index] = GlobalFunction.MaleSet.Value[index];
            }

            for (index = 0; index <= 7; index = (byte)(index + 1))
            {
                Dosha[index] = GlobalFunction.MaleSet.Dosha[index];
            }

            // Both severity outputs start at 0 and change only in the style-0, equal-nadi case
            // below.
            NadiSeverityEffectivenessF = 0;
            NadiSeverityEffectivenessM = num;

            // OptMatchingStyle is read from whichever set PrepareMatchingData restored as active.
            if (GlobalFunction.ActiveSet.OptMatchingStyle == 0)
            {
                if (Convert.ToInt32(MaleArr[7]) == Convert.ToInt32(FemaleArr[7]))
                {
                    // Divides the Moon longitude into 40/3-degree spans numbered from 1, the same
                    // arithmetic CalcNadiFactors uses for nakshatra numbers. For example, 50
                    // degrees gives floor(150 / 40) + 1 = 4. movability applies the same formula
                    // to the female chart.
                    byte mode = (byte)(Math.Floor((GlobalFunction.MaleSet.PlanetDegree[2] * 3.0) / 40) + 1);

                    byte movability = (byte)(Math.Floor((GlobalFunction.FemaleSet.PlanetDegree[2] * 3.0) / 40) + 1);

                    // Only the listed span numbers are reported; any other span leaves the output
                    // at 0. In the example above, span 4 is reported as 4.
                    if (mode == 4 || mode == 5 || mode == 6 || mode == 8 || mode == 22 || mode == 27)
                    {
                        NadiSeverityEffectivenessM = mode;
                    }

                    if (movability == 4 || movability == 5 || movability == 6 || movability == 8 || movability == 22 || movability == 27)
                    {
                        NadiSeverityEffectivenessF = movability;
                    }
                }
            }
        }

        /// <summary>
        /// Computes the eight Melapak points from the group numbers and Moon data loaded by
        /// PrepareMatchingData, then derives the Value codes and the two factor arrays and stores
        /// them on MaleSet. It always returns true. If something inside the try block throws,
        /// MaleSet keeps whatever had been written before the failure.
        /// </summary>
        private bool CalculateAshtakoot()
        {
            try
            {
                // The jagged tables are sized to match their fill methods: vashya 5x5, friend and
                // enemy 8x3, neutral 8x4, yoni 14x14, gana 3x3. Rows of the three planet tables
                // are indexed by sign-lord number, and row 0 is never filled.
                float[][] vashyaTable = new float[5][];

                for (int i = 0; i < vashyaTable.Length; i++)
                    vashyaTable[i] = new float[5];

                byte[][] friendTable = new byte[8][];

                for (int i = 0; i < friendTable.Length; i++)
                    friendTable[i] = new byte[3];

                byte[][] neutralTable = new byte[8][];

                for (int i = 0; i < neutralTable.Length; i++)
                    neutralTable[i] = new byte[4];

                byte[][] enemyTable = new byte[8][];

                for (int i = 0; i < enemyTable.Length; i++)
                    enemyTable[i] = new byte[3];

                byte[][] yoniTable = new byte[14][];

                for (int i = 0; i < yoniTable.Length; i++)
                    yoniTable[i] = new byte[14];

                byte[][] ganaTable = new byte[3][];

                for (int i = 0; i < ganaTable.Length; i++)
                    ganaTable[i] = new byte[3];

                short maleVarna, femaleVarna, maleVashya, femaleVashya, maleYoni, femaleYoni, maleGana, femaleGana, maleNadi, femaleNadi, maleVarga, femaleVarga;

                short maleRasiIndex, femaleRasiIndex, maleRasiLord, femaleRasiLord, maleNakIndex, femaleNakIndex, taraFromMale, taraFromFemale;

                short maleFriend = 1, femaleFriend = 1, maleNeutral, femaleNeutral, maleEnemy, femaleEnemy;

                short firstDeg = 0, malePada = 0, femalePada = 0, nadiVikalpa = 0, bhakootA, bhakootB, temp;

                string bhakootText, bhakootDigit;

                float totalGuna;

                // FillBhakArr allocates the table itself, so null is enough here.
                byte[][] bhakootTable = null;
                FillBhakArr(ref bhakootTable);

                // The slot order in the koota arrays decides which group each local receives.
                // Changing the order in PrepareMatchingData would silently swap factors here.
                maleVarna = maleKoota[0];
                maleVashya = maleKoota[1];
                maleYoni = maleKoota[2];
                maleGana = maleKoota[3];
                maleNadi = maleKoota[4];
                maleVarga = maleKoota[5];

                femaleVarna = femaleKoota[0];
                femaleVashya = femaleKoota[1];
                femaleYoni = femaleKoota[2];
                femaleGana = femaleKoota[3];
                femaleNadi = femaleKoota[4];
                femaleVarga = femaleKoota[5];

                // The vashya, yoni and gana tables depend on OptMatchingStyle: 1 selects the
                // alternate values and any other value selects the default set. The friend,
                // neutral and enemy tables are the same for every style.
                FillVashyaTable(ref vashyaTable, GlobalFunction.ActiveSet.OptMatchingStyle);
                FillFriendTable(ref friendTable);
                FillNeutralTable(ref neutralTable);
                FillEnemyTable(ref enemyTable);
                GetYoni(ref yoniTable, GlobalFunction.ActiveSet.OptMatchingStyle);
                FillGanaTable(ref ganaTable, GlobalFunction.ActiveSet.OptMatchingStyle);

                // Zero-based sign and nakshatra indexes for table lookup and modular arithmetic.
                // The lord numbers from Astronomy.RLord select rows of the friend, neutral and
                // enemy tables.
                maleRasiIndex = (short)(maleRasi[2] - 1);
                femaleRasiIndex = (short)(femaleRasi[2] - 1);
                maleRasiLord = Astronomy.RLord(maleRasi[2]);
                femaleRasiLord = Astronomy.RLord(femaleRasi[2]);
                maleNakIndex = (short)(maleNakshatra - 1);
                femaleNakIndex = (short)(femaleNakshatra - 1);

                // A Moon longitude in [255, 285) forces vashya group 1, whatever the Avakhada
                // value was: 260 degrees qualifies, 285 does not. The vashya point is then read
                // from vashyaTable at [male group - 1][female group - 1].
                if (maleMoonDegree >= 255.0 && maleMoonDegree < 285.0)
                {
                    maleVashya = 1;
                }

                if (femaleMoonDegree >= 255.0 && femaleMoonDegree < 285.0)
                {
                    femaleVashya = 1;
                }

                // Varna
                if (maleVarna <= femaleVarna)
                {
                    // The varna point is 1 when the male group number is less than or equal to the
                    // female one, otherwise 0. For example, 2 and 3 give 1, while 3 and 2 give 0.
                    GlobalFunction.MaleSet.Melapak[0] = 1;
                }
                else
                {
                    GlobalFunction.MaleSet.Melapak[0] = 0;
                }

                // Vashya
                GlobalFunction.MaleSet.Melapak[1] = vashyaTable[maleVashya - 1][femaleVashya - 1];

                // Tara
                taraFromMale = (short)(Astronomy.Modulo((femaleNakIndex - maleNakIndex), 27));
                // Tara counts forward from each person's nakshatra index to the other's, first
                // modulo 27 and then modulo 9. For example, male index 0 and female index 11 give
                // taraFromMale = 11 mod 27 = 11, and 11 mod 9 = 2.
                taraFromMale = (short)(Astronomy.Modulo(taraFromMale, 9));

                taraFromFemale = (short)(Astronomy.Modulo((maleNakIndex - femaleNakIndex), 27));
                taraFromFemale = (short)(Astronomy.Modulo(taraFromFemale, 9));

                // Tara starts at 3, drops to 1.5 if either count is 2, 4 or 6, and drops to 0 only
                // when both counts are. In the example above, with taraFromMale 2, the score is
                // therefore at most 1.5.
                GlobalFunction.MaleSet.Melapak[2] = 3;

                if (taraFromFemale == 2 || taraFromFemale == 4 || taraFromFemale == 6 || taraFromMale == 2 || taraFromMale == 4 || taraFromMale == 6)
                {
                    GlobalFunction.MaleSet.Melapak[2] = (float)1.5;
                }

                if (taraFromFemale == 2 || taraFromFemale == 4 || taraFromFemale == 6)
                {
                    if (taraFromMale == 2 || taraFromMale == 4 || taraFromMale == 6)
                    {
                        GlobalFunction.MaleSet.Melapak[2] = 0;
                    }
                }

                // Yoni
                GlobalFunction.MaleSet.Melapak[3] = yoniTable[maleYoni - 1][femaleYoni - 1];

                // Gana
                GlobalFunction.MaleSet.Melapak[5] = ganaTable[maleGana - 1][femaleGana - 1];

                // Nadi
                if (maleNadi == femaleNadi)
                {
                    // Equal nadi groups score 0 and different ones the full 8, the largest single
                    // point in the total.
                    GlobalFunction.MaleSet.Melapak[7] = 0;
                }
                else
                {
                    GlobalFunction.MaleSet.Melapak[7] = 8;
                }

                // Graha Maitri
                GlobalFunction.MaleSet.Melapak[4] = 5;

                // A shared sign lord keeps 5. Otherwise each side's relation to the other's lord
                // is looked up, and the ifs below run in order, so a later match overrides an
                // earlier one: friend/friend 5, neutral with friend 4, friend with enemy 1,
                // neutral/neutral 3, neutral with enemy 0.5, enemy/enemy 0. If no pair matches,
                // the 5 set above stays.
                if ((maleRasiLord == femaleRasiLord))
                {
                    GlobalFunction.MaleSet.Melapak[4] = 5;
                }
                else
                {
                    maleFriend = 0;
                    femaleFriend = 0;
                    maleNeutral = 0;
                    femaleNeutral = 0;
                    maleEnemy = 0;
                    femaleEnemy = 0;

                    // Each search sets index to 3 on a hit to stop the loop. For the three-column
                    // tables that value is already past the bound; for the four-column neutral
                    // table, the increment takes it to 4.
                    for (index = 0; index <= 2; index++)
                    {
                        if (friendTable[maleRasiLord][index] == femaleRasiLord)
                        {
                            maleFriend = 1;
                            index = 3;
                        }
                    }

                    for (index = 0; index <= 2; index++)
                    {
                        if (friendTable[femaleRasiLord][index] == maleRasiLord)
                        {
                            femaleFriend = 1;
                            index = 3;
                        }
                    }

                    for (index = 0; index <= 3; index++)
                    {
                        if (neutralTable[maleRasiLord][index] == femaleRasiLord)
                        {
                            maleNeutral = 1;
                            index = 3;
                        }
                    }

                    for (index = 0; index <= 3; index++)
                    {
                        if (neutralTable[femaleRasiLord][index] == maleRasiLord)
                        {
                            femaleNeutral = 1;
                            index = 3;
                        }
                    }

                    for (index = 0; index <= 2; index++)
                    {
                        if (enemyTable[maleRasiLord][index] == femaleRasiLord)
                        {
                            maleEnemy = 1;
                            index = 3;
                        }
                    }

                    for (index = 0; index <= 2; index++)
                    {
                        if (enemyTable[femaleRasiLord][index] == maleRasiLord)
                        {
                            femaleEnemy = 1;
                            index = 3;
                        }
                    }

                    if ((maleFriend == 1) && (femaleFriend == 1))
                    {
                        GlobalFunction.MaleSet.Melapak[4] = 5;
                    }

                    if (((maleNeutral == 1) && (femaleFriend == 1)) || ((femaleNeutral == 1) && (maleFriend == 1)))
                    {
                        GlobalFunction.MaleSet.Melapak[4] = 4;
                    }

                    if (((maleFriend == 1) && (femaleEnemy == 1)) || ((femaleFriend == 1) && (maleEnemy == 1)))
                    {
                        GlobalFunction.MaleSet.Melapak[4] = 1;
                    }

                    if ((maleNeutral == 1) && (femaleNeutral == 1))
                    {
                        GlobalFunction.MaleSet.Melapak[4] = 3;
                    }

                    if (((maleNeutral == 1) && (femaleEnemy == 1)) || ((femaleNeutral == 1) && (maleEnemy == 1)))
                    {
                        GlobalFunction.MaleSet.Melapak[4] = (float)0.5;
                    }

                    if ((maleEnemy == 1) && (femaleEnemy == 1))
                    {
                        GlobalFunction.MaleSet.Melapak[4] = 0;
                    }
                }

                // Bhakoot
                if (GlobalFunction.ActiveSet.OptMatchingStyle == 1)
                {
                    // Style 1 looks the score up digit by digit. bhakootB and the male sign index
                    // select a number through GetBhakootValue, which is padded to three
                    // characters, and the character at position bhakootA becomes the score. For
                    // example, male indexes 0 and 0 give bhakootA 0; female nakshatra index 1 with
                    // sign index 0 gives bhakootB 1; values[12] = 777 is read, and its first digit
                    // gives 7.
                    bhakootA = (short)(maleNakIndex - (2 * maleRasiIndex) - Math.Floor(maleRasiIndex / 4d));
                    bhakootB = (short)(femaleNakIndex - (2 * femaleRasiIndex) - Math.Floor(femaleRasiIndex / 4d) + (3 * femaleRasiIndex));

                    bhakootText = GetBhakootValue(bhakootA, bhakootB, maleRasiIndex).PadLeft(3, '0');

                    // A position at or past the end of the string gives 0 instead of attempting
                    // Substring.
                    if (bhakootText.Length <= bhakootA)
                    {
                        GlobalFunction.MaleSet.Melapak[6] = 0;
                    }
                    else
                    {
                        bhakootDigit = bhakootText.Substring(bhakootA, 1);
                        GlobalFunction.MaleSet.Melapak[6] = float.Parse(bhakootDigit);
                    }

                }
                else
                {
                    // Style 0 reads the 12x12 FillBhakArr table by male and female sign index. For
                    // example, male sign 1 with female sign 3 reads row 0, column 2, which holds
                    // 7.
                    GlobalFunction.MaleSet.Melapak[6] = bhakootTable[maleRasiIndex][femaleRasiIndex];
                }

                //Dosha Calc
                for (index = 0; index <= 7; index++)
                {
                    // Every marker is cleared first. Only points 5, 6 and 7 (gana, bhakoot, nadi)
                    // get "*", and only when they score 0; points 0 to 4 never get a marker.
                    GlobalFunction.MaleSet.Dosha[index] = string.Empty;

                    if (index > 4 && GlobalFunction.MaleSet.Melapak[index] == 0)
                    {
                        GlobalFunction.MaleSet.Dosha[index] = "*";
                    }
                }

                // The factor arrays store the group numbers used above, each side's tara count,
                // sign lord and Moon sign. CalcMarsMoonFactors reads slots 2 and 6 back, and
                // CalcNadiFactors reads slots 4 and 7.
                GlobalFunction.MaleSet.MaleArr[0] = maleVarna;
                GlobalFunction.MaleSet.MaleArr[1] = maleVashya;
                GlobalFunction.MaleSet.MaleArr[2] = taraFromMale;
                GlobalFunction.MaleSet.MaleArr[3] = maleYoni;
                GlobalFunction.MaleSet.MaleArr[4] = maleRasiLord;
                GlobalFunction.MaleSet.MaleArr[5] = maleGana;
                GlobalFunction.MaleSet.MaleArr[6] = maleRasi[2];
                GlobalFunction.MaleSet.MaleArr[7] = maleNadi;
                GlobalFunction.MaleSet.MaleArr[8] = maleVarga;

                GlobalFunction.MaleSet.FemaleArr[0] = femaleVarna;
                GlobalFunction.MaleSet.FemaleArr[1] = femaleVashya;
                GlobalFunction.MaleSet.FemaleArr[2] = taraFromFemale;
                GlobalFunction.MaleSet.FemaleArr[3] = femaleYoni;
                GlobalFunction.MaleSet.FemaleArr[4] = femaleRasiLord;
                GlobalFunction.MaleSet.FemaleArr[5] = femaleGana;
                GlobalFunction.MaleSet.FemaleArr[6] = femaleRasi[2];
                GlobalFunction.MaleSet.FemaleArr[7] = femaleNadi;
                GlobalFunction.MaleSet.FemaleArr[8] = femaleVarga;

                totalGuna = 0;

                for (index = 0; index <= 7; index++)
                {
                    totalGuna = totalGuna + GlobalFunction.MaleSet.Melapak[index];
                }

                // Value(0) - Navam Navams
                // Value(1) - YoniYoni
                // Value(2) - Rasi Navams
                // Value(3) - Rasi Rasi
                // Value(4) - Packha
                // Value(5) - Packha1
                // Value(6) - Bhakoot
                // Value(7) - GrahaMaitri(1)
                // Value(8) - Gana Mel
                malePada = (short)(Math.Floor(((maleMoonDegree - (maleNakshatra - 1) * 40 / 3d) * 3 / 10)) + 1);
                // Pada is the quarter of its nakshatra that the Moon occupies: subtract the
                // nakshatra's start (index times 40/3 degrees) and divide by 10/3. For example, 20
                // degrees in nakshatra 2 gives (20 - 13.33) * 0.3 = 2, so pada 3. The line above
                // computes malePada the same way.
                femalePada = (short)(Math.Floor(((femaleMoonDegree - (femaleNakshatra - 1) * 40 / 3d) * 3 / 10)) + 1);

                // Value is cleared on every run so that codes from an earlier pair cannot survive.
                // Each block below then writes only the slots its conditions reach.
                for (index = 0; index < 9; index++)
                {
                    GlobalFunction.MaleSet.Value[index] = 0;
                }

                // Value[0] and Value[1] are set only when gana scored 0. A maitri score of 4 or
                // more gives 2 with 0 (shared lord) or 1 (different lords); a lower maitri gives 1
                // and 2 and raises firstDeg, which tightens the Value[8] bands below.
                if (GlobalFunction.MaleSet.Melapak[5] == 0)
                {
                    if (GlobalFunction.MaleSet.Melapak[4] >= 4)
                    {
                        if ((maleRasiLord == femaleRasiLord))
                        {
                            GlobalFunction.MaleSet.Value[0] = 2;
                            GlobalFunction.MaleSet.Value[1] = 0;
                        }
                        else
                        {
                            GlobalFunction.MaleSet.Value[0] = 2;
                            GlobalFunction.MaleSet.Value[1] = 1;

                        }
                    }
                    else
                    {
                        firstDeg = 1;

                        GlobalFunction.MaleSet.Value[0] = 1;
                        GlobalFunction.MaleSet.Value[1] = 2;
                    }
                }

                // Same pattern for a zero bhakoot, but it needs the full maitri of 5. Otherwise
                // firstDeg is raised, and a friend relation on either side gives 2 and 1 rather
                // than 1 and 2.
                if (GlobalFunction.MaleSet.Melapak[6] == 0)
                {
                    if (GlobalFunction.MaleSet.Melapak[4] == 5)
                    {

                        if ((maleRasiLord == femaleRasiLord))
                        {
                            GlobalFunction.MaleSet.Value[2] = 2;
                            GlobalFunction.MaleSet.Value[3] = 0;
                        }
                        else
                        {
                            GlobalFunction.MaleSet.Value[2] = 2;
                            GlobalFunction.MaleSet.Value[3] = 1;

                        }
                    }
                    else
                    {
                        firstDeg = 1;
                        if (maleFriend == 1 || femaleFriend == 1)
                        {
                            GlobalFunction.MaleSet.Value[2] = 2;
                            GlobalFunction.MaleSet.Value[3] = 1;
                        }
                        else
                        {
                            GlobalFunction.MaleSet.Value[2] = 1;
                            GlobalFunction.MaleSet.Value[3] = 2;
                        }
                    }
                }

                GlobalFunction.MaleSet.Value[4] = 0;

                // When the nadi groups are equal, Value[4] and Value[5] record which of four cases
                // holds: same nakshatra and pada (1, 3), different nakshatra and sign (1, 4), same
                // nakshatra but different pada (2, 5), or different nakshatra but same sign (2,
                // 6). Only the first two cases raise firstDeg.
                if (GlobalFunction.MaleSet.Melapak[7] == 0)
                {
                    if ((maleNakIndex == femaleNakIndex) && (malePada == femalePada))
                    {
                        firstDeg = 1;
                        GlobalFunction.MaleSet.Value[4] = 1;
                        GlobalFunction.MaleSet.Value[5] = 3;
                    }
                    else if ((maleNakIndex != femaleNakIndex) && (maleRasiIndex != femaleRasiIndex))
                    {
                        firstDeg = 1;
                        GlobalFunction.MaleSet.Value[4] = 1;
                        GlobalFunction.MaleSet.Value[5] = 4;
                    }
                    else if ((maleNakIndex == femaleNakIndex) && (malePada != femalePada))
                    {
                        GlobalFunction.MaleSet.Value[4] = 2;
                        GlobalFunction.MaleSet.Value[5] = 5;
                    }
                    else if ((maleNakIndex != femaleNakIndex) && (maleRasiIndex == femaleRasiIndex))
                    {
                        GlobalFunction.MaleSet.Value[4] = 2;
                        GlobalFunction.MaleSet.Value[5] = 6;
                    }
                }

                // Value[6] is 1 when the male nakshatra index is exactly one past the female's
                // modulo 27, for example indexes 5 and 4. This case also raises firstDeg.
                if ((Astronomy.Modulo((maleNakIndex - femaleNakIndex), 27)) == 1)
                {
                    firstDeg = 1;
                    GlobalFunction.MaleSet.Value[6] = 1;
                }
                else
                {
                    GlobalFunction.MaleSet.Value[6] = 0;
                }

                // Nadi vikalpa
                for (index = 2; index <= 4; index++)
                {
                    // Looks for the female varga 2, 3 or 4 steps after the male varga, modulo 8,
                    // and keeps the first step that matches. For example, male 3 and female 6:
                    // step 2 gives 5, step 3 gives 6, so nadiVikalpa is 3 and Value[7] becomes 2.
                    // Setting index to 4 ends the loop after the increment.
                    temp = (short)(Astronomy.Modulo(maleVarga + index, 8));
                    if (temp == femaleVarga)
                    {
                        nadiVikalpa = index;
                        index = 4;
                    }
                }

                if (nadiVikalpa != 0)
                {
                    GlobalFunction.MaleSet.Value[7] = (short)(nadiVikalpa - 1);
                }

                // Value[8] grades the total. If firstDeg was never raised, 23 or more gives 3, 18
                // up to 23 gives 2, and below 18 gives 4. If it was raised, 25 or more gives 3, 20
                // up to 25 gives 2 or 1, 18 up to 20 gives 1, and below 18 gives 4. For example, a
                // total of 24 gives 3 in the first case but 1 or 2 in the second.
                if (firstDeg != 1)
                {
                    if (totalGuna >= 18 && totalGuna < 23)
                    {
                        GlobalFunction.MaleSet.Value[8] = 2;
                    }
                    else if (totalGuna >= 23)
                    {
                        GlobalFunction.MaleSet.Value[8] = 3;
                    }
                    else
                    {
                        GlobalFunction.MaleSet.Value[8] = 4;
                        firstDeg = 1;
                    }
                }
                else
                {
                    firstDeg = 0;

                    if ((totalGuna >= 18 && totalGuna < 20))
                    {
                        GlobalFunction.MaleSet.Value[8] = 1;
                    }
                    else if (totalGuna >= 20 && totalGuna < 25)
                    {
                        if (nadiVikalpa == 1 || maleVarga == femaleVarga)
                        {
                            GlobalFunction.MaleSet.Value[8] = 2;
                        }
                        else
                        {
                            GlobalFunction.MaleSet.Value[8] = 1;
                        }

                    }
                    else if (totalGuna >= 25)
                    {

                        GlobalFunction.MaleSet.Value[8] = 3;
                    }
                    else
                    {
                        GlobalFunction.MaleSet.Value[8] = 4;
                        firstDeg = 1;
                    }

                }

                // FemaleSet is given MaleSet's result values, so readers of either set see the
                // results of this run.
                GlobalFunction.FemaleSet.Melapak = GlobalFunction.MaleSet.Melapak;
                GlobalFunction.FemaleSet.Dosha = GlobalFunction.MaleSet.Dosha;
                GlobalFunction.FemaleSet.MaleArr = GlobalFunction.MaleSet.MaleArr;
                GlobalFunction.FemaleSet.FemaleArr = GlobalFunction.MaleSet.FemaleArr;
                GlobalFunction.FemaleSet.Value = GlobalFunction.MaleSet.Value;
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Builds a new 12x12 table indexed [male sign index][female sign index], with each entry
        /// either 7 or 0. It replaces whatever array reference was passed in.
        /// </summary>
        public void FillBhakArr(ref byte[][] Bhak1)
        {
            Bhak1 = new byte[12][];
            Bhak1[0] = new byte[] { 7, 0, 7, 7, 0, 0, 7, 0, 0, 7, 7, 0 };
            Bhak1[1] = new byte[] { 0, 7, 0, 7, 7, 0, 0, 7, 0, 0, 7, 7 };
            Bhak1[2] = new byte[] { 7, 0, 7, 0, 7, 7, 0, 0, 7, 0, 0, 7 };
            Bhak1[3] = new byte[] { 7, 7, 0, 7, 0, 7, 7, 0, 0, 7, 0, 0 };
            Bhak1[4] = new byte[] { 0, 7, 7, 0, 7, 0, 7, 7, 0, 0, 7, 0 };
            Bhak1[5] = new byte[] { 0, 0, 7, 7, 0, 7, 0, 7, 7, 0, 0, 7 };
            Bhak1[6] = new byte[] { 7, 0, 0, 7, 7, 0, 7, 0, 7, 7, 0, 0 };
            Bhak1[7] = new byte[] { 0, 7, 0, 0, 7, 7, 0, 7, 0, 7, 7, 0 };
            Bhak1[8] = new byte[] { 0, 0, 7, 0, 0, 7, 7, 0, 7, 0, 7, 7 };
            Bhak1[9] = new byte[] { 7, 0, 0, 7, 0, 0, 7, 7, 0, 7, 0, 7 };
            Bhak1[10] = new byte[] { 7, 7, 0, 0, 7, 0, 0, 7, 7, 0, 7, 0 };
            Bhak1[11] = new byte[] { 0, 7, 7, 0, 0, 7, 0, 0, 7, 7, 0, 7 };
        }

        /// <summary>
        /// Copies 25 values row by row into the supplied table, so table[x][n] receives element x *
        /// 5 + n of the chosen list. For example, row 1, column 2 takes element 7, which is 0.5 for
        /// style 1 and 0 otherwise. The table must already have five rows of five, as
        /// CalculateAshtakoot allocates it.
        /// </summary>
        private void FillVashyaTable(ref float[][] table, byte matchStyle)
        {
            float[] styleOne = new float[] { 2f, 1f, 1f, 0f, 1f, 1f, 2f, 0.5f, 0f, 0f, 1f, 0.5f, 2f, 1f, 1f, 0f, 0f, 1f, 2f, 0f, 1f, 0f, 1f, 0f, 2f };
            float[] styleZero = new float[] { 2f, 1f, 1f, 0f, 1f, 1f, 2f, 0f, 0f, 1f, 1f, 0f, 2f, 1f, 1f, 0f, 0f, 1f, 2f, 0f, 1f, 1f, 1f, 0f, 2f };
            byte b = 0;

            try
            {
                for (byte x = 0; x <= 4; x = (byte)(x + 1))
                {
                    for (byte num = 0; num <= 4; num = (byte)(num + 1))
                    {
                        if (matchStyle == 1)
                        {
                            table[x][num] = styleOne[(int)b];
                        }
                        else
                        {
                            table[x][num] = styleZero[(int)b];
                        }
                        b = (byte)(b + 1);
                    }
                }
                return;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills rows 1 to 7 with three entries each from a 21-value list and leaves row 0
        /// untouched. Row 1 receives 2, 3, 5 and row 2 receives 1, 4, 0, where 0 pads an unused
        /// column. Rows and entries are both sign-lord numbers, matching how CalculateAshtakoot
        /// compares them.
        /// </summary>
        private void FillFriendTable(ref byte[][] table)
        {
            byte num = 0;

            byte[] friends = new byte[] { 2, 3, 5, 1, 4, 0, 1, 2, 5, 1, 6, 0, 1, 2, 3, 4, 7, 0, 4, 6, 0 };

            try
            {
                for (byte num2 = (byte)1; num2 <= 7; num2 = (byte)(num2 + 1))
                {
                    for (byte num3 = 0; num3 <= 2; num3 = (byte)(num3 + 1))
                    {
                        table[num2][num3] = friends[(int)num];
                        num = (byte)(num + 1);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rows 1 to 7 take four entries each from a 28-value list, read in order: row 1 receives
        /// 4, 0, 0, 0 and row 2 receives 3, 5, 6, 7. Zeros pad unused columns, as in the friend
        /// table.
        /// </summary>
        private void FillNeutralTable(ref byte[][] table)
        {
            byte[] neutrals = new byte[] { 4, 0, 0, 0, 3, 5, 6, 7, 6, 7, 0, 0, 3, 5, 7, 0, 7, 0, 0, 0, 3, 5, 0, 0, 5, 0, 0, 0 };
            byte b = 0;
            for (byte num = 1; num <= 7; num = (byte)(num + 1))
            {
                for (byte num2 = 0; num2 <= 3; num2 = (byte)(num2 + 1))
                {
                    table[num][num2] = neutrals[(int)b];
                    b = (byte)(b + 1);
                }
            }
        }

        /// <summary>
        /// Rows 1 to 7 take three entries each from a 21-value list: row 1 receives 6, 7, 0 and row
        /// 2 is all zeros. The enemy flags in CalculateAshtakoot come from these rows.
        /// </summary>
        private void FillEnemyTable(ref byte[][] table)
        {
            byte[] enemies = new byte[] { 6, 7, 0, 0, 0, 0, 4, 0, 0, 2, 0, 0, 4, 6, 0, 1, 2, 0, 1, 2, 3 };
            byte b = 0;
            for (byte num = 1; num <= 7; num = (byte)(num + 1))
            {
                for (byte num2 = 0; num2 <= 2; num2 = (byte)(num2 + 1))
                {
                    table[num][num2] = enemies[(int)b];
                    b = (byte)(b + 1);
                }
            }
        }

        /// <summary>
        /// Fills a 14x14 table from a 196-entry list, row by row, and uses the second list when
        /// MatchOpt is 1. The byte counter b reaches at most 195, so it does not wrap. mYoni must
        /// already have 14 rows of 14.
        /// </summary>
        public void GetYoni(ref byte[][] mYoni, byte MatchOpt)
        {
            byte[] @as = new byte[] { 4, 2, 3, 2, 2, 2, 2, 3, 0, 1, 3, 2, 2, 1, 2, 4, 3, 2, 2, 2, 2, 2, 3, 1, 2, 2, 2, 0, 3, 3, 4, 2, 2, 3, 2, 3, 3, 1, 3, 0, 2, 1, 2, 2, 2, 4, 2, 2, 1, 1, 2, 2, 2, 2, 0, 2, 2, 2, 2, 2, 4, 1, 1, 2, 2, 1, 0, 2, 2, 1, 2, 3, 3, 1, 1, 4, 0, 2, 2, 1, 2, 2, 2, 2, 2, 3, 2, 1, 1, 0, 4, 2, 2, 2, 2, 2, 1, 2, 3, 3, 3, 1, 2, 2, 2, 4, 3, 0, 3, 2, 2, 1, 0, 3, 3, 2, 2, 2, 2, 3, 4, 1, 2, 2, 2, 1, 1, 1, 1, 2, 1, 1, 2, 0, 1, 4, 1, 1, 2, 2, 3, 2, 3, 2, 0, 2, 2, 3, 2, 1, 4, 2, 2, 1, 2, 2, 0, 2, 2, 2, 2, 2, 2, 1, 2, 4, 2, 2, 2, 2, 2, 0, 2, 2, 1, 2, 2, 2, 2, 2, 4, 2, 1, 0, 1, 2, 1, 2, 2, 1, 1, 2, 1, 2, 2, 4 };
            byte[] by = new byte[] { 4, 2, 2, 1, 2, 2, 2, 3, 0, 1, 3, 2, 2, 1, 2, 4, 2, 1, 2, 2, 2, 2, 3, 1, 2, 2, 2, 0, 2, 2, 4, 1, 2, 2, 2, 3, 3, 1, 2, 0, 2, 1, 1, 1, 1, 4, 1, 1, 1, 1, 1, 2, 2, 2, 0, 2, 2, 2, 2, 1, 4, 1, 1, 2, 2, 1, 0, 2, 2, 1, 2, 2, 2, 1, 1, 4, 0, 2, 2, 1, 2, 2, 2, 1, 2, 2, 2, 1, 1, 0, 4, 2, 2, 2, 2, 2, 1, 2, 3, 2, 3, 1, 2, 2, 2, 4, 3, 0, 2, 2, 2, 1, 0, 3, 3, 1, 2, 2, 2, 3, 4, 1, 2, 2, 2, 1, 1, 1, 1, 2, 1, 1, 2, 0, 1, 4, 1, 1, 2, 1, 3, 2, 2, 2, 0, 2, 2, 2, 2, 1, 4, 2, 2, 1, 2, 2, 0, 2, 2, 2, 2, 2, 2, 1, 2, 4, 2, 1, 2, 2, 2, 0, 2, 2, 1, 2, 2, 2, 2, 2, 4, 2, 1, 0, 1, 2, 1, 1, 2, 1, 1, 1, 1, 1, 2, 4 };
            byte[] d = @as;
            byte[] e = by;
            byte b = 0;
            for (byte num = 0; num <= 13; num = (byte)(num + 1))
            {
                for (byte num2 = 0; num2 <= 13; num2 = (byte)(num2 + 1))
                {
                    if ((MatchOpt == 1))
                    {
                        mYoni[num][num2] = e[(int)b];
                    }
                    else
                    {
                        mYoni[num][num2] = d[(int)b];
                    }
                    b = (byte)(b + 1);
                }
            }
        }

        private void FillGanaTable(ref byte[][] table, byte matchStyle)
        {
            // Nine values are copied row by row. The two lists differ only at element 2 (row 0,
            // column 2), which is 1 for style 0 and 0 for style 1.
            byte[] styleZero = new byte[] { 6, 6, 1, 5, 6, 0, 1, 0, 6 };
            byte[] styleOne = new byte[] { 6, 6, 0, 5, 6, 0, 1, 0, 6 };
            byte b = 0;
            for (byte num = 0; num <= 2; num = (byte)(num + 1))
            {
                for (byte num2 = 0; num2 <= 2; num2 = (byte)(num2 + 1))
                {
                    if ((matchStyle == 1))
                    {
                        table[num][num2] = styleOne[(int)b];
                    }
                    else
                    {
                        table[num][num2] = styleZero[(int)b];
                    }
                    b = (byte)(b + 1);
                }
            }
        }

        /// <summary>
        /// Returns the entry at rowB * 12 + column as decimal text, so each block of twelve numbers
        /// serves one rowB value. Leading zeros are not kept (11 becomes "11" and 0 becomes "0"),
        /// which is why the caller pads to three characters.
        /// </summary>
        private string GetBhakootValue(int rowA, int rowB, int column)
        {
            int[] values = new int[] { 777, 111, 777, 777, 777, 100, 766, 677, 777, 776, 676, 677, 777, 111, 777, 777, 777, 10, 776, 677, 777, 776, 676, 677, 777, 11, 777, 777, 777, 110, 777, 777, 767, 776, 676, 677, 0, 777, 777, 777, 777, 777, 777, 777, 0, 776, 676, 677, 0, 677, 777, 777, 777, 777, 777, 777, 0, 777, 767, 766, 0, 677, 577, 777, 777, 777, 777, 777, 0, 777, 767, 766, 666, 675, 777, 111, 777, 777, 777, 111, 676, 677, 0, 766, 777, 766, 677, 111, 777, 777, 777, 111, 777, 776, 0, 777, 777, 766, 667, 14, 777, 777, 777, 111, 777, 777, 0, 777, 777, 766, 0, 777, 777, 777, 777, 111, 777, 776, 0, 0, 777, 766, 0, 777, 777, 777, 777, 111, 777, 766, 0, 0, 777, 766, 1, 777, 777, 777, 777, 111, 777, 777, 0, 0, 777, 766, 666, 676, 777, 777, 777, 777, 777, 111, 777, 777, 777, 766, 666, 676, 777, 777, 777, 777, 777, 111, 777, 777, 777, 766, 677, 777, 777, 577, 777, 777, 777, 111, 777, 777, 101, 766, 677, 777, 775, 777, 777, 777, 777, 111, 777, 777, 11, 766, 677, 777, 777, 777, 777, 777, 777, 111, 777, 777, 0, 677, 766, 666, 776, 667, 577, 777, 777, 111, 777, 777, 666, 677, 766, 666, 776, 665, 777, 100, 777, 777, 777, 111, 777, 766, 677, 777, 777, 776, 677, 111, 777, 777, 777, 144, 777, 777, 766, 666, 776, 667, 767, 11, 777, 777, 777, 111, 776, 677, 0, 0, 776, 667, 100, 777, 777, 777, 777, 777, 777, 777, 0, 0, 777, 776, 0, 677, 777, 777, 777, 777, 777, 777, 0, 0, 777, 776, 0, 677, 777, 777, 777, 777, 777, 111, 776, 676, 667, 776, 676, 666, 777, 111, 777, 777, 777, 111, 777, 767, 777, 776, 676, 677, 777, 141, 777, 777, 777, 111, 777, 777, 667, 777, 777, 777, 777, 11, 777, 777, 777, 777, 777, 777, 0, 0, 777, 777, 0, 777, 777, 777, 777, 777, 777, 777, 0, 0, 676, 677, 10, 777, 777, 777, 777, 777, 777, 777, 0, 0, 666, 666, 0, 767, 577, 777, 777, 777, 111, 111, 776, 666, 666, 666, 667, 765, 777, 411, 777, 777, 111, 111, 777, 766, 666, 677, 777, 776, 677, 141, 777, 777, 111, 111, 776, 666, 666, 666, 667, 767, 767, 11, 777, 777, 777, 111, 776, 666, 0, 666, 667, 767, 100, 777, 777, 777, 777, 141, 777, 776, 10, 677, 777, 776, 10, 677, 777, 777, 777, 111, 777, 776, 10, 677, 777, 776, 0, 677 };
            return values[rowB * 12 + column].ToString();
        }

        /// <summary>
        /// Decides whether the Mars placements in the two charts are acceptable, returning 1 or 0
        /// and filling the ref outputs with the houses and cancellation codes it found. Mars's
        /// house is counted from the ascendant (MMPL/FMPL), the Moon (MMPM/FMPM) and the chalit
        /// ascendant (MMPC/FMPC); a house of 1, 4, 7, 8 or 12 marks a dosha. Style 0 applies one
        /// cancellation list per person, and other styles use confirmation and cross-chart checks.
        /// mHouse and fHouse need at least 13 entries.
        /// </summary>
        public short CallManglikMatchingPrediction(out float pMKSOBT, out short pMPARIHAR, out byte[] paramMRasi, out short pFPARIHAR, out byte[] paramFRasi, ref short MMPL, ref short MShlokaNo, ref short FMPL, ref short FShlokaNo, ref short MMPM, ref short MCDOSH, ref short MLDOSH, ref short MMPC, ref short FMPM, ref short FCDOSH, ref short FLDOSH, ref short FMPC, ref short FSunKet, ref short FsatPosition, ref short FRahPosition, ref short MSunKet, ref short MsatPosition, ref short MRahPosition, ref short MPariharRasi, ref short MMYuti, ref short MMExaOwnDeb, ref short MMRetrog, ref short MMCombust, ref short MShubhPaapGraha, ref short MJDrishti, ref short MarksAdhik, ref short PinF3611, ref short SinF147812, ref short RinF147812, ref short MJupVenYuti, ref short FPariharRasi, ref short FMYUTI, ref short fMExaOwnDeb, ref short fMRetrog, ref short fMCombust, ref short FShubhPaapGraha, ref short FJDrishti, ref short PinM3611, ref short SinM147812, ref short RinM147812, ref short FJupVenYuti, ref short[] mHouse, ref short[] fHouse, ref short MMINCHALIT, ref short FMINCHALIT)
        {
            // Planet and house sets passed to IsPlanetSetInHouses. seventhLord and seventhHouse
            // are one-element arrays so that a single planet and a single house can go through the
            // same every-planet check.
            byte[] maleficPlanets = new byte[] {
                    1,
                    7,
                    8,
                    9
                };
            byte[] beneficPlanets = new byte[] {
                    2,
                    4,
                    5,
                    6
                };
            byte[] kendraTrikonaHouses = new byte[] {
                    1,
                    4,
                    5,
                    7,
                    9,
                    10
                };
            byte[] upachayaHouses = new byte[] {
                    3,
                    6,
                    11
                };
            // Refilled by CalcDignity for each chart in turn, so the Mars, Jupiter and Venus
            // statuses are copied into locals before the second call overwrites them.
            byte[] planetStatus = new byte[10];
            byte[] seventhLord = new byte[1];
            byte[] seventhHouse = new byte[1];

            // Under style 0, FirstDeg tracks the male chart and Rule9gt the female chart. Both are
            // set to 1 at the start of that block, and any cancellation found clears them.
            // matchResult stays 0 unless a rule below sets it.
            short FirstDeg = 0;
            short Rule9gt = 0;
            short matchResult = 0;
            short maleDoshConfirmed = 0;
            short femaleDoshConfirmed = 0;

            seventhHouse[0] = 7;

            try
            {
                Teva teva = new Teva();
                // Refreshes maleRasi, femaleRasi and totalGunaMarks, which everything below reads.
                PrepareMatchingData();

                // The shloka and position outputs are cleared here. The remaining ref outputs keep
                // the caller's values unless a path below writes them, which is why
                // CallMatchingConclusionCalc starts them all at 0.
                MShlokaNo = 0;
                FShlokaNo = 0;

                MsatPosition = 0;
                MSunKet = 0;

                MRahPosition = 0;
                FsatPosition = 0;

                FSunKet = 0;
                FRahPosition = 0;

                // Houses are counted from an ascendant sign derived from PlanetDegree[0], not from
                // maleRasi[0]. For example, an ascendant at 95 degrees is sign 4, so a planet in
                // sign 10 lands in house (10 - 4) mod 12 + 1 = 7.
                for (index = 0; index <= 12; index++)
                {
                    mHouse[index] = (short)(Astronomy.Modulo(maleRasi[index] - (Math.Floor(GlobalFunction.MaleSet.PlanetDegree[0] / 30) + 1), 12) + 1);
                }
                short maleRetro = 0;
                short maleCombust = 0;

                teva.CalcDignity(ref planetStatus, maleRasi);
                short maleMarsStatus = planetStatus[3];
                short maleJupiterStatus = planetStatus[5];
                short maleVenusStatus = planetStatus[6];

                // Ascendant and Mars by house system - Male
                House_KP hKP = new House_KP();

                // The caller's active set is saved here and put back after both chalit
                // calculations.
                SetClass ActiveSet;

                ActiveSet = GlobalFunction.ActiveSet;
                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = GlobalFunction.MaleSet;

                // Runs with MaleSet active. Slots 0 and 3 of chalitRasi are read before the second
                // run, which happens with FemaleSet active.
                hKP.CalcChalitPositions();

                short maleChalitAsc = (short)(hKP.chalitRasi[0]);
                short maleChalitMars = (short)(hKP.chalitRasi[3]);

                for (index = 0; index <= 12; index++)
                {
                    fHouse[index] = (short)(Astronomy.Modulo(femaleRasi[index] - (Math.Floor(GlobalFunction.FemaleSet.PlanetDegree[0] / 30) + 1), 12) + 1);
                }
                short femaleRetro = 0;
                short femaleCombust = 0;

                // planetStatus is overwritten here, which is why the male statuses were copied
                // into locals above.
                teva.CalcDignity(ref planetStatus, femaleRasi);
                short femaleMarsStatus = planetStatus[3];
                short femaleJupiterStatus = planetStatus[5];
                short femaleVenusStatus = planetStatus[6];

                // Ascendant and Mars by house system - Female
                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = GlobalFunction.FemaleSet;

                hKP.CalcChalitPositions();

                short femaleChalitAsc = (short)(hKP.chalitRasi[0]);
                short femaleChalitMars = (short)(hKP.chalitRasi[3]);

                GlobalFunction.ActiveSet = null;
                GlobalFunction.ActiveSet = ActiveSet;
                ActiveSet = null;
                index = 0;

                // Mars's house counted from three reference points: MMPL from the ascendant sign,
                // MMPM from the Moon sign, and MMPC from the chalit ascendant. For example,
                // ascendant sign 5 and Mars in sign 11 give (11 - 5) mod 12 + 1 = 7.
                MMPL = (short)(Astronomy.Modulo((maleRasi[3] - maleRasi[0]), 12) + 1);
                MMPM = (short)(Astronomy.Modulo((maleRasi[3] - maleRasi[2]), 12) + 1);
                FMPL = (short)(Astronomy.Modulo((femaleRasi[3] - femaleRasi[0]), 12) + 1);
                FMPM = (short)(Astronomy.Modulo((femaleRasi[3] - femaleRasi[2]), 12) + 1);
                FMPC = (short)(Astronomy.Modulo((femaleChalitMars - femaleChalitAsc), 12) + 1);
                MMPC = (short)(Astronomy.Modulo((maleChalitMars - maleChalitAsc), 12) + 1);

                // Jupiter, Moon and Venus houses counted from the ascendant sign; only the style-1
                // placement rules below read them.
                short maleJupiterHouse = (short)(Astronomy.Modulo((maleRasi[5] - maleRasi[0]), 12) + 1);
                short maleMoonHouse = (short)(Astronomy.Modulo((maleRasi[2] - maleRasi[0]), 12) + 1);
                short femaleJupiterHouse = (short)(Astronomy.Modulo((femaleRasi[5] - femaleRasi[0]), 12) + 1);
                short maleVenusHouse = (short)(Astronomy.Modulo((maleRasi[6] - maleRasi[0]), 12) + 1);
                short femaleVenusHouse = (short)(Astronomy.Modulo((femaleRasi[6] - femaleRasi[0]), 12) + 1);

                // Houses 12, 1, 4, 7 and 8 mark a dosha. In the example above, house 7 sets MLDOSH
                // to 1; the same test is repeated for each reference point and each person.
                if (((MMPL == 12) || (MMPL == 1) || (MMPL == 4) || (MMPL == 7) || (MMPL == 8)))
                {
                    MLDOSH = 1;
                }
                else
                {
                    MLDOSH = 0;
                }

                if (((MMPC == 12) || (MMPC == 1) || (MMPC == 4) || (MMPC == 7) || (MMPC == 8)))
                {
                    MCDOSH = 1;
                }
                else
                {
                    MCDOSH = 0;
                }

                // The Moon-based flags stay local and are used only in the non-zero-style
                // cross-cancellation further down.
                short maleMoonDosh;
                if (((MMPM == 12) || (MMPM == 1) || (MMPM == 4) || (MMPM == 7) || (MMPM == 8)))
                {
                    maleMoonDosh = 1;
                }
                else
                {
                    maleMoonDosh = 0;
                }

                if (((FMPL == 12) || (FMPL == 1) || (FMPL == 4) || (FMPL == 7) || (FMPL == 8)))
                {
                    FLDOSH = 1;
                }
                else
                {
                    FLDOSH = 0;
                }

                if (((FMPC == 12) || (FMPC == 1) || (FMPC == 4) || (FMPC == 7) || (FMPC == 8)))
                {
                    FCDOSH = 1;
                }
                else
                {
                    FCDOSH = 0;
                }

                short femaleMoonDosh;
                if (((FMPM == 12) || (FMPM == 1) || (FMPM == 4) || (FMPM == 7) || (FMPM == 8)))
                {
                    femaleMoonDosh = 1;
                }
                else
                {
                    femaleMoonDosh = 0;
                }

                // Reset on every call so that flags from a previous pair cannot carry over into
                // this result or into pMPARIHAR and pFPARIHAR.
                malePariharFlag = 0;
                femalePariharFlag = 0;

                // Style 0 decides matchResult entirely inside this block; any other style decides
                // it in the block that starts after it.
                if (GlobalFunction.ActiveSet.OptMatchingStyle == 0)
                {
                    // Under style 0 every cancellation code is zeroed first, so a non-zero code on
                    // return means that check fired during this call.
                    MPariharRasi = 0;
                    MMYuti = 0;
                    MMExaOwnDeb = 0;
                    MMRetrog = 0;
                    MMCombust = 0;
                    MShubhPaapGraha = 0;

                    MJDrishti = 0;
                    MarksAdhik = 0;

                    PinF3611 = 0;
                    SinF147812 = 0;
                    RinF147812 = 0;
                    MJupVenYuti = 0;

                    FPariharRasi = 0;
                    FMYUTI = 0;
                    fMExaOwnDeb = 0;
                    fMRetrog = 0;
                    fMCombust = 0;
                    FShubhPaapGraha = 0;

                    FJDrishti = 0;

                    PinM3611 = 0;
                    SinM147812 = 0;
                    RinM147812 = 0;
                    FJupVenYuti = 0;

                    // A value of 1 means no cancellation has been found yet. Any rule that fires
                    // below clears it, and nothing sets it back.
                    FirstDeg = 1;
                    Rule9gt = 1;

                    if ((MLDOSH == 1))
                    {
                        // Remedies for the male chart
                        if (MMPL == 1)
                        {
                            // Each house-and-sign pair records Mars's sign in MPariharRasi and a
                            // shloka number. Within each house value the pairs test different
                            // signs, so at most one of them applies.
                            if (maleRasi[3] == 1)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 1;
                            }
                        }

                        if (MMPL == 1)
                        {
                            if (maleRasi[3] == 10)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 28;
                            }

                        }

                        if (MMPL == 4)
                        {
                            if (maleRasi[3] == 8)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 1;
                            }

                        }

                        if (MMPL == 4)
                        {
                            if (((maleRasi[3]) == 1) || ((maleRasi[3]) == 4))
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 2;
                            }

                        }

                        if (MMPL == 7)
                        {
                            if (maleRasi[3] == 2)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 1;
                            }

                        }

                        if (MMPL == 7)
                        {
                            if (maleRasi[3] == 10)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 27;
                            }


                        }

                        if (MMPL == 7)
                        {
                            if (((maleRasi[3]) == 1) || ((maleRasi[3]) == 4))
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 2;
                            }
                        }

                        if (MMPL == 8)
                        {
                            if (maleRasi[3] == 11)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 1;
                            }

                        }

                        if (MMPL == 8)
                        {
                            if (maleRasi[3] == 12)
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 27;
                            }

                        }

                        if (MMPL == 12)
                        {
                            if (((maleRasi[3]) == 9) || ((maleRasi[3]) == 4))
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 29;
                            }
                        }

                        if (MMPL == 12)
                        {
                            if ((((maleRasi[3]) >= 1) && ((maleRasi[3]) <= 3)) || ((maleRasi[3]) == 6) || ((maleRasi[3]) == 7) || ((maleRasi[3]) == 8))
                            {
                                MPariharRasi = maleRasi[3];
                                MShlokaNo = 3;
                            }
                        }

                        // Any remedy sign found clears FirstDeg. The checks after this one can
                        // clear it too, but none sets it back to 1.
                        if (MPariharRasi != 0)
                        {
                            FirstDeg = 0;
                        }

                        // Mars exalted, own sign or debilitated
                        if (maleMarsStatus == 1)
                        {
                            MMExaOwnDeb = maleMarsStatus;
                            FirstDeg = 0;

                        }
                        else if (maleMarsStatus == 3)
                        {
                            MMExaOwnDeb = maleMarsStatus;
                            FirstDeg = 0;

                        }
                        else if (maleMarsStatus == 7)
                        {
                            MMExaOwnDeb = maleMarsStatus;
                            FirstDeg = 0;
                        }

                        // Combust Mars
                        if ((maleCombust > 0))
                        {
                            MMCombust = maleCombust;
                            FirstDeg = 0;
                        }

                        // Retrograde Mars
                        if ((maleRetro == 2))
                        {
                            MMRetrog = 2;
                            FirstDeg = 0;
                        }

                        // Mars with Jupiter
                        if (maleRasi[3] == maleRasi[5])
                        {
                            // When Mars shares a sign with more than one of these planets, the
                            // last check wins, so MMYuti ends as 8 over 2 over 5.
                            MMYuti = 5;
                            FirstDeg = 0;
                        }

                        // Mars with Moon
                        if (maleRasi[3] == maleRasi[2])
                        {
                            MMYuti = 2;
                            FirstDeg = 0;
                        }

                        // Mars with Rahu
                        if (maleRasi[3] == maleRasi[8])
                        {
                            MMYuti = 8;
                            FirstDeg = 0;
                        }

                        // Jupiter and Venus together
                        if (maleRasi[5] == maleRasi[6])
                        {
                            // Needs the two planets in the same sign, Jupiter in house 1 or 7 of
                            // mHouse, and a status of 1 or 3 for Jupiter or, failing that, for
                            // Venus.
                            if ((mHouse[5] == 1) || (mHouse[5] == 7))
                            {
                                if ((maleJupiterStatus == 1) || (maleJupiterStatus == 3))
                                {
                                    MJupVenYuti = 1;
                                    FirstDeg = 0;
                                }
                                else if ((maleVenusStatus == 1) || (maleVenusStatus == 3))
                                {
                                    MJupVenYuti = 1;
                                    FirstDeg = 0;
                                }
                            }
                        }

                        // Benefics in kendra/trikona, malefics in upachaya, seventh lord in seventh
                        short seventhSign = (short)(Astronomy.Modulo((maleRasi[0] + 6), 12));
                        // A remainder of 0 stands for sign 12. For example, ascendant sign 6 gives
                        // (6 + 6) mod 12 = 0, so the seventh sign is 12, while ascendant sign 3
                        // gives 9.
                        if (seventhSign == 0)
                        {
                            seventhSign = 12;
                        }

                        seventhLord[0] = Astronomy.RLord((byte)seventhSign);

                        // Each call is true only when every planet in its set lies in one of the
                        // listed houses. So this needs all four planets of each set placed, not
                        // just one of them.
                        if ((IsPlanetSetInHouses(beneficPlanets, kendraTrikonaHouses, maleRasi))
                            && (IsPlanetSetInHouses(maleficPlanets, upachayaHouses, maleRasi))
                            && (IsPlanetSetInHouses(seventhLord, seventhHouse, maleRasi)))
                        {
                            MShubhPaapGraha = 1;
                            FirstDeg = 0;
                        }

                        if ((mHouse[5] == 1) || (mHouse[5] == 3) || (mHouse[5] == 11))
                        {
                            if ((mHouse[3] == 7))
                            {
                                MJDrishti = 1;
                                FirstDeg = 0;
                            }
                        }

                        // Marks of 27 or more from PrepareMatchingData count as a cancellation for
                        // the male chart only; the female block has no such check.
                        if (totalGunaMarks >= 27)
                        {
                            MarksAdhik = 1;
                            FirstDeg = 0;
                        }

                        // These checks read the female chart to cancel the male dosha. PinF3611
                        // keeps the last matching slot, so 8 wins over 7, which wins over 3.
                        if (((fHouse[3] == 3) || (fHouse[3] == 6) || (fHouse[3] == 11)))
                        {
                            PinF3611 = 3;
                            FirstDeg = 0;
                        }

                        if (((fHouse[7] == 3) || (fHouse[7] == 6) || (fHouse[7] == 11)))
                        {
                            PinF3611 = 7;
                            FirstDeg = 0;
                        }

                        if (((fHouse[8] == 3) || (fHouse[8] == 6) || (fHouse[8] == 11)))
                        {
                            PinF3611 = 8;
                            FirstDeg = 0;
                        }

                        // SinF147812 and RinF147812 store the female house number itself when it
                        // equals the male Mars house from mHouse.
                        if ((fHouse[7] == mHouse[3]))
                        {
                            SinF147812 = fHouse[7];
                            FirstDeg = 0;
                        }

                        if ((fHouse[8] == mHouse[3]))
                        {
                            RinF147812 = fHouse[8];
                            FirstDeg = 0;
                        }

                    }
                    else
                    {
                        // FirstDeg only matters when MLDOSH is 1, so clearing it here has no
                        // bearing on the result rules below.
                        FirstDeg = 0;
                    }

                    // Mirrors the male block with different shloka numbers (18, 17 and 19 where
                    // the male block uses 28, 27 and 29). It clears Rule9gt instead of FirstDeg
                    // and has no marks check.
                    if ((FLDOSH == 1))
                    {
                        // Remedies for the female chart
                        if (FMPL == 1)
                        {
                            if (femaleRasi[3] == 1)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 1;
                            }

                        }

                        if (FMPL == 1)
                        {
                            if (femaleRasi[3] == 10)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 18;
                            }

                        }

                        if (FMPL == 4)
                        {
                            if (femaleRasi[3] == 8)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 1;
                            }

                        }

                        if (FMPL == 4)
                        {
                            if (((femaleRasi[3]) == 1) || ((femaleRasi[3]) == 4))
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 2;
                            }

                        }

                        if (FMPL == 7)
                        {
                            if (femaleRasi[3] == 2)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 1;
                            }

                        }

                        if (FMPL == 7)
                        {
                            if (femaleRasi[3] == 10)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 17;
                            }

                        }

                        if (FMPL == 7)
                        {
                            if (((femaleRasi[3]) == 1) || ((femaleRasi[3]) == 4))
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 2;
                            }

                        }

                        if (FMPL == 8)
                        {
                            if (femaleRasi[3] == 11)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 1;
                            }

                        }

                        if (FMPL == 8)
                        {
                            if (femaleRasi[3] == 12)
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 17;
                            }

                        }

                        if (FMPL == 12)
                        {
                            if (((femaleRasi[3]) == 9) || ((femaleRasi[3]) == 4))
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 19;
                            }
                        }

                        if (FMPL == 12)
                        {
                            if ((((femaleRasi[3]) >= 1) && ((femaleRasi[3]) <= 3)) || ((femaleRasi[3]) == 6) || ((femaleRasi[3]) == 7) || ((femaleRasi[3]) == 8))
                            {
                                FPariharRasi = femaleRasi[3];
                                FShlokaNo = 3;
                            }
                        }

                        if (FPariharRasi != 0)
                        {
                            Rule9gt = 0;
                        }

                        // Mars exalted, own sign or debilitated
                        if (((femaleMarsStatus == 1)))
                        {
                            fMExaOwnDeb = femaleMarsStatus;
                            Rule9gt = 0;
                        }
                        else if (((femaleMarsStatus == 3)))
                        {
                            fMExaOwnDeb = femaleMarsStatus;
                            Rule9gt = 0;

                        }
                        else if (((femaleMarsStatus == 7)))
                        {
                            fMExaOwnDeb = femaleMarsStatus;
                            Rule9gt = 0;
                        }

                        // Combust Mars
                        if ((femaleCombust > 0))
                        {
                            fMCombust = femaleCombust;
                            Rule9gt = 0;
                        }

                        // Retrograde Mars
                        if ((femaleRetro == 2))
                        {
                            fMRetrog = 2;
                            Rule9gt = 0;
                        }

                        // Mars with Jupiter
                        if ((femaleRasi[3] == femaleRasi[5]))
                        {
                            FMYUTI = 5;
                            Rule9gt = 0;
                        }

                        // Mars with Moon
                        if ((femaleRasi[3] == femaleRasi[2]))
                        {
                            FMYUTI = 2;
                            Rule9gt = 0;
                        }

                        // Mars with Rahu
                        if ((femaleRasi[3] == femaleRasi[8]))
                        {
                            FMYUTI = 8;
                            Rule9gt = 0;
                        }

                        // Jupiter and Venus together
                        if (femaleRasi[5] == femaleRasi[6])
                        {
                            if ((fHouse[5] == 1) || (fHouse[5] == 7))
                            {
                                if ((femaleJupiterStatus == 1) || (femaleJupiterStatus == 3))
                                {
                                    FJupVenYuti = 1;
                                    Rule9gt = 0;
                                }
                                else if ((femaleVenusStatus == 1) || (femaleVenusStatus == 3))
                                {
                                    FJupVenYuti = 1;
                                    Rule9gt = 0;
                                }
                            }
                        }

                        // Benefics in kendra/trikona, malefics in upachaya, seventh lord in seventh
                        short seventhSign = (short)(Astronomy.Modulo((femaleRasi[0] + 6), 12));
                        if (seventhSign == 0)
                        {
                            seventhSign = 12;
                        }
                        seventhLord[0] = Astronomy.RLord((byte)seventhSign);

                        // Uses the female variants of the house test, which give the same
                        // every-planet result as IsPlanetSetInHouses.
                        if ((IsPlanetSetInHousesFemale(ref beneficPlanets, kendraTrikonaHouses, femaleRasi))
                            && (IsPlanetSetInHousesFemale(ref maleficPlanets, upachayaHouses, femaleRasi))
                            && (IsPlanetSetInHousesFemale(ref seventhLord, seventhHouse, femaleRasi)))
                        {
                            Rule9gt = 0;
                        }

                        if (fHouse[5] == 1 || fHouse[5] == 3 || fHouse[5] == 11)
                        {
                            if ((fHouse[3] == 7))
                            {
                                FJDrishti = 1;
                                Rule9gt = 0;
                            }
                        }

                        // These read the male chart to cancel the female dosha, with the same
                        // last-match-wins order as the male block.
                        if (((mHouse[3] == 3) || ((mHouse[3] == 6)) || ((mHouse[3] == 11))))
                        {
                            PinM3611 = 3;
                            Rule9gt = 0;
                        }

                        if (((mHouse[7] == 3) || ((mHouse[7] == 6)) || ((mHouse[7] == 11))))
                        {
                            PinM3611 = 7;
                            Rule9gt = 0;
                        }

                        if (((mHouse[8] == 3) || ((mHouse[8] == 6)) || ((mHouse[8] == 11))))
                        {
                            PinM3611 = 8;
                            Rule9gt = 0;
                        }

                        if ((mHouse[7] == fHouse[3]))
                        {
                            SinM147812 = mHouse[7];
                            Rule9gt = 0;
                        }

                        if ((mHouse[8] == fHouse[3]))
                        {
                            RinM147812 = mHouse[8];
                            Rule9gt = 0;
                        }

                    }
                    else
                    {
                        Rule9gt = 0;

                    }

                    // Both Manglik
                    if ((MLDOSH == 1) && (FLDOSH == 1))
                    {
                        // Result rules for style 0: both doshas give 0; a one-sided dosha gives 1
                        // only if its chart found no cancellation; no dosha at all leaves the
                        // initial 0.
                        matchResult = 0;
                    }

                    // Only male is Manglik
                    if ((MLDOSH == 1) && (FLDOSH == 0))
                    {
                        if (FirstDeg == 1)
                        {
                            matchResult = 1;
                        }
                        else
                        {
                            matchResult = 0;
                        }
                    }

                    // Only female is Manglik
                    if ((MLDOSH == 0) && (FLDOSH == 1))
                    {
                        if (Rule9gt == 1)
                        {
                            matchResult = 1;
                        }
                        else
                        {
                            matchResult = 0;
                        }
                    }
                }

                if (GlobalFunction.ActiveSet.OptMatchingStyle != 0)
                {
                    // Male dosha standing
                    if (MLDOSH == 1)
                    {
                        // MLDOSH is 1 only for houses 1, 4, 7, 8 and 12, and each of those cases
                        // tests Mars's sign and then jumps to default. The common checks therefore
                        // always run, and any one that fires sets malePariharFlag to 1.
                        switch (MMPL)
                        {
                            case 1:
                                if ((maleRasi[3] == 1) || (maleRasi[3] == 10))
                                {
                                    malePariharFlag = 1;
                                }

                                goto default;
                            case 4:
                                if ((maleRasi[3] == 1) || (maleRasi[3] == 8) || (maleRasi[3] == 4))
                                {
                                    malePariharFlag = 1;
                                }

                                goto default;
                            case 7:
                                if ((maleRasi[3] == 1) || (maleRasi[3] == 2) || (maleRasi[3] == 4) || (maleRasi[3] == 10))
                                {
                                    malePariharFlag = 1;
                                }

                                goto default;
                            case 8:
                                if ((maleRasi[3] == 11) || (maleRasi[3] == 12))
                                {
                                    malePariharFlag = 1;
                                }

                                goto default;
                            case 12:
                                if (((maleRasi[3] >= 1) && (maleRasi[3] <= 4)) || (maleRasi[3] == 6) || (maleRasi[3] == 7) || (maleRasi[3] == 8) || (maleRasi[3] == 9))
                                {
                                    malePariharFlag = 1;
                                }

                                goto default;
                            default:
                                // Jupiter in the same house as the Moon, or in Mars's house MMPL,
                                // also sets the flag. For example, Jupiter and Mars both in house
                                // 7 qualify.
                                if (maleJupiterHouse == maleMoonHouse)
                                {
                                    malePariharFlag = 1;
                                }

                                if (maleJupiterHouse == MMPL)
                                {
                                    malePariharFlag = 1;
                                }

                                // Unlike style 0, these outputs are written as 0 when their check
                                // fails, so they always describe this call.
                                if ((maleMarsStatus == 1) || (maleMarsStatus == 3) || (maleMarsStatus == 7))
                                {
                                    malePariharFlag = 1;
                                    MMExaOwnDeb = maleMarsStatus;
                                }
                                else
                                {
                                    MMExaOwnDeb = 0;
                                }

                                if ((maleCombust > 0))
                                {
                                    malePariharFlag = 1;
                                    MMCombust = maleCombust;
                                }
                                else
                                {
                                    MMCombust = 0;
                                }

                                if ((maleRetro == 2))
                                {
                                    malePariharFlag = 1;
                                    MMRetrog = 2;
                                }
                                else
                                {
                                    MMRetrog = 0;
                                }

                                if ((maleJupiterHouse == 1) || (maleJupiterHouse == 7))
                                {
                                    if ((maleJupiterStatus == 1) || (maleJupiterStatus == 3))
                                    {
                                        malePariharFlag = 1;
                                    }
                                }

                                if ((maleVenusHouse == 1) || (maleVenusHouse == 7))
                                {
                                    if ((maleVenusStatus == 1) || (maleVenusStatus == 3))
                                    {
                                        malePariharFlag = 1;
                                    }
                                }

                                break;
                        }
                    }

                    // Female dosha standing
                    if (FLDOSH == 1)
                    {
                        // The female cases differ from the male ones: case 1 accepts only Mars
                        // sign 1, case 12 omits sign 8, and the default has no Jupiter-with-Moon
                        // test but adds a Jupiter house-and-status test.
                        switch (FMPL)
                        {
                            case 1:
                                if ((femaleRasi[3] == 1))
                                {
                                    femalePariharFlag = 1;
                                }

                                goto default;
                            case 4:
                                if ((femaleRasi[3] == 1) || (femaleRasi[3] == 8) || (femaleRasi[3] == 4))
                                {
                                    femalePariharFlag = 1;
                                }

                                goto default;
                            case 7:
                                if ((femaleRasi[3] == 1) || (femaleRasi[3] == 2) || (femaleRasi[3] == 4) || (femaleRasi[3] == 10))
                                {
                                    femalePariharFlag = 1;
                                }

                                goto default;
                            case 8:
                                if (FMPL == 8)
                                {
                                    if ((femaleRasi[3] == 11) || (femaleRasi[3] == 12))
                                    {
                                        femalePariharFlag = 1;
                                    }
                                }

                                goto default;
                            case 12:
                                if (FMPL == 12)
                                {
                                    if (((femaleRasi[3] >= 1) && (femaleRasi[3] <= 4)) || (femaleRasi[3] == 6) || (femaleRasi[3] == 7) || (femaleRasi[3] == 9))
                                    {
                                        femalePariharFlag = 1;
                                    }
                                }

                                goto default;
                            default:
                                if (femaleJupiterHouse == FMPL)
                                {
                                    femalePariharFlag = 1;
                                }

                                if ((femaleMarsStatus == 1) || (femaleMarsStatus == 3) || (femaleMarsStatus == 7))
                                {
                                    femalePariharFlag = 1;
                                    fMExaOwnDeb = femaleMarsStatus;
                                }
                                else
                                {
                                    fMExaOwnDeb = 0;
                                }

                                if ((femaleCombust > 0))
                                {
                                    femalePariharFlag = 1;
                                    fMCombust = femaleCombust;
                                }
                                else
                                {
                                    fMCombust = 0;
                                }

                                if ((femaleRetro == 2))
                                {
                                    femalePariharFlag = 1;
                                    fMRetrog = 2;
                                }
                                else
                                {
                                    fMRetrog = 0;
                                }

                                if ((femaleJupiterHouse == 1) || (femaleJupiterHouse == 7))
                                {
                                    if ((femaleJupiterStatus == 1) || (femaleJupiterStatus == 3))
                                    {
                                        femalePariharFlag = 1;
                                    }
                                }

                                if ((femaleVenusHouse == 1) || (femaleVenusHouse == 7))
                                {
                                    if ((femaleVenusStatus == 1) || (femaleVenusStatus == 3))
                                    {
                                        femalePariharFlag = 1;
                                    }
                                }

                                // Jupiter in house 1, 4, 5, 7, 9 or 10 with status 1 or 3 also
                                // sets the female flag.
                                switch (femaleJupiterHouse)
                                {
                                    case 1:
                                    case 4:
                                    case 5:
                                    case 7:
                                    case 9:
                                    case 10:
                                        if ((femaleJupiterStatus == 1) || (femaleJupiterStatus == 3))
                                        {
                                            femalePariharFlag = 1;
                                        }

                                        break;
                                }

                                break;
                        }
                    }

                    // Moon-based dosha cancels Mars dosha in houses 12, 4 and 1
                    if ((MLDOSH == 1) && (femaleMoonDosh == 1))
                    {
                        // Clears both lagna flags together, so MLDOSH and FLDOSH no longer
                        // describe the raw placements for the rest of the method. The refs carry
                        // these cleared values back to the caller.
                        if ((MMPL == 12) || (MMPL == 4) || (MMPL == 1))
                        {
                            MLDOSH = 0;
                            FLDOSH = 0;
                        }
                    }

                    if ((FLDOSH == 1) && (maleMoonDosh == 1))
                    {
                        if ((FMPL == 12) || (FMPL == 4) || (FMPL == 1))
                        {
                            FLDOSH = 0;
                            MLDOSH = 0;
                        }
                    }

                    // A dosha is confirmed only when Mars's house from both the ascendant and the
                    // chalit ascendant is a dosha house, and no placement check set the parihar
                    // flag.
                    if ((MLDOSH == 1) && (MCDOSH == 1) && (malePariharFlag == 0))
                    {
                        maleDoshConfirmed = 1;
                    }

                    if ((FLDOSH == 1) && (FCDOSH == 1) && (femalePariharFlag == 0))
                    {
                        femaleDoshConfirmed = 1;
                    }

                    // For example, male MLDOSH 1 with MCDOSH 0 and a confirmed female dosha: the
                    // female confirmation is dropped, neither one-sided branch below runs, and
                    // matchResult stays 0.
                    if ((MLDOSH == 1) && (maleDoshConfirmed == 0))
                    {
                        femaleDoshConfirmed = 0;
                    }
                    else if ((FLDOSH == 1) && (femaleDoshConfirmed == 0))
                    {
                        maleDoshConfirmed = 0;
                    }

                    if ((maleDoshConfirmed == 1) && (femaleDoshConfirmed == 1))
                    {
                        matchResult = 0;
                    }
                    else
                    {
                        // Houses from the ascendant for the slots the names give as Saturn (7),
                        // Sun (1), Rahu (8) and Ketu (9), used by the one-sided checks.
                        short maleSaturnHouse = (short)(Astronomy.Modulo((maleRasi[7] - maleRasi[0]), 12) + 1);
                        short maleSunHouse = (short)(Astronomy.Modulo((maleRasi[1] - maleRasi[0]), 12) + 1);
                        short maleRahuHouse = (short)(Astronomy.Modulo((maleRasi[8] - maleRasi[0]), 12) + 1);
                        short maleKetuHouse = (short)(Astronomy.Modulo((maleRasi[9] - maleRasi[0]), 12) + 1);
                        short femaleSaturnHouse = (short)(Astronomy.Modulo((femaleRasi[7] - femaleRasi[0]), 12) + 1);
                        short femaleSunHouse = (short)(Astronomy.Modulo((femaleRasi[1] - femaleRasi[0]), 12) + 1);
                        short femaleRahuHouse = (short)(Astronomy.Modulo((femaleRasi[8] - femaleRasi[0]), 12) + 1);
                        short femaleKetuHouse = (short)(Astronomy.Modulo((femaleRasi[9] - femaleRasi[0]), 12) + 1);

                        // When only the male dosha is confirmed and the female has no lagna dosha,
                        // the result is 1 only if the female Saturn and Rahu both avoid houses 12,
                        // 1, 4, 7 and 8, and neither her Sun nor her Ketu sits in house number
                        // MMPL. For example, Saturn in 3, Rahu in 5, Sun in 2 and Ketu in 11 with
                        // MMPL 7 give 1.
                        if ((maleDoshConfirmed == 1) && (FLDOSH == 0))
                        {
                            FsatPosition = 0;
                            if ((femaleSaturnHouse == 12) || (femaleSaturnHouse == 1) || (femaleSaturnHouse == 4) || (femaleSaturnHouse == 7) || (femaleSaturnHouse == 8))
                            {
                                matchResult = 0;
                                FsatPosition = femaleSaturnHouse;
                            }
                            else
                            {
                                matchResult = 1;
                                FRahPosition = 0;
                                if ((femaleRahuHouse == 12) || (femaleRahuHouse == 1) || (femaleRahuHouse == 4) || (femaleRahuHouse == 7) || (femaleRahuHouse == 8))
                                {
                                    matchResult = 0;
                                    FRahPosition = femaleRahuHouse;
                                }
                                else
                                {
                                    matchResult = 1;
                                }
                            }

                            if (matchResult == 1)
                            {
                                FSunKet = 0;
                                if (femaleSunHouse == MMPL)
                                {
                                    FSunKet = 1;
                                    matchResult = 0;
                                }
                                else if (femaleKetuHouse == MMPL)
                                {
                                    FSunKet = 9;
                                    matchResult = 0;
                                }
                            }

                        }
                        else if ((femaleDoshConfirmed == 1) && (MLDOSH == 0))
                            {
                                // Branch for a confirmed female dosha with no male lagna dosha. It
                                // records the male Saturn and Rahu houses when they fall in dosha
                                // houses, and tests the male Sun and Ketu houses against FMPL.
                                MsatPosition = 0;
                                if ((maleSaturnHouse == 12) || (maleSaturnHouse == 1) || (maleSaturnHouse == 4) || (maleSaturnHouse == 7) || (maleSaturnHouse == 8))
                                {
                                    matchResult = 0;
                                    MsatPosition = maleSaturnHouse;
                                }
                                else
                                {
                                    matchResult = 1;
                                }

                                MRahPosition = 0;
                                if ((maleRahuHouse == 12) || (maleRahuHouse == 1) || (maleRahuHouse == 4) || (maleRahuHouse == 7) || (maleRahuHouse == 8))
                                {
                                    matchResult = 0;
                                    MRahPosition = maleRahuHouse;
                                }
                                else
                                {
                                    matchResult = 1;
                                }

                                if (matchResult == 1)
                                {
                                    MSunKet = 0;
                                    if (maleSunHouse == FMPL)
                                    {
                                        MSunKet = 1;
                                        matchResult = 0;
                                    }
                                    else if (maleKetuHouse == FMPL)
                                    {
                                        MSunKet = 9;
                                        matchResult = 0;
                                    }
                                }
                            }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Assigned after the try block, so these are set even if the calculation stopped
            // early. The rasi outputs hand back this object's own arrays rather than copies.
            pMKSOBT = totalGunaMarks;
            pMPARIHAR = malePariharFlag;
            paramMRasi = maleRasi;
            pFPARIHAR = femalePariharFlag;
            paramFRasi = femaleRasi;

            // 1 when the rules above accept the pair, otherwise 0, including when an exception
            // ended the calculation before any rule set it.
            return matchResult;
        }

        /// <summary>
        /// Returns true only if every planet's house, counted from rasi[0], is one of the given
        /// houses; the first planet found in none of them makes it return false at once. For
        /// example, with planets {2, 4} and houses {1, 7}: planet 2 in house 7 breaks with flag
        /// true, then planet 4 in house 3 matches neither house, so the result is false. An empty
        /// planet set gives false.
        /// </summary>
        private bool IsPlanetSetInHouses(byte[] planets, byte[] houses, byte[] rasi)
        {
            bool flag = false;
            try
            {
                bool result = false;
                foreach (byte b in planets)
                {
                    foreach (byte b2 in houses)
                    {
                        int num = this.GetHouseOfPlanet(b, rasi);
                        int num2 = (int)b2;
                        if (num == num2)
                        {
                            flag = true;
                            result = false;
                            break;
                        }
                        result = true;
                        flag = false;
                    }
                    if (result)
                    {
                        return flag;
                    }
                }
            }
            catch (Exception)
            {
            }
            return flag;
        }

        /// <summary>
        /// House of a planet counted from rasi[0], with rasi[0]'s own sign as house 1. For example,
        /// rasi[0] 3 and planet sign 9 give (9 - 3) mod 12 + 1 = 7. The planet number indexes rasi
        /// directly.
        /// </summary>
        private byte GetHouseOfPlanet(byte planet, byte[] rasi)
        {
            byte[] array = rasi;
            return (byte)(Astronomy.Modulo((int)(array[(int)planet] - rasi[0]), 12.0) + 1.0);
        }

        /// <summary>
        /// Gives the same answer as IsPlanetSetInHouses with the flags named the other way round:
        /// result holds the answer, and result2 marks a planet that matched no house. The loop
        /// bounds are taken from the array lengths.
        /// </summary>
        private bool IsPlanetSetInHousesFemale(ref byte[] planets, byte[] houses, byte[] rasi)
        {
            byte b = 0;
            byte b2 = 0;
            bool result = false;
            bool result2 = false;
            try
            {
                byte b3 = (byte)planets.Length;
                byte b4 = (byte)houses.Length;
                for (b = 0; b <= b3 - 1; b = (byte)((int)(b + 1)))
                {
                    for (b2 = 0; b2 <= b4 - 1; b2 = (byte)((int)(b2 + 1)))
                    {
                        byte b7 = this.GetHouseOfPlanetFemale(planets[(int)b], rasi);
                        byte b8 = houses[(int)b2];
                        if (b7 == b8)
                        {
                            result = true;
                            result2 = false;
                            break;
                        }
                        result = false;
                        result2 = true;
                    }
                    if (result2)
                    {
                        return result;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Uses the same arithmetic as GetHouseOfPlanet.
        /// </summary>
        private byte GetHouseOfPlanetFemale(byte planet, byte[] rasi)
        {
            byte[] array = rasi;
            return (byte)(Astronomy.Modulo((int)(array[(int)planet] - rasi[0]), 12.0) + 1.0);
        }

        /// <summary>
        /// Runs the full Manglik check and returns its 0 or 1 as ConclusionFlag, then re-adds the
        /// eight Melapak points into mMKSOBT and copies the nine Value codes. The many locals exist
        /// only to fill the ref and out parameters and are discarded afterwards.
        /// </summary>
        public void CallMatchingConclusionCalc(out short ConclusionFlag, out short[] Value, out float mMKSOBT)
        {
            // Every ref argument starts at 0 because CallManglikMatchingPrediction leaves several
            // of them untouched on some paths.
            short mmpl = 0;
            short mShlokaNo = 0;
            short fmpl = 0;
            short fShlokaNo = 0;
            short mmpm = 0;
            short mcDosh = 0;
            short mlDosh = 0;
            short mmpc = 0;
            short fmpm = 0;
            short fcDosh = 0;
            short flDosh = 0;
            short fmpc = 0;
            short fSunKet = 0;
            short fSatPosition = 0;
            short fRahPosition = 0;
            short mSunKet = 0;
            short mSatPosition = 0;
            short mRahPosition = 0;
            short mPariharRasi = 0;
            short mmYuti = 0;
            short mmExaOwnDeb = 0;
            short mmRetrog = 0;
            short mmCombust = 0;
            short mShubhPaapGraha = 0;
            short mjDrishti = 0;
            short marksAdhik = 0;
            short pinF3611 = 0;
            short sinF147812 = 0;
            short rinF147812 = 0;
            short mJupVenYuti = 0;
            short fPariharRasi = 0;
            short fmYuti = 0;
            short fmExaOwnDeb = 0;
            short fmRetrog = 0;
            short fmCombust = 0;
            short fShubhPaapGraha = 0;
            short fjDrishti = 0;
            short pinM3611 = 0;
            short sinM147812 = 0;
            short rinM147812 = 0;
            short fJupVenYuti = 0;
            // Thirteen slots are needed because the house loops write indices 0 to 12.
            short[] mHouse = new short[13];
            short[] fHouse = new short[13];
            short mmInChalit = 0;
            short fmInChalit = 0;
            // This object's own fields are passed as out arguments, so totalGunaMarks, the parihar
            // flags and the rasi arrays are reassigned with values the method reads from those
            // same fields.
            ConclusionFlag = this.CallManglikMatchingPrediction(out this.totalGunaMarks, out this.malePariharFlag, out this.maleRasi, out this.femalePariharFlag, out this.femaleRasi, ref mmpl, ref mShlokaNo, ref fmpl, ref fShlokaNo, ref mmpm, ref mcDosh, ref mlDosh, ref mmpc, ref fmpm, ref fcDosh, ref flDosh, ref fmpc, ref fSunKet, ref fSatPosition, ref fRahPosition, ref mSunKet, ref mSatPosition, ref mRahPosition, ref mPariharRasi, ref mmYuti, ref mmExaOwnDeb, ref mmRetrog, ref mmCombust, ref mShubhPaapGraha, ref mjDrishti, ref marksAdhik, ref pinF3611, ref sinF147812, ref rinF147812, ref mJupVenYuti, ref fPariharRasi, ref fmYuti, ref fmExaOwnDeb, ref fmRetrog, ref fmCombust, ref fShubhPaapGraha, ref fjDrishti, ref pinM3611, ref sinM147812, ref rinM147812, ref fJupVenYuti, ref mHouse, ref fHouse, ref mmInChalit, ref fmInChalit);
            mMKSOBT = 0f;
            this.index = 0;
            // The same eight-point total as pMKSOBT, recomputed from MaleSet after the Manglik
            // check has run; index is the shared counter.
            while ((int)this.index <= 7)
            {
                mMKSOBT += GlobalFunction.MaleSet.Melapak[(int)this.index];
                this.index += 1;
            }
            Value = new short[9];
            this.index = 0;
            while ((int)this.index <= 8)
            {
                Value[(int)this.index] = GlobalFunction.MaleSet.Value[(int)this.index];
                this.index += 1;
            }
        }

        /// <summary>
        /// Switches the prediction language, then fetches the "Matching1" text keyed by the two
        /// sign numbers cast to ushort.
        /// </summary>
        public string GetLovePred(short SrNo, byte currentLangCode, int MRashi, int FRashi)
        {
            GlobalFunction.SetLanguageChanges(currentLangCode);
            return GlobalFunction.m_DBClass.Getprediction("Matching1", (ushort)MRashi, (ushort)FRashi, 0, 0, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Selects one prediction text by SrNo, stores it in GlobalFunction.gPredictionText, and
        /// then raises PredictionFromDBFlag. Codes 0 to 5 depend on chart data; 6 and 7 fetch the
        /// fixed entries 33 and 34 of "Matching". Any other SrNo leaves the text unchanged but
        /// still sets the flag.
        /// </summary>
        public void GetMatchingPred(short SrNo, byte currentLangCode)
        {
            try
            {
                // Codes 6 and 7 need no chart data, so they skip the recalculation; any value
                // below 6, including a negative one, recalculates.
                if (SrNo < 6)
                {
                    PrepareMatchingData();
                }

                short[] p2;
                ushort p3;
                string p4;
                byte b2;
                byte by;

                GlobalFunction.SetLanguageChanges(currentLangCode);

                switch (SrNo)
                {
                    case 0:
                        // Slot 6 of MaleArr and FemaleArr holds the Moon sign stored by
                        // CalculateAshtakoot.
                        b2 = (byte)GlobalFunction.MaleSet.MaleArr[6];
                        by = (byte)GlobalFunction.MaleSet.FemaleArr[6];
                        p4 = "Matching1";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, b2, by, 0, 0, 0, 0, 0, 0, 0);
                        break;
                    case 1:
                        CalcMarsMoonFactors(out p2);
                        p4 = "Matching3";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, (ushort)p2[0], (ushort)p2[1], (ushort)p2[2], 0, 0, 0, 0, 0, 0);
                        break;
                    case 2:
                        CalcNadiFactors(out p2);
                        p4 = "Matching2";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, (ushort)p2[0], (ushort)p2[1], (ushort)p2[2], (ushort)p2[3], (ushort)p2[4], 0, 0, 0, 0);
                        break;
                    case 3:
                        CalcProgenyFactors(out p2);
                        p4 = "Matching4";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, (ushort)p2[0], (ushort)p2[1], (ushort)p2[2], (ushort)p2[3], 0, 0, 0, 0, 0);
                        break;
                    case 4:
                        CalcFemaleLordFactors(out p2);
                        p4 = "Matching5";
                        // Both lord-factor cases use "Matching5"; the fifth key argument is 1 for
                        // the female factors and 0 for the male ones.
                        b2 = 1;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, (ushort)p2[0], (ushort)p2[1], (ushort)p2[2], (ushort)p2[3], b2, 0, 0, 0, 0);
                        break;
                    case 5:
                        CalcMaleLordFactors(out p2);
                        p4 = "Matching5";
                        b2 = 0;
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, (ushort)p2[0], (ushort)p2[1], (ushort)p2[2], (ushort)p2[3], b2, 0, 0, 0, 0);
                        break;
                    case 6:
                        p3 = 33;
                        p4 = "Matching";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, p3, 0, 0, 0, 0, 0, 0, 0, 0);
                        break;
                    case 7:
                        p3 = 34;
                        p4 = "Matching";
                        GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.Getprediction(p4, p3, 0, 0, 0, 0, 0, 0, 0, 0);
                        break;
                }

                // Set even when SrNo matched no case, so it does not show that gPredictionText
                // changed.
                GlobalFunction.PredictionFromDBFlag = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Produces three codes for "Matching3": factors[0] from Mars in house 12 of only one
        /// chart, factors[1] from the distance between the Moon signs, and factors[2] from the two
        /// tara counts. Signs come from raw degrees, so PlanetDegree must be filled for both sets.
        /// factors[3] and factors[4] stay 0.
        /// </summary>
        internal void CalcMarsMoonFactors(out short[] factors)
        {
            factors = new short[5];
            short num7 = 0;
            short num8 = 0;
            short num9 = 0;
            try
            {
                // Sign number from longitude; for example, 200 degrees gives floor(6.67) + 1 = 7.
                ushort maleMars = (ushort)(Math.Floor((GlobalFunction.MaleSet.PlanetDegree[3]) / 30) + 1);
                ushort maleAsc = (ushort)(Math.Floor((GlobalFunction.MaleSet.PlanetDegree[0]) / 30) + 1);
                ushort femaleMars = (ushort)(Math.Floor((GlobalFunction.FemaleSet.PlanetDegree[3]) / 30) + 1);
                ushort femaleAsc = (ushort)(Math.Floor((GlobalFunction.FemaleSet.PlanetDegree[0]) / 30) + 1);
                ushort maleMarsHouse = (ushort)(Astronomy.Modulo((int)(maleMars - maleAsc), 12) + 1);
                ushort femaleMarsHouse = (ushort)(Astronomy.Modulo((int)(femaleMars - femaleAsc), 12) + 1);
                // Tara counts 0 and 0 give 1, male 1 with female 8 gives 2, the reverse gives 3,
                // and anything else gives 4.
                if ((GlobalFunction.MaleSet.MaleArr[2] == 0) && (GlobalFunction.MaleSet.FemaleArr[2] == 0))
                {
                    num9 = 1;
                }
                else
                {
                    if ((GlobalFunction.MaleSet.MaleArr[2] == 1) && (GlobalFunction.MaleSet.FemaleArr[2] == 8))
                    {
                        num9 = 2;
                    }
                    else
                    {
                        if ((GlobalFunction.MaleSet.MaleArr[2] == 8) && (GlobalFunction.MaleSet.FemaleArr[2] == 1))
                        {
                            num9 = 3;
                        }
                        else
                        {
                            num9 = 4;
                        }
                    }
                }
                // Distance from the male Moon sign to the female one, counted 1 to 12. For
                // example, signs 3 and 4 give 2, so code 2. Distances 12, 2, 11 and 3 map to codes
                // 1 to 4, and every other distance to 5.
                ushort num6 = (ushort)(Astronomy.Modulo((int)(GlobalFunction.MaleSet.FemaleArr[6] - GlobalFunction.MaleSet.MaleArr[6]), 12) + 1);
                if (num6 == 12)
                {
                    num8 = 1;
                }
                else
                {
                    if (num6 == 2)
                    {
                        num8 = 2;
                    }
                    else
                    {
                        if (num6 == 11)
                        {
                            num8 = 3;
                        }
                        else
                        {
                            if (num6 == 3)
                            {
                                num8 = 4;
                            }
                            else
                            {
                                num8 = 5;
                            }
                        }
                    }
                }
                // 2 when only the female Mars is in house 12, 3 when only the male Mars is, and 1
                // when both or neither are.
                if (femaleMarsHouse == 12 && maleMarsHouse != 12)
                {
                    num7 = 2;
                }
                else
                {
                    if (maleMarsHouse == 12 && femaleMarsHouse != 12)
                    {
                        num7 = 3;
                    }
                    else
                    {
                        num7 = 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            factors[0] = num7;
            factors[1] = num8;
            factors[2] = num9;
        }

        /// <summary>
        /// Fills five codes for "Matching2": the two nadi groups, whether each person's Mars is in
        /// house 1, 4, 7, 8 or 12 from the ascendant sign, and a same-nadi refinement in
        /// factors[4].
        /// </summary>
        internal void CalcNadiFactors(out short[] factors)
        {
            factors = new short[5];
            try
            {
                // Nakshatra and pada are recomputed from the Moon degree rather than taken from
                // the Nakshatra array. For example, 20 degrees gives nakshatra floor(60 / 40) + 1
                // = 2 and pada 3.
                ushort maleNak = (ushort)(Math.Floor(((GlobalFunction.MaleSet.PlanetDegree[2] * 3) / 40)) + 1);
                ushort malePada = (ushort)(Math.Floor((((GlobalFunction.MaleSet.PlanetDegree[2]) - (maleNak - 1) * 40 / 3d) * 3) / 10) + 1);
                ushort maleAsc = (ushort)(Math.Floor((GlobalFunction.MaleSet.PlanetDegree[0]) / 30) + 1);
                ushort maleMars = (ushort)(Math.Floor((GlobalFunction.MaleSet.PlanetDegree[3]) / 30) + 1);
                ushort femaleNak = (ushort)(Math.Floor(((GlobalFunction.FemaleSet.PlanetDegree[2] * 3) / 40)) + 1);
                ushort femalePada = (ushort)(Math.Floor((((GlobalFunction.FemaleSet.PlanetDegree[2]) - (femaleNak - 1) * 40 / 3d) * 3) / 10) + 1);
                ushort femaleAsc = (ushort)(Math.Floor((GlobalFunction.FemaleSet.PlanetDegree[0]) / 30) + 1);
                ushort femaleMars = (ushort)(Math.Floor((GlobalFunction.FemaleSet.PlanetDegree[3]) / 30) + 1);
                ushort num16 = (ushort)(Astronomy.Modulo((int)(maleMars - maleAsc), 12) + 1);
                // factors[4] defaults to 1. With equal nadi groups it becomes 2 for the same
                // nakshatra in different padas, or 3 for different nakshatras sharing the sign
                // lord in slot 4.
                factors[4] = 1;
                if ((GlobalFunction.MaleSet.MaleArr[7] == GlobalFunction.MaleSet.FemaleArr[7]))
                {
                    if ((maleNak == femaleNak) && (malePada != femalePada))
                    {
                        factors[4] = 2;
                    }
                    else
                    {
                        if ((maleNak != femaleNak) && (GlobalFunction.MaleSet.MaleArr[4] == GlobalFunction.MaleSet.FemaleArr[4]))
                        {
                            factors[4] = 3;
                        }
                    }
                }
                factors[0] = GlobalFunction.MaleSet.MaleArr[7];
                factors[1] = GlobalFunction.MaleSet.FemaleArr[7];
                // num16 holds the male Mars house here and is reused for the female Mars house
                // below.
                switch (num16)
                {
                    case 1:
                    case 4:
                    case 7:
                    case 8:
                    case 12:
                        factors[2] = 1;
                        break;
                    default:
                        factors[2] = 0;
                        break;
                }
                num16 = (ushort)(Astronomy.Modulo((int)(femaleMars - femaleAsc), 12) + 1);
                switch (num16)
                {
                    case 1:
                    case 4:
                    case 7:
                    case 8:
                    case 12:
                        factors[3] = 1;
                        break;
                    default:
                        factors[3] = 0;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reduces both charts to four codes for "Matching4" and returns them combined as
        /// (fifthCount - 1) * 27 + (strength - 1) * 9 + (score - 1) * 3 + (bond - 1). For example,
        /// fifthCount 1, strength 2, score 1 and bond 3 give 0 + 9 + 0 + 2 = 11. Signs for slots 0
        /// to 12 come from PlanetDegree, so both sets need at least 13 degrees.
        /// </summary>
        internal ushort CalcProgenyFactors(out short[] factors)
        {
            short fifthCount = 0;
            ushort num2 = 0;
            short score = 0;
            short strength = 0;
            short bond = 0;
            ushort moonDistance = 0;
            ushort result = 0;
            short[] array = new short[9];
            short[] maleSigns = new short[13];
            short[] femaleSigns = new short[13];
            factors = new short[5];
            try
            {
                for (num2 = 0; num2 <= 12; num2 = (ushort)(num2 + 1))
                {
                    maleSigns[(int)num2] = (short)(Math.Floor(GlobalFunction.MaleSet.PlanetDegree[(int)num2] / 30) + 1);
                }
                for (num2 = 0; num2 <= 12; num2 = (ushort)(num2 + 1))
                {
                    femaleSigns[(int)num2] = (short)(Math.Floor(GlobalFunction.FemaleSet.PlanetDegree[(int)num2] / 30) + 1);
                }
                fifthCount = 0;
                // Moon sign distance counted 1 to 12. A value of 5 or 9 adds one to fifthCount,
                // and the same test adds one to score further down.
                moonDistance = (ushort)(Astronomy.Modulo((int)(femaleSigns[2] - maleSigns[2]), 12) + 1);
                if (moonDistance == 5 || moonDistance == 9)
                {
                    fifthCount += 1;
                }
                // array is reused for both charts. It is refilled before every read because the
                // male and female fills write the same slots.
                this.FillMaleHousePositions(ref array, maleSigns);
                fifthCount = this.AddFifthHouseCount(array, fifthCount);
                this.FillFemaleHousePositions(ref array, femaleSigns);
                fifthCount = this.AddFifthHouseCount(array, fifthCount);
                // Raised to 1 when nothing qualified, so the combined code never goes negative;
                // the highest it can reach is 3.
                if (fifthCount == 0)
                {
                    fifthCount = 1;
                }
                // The male fifth-house score counts double and the female's is added once. The sum
                // is bucketed as 1 above 4, 3 below -4, and 2 otherwise. For example, male 2 and
                // female 1 give 5, so strength is 1.
                this.FillMaleHousePositions(ref array, maleSigns);
                strength = this.ScoreFifthHouse(array, maleSigns, femaleSigns);
                score = (short)(strength * 2);
                this.FillFemaleHousePositions(ref array, femaleSigns);
                strength = this.ScoreFifthHouse(array, maleSigns, femaleSigns);
                score += strength;
                if (score > 4)
                {
                    strength = 1;
                }
                else
                {
                    if (score < -4)
                    {
                        strength = 3;
                    }
                    else
                    {
                        strength = 2;
                    }
                }
                score = 0;
                if (moonDistance == 5 || moonDistance == 9)
                {
                    score += 1;
                }
                // Refilled with the female positions; the slot tests below, and the slot-4 value
                // used after them, all come from the female chart.
                this.FillFemaleHousePositions(ref array, femaleSigns);
                if (array[3] == 5)
                {
                    score += 1;
                }
                if (array[1] == 5)
                {
                    score += 1;
                }
                if (array[3] == 5 && array[5] == 5)
                {
                    score += 1;
                }
                if (array[1] == 5 && array[0] == 5)
                {
                    score += 1;
                }
                if (array[6] == 5)
                {
                    score -= 2;
                }
                // moonDistance is reused here for the distance from the male slot-5 sign to slot 4
                // of the female positions; a distance of 5, 7 or 9 subtracts 2.
                moonDistance = (ushort)(Astronomy.Modulo((int)(maleSigns[5] - array[4]), 12) + 1);
                switch (moonDistance)
                {
                    case 5:
                    case 7:
                    case 9:
                        score -= 2;
                        break;
                }
                // Buckets: below 2 gives 1, 2 or 3 gives 2, and 4 or more gives 3, so the earlier
                // negative adjustments can only push the code down to 1.
                if (score < 2)
                {
                    score = 1;
                }
                else
                {
                    if (score < 4)
                    {
                        score = 2;
                    }
                    else
                    {
                        score = 3;
                    }
                }
                // bond starts at 4, losing 1 for the male chart and 2 for the female chart when
                // slot 2 or slot 3 of that chart's positions is house 5. That leaves 4, 3, 2 or 1,
                // and an untouched 4 becomes 1, so the code stays within 1 to 3.
                bond = 4;
                this.FillMaleHousePositions(ref array, maleSigns);
                if (array[2] == 5 || array[3] == 5)
                {
                    bond -= 1;
                }
                this.FillFemaleHousePositions(ref array, femaleSigns);
                if (array[2] == 5 || array[3] == 5)
                {
                    bond -= 2;
                }
                if (bond == 4)
                {
                    bond = 1;
                }
                factors[0] = fifthCount;
                factors[1] = strength;
                factors[2] = score;
                factors[3] = bond;
                // Mixed-radix packing: fifthCount occupies the 27s, strength the 9s, score the 3s
                // and bond the units.
                result = (ushort)((fifthCount - 1) * 27 + (strength - 1) * 9 + (score - 1) * 3 + bond - 1);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Writes nine house numbers counted from signs[0]: slot 0 from sign slot 7, 1 from 3, 2
        /// from 8, 3 from 9, 5 from 1, 6 from 5, 7 from 2, 8 from 6. Slot 4 instead holds a sign
        /// number computed from the ascendant alone.
        /// </summary>
        private void FillMaleHousePositions(ref short[] houses, short[] signs)
        {
            try
            {
                houses[0] = (short)(Astronomy.Modulo((int)(signs[7] - signs[0]), 12) + 1);
                houses[1] = (short)(Astronomy.Modulo((int)(signs[3] - signs[0]), 12) + 1);
                houses[2] = (short)(Astronomy.Modulo((int)(signs[8] - signs[0]), 12) + 1);
                houses[3] = (short)(Astronomy.Modulo((int)(signs[9] - signs[0]), 12) + 1);
                // For example, ascendant sign 3 gives (3 + 4) mod 12 + 1 = 8.
                houses[4] = (short)(Astronomy.Modulo((int)(signs[0] + 4), 12) + 1);
                houses[5] = (short)(Astronomy.Modulo((int)(signs[1] - signs[0]), 12) + 1);
                houses[6] = (short)(Astronomy.Modulo((int)(signs[5] - signs[0]), 12) + 1);
                houses[7] = (short)(Astronomy.Modulo((int)(signs[2] - signs[0]), 12) + 1);
                houses[8] = (short)(Astronomy.Modulo((int)(signs[6] - signs[0]), 12) + 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one to count only when at least two of slots 0 to 3 are house 5; a single match
        /// adds nothing.
        /// </summary>
        private short AddFifthHouseCount(short[] houses, short count)
        {
            ushort num = 0;
            try
            {
                if (houses[0] == 5)
                {
                    num = (ushort)(num + 1);
                }
                if (houses[1] == 5)
                {
                    num = (ushort)(num + 1);
                }
                if (houses[2] == 5)
                {
                    num = (ushort)(num + 1);
                }
                if (houses[3] == 5)
                {
                    num = (ushort)(num + 1);
                }
                if (num >= 2)
                {
                    count = (short)(count + 1);
                }
            }
            catch (Exception)
            {
            }
            return count;
        }

        /// <summary>
        /// Same slot mapping as FillMaleHousePositions, including the sign number in slot 4.
        /// </summary>
        private void FillFemaleHousePositions(ref short[] houses, short[] signs)
        {
            try
            {
                houses[0] = (short)(Astronomy.Modulo((int)(signs[7] - signs[0]), 12) + 1);
                houses[1] = (short)(Astronomy.Modulo((int)(signs[3] - signs[0]), 12) + 1);
                houses[2] = (short)(Astronomy.Modulo((int)(signs[8] - signs[0]), 12) + 1);
                houses[3] = (short)(Astronomy.Modulo((int)(signs[9] - signs[0]), 12) + 1);
                houses[4] = (short)(Astronomy.Modulo((int)(signs[0] + 4), 12) + 1);
                houses[5] = (short)(Astronomy.Modulo((int)(signs[1] - signs[0]), 12) + 1);
                houses[6] = (short)(Astronomy.Modulo((int)(signs[5] - signs[0]), 12) + 1);
                houses[7] = (short)(Astronomy.Modulo((int)(signs[2] - signs[0]), 12) + 1);
                houses[8] = (short)(Astronomy.Modulo((int)(signs[6] - signs[0]), 12) + 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Net score from a positions array. Each of these adds 1: slot 5 in house 5, slot 1 in
        /// house 5, slot 6 in house 2, the male sign of the slot-4 sign's lord counted 5 from the
        /// female ascendant, and an even slot-4 value. Each of these subtracts 1: slot 7 in house
        /// 5, slot 8 in house 5, slot 0 in house 3, slot 6 in house 5 with an odd female slot-5
        /// sign, and an odd slot-4 value.
        /// </summary>
        private short ScoreFifthHouse(short[] houses, short[] maleSigns, short[] femaleSigns)
        {
            short num = 0;
            try
            {
                if (houses[5] == 5)
                {
                    num = (short)(num + 1);
                }
                if (houses[1] == 5)
                {
                    num = (short)(num + 1);
                }
                if (houses[6] == 2)
                {
                    num = (short)(num + 1);
                }
                // The lord lookup always reads maleSigns, even when the positions array was filled
                // from the female chart.
                if (Astronomy.Modulo((int)(maleSigns[(int)Astronomy.RLord((byte)houses[4])] - femaleSigns[0]), 12) + 1 == 5)
                {
                    num = (short)(num + 1);
                }
                if (Astronomy.Modulo((double)houses[4], 2) == 0)
                {
                    num = (short)(num + 1);
                }
                if (houses[7] == 5)
                {
                    num = (short)(num - 1);
                }
                if (houses[8] == 5)
                {
                    num = (short)(num - 1);
                }
                if (houses[0] == 3)
                {
                    num = (short)(num - 1);
                }
                if (houses[6] == 5 && Astronomy.Modulo(femaleSigns[5], 2) == 1)
                {
                    num = (short)(num - 1);
                }
                if (Astronomy.Modulo((double)houses[4], 2) == 1)
                {
                    num = (short)(num - 1);
                }
            }
            catch (Exception)
            {
            }
            return num;
        }

        /// <summary>
        /// Rates the female chart's lords of three signs counted from the ascendant (named tenth,
        /// fourth and ninth) by their distance from the ascendant lord's sign, then combines the
        /// ratings into one code. Adding 36 keeps female codes at or above 36, while the male
        /// version stays at or below 35.
        /// </summary>
        internal short CalcFemaleLordFactors(out short[] factors)
        {
            short num = 0;
            short signNo = 0;
            short lordSign = 0;
            short ascLordSign = 0;
            short tenthRating = 0;
            short fourthRating = 0;
            short ninthRating = 0;
            short overall = 0;
            short result = 0;
            short[] array = new short[13];
            factors = new short[5];
            try
            {
                for (num = 0; num <= 12; num = (short)(num + 1))
                {
                    array[(int)num] = (short)(Math.Floor(GlobalFunction.FemaleSet.PlanetDegree[(int)num] / 30) + 1);
                }
                // Sign offsets 9, 3 and 8 from the ascendant. For example, ascendant sign 5 gives
                // (5 + 9) mod 12 + 1 = 3 for the first one.
                signNo = (short)(Astronomy.Modulo((int)(array[0] + 9), 12) + 1);
                lordSign = array[(int)Astronomy.RLord((byte)signNo)];
                ascLordSign = array[(int)Astronomy.RLord((byte)array[0])];
                tenthRating = RateTenthLord(lordSign, ascLordSign);

                signNo = (short)(Astronomy.Modulo((int)(array[0] + 3), 12) + 1);
                lordSign = array[(int)Astronomy.RLord((byte)signNo)];
                ascLordSign = array[(int)Astronomy.RLord((byte)array[0])];
                fourthRating = RateFourthLord(lordSign, ascLordSign);

                signNo = (short)(Astronomy.Modulo((int)(array[0] + 8), 12) + 1);
                lordSign = array[(int)Astronomy.RLord((byte)signNo)];
                ascLordSign = array[(int)Astronomy.RLord((byte)array[0])];
                ninthRating = RateNinthLord(lordSign, ascLordSign);

                // The ratings sum to between 3 and 7: a sum of 7 gives overall 3, and any other
                // sum above 2 gives 2.
                overall = (short)(tenthRating + fourthRating + ninthRating);
                if (overall == 7)
                {
                    overall = 3;
                }
                else if (overall > 2)
                {
                    overall = 2;
                }
                else
                {
                    overall = 1;
                }

                // For example, ratings 3, 2 and 2 give overall 3 and a code of 36 + 24 + 6 + 3 + 2
                // = 71.
                result = (short)(36 + (tenthRating - 1) * 12 + (fourthRating - 1) * 6 + (ninthRating - 1) * 3 + overall - 1);
                factors[0] = tenthRating;
                factors[1] = fourthRating;
                factors[2] = ninthRating;
                factors[3] = overall;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Distance 1 to 12 from the ascendant lord's sign: 5, 6, 8 and 12 give 3; 1, 3, 9 and 10
        /// give 2; 2, 4, 7 and 11 give 1. Every distance falls in exactly one group.
        /// </summary>
        private short RateTenthLord(short lordSign, short ascLordSign)
        {
            short result = 0;
            try
            {
                short num = (short)(Astronomy.Modulo((int)(lordSign - ascLordSign), 12) + 1);
                if (num == 5 || num == 6 || num == 8 || num == 12)
                {
                    result = 3;
                }
                if (num == 3 || num == 1 || num == 9 || num == 10)
                {
                    result = 2;
                }
                switch (num)
                {
                    case 2:
                    case 4:
                    case 7:
                    case 11:
                        result = 1;
                        break;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Distances 3, 5, 6, 8 and 12 give 2; every other distance gives 1.
        /// </summary>
        private short RateFourthLord(short lordSign, short ascLordSign)
        {
            short result = 0;
            try
            {
                short num = (short)(Astronomy.Modulo((int)(lordSign - ascLordSign), 12) + 1);
                result = 1;
                switch (num)
                {
                    case 5:
                    case 6:
                    case 8:
                    case 12:
                    case 3:
                        result = 2;
                        break;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Same grouping as RateFourthLord, written with a default branch.
        /// </summary>
        private short RateNinthLord(short lordSign, short ascLordSign)
        {
            short result = 0;
            try
            {
                short num = (short)(Astronomy.Modulo((int)(lordSign - ascLordSign), 12) + 1);
                switch (num)
                {
                    case 5:
                    case 6:
                    case 8:
                    case 12:
                    case 3:
                        result = 2;
                        break;
                    default:
                        result = 1;
                        break;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Same steps as CalcFemaleLordFactors but on MaleSet degrees and without the 36 offset.
        /// </summary>
        internal short CalcMaleLordFactors(out short[] factors)
        {
            short num = 0;
            short signNo = 0;
            short lordSign = 0;
            short ascLordSign = 0;
            short tenthRating = 0;
            short fourthRating = 0;
            short ninthRating = 0;
            short overall = 0;
            short result = 0;
            short[] array = new short[13];
            factors = new short[5];
            try
            {
                for (num = 0; num <= 12; num = (short)(num + 1))
                {
                    array[(int)num] = (short)(Math.Floor(GlobalFunction.MaleSet.PlanetDegree[(int)num] / 30) + 1);
                }
                signNo = (short)(Astronomy.Modulo((int)(array[0] + 9), 12) + 1);
                lordSign = array[(int)Astronomy.RLord((byte)signNo)];
                ascLordSign = array[(int)Astronomy.RLord((byte)array[0])];
                tenthRating = RateTenthLord(lordSign, ascLordSign);

                signNo = (short)(Astronomy.Modulo((int)(array[0] + 3), 12) + 1);
                lordSign = array[(int)Astronomy.RLord((byte)signNo)];
                ascLordSign = array[(int)Astronomy.RLord((byte)array[0])];
                fourthRating = RateFourthLord(lordSign, ascLordSign);

                signNo = (short)(Astronomy.Modulo((int)(array[0] + 8), 12) + 1);
                lordSign = array[(int)Astronomy.RLord((byte)signNo)];
                ascLordSign = array[(int)Astronomy.RLord((byte)array[0])];
                ninthRating = RateNinthLord(lordSign, ascLordSign);

                overall = (short)(tenthRating + fourthRating + ninthRating);
                if (overall == 7)
                {
                    overall = 3;
                }
                else if (overall > 2)
                {
                    overall = 2;
                }
                else
                {
                    overall = 1;
                }

                // For example, ratings 1, 1 and 1 give overall 2 and a code of 1, while 3, 2 and 2
                // give 35.
                result = (short)((tenthRating - 1) * 12 + (fourthRating - 1) * 6 + (ninthRating - 1) * 3 + overall - 1);
                factors[0] = tenthRating;
                factors[1] = fourthRating;
                factors[2] = ninthRating;
                factors[3] = overall;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Fetches the "Matching" entry keyed by ShlokaNo and returns an empty string if the lookup
        /// throws.
        /// </summary>
        public string GetManglikCompatibilityPrediction(short ShlokaNo)
        {
            string @string = "";
            try
            {
                @string = GlobalFunction.m_DBClass.Getprediction("Matching", (ushort)ShlokaNo, 0, 0, 0, 0, 0, 0, 0, 0);
            }
            catch (Exception)
            {
            }
            return @string;
        }
    }
}
