/*
 * Scores each candidate row of MuhurtaArray against rule settings held in the mm* byte arrays, and
 * folds the results into per-row totals and a reject flag. ScoreMuhurtas walks rows 0 through
 * Cntr. For each condition that holds on a row, it calls one of the Apply helpers, which turn a
 * rule code into a Marks, MaxMarks and FlagRej entry at a fixed slot index. A value of 4 in a
 * group's gating slot skips that group's checks for the row. After the checks, the row's Marks are
 * added into Points and its MaxMarks are summed into TotMaxMarks. FlagReject is set when any slot
 * holds FlagRej 1, or, under the vivah settings, when RekhaTotal is below 5.
 */
using System.Web;



namespace DallaRa
{
    public partial class MuhurtaProcess
    {
        /// <summary>
        /// Reads attributes already stored on rows 0..Cntr and writes back into each row's Marks,
        /// MaxMarks, FlagRej, Points and FlagReject. A slot whose condition is false on a row is
        /// not written, so it keeps whatever it held before this call. TotMaxMarks is reallocated
        /// to Cntr + 1 entries on every call, so totals from an earlier call are discarded.
        /// </summary>
        private void ScoreMuhurtas()
        {
            ushort i = 0;
            ushort j = 0;
            ushort maxlen = 0;
            TotMaxMarks = new short[Cntr + 1];
            // The slot count comes from row 0 alone, so at least one row must exist. Every row's
            // Marks, FlagRej and MaxMarks arrays must be at least this long, or the summing loop
            // at the end goes out of range.
            maxlen = (ushort)MuhurtaArray[i].Marks.Length;
            byte flagreject;
            byte t;
            // idx is scratch space reused for three unrelated values: the nakshatra distance, the
            // remapped weekday and the rasi remainder. Each use assigns it before reading it.
            short idx = 0;

            for (i = 0; i <= Cntr; i++)
            {
                // The rule comes from mmVaar[7], and the value is looked up per weekday from
                // mmVaar[Vaar], so Vaar must index inside mmVaar. The result always lands in slot
                // 3. For example, with rule 0 and mmVaar[Vaar] equal to 0, slot 3 gets FlagRej 1,
                // which rejects the row in the final loop.
                ApplyVaarMarks(mmVaar[7], mmVaar[MuhurtaArray[i].Vaar], MuhurtaArray[i].Vaar, 3, i);

                // flag starts false for each row. The first auspicious check relies on this
                // starting value, and every later switch resets flag itself before it tests.
                bool flag = false;


                // The special dosha group is gated by mmSpecialCheck[20]. Rule slots 0..19 map
                // onto mark slots 66..80, 108..111 and 115 in the order checked below.
                if (mmSpecialCheck[20] != 4)
                {
                    // Sankranti values 1 to 12 mark slot 66, and 13 marks slot 67. A value of 0,
                    // or anything above 13, marks neither.
                    if ((MuhurtaArray[i].Sankranti > 0) && (MuhurtaArray[i].Sankranti < 13))
                        ApplyDoshaMarks(mmSpecialCheck[0], 66, i);


                    if (MuhurtaArray[i].Sankranti == 13)
                        ApplyDoshaMarks(mmSpecialCheck[1], 67, i);

                    if (MuhurtaArray[i].Ayan_Gola > 0)
                        ApplyDoshaMarks(mmSpecialCheck[2], 68, i);
                    if (MuhurtaArray[i].TithiAdhik_Kshay == 1)
                        ApplyDoshaMarks(mmSpecialCheck[3], 69, i);
                    if (MuhurtaArray[i].TithiAdhik_Kshay == 2)
                        ApplyDoshaMarks(mmSpecialCheck[4], 70, i);
                    if (MuhurtaArray[i].Paksh13Day == 1)
                        ApplyDoshaMarks(mmSpecialCheck[5], 71, i);
                    if (MuhurtaArray[i].NakshatraEnd > 0)
                        ApplyDoshaMarks(mmSpecialCheck[6], 72, i);
                    if (MuhurtaArray[i].TithiEnd > 0)
                        ApplyDoshaMarks(mmSpecialCheck[7], 73, i);
                    if (MuhurtaArray[i].Paat > 0)
                        ApplyDoshaMarks(mmSpecialCheck[8], 74, i);
                    // Any one of the four yuti flags being 1 is enough, and several together still
                    // produce a single write to slot 75.
                    if (((MuhurtaArray[i].MarsYuti == 1) || (MuhurtaArray[i].SatYuti == 1)) || ((MuhurtaArray[i].RahuYuti == 1) || (MuhurtaArray[i].KetuYuti == 1)))
                        ApplyDoshaMarks(mmSpecialCheck[9], 75, i);

                    // The five vedh flags are combined the same way. Any flag equal to 1 writes
                    // slot 76 once.
                    if ((((MuhurtaArray[i].SunVedh == 1) || (MuhurtaArray[i].MarsVedh == 1)) || ((MuhurtaArray[i].SatVedh == 1) || (MuhurtaArray[i].RahuVedh == 1))) || (MuhurtaArray[i].KetuVedh == 1))
                        ApplyDoshaMarks(mmSpecialCheck[10], 76, i);
                    if (MuhurtaArray[i].RogaBaan == 1)
                        ApplyDoshaMarks(mmSpecialCheck[11], 77, i);
                    if (MuhurtaArray[i].KrantiSamya == 1)
                        ApplyDoshaMarks(mmSpecialCheck[12], 78, i);

                    // The two values of this field go to different rules, 13 and 14, and to
                    // different slots, 79 and 80. Any other value marks neither.
                    if (MuhurtaArray[i].Parigh_VishkumbhYoga == 1)
                        ApplyDoshaMarks(mmSpecialCheck[13], 79, i);
                    if (MuhurtaArray[i].Parigh_VishkumbhYoga == 2)
                        ApplyDoshaMarks(mmSpecialCheck[14], 80, i);

                    if (MuhurtaArray[i].NakshatraGandaant > 0)
                        ApplyDoshaMarks(mmSpecialCheck[15], 108, i);
                    if (MuhurtaArray[i].TithiGandaant > 0)
                        ApplyDoshaMarks(mmSpecialCheck[16], 109, i);
                    if (MuhurtaArray[i].JupInLeo > 0)
                        ApplyDoshaMarks(mmSpecialCheck[17], 110, i);
                    if (MuhurtaArray[i].PaadVedh > 0)
                        ApplyDoshaMarks(mmSpecialCheck[18], 111, i);
                    if (MuhurtaArray[i].NripBaan == 1)
                        ApplyDoshaMarks(mmSpecialCheck[19], 115, i);
                }
                // Both mmVivahSpecial[4] and mmVivahSpecial[2] must differ from 4. Because [2] is
                // also the rule passed in, it can never be 4 by the time ApplyDoshaMarks runs.
                if ((mmVivahSpecial[4] != 4) && (mmVivahSpecial[2] != 4))
                {
                    // Five PanchShalaka vedh flags are combined. Any one equal to 1 writes slot
                    // 112.
                    if ((((MuhurtaArray[i].PanchShalaka_SunVedh == 1) || (MuhurtaArray[i].PanchShalaka_MarsVedh == 1)) || ((MuhurtaArray[i].PanchShalaka_SatVedh == 1) || (MuhurtaArray[i].PanchShalaka_RahuVedh == 1))) || (MuhurtaArray[i].PanchShalaka_KetuVedh == 1))
                        ApplyDoshaMarks(mmVivahSpecial[2], 112, i);
                }


                // The eclipse group is gated by mmEclipse[4]. Rules [0] and [3] feed slots 82 and
                // 83.
                if (mmEclipse[4] != 4)
                {
                    if (MuhurtaArray[i].Full_PartialEclipse == 1)
                        ApplyDoshaMarks(mmEclipse[0], 82, i);
                    if (MuhurtaArray[i].EclipseNakshatra == 1)
                        ApplyDoshaMarks(mmEclipse[3], 83, i);
                }


                // This check runs only when the row's MahPakshFlag is 1. It picks one rule from
                // mmMahPaksh with an index built from Mah and the paksha half, so Mah * 2 + 1 must
                // stay inside mmMahPaksh.
                if ((mmMahPaksh[26] != 4) && (MuhurtaArray[i].MahPakshFlag == 1))
                {
                    int t1 = 0;
                    // Each Mah value owns two adjacent rule slots. For example, Mah 3 gives t1 =
                    // 6; if Tithi is 20 and Adhik is 0, t1 becomes 7, so mmMahPaksh[7] is the rule
                    // used for slot 84.
                    t1 = MuhurtaArray[i].Mah * 2;
                    // Both branches apply the same increment, so mmMahPaksh[25] does not change
                    // the chosen index. Tithi 15 is not above 15 and keeps the even slot, and any
                    // Adhik value other than 0 also keeps the even slot.
                    if (mmMahPaksh[25] == 1)
                    {
                        if ((MuhurtaArray[i].Tithi > 15) && (MuhurtaArray[i].Adhik == 0))
                            t1++;

                    }
                    else if ((MuhurtaArray[i].Tithi > 15) && (MuhurtaArray[i].Adhik == 0))
                        t1++;

                    ApplyDoshaMarks(mmMahPaksh[t1], 84, i);
                }

                // Combust entries 5 and 6 of CombustFromTable map to rules [0] and [3] and to
                // slots 19 and 20. Any positive count triggers the mark.
                if (mmPlanetCombust[6] != 4)
                {
                    if (MuhurtaArray[i].CombustFromTable[5] > 0)
                        ApplyDoshaMarks(mmPlanetCombust[0], 19, i);

                    if (MuhurtaArray[i].CombustFromTable[6] > 0)
                        ApplyDoshaMarks(mmPlanetCombust[3], 20, i);

                }


                if (mmChaugharia[10] != 4)
                {

                    // A Chaughariya value c from 1 upward selects rule mmChaugharia[c - 1] and
                    // slot c + 84. For example, c = 3 uses mmChaugharia[2] and marks slot 87. A
                    // value of 0 skips the check, and c must stay small enough that c - 1 indexes
                    // inside mmChaugharia.
                    if (MuhurtaArray[i].Chaughariya > 0)
                        ApplyDoshaMarks(mmChaugharia[MuhurtaArray[i].Chaughariya - 1], (short)(MuhurtaArray[i].Chaughariya + 84), i);
                    // RahuKaal, GulikKaal and YumghantakKaal each use their own rule, 7, 8 and 9,
                    // and their own slot, 92, 93 and 94, independently of the Chaughariya value.
                    if (MuhurtaArray[i].RahuKaal == 1)
                        ApplyDoshaMarks(mmChaugharia[7], 92, i);

                    if (MuhurtaArray[i].GulikKaal == 1)
                        ApplyDoshaMarks(mmChaugharia[8], 93, i);

                    if (MuhurtaArray[i].YumghantakKaal == 1)
                        ApplyDoshaMarks(mmChaugharia[9], 94, i);



                }


                if (mmHora[7] != 4)
                {
                    // Hora h selects rule mmHora[h - 1], but every hora writes the same slot 95. A
                    // value of 0 leaves the slot untouched.
                    if (MuhurtaArray[i].Hora > 0)
                        ApplyDoshaMarks(mmHora[MuhurtaArray[i].Hora - 1], 95, i);
                }



                // t cycles 0..4 over consecutive tithis. For example, Tithi 0 gives 1, Tithi 4
                // gives 0 and Tithi 16 gives 2. The weekday switches below compare against this
                // remainder.
                t = (byte)((MuhurtaArray[i].Tithi + 1) % 5);
                // Tithi_ folds Tithi onto 1..15. Tithi 0 gives 1, 14 gives 15, 15 gives 1 again,
                // and 29 gives 15. The two halves therefore share the same Tithi_ values.
                byte Tithi_ = (byte)((MuhurtaArray[i].Tithi % 15) + 1);

                // The auspicious group is gated by mmYogaAusp[9]. Each sub-check is also gated by
                // its own slot and passes that slot as the rule, so only a rule value of 2
                // actually awards marks.
                if (mmYogaAusp[9] != 4)
                {
                    /* auspicious yoyga checks*/

                    if (mmYogaAusp[0] != 4)
                    {
                        // Each weekday 0..6 has its own set of Nakshatra[2] values that set flag.
                        // A Vaar outside 0..6 matches no case and leaves flag false.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if ((MuhurtaArray[i].Nakshatra[2] == 12) || (MuhurtaArray[i].Nakshatra[2] == 18) || (MuhurtaArray[i].Nakshatra[2] == 11) || (MuhurtaArray[i].Nakshatra[2] == 20) || (MuhurtaArray[i].Nakshatra[2] == 25) || (MuhurtaArray[i].Nakshatra[2] == 7) || (MuhurtaArray[i].Nakshatra[2] == 0))
                                    flag = true;

                                break;
                            case 1:
                                if ((MuhurtaArray[i].Nakshatra[2] == 21) || (MuhurtaArray[i].Nakshatra[2] == 3) || (MuhurtaArray[i].Nakshatra[2] == 4) || (MuhurtaArray[i].Nakshatra[2] == 7) || (MuhurtaArray[i].Nakshatra[2] == 16))
                                    flag = true;

                                break;
                            case 2:
                                if ((MuhurtaArray[i].Nakshatra[2] == 0) || (MuhurtaArray[i].Nakshatra[2] == 25) || (MuhurtaArray[i].Nakshatra[2] == 2) || (MuhurtaArray[i].Nakshatra[2] == 8))
                                    flag = true;

                                break;
                            case 3:
                                if ((MuhurtaArray[i].Nakshatra[2] == 3) || (MuhurtaArray[i].Nakshatra[2] == 16) || (MuhurtaArray[i].Nakshatra[2] == 12) || (MuhurtaArray[i].Nakshatra[2] == 2) || (MuhurtaArray[i].Nakshatra[2] == 4))
                                    flag = true;

                                break;
                            case 4:
                                if ((MuhurtaArray[i].Nakshatra[2] == 26) || (MuhurtaArray[i].Nakshatra[2] == 16) || (MuhurtaArray[i].Nakshatra[2] == 0) || (MuhurtaArray[i].Nakshatra[2] == 6) || (MuhurtaArray[i].Nakshatra[2] == 7))
                                    flag = true;

                                break;
                            case 5:
                                if ((MuhurtaArray[i].Nakshatra[2] == 26) || (MuhurtaArray[i].Nakshatra[2] == 16) || (MuhurtaArray[i].Nakshatra[2] == 0) || (MuhurtaArray[i].Nakshatra[2] == 6) || (MuhurtaArray[i].Nakshatra[2] == 21))
                                    flag = true;

                                break;
                            case 6:
                                if ((MuhurtaArray[i].Nakshatra[2] == 21) || (MuhurtaArray[i].Nakshatra[2] == 3) || (MuhurtaArray[i].Nakshatra[2] == 14))
                                    flag = true;

                                break;
                        }
                        // A match writes slot 25. ApplyAuspiciousYogaMarks gives 2 marks out of 2
                        // for rule 2; any other rule value clears the slot to 0 out of 0.
                        if (flag == true)
                            ApplyAuspiciousYogaMarks(mmYogaAusp[0], 25, i);
                    }

                    if (mmYogaAusp[1] != 4)
                    {
                        flag = false;

                        // The required t remainder differs by weekday. For example, on Vaar 0 a
                        // Tithi of 2 gives t = 3 and matches, which marks slot 26.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (t == 3)
                                    flag = true;

                                break;
                            case 1:
                                if (t == 1)
                                    flag = true;

                                break;
                            case 2:
                                if (t == 3)
                                    flag = true;

                                break;
                            case 3:
                                if (t == 2)
                                    flag = true;

                                break;
                            case 4:
                                if (t == 0)
                                    flag = true;

                                break;
                            case 5:
                                if (t == 1)
                                    flag = true;

                                break;
                            case 6:
                                if (t == 4)
                                    flag = true;

                                break;

                        }
                        if (flag == true)
                            ApplyAuspiciousYogaMarks(mmYogaAusp[1], 26, i);
                    }

                    if (mmYogaAusp[2] != 4)
                    {
                        flag = false;

                        // This uses the same remainder test with a different table per weekday,
                        // and a match marks slot 27.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (t == 0)
                                    flag = true;

                                break;
                            case 1:
                                if (t == 0)
                                    flag = true;

                                break;
                            case 2:
                                if (t == 2)
                                    flag = true;

                                break;
                            case 3:
                                if (t == 1)
                                    flag = true;

                                break;
                            case 4:
                                if (t == 3)
                                    flag = true;

                                break;
                            case 5:
                                if (t == 4)
                                    flag = true;

                                break;
                            case 6:
                                if (t == 1)
                                    flag = true;

                                break;

                        }
                        if (flag == true)
                            ApplyAuspiciousYogaMarks(mmYogaAusp[2], 27, i);
                    }

