/*
 * Derives numerology figures from a date of birth and a name, then turns them into database
 * prediction text or a per-age life graph. FillNumerology reduces digits of the day, of the whole
 * date and of the name's character values to numbers from 1 to 9. It rates the name number against
 * the other two and ranks 1 to 9 by weights taken from a fixed friend and enemy table. The Call
 * methods set the language, then pass either these figures or caller-supplied ones as lookup keys,
 * storing the text in GlobalFunction.gPredictionText and setting PredictionFromDBFlag.
 * GraphNumerologyLife scores ages 1 to 100 from the active date of birth through a 9-by-9 relation
 * table, capped by Twice.
 */
using System;

namespace DallaRa
{
    public class Numerology
    {
        /// <summary>
        /// Every out value is assigned up front because the catch block swallows any exception and
        /// returns. A failure partway through leaves earlier results in place and later ones at
        /// zero or empty. For example, a null mName throws at the Length call, so every output
        /// keeps its default.
        /// </summary>
        public void FillNumerology(DtType mDOB, string mName, out short radicalno, out short luckyno, out short naamank, out ushort[] ShubhYears, out short[] ShubhAge, out short NaamankTotal, out string NaamankNumber, out short nBest, out short nWorst, out string nGood, out string nBad, out short NaamankRadical, out short NaamankLucky)
        {
            radicalno = 0;
            luckyno = 0;
            naamank = 0;
            NaamankTotal = 0;
            nBest = 0;
            nWorst = 0;
            NaamankRadical = 0;
            NaamankLucky = 0;
            NaamankNumber = "";
            nGood = "";
            nBad = "";
            ShubhYears = new ushort[8];
            ShubhAge = new short[8];
            var weights = new float[10];
            // Holds 72 entries, eight per number 1 to 9. The loop at 53 splits each group into two
            // friends, two enemies and four neutrals.
            short[] table = { 0x4, 0x8, 0x5, 0x6, 0x2, 0x3, 0x7, 0x9, 0x7, 0x9, 0x5, 0x8, 0x1, 0x3, 0x4, 0x6, 0x6, 0x9, 0x4, 0x8, 0x1, 0x2, 0x5, 0x7, 0x1, 0x8, 0x3, 0x5, 0x2, 0x6, 0x7, 0x9, 0x3, 0x9, 0x2, 0x4, 0x1, 0x6, 0x7, 0x8, 0x3, 0x9, 0x1, 0x8, 0x2, 0x4, 0x5, 0x7, 0x2, 0x6, 0x1, 0x9, 0x3, 0x4, 0x5, 0x8, 0x1, 0x4, 0x3, 0x6, 0x2, 0x5, 0x7, 0x9, 0x3, 0x6, 0x1, 0x7, 0x2, 0x4, 0x5, 0x8 };
            // Parallel to letterValues: a character's position in this array picks its value
            // there. Only uppercase letters and the digits 1 to 9 are listed, so lowercase input
            // depends on the ToUpper call at 51.
            string[] letters = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            short[] letterValues = { 0x1, 0x2, 0x3, 0x4, 0x5, 0x8, 0x3, 0x5, 0x1, 0x1, 0x2, 0x3, 0x4, 0x5, 0x7, 0x8, 0x1, 0x2, 0x3, 0x4, 0x6, 0x6, 0x6, 0x5, 0x1, 0x7, 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8, 0x9 };
            // Rows 1 to 9 are used and row 0 stays zero, so a number can index its own row
            // directly.
            var friends = new short[10][];
            for (var row = 0; row < friends.Length; row++)
                friends[row] = new short[2];

            var enemies = new short[10][];
            for (var row = 0; row < enemies.Length; row++)
                enemies[row] = new short[2];

            var neutrals = new short[10][];
            for (var row = 0; row < neutrals.Length; row++)
                neutrals[row] = new short[4];

            short i;
            string neutralNumbers;
            var order = new short[10];
            // Counts characters since the last match. It is reset to 0 when a character is found
            // in letters, so a nonzero value after the search means the character had no value.
            short unmatched = 0;
            try
            {
                ushort part = (ushort)mName.Length;
                short tempOrder;
                radicalno = 0;
                luckyno = 0;
                naamank = 0;
                string originalName = mName;
                string upperName = mName.ToUpper();
                i = 1;
                // Fills the relation rows before anything reads them. The relation checks at 129
                // onward and the weights at 145 all depend on these rows.
                while (i <= 9)
                {
                    friends[i][0] = table[8 * (i - 1)];
                    friends[i][1] = table[1 + 8 * (i - 1)];
                    enemies[i][0] = table[2 + 8 * (i - 1)];
                    enemies[i][1] = table[3 + 8 * (i - 1)];
                    neutrals[i][0] = table[4 + 8 * (i - 1)];
                    neutrals[i][1] = table[5 + 8 * (i - 1)];
                    neutrals[i][2] = table[6 + 8 * (i - 1)];
                    neutrals[i][3] = table[7 + 8 * (i - 1)];
                    i++;
                }

                // Sums the two digits of the day and reduces the total to 1 to 9. For day 28: part
                // = 2, 2 + 8 = 10, and 10 % 9 = 1.
                part = (ushort)Math.Floor((double)mDOB.Day / 10.0);
                radicalno = (short)(part + (mDOB.Day - part * 10));
                radicalno = (short)(radicalno % 9);
                if (radicalno == 0)
                    radicalno = 9;

                // Sums the digits of day, month and a four-digit year, then reduces the total to 1
                // to 9. For 28/7/1985: 10 + 7 + 1 + 9 + 8 + 5 = 40, and 40 % 9 = 4.
                part = (ushort)Math.Floor((double)mDOB.Day / 10.0);
                luckyno = (short)(part + (mDOB.Day - part * 10));
                part = (ushort)Math.Floor((double)mDOB.Month / 10.0);
                luckyno = (short)(luckyno + (part + (mDOB.Month - part * 10)));
                part = (ushort)Math.Floor((double)mDOB.Year / 1000.0);
                luckyno = (short)(luckyno + part);
                ushort remainder = (ushort)(mDOB.Year - part * 1000);
                part = (ushort)Math.Floor((double)remainder / 100.0);
                luckyno = (short)(luckyno + part);
                remainder = (ushort)(remainder - part * 100);
                part = (ushort)Math.Floor((double)remainder / 10.0);
                luckyno = (short)(luckyno + part);
                remainder = (ushort)(remainder - part * 10);
                luckyno = (short)(luckyno + remainder);
                luckyno = (short)(luckyno % 9);
                if (luckyno == 0)
                    luckyno = 9;

                // The year reduced to 1 to 9, combined with the radical number through
                // Astronomy.Modulo plus 9, gives the first age in ShubhAge. ShubhYears is the
                // birth year plus that age, and both arrays then step by 9 for eight entries.
                part = (ushort)(mDOB.Year % 9);
                if (part == 0)
                    part = 9;
                part = (ushort)(Astronomy.Modulo(9 - part + radicalno, 9.0) + 9.0);
                remainder = (ushort)(mDOB.Year + part);
                for (i = 0; i <= 7; i++)
                    ShubhYears[i] = (ushort)(remainder + i * 9);
                for (i = 0; i <= 7; i++)
                    ShubhAge[i] = (short)(part + i * 9);
                naamank = 0;
                NaamankNumber = string.Empty;
                char[] nameChars = upperName.ToCharArray();
                // Each character is searched linearly in letters. A match adds its value to the
                // running total and appends that value to NaamankNumber. A miss, such as a space,
                // appends a single space, so NaamankNumber keeps the name's layout.
                for (var charIndex = 0; charIndex != nameChars.Length; charIndex++)
                {
                    char ch = nameChars[charIndex];
                    unmatched++;
                    i = 0;
                    while (i <= 35 - 1)
                    {
                        if (letters[i] == ch.ToString())
                        {
                            unmatched = 0;
                            break;
                        }
                        i++;
                    }

                    // The index i is read only when a match was found. On a miss, i ends at 35,
                    // which is past letterValues.
                    if (unmatched == 0)
                        naamank = (short)(naamank + letterValues[i]);
                    if (unmatched != 0)
                        NaamankNumber = NaamankNumber + " ";
                    else
                        NaamankNumber = NaamankNumber + letterValues[i];
                }

                NaamankTotal = naamank;
                // Reduces the total to 1 to 9, with a multiple of 9 giving 9. When no character
                // matched, the total is 0 and naamank is set back to 0 at 211. The relation codes
                // below are still computed with 9.
                naamank = (short)(naamank % 9);
                if (naamank == 0)
                    naamank = 9;
                // The relation code is 1 when the numbers are equal, 2 when the radical number is
                // a friend of the name number, 4 when it is an enemy, and 3 otherwise.
                if (radicalno == naamank)
                    NaamankRadical = 1;
                else if (radicalno == friends[naamank][0] || radicalno == friends[naamank][1])
                    NaamankRadical = 2;
                else if (radicalno == enemies[naamank][0] || radicalno == enemies[naamank][1])
                    NaamankRadical = 4;
                else
                    NaamankRadical = 3;
                if (luckyno == naamank)
                    NaamankLucky = 1;
                else if (luckyno == friends[naamank][0] || luckyno == friends[naamank][1])
                    NaamankLucky = 2;
                else if (luckyno == enemies[naamank][0] || luckyno == enemies[naamank][1])
                    NaamankLucky = 4;
                else
                    NaamankLucky = 3;
                // Each number starts at 0 and gains 2 as the radical number, 1.5 as the lucky
                // number and 1 for each friendship with either. It loses 2 for each enmity. A
                // number can collect several of these.
                for (i = 1; i <= 9; i++)
                {
                    weights[i] = 0f;
                    if (i == radicalno)
                        weights[i] = weights[i] + 2f;
                    if (i == luckyno)
                        weights[i] = weights[i] + 1.5f;
                    if (i == friends[radicalno][0] || i == friends[radicalno][1])
                        weights[i] = weights[i] + 1f;
                    if (i == enemies[radicalno][0] || i == enemies[radicalno][1])
                        weights[i] = weights[i] - 2f;
                    if (i == enemies[luckyno][0] || i == enemies[luckyno][1])
                        weights[i] = weights[i] - 2f;
                    if (i == friends[luckyno][0] || i == friends[luckyno][1])
                        weights[i] = weights[i] + 1f;
                }

                for (i = 1; i <= 9; i++)
                    order[i] = i;
                i = 1;
                // Bubble sort into ascending weight order, restarting at the front after every
                // swap, while order tracks which number each weight belongs to. Equal weights are
                // never swapped, so tied numbers stay in ascending numeric order.
                while (i <= 9 - 1)
                {
                    if (!(weights[i] > weights[i + 1]))
                    {
                        i++;
                        continue;
                    }

                    float tempWeight = weights[i];
                    tempOrder = order[i];
                    weights[i] = weights[i + 1];
                    weights[i + 1] = tempWeight;
                    order[i] = order[i + 1];
                    order[i + 1] = tempOrder;
                    i = 1;
                }

                // After the sort, position 9 holds the highest weight and position 1 the lowest.
                // Among ties for the top, nBest is the largest number.
                nBest = order[9];
                nWorst = order[1];
                neutralNumbers = string.Empty;
                nGood = string.Empty;
                nBad = string.Empty;
                // Only positions 2 to 8 are sorted into good or bad lists, so the best and worst
                // numbers never appear in nGood or nBad. A weight of exactly 0 lands in neither
                // list.
                for (i = 2; i <= 8; i++)
                {
                    if (weights[i] == 0f)
                    {
                        if (neutralNumbers.Length > 0)
                            neutralNumbers += ",";
                        neutralNumbers = neutralNumbers + order[i];
                    }

                    if (weights[i] > 0f)
                    {
                        if (nGood.Length > 0)
                            nGood = nGood + ",";
                        nGood = nGood + order[i];
                    }

                    if (weights[i] >= 0f)
                        continue;
                    if (nBad.Length > 0)
                        nBad = nBad + ",";
                    nBad = nBad + order[i];
                }

                mName = originalName;
                if (NaamankTotal == 0)
                    naamank = 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recomputes every figure from GlobalFunction.ActiveSet, then looks up one prediction
        /// chosen by optSub. For an optSub outside 0 to 4, the earlier gPredictionText stays in
        /// place but the flag is still set.
        /// </summary>
        public void CallNumerologyPrediction(byte optSub, byte currentLangCode)
        {
            short radicalNo;
            short luckyNo;
            short naamank;
            short naamankTotal;
            string naamankNumber = string.Empty;
            ushort[] shubhYears = new ushort[8];
            short nBest;
            short nWorst;
            short nRadical;
            string nGood = string.Empty;
            short[] shubhAge = new short[8];
            short nLucky;
            string nBad = string.Empty;
            DtType dOB = GlobalFunction.ActiveSet.DOB;
            string strName = GlobalFunction.ActiveSet.Name;
            this.FillNumerology(dOB, strName, out radicalNo, out luckyNo, out naamank, out shubhYears, out shubhAge, out naamankTotal, out naamankNumber, out nBest, out nWorst, out nGood, out nBad, out nRadical, out nLucky);
            GlobalFunction.SetLanguageChanges(currentLangCode);
            string tagName = string.Empty;
            switch (optSub)
            {
                // Uses the raw day of birth as the key, not the reduced radical number.
                case 0:
                    tagName = "Num_Redical";
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(
                            tagName, (byte)GlobalFunction.ActiveSet.DOB.Day, 0x0, 0x0, 0x0, 0x0,
                            0x0, 0x0, 0x0, 0x0);
                    break;
                case 1:
                    tagName = "Num_Name";
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(tagName, (byte)naamankTotal, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0,
                                               0x0, 0x0);
                    break;
                case 2:
                    tagName = "Num_Bhagyank";
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(tagName, (byte)luckyNo, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0,
                                               0x0, 0x0);
                    break;
                case 3:
                    tagName = "Num_Lucky";
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(tagName, (byte)radicalNo, (byte)luckyNo, 0x0, 0x0, 0x0, 0x0, 0x0,
                                               0x0, 0x0);
                    break;
                case 4:
                    tagName = "Num_NameChange";
                    // The name-change lookup is keyed by the relation codes from 1 to 4, not by
                    // the radical and lucky numbers themselves.
                    radicalNo = nRadical;
                    luckyNo = nLucky;
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(tagName, (byte)radicalNo, (byte)luckyNo, 0x0, 0x0, 0x0, 0x0, 0x0,
                                               0x0, 0x0);
                    break;
            }

            GlobalFunction.PredictionFromDBFlag = true;
        }

        /// <summary>
        /// Does the same lookups as cases 1 and 4 above, but with values the caller supplies, so
        /// nothing is recomputed from ActiveSet. Other optSub values change only the flag.
        /// </summary>
        public void CallNumNamePrediction(byte optSub, short radicalno, short luckyno, short NaamankTotal, byte currentLangCode)
        {
            GlobalFunction.SetLanguageChanges(currentLangCode);
            string tagName = string.Empty;
            switch (optSub)
            {
                case 1:
                    tagName = "Num_Name";
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(tagName, (byte)NaamankTotal, 0x0, 0x0, 0x0, 0x0, 0x0,
                                               0x0, 0x0, 0x0);
                    break;
                case 4:
                    tagName = "Num_NameChange";
                    GlobalFunction.gPredictionText =
                        GlobalFunction.m_DBClass.Getprediction(tagName, (byte)radicalno, (byte)luckyno, 0x0, 0x0, 0x0, 0x0, 0x0,
                                               0x0, 0x0);
                    break;
            }

            GlobalFunction.PredictionFromDBFlag = true;
        }

        /// <summary>
        /// Keys the remedies text by the radical number, with optSub as the second key.
        /// </summary>
        public void CallNumRemediesPrediction(byte optSub, short radicalno, byte currentLangCode)
        {
            GlobalFunction.SetLanguageChanges(currentLangCode);
            string tagName = "Num_Remedies";
            GlobalFunction.gPredictionText =
                GlobalFunction.m_DBClass.Getprediction(tagName, (byte)radicalno, optSub, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0);
            GlobalFunction.PredictionFromDBFlag = true;
        }

        public void GraphNumerologyLife(out int[] AstroPoints)
        {
            AstroPoints = new int[101];
            // These results serve as row indices into relationTable as index times 9, and the age
            // and year indices serve as columns. All must stay within 0 to 8, or the table index
            // goes out of range.
            int radicalIndex = (int)Astronomy.Modulo((double)GlobalFunction.ActiveSet.DOB.Day, 9.0);
            int destinyIndex = (int)Astronomy.Modulo(
                (double)((GlobalFunction.ActiveSet.DOB.Day + GlobalFunction.ActiveSet.DOB.Month) + GlobalFunction.ActiveSet.DOB.Year), 9.0);
            int yearIndex = (int)Astronomy.Modulo((double)GlobalFunction.ActiveSet.DOB.Year, 9.0);
            // For births before July, the year index starts one step back modulo 9.
            if (GlobalFunction.ActiveSet.DOB.Month < 7)
            {
                yearIndex = (int)Astronomy.Modulo((double)(yearIndex + 8), 9.0);
            }
            // The table has 81 entries read as 9 rows of 9. The row is a reduced birth index and
            // the column is an age, year or digit position.
            int[] relationTable = new int[] {
				3, 1, 1, 2, 0, 0, 1, 2, 1, 1, 3, 1, 1, 0, 1, 2, 0, 2, 1, 1, 
				3, 0, 1, 2, 1, 0, 2, 2, 1, 0, 3, 0, 1, 1, 2, 1, 1, 0, 2, 0, 
				3, 1, 1, 1, 2, 0, 1, 2, 1, 1, 3, 1, 0, 2, 0, 2, 1, 1, 1, 2, 
				3, 1, 0, 2, 1, 0, 2, 1, 0, 1, 3, 1, 0, 1, 2, 1, 1, 2, 0, 1, 
				3
			};
            for (int age = 1; age <= 100; age++)
            {
                int ageIndex = (int)Astronomy.Modulo((double)(age - 1), 9.0);
                // The year index advances one step per age after the first. At age 1 it keeps its
                // starting value.
                yearIndex = (int)Astronomy.Modulo((double)(yearIndex + (age > 1 ? 1 : 0)), 9.0);
                int radicalAgeScore = relationTable[(radicalIndex * 9) + ageIndex];
                int radicalYearScore = relationTable[(radicalIndex * 9) + yearIndex];
                int destinyAgeScore = relationTable[(destinyIndex * 9) + ageIndex];
                int destinyYearScore = relationTable[(destinyIndex * 9) + yearIndex];
                int radicalAgeDigits = 0;
                int value = age;
                int digitCount = 0;
                // Averages the table scores of the age's digits. Zero digits add nothing but still
                // count toward the divisor, and the division is integer. For age 10, only the
                // digit 1 scores, and that score is halved with truncation.
                do
                {
                    int digit = (int)Astronomy.Modulo((double)value, 10.0);
                    if (digit != 0)
                    {
                        radicalAgeDigits += relationTable[(radicalIndex * 9) + (digit - 1)];
                    }
                    value = Convert.ToInt32(value / 10);
                    digitCount++;
                }
                while (value != 0);
                radicalAgeDigits /= digitCount;
                int radicalYearDigits = 0;
                digitCount = 0;
                // The same digit averaging as above, applied to the calendar year the person
                // reaches at this age.
                value = GlobalFunction.ActiveSet.DOB.Year + (age - 1);
                do
                {
                    int digit = (int)Astronomy.Modulo((double)value, 10.0);
                    if (digit != 0)
                    {
                        radicalYearDigits += relationTable[(radicalIndex * 9) + (digit - 1)];
                    }
                    value = Convert.ToInt32(value / 10);
                    digitCount++;
                }
                while (value != 0);
                radicalYearDigits /= digitCount;
                int destinyAgeDigits = 0;
                digitCount = 0;
                value = age;
                do
                {
                    int digit = (int)Astronomy.Modulo((double)value, 10.0);
                    if (digit != 0)
                    {
                        destinyAgeDigits += relationTable[(destinyIndex * 9) + (digit - 1)];
                    }
                    value = Convert.ToInt32(value / 10);
                    digitCount++;
                }
                while (value != 0);
                destinyAgeDigits /= digitCount;
                int destinyYearDigits = 0;
                digitCount = 0;
                value = GlobalFunction.ActiveSet.DOB.Year + (age - 1);
                do
                {
                    int digit = (int)Astronomy.Modulo((double)value, 10.0);
                    if (digit != 0)
                    {
                        destinyYearDigits += relationTable[(destinyIndex * 9) + (digit - 1)];
                    }
                    value = Convert.ToInt32(value / 10);
                    digitCount++;
                }
                while (value != 0);
                destinyYearDigits /= digitCount;
                // Weights the radical scores in full and halves the destiny pair and the digit
                // averages, all in integer arithmetic. The sum is scaled by 100/18 and offset by
                // 15. Index 0 of AstroPoints is never written.
                AstroPoints[age] = Twice(((radicalAgeScore + radicalYearScore) + ((destinyAgeScore + destinyYearScore) / 2) + ((radicalAgeDigits + radicalYearDigits) + (destinyAgeDigits + destinyYearDigits)) / 2) * 100 / 18 + 15);
            }
        }

        /// <summary>
        /// Caps a score at 100 and returns lower values unchanged, with no lower bound.
        /// </summary>
        public int Twice(int Marks)
        {
            if (Marks > 100)
            {
                Marks = 100;
            }
            return Marks;
        }
    }
}
