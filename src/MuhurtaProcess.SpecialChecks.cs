/*
 * Marks flags on MuhurtaArray, a list of rows kept in rising MuDayNum order with Cntr as the index
 * of its last used row, by scanning it for calendar conditions. These include changes of weekday
 * and tithi, exact sign and quarter transits read from binaryFile, windows around tithi and
 * nakshatra changes, eclipse days read from the LeoMaster database, thirteen-day fortnights, and
 * lookup-table matches between nakshatra positions. Each block is gated by an mmSpecialCheck,
 * mmEclipse or mmVivahSpecial entry, where the value 4 switches it off, and entry 20 of
 * mmSpecialCheck and entry 4 of the other two switch off a whole group. SpecialWork, Gandaant1 and
 * Gandaant2 insert boundary rows and raise Cntr, so any MuhurtaArray index taken before they run
 * no longer lines up afterward. The field rowIndex serves as a scratch cursor shared by several
 * methods. The two public methods map a date or a time to an index, and ShowTimesKundli turns an
 * Alf entry into a 13-byte chart.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections;
using System.Security.Cryptography;

namespace DallaRa 
{
    public partial class MuhurtaProcess
    {
        /// <summary>
        /// Returns an index for ScFlag 2 (a date, looked up in MuhurtaArray by sunrise) or ScFlag 7
        /// (a time, looked up in Alf). Any other flag, a time with no match, or an exception before
        /// a match all return 0.
        /// </summary>
        public int SetRecForMuArr(byte ScFlag, int pDateCntr, int pTimeCntr)
        {
            int lcntr;
            // Noon is paired with the parsed date to build the day number passed to SunRise. In
            // the time branch, lt is later overwritten with the parsed time.
            TmType lt = new TmType();
            lt.Hour = 12;
            lt.Minute = 0;
            lt.Second = 0;

            DtType ld=new DtType();
            ld.Day=0;
            ld.Month=0;
            ld.Year=0;
            lcntr=0;

            try
            {
                // The date text comes from the first column of auxTable1 row pDateCntr.
                ld.StrToDtType(auxTable1.Rows[pDateCntr][0].ToString());
                double SrDays = astronomy.SunRise(astronomy.Days(ld,lt));
                
                // VSRDays sits 0.0001 past sunrise, so a row whose MuDayNum equals the sunrise
                // value compares as smaller and the search moves past it.
                double VSRDays = SrDays + 0.0001;

                if (ScFlag == 2)// Day
                {
                    // Binary search over MuDayNum, which assumes MuhurtaArray is sorted in rising
                    // order. The bounds are doubles, so midpoints go through Math.Round.
                    double h1 = MuhurtaArray.Count - 1;
                    double l1 = 0;
                    double a1 = 0;
                    while (l1 + 1 < h1)
                    {
                        // Math.Round uses round-half-to-even by default. With h1 = 9 and l1 = 0
                        // the midpoint 4.5 becomes 4; with l1 = 4 the midpoint 6.5 becomes 6.
                        a1 = Math.Round((h1 + l1)/ 2,0);
                        if (VSRDays == MuhurtaArray[Convert.ToInt32(a1)].MuDayNum)
                            break;
                        if (VSRDays > MuhurtaArray[Convert.ToInt32(a1)].MuDayNum)
                            l1 = a1;
                        else
                            h1 = a1;
                    }
                    // The result starts from the last midpoint tested, not from l1 or h1. If
                    // MuhurtaArray has two rows or fewer the loop never runs and a1 stays 0.
                    lcntr = Convert.ToInt32(a1);
                    // Step past the midpoint when it is still before sunrise, so the result is the
                    // first candidate at or after VSRDays.
                    if (VSRDays > MuhurtaArray[lcntr].MuDayNum)
                        lcntr++;
                }
                else if (ScFlag == 7)//Time
                {
                    
                    // The time text comes from the first column of auxTable2 row pTimeCntr.
                    lt.StrToTmType(auxTable2.Rows[pTimeCntr][0].ToString());
                                 
                    TmType ltTemp = new TmType();
                    ltTemp.Hour = 12;
                    ltTemp.Minute = 0;
                    ltTemp.Second = 0;
                    // Linear scan of Alf, comparing each ToTime after conversion to hours, minutes
                    // and seconds.
                    for (int i = 0; i < Alf.Count; i++)
                    {
                        ltTemp.NumToTmType(Alf[i].ToTime);
                        // In OptCalculationMode the match must agree to the second. Otherwise hour
                        // and minute are enough.
                        if (GlobalFunction.OptCalculationMode)
                        {
                            if (lt.Hour == ltTemp.Hour && lt.Minute == ltTemp.Minute && lt.Second == ltTemp.Second)
                            {
                                lcntr = i;
                                break;
                            }
                        }
                        else if(lt.Hour == ltTemp.Hour && lt.Minute == ltTemp.Minute)
                        {
                            lcntr = i;
                            // When the next entry also falls in the same minute, it is preferred.
                            // For example, entries at 10:15:05 and 10:15:40 both match 10:15, and
                            // the second is returned.
                            if (i < Alf.Count - 1)
                            {
                                ltTemp.NumToTmType(Alf[i + 1].ToTime);

                                if (lt.Hour == ltTemp.Hour && lt.Minute == ltTemp.Minute)
                                    lcntr = i + 1;
                            }                           
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
            // lcntr is still 0 when no branch set it or when an exception was swallowed before
            // assignment.
            return lcntr;
        }
    
        /// <summary>
        /// Picks the Alf entry after the one matching the requested time and returns its signs as a
        /// 13-byte array with 1-based values. Slot 0 holds the lagna. The chosen Alf index goes out
        /// through lCounter.
        /// </summary>
        public void ShowTimesKundli(int pDateCntr, int pTimeCntr, out byte[] lRasi,out int lCounter)
        {
            // There are 13 slots; any slot that Rasi does not fill stays 0.
            byte[] lRt = new byte[13];
            try
            {
                // With no time rows there is nothing to match, and -1 after the increment below
                // becomes 0 before clamping.
                if (auxTable2.Rows.Count > 0)
                {
                    auxInt3 = SetRecForMuArr(7, pDateCntr, pTimeCntr);
                }
                else
                    auxInt3 = -1;

                // Moves one past the matched entry. A match at index 4 shows Alf[5].
                auxInt3++;

                // Clamped to the range 1 through Alf.Count - 1. An empty Alf gives -1, which makes
                // the indexing below throw; the catch then leaves lRt all zeros.
                if (auxInt3 >= Alf.Count)
                    auxInt3 = Alf.Count - 1;
                else if (auxInt3 <= 0)
                    auxInt3 = 1;

                // Rasi values are 0-based in Alf and become 1-based in the output.
                for (int i = 0; i < Alf[auxInt3].MuArr.Rasi.Length; i++)
                    lRt[i] = (byte)(Alf[auxInt3].MuArr.Rasi[i] + 1);

                // Slot 0 is overwritten with the lagna, also made 1-based.
                lRt[0] = (byte)(Alf[auxInt3].Lagna + 1);
            }
            catch (Exception ex)
            { }
            // Both outputs are assigned even after a swallowed exception. lCounter mirrors the
            // shared field auxInt3.
            lRasi = lRt;
            lCounter = auxInt3;
        }

        /// <summary>
        /// Splits MuhurtaArray into weekday segments and marks tithi repeats and skips. It also
        /// marks the weekday around each exact sign entry (Sankranti) and each exact quarter point
        /// (Ayan_Gola), using transit rows read from binaryFile.
        /// </summary>
        private void VaaraAdhikKshay()
        {
            if (mmSpecialCheck[20] != 4)
            {
                if (mmSpecialCheck[3] != 4)//1. VaaraAdhikKshay
                {
                    // v1 holds the tithi at the close of the previous weekday segment.
                    byte v1 = MuhurtaArray[0].Tithi;
                    byte d1 = MuhurtaArray[0].Vaar;
                    // d1 is seeded with the weekday after row 0's. Row 1 therefore opens a segment
                    // boundary unless its weekday is exactly the next day.
                    d1 = (byte)((d1 + 1) % 7);
                    // rowIndex marks where the current segment starts. Starting at 1 keeps row 0
                    // out of every marked range.
                    rowIndex = 1;
                    int h1 = 0;
                    for (int i = 1; i <= Cntr; i++)
                    {
                        if (d1 != MuhurtaArray[i].Vaar)
                        {
                            // The segment ending at i - 1 closes on the same tithi as the previous
                            // segment, so its rows rowIndex through i - 1 get code 1.
                            if (MuhurtaArray[i - 1].Tithi == v1)
                            {
                                h1 = rowIndex;
                                while (h1 < i)
                                {
                                    MuhurtaArray[h1].TithiAdhik_Kshay = 1;
                                    h1++;
                                }
                            }
                            // Each boundary moves the reference tithi, the segment start and the
                            // expected weekday to the new segment.
                            v1 = MuhurtaArray[i - 1].Tithi;
                            rowIndex = i;
                            d1 = MuhurtaArray[i].Vaar;
                        }
                    }
                }

                if (mmSpecialCheck[4] != 4)//2. TithiAdhikKshay
                {
                    byte v1 = MuhurtaArray[0].Tithi;
                    byte d1 = MuhurtaArray[0].Vaar;
                    d1 = (byte)((d1 + 1) % 7);
                    rowIndex = 1;
                    int h1 = 0;
                    for (int i = 1; i <= Cntr; i++)
                    {
                        if (d1 != MuhurtaArray[i].Vaar)
                        {
                            // A closing tithi that jumped by more than one from the previous
                            // segment marks the segment with code 2. For example, going from 5 to
                            // 7 gives a difference of 2.
                            if (Astronomy.Modulo(MuhurtaArray[i - 1].Tithi - v1,30) > 1)
                            {
                                h1 = rowIndex;
                                while (h1 < i)
                                {
                                    MuhurtaArray[h1].TithiAdhik_Kshay = 2;
                                    h1++;
                                }
                            }
                            v1 = MuhurtaArray[i - 1].Tithi;
                            rowIndex = i;
                            d1 = MuhurtaArray[i].Vaar;
                        }
                    }
                }
                if (mmSpecialCheck[0] != 4)
                {
                    // Reads transit records of kind 2 for the process date range; the results are
                    // then taken from binaryFile.recordTable.
                    binaryFile.ReadForward((short)2, MuFromDate, MuToDate);
                    Hashtable lPlanetPnt = new Hashtable();
                    Hashtable lPlanetDate = new Hashtable();
                    Hashtable lPlanetCntr = new Hashtable();
                    int Lcntr = 0;
                    //Sun Transit

                    for (int i = 0; i < binaryFile.recordTable.Rows.Count; i++)
                    {
                        // Only the first comma-separated field of Value is used as the position.
                        string[] lValL = binaryFile.recordTable.Rows[i]["Value"].ToString().Split(',');
                        // Only exact multiples of 30 count as a sign entry. A value of 60 gives
                        // sign number 60 / 30 + 1 = 3.
                        if (Convert.ToDouble(lValL[0]) % 30 == 0)
                        {
                            lPlanetPnt.Add(Lcntr, Convert.ToDouble(lValL[0]) / 30 + 1);
                            lPlanetDate.Add(Lcntr, Convert.ToDouble(binaryFile.recordTable.Rows[i]["Date"]));
                            Lcntr++;
                        }
                    }
                    // Maps each transit date to the first row with MuDayNum at or after it. The
                    // scan resumes from the previous hit, so it relies on transit dates and rows
                    // both rising.
                    int Cntr2 =0;
                    for (int i = 0; i < Lcntr; i++)
                    {
                        // A transit after the last row gets no key. Convert.ToInt32 on the missing
                        // entry then reads null and yields 0.
                        for (int j = Cntr2; j <= Cntr; j++)
                        {
                            if (MuhurtaArray[j].MuDayNum >= Convert.ToDouble(lPlanetDate[i]))
                            {
                                lPlanetCntr.Add(i, j);
                                Cntr2 = j;
                                break;
                            }
                        }
                    }

                    byte values = 0;
                    byte values1 = 0;
                    for (int i = 0; i < Lcntr; i++)//Sun
                    {
                        // Cntr2 is reused here as the row index of the current transit.
                        Cntr2 = Convert.ToInt32(lPlanetCntr[i]);
                        values = MuhurtaArray[Cntr2].Vaar;
                        values1 = Convert.ToByte(lPlanetPnt[i]);

                        // Every later row on the transit's weekday gets the sign number.
                        for (int j = Cntr2 + 1; j <= Cntr; j++)
                        {
                            if (values == MuhurtaArray[j].Vaar)
                                MuhurtaArray[j].Sankranti = values1;
                            else
                                break;
                        }

                        // Walks back from the transit row itself. Cntr2 ends at the first earlier
                        // row with another weekday, or stays at the transit row if index 0 is
                        // reached first.
                        for (int j = Cntr2; j >= 0; j--)
                        {
                            if (values == MuhurtaArray[j].Vaar)
                                MuhurtaArray[j].Sankranti = values1;
                            else
                            {
                                Cntr2 = j;
                                break;
                            }
                        }

                        if (mmSpecialCheck[1] != 4)//5.Shunya
                        {
                            // (values + 6) % 7 is the previous weekday; for example, weekday 0
                            // gives 6. That day's rows, found backward from Cntr2, are given
                            // Sankranti 13.
                            values = (byte)((values + 6) % 7);
                            for (int j = Cntr2; j >= 0; j--)
                            {
                                if (values == MuhurtaArray[j].Vaar)
                                    MuhurtaArray[j].Sankranti = 13;
                                else
                                    break;
                            }
                        }
                    }
                }

                if (mmSpecialCheck[2] != 4)
                {
                    // Reads transit records of kind 4. Here Value is a single number rather than a
                    // comma list.
                    binaryFile.ReadForward((short)4, MuFromDate, MuToDate);
                    Hashtable lPlanetPnt = new Hashtable();
                    Hashtable lPlanetDate = new Hashtable();
                    Hashtable lPlanetCntr = new Hashtable();
                    int Lcntr = 0;

                        for (int i = 0; i < binaryFile.recordTable.Rows.Count; i++)
                        {
                            string lValL = binaryFile.recordTable.Rows[i]["Value"].ToString();
                            // Exact multiples of 90 give quarter numbers 1 to 4. For example, 270
                            // gives 270 / 90 + 1 = 4.
                            if (Convert.ToDouble(lValL) % 90 == 0)
                            {
                                lPlanetPnt.Add(Lcntr, Convert.ToDouble(lValL) / 90 + 1);
                                lPlanetDate.Add(Lcntr, Convert.ToDouble(binaryFile.recordTable.Rows[i]["Date"]));
                                Lcntr++;
                            }
                        }
                        // Cntr3 and Cntr4 will hold the first forward and backward rows off the
                        // transit's weekday. If a walk reaches an end of the array without a
                        // change, they keep the values from an earlier transit.
                        int Cntr2 = 0;
                        int Cntr3 = 0;
                        int Cntr4 = 0;
                        for (int i = 0; i < Lcntr; i++)
                        {
                            for (int j = Cntr2; j <= Cntr; j++)
                            {
                                if (MuhurtaArray[j].MuDayNum >= Convert.ToDouble(lPlanetDate[i]))
                                {
                                    lPlanetCntr.Add(i, j);
                                    Cntr2 = j;
                                    break;
                                }
                            }
                        }

                        byte values = 0;
                        byte values1 = 0;
                        for (int i = 0; i < Lcntr; i++)//Ayan
                        {
                            Cntr2 = Convert.ToInt32(lPlanetCntr[i]);
                            values = MuhurtaArray[Cntr2].Vaar;
                            values1 = Convert.ToByte(lPlanetPnt[i]);

                            // Marks the rest of the transit's weekday forward and records where
                            // the next day begins.
                            for (int j = Cntr2 + 1; j <= Cntr; j++)
                            {
                                if (values == MuhurtaArray[j].Vaar)
                                    MuhurtaArray[j].Ayan_Gola = values1;
                                else
                                {
                                    Cntr3 = j;
                                    break;
                                }
                            }

                            // Marks the transit's weekday backward and records where the previous
                            // day ends.
                            for (int j = Cntr2; j >= 0; j--)
                            {
                                if (values == MuhurtaArray[j].Vaar)
                                    MuhurtaArray[j].Ayan_Gola = values1;
                                else
                                {
                                    Cntr4 = j;
                                    break;
                                }
                            }

                            // Extends the mark over the whole following weekday, starting at
                            // Cntr3.
                            values = (byte)((values + 1) % 7);
                            for (int j = Cntr3; j <= Cntr; j++)
                            {
                                if (values != MuhurtaArray[j].Vaar)
                                    break;

                                MuhurtaArray[j].Ayan_Gola = values1;
                            }

                            // values was already advanced by one, so adding 5 more gives the
                            // weekday before the transit. For example, transit day 3 becomes 4 and
                            // then 2. That day is marked backward from Cntr4.
                            values = (byte)((values + 5) % 7);
                            for (int j = Cntr4; j >= 0; j--)
                            {
                                if (values != MuhurtaArray[j].Vaar)
                                    break;

                                MuhurtaArray[j].Ayan_Gola = values1;
                            }
                        }
                    
                }
            }
        }

        /// <summary>
        /// Runs the per-row checks behind mmSpecialCheck entries 6 to 12, 18 and 19. Two of them
        /// insert a boundary row before each tithi or nakshatra change and raise Cntr.
        /// </summary>
        private void SpecialWork()
        {
            if (mmSpecialCheck[20] != 4)
            {
                if (mmSpecialCheck[7] != 4)//Clashant Shool
                {
                    byte Tithi = MuhurtaArray[0].Tithi;
                    double Value = 0;
                    rowIndex = 1;
                    for (int i = 1; i <= Cntr; i++)
                    {
                        if (Tithi != MuhurtaArray[i].Tithi)
                        {

                            // The window opens 2/60 MuDayNum units (about 0.0333) before the
                            // MuDayNum of the last row of the old tithi.
                            Value = MuhurtaArray[i - 1].MuDayNum - (2.0 / 60.0);

                            rowIndex = i - 1;

                            // Walk back to the last row at or before the window start. The
                            // rowIndex > 0 guard stops at row 0, so the insert point below is
                            // never before row 1.
                            while (Value < MuhurtaArray[rowIndex].MuDayNum && rowIndex>0)
                                rowIndex--;

                            rowIndex++;

                            // A new row built from the row at the insert point takes that index
                            // and gets the window start as its MuDayNum. This shifts every later
                            // row up by one.
                            MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));

                            MuhurtaArray[rowIndex].MuDayNum = Value;

                                // Rows after the inserted one, up to the old last row of the tithi
                                // (now at i), get TithiEnd set to the ending tithi.
                                while (rowIndex < i)
                                {
                                    rowIndex++;
                                    MuhurtaArray[rowIndex].TithiEnd = Tithi;
                                }
                            

                            // Cntr grows with the insert. i++ brings i onto the shifted first row
                            // of the new tithi, whose tithi becomes the next reference.
                            Cntr++;
                            i++;
                            Tithi = MuhurtaArray[i].Tithi;
                        }
                    }
                }

                if (mmSpecialCheck[6] != 4)//26.Clashant Yoga
                {
                    byte q = MuhurtaArray[0].Nakshatra[2];
                    double v = 0;
                    rowIndex = 1;

                    for (int i = 1; i <= Cntr; i++)
                    {
                        if (q != MuhurtaArray[i].Nakshatra[2])
                        {
                            // The nakshatra check uses a fixed 0.05 offset instead of 2/60, but
                            // otherwise follows the same insert-and-mark steps as the tithi block.
                            v = MuhurtaArray[i - 1].MuDayNum - 0.05;

                            rowIndex = i - 1;

                            while (v < MuhurtaArray[rowIndex].MuDayNum && rowIndex > 0)
                                rowIndex--;

                            rowIndex++;

                            MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));

                            MuhurtaArray[rowIndex].MuDayNum = v;

                                while (rowIndex < i)
                                {
                                    rowIndex++;
                                    // NakshatraEnd stores the ending nakshatra 1-based.
                                    MuhurtaArray[rowIndex].NakshatraEnd = (byte)(q + 1);
                                }

                            Cntr++;
                            i++;
                            q = MuhurtaArray[i].Nakshatra[2];
                        }
                    }
                }

                if (mmSpecialCheck[8] != 4)//27.Agnichakra
                {
                    byte aa = 0;
                    for (int i = 0; i <= Cntr; i++)
                    {
                        // Fires where Nakshatra[1] plus Nakshatra[2], reduced modulo 27 through
                        // Astronomy.Modulo, equals 8.
                        if ((byte)(Astronomy.Modulo(MuhurtaArray[i].Nakshatra[1] + MuhurtaArray[i].Nakshatra[2], 27)) == 8)
                        {
                            aa = MuhurtaArray[i].Nakshatra[2];
                            // The inner loop advances the outer index, so scanning resumes after
                            // the marked run. The i < Cntr bound keeps the last row out of the
                            // run.
                            while (aa == MuhurtaArray[i].Nakshatra[2] && i < Cntr)
                            {
                                MuhurtaArray[i].Paat = 1;
                                i++;
                            }
                        }
                    }
                }

                if (mmSpecialCheck[9] != 4)//28.Dagdha Tithi
                {
                    for (int i = 0; i <= Cntr; i++)
                    {
                        // NakYuti gets slots 3, 7, 8 and 9 as the four compared positions, slot 2
                        // as the row's nakshatra, Rasi[2] as the gating sign, and i as the row to
                        // flag.
                        NakYuti(MuhurtaArray[i].Nakshatra[3], MuhurtaArray[i].Nakshatra[7], MuhurtaArray[i].Nakshatra[8], MuhurtaArray[i].Nakshatra[9], MuhurtaArray[i].Nakshatra[2], MuhurtaArray[i].Rasi[2], i);
                    }
                }

                if (mmSpecialCheck[10] != 4)//29.Nakshatra Dagdha
                {
                    for (int i = 0; i <= Cntr; i++)
                    {
                        // NakDagdha compares slots 1, 3, 7, 8 and 9 against the table value
                        // derived from slot 2.
                        NakDagdha(MuhurtaArray[i].Nakshatra[1], MuhurtaArray[i].Nakshatra[3], MuhurtaArray[i].Nakshatra[7], MuhurtaArray[i].Nakshatra[8], MuhurtaArray[i].Nakshatra[9], MuhurtaArray[i].Nakshatra[2], i);
                    }
                }

                if (mmSpecialCheck[11] != 4)//30.MrutyuVisha Thithi
                {
                    MarkRogaBaan();
                }

                if (mmSpecialCheck[12] != 4)//31.MrutyuVisha Nakshatra
                {
                    MarkKrantiSamya();
                }

                if (mmSpecialCheck[18] != 4)//39.Krakachrya
                {
                    byte aa = 0;
                    byte bb = 0;
                    // Slots 4, 5 and 6 of Nakshatra are each checked against slot 2. The slot
                    // number is passed on as valCheck.
                    for (int i = 4; i < 7; i++)
                    {
                        for (int j = 0; j <= Cntr; j++)
                        {
                            // Krakachrya is called only when the pair of this slot and slot 2
                            // differs from the previous row. aa and bb are not reset between
                            // slots, and starting them at 0 skips a first row whose pair is (0,
                            // 0).
                            if (!(bb == MuhurtaArray[j].Nakshatra[i] && aa == MuhurtaArray[j].Nakshatra[2]))
                                Krakachrya(MuhurtaArray[j].Nakshatra[i], MuhurtaArray[j].Nakshatra[2], (byte)i, j);

                            aa = MuhurtaArray[j].Nakshatra[2];
                            bb = MuhurtaArray[j].Nakshatra[i];
                        }
                    }
                }

                if (mmSpecialCheck[19] != 4)//40.Panchak
                {
                    MarkNripBaan();
                }
            }
        }

        /// <summary>
        /// Marks a window of 2/60 either side of each change away from a nakshatra whose 0-based
        /// value v1 satisfies (v1 + 1) % 9 == 0, that is 8, 17 or 26. Boundary rows are inserted at
        /// both window edges when no row already sits there.
        /// </summary>
        private void Gandaant1()
        {
            if (mmSpecialCheck[20] != 4 && mmSpecialCheck[15] != 4)
            {
                byte v1 = MuhurtaArray[0].Nakshatra[2];
                double v = 0;
                double v2 = 0;
                rowIndex = 1;
                for (int i = 1; i <= Cntr; i++)
                {
                    if (v1 != MuhurtaArray[i].Nakshatra[2])
                    {
                        if ((v1 + 1) % 9 == 0)
                        {
                            //Beginning Nakshtara
                            v = MuhurtaArray[i - 1].MuDayNum - (2.0 / 60.0);
                            // v2 is the window's far edge, on the other side of the change.
                            v2 = MuhurtaArray[i - 1].MuDayNum + (2.0 / 60.0);
                            rowIndex = i - 1;
                            while (v < MuhurtaArray[rowIndex].MuDayNum && rowIndex > 0)
                                rowIndex--;

                            rowIndex++;

                            // A start row is inserted only when the row found does not already lie
                            // at or before v. rowIndex then steps onto the original row.
                            if (MuhurtaArray[rowIndex].MuDayNum > v)
                            {
                                MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
                                MuhurtaArray[rowIndex].MuDayNum = v;
                                Cntr++;
                                rowIndex++;
                            }
                            // Every row before v2 gets the ending nakshatra 1-based. The Count
                            // bound lets this run to the end of the list.
                            while (rowIndex < MuhurtaArray.Count && MuhurtaArray[rowIndex].MuDayNum < v2)
                            {
                                //Begin
                                MuhurtaArray[rowIndex].NakshatraGandaant = (byte)(v1 + 1);
                                rowIndex++;
                            }

                            // When v2 falls strictly between two rows, a row at v2 is inserted. It
                            // is also flagged, so the marked run reaches exactly v2.
                            if (rowIndex < MuhurtaArray.Count && MuhurtaArray[rowIndex].MuDayNum > v2 && MuhurtaArray[rowIndex - 1].MuDayNum < v2)
                            {
                                MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
                                MuhurtaArray[rowIndex].MuDayNum = v2;
                                MuhurtaArray[rowIndex].NakshatraGandaant = (byte)(v1 + 1);
                                Cntr++;
                            }
                            // i advances only once, even when two rows were inserted. The next
                            // reference nakshatra is then read from row i.
                            i++;
                        }
                        v1 = MuhurtaArray[i].Nakshatra[2];
                    }
                }
            }
        }

        /// <summary>
        /// Same window marking as Gandaant1, but for tithi: the width is 1/60 either side, the
        /// trigger is a tithi that is a multiple of 5, and TithiGandaant stores v1 itself rather
        /// than v1 + 1.
        /// </summary>
        private void Gandaant2()
        {
            if (mmSpecialCheck[20] != 4 && mmSpecialCheck[16] != 4)
            {
                byte v1 = MuhurtaArray[0].Tithi;
                double v = 0;
                double v2 = 0;
                rowIndex = 1;
                for (int i = 1; i <= Cntr; i++)
                {
                    if (v1 != MuhurtaArray[i].Tithi)
                    {
                        // Fires when the ending tithi v1 is divisible by 5, such as 0, 5, 10, 15,
                        // 20 or 25.
                        if ((v1) % 5 == 0)
                        {
                            v = MuhurtaArray[i - 1].MuDayNum - (1.0 / 60.0);
                            v2 = MuhurtaArray[i - 1].MuDayNum + (1.0 / 60.0);
                            rowIndex = i - 1;
                            while (v < MuhurtaArray[rowIndex].MuDayNum && rowIndex > 0)
                                rowIndex--;

                            rowIndex++;

                            if (MuhurtaArray[rowIndex].MuDayNum > v)
                            {
                                MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
                                MuhurtaArray[rowIndex].MuDayNum = v;
                                Cntr++;
                                rowIndex++;
                            }
                            while (rowIndex < MuhurtaArray.Count && MuhurtaArray[rowIndex].MuDayNum < v2)
                            {
                                MuhurtaArray[rowIndex].TithiGandaant = (byte)(v1);
                                rowIndex++;
                            }

                            if (rowIndex < MuhurtaArray.Count && MuhurtaArray[rowIndex].MuDayNum > v2 && MuhurtaArray[rowIndex - 1].MuDayNum < v2)
                            {
                                MuhurtaArray.Insert(rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[rowIndex]));
                                MuhurtaArray[rowIndex].MuDayNum = v2;
                                MuhurtaArray[rowIndex].TithiGandaant = (byte)(v1);
                                Cntr++;
                            }
                            i++;
                        }
                        v1 = MuhurtaArray[i].Tithi;
                    }
                }
            }
        }

        /// <summary>
        /// Marks as eclipse days the weekday of each eclipse start and end (for eclipses over 10
        /// percent) and a configured number of days beyond them. Visibility picks which mmEclipse
        /// setting applies.
        /// </summary>
        private void EclipseCheck()
        {
            if (!(mmEclipse[4] == 4 || mmEclipse[0] == 4))
            {
                // The dates are formatted with the invariant culture so the SQL text always uses a
                // dot as the decimal separator. StartDate and EndDate are compared straight
                // against MuDayNum, so they share its scale.
                string str = "Select * from TransitMasterEclipse  where StartDate>=" + MuFromDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + " and EndDate<=" + MuToDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + " and [Percent]>10 Order By Sno";
                DataTable lDT = DBModule.GetDataTable(str, "LeoMaster", true);
                Hashtable lEClPos = new Hashtable();
                Hashtable lEClPer = new Hashtable();
                Hashtable lVisi = new Hashtable();
                int Lcntr = 0;
                int cntr1 = -1;
                byte cntr2 = 0;
                byte DayPos = 1;
                int j1 = 0;
                int j21 = 0;
                int j22 = 0;
                int j23 = 0;
                // Each eclipse adds up to two positions: the first row at or after its start (even
                // key) and the first row at or after its end (odd key). Both scans resume from the
                // last hit.
                for (int i = 0; i < lDT.Rows.Count; i++)
                {
                    for (int j = j1; j <= Cntr; j++)
                    {
                        if (MuhurtaArray[j].MuDayNum >= Convert.ToDouble(lDT.Rows[i]["StartDate"]))
                        {
                            lEClPos.Add(Lcntr, j);
                            lEClPer.Add(Lcntr, Convert.ToInt32(lDT.Rows[i]["Percent"]));
                            lVisi.Add(Lcntr, Convert.ToInt32(lDT.Rows[i]["VisibleInIndia"]));
                            Lcntr++;
                            j1 = j;
                            break;
                        }
                    }

                    for (int j = j1; j <= Cntr; j++)
                    {
                        if (MuhurtaArray[j].MuDayNum >= Convert.ToDouble(lDT.Rows[i]["EndDate"]))
                        {
                            lEClPos.Add(Lcntr, j);
                            lEClPer.Add(Lcntr, Convert.ToInt32(lDT.Rows[i]["Percent"]));
                            lVisi.Add(Lcntr, Convert.ToInt32(lDT.Rows[i]["VisibleInIndia"]));
                            Lcntr++;
                            j1 = j;
                            break;
                        }
                    }
                }
                for (int i = 0; i < Lcntr; i++)
                {
                    j1 = Convert.ToInt32(lEClPos[i]);
                    cntr2 = MuhurtaArray[j1].Vaar;
                    cntr1 = Convert.ToInt32(lVisi[i]);
                    // A visible eclipse (VisibleInIndia = 1) marks its whole weekday. j22 and j23
                    // record the first forward and backward rows on other weekdays.
                    if (cntr1 == 1)
                    {
                        j21 = j1 + 1;
                        while (j21 <= Cntr)
                        {
                            if (cntr2 == MuhurtaArray[j21].Vaar)
                                MuhurtaArray[j21].Full_PartialEclipse = 1;
                            else
                            {
                                j22 = j21;
                                break;
                            }
                            j21++;
                        }
                        j21 = j1;
                        while (j21 >= 0)
                        {
                            if (cntr2 == MuhurtaArray[j21].Vaar)
                                MuhurtaArray[j21].Full_PartialEclipse = 1;
                            else
                            {
                                j23 = j21;
                                break;
                            }
                            j21--;
                        }
                    }
                    else
                    {
                        // For a non-visible eclipse, j22 and j23 are found the same way, but no
                        // rows are marked at this point.
                        j22 = j1 + 1;
                        while (j22 <= Cntr && cntr2 == MuhurtaArray[j22].Vaar)
                            j22++;
                        j23 = j1;
                        while (j23 >= 0 && cntr2 == MuhurtaArray[j23].Vaar)
                            j23--;
                    }



                    // Odd keys are end positions. This holds only while every eclipse added both a
                    // start and an end.
                    if (i > 0 && i % 2 > 0)
                    {
                        if (cntr1 == 1)
                        {
                            // Days to extend after the end: setting 1 gives 0, 2 gives 1, and 3 or
                            // 4 give 3. A setting outside 1 to 4 keeps DayPos from the previous
                            // position, which starts at 1.
                            if (mmEclipse[1] == 1) DayPos = 0;
                            else if (mmEclipse[1] == 2) DayPos = 1;
                            else if (mmEclipse[1] == 3 || mmEclipse[1] == 4) DayPos = 3;
                        }
                        else
                        {
                            if (mmEclipse[2] == 1) DayPos = 0;
                            else if (mmEclipse[2] == 2) DayPos = 1;
                            else if (mmEclipse[2] == 3 || mmEclipse[2] == 4) DayPos = 3;
                        }

                        cntr2 = MuhurtaArray[j1].Vaar;

                        // Each pass moves to the next weekday and marks its rows forward from j22.
                        // j22 then moves to the first row past that day.
                        for (j21 = 0; j21 < DayPos; j21++)
                        {
                            cntr2 = (byte)((cntr2 + 1) % 7);

                            for (int j = j22; j <= Cntr; j++)
                            {
                                if (cntr2 == MuhurtaArray[j].Vaar)
                                    MuhurtaArray[j].Full_PartialEclipse = 1;
                                else
                                {
                                    j22 = j;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (cntr1 == 1)
                        {
                            // Days to extend before the start: 1 gives 0, 2 or 3 give 1, and 4
                            // gives 3. For example, with setting 4 and a start on weekday 2,
                            // weekdays 1, 0 and 6 are marked.
                            if (mmEclipse[1] == 1) DayPos = 0;
                            else if (mmEclipse[1] == 2 || mmEclipse[1] == 3) DayPos = 1;
                            else if (mmEclipse[1] == 4) DayPos = 3;
                        }
                        else
                        {
                            if (mmEclipse[2] == 1) DayPos = 0;
                            else if (mmEclipse[2] == 2 || mmEclipse[2] == 3) DayPos = 1;
                            else if (mmEclipse[2] == 4) DayPos = 3;
                        }

                        cntr2 = MuhurtaArray[j1].Vaar;
                        for (j21 = 0; j21 < DayPos; j21++)
                        {
                            // Adding 6 modulo 7 steps back one weekday, and the rows are walked
                            // backward from j23.
                            cntr2 = (byte)((cntr2 + 6) % 7);
                            for (int j = j23; j >= 0; j--)
                            {
                                if (cntr2 == MuhurtaArray[j].Vaar)
                                    MuhurtaArray[j].Full_PartialEclipse = 1;
                                else
                                {
                                    j23 = j;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags rows whose nakshatra equals an eclipse's nakshatra, just after each eclipse start
        /// and end position in MuhurtaArray.
        /// </summary>
        private void NakEclipseCheck()
        {
            if (!(mmEclipse[4] == 4 || mmEclipse[3] == 4))
            {
                string str = "Select * from TransitEclipseNakshatra  where StartDate>=" + MuFromDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + "  and EndDate<=" + MuToDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + " Order By StartDate";
                DataTable lDT = DBModule.GetDataTable(str, "LeoMaster", true);
                Hashtable lEClPos = new Hashtable();
                Hashtable lEClPer = new Hashtable();

                int Lcntr = 0;
                byte cntr1 = 0;
                int cntr6 = 0;//Int Value
                int j1 = 0;//Int Value
                for (int i = 0; i < lDT.Rows.Count; i++)
                {
                    for (int j = j1; j <= Cntr; j++)
                    {
                        if (MuhurtaArray[j].MuDayNum >= Convert.ToDouble(lDT.Rows[i]["StartDate"]))
                        {
                            lEClPos.Add(Lcntr, j);
                            // The table's Nakshatra column is compared directly with Nakshatra[2],
                            // so both must use the same numbering.
                            lEClPer.Add(Lcntr, Convert.ToInt32(lDT.Rows[i]["Nakshatra"]));
                            Lcntr++;
                            j1 = j;
                            break;
                        }
                    }

                    for (int j = j1; j <= Cntr; j++)
                    {
                        if (MuhurtaArray[j].MuDayNum >= Convert.ToDouble(lDT.Rows[i]["EndDate"]))
                        {
                            lEClPos.Add(Lcntr, j);
                            lEClPer.Add(Lcntr, Convert.ToInt32(lDT.Rows[i]["Nakshatra"]));
                            Lcntr++;
                            j1 = j;
                            break;
                        }
                    }
                }
                for (int i = 0; i < Lcntr; i++)
                {
                    j1 = Convert.ToInt32(lEClPos[i]);
                    cntr1 = Convert.ToByte(lEClPer[i]);
                    // Marking starts after the position row and stops at the first row with
                    // another nakshatra. The position row itself is left unmarked.
                    cntr6 = j1 + 1;
                    while (cntr6 <= Cntr)
                    {
                        if (cntr1 != MuhurtaArray[cntr6].Nakshatra[2])
                            break;

                        MuhurtaArray[cntr6].EclipseNakshatra = 1;
                        cntr6++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds fortnights between consecutive tithi boundaries that round to 13 days, and flags
        /// every row that falls within such a span.
        /// </summary>
        private void EachCheck()
        {
            if (mmSpecialCheck[20] != 4 && mmSpecialCheck[5] != 4)
            {
                double FrstDate = astronomy.SunRise(Convert.ToDouble(MuhurtaArray[0].MuDayNum));
                double LastDate = astronomy.SunRise(Convert.ToDouble(MuhurtaArray[Cntr].MuDayNum));
                // The transit table covers sunrise of the first row through sunrise of the last
                // row, starting from row 0's tithi.
                DataTable lDT = GetTransitTableFromPakshEnd(FrstDate, LastDate, MuhurtaArray[0].Tithi);
                // Rows[1] is read before the loop, so the table must have at least two rows.
                byte vaarCheck = Convert.ToByte(lDT.Rows[1]["Vaar"]);
                double valuesFrst = 0;
                double valuesSecond = 0;
                double dnWeu = 0;

                // The first span starts at the sunrise computed from row 0's SRDays plus 1.5.
                valuesFrst = astronomy.SunRise(Convert.ToDouble(lDT.Rows[0]["SRDays"]) + 1.5);
                for (int i = 1; i < lDT.Rows.Count; i++)
                {

                    // A boundary is where the previous row's tithi is a multiple of 15 and this
                    // row's tithi is one more in the 15-cycle, for example 15 followed by 16.
                    if (Convert.ToInt32(lDT.Rows[i]["Tithi"]) % 15 == 1 && Convert.ToInt32(lDT.Rows[i - 1]["Tithi"]) % 15 == 0)
                    {
                        valuesSecond = astronomy.SunRise(Convert.ToDouble(lDT.Rows[i - 1]["SRDays"]) + 1.5);
                        // The span is rounded to whole days. For example, 1013.24 - 1000.25 =
                        // 12.99 rounds to 13 and qualifies.
                        dnWeu = Math.Round(valuesSecond - valuesFrst);
                        if (dnWeu == 13)
                        {
                            for (int j = 0; j <= Cntr; j++)
                            {
                                if (MuhurtaArray[j].MuDayNum >= valuesFrst && MuhurtaArray[j].MuDayNum <= valuesSecond)
                                {
                                    MuhurtaArray[j].Paksh13Day = 1;
                                }
                            }
                        }
                        // Each boundary becomes the start of the next span, whether or not the
                        // current span was marked.
                        valuesFrst = valuesSecond;
                    }
                }
            }
        }

        /// <summary>
        /// Flags a row when any of four nakshatra positions equals the row's nakshatra. The check
        /// is skipped when the sign is one of those listed.
        /// </summary>
        private void NakYuti(byte Rah, byte Satnu, byte Ket, byte Mar, byte Nak, byte Ra, int keycntr)
        {
            Ra = (byte)(Ra + 1);
            // Ra is made 1-based, so 0-based signs 1 to 5 (cases 2 to 6) return without flagging.
            switch (Ra)
            {
                case 2:
                case 4:
                case 5:
                case 3:
                case 6:
                    return;
            }

            // As wired, Rah sets MarsYuti, Satnu sets SatYuti, Ket sets RahuYuti and Mar sets
            // KetuYuti. From SpecialWork these are Nakshatra slots 3, 7, 8 and 9.
            if (Rah == Nak)
                MuhurtaArray[keycntr].MarsYuti = 1;

            if (Satnu == Nak)
                MuhurtaArray[keycntr].SatYuti = 1;

            if (Ket == Nak)
                MuhurtaArray[keycntr].RahuYuti = 1;

            if (Mar == Nak)
                MuhurtaArray[keycntr].KetuYuti = 1;
        }

        /// <summary>
        /// Runs the Vivah-specific checks, gated by mmVivahSpecial: entry 4 switches off both,
        /// entry 2 the per-row table check and entry 3 MarkMrityuBaan.
        /// </summary>
        private void VivahSpecialWork()
        {
            if (mmVivahSpecial[4] != 4)
            {
                if (mmVivahSpecial[2] != 4)
                {
                    for (int i = 0; i <= Cntr; i++)
                    {
                        NakDagdha1(MuhurtaArray[i].Nakshatra[1], MuhurtaArray[i].Nakshatra[3], MuhurtaArray[i].Nakshatra[7], MuhurtaArray[i].Nakshatra[8], MuhurtaArray[i].Nakshatra[9], MuhurtaArray[i].Nakshatra[2], i);
                    }
                }

                if (mmVivahSpecial[3] != 4)
                {
                    MarkMrityuBaan();
                }
            }
        }

        /// <summary>
        /// Looks up a target value for Nak and sets the PanchShalaka flag for each of five
        /// positions that equals it. The table is the same one Krakachrya uses.
        /// </summary>
        private void NakDagdha1(byte PsSu, byte PsMar, byte PsSat, byte PsRah, byte PsKet, byte Nak, int Keycntr)
        {

            byte[] PntVal = { 0, 11, 17, 16, 0, 21, 20, 19, 18, 23, 22, 1, 27, 26, 25, 24, 3, 2, 8, 7, 6, 5, 10, 9, 15, 14, 13, 12 };
            // The table is indexed by Nak + 1, so Nak must be 0 to 26. A zero entry gives (byte)(0
            // - 1) = 255, which can only match an argument of 255.
            byte Values = (byte)(PntVal[Nak + 1] - 1);

            if (PsSu == Values)
                MuhurtaArray[Keycntr].PanchShalaka_SunVedh = 1;

            if (PsMar == Values)
                MuhurtaArray[Keycntr].PanchShalaka_MarsVedh = 1;

            if (PsSat == Values)
                MuhurtaArray[Keycntr].PanchShalaka_SatVedh = 1;

            if (PsRah == Values)
                MuhurtaArray[Keycntr].PanchShalaka_RahuVedh = 1;

            if (PsKet == Values)
                MuhurtaArray[Keycntr].PanchShalaka_KetuVedh = 1;

        }

        /// <summary>
        /// Same lookup-and-compare as NakDagdha1, but with its own table and setting the plain Vedh
        /// flags.
        /// </summary>
        private void NakDagdha(byte ND1, byte ND2, byte ND3, byte ND4, byte ND5, byte NakValue, int Keycntr)
        {
            byte[] PntVal = { 0, 11, 10, 22, 0, 21, 20, 19, 18 ,17, 2, 1, 27, 26, 25, 24, 23, 9, 8, 7, 6, 5, 3, 16, 15, 14, 13, 12 };
            byte Values = (byte)(PntVal[NakValue + 1] - 1);

            if (ND1 == Values)
                MuhurtaArray[Keycntr].SunVedh = 1;

            if (ND2 == Values)
                MuhurtaArray[Keycntr].MarsVedh = 1;

            if (ND3 == Values)
                MuhurtaArray[Keycntr].SatVedh = 1;

            if (ND4 == Values)
                MuhurtaArray[Keycntr].RahuVedh = 1;

            if (ND5 == Values)
                MuhurtaArray[Keycntr].KetuVedh = 1;
        }

        /// <summary>
        /// Uses the same table as NakDagdha1 to derive a target from Nak. When Mah equals that
        /// target, it calls MarkPaadVedh with the slot number valCheck (4 to 6), the two nakshatras
        /// and the row index.
        /// </summary>
        private void Krakachrya(byte Mah, byte Nak, byte valCheck, int MuArrCntr)
        {
            byte[] PntVal = { 0, 11, 17, 16, 0, 21, 20, 19, 18, 23, 22, 1, 27, 26, 25, 24, 3, 2, 8, 7, 6, 5, 10, 9, 15, 14, 13, 12 };
            byte cntr1 = (byte)(PntVal[Nak + 1] - 1);
            if (Mah == cntr1)
                MarkPaadVedh(valCheck, Mah, Nak, MuArrCntr);
        }
    }
}