                    // Three conditions must hold together: the weekday is 0, 2 or 6, t is 2, and
                    // Nakshatra[2] is in the listed set. A match marks slot 28.
                    if (mmYogaAusp[3] != 4)
                        if ((MuhurtaArray[i].Vaar == 0) || (MuhurtaArray[i].Vaar == 2) || (MuhurtaArray[i].Vaar == 6))
                            if (t == 2)
                                if ((MuhurtaArray[i].Nakshatra[2] == 2) || (MuhurtaArray[i].Nakshatra[2] == 6) || (MuhurtaArray[i].Nakshatra[2] == 11) || (MuhurtaArray[i].Nakshatra[2] == 15) || (MuhurtaArray[i].Nakshatra[2] == 20) || (MuhurtaArray[i].Nakshatra[2] == 24))
                                    ApplyAuspiciousYogaMarks(mmYogaAusp[3], 28, i);
                    // The weekday and t conditions are the same as the previous check, but the
                    // nakshatra set is disjoint from it. At most one of slots 28 and 29 is marked
                    // for a row.
                    if (mmYogaAusp[4] != 4)
                        if ((MuhurtaArray[i].Vaar == 0) || (MuhurtaArray[i].Vaar == 2) || (MuhurtaArray[i].Vaar == 6))
                            if (t == 2)
                                if ((MuhurtaArray[i].Nakshatra[2] == 4) || (MuhurtaArray[i].Nakshatra[2] == 13) || (MuhurtaArray[i].Nakshatra[2] == 22))
                                    ApplyAuspiciousYogaMarks(mmYogaAusp[4], 29, i);

