/*
 * Computes a chart's per-body positions and what derives from them: sign, nakshatra, quarter,
 * sub-lord, combustion and retrograde state. It also builds ten-day tables for one body or the
 * ayanamsa, finds upcoming sign or nakshatra boundary crossings and stations, finds combust
 * rise/set days, and splits a day into Rahu Kaal, hora and chaugharia periods. Each public method
 * turns the input date and a time of birth into a day number with Astronomy.Days. Multi-day tables
 * advance the date with DatePlus on each pass. Transit searches run through NextTransits into
 * private helpers that find crossing days with FindDayOfDegreeDamped.
 */
using System;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Fills 13 slots, one per body index, where index 0 is the ascendant and index 9 is set
        /// 180° from index 8. Outputs are allocated before the try, so if an exception is swallowed
        /// the caller still gets arrays: zeros for any slot not yet reached. Trace for a longitude
        /// of 100°: Rasi 3, pPlnDeg 10, Nakshatra 8 and Charan 3.
        /// </summary>
        public void CallEphemeries(DallaRa.DtType piday, out double[] pPlnDeg, out byte[] Nakshatra, out byte[] pSubLord, out byte[] Combust, out byte[] Retro, out int[] Charan, out byte[] Rasi)
        {
            Astronomy var_clsAstron = new Astronomy();
            double[] var_ParnAyanDeg = new double[4];
            double var_pday_aa;
            double var_ParnCombustAngle = 0d;
            ushort var_a_a = 0;
            double[] var_Deg = new double[13];
            Nakshatra = new byte[13];
            byte[] var_Sub = new byte[13];
            pSubLord = new byte[13];
            byte[] var_SubSub = new byte[13];
            Combust = new byte[13];
            Retro = new byte[13];
            pPlnDeg = new double[13];
            Rasi = new byte[13];
            Charan = new int[13];

            try
            {
                DallaRa.GlobalFunction.Lmt1 = 10964d;

                for (var_a_a = 0; var_a_a < 13; var_a_a++)
                {
                    // The day number does not change across passes, so every body is taken at the
                    // same instant.
                    var_pday_aa = var_clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);
                    if (var_a_a < 13)
                    {
                        if (var_a_a == 0)
                            var_Deg[0] = var_clsAstron.CalcAscendant(var_pday_aa);
                        else
                        {
                            // OptRahu only picks which astronomy index, 8 or 9, is used for slot
                            // 8. Slot 9 is always that value turned by 180° and wrapped into
                            // 0–360.
                            if (var_a_a == 8 | var_a_a == 9)
                            {
                                if (DallaRa.GlobalFunction.OptRahu)
                                {
                                    if (var_a_a == 8)
                                        var_Deg[var_a_a] = var_clsAstron.CalcValues(8, var_pday_aa, ref var_ParnAyanDeg);
                                    else
                                        var_Deg[var_a_a] = Astronomy.Modulo(var_clsAstron.CalcValues(8, var_pday_aa, ref var_ParnAyanDeg) - 180d, 360d);
                                }
                                else
                                {
                                    if (var_a_a == 8)
                                        var_Deg[var_a_a] = var_clsAstron.CalcValues(9, var_pday_aa, ref var_ParnAyanDeg);
                                    else
                                        var_Deg[var_a_a] = Astronomy.Modulo(var_clsAstron.CalcValues(9, var_pday_aa, ref var_ParnAyanDeg) - 180d, 360d);
                                }
                            }
                            else
                                var_Deg[var_a_a] = var_clsAstron.CalcValues((byte)var_a_a, var_pday_aa, ref var_ParnAyanDeg);
                        }


                        // When a non-default ayanamsa is chosen, the Lahiri-plus-nutation offset
                        // is added back and the selected ayanamsa is subtracted. The result is
                        // wrapped to 0–360. The ascendant in slot 0 is adjusted the same way.
                        if (DallaRa.GlobalFunction.OptAyanamsaIndex > 0)
                            var_Deg[var_a_a] = Astronomy.Modulo(var_Deg[var_a_a] + var_clsAstron.LahiriAyanamsa(var_pday_aa) + var_clsAstron.Nutation(var_pday_aa) - var_clsAstron.SelectedAyanamsa(var_pday_aa, DallaRa.GlobalFunction.OptAyanamsaIndex), 360d);

                        // A nakshatra spans 40/3 degrees (13°20′), so 3/40 converts degrees to a
                        // span count, and +1 makes the result 1–27. For example, 100° gives
                        // floor(7.5)+1 = 8.
                        Nakshatra[var_a_a] = (byte)(Math.Floor(var_Deg[var_a_a] * 3d / 40d) + 1d);
                        // Nakshatras repeat a cycle of nine lords, so (nakshatra−1) mod 9 + 1
                        // gives 1–9 for nLord. Nakshatra 8 maps to 8, and nakshatra 10 maps to 1.
                        var_Sub[var_a_a] = Astronomy.nLord((int)(Astronomy.Modulo(Nakshatra[var_a_a] - 1d, 9d) + 1d));
                        Combust[var_a_a] = var_clsAstron.HorizonCombust(var_pday_aa, (byte)var_a_a, ref var_ParnCombustAngle);
                    }

                    // Runs over all 13 slots on every pass. Slots not yet filled still hold zero
                    // degrees, and each pass overwrites the earlier results. After the last pass,
                    // every slot reflects its computed degree.
                    CalcSubLords(var_Deg, Nakshatra, ref pSubLord, ref var_SubSub);
                    CalcRetro(var_pday_aa, ref Retro);

                    // The +1−1 cancels, so Rasi is a zero-based sign index from 0 to 11. For
                    // example, 100° gives 3.
                    Rasi[var_a_a] = (byte)(Math.Floor(var_Deg[var_a_a] / 30d) + 1d - 1d);
                    pPlnDeg[var_a_a] = Astronomy.Modulo(var_Deg[var_a_a], 30d);
                    // Each quarter (charan) spans 10/3 degrees, four to a nakshatra. For example,
                    // 100° gives floor(30)=30, then 30 mod 4 = 2, then +1 = 3.
                    Charan[var_a_a] = (int)(Astronomy.Modulo(Math.Floor(var_Deg[var_a_a] * 3d / 10d), 4d) + 1d);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tracks a single body, slot OptSub−1, over ten consecutive days and writes one entry per
        /// day. OptSub of 0 makes Convert.ToUInt16 throw an OverflowException before the try block,
        /// because the subtraction yields −1. Internal arrays keep all 13 slots so that
        /// CalcSubLords can index them, but only slot var_k is computed and read back each day.
        /// </summary>
        public void CallEphemeriesOthers(DallaRa.DtType piday, byte OptSub, out int pAyanIndex, out double pAyanDeg, out byte[] pDate, out double[] pPlnDeg, out byte[] pNakshatra, out byte[] pSubLord, out int[] Charan, out byte[] Rasi, out byte[] pDay)
        {
            Astronomy var_clsAstron = new Astronomy();
            double[] var_Deg = new double[13];
            byte[] var_Nakshatra = new byte[13];
            byte[] var_Sub = new byte[13];
            byte[] var_SubLord = new byte[13];

            double[] var_ParnAyanDeg = new double[4];
            byte[] var_SubSub = new byte[13];
            pSubLord = new byte[13];
            pAyanIndex = 0;
            pAyanDeg = 0;
            pPlnDeg = new double[13];
            Rasi = new byte[13];
            Charan = new int[13];
            pDay = new byte[13];
            pDate = new byte[13];
            pNakshatra = new byte[13];

            ushort var_a_a;
            // Number of days in the table; pass var_a_a is the offset in days from the start date.
            ushort var_a_z = 10;


            double var_pday_aa;
            ushort var_k = Convert.ToUInt16(OptSub - 1);

            try
            {
                DallaRa.GlobalFunction.Lmt1 = 10964d;
                pAyanIndex = var_clsAstron.GetAyanamsaIndex(DallaRa.GlobalFunction.OptAyanamsaName);

                for (var_a_a = 0; var_a_a < var_a_z; var_a_a++)
                {
                    // Recomputed on each pass because piday moves forward one day at the end of
                    // the loop.
                    var_pday_aa = var_clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);
                    if (var_k < 13)
                    {
                        if (var_k == 0)
                        {
                            var_Deg[0] = var_clsAstron.CalcAscendant(var_pday_aa);
                            if (DallaRa.GlobalFunction.OptAyanamsaIndex > 0)
                                var_Deg[0] = Astronomy.Modulo(var_Deg[0] + var_clsAstron.LahiriAyanamsa(var_pday_aa) + var_clsAstron.Nutation(var_pday_aa) - var_clsAstron.SelectedAyanamsa(var_pday_aa, DallaRa.GlobalFunction.OptAyanamsaIndex), 360d);
                        }
                        else
                        {
                            if (var_k == 8 | var_k == 9)
                            {
                                if (DallaRa.GlobalFunction.OptRahu)
                                {
                                    if (var_k == 8)
                                        var_Deg[var_k] = var_clsAstron.CalcValues(8, var_pday_aa, ref var_ParnAyanDeg);
                                    else
                                        var_Deg[var_k] = Astronomy.Modulo(var_clsAstron.CalcValues(8, var_pday_aa, ref var_ParnAyanDeg) - 180d, 360d);
                                }
                                else
                                {
                                    if (var_k == 8)
                                        var_Deg[var_k] = var_clsAstron.CalcValues(9, var_pday_aa, ref var_ParnAyanDeg);
                                    else
                                        var_Deg[var_k] = Astronomy.Modulo(var_clsAstron.CalcValues(9, var_pday_aa, ref var_ParnAyanDeg) - 180d, 360d);
                                }
                            }
                            else
                                var_Deg[var_k] = var_clsAstron.CalcValues((byte)var_k, var_pday_aa, ref var_ParnAyanDeg);

                            if (DallaRa.GlobalFunction.OptAyanamsaIndex > 0)
                                var_Deg[var_k] = Astronomy.Modulo(var_Deg[var_k] + var_clsAstron.LahiriAyanamsa(var_pday_aa) + var_clsAstron.Nutation(var_pday_aa) - var_clsAstron.SelectedAyanamsa(var_pday_aa, DallaRa.GlobalFunction.OptAyanamsaIndex), 360d);
                        }

                        var_Nakshatra[var_k] = (byte)(Math.Floor(var_Deg[var_k] * 3d / 40d) + 1d);
                        var_Sub[var_k] = Astronomy.nLord((int)(Astronomy.Modulo(var_Nakshatra[var_k] - 1d, 9d) + 1d));
                    }

                    // The sub-lord is worked out for every slot, but only slot var_k is copied out
                    // below.
                    CalcSubLords(var_Deg, var_Nakshatra, ref var_SubLord, ref var_SubSub);

                    // With OptSub from 1 to 13, the ayanamsa is taken only on the first day. With
                    // OptSub 14 the condition holds on every pass, so pAyanDeg keeps the latest
                    // day's value. The value is either the selected ayanamsa or Lahiri plus
                    // nutation.
                    if ((OptSub > 0 & OptSub < 14) & var_a_a == 0 | OptSub == 14)
                    {
                        if (DallaRa.GlobalFunction.OptAyanamsaIndex > 0)
                            pAyanDeg = var_clsAstron.SelectedAyanamsa(var_pday_aa, DallaRa.GlobalFunction.OptAyanamsaIndex);
                        else
                            pAyanDeg = var_clsAstron.LahiriAyanamsa(var_pday_aa) + var_clsAstron.Nutation(var_pday_aa);
                    }

                    pDate[var_a_a] = (byte)piday.Day;
                    // Adds dZone/360 to the day number, then takes it mod 7 to get the weekday.
                    // The +1−1 cancels, and the byte cast truncates, giving 0–6.
                    pDay[var_a_a] = (byte)(Astronomy.Modulo(var_pday_aa + DallaRa.GlobalFunction.ActiveSet.dZone / 360d - 1d, 7d) + 1d - 1d);
                    Rasi[var_a_a] = (byte)(Math.Floor(var_Deg[var_k] / 30d) + 1d - 1d);
                    pPlnDeg[var_a_a] = Astronomy.Modulo(var_Deg[var_k], 30d);
                    pNakshatra[var_a_a] = var_Nakshatra[var_k];
                    Charan[var_a_a] = (int)(Astronomy.Modulo(Math.Floor(var_Deg[var_k] * 3d / 10d), 4d) + 1d);
                    pSubLord[var_a_a] = var_SubLord[var_k];

                    // Moves to the next calendar day; the next pass then recomputes var_pday_aa.
                    piday = var_clsAstron.DatePlus(piday, 1);

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Produces a ten-day table of ayanamsa values, with day-of-month and weekday index for
        /// each row. Arrays are sized 13, but only indices 0–9 are written.
        /// </summary>
        public void CallEphemeriesAyanamsa(DallaRa.DtType piday, out int pAyanIndex, out double[] pAyanDeg, out byte[] pDate, out byte[] pDay)
        {
            ushort var_k = default(ushort);
            Astronomy var_clsAstron = new Astronomy();
            double var_pday_aa = 0d;
            pAyanDeg = new double[13];
            pDay = new byte[13];
            pDate = new byte[13];
            pAyanIndex = 0;

            try
            {
                pAyanIndex = var_clsAstron.GetAyanamsaIndex(DallaRa.GlobalFunction.OptAyanamsaName);
                for (var_k = 0; var_k < 10; var_k++)
                {
                    var_pday_aa = var_clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);
                    // Uses the selected ayanamsa when the index is above zero, otherwise Lahiri
                    // plus nutation. This matches the correction applied to body longitudes
                    // elsewhere.
                    if (DallaRa.GlobalFunction.OptAyanamsaIndex > 0)
                        pAyanDeg[var_k] = var_clsAstron.SelectedAyanamsa(var_pday_aa, DallaRa.GlobalFunction.OptAyanamsaIndex);
                    else
                        pAyanDeg[var_k] = var_clsAstron.LahiriAyanamsa(var_pday_aa) + var_clsAstron.Nutation(var_pday_aa);

                    pDate[var_k] = (byte)piday.Day;
                    pDay[var_k] = (byte)(Astronomy.Modulo(var_pday_aa + DallaRa.GlobalFunction.ActiveSet.dZone / 360d - 1d, 7d) + 1d - 1d);
                    piday = var_clsAstron.DatePlus(piday, 1);
                }
            }
            catch
            {
            }
        }




        /// <summary>
        /// Returns the next ten boundary events for body PlnNo: sign or nakshatra crossings, plus
        /// stations when requested. Each event has a day number, a degree within its sign, a sign
        /// index, a nakshatra index and a motion flag. The start time comes from ActiveSet.TOB
        /// unless MyDaysBkp holds the last event day of a previous call, in which case the search
        /// resumes from there.
        /// </summary>
        public void CallNextRasiNakshatra(DallaRa.DtType piday, byte PlnNo, bool RetroFlag, byte RasiNakFlag, out byte[] RetroArr, out double[] DegArr, out double[] MyDaysArr, out byte[] pSign, out byte[] pNak, out double pAyanDeg, out int pAyanIndex)
        {
            Astronomy clsAstron = new Astronomy();
            // A copy of TOB is adjusted when a previous call left a resume point in MyDaysBkp.
            TmType var_TOB = GlobalFunction.ActiveSet.TOB;
            if (MyDaysBkp != 0)
            {
                var_TOB.NumToTimeType(MyDaysBkp);
            }
            double pday_aa = 0;
            DallaRa.GlobalFunction.Lmt = 12964d;
            byte var_k = 0;
            byte var_a_z;
            // Lmt1 ends at 12964 − 2000 = 10964, the same value the other methods set directly.
            DallaRa.GlobalFunction.Lmt1 = DallaRa.GlobalFunction.Lmt - 2000d;
            pday_aa = clsAstron.Days(piday, var_TOB);

            var_a_z = 12;
            pAyanIndex = 0;
            pAyanDeg = 0;


            // var_a_z − 2 = 10 events. Every array is sized and indexed against this same count.
            MyDaysArr = new double[var_a_z - 2];
            DegArr = new double[var_a_z - 2];
            RetroArr = new byte[var_a_z - 2];
            pSign = new byte[var_a_z - 2];
            pNak = new byte[var_a_z - 2];

            pAyanIndex = clsAstron.GetAyanamsaIndex(DallaRa.GlobalFunction.OptAyanamsaName);
            if (GlobalFunction.OptAyanamsaIndex > 0)
                pAyanDeg = clsAstron.SelectedAyanamsa(pday_aa, GlobalFunction.OptAyanamsaIndex);
            else
                pAyanDeg = clsAstron.LahiriAyanamsa(pday_aa) + clsAstron.Nutation(pday_aa);
            NextTransits(PlnNo, (short)(var_a_z - 2), pday_aa, ref MyDaysArr, ref DegArr, ref RetroArr, RetroFlag, RasiNakFlag);
            for (var_k = 0; var_k < var_a_z - 2; var_k++)
            {
                // A flag of 0 marks a crossing made while moving backward. Nudging it 0.0001°
                // lower places it inside the sign or nakshatra being entered. For example, a
                // backward crossing at 60° becomes 59.9999, giving pSign 1 and a DegArr of about
                // 29.9999.
                if (RetroArr[var_k] == 0)
                    DegArr[var_k] = Astronomy.Modulo(DegArr[var_k] - 0.0001d, 360d);
                pSign[var_k] = Convert.ToByte(Math.Floor(DegArr[var_k] / 30d));
                // A zero-based nakshatra index: degrees × 3/40, floored, giving 0–26.
                pNak[var_k] = Convert.ToByte(Math.Floor(DegArr[var_k] * 3d / 40d));
                DegArr[var_k] = Astronomy.Modulo(DegArr[var_k], 30d);
            }
            // var_a_z − 3 = 9 is the last event. For bodies other than the ascendant, one day is
            // added to the stored date.
            if (PlnNo > 0)
                bakDOB.NumToDateType(MyDaysArr[var_a_z - 3] + 1);
            else
                bakDOB.NumToDateType(MyDaysArr[var_a_z - 3]);
            // Saved so the next call to this method starts its search from the last event found
            // now.
            MyDaysBkp = MyDaysArr[var_a_z - 3];
        }

        /// <summary>
        /// Splits each slot's position inside its nakshatra into sub and sub-sub divisions using
        /// the nine dasha periods. These are 7, 20, 6, 10, 7, 18, 16, 19 and 17 years, which total
        /// 120 years over 13⅓°. One year therefore spans 1/9°, a sub spans DashaPerc/9 degrees, and
        /// a sub-sub spans DashaPerc×DashaPerc/9/120 degrees.
        /// </summary>
        private void CalcSubLords(double[] ParnDegArr, byte[] ParnNakArr, ref byte[] SubLordArr, ref byte[] SubSubLordArr)
        {
            double var_SubSwe;
            double[] DashaPerc = { 7d, 20d, 6d, 10d, 7d, 18d, 16d, 19d, 17d };
            double var_SubSubSwe;
            byte var_SubOrder = 0;
            byte var_SubSubOrder = 0;
            var_SubOrder = 0;

            try
            {
                var i = 0;
                for (i = 0; i < 13; i++)
                {
                    // Degrees already covered inside the current nakshatra. For example, 100°
                    // leaves 100 − 7×13.3333 ≈ 6.667.
                    var_SubSwe = Astronomy.Modulo(ParnDegArr[i], 13.3333333d);
                    for (var num = 0; num <= 8; num++)
                    {
                        // Sub order starts at the nakshatra's own lord, (nakshatra−1) mod 9, and
                        // wraps through all nine. Setting num to 8 ends the loop once the
                        // remaining degrees fall inside a sub. Trace for 6.667 in nakshatra 8:
                        // subtract 19/9, 17/9 and 7/9 to leave ≈1.889, which is ≤ 20/9, so
                        // var_SubOrder is 1.
                        var_SubOrder = (byte)Astronomy.Modulo((double)(ParnNakArr[i] - 1 + num), 9d);
                        if (var_SubSwe <= (double)DashaPerc[(int)var_SubOrder] / 9d)
                            num = 8;
                        else
                            var_SubSwe = var_SubSwe - (double)DashaPerc[(int)var_SubOrder] / 9d;
                    }
                    // nLord takes a one-based order, hence the +1.
                    SubLordArr[i] = Astronomy.nLord(var_SubOrder + 1);
                    // Continues from what is left inside the chosen sub. The sub-sub order starts
                    // at the sub's own lord and wraps through the nine parts.
                    for (var num = 0; num <= 8; num++)
                    {
                        var_SubSubOrder = (byte)Astronomy.Modulo((double)(var_SubOrder + num), 9d);
                        var_SubSubSwe = (DashaPerc[var_SubOrder] * DashaPerc[var_SubSubOrder]) / 9d / 120d;
                        if (var_SubSwe <= var_SubSubSwe)
                            num = 8;
                        else
                            var_SubSwe = var_SubSwe - var_SubSubSwe;
                    }
                    SubSubLordArr[i] = Astronomy.nLord(var_SubSubOrder + 1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks a slot with 1 when its speed in row 2 of the speed table is negative. Slots 8 and
        /// 9 are always marked 0. The day number is shifted by JD_Epoch before it is passed to the
        /// Swiss Ephemeris wrapper.
        /// </summary>
        private void CalcRetro(double pday_aa, ref byte[] pRetro)
        {
            ushort a = default(ushort);
            try
            {
                // Three rows of 13 must exist before the call, because swisseph_CalcSpeed fills
                // them by reference.
                double[][] var_speed_arr = new double[3][];
                byte var_Index;
                for (a = 0; a < 3; a++)
                    var_speed_arr[a] = new double[13];

                double[] var_deg1 = new double[13];

                GlobalFunction.m_PlanetDegreeCalcForRegio.swisseph_CalcSpeed(pday_aa + GlobalFunction.JD_Epoch, ref var_speed_arr);

                for (var_Index = 0; var_Index < 13; var_Index++)
                {
                    var_deg1[var_Index] = var_speed_arr[2][var_Index];
                    if (var_deg1[var_Index] < 0 & var_Index != 8 & var_Index != 9)
                        pRetro[var_Index] = 1;
                    else
                        pRetro[var_Index] = 0;

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills MyDaysTimes events for a body. Indices below 3 go to NextDegRiseSet and are
        /// flagged 1. Indices 8 and 9 go to NextKetu and are flagged 0 when OptRahu is off. Every
        /// other body uses a station-driven walk: find the next station, emit each boundary lying
        /// between the current longitude and the station's longitude, optionally emit the station
        /// itself, then continue from the station.
        /// </summary>
        private void NextTransits(byte PlnWithPointsNo, short MyDaysTimes, double pday_aa, ref double[] MyDaysArr, ref double[] DegArr, ref byte[] RetroArr, bool RetroFlag, byte RasiNakFlag)
        {

            Astronomy clsAstron = new Astronomy();
            byte PlnNo = PlnWithPointsNo;
            double var_myaa = 0;
            double var_myax = pday_aa;
            double var_TransitDay = pday_aa;
            double var_pln_aa = 0;
            double var_pln_diff_aa = 0;
            double var_ParnAyan = 0;
            int flag = 1;

            var I = 0;
            if (PlnNo < 3)
            {
                NextDegRiseSet(PlnNo, MyDaysTimes, pday_aa, ref MyDaysArr, ref DegArr, RasiNakFlag);
                for (I = 0; I < MyDaysTimes; I++)
                    RetroArr[I] = 1;
                return;
            }
            else if (PlnNo == 8 | PlnNo == 9)
            {
                if (GlobalFunction.OptRahu == false)
                {
                    NextKetu(PlnNo, MyDaysTimes, pday_aa, ref MyDaysArr, ref DegArr, RasiNakFlag);
                    for (I = 0; I < MyDaysTimes; I++)
                        RetroArr[I] = 0;
                    return;
                }
            }

            short var_PlnArr = 0;
            double var_Speed = 0;
            // flag is passed as 1. var_Speed returns the current speed, and its sign decides which
            // way the first boundary search looks.
            var_pln_aa = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(var_myax + GlobalFunction.JD_Epoch, PlnNo, ref var_Speed, flag, GlobalFunction.OptRahu);

            if (GlobalFunction.OptAyanamsaIndex > 0)
                var_pln_aa = var_pln_aa + clsAstron.LahiriAyanamsa(var_myax) + clsAstron.Nutation(var_myax) - clsAstron.SelectedAyanamsa(var_myax, GlobalFunction.OptAyanamsaIndex);


            byte var_RetroIndex = 0;

            // The search starts one day earlier; FindStation is then called at var_myax + 1, which
            // is the requested day on the first pass.
            var_myax = var_myax - 1d;

            // The boundary cursor is seeded 1° behind the direction of motion, so the first
            // NextBoundary or PreviousBoundary call returns the boundary just ahead. For example,
            // at 25° moving forward the seed is 24°.
            if (var_Speed < 0)
            {
                var_pln_diff_aa = Astronomy.Modulo(var_pln_aa + 1d, 360d);
            }
            else
            {
                var_pln_diff_aa = Astronomy.Modulo(var_pln_aa - 1d, 360d);
            }
            while (var_PlnArr < MyDaysTimes)
            {
                // Returns the next station's day in var_myaa, its longitude in var_ParnAyan, and
                // its direction in var_RetroIndex. The next pass starts from the day after the
                // station.
                clsAstron.FindStation(PlnNo, var_myax + 1d, ref var_RetroIndex, ref var_myaa, ref var_ParnAyan);
                // Stations-only mode: only station events are recorded. The direction value is
                // toggled and stored as 2 or 3.
                if (RetroFlag == true & RasiNakFlag > 2)
                {
                    DegArr[var_PlnArr] = var_ParnAyan;
                    MyDaysArr[var_PlnArr] = var_myaa;
                    if (var_RetroIndex == 0)
                        var_RetroIndex = 1;
                    else
                        var_RetroIndex = 0;
                    RetroArr[var_PlnArr] = (byte)(var_RetroIndex + 2);
                    var_pln_aa = var_ParnAyan;
                    var_myax = var_myaa;
                    var_PlnArr++;
                }
                else
                {
                    // Direction 1 walks boundaries forward with NextBoundary and tags a trailing
                    // station 2. Direction 0 walks backward with PreviousBoundary and tags the
                    // station 3.
                    if (var_RetroIndex == 1)
                    {
                        var_pln_diff_aa = clsAstron.NextBoundary(var_pln_diff_aa, RasiNakFlag);
                        // Uses signed differences with ±180 wrap to test whether the boundary lies
                        // ahead of the current longitude and short of the station. For example,
                        // current 25, boundary 30, station 40 gives 10 and −5, so the test is
                        // true. Current 355, boundary 0, station 5 also passes through the >180
                        // case. For bodies 3 and 6 the loop also continues while the station is
                        // more than 90 days past the last crossing day.
                        while ((((var_ParnAyan - var_pln_diff_aa > 0 & var_ParnAyan - var_pln_diff_aa < 180) | (var_ParnAyan - var_pln_diff_aa < -180))
                            & (((var_pln_aa - var_pln_diff_aa < 0) & (var_pln_aa - var_pln_diff_aa > -180)) | (var_pln_aa - var_pln_diff_aa > 180)))
                            | ((PlnNo == 3 | PlnNo == 6) & (var_myaa - var_TransitDay > 90)))
                        {
                            // Finds the day the body reaches var_pln_diff_aa, searching between
                            // the current point and the station. The result is written into
                            // var_TransitDay.
                            clsAstron.FindDayOfDegreeDamped(var_myax, var_pln_aa, var_myaa, var_ParnAyan, ref var_TransitDay, var_pln_diff_aa, PlnNo);
                            DegArr[var_PlnArr] = var_pln_diff_aa;
                            MyDaysArr[var_PlnArr] = var_TransitDay;
                            if (PlnNo == 3 | PlnNo == 6)
                            {
                                // For bodies 3 and 6 the next search starts from the crossing just
                                // found instead of the earlier point.
                                var_pln_aa = var_pln_diff_aa; var_myax = var_TransitDay;
                            }
                            RetroArr[var_PlnArr] = var_RetroIndex;
                            var_PlnArr++;
                            var_pln_diff_aa = clsAstron.NextBoundary(var_pln_diff_aa, RasiNakFlag);
                            // Stops as soon as the requested count is reached, even partway
                            // through a direct or retrograde segment.
                            if (var_PlnArr >= MyDaysTimes)
                                break;
                        }
                        if (var_PlnArr < MyDaysTimes)
                        {
                            if (RetroFlag == true)
                            {
                                DegArr[var_PlnArr] = var_ParnAyan;
                                MyDaysArr[var_PlnArr] = var_myaa;
                                RetroArr[var_PlnArr] = 2;
                                var_PlnArr++;
                            }
                        }
                    }
                    else
                    {
                        var_pln_diff_aa = clsAstron.PreviousBoundary(var_pln_diff_aa, RasiNakFlag);
                        // This is the mirror of the forward test: the boundary must lie behind the
                        // current longitude and beyond the station in the backward direction,
                        // using the same ±180 wrap.
                        while (((var_ParnAyan - var_pln_diff_aa < 0 & var_ParnAyan - var_pln_diff_aa > -180) | (var_ParnAyan - var_pln_diff_aa > 180))
                            & (((var_pln_aa - var_pln_diff_aa > 0) & (var_pln_aa - var_pln_diff_aa < 180)) | (var_pln_aa - var_pln_diff_aa < -180)))
                        {
                            clsAstron.FindDayOfDegreeDamped(var_myax, var_pln_aa, var_myaa, var_ParnAyan, ref var_TransitDay, var_pln_diff_aa, PlnNo);
                            DegArr[var_PlnArr] = var_pln_diff_aa;
                            MyDaysArr[var_PlnArr] = var_TransitDay;
                            RetroArr[var_PlnArr] = var_RetroIndex;
                            var_PlnArr++;
                            var_pln_diff_aa = clsAstron.PreviousBoundary(var_pln_diff_aa, RasiNakFlag);
                            if (var_PlnArr >= MyDaysTimes)
                                break;
                        }
                        if (var_PlnArr < MyDaysTimes)
                        {
                            if (RetroFlag == true)
                            {
                                DegArr[var_PlnArr] = var_ParnAyan;
                                MyDaysArr[var_PlnArr] = var_myaa;
                                RetroArr[var_PlnArr] = 3;
                                var_PlnArr++;
                            }
                        }
                    }
                    // The station becomes the new starting point, so the next FindStation search
                    // begins after it.
                    var_pln_aa = var_ParnAyan;
                    var_myax = var_myaa;
                }
            }
        }

        /// <summary>
        /// Steps forward from the current longitude of the ascendant (index 0) or another body to
        /// each next boundary of the kind given by RasiNakFlag. It finds each crossing day and
        /// chains the searches so each one starts from the previous result. The cursor begins 0.1°
        /// behind the current longitude, so a body sitting exactly on a boundary still returns that
        /// boundary first.
        /// </summary>
        private void NextDegRiseSet(byte PlnNo, short MyDaysTimes, double pday_aa, ref double[] MyDaysArr, ref double[] DegArr, byte RasiNakFlag)
        {
            Astronomy clsAstron = new Astronomy();
            byte var_key = PlnNo;
            double var_Speed = 0;
            double var_myaa = 0;
            double var_myax = pday_aa;
            double var_pln_aa = 0;
            double var_pln_diff_aa = 0;
            double var_ParnAyan = 0;
            int flag = 1;
            if (PlnNo == 0)
                var_pln_aa = clsAstron.CalcAscendant(var_myax);
            else
                var_pln_aa = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(var_myax + GlobalFunction.JD_Epoch, var_key, ref var_Speed, flag, GlobalFunction.OptRahu);
            if (GlobalFunction.OptAyanamsaIndex > 0)
                var_pln_aa = var_pln_aa + clsAstron.LahiriAyanamsa(var_myax) + clsAstron.Nutation(var_myax) - clsAstron.SelectedAyanamsa(var_myax, GlobalFunction.OptAyanamsaIndex);
            short I = 0;
            var_pln_diff_aa = Astronomy.Modulo(var_pln_aa - 0.1d, 360d);
            while (I < MyDaysTimes)
            {
                var_pln_diff_aa = NextDegreeForward(var_pln_diff_aa, RasiNakFlag);
                DegArr[I] = var_pln_diff_aa;
                // pday_aa and var_pln_aa are then set to this crossing, so the next search begins
                // where this one ended.
                clsAstron.FindDayOfDegreeDamped(pday_aa, var_pln_aa, var_myaa, var_ParnAyan, ref var_myax, var_pln_diff_aa, var_key);
                MyDaysArr[I] = var_myax;
                pday_aa = var_myax;
                var_pln_aa = var_pln_diff_aa;
                I++;
            }
        }

        /// <summary>
        /// Returns the next boundary ahead of d. With e 3 this is the next whole degree: d is
        /// rounded by Convert.ToInt32, then 1 is added, so 45.3 gives 46 and 45.7 gives 47. With
        /// other values of e, 0.1 is added first to step past a boundary d already sits on. Then e
        /// 0 picks the next sign start, e 1 the next nakshatra start, and e 2 whichever of these is
        /// nearer.
        /// </summary>
        private double NextDegreeForward(double d, byte e)
        {
            if (e == 3)
                d = Astronomy.Modulo((Convert.ToInt32(d) + 1), 360);
            else
            {
                d = Astronomy.Modulo(d + 0.1, 360);
                // The next nakshatra start is (span count + 1) × 40/3. For example, 25° gives 2 ×
                // 13.333 = 26.667.
                double ParnNakDeg = Astronomy.Modulo(((int)(d * 3 / 40) + 1) * 40d / 3d, 360);
                double ParnRasiDeg = Astronomy.Modulo((int)(d / 30 + 1) * 30, 360);
                if (e == 0)
                    d = ParnRasiDeg;
                if (e == 1)
                    d = ParnNakDeg;
                if (e == 2)
                {
                    // A negative difference, or one above 180 after wrap, means the nakshatra
                    // start comes first. For 25°: 26.667 − 30 < 0 gives 26.667. For 28°: 40 − 30 =
                    // 10 gives 30.
                    d = ParnNakDeg - ParnRasiDeg;
                    if (d < 0 | d > 180)
                        d = ParnNakDeg;
                    else
                        d = ParnRasiDeg;
                }
            }
            return d;
        }

        /// <summary>
        /// The backward counterpart of NextDegRiseSet, used for slots 8 and 9 when OptRahu is off.
        /// The cursor begins 0.1° ahead, and each step moves to the previous boundary.
        /// </summary>
        private void NextKetu(byte PlnNo, short MyDaysTimes, double pday_aa, ref double[] MyDaysArr, ref double[] DegArr, byte RasiNakFlag)
        {
            Astronomy clsAstron = new Astronomy();
            byte var_key = PlnNo;
            double var_Speed = 0;
            double var_myaa = 0;
            double var_myax = pday_aa;
            double var_pln_aa = 0;
            double var_pln_diff_aa = 0;
            double var_ParnAyan = 0;
            int flag = 1;
            var_pln_aa = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(var_myax + GlobalFunction.JD_Epoch, var_key, ref var_Speed, flag, GlobalFunction.OptRahu);

            if (GlobalFunction.OptAyanamsaIndex > 0)
                var_pln_aa = var_pln_aa + clsAstron.LahiriAyanamsa(var_myax) + clsAstron.Nutation(var_myax) - clsAstron.SelectedAyanamsa(var_myax, GlobalFunction.OptAyanamsaIndex);

            short I = 0;
            var_pln_diff_aa = Astronomy.Modulo(var_pln_aa + 0.1d, 360d);
            while (I < MyDaysTimes)
            {
                var_pln_diff_aa = NextDegreeBackward(var_pln_diff_aa, RasiNakFlag);
                DegArr[I] = var_pln_diff_aa;
                clsAstron.FindDayOfDegreeDamped(pday_aa, var_pln_aa, var_myaa, var_ParnAyan, ref var_myax, var_pln_diff_aa, var_key);
                MyDaysArr[I] = var_myax;
                pday_aa = var_myax;
                var_pln_aa = var_pln_diff_aa;
                I++;
            }

        }

        /// <summary>
        /// Returns the boundary behind d. With e 3 this is one degree lower, rounded by
        /// Convert.ToInt32. Otherwise 0.1 is subtracted to step off a boundary d already sits on,
        /// and the value is floored to a sign start (e 0) or a nakshatra start (e 1). With e 2 the
        /// larger of the two is taken, which is the nearer one behind. For example, 35 becomes
        /// 34.9, giving nakshatra start 26.667 and sign start 30, so the result is 30.
        /// </summary>
        private double NextDegreeBackward(double d, byte e)
        {
            if (e == 3)
                d = (Convert.ToInt32(Astronomy.Modulo(d - 1, 360)));
            else
            {
                d = Astronomy.Modulo(d - 0.1, 360);
                double ParnNakDeg = Astronomy.Modulo((int)(d * 3 / 40) * 40d / 3d, 360);
                double ParnRasiDeg = Astronomy.Modulo((int)(d / 30) * 30, 360);
                if (e == 0)
                    d = ParnRasiDeg;
                if (e == 1)
                    d = ParnNakDeg;
                if (e == 2)
                {
                    if (ParnNakDeg > ParnRasiDeg)
                        d = ParnNakDeg;
                    else
                        d = ParnRasiDeg;
                }
            }
            return d;
        }

        /// <summary>
        /// Maps body indices 0–7 to fixed sign numbers. Any other index returns 0.
        /// </summary>
        private byte GetPlanetSign(byte PlnNo)
        {
            byte varReturn = 0;

            if (PlnNo == 0)
                varReturn = 4;
            else if (PlnNo == 1)
                varReturn = 6;
            else if (PlnNo == 2)
                varReturn = 3;
            else if (PlnNo == 3)
                varReturn = 5;
            else if (PlnNo == 4)
                varReturn = 7;
            else if (PlnNo == 5)
                varReturn = 10;
            else if (PlnNo == 6)
                varReturn = 11;
            else if (PlnNo == 7)
                varReturn = 12;
            return varReturn;
        }


        /// <summary>
        /// Produces twelve successive rise/set events for body PlnNo as day numbers, with the
        /// RiseSet flag read after each event. Slot 12 of both arrays is left at its default value.
        /// </summary>
        public void CallPlanetCombust(DallaRa.DtType piday, byte PlnNo, out double[] pdayNum, out bool[] pRetroFlag)
        {
            Astronomy clsAstron = new Astronomy();
            clsAstron.InitCombust();
            double pday_aa;
            double var_ParnAngle = 0;
            double var_pday_aa;
            double var_gt;
            byte var_isretro;
            GlobalFunction.Lmt1 = 10964d;
            pday_aa = clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);
            var_pday_aa = 0;
            var_gt = 0;
            // When HorizonCombust returns 1, the first approximation starts 25 days earlier.
            var_isretro = clsAstron.HorizonCombust(pday_aa, PlnNo, ref var_ParnAngle);
            if (var_isretro == 1)
                var_gt = 25d;
            var_pday_aa = clsAstron.FirstAproxDayNum(pday_aa - var_gt, PlnNo);
            pdayNum = new double[13];
            pRetroFlag = new bool[13];
            for (int i = 0; i < 13 - 1; i++)
            {
                // Each call starts from the previous event, so the events come out in time order.
                var_pday_aa = clsAstron.NextRiseSet(var_pday_aa, PlnNo);
                pdayNum[i] = var_pday_aa;
                pRetroFlag[i] = clsAstron.RiseSet[PlnNo];
            }
        }



        /// <summary>
        /// Builds a ten-day table of Rahu Kaal and Gulika periods. Daylight from sunrise to sunset
        /// is cut into eight equal parts, and a weekday-indexed part is chosen for each period.
        /// Trace with sunrise at 6, sunset at 18 and weekday 1: each part is 1.5 hours, Rahu starts
        /// at 6 + 1.5×7 = 16.5 and ends at 18, and Gulika starts at 6 + 1.5×6 = 15 and ends at
        /// 16.5.
        /// </summary>
        public void CallPanchRahuKaal(DallaRa.DtType piday, out byte[] pDate, out byte[] pDay, out double[] RahuKalStart, out double[] RahuKalEnd, out double[] GulikKalStart, out double[] GulikKalEnd)
        {
            byte var_a_a;
            Astronomy clsAstron = new Astronomy();
            short[] var_k = { 2, 7, 1, 6, 4, 5, 3, 2 };
            double var_pday_aa, var_SunRise, var_SunSet;
            short I;
            double J;

            RahuKalStart = new double[10];
            RahuKalEnd = new double[10];
            GulikKalStart = new double[10];
            GulikKalEnd = new double[10];

            pDate = new byte[10];
            pDay = new byte[10];
            try
            {
                SetClass aSet;

                aSet = DallaRa.GlobalFunction.ActiveSet;
                // OptSunRise is cleared on the object read from ActiveSet before any sunrise or
                // sunset is computed.
                aSet.OptSunRise = false;

                DallaRa.GlobalFunction.Lmt1 = 10964d;
                int var_a_z = 10;
                for (var_a_a = 0; var_a_a < var_a_z; var_a_a++)
                {
                    var_pday_aa = clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);

                    var_SunRise = clsAstron.SunRise(var_pday_aa);
                    var_SunSet = clsAstron.SunSet(var_pday_aa);

                    J = clsAstron.TimeNum(var_SunSet) - clsAstron.TimeNum(var_SunRise);
                    // A one-based weekday, 1 to 7, taken from the same day-number formula used for
                    // pDay elsewhere. It indexes var_k directly, so var_k[0] is never read.
                    I = (short)(Astronomy.Modulo(var_pday_aa + DallaRa.GlobalFunction.ActiveSet.dZone / 360d - 1d, 7d) + 1d);
                    RahuKalStart[var_a_a] = (J / 8) * var_k[I] + clsAstron.TimeNum(clsAstron.SunRise(var_pday_aa));

                    RahuKalEnd[var_a_a] = RahuKalStart[var_a_a] + J / 8;

                    // Gulika takes part (7 − weekday), so weekday 7 puts it in the first part
                    // after sunrise.
                    GulikKalStart[var_a_a] = (J / 8) * (7 - I) + clsAstron.TimeNum(clsAstron.SunRise(var_pday_aa));
                    GulikKalEnd[var_a_a] = GulikKalStart[var_a_a] + J / 8;

                    pDate[var_a_a] = (byte)piday.Day;
                    pDay[var_a_a] = (byte)(I - 1);

                    piday = clsAstron.DatePlus(piday, 1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Splits the 24 hours from sunrise into one-hour horas. Entries 1–24 are filled and index
        /// 0 is left unused. pHoraNo follows the weekday sequence that steps by 5 mod 7, so a day
        /// starting at 1 runs 1, 6, 4, 2, 7, 5, 3, 1, and so on.
        /// </summary>
        public void CallPanchHora(DallaRa.DtType piday, out byte[] pHoraNo, out double[] pSunRise)
        {
            Astronomy clsAstron = new Astronomy();

            int var_pday_aa;
            short I, J;
            double var_t1, var_t2, var_t4;
            double var_t3 = 0d;

            pHoraNo = new byte[25];
            pSunRise = new double[25];

            try
            {
                SetClass aSet;
                aSet = DallaRa.GlobalFunction.ActiveSet;
                aSet.OptSunRise = false;
                DallaRa.GlobalFunction.Lmt1 = 10964d;
                var_t3 = clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);

                var_t1 = clsAstron.TimeNum(clsAstron.SunRise(var_t3));
                var_t2 = var_t1;
                var_pday_aa = (int)(Astronomy.Modulo(var_t3 + DallaRa.GlobalFunction.ActiveSet.dZone / 360d - 1d, 7d) + 1d);
                // var_t2 equals var_t1 here, so the step is (24)/24 = 1 hour.
                var_t4 = (var_t2 + 24 - var_t1) / 24;
                for (I = 1; I <= 24; I++)
                {
                    J = I;
                    J = (short)Astronomy.Modulo(var_pday_aa + 5 * (J - 1), 7d);
                    if (J == 0)
                        J = 7;
                    // A result of 0 from mod 7 is mapped to 7, so hora numbers run 1–7.
                    pHoraNo[I] = (byte)J;
                    var_t1 = var_t1 + var_t4;
                    if (var_t1 > 24)
                        var_t1 = var_t1 - 24;
                    // Each entry holds the clock time at which that hora ends, wrapped past
                    // midnight. For example, sunrise at 6.2 gives 7.2 at entry 1 and 0.2 at entry
                    // 18.
                    pSunRise[I] = var_t1;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills 16 periods: eight equal parts of daylight, then eight of the night running from
        /// sunset to the same sunrise time 24 hours later. pSunRise holds each period's end time,
        /// wrapped past 24. The number for each period comes from the zero-based weekday, stepping
        /// by 5 in the day and by 4 at night.
        /// </summary>
        public void CallPanchChaugharia(DallaRa.DtType piday, out byte[] pChaugharia, out double[] pSunRise)
        {
            Astronomy clsAstron = new Astronomy();

            double var_pday_aa;
            double var_myaa = 0;
            short var_x1;
            short var_step;
            byte var_k;
            double var_t1, var_t2, var_t3, var_t5;
            double var_i = 0;

            pChaugharia = new byte[16];
            pSunRise = new double[16];

            try
            {
                SetClass var_clsSet;

                var_clsSet = DallaRa.GlobalFunction.ActiveSet;
                var_clsSet.OptSunRise = false;

                DallaRa.GlobalFunction.Lmt1 = 10964d;
                var_pday_aa = clsAstron.Days(piday, DallaRa.GlobalFunction.ActiveSet.TOB);
                var_i = var_pday_aa;

                var_t1 = clsAstron.TimeNum(clsAstron.SunRise(var_i));
                var_t2 = clsAstron.TimeNum(clsAstron.SunSet(var_i));
                var_t3 = var_t1;
                // A zero-based weekday, 0–6, computed with the same formula the other methods use.
                var_myaa = (int)Astronomy.Modulo(var_i + DallaRa.GlobalFunction.ActiveSet.dZone / 360d - 1d, 7d);
                var_k = 0;
                for (var_x1 = 0; var_x1 < 2; var_x1++)
                {

                    if (var_x1 == 0)
                    {
                        var_t5 = (var_t2 - var_t1) / 8;
                        var_step = 5;
                    }
                    else
                    {
                        var_t5 = (var_t3 + 24 - var_t2) / 8;
                        var_t1 = var_t2;
                        var_step = 4;
                        // At night the starting value is moved back by 3 mod 7, with 0 treated as
                        // 7, and the step becomes 4. For weekday 5, the day run is 5, 3, 1, 6, 4,
                        // 2, 0, 5 and the night run is 2, 6, 3, 0, 4, 1, 5, 2.
                        var_myaa = (int)Astronomy.Modulo(var_myaa - 3, 7d);
                        if (var_myaa == 0)
                            var_myaa = 7;
                    }
                    short w;
                    short y;
                    for (w = 1; w <= 8; w++)
                    {
                        y = w;
                        // The time is advanced before it is stored, so each entry records when its
                        // period ends, not when it starts.
                        var_t1 = var_t1 + var_t5;
                        if (y == 0)
                            y = 7;
                        y = (short)Astronomy.Modulo(var_myaa + var_step * (y - 1), 7d);

                        if (var_t1 > 24)
                            var_t1 = var_t1 - 24;
                        pChaugharia[var_k] = (byte)y;
                        pSunRise[var_k] = var_t1;
                        var_k = (byte)(var_k + 1);
                    }
                }

            }
            catch
            {
            }
        }
    }
}
