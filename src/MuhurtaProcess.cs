/*
 * Splits the list of periods in MuhurtaArray wherever a time-stamped record from a binary table
 * falls inside one, and carries values forward from period to period. Each entry's MuDayNum is the
 * end of its period. SetFromThreeTable and SetSayanRasiFromN4 follow one pattern: decode the first
 * record into entry 0, then walk the entries, inserting a copy at each record date and decoding
 * the next record into the entry after that split. SetRekhaPoints builds a parallel VivahArray
 * with one entry per period and fills ten Rekhaye flags from the check methods, with RA_MrityuBaan
 * adding one flag and sometimes more splits; it then turns the flags into marks out of 20. RA_Vedh
 * keeps run state in the class fields auxByte1, auxByte2, rowIndex and auxFlag, so those fields
 * must be reset and rows visited in index order. SetRejectedArray groups consecutive periods by
 * Vaar into DataTable rows and can sort those rows by percentage.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DallaRa
{
    //*****************************************
    //                               MUHURTA PROCESS
    //*****************************************

    /// <summary>
    /// This file contains functions which are used in Muhurta Calculation. The basic idea behind Muhurta Calculations is to play with the arrays:
    /// 
    /// This process works as followes. First we seperate complete data into Days. then smaller part Mahurta into periods and perform all the caleculations on the Muhurta Array. after all operations the data is recieved back in the DataTable.
    /// </summary>
    public partial class MuhurtaProcess
    {
        //*****************************************
        //                               SET FROM TABLE N3
        //*****************************************
        void SetFromThreeTable()
        {
            // Decodes the table-3 bytes for planet slots 3 to 9 into MuhurtaArray and splits
            // periods at each record date. The first record found for MuFromDate..MuToDate goes
            // into entry 0. After that, each record's Date becomes a new period boundary: the
            // entry before the boundary keeps the values it already holds, and the entry after it
            // takes the next record's values. Cntr is kept equal to the last index as entries are
            // inserted.
            byte degree, Nakshatraa;
            byte remainder;
            int i = 0;

            // If no record is found for the range, MuhurtaArray is left unchanged.
            if (binaryFile.ReadForward(3, MuFromDate, MuToDate))
            {
                for (int k = 3; k <= 9; k++)
                {
                    MuhurtaArray[i].CombustFromTable[k] = 0;
                    MuhurtaArray[i].Retro[k] = 0;
                    // Each packed byte carries a combust flag (+72), a retro flag (+36) and a
                    // position from 0 to 35. Example: 80 is combust and is reduced to 8, which is
                    // not retro; remainder 8 then gives Rasi 2 and Nakshatra 8 - 2 + 0 = 6. The
                    // reduction is written back into the record buffer.
                    if (binaryFile.N3TD.SRNP[k] >= 72)
                    {
                        MuhurtaArray[i].CombustFromTable[k] = 1;
                        binaryFile.N3TD.SRNP[k] = (byte)(binaryFile.N3TD.SRNP[k] - 72);
                    }
                    // Only the retro flag is read here, because the 36 is removed by the modulo
                    // below. For example, 50 gives Retro 1 and remainder 14, which is Rasi 4 and
                    // Nakshatra 14 - 4 + 1 = 11.
                    if (binaryFile.N3TD.SRNP[k] >= 36)
                    {
                        MuhurtaArray[i].Retro[k] = 1;
                    }

                    remainder = (byte)(binaryFile.N3TD.SRNP[k] % 36);
                    degree = (byte)(remainder / 3); // this is giving rasi no.
                    // Each block of three positions shares one Rasi, and every fourth Rasi adds
                    // one back, so the result stays in 0..26. The largest remainder, 35, gives 35
                    // - 11 + 2 = 26.
                    Nakshatraa = (byte)(remainder - degree + (degree / 4)); // this is giving the Nakshatra number
                    MuhurtaArray[i].Nakshatra[k] = Nakshatraa;
                    MuhurtaArray[i].Rasi[k] = degree;
                }
                i = 0;
                // Cntr grows with each insertion and the bound is re-read on every pass, so the
                // walk also covers the inserted entries.
                while (i <= Cntr)
                {
                    // A record date at or before this entry's end splits it. An equal date still
                    // inserts, giving two entries with the same MuDayNum.
                    if (binaryFile.N3TD.Date <= MuhurtaArray[i].MuDayNum)
                    {
                        // The copy goes in at i and takes the record date as its end, so it keeps
                        // the current values up to the boundary. The original, now at i + 1, is
                        // the part after the boundary.
                        MuhurtaArray.Insert(i, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[i]));
                        MuhurtaArray[i].MuDayNum = binaryFile.N3TD.Date;
                        // i now points at the original entry, which receives the next record's
                        // values.
                        i++;
                        Cntr++;

                        // When the table has no more records, the remaining entries keep whatever
                        // values they already hold.
                        if (!binaryFile.ReadForward(3))
                        { return; }

                        for (int k = 3; k <= 9; k++)
                        {
                            MuhurtaArray[i].CombustFromTable[k] = 0;
                            MuhurtaArray[i].Retro[k] = 0;
                            if (binaryFile.N3TD.SRNP[k] >= 72)
                            {
                                MuhurtaArray[i].CombustFromTable[k] = 1;
                                binaryFile.N3TD.SRNP[k] = (byte)(binaryFile.N3TD.SRNP[k] - 72);
                            }
                            if (binaryFile.N3TD.SRNP[k] >= 36)
                            {
                                MuhurtaArray[i].Retro[k] = 1;
                            }
                            remainder = (byte)(binaryFile.N3TD.SRNP[k] % 36);
                            degree = (byte)(remainder / 3);
                            Nakshatraa = (byte)(remainder - degree + (degree / 4));
                            MuhurtaArray[i].Nakshatra[k] = Nakshatraa;
                            MuhurtaArray[i].Rasi[k] = degree;
                        }
                        // Together with the i++ below, this leaves i on the same entry, so the
                        // newly read record is compared against it again. Several record dates
                        // inside one period therefore split it several times.
                        i--;
                    }
                    else // continue by incrementing to the next value
                    {
                        // With no split here, the values are carried forward to the next entry.
                        // This is how entries that were not decoded directly receive the latest
                        // record's values. The last entry has no successor, so nothing is carried
                        // from it.
                        if (i < Cntr)
                        {
                            for (int k = 3; k <= 9; k++)
                            {
                                MuhurtaArray[i + 1].Retro[k] = MuhurtaArray[i].Retro[k];
                                MuhurtaArray[i + 1].CombustFromTable[k] = MuhurtaArray[i].CombustFromTable[k];
                                MuhurtaArray[i + 1].Nakshatra[k] = MuhurtaArray[i].Nakshatra[k];
                                MuhurtaArray[i + 1].Rasi[k] = MuhurtaArray[i].Rasi[k];
                            }
                        }
                    }

                    i++;
                }
            }
        }

        //*****************************************
        //                               SET SAYAN RASI FROM TABLE N4
        //*****************************************
        void SetSayanRasiFromN4()
        {
            // Uses the same read, split and carry pattern as SetFromThreeTable, but fills
            // Rasi_Sayan from the table-4 sun longitude. The whole step is skipped when
            // mmSuninSign_Sayan[12] equals 4.
            double zz;
            int i;
            int Rasiint;
            if (mmSuninSign_Sayan[12] != 4)
            {
                zz = 0;
                i = 0;

                if (binaryFile.ReadForward(4, MuFromDate, MuToDate))
                {
                    // The sign index depends only on SunDeg, so slots 1 to 9 all receive the same
                    // value.
                    for (byte p = 1; p < 10; p++)
                    {
                        zz = Astronomy.Modulo(binaryFile.N4TD.SunDeg, 360);
                        // For a longitude from 0 up to 360, floor(zz / 30) gives 0..11, and the -1
                        // moves it one sign back, with -1 wrapping to 11. Example: 45 degrees
                        // gives 1 - 1 = 0, while 10 degrees gives -1, which is stored as 11.
                        Rasiint = (int)(System.Math.Floor(zz / 30) - 1);

                        if (Rasiint < 0)
                        {
                            Rasiint = 11;
                        }
                        MuhurtaArray[i].Rasi_Sayan[p] = (byte)Rasiint;
                    }
                    i = 0;
                    while (i <= Cntr)
                    {
                        // A record date at or before this entry's end inserts a copy ending at
                        // that date, exactly as in the table-3 merge.
                        if (binaryFile.N4TD.Date <= MuhurtaArray[i].MuDayNum)
                        {
                            MuhurtaArray.Insert(i, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[i]));
                            MuhurtaArray[i].MuDayNum = binaryFile.N4TD.Date;
                            i++;
                            Cntr++;

                            if (!binaryFile.ReadForward(4))
                            { return; }

                            for (byte p = 1; p < 10; p++)
                            {
                                zz = Astronomy.Modulo(binaryFile.N4TD.SunDeg, 360);
                                Rasiint = (int)(System.Math.Floor(zz / 30) - 1);

                                if (Rasiint < 0)
                                {
                                    Rasiint = 11;
                                }
                                MuhurtaArray[i].Rasi_Sayan[p] = (byte)Rasiint;
                            }
                            // Stays on the same entry so the next record is tested against it
                            // again.
                            i--;
                        }
                        else // continue by incrementing to the next value
                        {
                            // Carries the sign forward so later entries inherit it until a newer
                            // record splits them.
                            if (i < Cntr)
                            {
                                for (byte p = 1; p < 10; p++)
                                {
                                    MuhurtaArray[i + 1].Rasi_Sayan[p] = MuhurtaArray[i].Rasi_Sayan[p];
                                }
                            }
                        }

                        i++;
                    }
                }
            }
        }




        #region code of Vivah

        //*****************************************
        //                               CALCULATE REKHA POINTS OF VIVAH MUHURTA
        //*****************************************
        void SetRekhaPoints()
        {
            // Counts the checks one period fails in this pass. RA_Vedh updates RekhaTotal itself
            // because it can mark earlier rows.
            byte TempFacter=0;

            // rowIndex, auxByte1 and auxByte2 hold RA_Vedh's run state across rows and must be
            // reset before its first call. Zero never equals a 1-based nakshatra, so the first row
            // always starts a new run.
            rowIndex = 0;
            auxByte1 = 0;
            auxByte2 = 0;


            //make VivahArray of the NO OF CNT DAYS
            VivahArray = new List<_VivahArray>(); //each Cntr will beindex for each day.
            // One template entry plus Cntr inserted copies gives Cntr + 1 entries, one for each
            // MuhurtaArray index from 0 to Cntr.
            VivahArray.Add(new _VivahArray());

            //note first VivahArray.count=1 and not 0. hence equate it to the 'Cntr' & not'Cntr+1'
            for (short ti = 1; ti <= Cntr; ti++)
            {
                VivahArray.Insert(1, AccessingBinaryFile.CopyVivahArrayObject(VivahArray[0]));
            }

            VivahArray.TrimExcess();
            // Row s of VivahArray scores MuhurtaArray[s]. At this stage a Rekhaye flag of 1 means
            // a failed check: 0 Dinmilan, 1 Vedh, 2 Rasiswami, 3 Mahendra, 4 Sadesati, 5
            // MrityuBaan, 6 Riyam, 7 Panchak, 8 KrantiSamya or Nadi, 9 Gandmool.
            for (int s = 0; s <= Cntr; s++)
            {
                TempFacter = 0;

                // Nakshatra values are stored 0-based, while the checks take them 1-based, so
                // 0..26 becomes 1..27. The letters map slots 1 to 9 as d, f, n, e, g, q, h, p, o;
                // f (slot 2) is the reference that Dinmilan, Rasiswami, Mahendra and Sadesati
                // compare the other slots against.
                byte d = (byte)(MuhurtaArray[s].Nakshatra[1] + 1);
                byte f = (byte)(MuhurtaArray[s].Nakshatra[2] + 1);
                byte n = (byte)(MuhurtaArray[s].Nakshatra[3] + 1);
                byte e = (byte)(MuhurtaArray[s].Nakshatra[4] + 1);
                byte g = (byte)(MuhurtaArray[s].Nakshatra[5] + 1);
                byte q = (byte)(MuhurtaArray[s].Nakshatra[6] + 1);
                byte h = (byte)(MuhurtaArray[s].Nakshatra[7] + 1);
                byte p = (byte)(MuhurtaArray[s].Nakshatra[8] + 1);
                byte o = (byte)(MuhurtaArray[s].Nakshatra[9] + 1);

                //the dosh vector will have all the index of planets with dosh
                DoshVector = new byte[10];
                // DoshVector is rebuilt before each check because every check fills it from index
                // 1 upward with the slot numbers that matched. Only the first three matches are
                // copied into RekhaPlanet, three slots per check.
                if (RA_Dinmilan(d, n, e, g, q, h, p, f))
                {
                    TempFacter = 1;
                    VivahArray[s].Rekhaye[0] = 1;
                    VivahArray[s].RekhaPlanet[0] = DoshVector[1];
                    VivahArray[s].RekhaPlanet[1] = DoshVector[2];
                    VivahArray[s].RekhaPlanet[2] = DoshVector[3];
                }

                // Vedh runs for every row whatever the other results are, and it writes Rekhaye[1]
                // and RekhaTotal directly.
                RA_Vedh(f, (byte)(MuhurtaArray[s].Yoga + 1), s);
                
                DoshVector = new byte[10];
                // Fails when another slot shares the nakshatra of slot 2.
                if (RA_Rasiswami(d, n, e, g, q, h, p, o, f, (byte)(MuhurtaArray[s].Rasi[2] + 1)))
                {
                    TempFacter++;
                    VivahArray[s].Rekhaye[2] = 1;
                    VivahArray[s].RekhaPlanet[3] = DoshVector[1];
                    VivahArray[s].RekhaPlanet[4] = DoshVector[2];
                    VivahArray[s].RekhaPlanet[5] = DoshVector[3];
                }

                DoshVector = new byte[10];
                if (RA_Mahendra(d, n, e, g, q, h, p, f))
                {
                    TempFacter++;
                    VivahArray[s].Rekhaye[3] = 1;
                    VivahArray[s].RekhaPlanet[6] = DoshVector[1];
                    VivahArray[s].RekhaPlanet[7] = DoshVector[2];
                    VivahArray[s].RekhaPlanet[8] = DoshVector[3];
                }

                DoshVector = new byte[10];
                if (RA_Sadesati(d, n, e, g, q, h, p, o, f))
                {
                    TempFacter++;
                    VivahArray[s].Rekhaye[4] = 1;
                    VivahArray[s].RekhaPlanet[9] = DoshVector[1];
                    VivahArray[s].RekhaPlanet[10] = DoshVector[2];
                    VivahArray[s].RekhaPlanet[11] = DoshVector[3];
                }

                // Riyam compares slots 1 and 2 but only for certain yoga numbers.
                if (Riyam(d, f, (byte)(MuhurtaArray[s].Yoga + 1)))
                {
                    TempFacter++;
                    VivahArray[s].Rekhaye[6] = 1;
                }

                // Panchak counts from the nakshatra of slot 1 to that of slot 2.
                if (Panchak(d, f))
                {
                    TempFacter++;
                    VivahArray[s].Rekhaye[7] = 1;
                }

                // Flag 8 normally copies the precomputed KrantiSamya value. When
                // mmSpecialCheck[12] equals 4, the Nadi pairing of the Rasi of slots 1 and 2 is
                // used instead.
                if (mmSpecialCheck[12] != 4)
                {
                    VivahArray[s].Rekhaye[8] = MuhurtaArray[s].KrantiSamya;
                    if (MuhurtaArray[s].KrantiSamya == 1)
                    {
                        TempFacter++;
                    }
                }
                else
                {
                    if (NadiCheck((byte)(MuhurtaArray[s].Rasi[1] + 1), (byte)(MuhurtaArray[s].Rasi[2] + 1)))
                    {
                        TempFacter++;
                        VivahArray[s].Rekhaye[8] = 1;
                    }
                }

                // A tithi above 15 is folded into 1..15 so both halves use the same Gandmool
                // table; for example, 21 becomes 6.
                byte tithiNum = MuhurtaArray[s].Tithi;
                if (tithiNum > 15)
                {
                    tithiNum -= 15;
                }

                if (RA_Gandmool((byte)(MuhurtaArray[s].Rasi[1] + 1), tithiNum))
                {
                    TempFacter++;
                    VivahArray[s].Rekhaye[9] = 1;
                }

                // += keeps any increments RA_Vedh has already made for this row.
                VivahArray[s].RekhaTotal += TempFacter;

            }

            // Runs after every row is scored because it may insert new periods into both lists and
            // raise Cntr. The inversion loop below therefore uses the updated Cntr.
            RA_MrityuBaan();
            for (int s = 0; s <= Cntr; s++)
            {
                for (short k = 0; k < 10; k++)//0 to 9
                {
                    // Flags are inverted so that Rekhaye marks passed checks rather than failed
                    // ones.
                    if (VivahArray[s].Rekhaye[k] == 1)
                    {
                        VivahArray[s].Rekhaye[k] = 0;
                    }
                    else
                    {
                        VivahArray[s].Rekhaye[k] = 1;
                    }
                }

                // RekhaTotal becomes the number of passed checks out of ten. Example: three failed
                // checks give 7, worth 14 of the 20 marks in slot 62; six failed checks give 4,
                // which leads to rejection below.
                VivahArray[s].RekhaTotal = (byte)(10 - VivahArray[s].RekhaTotal);

                //the points for Rekha Cnt as well as Vedh.
                MuhurtaArray[s].MaxMarks[62] = 20;
                MuhurtaArray[s].Marks[62] = (byte)(VivahArray[s].RekhaTotal * 2);
                // FlagRej[62] is 3 by default. It is 2 when mmVivahSpecial[0] or [4] equals 1, and
                // that branch wins even with a low total. Otherwise it is 1 when fewer than five
                // checks pass.
                MuhurtaArray[s].FlagRej[62] = 3;// further


                if ((mmVivahSpecial[0] == 1) || (mmVivahSpecial[4] == 1))
                {
                    MuhurtaArray[s].FlagRej[62] = 2;
                }
                else if (VivahArray[s].RekhaTotal < 5)
                {
                    MuhurtaArray[s].FlagRej[62] = 1;// reject
                }

            }
        }

        //*****************************************
        //                               CHECK FOR MARTYUBANA
        //*****************************************
        void RA_MrityuBaan()
        {
            // Sets Rekhaye[5] and increments RekhaTotal for periods inside a MrityuBaan window.
            // When mmVivahSpecial[4] equals 4, windows are read from table 2 and periods are split
            // at their edges. Otherwise, unless mmVivahSpecial[3] equals 4, each period's own
            // MrityuBaan flag is used.
            int s;
            double BoundedlyTeertitoori = 0;

            if (mmVivahSpecial[4] == 4)
            {
                binaryFile.ReadForward(2, MuFromDate, MuToDate);

                // Remembers the table-2 record position so the reader is restored after the scan,
                // wherever the loop stops.
                long getbackto;
                getbackto = binaryFile.CurrRec;

                s = 0;
                // The scan stops at the last period's end, and this bound is taken before any
                // insertion.
                BoundedlyTeertitoori = MuhurtaArray[Cntr].MuDayNum;

                // When the first record's SunDeg % 30 % 9 equals 2, the periods from the start up
                // to that record's date are marked. The period containing that date is split, and
                // its earlier part is marked as well.
                if (((binaryFile.N2TD.SunDeg % 30) % 9) == 2)
                {
                    while ((s <= Cntr) && (binaryFile.N2TD.Date > MuhurtaArray[s].MuDayNum))
                    {
                        VivahArray[s].Rekhaye[5] = 1;
                        VivahArray[s].RekhaTotal = (byte)(VivahArray[s].RekhaTotal + 1);
                        s++;
                    }
                    //if they are at the end then:
                    if (s < Cntr + 1)
                    {
                        // The copy at s ends at the record date and is the marked part; the
                        // original after it stays unmarked.
                        MuhurtaArray.Insert(s, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[s]));
                        MuhurtaArray[s].MuDayNum = binaryFile.N2TD.Date;

                        VivahArray.Insert(s, AccessingBinaryFile.CopyVivahArrayObject(VivahArray[s]));
                        VivahArray[s].Rekhaye[5] = 1;
                        VivahArray[s].RekhaTotal = (byte)(VivahArray[s].RekhaTotal + 1);
                        s++;
                        Cntr++;
                    }
                }

                // A record whose remainder is 1 opens a window. The period containing its date is
                // split, the next record is read as the closing edge, the periods up to that edge
                // are marked, and the period containing the edge is split again.
                while (binaryFile.N2TD.Date < BoundedlyTeertitoori)
                {
                    if (((binaryFile.N2TD.SunDeg % 30) % 9) == 1)
                    {
                        // The outer condition keeps the record date below the last period's end,
                        // so this walk stops at or before the last entry.
                        while (binaryFile.N2TD.Date > MuhurtaArray[s].MuDayNum)
                        {
                            s++;
                        }

                        // The copy before the opening edge is not marked here; its VivahArray copy
                        // keeps the flags of the period it came from.
                        MuhurtaArray.Insert(s, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[s]));
                        MuhurtaArray[s].MuDayNum = binaryFile.N2TD.Date;
                        VivahArray.Insert(s, AccessingBinaryFile.CopyVivahArrayObject(VivahArray[s]));
                        s++;
                        Cntr++;

                        //else until  got to next mrityu bana
                        if (!binaryFile.ReadForward(2))
                        { break; }

                        // Every period ending before the closing record's date lies inside the
                        // window and is marked.
                        while ((s <= Cntr) && (binaryFile.N2TD.Date > MuhurtaArray[s].MuDayNum))
                        {
                            VivahArray[s].Rekhaye[5] = 1;
                            VivahArray[s].RekhaTotal += 1;
                            s++;
                        }
                        //if they are at the end then:
                        if (s < Cntr + 1)
                        {
                            MuhurtaArray.Insert(s, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[s]));
                            MuhurtaArray[s].MuDayNum = binaryFile.N2TD.Date;
                            VivahArray.Insert(s, AccessingBinaryFile.CopyVivahArrayObject(VivahArray[s]));
                            VivahArray[s].Rekhaye[5] = 1;
                            VivahArray[s].RekhaTotal += 1;
                            s++;
                            Cntr++;
                        }
                    }

                    // Moves to the next record whether or not this one opened a window.
                    if (!binaryFile.ReadForward(2))
                    { break; }
                }//end of while
                binaryFile.SetPosToRecordNo(getbackto, 2);
            }
            else if (mmVivahSpecial[3] != 4)
            {
                // When table 2 is not scanned, each period's precomputed MrityuBaan flag is used
                // directly, with no splitting.
                for (s = 0; s <= Cntr; s++)
                {
                    if (MuhurtaArray[s].MrityuBaan == 1)
                    {
                        VivahArray[s].Rekhaye[5] = 1;
                        VivahArray[s].RekhaTotal = (byte)(VivahArray[s].RekhaTotal + 1);
                    }
                }
            }
        }


        //*****************************************
        //                               RUN DINMILAN
        //*****************************************
        bool RA_Dinmilan(byte ms1, byte ms2, byte ms3, byte ms4, byte ms5, byte ms6, byte ms7, byte ms8)
        {
            // Fails when a slot sits at a set inclusive count from ms8, counted around 27; for ms3
            // and ms5 the count runs from ms8 to the slot. Example: ms1 = 5 and ms8 = 16 give (16
            // - 5) + 1 = 12, which records code 1. As called from SetRekhaPoints, the codes stored
            // in DoshVector are the Nakshatra slot numbers the arguments came from.
            byte LKjunk0 = 0;
            bool LKbl1 = false;
            LKjunk0 = 0;

            if ((Astronomy.Modulo(ms8 - ms1, 27)) + 1 == 12)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 1;
            }
            if ((Astronomy.Modulo(ms8 - ms2, 27)) + 1 == 3)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 3;
            }
            if ((Astronomy.Modulo(ms3 - ms8, 27)) + 1 == 7)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 4;
            }

            if ((Astronomy.Modulo(ms8 - ms4, 27)) + 1 == 6)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 5;
            }

            if ((Astronomy.Modulo(ms5 - ms8, 27)) + 1 == 5)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 6;
            }
            if ((Astronomy.Modulo(ms8 - ms6, 27)) + 1 == 8)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 7;
            }

            if ((Astronomy.Modulo(ms8 - ms7, 27)) + 1 == 9)
            {

                LKbl1 = true;
                DoshVector[++LKjunk0] = 8;
            }

            return LKbl1;
        }


        //*****************************************
        //                               RUN VEDHA
        //*****************************************
        void RA_Vedh(byte ms1, byte ms2, int i)
        {
            // auxByte1 is the slot-2 nakshatra of the current run, rowIndex is the run's first
            // row, auxByte2 is the previous row's yoga, and auxFlag records whether the run
            // already has a Vedh. A new nakshatra starts a new run, while a row that continues a
            // run already holding a Vedh is marked at once.
            if (auxByte1 != ms1)
            {
                auxByte1 = ms1;
                rowIndex = i;
                auxFlag = false;
            }
            //first check the vedh and set the 'f' accordingly
            else if (auxFlag == true)
            {
                VivahArray[i].RekhaTotal++;
                VivahArray[i].Rekhaye[1] = 1;
            }

            //bool flage is for seperate vedh where both the element are in q prosess. movingg up and down..


            if (auxByte2 != ms2)
            {

                // When the yoga changes and the yoga that just ended is in this list, every row of
                // the current run from rowIndex to i is marked, and later rows of the same run are
                // marked as they arrive. Example: rows 4 to 7 share a nakshatra and the yoga
                // changes from 14 at row 7, so rows 4 to 7 are marked.
                if ((auxByte2 == 14) || (auxByte2 == 22) || (auxByte2 == 9) || (auxByte2 == 10) || (auxByte2 == 17) || (auxByte2 == 27))
                {
                    for (int Cou = rowIndex; Cou <= i; Cou++)
                    {
                        VivahArray[Cou].RekhaTotal++;
                        VivahArray[Cou].Rekhaye[1] = 1;
                        auxFlag = true;
                    }
                }
                auxByte2 = ms2;
            }
        }


        //*****************************************
        //                               RUN RASISWAMI
        //*****************************************
        bool RA_Rasiswami(byte ms1, byte ms2, byte ms3, byte ms4, byte ms5, byte ms6, byte ms7, byte ms8, byte ms9, byte ms10)
        {
            // Fails when any other slot shares the nakshatra of ms9. Every match is recorded in
            // DoshVector from index 1, up to eight codes.
            byte LKjunk = 0;

            if ((ms1 != ms9) && (ms2 != ms9) && (ms3 != ms9) && (ms4 != ms9) && (ms5 != ms9) && (ms6 != ms9) && (ms7 != ms9) && (ms8 != ms9))
            {
                return false;
            }

            if (ms1 == ms9)
            {
                DoshVector[++LKjunk] = 1;
            }
            if (ms2 == ms9)
            {
                DoshVector[++LKjunk] = 3;
            }
            if (ms3 == ms9)
            {
                DoshVector[++LKjunk] = 4;
            }
            if (ms4 == ms9)
            {
                DoshVector[++LKjunk] = 5;
            }
            if (ms5 == ms9)
            {
                DoshVector[++LKjunk] = 6;
            }
            if (ms6 == ms9)
            {
                DoshVector[++LKjunk] = 7;
            }
            if (ms7 == ms9)
            {
                DoshVector[++LKjunk] = 8;
            }
            if (ms8 == ms9)
            {
                DoshVector[++LKjunk] = 9;
            }
            return true;
        }


        //*****************************************
        //                               RUN MAHENDRA
        //*****************************************
        bool RA_Mahendra(byte ms1, byte ms2, byte ms3, byte ms4, byte ms5, byte ms6, byte ms7, byte ms8)
        {
            byte LKjunk0 = 0;
            bool LKbl1 = false;
            LKjunk0 = 0;

            // This table is indexed by the 1-based nakshatra ms8, and index 0 is not reached for
            // values 1..27. The entry read is the single nakshatra a slot must hold to fail this
            // check.
            byte[] ChkArr = { 0, 11, 17, 16, 0, 21, 20, 19, 18, 23, 22, 1, 27, 26, 25, 24, 3, 2, 8, 7, 6, 5, 10, 9, 15, 14, 13, 12 };

            byte LKjunk = ChkArr[ms8];

            if (ms1 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 1;
            }
            if (ms2 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 3;
            }
            if (ms3 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 4;
            }
            if (ms4 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 5;
            }
            if (ms5 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 6;
            }
            if (ms6 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 7;
            }


            if (ms7 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 8;
            }

            return LKbl1;
        }


        //*****************************************
        //                               RUN SADESATI
        //*****************************************
        bool RA_Sadesati(byte ms1, byte ms2, byte ms3, byte ms4, byte ms5, byte ms6, byte ms7, byte ms8, byte ms9)
        {
            bool LKbl1 = false;
            byte LKjunk0 = 0;

            // The target is 13 places after ms9, wrapped into 1..27. Example: ms9 = 20 gives 32 %
            // 27 + 1 = 6, and ms9 = 15 gives 27 % 27 + 1 = 1.
            byte LKjunk = (byte)((ms9 + 12) % 27 + 1);
            if (ms1 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 1;
            }
            if (ms2 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 3;
            }
            if (ms3 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 4;
            }
            if (ms4 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 5;
            }
            if (ms5 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 6;
            }
            if (ms6 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 7;
            }

            if (ms7 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 8;
            }
            if (ms8 == LKjunk)
            {
                LKbl1 = true;
                DoshVector[++LKjunk0] = 9;
            }

            return LKbl1;

        }


        //*****************************************
        //                               CHECK RIYAM
        //*****************************************
        bool Riyam(byte ms1, byte ms2, byte ms3)
        {
            // Only these yoga numbers can trigger the check.
            if ((ms3 == 1) || (ms3 == 15) || (ms3 == 19) || (ms3 == 6) || (ms3 == 9) || (ms3 == 13) || (ms3 == 27) || (ms3 == 17))
            {
                // Values above 21 move up by one so both numbers sit on a 28-place scale before
                // the parity test. Example: ms1 = 3 and ms2 = 7 give 4 + 1 = 5, which is odd, so
                // the result is true; ms2 = 8 gives 6, which is false.
                if (ms2 > 21)
                {
                    ms2++;
                }
                if (ms1 > 21)
                {
                    ms1++;
                }
                if ((Astronomy.Modulo(((Astronomy.Modulo(ms2 - ms1, 28)) + 1), 2)) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        //*****************************************
        //                               CHECK PANCHAK
        //*****************************************
        bool Panchak(byte ms1, byte ms2)
        {
            // Takes the inclusive count from ms1 to ms2 around 27 and fails for the listed counts.
            // Example: ms1 = 10 and ms2 = 14 give 5, which is a match.
            int LKjunk1 = (int)(Astronomy.Modulo(System.Convert.ToDouble(ms2 - ms1), 27) + 1);
            if ((LKjunk1 == 5) || (LKjunk1 == 7) || (LKjunk1 == 8) || (LKjunk1 == 10) || (LKjunk1 == 14) || (LKjunk1 == 15) || (LKjunk1 == 18) || (LKjunk1 == 19) || (LKjunk1 == 21) || (LKjunk1 == 22) || (LKjunk1 == 23) || (LKjunk1 == 24) || (LKjunk1 == 25))
            {
                return true;
            }
            return false;
        }


        //*****************************************
        //                               CHECK NADI SAME OR NOT
        //*****************************************
        bool NadiCheck(byte ms1, byte ms2)
        {
            // True for the six sign pairs 1-5, 2-10, 3-9, 4-8, 6-12 and 7-11, in either order.
            if (((ms1 == 1) && (ms2 == 5)) || ((ms1 == 5) && (ms2 == 1)) || ((ms1 == 2) && (ms2 == 10)) || ((ms1 == 10) && (ms2 == 2)) || ((ms1 == 3) && (ms2 == 9)) || ((ms1 == 9) && (ms2 == 3)) || ((ms1 == 4) && (ms2 == 8)) || ((ms1 == 8) && (ms2 == 4)) || ((ms1 == 6) && (ms2 == 12)) || ((ms1 == 12) && (ms2 == 6)) || ((ms1 == 7) && (ms2 == 11)) || ((ms1 == 11) && (ms2 == 7)))
            {
                return true;
            }
            return false;
        }
        //*****************************************
        //                               CHECK GANDMOOL
        //*****************************************
        bool RA_Gandmool(byte ms1, byte ms2)
        {
            // Tests one Rasi number against the folded tithi: Rasi 1 or 4 with tithi 6, 2 or 11
            // with 4, 3 or 6 with 8, 5 or 8 with 10, 7 or 10 with 12, and 9 or 12 with 2. Because
            // && binds tighter than ||, each pair is tested as a unit.
            if (((ms1 == 1) || (ms1 == 4)) && (ms2 == 6) || ((ms1 == 2) || (ms1 == 11)) && (ms2 == 4) || ((ms1 == 3) || (ms1 == 6)) && (ms2 == 8) || ((ms1 == 5) || (ms1 == 8)) && (ms2 == 10) || ((ms1 == 7) || (ms1 == 10)) && (ms2 == 12) || ((ms1 == 9) || (ms1 == 12)) && (ms2 == 2))
            {
                return true;
            }
            return false;
        }
        //*****************************************
        //                               CHECK DIRECT RASI
        //*****************************************
        bool DirectRasiCheck(byte ms1, byte ms2)
        {
            // Takes the inclusive count from ms1 to ms2 wrapped at 27 and returns true for 1..5
            // and 14..21. Example: ms1 = 3 and ms2 = 20 give 18, which is true.
            int LKjunk1 = (int)(Astronomy.Modulo(System.Convert.ToDouble(ms2 - ms1), 27) + 1);
            if ((LKjunk1 >= 1) && (LKjunk1 <= 5) || (LKjunk1 >= 14) && (LKjunk1 <= 21))
            {
                return true;
            }
            return false;
        }
        //*****************************************
        //                               CHECK TRINE RASI
        //*****************************************
        bool TrineRasiCheck(byte ms1, byte ms2)
        {
            // Uses the same count and returns true for 1..7 and 19..27, false for 8..18. Example:
            // ms1 = 2 and ms2 = 12 give 11, which is false.
            int LKjunk1 = (int)(Astronomy.Modulo(System.Convert.ToDouble(ms2 - ms1), 27) + 1);
            if ((LKjunk1 >= 1) && (LKjunk1 <= 7) || (LKjunk1 >= 19) && (LKjunk1 <= 27))
            {
                return true;
            }
            return false;
        }
        //*****************************************
        //                               CHECK SENSE RASI
        //*****************************************
        bool SenseRasiCheck(byte ms1, byte ms2)
        {
            int LKjunk1 = (int)(Astronomy.Modulo(System.Convert.ToDouble(ms2 - ms1), 27) + 1);
            // True only for the counts 5, 7, 9, 12, 19 and 26. For example, ms1 = 1 and ms2 = 9
            // give 9, which is true.
            if ((LKjunk1 == 5) || (LKjunk1 == 7) || (LKjunk1 == 9) || (LKjunk1 == 12) || (LKjunk1 == 19) || (LKjunk1 == 26))
            {
                return true;
            }
            return false;
        }


        #endregion

        //*****************************************
        //                                SET REJECTED ARRAY
        //*****************************************
        void SetRejectedArray(byte ms1, ref System.Data.DataTable ms2)
        {
            // Writes one row for each run of consecutive periods sharing a Vaar: date, Vaar, start
            // time, end time, percentage marks, and a flag that is 0 when the run has an accepted
            // period and 1 when it has none. With ms1 = 0 every run is written; with any other
            // value only runs that have an accepted period are written; with 2 the rows are also
            // sorted by marks and cut to the top 12. Entry 0 serves only as the start boundary of
            // entry 1.
            DtType DtTy;
            DtTy.Day = 0;
            DtTy.Month = 0;
            DtTy.Year = 0;

            TmType TmTy;
            TmTy.Hour = 0;
            TmTy.Minute = 0;
            TmTy.Second = 0;
            // Clear removes the rows but keeps the columns, which Clone below copies into
            // dtSorted.
            ms2.Clear();

            DataRow DtRw;
            DataTable dtSorted = ms2.Clone();
            List<int> lstMarks = new List<int>();
            List<int> lstIndex = new List<int>();

            // LKjunk1 is the run's Vaar, LKLii the best Points seen, LKLLii the TotMaxMarks at
            // that entry, LKjunk2 stays 1 until an accepted period appears, and LKjunk3 records
            // whether the run's start time has been fixed.
            byte LKjunk1 = 0;
            int LKLii = 0;
            int LKLLii = 0;
            byte LKjunk2 = 0;
            byte LKjunk3 = 0;


            DtTy.NumToDateType(MuhurtaArray[1].MuDayNum);
            string LKStr1 = DtTy.DateToStr();
            LKjunk1 = MuhurtaArray[1].Vaar;
            LKLii = MuhurtaArray[1].Points;
            LKLLii = TotMaxMarks[1];

            LKjunk2 = 1;
            // LKPre and LKAftr are the day numbers of the run's start and end, since a period
            // starts at the previous entry's MuDayNum.
            double LKPre = (MuhurtaArray[0].MuDayNum);
            double LKAftr = (0);
            // Entry 1 belongs to the initial run, so the loop visits it again with the same Vaar.
            for (ushort LKj = 1; LKj < MuhurtaArray.Count; LKj++)
            {
                if (LKjunk1 == MuhurtaArray[LKj].Vaar)
                {
                    // A FlagReject below 1 means the period is accepted. The first accepted period
                    // fixes the start and each later one moves the end, so the written span runs
                    // from the first accepted start to the last accepted end.
                    if ((MuhurtaArray[LKj].FlagReject) < 1)
                    {
                        LKjunk2 = 0;
                        if (LKjunk3 == 0)
                        {
                            LKPre = MuhurtaArray[LKj - 1].MuDayNum;
                            LKjunk3 = 1;
                        }
                        LKAftr = (MuhurtaArray[LKj].MuDayNum);
                        if (LKLii < MuhurtaArray[LKj].Points)
                        {
                            LKLii = MuhurtaArray[LKj].Points;
                            LKLLii = TotMaxMarks[LKj];
                        }
                    }
                    else
                    {
                        // While nothing in the run has been accepted, the end follows the latest
                        // period, so an unaccepted run that gets written spans the whole run.
                        if ((LKjunk2 == 1))
                        {
                            LKAftr = (MuhurtaArray[LKj].MuDayNum);
                        }
                    }

                }
                else
                {
                    // A change of Vaar closes the run, which is written when it has an accepted
                    // period or when ms1 is 0.
                    if (((byte)(LKjunk2) == 0) | ((byte)(ms1) == 0))
                    {
                        DtRw = ms2.NewRow();
                        DtRw[0] = LKStr1;
                        DtRw[1] = LKjunk1;
                        TmTy.NumToTimeType(LKPre);

                        // When the start lies more than 0.5 after the sunrise returned for it and
                        // its clock hour is before noon, the hour is written as 24 or more; for
                        // example, 02:15 becomes 26:15. This makes times after midnight read as a
                        // continuation of the same day. The start is probed 0.0001 later and the
                        // end 0.0001 earlier, so each is measured from inside the period.
                        if (((LKPre - (astronomy.SunRise(LKPre + 0.0001)) > 0.5) & (TmTy.Hour < 12)))
                        {
                            TmTy.Hour = TmTy.Hour + 24;
                        }

                        DtRw[2] = TmTy.TimeToStr();
                        TmTy.NumToTimeType(LKAftr);

                        //if there is a change of sunrise then
                        if (((LKAftr - (astronomy.SunRise(LKAftr - 0.0001)) > 0.5) & (TmTy.Hour < 12)))
                        {
                            TmTy.Hour = TmTy.Hour + 24;
                        }
                        DtRw[3] = TmTy.TimeToStr();

                        // looking for the 'max & absolute max' --- i.e. 'Marks'. & rite it down for ref by the user

                        if (LKLLii != 0)
                        {
                            // Writes the best Points as an integer percentage of its maximum,
                            // truncated; for example, 37 of 80 gives 46. A zero maximum writes "0
                            // " instead.
                            DtRw[4] = (LKLii * 100 / LKLLii).ToString();
                            // lstMarks gains one value for each row added, so index j of lstMarks
                            // matches row j of ms2; the sort below relies on this.
                            lstMarks.Add((LKLii * 100 / LKLLii));
                        }
                        else
                        {
                            DtRw[4] = "0 ";
                            lstMarks.Add(0);
                        }

                        DtRw[5] = (byte)(LKjunk2);
                        ms2.Rows.Add(DtRw);
                    }
                    // Starts a new run at entry LKj. Its start is the previous entry's end, and
                    // its best Points is this entry's value, whether accepted or not.
                    LKjunk3 = 0;
                    DtTy.NumToDateType(MuhurtaArray[LKj].MuDayNum);
                    LKPre = (MuhurtaArray[LKj - 1].MuDayNum);
                    LKAftr = (MuhurtaArray[LKj].MuDayNum);
                    LKStr1 = DtTy.DateToStr();
                    LKjunk1 = MuhurtaArray[LKj].Vaar;
                    LKLii = MuhurtaArray[LKj].Points;
                    LKLLii = TotMaxMarks[LKj];
                    // The LKj-- that follows steps back so the loop's increment visits this entry
                    // again as the first member of the new run.
                    LKjunk2 = 1;
                    //continue loop
                    LKj--;

                }
            }
            // The last run is never closed by a change of Vaar, so it is written here after the
            // loop under the same rules.
            if (((byte)(LKjunk2) == 0) | ((byte)(ms1) == 0)) // 0 to print all, 1 to print only the choice
            {
                DtRw = ms2.NewRow();
                DtRw[0] = LKStr1;
                DtRw[1] = LKjunk1;

                TmTy.NumToTimeType(LKPre);
                if (((LKPre - astronomy.SunRise(LKPre + 0.0001)) > 0.5) && (TmTy.Hour < 12))
                {
                    TmTy.Hour = TmTy.Hour + 24;
                }
                DtRw[2] = TmTy.TimeToStr();
                TmTy.NumToTimeType(LKAftr);

                //if there is a change of sunrise then
                if (((LKAftr - astronomy.SunRise(LKAftr - 0.0001)) > 0.5) && (TmTy.Hour < 12))
                {
                    TmTy.Hour = TmTy.Hour + 24;
                }
                DtRw[3] = TmTy.TimeToStr();

                // looking for the 'max & absolute max' --- i.e. 'Marks'. & rite it down for ref by the user

                if (LKLLii != 0)
                {
                    DtRw[4] = (LKLii * 100 / LKLLii).ToString();
                    lstMarks.Add((LKLii * 100 / LKLLii));

                }
                else
                {
                    DtRw[4] = "0 ";
                    lstMarks.Add(0);
                }

                DtRw[5] = (byte)(LKjunk2);
                ms2.Rows.Add(DtRw);
            }

            //*****************************************
            //      SORT THE MARKS ARRAY  (FOR TOP 12 )
            //*****************************************
            if (ms1 == 2)
            {
                lstMarks.TrimExcess();

                // lstIndex starts as 0..n-1, one entry per row of ms2.
                for (int LKj = 0; LKj < lstMarks.Count; LKj++)
                {
                    lstIndex.Add(LKj);
                }

                lstIndex.TrimExcess();

                //now for Sorting we need it .. the only trick = the corresponding changes should be done in the index list.

                bool LKFlag = true;
                // Bubble sort on marks in descending order, swapping lstIndex in step so it ends
                // up listing ms2 row numbers by falling marks. Swapping only on a strict less-than
                // keeps tied rows in their original order. Example: marks 40, 75, 60 give indices
                // 1, 2, 0.
                while (LKFlag)
                {
                    LKFlag = false;
                    for (int LKj = 0; LKj < (lstMarks.Count - 1); LKj++)
                    {
                        if (lstMarks[LKj] < lstMarks[LKj + 1])
                        {
                            LKFlag = true;

                            LKLii = lstMarks[LKj];
                            lstMarks[LKj] = lstMarks[LKj + 1];
                            lstMarks[LKj + 1] = LKLii;

                            LKLii = lstIndex[LKj];
                            lstIndex[LKj] = lstIndex[LKj + 1];
                            lstIndex[LKj + 1] = LKLii;
                        }
                    }
                }

                //insert it back into the given arrau
                foreach (int LKj in lstIndex)
                {
                    // Rows are copied column by column into dtSorted in sorted order, stopping
                    // once it holds 12.
                    var sT = (ushort)LKj;

                    DtRw = dtSorted.NewRow();

                    DtRw[0] = ms2.Rows[sT][0];
                    DtRw[1] = ms2.Rows[sT][1];
                    DtRw[2] = ms2.Rows[sT][2];
                    DtRw[3] = ms2.Rows[sT][3];
                    DtRw[4] = ms2.Rows[sT][4];
                    DtRw[5] = ms2.Rows[sT][5];
                    dtSorted.Rows.Add(DtRw);

                    if (dtSorted.Rows.Count == 12)
                    {
                        break;
                    }
                }
            }

            if (ms1 == 2)
            {
                ms2.Clear();
                // Because ms2 is passed by ref, the caller's variable now refers to the sorted
                // copy of at most 12 rows.
                ms2 = dtSorted.Copy();
            }
        }
    }
}