                    // Nakshatra 7 marks slot 30 on Vaar 0. The next check marks slot 31 for the
                    // same nakshatra on Vaar 4.
                    if ((mmYogaAusp[5] != 4) && (MuhurtaArray[i].Vaar == 0) && (MuhurtaArray[i].Nakshatra[2] == 7))
                        ApplyAuspiciousYogaMarks(mmYogaAusp[5], 30, i);

                    if ((mmYogaAusp[6] != 4) && (MuhurtaArray[i].Vaar == 4) && (MuhurtaArray[i].Nakshatra[2] == 7))
                        ApplyAuspiciousYogaMarks(mmYogaAusp[6], 31, i);

                    // A remainder t of 4 on Vaar 2 or 6 marks slot 32, whatever the nakshatra.
                    if (mmYogaAusp[7] != 4)
                        if ((MuhurtaArray[i].Vaar == 2) || (MuhurtaArray[i].Vaar == 6))
                            if (t == 4)
                                ApplyAuspiciousYogaMarks(mmYogaAusp[7], 32, i);

                    // idx is the forward distance from Nakshatra[1] to Nakshatra[2] on a ring of
                    // 27. Adding 27 keeps the result non-negative. For example, Nakshatra[1] 25
                    // and Nakshatra[2] 2 give (2 - 25 + 27) % 27 = 4.
                    idx = (short)((MuhurtaArray[i].Nakshatra[2] - MuhurtaArray[i].Nakshatra[1] + 27) % 27);
                    if (mmYogaAusp[8] != 4)
                        if ((idx == 3) || (idx == 5) || (idx == 8) || (idx == 9) || (idx == 12) || (idx == 19))
                            ApplyAuspiciousYogaMarks(mmYogaAusp[8], 33, i);

                }
                // The inauspicious group is gated by mmYogaInausp[6]. Rule 0 gives FlagRej 1 and
                // rejects the row, rule 1 only costs one mark, and slots 34..39 are used.
                if (mmYogaInausp[6] != 4)
                {

                    if (mmYogaInausp[0] != 4)
                    {
                        flag = false;
                        // Each weekday requires a particular t remainder. A match marks slot 34.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (t == 1)
                                    flag = true;
                                break;
                            case 1:
                                if (t == 2)
                                    flag = true;
                                break;
                            case 2:
                                if (t == 1)
                                    flag = true;
                                break;
                            case 3:
                                if (t == 3)
                                    flag = true;
                                break;
                            case 4:
                                if (t == 4)
                                    flag = true;
                                break;
                            case 5:
                                if (t == 2)
                                    flag = true;
                                break;
                            case 6:
                                if (t == 0)
                                    flag = true;
                                break;


                        }
                        if (flag == true)
                            ApplyInauspiciousYogaMarks(mmYogaInausp[0], 34, i);
                    }

                    if (mmYogaInausp[1] != 4)
                    {
                        flag = false;
                        // There is no case for Vaar 5, so that weekday never sets flag here. The
                        // other weekdays each need one Nakshatra[2] value, and a match marks slot
                        // 35.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (MuhurtaArray[i].Nakshatra[2] == 1)
                                    flag = true;
                                break;
                            case 1:
                                if (MuhurtaArray[i].Nakshatra[2] == 5)
                                    flag = true;
                                break;
                            case 2:
                                if (MuhurtaArray[i].Nakshatra[2] == 9)
                                    flag = true;
                                break;
                            case 3:
                                if (MuhurtaArray[i].Nakshatra[2] == 13)
                                    flag = true;
                                break;
                            case 4:
                                if (MuhurtaArray[i].Nakshatra[2] == 17)
                                    flag = true;
                                break;
                            case 6:
                                if (MuhurtaArray[i].Nakshatra[2] == 24)
                                    flag = true;
                                break;

                        }
                        if (flag == true)
                            ApplyInauspiciousYogaMarks(mmYogaInausp[1], 35, i);
                    }
                    if (mmYogaInausp[2] != 4)
                    {
                        flag = false;
                        // Each weekday is compared with one folded tithi, so both paksha halves
                        // match. For example, on Vaar 2, Tithi 4 and Tithi 19 both give Tithi_ 5
                        // and mark slot 36.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (Tithi_ == 12)
                                    flag = true;
                                break;
                            case 1:
                                if (Tithi_ == 11)
                                    flag = true;
                                break;
                            case 2:
                                if (Tithi_ == 5)
                                    flag = true;
                                break;
                            case 3:
                                if (Tithi_ == 3)
                                    flag = true;
                                break;
                            case 4:
                                if (Tithi_ == 6)
                                    flag = true;
                                break;
                            case 5:
                                if (Tithi_ == 8)
                                    flag = true;
                                break;
                            case 6:
                                if (Tithi_ == 9)
                                    flag = true;
                                break;

                        }
                        if (flag == true)
                            ApplyInauspiciousYogaMarks(mmYogaInausp[2], 36, i);
                    }

                    // The required folded tithi is the weekday plus 5. Vaar 0 needs 5, and Vaar 6
                    // needs 11.
                    if (mmYogaInausp[3] != 4)
                        if ((Tithi_ == (MuhurtaArray[i].Vaar + 5)))
                            ApplyInauspiciousYogaMarks(mmYogaInausp[3], 37, i);



                    if (mmYogaInausp[4] != 4)
                    {
                        // Vaar 0 is remapped to 7, so Sunday needs Tithi_ 12 here instead of 5.
                        // For Vaar 1 to 6 the test is identical to the previous check, so slots 37
                        // and 38 are marked together.
                        idx = MuhurtaArray[i].Vaar;
                        if (idx == 0)
                            idx = 7;
                        if (Tithi_ == (idx + 5))
                            ApplyInauspiciousYogaMarks(mmYogaInausp[4], 38, i);

                    }
                    if (mmYogaInausp[5] != 4)
                    {

                        flag = false;
                        // A per-weekday Nakshatra[2] value marks slot 39 under rule
                        // mmYogaInausp[5].
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (MuhurtaArray[i].Nakshatra[2] == 9)
                                    flag = true;
                                break;
                            case 1:
                                if (MuhurtaArray[i].Nakshatra[2] == 15)
                                    flag = true;
                                break;
                            case 2:
                                if (MuhurtaArray[i].Nakshatra[2] == 5)
                                    flag = true;
                                break;
                            case 3:
                                if (MuhurtaArray[i].Nakshatra[2] == 18)
                                    flag = true;
                                break;
                            case 4:
                                if (MuhurtaArray[i].Nakshatra[2] == 2)
                                    flag = true;
                                break;
                            case 5:
                                if (MuhurtaArray[i].Nakshatra[2] == 3)
                                    flag = true;
                                break;
                            case 6:
                                if (MuhurtaArray[i].Nakshatra[2] == 12)
                                    flag = true;
                                break;

                        }
                        if (flag == true)
                            ApplyInauspiciousYogaMarks(mmYogaInausp[5], 39, i);



                    }
                }





                /* yatra rules*/
                subCategoryGroup = mmDirection[0];
                // Both direction settings are reread from mmDirection on every row. The weekday
                // and tithi checks below use subCategoryGroupCopy, with values 1 to 8, and the
                // nakshatra and rasi checks use subCategoryGroup, with values 1 to 4.
                subCategoryGroupCopy = mmDirection[1];
                // The yatra group is gated by mmYatra[6]. Its results go through ApplyDoshaMarks
                // into slots 40 to 44 and 116.
                if (mmYatra[6] != 4)
                {


                    if (mmYatra[0] != 4)
                    {
                        flag = false;
                        // Each weekday lists the subCategoryGroupCopy values that count against
                        // travel. For example, Vaar 5 matches 8, 4 or 5, and a match marks slot
                        // 40.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if ((subCategoryGroupCopy == 8) || (subCategoryGroupCopy == 4))
                                    flag = true;
                                break;
                            case 1:
                                if ((subCategoryGroupCopy == 2) || (subCategoryGroupCopy == 6))
                                    flag = true;
                                break;
                            case 2:
                                if ((subCategoryGroupCopy == 7) || (subCategoryGroupCopy == 1))
                                    flag = true;
                                break;
                            case 3:
                                if (subCategoryGroupCopy == 5)
                                    flag = true;
                                break;
                            case 4:
                                if ((subCategoryGroupCopy == 3) || (subCategoryGroupCopy == 6))
                                    flag = true;
                                break;
                            case 5:
                                if ((subCategoryGroupCopy == 8) || (subCategoryGroupCopy == 4) || (subCategoryGroupCopy == 5))
                                    flag = true;
                                break;
                            case 6:
                                if (subCategoryGroupCopy == 2)
                                    flag = true;
                                break;

                        }
                        if (flag == true)
                            ApplyDoshaMarks(mmYatra[0], 40, i);
                    }

                    if (mmYatra[1] != 4)
                    {
                        flag = false;
                        // Each weekday has a single subCategoryGroupCopy value, and a match marks
                        // slot 41.
                        switch (MuhurtaArray[i].Vaar)
                        {
                            case 0:
                                if (subCategoryGroupCopy == 1)
                                    flag = true;
                                break;
                            case 1:
                                if (subCategoryGroupCopy == 7)
                                    flag = true;
                                break;
                            case 2:
                                if (subCategoryGroupCopy == 4)
                                    flag = true;
                                break;
                            case 3:
                                if (subCategoryGroupCopy == 8)
                                    flag = true;
                                break;
                            case 4:
                                if (subCategoryGroupCopy == 3)
                                    flag = true;
                                break;
                            case 5:
                                if (subCategoryGroupCopy == 6)
                                    flag = true;
                                break;
                            case 6:
                                if (subCategoryGroupCopy == 2)
                                    flag = true;
                                break;

                        }
                        if (flag == true)
                            ApplyDoshaMarks(mmYatra[1], 41, i);
                    }

                    if (mmYatra[2] != 4)
                    {

                        flag = false;
                        // Groups 1 to 4 each list nakshatras. Group 3 also matches when Rasi[2] is
                        // 10 or 11, and any other group value leaves flag false.
                        switch (subCategoryGroup)
                        {
                            case 1:
                                if ((MuhurtaArray[i].Nakshatra[2] == 10) || (MuhurtaArray[i].Nakshatra[2] == 11) || (MuhurtaArray[i].Nakshatra[2] == 12) || (MuhurtaArray[i].Nakshatra[2] == 15))
                                    flag = true;
                                break;
                            case 2:
                                if ((MuhurtaArray[i].Nakshatra[2] == 17) || (MuhurtaArray[i].Nakshatra[2] == 19) || (MuhurtaArray[i].Nakshatra[2] == 20))
                                    flag = true;
                                break;
                            case 3:
                                if ((MuhurtaArray[i].Nakshatra[2] == 15) || (MuhurtaArray[i].Nakshatra[2] == 21) || (MuhurtaArray[i].Nakshatra[2] == 24) || (MuhurtaArray[i].Rasi[2] == 10) || (MuhurtaArray[i].Rasi[2] == 11))
                                    flag = true;
                                break;
                            case 4:
                                if ((MuhurtaArray[i].Nakshatra[2] == 3) || (MuhurtaArray[i].Nakshatra[2] == 7) || (MuhurtaArray[i].Nakshatra[2] == 18))
                                    flag = true;
                                break;
                            default:
                                flag = false;
                                break;


                        }
                        if (flag == true)
                            ApplyDoshaMarks(mmYatra[2], 42, i);
                    }

                    if (mmYatra[3] != 4)
                    {

                        flag = false;
                        // Each group matches one folded tithi in both halves, except groups 5 and
                        // 7. Those two test raw Tithi 29 and 14, so only one of the two days with
                        // Tithi_ 15 counts: group 5 matches Tithi 29 but not 14, and group 7
                        // matches 14 but not 29.
                        switch (subCategoryGroupCopy)
                        {
                            case 1:
                                if ((Tithi_ == 2) || (Tithi_ == 10))
                                    flag = true;
                                break;
                            case 2:
                                if ((Tithi_ == 1) || (Tithi_ == 9))
                                    flag = true;
                                break;
                            case 3:
                                if ((Tithi_ == 5) || (Tithi_ == 13))
                                    flag = true;
                                break;
                            case 4:
                                if ((Tithi_ == 6) || (Tithi_ == 14))
                                    flag = true;
                                break;
                            case 5:
                                if ((Tithi_ == 8) || (MuhurtaArray[i].Tithi == 29))
                                    flag = true;
                                break;
                            case 6:
                                if ((Tithi_ == 3) || (Tithi_ == 11))
                                    flag = true;
                                break;
                            case 7:
                                if ((Tithi_ == 7) || (MuhurtaArray[i].Tithi == 14))
                                    flag = true;
                                break;
                            case 8:
                                if ((Tithi_ == 4) || (Tithi_ == 12))
                                    flag = true;
                                break;
                            default:
                                flag = false;
                                break;

                        }
                        if (flag == true)
                            ApplyDoshaMarks(mmYatra[3], 43, i);
                    }

                    if (mmYatra[4] != 4)
                    {
                        // The rasi remainder mod 4 is matched to the group. For example, Rasi[2] 9
                        // gives 1 and matches group 1, and Rasi[2] 4 gives 0 and matches group 4.
                        idx = (byte)(MuhurtaArray[i].Rasi[2] % 4);
                        flag = false;
                        switch (subCategoryGroup)
                        {
                            case 1:
                                if (idx == 1)
                                    flag = true;
                                break;
                            case 2:
                                if (idx == 2)
                                    flag = true;
                                break;
                            case 3:
                                if (idx == 3)
                                    flag = true;
                                break;
                            case 4:
                                if (idx == 0)
                                    flag = true;
                                break;
                            default:
                                flag = false;
                                break;

                        }
                        if (flag == true)
                            ApplyDoshaMarks(mmYatra[4], 44, i);
                    }
                    // ChorBaan equal to 1 marks slot 116 under rule mmYatra[5].
                    if (mmYatra[5] != 4)
                        if (MuhurtaArray[i].ChorBaan == 1)
                            ApplyDoshaMarks(mmYatra[5], 116, i);
                }



                // The reject flag and the row's maximum total restart at zero for each row. Only
                // rows 0..Cntr get a TotMaxMarks entry.
                flagreject = 0;
                TotMaxMarks[i] = 0;
                for (j = 0; j < maxlen; j++)
                {
                    // Points is added to from its current value rather than set. Every slot is
                    // summed, including slots that were not written during this call.
                    MuhurtaArray[i].Points += MuhurtaArray[i].Marks[j];
                    // Only FlagRej 1 rejects the row. Values 2, 3, 4 and 5 from the helpers do
                    // not. FlagRej 1 comes from ApplyVaarMarks rule 0 with value 0,
                    // ApplyDoshaMarks rule 0, or ApplyInauspiciousYogaMarks rule 0.
                    if (MuhurtaArray[i].FlagRej[j] == 1)
                        flagreject = 1;
                    TotMaxMarks[i] += MuhurtaArray[i].MaxMarks[j];
                }
                MuhurtaArray[i].FlagReject = flagreject;

                // When both vivah settings are active, a RekhaTotal below 5 rejects the row
                // whatever its slots hold. VivahArray must then have an entry for every row up to
                // Cntr.
                if (mmVivahSpecial[0] != 4)
                    if (mmVivahSpecial[4] != 4)
                        if (VivahArray[i].RekhaTotal < 5)
                            MuhurtaArray[i].FlagReject = 1;



            }
        }


        /// <summary>
        /// Maps a rule and a weekday value to one slot. Rule 1 always gives FlagRej 2 with 0, 3 or
        /// 5 out of 5 for value 0, 1 or more. Rule 0 gives 0 out of 10 with FlagRej 1 (reject) for
        /// value 0, 5 out of 10 with FlagRej 2 for value 1, and 10 out of 10 with FlagRej 3
        /// otherwise. Any other rule clears the slot to 0 out of 0 with FlagRej 5.
        /// </summary>
        private void ApplyVaarMarks(byte rule, byte value, byte vaar, short index, ushort row)
        {

            switch (rule)
            {
                case 1:
                    switch (value)
                    {
                        case 0:
                            MuhurtaArray[row].FlagRej[index] = 2;
                            MuhurtaArray[row].Marks[index] = 0;
                            break;
                        case 1:
                            MuhurtaArray[row].FlagRej[index] = 2;
                            MuhurtaArray[row].Marks[index] = 3;
                            break;
                        default:
                            MuhurtaArray[row].FlagRej[index] = 2;
                            MuhurtaArray[row].Marks[index] = 5;
                            break;

                    }
                    MuhurtaArray[row].MaxMarks[index] = 5;
                    break;
                case 0:
                    switch (value)
                    {
                        case 0:
                            MuhurtaArray[row].FlagRej[index] = 1;
                            MuhurtaArray[row].Marks[index] = 0;
                            break;
                        case 1:
                            MuhurtaArray[row].FlagRej[index] = 2;
                            MuhurtaArray[row].Marks[index] = 5;
                            break;
                        default:
                            MuhurtaArray[row].FlagRej[index] = 3;
                            MuhurtaArray[row].Marks[index] = 10;
                            break;

                    }
                    MuhurtaArray[row].MaxMarks[index] = 10;
                    break;
                default:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 0;
                    MuhurtaArray[row].FlagRej[index] = 5;
                    break;
            }


        }
        /// <summary>
        /// Rule 2 awards 5 out of 5 with FlagRej 3, and rule 3 awards 10 out of 10 with FlagRej 4.
        /// Any other rule writes 0 out of 0 with FlagRej 5, so the slot adds nothing to either
        /// total.
        /// </summary>
        private void ApplyGoodMarks(byte rule, short index, ushort row)
        {

            switch (rule)
            {
                case 2:
                    MuhurtaArray[row].FlagRej[index] = 3;
                    MuhurtaArray[row].Marks[index] = 5;
                    MuhurtaArray[row].MaxMarks[index] = 5;
                    break;
                case 3:
                    MuhurtaArray[row].Marks[index] = 10;
                    MuhurtaArray[row].MaxMarks[index] = 10;
                    MuhurtaArray[row].FlagRej[index] = 4;
                    break;
                default:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 0;
                    MuhurtaArray[row].FlagRej[index] = 5;
                    break;


            }


        }
        /// <summary>
        /// Only rule 2 awards anything: 2 out of 2 with FlagRej 3. Every other rule, including 0
        /// and 1, writes 0 out of 0 with FlagRej 5, so the yoga neither helps nor counts toward the
        /// maximum.
        /// </summary>
        private void ApplyAuspiciousYogaMarks(byte rule, short index, ushort row)
        {

            switch (rule)
            {
                case 2:
                    MuhurtaArray[row].FlagRej[index] = 3;
                    MuhurtaArray[row].Marks[index] = 2;
                    MuhurtaArray[row].MaxMarks[index] = 2;
                    break;

                default:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 0;
                    MuhurtaArray[row].FlagRej[index] = 5;
                    break;


            }
        }

        /// <summary>
        /// A dosha never earns marks; the rule decides only how much maximum is lost and whether
        /// the row is rejected. Rule 1 gives 0 out of 5 with FlagRej 2. Rule 0 gives 0 out of 20
        /// with FlagRej 1, which the final loop treats as rejection. Any other rule gives 0 out of
        /// 0 with FlagRej 5. All three fields are overwritten each time.
        /// </summary>
        private void ApplyDoshaMarks(byte rule, short index, ushort row)
        {

            switch (rule)
            {
                case 1:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 5;
                    MuhurtaArray[row].FlagRej[index] = 2;
                    break;
                case 0:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 20;
                    MuhurtaArray[row].FlagRej[index] = 1;
                    break;
                default:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 0;
                    MuhurtaArray[row].FlagRej[index] = 5;
                    break;


            }
        }
        /// <summary>
        /// Rule 1 gives 0 out of 1 with FlagRej 2, a small loss. Rule 0 gives 0 out of 2 with
        /// FlagRej 1, which rejects the row. Any other rule gives 0 out of 0 with FlagRej 5, so the
        /// slot drops out of both totals.
        /// </summary>
        private void ApplyInauspiciousYogaMarks(byte rule, short index, ushort row)
        {

            switch (rule)
            {
                case 1:
                    MuhurtaArray[row].FlagRej[index] = 2;
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 1;
                    break;
                case 0:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 2;
                    MuhurtaArray[row].FlagRej[index] = 1;
                    break;
                default:
                    MuhurtaArray[row].Marks[index] = 0;
                    MuhurtaArray[row].MaxMarks[index] = 0;
                    MuhurtaArray[row].FlagRej[index] = 5;
                    break;


            }


        }

    }
}
