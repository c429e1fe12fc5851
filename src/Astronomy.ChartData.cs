/*
 * Computes the natal chart held in GlobalFunction.ActiveSet and several tables derived from it.
 * Initialise turns the birth date, time and place into a day number, an ayanamsa and sidereal
 * longitudes with latitude, distance and speed, then signs, nakshatras and lords. SetAstroData
 * runs CalcPlanets when needed and then the house cusps. AshtakVargaCalc, CalcVargaCharts and
 * CalcShadbala read those shared arrays, write their own tables back into ActiveSet, and each sets
 * a flag marking its table as done, so positions (and cusps for shadbala) must be filled first.
 * The remaining methods give positions at other moments (transits, sayana or heliocentric
 * longitudes, lagna sign changes, ghatis) without touching the natal longitudes, though
 * CalcTransitPositions briefly changes GlobalFunction.pd1.
 */
using System;


namespace DallaRa
{

    public partial class Astronomy
    {
        /// <summary>
        /// Does nothing unless both GlobalFunction.SkipCalculation and SkipInitialise are false.
        /// Longitudes come from CalcAscendant and CalcValues and are shifted onto the selected
        /// ayanamsa before being reduced with Modulo(…, 360). Any exception is caught and dropped,
        /// so a failure part-way leaves ActiveSet holding a mix of new and earlier values.
        /// </summary>
        public void Initialise(DtType MyDOB, TmType MyTOB, LatLongType Mylatitude, LatLongType Mylongitude, LatLongType MyZone, double MyTimeCorrection, char AyanamsaType, Boolean TrueMeanRahu)
        {
            int lPno;
            double[] Res = new double[4];
            try
            {
                if (!(GlobalFunction.SkipCalculation)
                    & !(GlobalFunction.SkipInitialise))
                {
                    GlobalFunction.Lmt = 12964d;
                    GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000d;
                    GlobalFunction.ActiveSet.TCor = MyTimeCorrection;
                    GlobalFunction.ActiveSet.dZone = MyZone.StrDeg();
                    GlobalFunction.ActiveSet.dLongitude = Mylongitude.StrDeg();
                    // TotCor is in hours: TCor less the zone-minus-longitude gap at 15 degrees per
                    // hour. For example, zone 82.5 and longitude 77.5 give 5 / 15 = 0.333, so
                    // TotCor = TCor - 0.333.
                    GlobalFunction.ActiveSet.TotCor = GlobalFunction.ActiveSet.TCor - (GlobalFunction.ActiveSet.dZone - GlobalFunction.ActiveSet.dLongitude) / 15d;
                    GlobalFunction.ActiveSet.dLatitude = Mylatitude.StrDeg();
                    // Local mean time in hours: clock time plus (longitude - zone) / 15 plus TCor.
                    // With the figures above, a clock time of 10:30 gives 10.5 - 0.333 = 10.167.
                    // It is not reduced to 0..24 here.
                    GlobalFunction.Lmt = (MyTOB.Hour + MyTOB.Minute / 60.0 + MyTOB.Second / 3600.0) + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15.0 + GlobalFunction.ActiveSet.TCor;
                    GlobalFunction.ActiveSet.DayNum = Days(MyDOB, MyTOB);
                    // An index above 0 picks SelectedAyanamsa for Dayan. Otherwise Dayan is the
                    // Lahiri value plus nutation, the same basis the shifts below convert from.
                    if ((GlobalFunction.OptAyanamsaIndex > 0))
                    {
                        GlobalFunction.ActiveSet.Dayan = SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                    }
                    else
                    {
                        GlobalFunction.ActiveSet.Dayan = LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum);
                    }
                    // InitCombust is called before any longitude is recomputed, while CalcCombust
                    // runs only at the end, after SetRetro, once all degrees and speeds are in
                    // place.
                    InitCombust();

                    // Fills the lagna and every planet slot from cLagna through 12 in one pass.
                    // Only the non-lagna slots get latitude, distance and speed from Res.
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        if ((lPno == (int)GlobalFunction.Plutoenum.Planets.cLagna))
                        {
                            GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna] = CalcAscendant(GlobalFunction.ActiveSet.DayNum);
                            if ((GlobalFunction.OptAyanamsaIndex > 0))
                            {
                                // Re-bases the ascendant from the Lahiri-plus-nutation basis onto
                                // the selected ayanamsa by adding their difference. If Lahiri plus
                                // nutation is 24.10 and the selected value is 23.90, the lagna
                                // moves forward by 0.20 degrees.
                                GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna] += LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum) - SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                            }
                            GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna] = Modulo(GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna], 360d);

                        }
                        else
                        {
                            // Both node slots are computed from a single CalcValues code. OptRahu
                            // picks cRahu and otherwise cKetu is used, and the second node is
                            // always the first one less 180 degrees.
                            if (lPno == (int)GlobalFunction.Plutoenum.Planets.cRahu || lPno == (int)GlobalFunction.Plutoenum.Planets.cKetu)
                            {
                                if (GlobalFunction.OptRahu)
                                {
                                    if (lPno == (int)GlobalFunction.Plutoenum.Planets.cRahu)
                                    {
                                        GlobalFunction.ActiveSet.PlanetDegree[lPno] = CalcValues((int)GlobalFunction.Plutoenum.Planets.cRahu, GlobalFunction.ActiveSet.DayNum, ref Res);
                                    }
                                    else
                                    {
                                        // A node at 100 degrees puts its opposite at Modulo(-80,
                                        // 360) = 280. Res is left by that same call, so both node
                                        // slots get the same latitude, distance and speed.
                                        GlobalFunction.ActiveSet.PlanetDegree[lPno] = Modulo(CalcValues((int)GlobalFunction.Plutoenum.Planets.cRahu, GlobalFunction.ActiveSet.DayNum, ref Res) - 180, 360);
                                    }
                                }
                                else if (lPno == (int)GlobalFunction.Plutoenum.Planets.cRahu)
                                {
                                    GlobalFunction.ActiveSet.PlanetDegree[lPno] = CalcValues((int)GlobalFunction.Plutoenum.Planets.cKetu, GlobalFunction.ActiveSet.DayNum, ref Res);
                                }
                                else
                                {
                                    GlobalFunction.ActiveSet.PlanetDegree[lPno] = Modulo(CalcValues((int)GlobalFunction.Plutoenum.Planets.cKetu, GlobalFunction.ActiveSet.DayNum, ref Res) - 180, 360);
                                }
                            }
                            else
                            {
                                // Every other slot passes its own index to CalcValues as the body
                                // code.
                                GlobalFunction.ActiveSet.PlanetDegree[lPno] = CalcValues((byte)lPno, GlobalFunction.ActiveSet.DayNum, ref Res);
                            }
                            if ((GlobalFunction.OptAyanamsaIndex > 0))
                            {
                                // The same ayanamsa re-basing as for the lagna, applied before the
                                // Modulo so that the result stays in 0..360.
                                GlobalFunction.ActiveSet.PlanetDegree[lPno] += LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum) - SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                            }
                            GlobalFunction.ActiveSet.PlanetDegree[lPno] = Modulo(GlobalFunction.ActiveSet.PlanetDegree[lPno], 360d);
                            // CalcValues leaves latitude, distance and speed in Res[1], Res[2] and
                            // Res[3]. They must be copied before the next iteration overwrites
                            // Res.
                            GlobalFunction.ActiveSet.PlanetLat[lPno] = Res[1];
                            GlobalFunction.ActiveSet.PlanetDistance[lPno] = Res[2];
                            GlobalFunction.ActiveSet.PlanetSpeed[lPno] = Res[3];

                        }
                    }
                    // Rlst is an hour value reduced modulo 24, derived from DayNum and this
                    // instance's siderealCorrection.
                    GlobalFunction.ActiveSet.Rlst = Modulo((GlobalFunction.ActiveSet.DayNum +1) / 365.2422 * 24.0 - 17.401211 + this.siderealCorrection, 24d);
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        // Signs are 30-degree spans numbered from 1 and nakshatras are 40/3-degree
                        // spans numbered from 1. At 95 degrees: floor(3.17) + 1 = sign 4, and
                        // floor(95 * 3 / 40 = 7.125) + 1 = nakshatra 8.
                        GlobalFunction.ActiveSet.Rasi[lPno] = (byte)(System.Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[lPno] / 30d) + 1);
                        GlobalFunction.ActiveSet.Nakshatra[lPno] = (byte)(System.Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[lPno] * 3d / 40d) + 1);
                        // The four lord arrays are written in place through out arguments, one
                        // entry per slot from cLagna to 12.
                        SignStarSubSubLords(GlobalFunction.ActiveSet.PlanetDegree[lPno], out GlobalFunction.ActiveSet.RasiLord[lPno], out GlobalFunction.ActiveSet.NakshatraLord[lPno], out GlobalFunction.ActiveSet.SubLord[lPno], out GlobalFunction.ActiveSet.SubSubLord[lPno]);
                    }
                    // SetRetro runs only after every PlanetSpeed entry for this chart has been
                    // filled.
                    SetRetro(GlobalFunction.ActiveSet.DayNum);
                    CalcCombust();
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Brings positions and cusps up to date in order. Positions are recomputed only while
        /// PlanetDegreeCalcFlag is false, the cusps are then always recalculated, and InitReq is
        /// cleared last. Unlike the other methods here, this one rethrows any exception, so InitReq
        /// stays set on failure.
        /// </summary>
        public void SetAstroData()
        {
            DallaRa.House_KP objHouse;

            try
            {
                if (!(GlobalFunction.ActiveSet.PlanetDegreeCalcFlag))
                {
                    CalcPlanets();
                    // ForceCalcFlag is cleared only when CalcPlanets has just run; on the skip
                    // path it keeps whatever value it had.
                    GlobalFunction.ActiveSet.ForceCalcFlag = false;
                }

                objHouse = new DallaRa.House_KP();
                // Package type 6 passes ActiveSet.KPNo, converted to Int16, to CuspCal. Every
                // other package passes 0.
                if (GlobalFunction.gPackageType == 6)
                {
                    objHouse.CuspCal(Convert.ToInt16(GlobalFunction.ActiveSet.KPNo));
                }
                else
                {
                    objHouse.CuspCal(0);
                }

                GlobalFunction.ActiveSet.InitReq = false;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the ashtakavarga tables in ActiveSet. PPOS holds per-contributor bindus,
        /// SarvAshtak the totals per varga row, Trikona the trine reduction, Ekadhipatya the
        /// reduction over sign pairs, and the three pinda arrays weighted sums of the last. Every
        /// table is cleared first, the sign basis is taken from the OptAstHouse option, and each
        /// stage reads the one before it. AshtakVargaCalcFlag is set and true returned even when an
        /// exception cut the work short.
        /// </summary>
        internal Boolean AshtakVargaCalc()
        {

            // A flat sequence of -1-terminated runs, read in order by a single cursor, with one
            // run for each (varga row, contributor) pair and the contributor index varying
            // fastest. Each entry is an offset in signs counted from the contributor's own sign.
            sbyte[] Natural_Friends = { 
                       2, 5, 9, 10,-1,
                       2, 3, 5, 9, 10, 11,-1,
                       2, 5, 9, 10,-1,
                       0, 2, 5, 9, 10,-1,
                       0, 1, 3,5,7, 9, 10,-1,
                       0,1,3,4,5,6,8, 9,10,-1,
                       0,1,2,3,4,7,8,10,-1,
                       0,2,3,5,9,10,-1,
                       2,3,5,9,10,11,-1,
                       0,1,3,6,7,8,9,10,-1,
                       2,5,9,10,-1,
                       0,1,3,6,7,8,9,10,-1,
                       2,4,5,8,9,10,11,-1,
                       4,5,8,10,-1,
                       5,6,11,-1,
                       0,1,3,6,7,8,9,10,-1,
                       2,5,9,10,-1,
                       2,5,6,7,9,10,-1,
                       0,2,5,6,9,10,-1,
                       1,2,4,5,8,9,10,-1,
                       0,2,3,4,6,7,9,10,-1,
                       0,3,6,7,9,10,11,-1,
                       2,3,4,6,8,9,10,-1,
                       2,4,5,10,-1,
                       0,2,5,9,10,-1,
                       2,4,5,9,10,-1,
                       2,5,10,-1,
                       0,1,3,6,7,9,10,-1,
                       2,4,5,10,-1,
                       5, 9, 10,11,-1,
                       5, 7, 10, 11,-1,
                       0,3,6,7,8,9,10,-1,
                       0,1,3,5,7,9,10,-1 ,
                       4,5,8,10,11,-1,
                       1,3,5,7,9,10,-1,
                       0,1,3,6,7,8,9,10,-1,
                       0,2,4,5,8,9,10,11,-1,
                       5,7,10,11,-1,
                       0,1,2,3,4,7,8,10,-1,
                       0,1,3,6,7,8,9,10,-1,
                       0,1,3,4,5,6,8,9,10,-1,
                       0,1,2,3,6,7,8,9,10,-1,
                       1,4,6,8,10,-1,
                       0,1,3,6,7,9,10,-1,
                       0,1,3,4,5,8,9,10,-1,
                       0,1,2,3,6,7,9,10,-1,
                       1,4,5,8,9,10,-1,
                       2,4,5,11,-1,
                       0,1,2,3,4,7,8,10,-1,
                       7,10,11,-1,
                       0,1,2,3,4,7,8,10,11,-1,
                       2,4,5,8,10,11,-1,
                       2,4,5,8,10,-1,
                       4,7,8,9,10,-1,
                       0,1,2,3,4,7,8,9,10,-1,
                       2,3,4,7,8,9,10,-1,
                       0,2,3,5,9,10,-1,
                       0,1,3,6,7,9,10,-1,
                       2,5,10,-1,
                       2,4,5,9,10,11,-1,
                       5,7,8,9,10,11,-1 ,                        
                       4,5,10,11,-1,
                       5,10,11,-1,
                       2,4,5,10,-1

                       };

            // Same layout as Natural_Friends. It is read instead whenever OptAstPaddhatiType is
            // not 0.
            sbyte[] Temporary_Friends = {
                       2,5,9,10,-1,
                       2,3,5,9,10,11,-1,
                       2,5,9,10,11,-1,
                       0,2,5,9,10,-1,
                       0,1,3,5,7,9,10,-1,
                       0,1,3,4,5,6,8,9,10,-1,
                       0,1,2,3,4,7,8,-1,
                       0,2,3,5,9,10,-1,
                       2,3,5,9,10,11,-1,
                       0,1,3,6,7,8,9,10,-1,
                       2,5,9,10,-1,
                       0,1,3,6,7,8,9,10,-1,
                       2,4,5,8,9,10,11,-1,
                       4,5,8,10,-1,
                       5,6,11,-1,
                       0,1,3,6,7,8,9,10,-1,
                       2,5,9,10,-1,
                       2,5,6,7,9,10,-1,
                       0,2,5,6,8,9,10,-1,
                       1,2,4,5,9,10,-1,
                       0,2,3,4,6,7,9,10,-1,
                       0,1,3,6,7,9,10,-1,
                       2,3,4,6,8,9,10,-1,
                       2,4,5,10,-1,
                       0,2,5,9,10,-1,
                       2,4,5,9,10,-1,
                       2,5,10,-1,
                       0,1,3,6,7,9,10,-1,
                       2,4,5,10,-1,
                       5,9,10,11,-1,
                       5,7,10,11,-1,
                       0,3,6,7,8,9,10,-1,
                       0,1,3,5,7,9,10,-1,
                       4,5,8,10,11,-1,
                       1,3,5,7,9,10,-1,
                       0,1,3,6,7,8,9,10,-1,
                       0,2,4,5,8,9,10,11,-1,
                       5,7,10,11,-1,
                       0,1,2,3,4,7,8,10,-1,
                       0,1,3,6,7,8,9,10,-1,
                       0,1,3,4,5,6,8,9,10,-1,
                       0,1,2,3,6,7,8,9,10,-1,
                       1,4,6,8,10,-1,
                       0,1,3,6,7,9,10,-1,
                       0,1,3,4,5,8,9,10,-1,
                       0,1,2,3,6,7,9,10,-1,
                       1,4,5,8,9,10,-1,
                       2,4,5,11,-1,
                       0,1,2,3,4,7,8,10,-1,
                       7,10,11,-1,
                       0,1,2,3,4,7,8,10,11,-1,
                       2,3,5,8,10,11,-1,
                       2,4,5,8,10,-1,
                       4,7,8,9,10,-1,
                       0,1,2,3,4,7,8,9,10,-1,
                       2,3,4,7,8,9,10,-1,
                       0,2,3,5,9,10,-1,
                       0,1,3,6,7,9,10,-1,
                       2,5,10,-1,
                       2,4,5,9,10,11,-1,
                       5,7,8,9,10,11,-1,
                       4,5,10,11,-1,
                       5,10,11,-1,
                       2,4,5,10,-1

                            };

            // Read as five consecutive pairs of sign numbers: entries 0-1, 2-3 and so on up to
            // 8-9.
            byte[] Dispositer = { 1, 8, 2, 7, 3, 6, 9, 12, 10, 11 };
            // Indexed by sign 1..12 when RASHIPINDA is summed; entry 0 is never read.
            byte[] BindusupporterWeight = { 0, 7, 10, 8, 4, 10, 5, 7, 8, 9, 5, 11, 12 };
            // Indexed by planet 1..7 when GRAHAPINDA is summed; entry 0 is never read.
            byte[] BindusinklingWeight = { 0, 5, 5, 8, 5, 10, 7, 5 };

            int lPno;
            byte lPadno;
            byte lRasi;
            byte lStart;
            int loopTo;
            int lCuspIndex;
            short lRestrict;
            short lTot;
            int lPindex;
            byte aR;
            byte aPlanetindex;
            bool bR;
            bool bP;
            byte[] R = new byte[13];
            int j;
            try
            {
                // Clears PPOS over whatever lengths it was allocated with, because the bindu loop
                // below only sets entries to 1 and never writes the zeros.
                for (int i = 0; i < GlobalFunction.ActiveSet.PPOS.Length; i++)
                {
                    for (int k = 0; k < GlobalFunction.ActiveSet.PPOS[i].Length; k++)
                    {
                        for (int m = 0; m < GlobalFunction.ActiveSet.PPOS[i][k].Length; m++)
                        {
                            GlobalFunction.ActiveSet.PPOS[i][k][m] = 0;
                        }
                    }
                }

                for (int i = 0; i < GlobalFunction.ActiveSet.SarvAshtak.Length; i++)
                {
                    for (int k = 0; k < GlobalFunction.ActiveSet.SarvAshtak[i].Length; k++)
                    {
                        GlobalFunction.ActiveSet.SarvAshtak[i][k] = 0;
                    }
                }

                for (lPadno = 0; lPadno < 10; lPadno++)
                {
                    for (lRasi = 0; lRasi < 14; lRasi++)
                    {
                        GlobalFunction.ActiveSet.Trikona[lPadno, lRasi] = 0;
                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, lRasi] = 0;
                    }
                }

                // The pinda arrays are built with += further down, so they must start from zero on
                // every run.
                for (lPadno = 0; lPadno < 10; lPadno++)
                {
                    GlobalFunction.ActiveSet.RASHIPINDA[lPadno] = 0;
                    GlobalFunction.ActiveSet.GRAHAPINDA[lPadno] = 0;
                    GlobalFunction.ActiveSet.SHODYAPINDA[lPadno] = 0;
                }

                // OptAstHouse picks the sign basis for each body: 0 uses ActiveSet.Rasi, 1 uses
                // chalit signs, and any other value uses signs counted from the first cusp.
                lCuspIndex = GlobalFunction.ActiveSet.OptAstHouse;
                House_KP objHouse = new House_KP();
                if (lCuspIndex == 0)
                {
                    // This assigns a reference to ActiveSet.Rasi rather than a copy; R is only
                    // read afterwards, so the chart is not altered.
                    R = GlobalFunction.ActiveSet.Rasi;
                }
                else if (lCuspIndex == 1)
                {
                    objHouse.CalcChalitPositions();
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        R[lPno] = objHouse.chalitRasi[lPno];
                    }
                }
                else
                {
                    objHouse.CalcCuspDetails();
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        // Counts the cusp number onward from the first cusp's sign. PlanetIncusp 5
                        // with Cusp[1] = 100 gives 5 + 3 = 8. PlanetIncusp 9 gives 12 mod 12 = 0,
                        // which is mapped back to sign 12.
                        R[lPno] = (byte)(Modulo(GlobalFunction.ActiveSet.PlanetIncusp[lPno] + System.Math.Floor(GlobalFunction.ActiveSet.Cusp[1] / 30), 12d));
                        if (R[lPno] == 0)
                        {
                            R[lPno] = 12;
                        }

                    }
                }

                // ' Bindus
                if (!GlobalFunction.ActiveSet.OptAshtakVarga)
                {
                    // OptAshtakVarga sets the row totals (lRestrict, lTot) and lStart. With lStart
                    // 1, varga row 0 is still filled in PPOS but is left out of SarvAshtak and of
                    // every later stage.
                    lRestrict = 96;
                    lTot = 64;
                    lStart = 0;
                }
                else
                {
                    lRestrict = 84;
                    lTot = 56;
                    lStart = 1;
                }

                // lPno is the shared cursor into the friend table and is never reset between
                // pairs. Each pair's run must therefore be consumed exactly, including its -1,
                // before the next pair starts.
                lPno = 0;
                for (lPadno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPadno <= 7; lPadno++)
                {
                    lPindex = 0;
                    for (aPlanetindex = (byte)GlobalFunction.Plutoenum.Planets.cLagna; aPlanetindex <= 7; aPlanetindex++)
                    {

                        loopTo = 0;
                        if (GlobalFunction.ActiveSet.OptAstPaddhatiType == 0)
                        {

                            while (Natural_Friends[lPno] != -1)
                            {

                                // Turns an offset into a sign from the contributor's sign R.
                                // Offset 2 from sign 11 gives (2 + 10) % 12 + 1 = 1, and offset 0
                                // gives the contributor's own sign.
                                lRasi = System.Convert.ToByte(((Natural_Friends[lPno++] + R[aPlanetindex] - 1) % 12) + 1);
                                GlobalFunction.ActiveSet.PPOS[lPadno][aPlanetindex][lRasi] = 1;

                                loopTo += 1;
                            }

                        }
                        else
                        {
                            while (Temporary_Friends[lPno] != -1)
                            {
                                lRasi = Convert.ToByte(((Temporary_Friends[lPno++] + R[aPlanetindex] - 1) % 12) + 1);
                                GlobalFunction.ActiveSet.PPOS[lPadno][aPlanetindex][lRasi] = 1;
                                loopTo += 1;
                            }


                        }
                        // Steps the cursor past the -1 that ended the while loop, onto the first
                        // entry of the next pair's run.
                        lPno += 1;
                        // Slot 13 holds the number of bindus this contributor gave across all
                        // signs.
                        GlobalFunction.ActiveSet.PPOS[lPadno][aPlanetindex][13] = System.Convert.ToInt16(loopTo);
                        lPindex += loopTo;

                    }
                    // Row 8, slot 13 holds the varga row's bindu total. Row 9, slot 13 holds
                    // lRestrict minus that total.
                    GlobalFunction.ActiveSet.PPOS[lPadno][8][13] = System.Convert.ToInt16(lPindex);
                    GlobalFunction.ActiveSet.PPOS[lPadno][9][13] = System.Convert.ToInt16(lRestrict - lPindex);

                }
                for (lPadno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPadno <= 7; lPadno++)
                {
                    for (lRasi = 1; lRasi <= 12; lRasi++)
                    {
                        lPindex = 0;
                        for (aPlanetindex = (byte)GlobalFunction.Plutoenum.Planets.cLagna; aPlanetindex <= 7; aPlanetindex++)
                        {
                            lPindex = lPindex + GlobalFunction.ActiveSet.PPOS[lPadno][aPlanetindex][lRasi];
                        }
                        // Row 8 holds the number of contributors marking each sign, from 0 to 8.
                        // Row 9 holds the remainder out of 8.
                        GlobalFunction.ActiveSet.PPOS[lPadno][8][lRasi] = System.Convert.ToInt16(lPindex);
                        GlobalFunction.ActiveSet.PPOS[lPadno][9][lRasi] = System.Convert.ToInt16((8 - lPindex));
                    }
                }

                for (lPadno = lStart; lPadno <= 7; lPadno++)
                {
                    for (lRasi = 1; lRasi <= 13; lRasi++)
                    {
                        // Copies each varga row's per-sign totals, including slot 13 (the row
                        // total), into SarvAshtak.
                        GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi] = GlobalFunction.ActiveSet.PPOS[lPadno][8][lRasi];
                    }
                }

                for (lRasi = 1; lRasi <= 13; lRasi++)
                {
                    lPindex = 0;
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        lPindex = lPindex + GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi];
                    }


                    // Row 8 sums every included varga row per sign. Row 9 is lTot minus that sum.
                    GlobalFunction.ActiveSet.SarvAshtak[8][lRasi] = lPindex;
                    GlobalFunction.ActiveSet.SarvAshtak[9][lRasi] = lTot - lPindex;
                }
                // Overwrites the slot-13 complement set in the loop above, so that it is measured
                // against lTot for all twelve signs.
                GlobalFunction.ActiveSet.SarvAshtak[9][13] = lTot * 12 - GlobalFunction.ActiveSet.SarvAshtak[8][13];

                // Trikona reduction: each sign in the trine r, r+4, r+8 loses the smallest of the
                // three values. For values 5, 3 and 4 the minimum is 3, leaving 2, 0 and 1.
                for (lPadno = lStart; lPadno <= 7; lPadno++)
                {
                    lPindex = 0;
                    for (lRasi = 1; lRasi <= 4; lRasi++)
                    {
                        j = GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi];
                        if (GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi + 4] < j)
                        {
                            j = GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi + 4];
                        }

                        if (GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi + 8] < j)
                        {
                            j = GlobalFunction.ActiveSet.SarvAshtak[lPadno][lRasi + 8];
                        }

                        for (aR = lRasi; aR <= 12; aR += 4)
                        {
                            GlobalFunction.ActiveSet.Trikona[lPadno, aR] = GlobalFunction.ActiveSet.SarvAshtak[lPadno][aR] - j;
                            lPindex += GlobalFunction.ActiveSet.Trikona[lPadno, aR];
                        }
                    }
                    // Slot 13 holds the reduced total of the row over all twelve signs.
                    GlobalFunction.ActiveSet.Trikona[lPadno, 13] = lPindex;
                }

                for (lRasi = 1; lRasi <= 13; lRasi++)
                {
                    lPindex = 0;
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        lPindex += GlobalFunction.ActiveSet.Trikona[lPadno, lRasi];
                    }
                    // Row 8 holds the column sums over the included varga rows, slot 13 included.
                    GlobalFunction.ActiveSet.Trikona[8, lRasi] = lPindex;
                }
                // Ekadhipatya starts from the Trikona values and is then reduced pair by pair.
                // Signs outside the five pairs keep their Trikona value.
                for (lPadno = lStart; lPadno <= 7; lPadno++)
                {

                    lPindex = 0;
                    // 'ekadhipati calc.
                    for (lRasi = 1; lRasi <= 12; lRasi++)
                    {
                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, lRasi] = GlobalFunction.ActiveSet.Trikona[lPadno, lRasi];
                    }
                    for (lRasi = 1; lRasi <= 5; lRasi++)
                    {
                        aR = Dispositer[(lRasi * 2 - 2)];
                        aPlanetindex = Dispositer[lRasi * 2 - 1];
                        // A pair is touched only when both of its signs still hold non-zero
                        // values.
                        if (GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] != 0 & GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] != 0)
                        {
                            bR = false;
                            bP = false;
                            // Occupancy is checked against ActiveSet.Rasi for slots 1..7,
                            // whichever sign basis R used above.
                            for (lPno = 1; lPno <= 7; lPno++)
                            {
                                if (GlobalFunction.ActiveSet.Rasi[lPno] == aR)
                                {
                                    bR = true;
                                }

                                if (GlobalFunction.ActiveSet.Rasi[lPno] == aPlanetindex)
                                {
                                    bP = true;
                                }
                            }

                            // When both signs of the pair are occupied, both values stay as they
                            // are.
                            if ((!(bR & bP)))
                            {
                                if ((!(bR) & !(bP)))
                                {
                                    // Neither sign occupied: equal values clear both. Otherwise
                                    // the smaller value is kept, and the larger is either reduced
                                    // by it (type 1) or set equal to it. With 5 and 3, type 1
                                    // gives 2 and 3, and any other type gives 3 and 3.
                                    if ((GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] == GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex]))
                                    {
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] = 0;
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] = 0;
                                    }
                                    else if ((GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] < GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex]))
                                    {
                                        if (GlobalFunction.ActiveSet.OptAstPaddhatiType == 1)
                                        {
                                            GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] -= GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                                        }
                                        else
                                        {
                                            GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] = GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                                        }
                                    }
                                    else if (GlobalFunction.ActiveSet.OptAstPaddhatiType == 1)
                                    {
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] -= GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex];
                                    }
                                    else
                                    {
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] = GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex];
                                    }

                                }

                                else if (bR)
                                {
                                    // Only sign aR occupied: the other sign is cleared when aR's
                                    // value is at least as large. Otherwise it is reduced or
                                    // lowered by the same type rule. The branch after it mirrors
                                    // this when only aPlanetindex is occupied.
                                    if ((GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] >= GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex]))
                                    {
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] = 0;
                                    }
                                    else if (GlobalFunction.ActiveSet.OptAstPaddhatiType == 1)
                                    {
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] -= GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                                    }
                                    else
                                    {
                                        GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] = GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                                    }
                                }

                                else if ((GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] >= GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR]))
                                {
                                    GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] = 0;
                                }
                                else if (GlobalFunction.ActiveSet.OptAstPaddhatiType == 1)
                                {
                                    GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] -= GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex];
                                }
                                else
                                {
                                    GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] = GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex];
                                }
                            }
                        }
                    }
                    // Slot 13 holds the row total after the pair reduction.
                    for (aR = 1; aR <= 12; aR++)
                    {
                        lPindex += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                    }

                    GlobalFunction.ActiveSet.Ekadhipatya[lPadno, 13] = lPindex;
                }

                // ' Ekadhipati Compute Done
                for (aR = 1; aR <= 13; aR++)
                {
                    // Row 8 holds the column sums over the included varga rows.
                    lPindex = 0;
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        lPindex += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                    }
                    GlobalFunction.ActiveSet.Ekadhipatya[8, aR] = lPindex;
                }

                for (lRasi = 1; lRasi <= 12; lRasi++)
                {
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        // RASHIPINDA is the sum over the twelve signs of each sign's reduced value
                        // times that sign's weight.
                        GlobalFunction.ActiveSet.RASHIPINDA[lPadno] += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, lRasi] * BindusupporterWeight[lRasi];
                    }
                }

                for (lRasi = 1; lRasi <= 7; lRasi++)
                {
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        // GRAHAPINDA reads the value at the ActiveSet.Rasi sign of each planet
                        // 1..7 and weights it by that planet's entry.
                        GlobalFunction.ActiveSet.GRAHAPINDA[lPadno] += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, GlobalFunction.ActiveSet.Rasi[lRasi]] * BindusinklingWeight[lRasi];
                    }
                }

                for (lPadno = lStart; lPadno <= 7; lPadno++)
                {
                    // SHODYAPINDA depends on both sums above, so it has to come last.
                    GlobalFunction.ActiveSet.SHODYAPINDA[lPadno] = GlobalFunction.ActiveSet.RASHIPINDA[lPadno] + GlobalFunction.ActiveSet.GRAHAPINDA[lPadno];
                }
            }
            catch (Exception)
            {
            }
            // Reached on both the normal and the exception path, so callers cannot tell from the
            // flag or the return value whether the tables are complete.
            GlobalFunction.ActiveSet.AshtakVargaCalcFlag = true;
            return true;
        }
    }
}

namespace DallaRa
{
    // Astronomy members used by the chart modules (Jaimini, Astrology, Transit, AstroGraph, Yogas, reports).
    public partial class Astronomy
    {
        /// <summary>Exaltation points (sidereal degrees) of Sun .. Saturn; the debilitation point is 180 degrees on.</summary>
        private static readonly double[] ShadExaltation = { 0, 10, 33, 298, 165, 95, 357, 200 };

        /// <summary>Naisargika (natural) strength of Sun .. Saturn in virupas (60 * k / 7).</summary>
        private static readonly double[] ShadNaisargika = { 0, 60, 51.43, 17.14, 25.70, 34.28, 42.85, 8.57 };

        /// <summary>Minimum shadbala (rupas) a planet needs to be strong, Sun .. Saturn.</summary>
        private static readonly double[] ShadRequired = { 0, 6.5, 6, 5, 7, 6.5, 5.5, 5 };

        /// <summary>Natural friendship of Sun .. Saturn (row) towards Sun .. Saturn (column): 1 friend, 0 neutral, -1 enemy.</summary>
        private static readonly sbyte[][] NaturalFriends = {
            new sbyte[] { 0, 0, 0, 0, 0, 0, 0, 0 },
            new sbyte[] { 0, 0, 1, 1, 0, 1, -1, -1 },
            new sbyte[] { 0, 1, 0, 0, 1, 0, 0, 0 },
            new sbyte[] { 0, 1, 1, 0, -1, 1, 0, 0 },
            new sbyte[] { 0, 1, -1, 0, 0, 0, 1, 0 },
            new sbyte[] { 0, 1, 1, 1, -1, 0, -1, 0 },
            new sbyte[] { 0, -1, -1, 0, 1, 0, 0, 1 },
            new sbyte[] { 0, -1, -1, -1, 1, 0, 1, 0 } };

        /// <summary>The divisions of ActiveSet.ChartMatrix rows 0..15 (shodasavarga): D1, D2, D3, D4, D7, D9, D10, D12, D16, D20, D24, D27, D30, D40, D45, D60.</summary>
        internal static readonly byte[] ChartMatrixVargas = { 1, 2, 3, 4, 7, 9, 10, 12, 16, 20, 24, 27, 30, 40, 45, 60 };

        /// <summary>
        /// Sign (1..12) of a sidereal longitude in a divisional chart, by the same rules as LeoChart.ShowChart's charts.
        /// </summary>
        internal static byte VargaSign(int varga, double degree)
        {
            // The longitude is first normalised, then split into a 0-based sign index and the
            // degrees within that sign. Every case except D2 and D30 maps its result into 1..12 at
            // the end.
            degree = Modulo(degree, 360);
            int sign = (int)Math.Floor(degree / 30);
            double inSign = Modulo(degree, 30);
            int result;
            switch (varga)
            {
                case 2:
                    // Returns 4 or 5 directly. At 10 degrees, (10 + 45) / 30 + 4 = 5.83 truncates
                    // to 5; at 40 degrees, (40 - 60 + 45) / 30 + 4 = 4.83 truncates to 4.
                    return (byte)(((degree - ((int)((degree + 45) / 60)) * 60) + 45) / 30 + 4);
                case 3:
                    // Moves four signs ahead per ten-degree third. At 45 degrees (sign index 1, 15
                    // in sign) this gives 1 + 4 = 5, which the final step turns into sign 6.
                    result = sign + 4 * (int)(inSign / 10);
                    break;
                case 4:
                    // Moves three signs ahead per quarter. At 45 degrees: 15 * 4 / 30 = 2, so 1 +
                    // 6 = 7, giving sign 8.
                    result = sign + 3 * (int)(inSign * 4 / 30);
                    break;
                case 10:
                    // Odd sign indices start eight signs further on. At 45 degrees: 5 + 8 + 1 =
                    // 14, giving sign 3.
                    result = (int)(inSign * 10 / 30) + (sign % 2) * 8 + sign;
                    break;
                case 12:
                    result = sign + (int)(inSign * 12 / 30);
                    break;
                case 24:
                    // Counting starts four signs on for even sign indices and three for odd ones,
                    // and then advances one sign per 1.25 degrees.
                    result = (int)(inSign * 24 / 30) + ((sign % 2) == 0 ? 4 : 3);
                    break;
                case 30:
                    // Returns the sign directly from the degree bands. Even sign indices (the 1st,
                    // 3rd and so on signs, counting from 1) use the first set of bands.
                    if ((sign % 2) == 0)
                        return (byte)(inSign < 5 ? 1 : inSign < 10 ? 11 : inSign < 18 ? 9 : inSign < 25 ? 3 : 7);
                    return (byte)(inSign < 5 ? 2 : inSign < 12 ? 6 : inSign < 20 ? 12 : inSign < 25 ? 10 : 8);
                case 40:
                    result = (int)(inSign * 40 / 30) + ((sign % 2) == 0 ? 0 : 6);
                    break;
                case 45:
                    result = (int)(inSign * 45 / 30) + (sign % 3) * 4;
                    break;
                case 60:
                    // Advances one sign per half degree from the sign itself.
                    result = sign + (int)(inSign * 2);
                    break;
                default:
                    // Covers D1, D7, D9, D16, D20 and D27, counting divisions continuously from 0
                    // degrees. D9 at 45 degrees gives floor(13.5) = 13, so sign 2; D1 at 95
                    // degrees gives 3, so sign 4.
                    result = (int)(degree * varga / 30);
                    break;
            }
            // Modulo is applied before the +1, so both large and negative counts end in 1..12.
            return (byte)(Modulo(result, 12) + 1);
        }

        /// <summary>
        /// Divisional charts: ActiveSet.ChartMatrix[row][planet] = sign (1..12) of lagna and planets 0..9
        /// in the division ChartMatrixVargas[row]. Sets ChartMatrixCalcFlag.
        /// </summary>
        internal void CalcVargaCharts()
        {
            try
            {
                // Rows are allocated only when missing, so earlier arrays are reused and
                // overwritten in place.
                if (GlobalFunction.ActiveSet.ChartMatrix == null)
                {
                    GlobalFunction.ActiveSet.ChartMatrix = new byte[16][];
                }
                for (int row = 0; row < 16; row++)
                {
                    if (GlobalFunction.ActiveSet.ChartMatrix[row] == null)
                    {
                        GlobalFunction.ActiveSet.ChartMatrix[row] = new byte[10];
                    }
                    for (int planet = 0; planet <= 9; planet++)
                    {
                        // Reads PlanetDegree slots 0..9, which must already hold sidereal
                        // longitudes for this chart.
                        GlobalFunction.ActiveSet.ChartMatrix[row][planet] = VargaSign(ChartMatrixVargas[row], GlobalFunction.ActiveSet.PlanetDegree[planet]);
                    }
                }
                GlobalFunction.ActiveSet.ChartMatrixCalcFlag = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Shortest arc (0..180) between two longitudes.</summary>
        private static double ShadArc(double a, double b)
        {
            // Longitudes 350 and 10 give Modulo(340) = 340, which is folded to 20.
            double d = Modulo(a - b, 360);
            return d > 180 ? 360 - d : d;
        }

        /// <summary>Aspect value (virupas) of a planet on a point lying arc degrees ahead of it, with the special aspects of Mars, Jupiter and Saturn.</summary>
        private static double ShadAspect(int planet, double arc)
        {
            double value = 0;
            // The base value rises and falls piecewise with the forward arc. It is 0 below 30
            // degrees and from 300 degrees on, 45 at 90 degrees and 60 at 180 degrees.
            if (arc >= 30 && arc < 60) value = (arc - 30) / 2;
            else if (arc >= 60 && arc < 90) value = arc - 60 + 15;
            else if (arc >= 90 && arc < 120) value = (120 - arc) / 2 + 30;
            else if (arc >= 120 && arc < 150) value = 150 - arc;
            else if (arc >= 150 && arc < 180) value = (arc - 150) * 2;
            else if (arc >= 180 && arc < 300) value = (300 - arc) / 2;
            // Planets 3, 5 and 7 add a fixed bonus in two arc bands each. These bands fall inside
            // 60..300, so the bonus only lands where the base value applies.
            if (planet == 3 && ((arc >= 90 && arc < 120) || (arc >= 210 && arc < 240))) value += 15;
            if (planet == 5 && ((arc >= 120 && arc < 150) || (arc >= 240 && arc < 270))) value += 30;
            if (planet == 7 && ((arc >= 60 && arc < 90) || (arc >= 270 && arc < 300))) value += 45;
            return value;
        }

        /// <summary>
        /// Shadbala of Sun .. Saturn (columns 1..7 of ActiveSet.SHAD), in virupas unless noted. Rows:
        /// 0 uchcha, 1 saptavargaja, 2 ojayugma, 3 kendradi, 4 drekkana, 5 dig, 6 nathonnatha, 7 paksha,
        /// 8 tribhaga, 9 abda, 10 masa, 11 vara, 12 hora, 13 ayana, 14 yuddha, 15 cheshta, 16 naisargika,
        /// 17 drik, 18 total, 19 total in rupas, 20 rupas required, 21 total / required, 22 sthana bala,
        /// 23 kala bala, 24 ishta phala, 25 kashta phala.
        /// Also fills the friendship tables (1..9): FriendPermanent (natural, 1/0/-1), FriendTemporary
        /// (by place, 1/-1) and FriendFiveFold (their sum). Sets ShadbalaCalcFlag and FriendshipCalcFlag.
        /// </summary>
        internal void CalcShadbala()
        {
            try
            {
                // set, p and s are aliases of the live ActiveSet arrays, so every write below
                // changes the shared chart.
                SetClass set = GlobalFunction.ActiveSet;
                double[] p = set.PlanetDegree;
                // Rows 1, 2, 14 and 17 are built with +=, so every row is zeroed on each run.
                if (set.SHAD == null) set.SHAD = new double[26][];
                for (int row = 0; row < 26; row++)
                {
                    if (set.SHAD[row] == null) set.SHAD[row] = new double[8];
                    for (int col = 0; col < set.SHAD[row].Length; col++) set.SHAD[row][col] = 0;
                }
                double[][] s = set.SHAD;

                // friendships
                set.FriendPermanent = new int[10][];
                set.FriendTemporary = new int[10][];
                set.FriendFiveFold = new int[10][];
                for (int a = 0; a < 10; a++)
                {
                    set.FriendPermanent[a] = new int[10];
                    set.FriendTemporary[a] = new int[10];
                    set.FriendFiveFold[a] = new int[10];
                }
                for (int a = 1; a <= 9; a++)
                {
                    for (int b = 1; b <= 9; b++)
                    {
                        if (a == b) continue;
                        if (a <= 7 && b <= 7) set.FriendPermanent[a][b] = NaturalFriends[a][b];
                        // Counts the sign distance from a to b, from 1 to 12. a in sign 3 and b in
                        // sign 5 give place 3, a friend; the same sign gives place 1, an enemy.
                        int place = (int)Modulo(set.Rasi[b] - set.Rasi[a], 12) + 1;
                        set.FriendTemporary[a][b] = (place == 2 || place == 3 || place == 4 || place == 10 || place == 11 || place == 12) ? 1 : -1;
                        // The five-fold value lies in -2..2; for the nodes 8 and 9 the permanent
                        // part stays 0. Adding 2 turns it into an index into relationPoints.
                        set.FriendFiveFold[a][b] = set.FriendPermanent[a][b] + set.FriendTemporary[a][b];
                    }
                }
                set.FriendshipCalcFlag = true;

                byte[] mtSign = { 0, 5, 2, 1, 6, 9, 7, 11 };
                double[] mtFrom = { 0, 0, 3, 0, 15, 0, 0, 0 };
                double[] mtTo = { 0, 20, 30, 12, 20, 10, 15, 20 };
                int[] sevenVargas = { 1, 2, 3, 7, 9, 12, 30 };
                double[] relationPoints = { 1.875, 3.75, 7.5, 15, 22.5 };
                // moonPhase is the Moon's elongation from the Sun, from 0 to 360. pakshaAngle
                // folds it to 0..180.
                double moonPhase = Modulo(p[2] - p[1], 360);
                double pakshaAngle = moonPhase > 180 ? 360 - moonPhase : moonPhase;

                // sunrise, sunset and the vedic day
                double birth = set.DayNum;
                double sunrise = SunRise(birth);
                double sunset = SunSet(sunrise);
                // Birth counts as daytime when it falls before the sunset that follows
                // SunRise(birth). nextSunrise is looked up from a point 1.25 days after that
                // sunrise.
                bool isDay = birth < sunset;
                double nextSunrise = SunRise(sunrise + 1.25);
                int dayLord = (int)Math.Floor(Modulo(sunrise + set.dZone / 360 - 1, 7)) + 1;
                long localDay = (long)Math.Floor(sunrise + set.dZone / 360);
                long kaliDays = localDay + 1863079;   // days since the Kali epoch (JD 588465.5, a Friday)
                // Both lords are taken from the weekday of the day that starts the current 360-day
                // or 30-day block, counted from the local day.
                int yearLord = (int)Modulo(localDay - Modulo(kaliDays, 360) + 6, 7) + 1;
                int monthLord = (int)Modulo(localDay - Modulo(kaliDays, 30) + 6, 7) + 1;
                int[] horaOrder = { 1, 6, 4, 2, 7, 5, 3 };
                int horaStart = Array.IndexOf(horaOrder, dayLord);
                // Hora lords follow horaOrder, starting at the day lord and moving one step per
                // whole hour after sunrise. Day lord 1 at 2.5 hours gives index 2, so lord 4.
                int horaLord = horaOrder[(horaStart + (int)Math.Floor((birth - sunrise) * 24)) % 7];
                int tribhagaLord;
                if (isDay)
                    tribhagaLord = new int[] { 4, 1, 7 }[Math.Min(2, (int)Math.Floor((birth - sunrise) / (sunset - sunrise) * 3))];
                else
                    tribhagaLord = new int[] { 2, 6, 3 }[Math.Min(2, (int)Math.Floor((birth - sunset) / (nextSunrise - sunset) * 3))];
                double lmt = Modulo(set.TOB.Hour + set.TOB.Minute / 60.0 + set.TOB.Second / 3600.0 + (set.dLongitude - set.dZone) / 15 + set.TCor, 24);
                // Hours from the nearer midnight, from 0 to 12. A local time of 15 gives 9.
                double fromMidnight = lmt > 12 ? 24 - lmt : lmt;

                // mean longitudes (tropical) for cheshta
                double t = (birth - 0.5) / 36525;
                double meanSun = 280.466457 + 36000.7698278 * t;
                double[] meanHelio = { 0, 0, 0, 355.433 + 19141.6964471 * t, 252.250906 + 149474.0722491 * t, 34.351519 + 3036.3027748 * t, 181.979801 + 58519.2130302 * t, 50.077444 + 1223.5110686 * t };

                double[] sthana = new double[8];
                double[] kala = new double[8];
                for (int pl = 1; pl <= 7; pl++)
                {
                    double inSign = Modulo(p[pl], 30);
                    // sthana
                    s[0][pl] = (180 - ShadArc(p[pl], ShadExaltation[pl])) / 3;
                    for (int v = 0; v < sevenVargas.Length; v++)
                    {
                        byte vs = VargaSign(sevenVargas[v], p[pl]);
                        int lord = RLord(vs);
                        // The extra sign check applies only in D1 (v == 0). Otherwise, the planet
                        // scores 30 in its own sign, or the relationPoints entry for its five-fold
                        // relation with the sign's lord.
                        if (v == 0 && vs == mtSign[pl] && inSign >= mtFrom[pl] && inSign <= mtTo[pl])
                            s[1][pl] += 45;
                        else if (lord == pl)
                            s[1][pl] += 30;
                        else
                            s[1][pl] += relationPoints[set.FriendFiveFold[pl][lord] + 2];
                    }
                    bool evenLover = (pl == 2 || pl == 6);
                    // Planets 2 and 6 score in even-numbered signs and the others in odd ones.
                    // This is checked in D1 and in D9, at 15 each.
                    if (((set.Rasi[pl] % 2) == 0) == evenLover) s[2][pl] += 15;
                    if (((VargaSign(9, p[pl]) % 2) == 0) == evenLover) s[2][pl] += 15;
                    int house = (int)Modulo(set.Rasi[pl] - set.Rasi[0], 12) + 1;
                    // Houses counted from the lagna sign: 1, 4, 7 and 10 give 60; 2, 5, 8 and 11
                    // give 30; 3, 6, 9 and 12 give 15.
                    s[3][pl] = (house % 3 == 1) ? 60 : (house % 3 == 2) ? 30 : 15;
                    int decanate = (int)Math.Floor(inSign / 10);
                    int gender = (pl == 1 || pl == 3 || pl == 5) ? 0 : (pl == 4 || pl == 7) ? 1 : 2;
                    // 15 when the ten-degree decanate (0..2) matches the planet's group, 0
                    // otherwise.
                    s[4][pl] = decanate == gender ? 15 : 0;
                    // dig: Jupiter, Mercury in the east; Sun, Mars in the south; Saturn in the west; Moon, Venus in the north
                    double strongPoint = (pl == 4 || pl == 5) ? p[0] : (pl == 1 || pl == 3) ? set.Cusp[10] : (pl == 7) ? p[0] + 180 : set.Cusp[10] + 180;
                    // Uses the same 0..60 scale as the uchcha row, measured from the strong point.
                    // This needs set.Cusp[10] to be filled for this chart.
                    s[5][pl] = (180 - ShadArc(p[pl], strongPoint)) / 3;
                    // kala
                    double dayStrength = 60 * fromMidnight / 12;
                    // Planet 4 always gets 60. Planets 1, 5 and 6 get 60 * fromMidnight / 12,
                    // which is 45 at a local time of 15, and the rest get 60 minus that.
                    s[6][pl] = (pl == 4) ? 60 : (pl == 1 || pl == 5 || pl == 6) ? dayStrength : 60 - dayStrength;
                    bool benefic = (pl == 2 || pl == 4 || pl == 5 || pl == 6);
                    // Benefics get pakshaAngle / 3, from 0 to 60, and the others the complement.
                    // Planet 2's value is then doubled.
                    s[7][pl] = benefic ? pakshaAngle / 3 : 60 - pakshaAngle / 3;
                    if (pl == 2) s[7][pl] *= 2;
                    s[8][pl] = (pl == 5 || pl == tribhagaLord) ? 60 : 0;
                    s[9][pl] = (pl == yearLord) ? 15 : 0;
                    s[10][pl] = (pl == monthLord) ? 30 : 0;
                    s[11][pl] = (pl == dayLord) ? 45 : 0;
                    s[12][pl] = (pl == horaLord) ? 60 : 0;
                    double kranti = Declination(23.44, p[pl] + set.Dayan, 0);
                    if (pl == 4) kranti = Math.Abs(kranti);
                    else if (pl == 2 || pl == 7) kranti = -kranti;
                    // The Declination result for the tropical longitude p + Dayan maps -24..24
                    // onto 0..60, so 0 gives 30. Its sign is reversed for planets 2 and 7, it is
                    // taken as absolute for planet 4, and planet 1's value is doubled.
                    s[13][pl] = (24 + kranti) / 48 * 60;
                    if (pl == 1) s[13][pl] *= 2;
                    // sthana and kala are kept apart because yuddha and the totals below need them
                    // before the war result is added.
                    sthana[pl] = s[0][pl] + s[1][pl] + s[2][pl] + s[3][pl] + s[4][pl];
                    kala[pl] = s[6][pl] + s[7][pl] + s[8][pl] + s[9][pl] + s[10][pl] + s[11][pl] + s[12][pl] + s[13][pl];
                    s[16][pl] = ShadNaisargika[pl];
                }

                // yuddha: Mars .. Saturn within a degree; the one further north wins the difference of their strengths
                for (int a = 3; a <= 7; a++)
                {
                    for (int b = a + 1; b <= 7; b++)
                    {
                        if (ShadArc(p[a], p[b]) >= 1) continue;
                        // The winner is the body with the larger PlanetLat. diff uses kala before
                        // any yuddha is added, since kala[pl] += s[14] runs only afterwards.
                        int winner = set.PlanetLat[a] >= set.PlanetLat[b] ? a : b;
                        int loser = winner == a ? b : a;
                        double diff = Math.Abs((sthana[a] + s[5][a] + kala[a]) - (sthana[b] + s[5][b] + kala[b]));
                        s[14][winner] += diff;
                        s[14][loser] -= diff;
                    }
                }

                // cheshta: Sun its ayana bala, Moon its paksha bala, the others from the cheshta kendra
                s[15][1] = s[13][1] / 2;
                s[15][2] = pakshaAngle / 3;
                for (int pl = 3; pl <= 7; pl++)
                {
                    double trueLon = p[pl] + set.Dayan;
                    bool inner = (pl == 4 || pl == 6);
                    double seeghrocha = inner ? meanHelio[pl] : meanSun;
                    double mean = inner ? meanSun : meanHelio[pl];
                    // middle lies halfway from the mean to the true longitude along the shorter
                    // way round. A mean of 100 and a true longitude of 120 give 110.
                    double middle = mean + (Modulo(trueLon - mean + 180, 360) - 180) / 2;
                    // For planets 4 and 6 the heliocentric mean is the reference point and the
                    // Sun's mean is the body; the roles swap for 3, 5 and 7. The result is 0..60.
                    s[15][pl] = ShadArc(seeghrocha, middle) / 3;
                }

                // drik: a quarter of the benefics' aspects less a quarter of the malefics'
                for (int b = 1; b <= 7; b++)
                {
                    for (int a = 1; a <= 7; a++)
                    {
                        if (a == b) continue;
                        // The Moon counts as a benefic only while moonPhase is below 180.
                        bool benefic = (a == 4 || a == 5 || a == 6 || (a == 2 && moonPhase < 180));
                        // Each other planet a aspects b by the forward arc from a to b. A quarter
                        // of the value is added for benefics and taken away for the others.
                        double aspect = ShadAspect(a, Modulo(p[b] - p[a], 360));
                        s[17][b] += (benefic ? aspect : -aspect) / 4;
                    }
                }

                for (int pl = 1; pl <= 7; pl++)
                {
                    // Yuddha becomes part of kala only now, after the war step has read the plain
                    // kala.
                    kala[pl] += s[14][pl];
                    s[18][pl] = sthana[pl] + s[5][pl] + kala[pl] + s[15][pl] + s[16][pl] + s[17][pl];
                    s[19][pl] = s[18][pl] / 60;
                    s[20][pl] = ShadRequired[pl];
                    s[21][pl] = s[19][pl] / ShadRequired[pl];
                    s[22][pl] = sthana[pl];
                    s[23][pl] = kala[pl];
                    // Ishta is the geometric mean of uchcha and cheshta, and kashta the same for
                    // their complements to 60. Uchcha 40 and cheshta 10 give 20 and sqrt(20 * 50)
                    // = 31.6.
                    s[24][pl] = Math.Sqrt(s[0][pl] * s[15][pl]);
                    s[25][pl] = Math.Sqrt((60 - s[0][pl]) * (60 - s[15][pl]));
                }
                set.ShadbalaCalcFlag = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sayana (tropical) longitudes of lagna and planets 0..12 at a day number, geocentric (geoFlag 0) or
        /// heliocentric (geoFlag 2), with their sign, nakshatra (1-based), nakshatra lord, retrograde flag and the
        /// chart's combustion. A negative longitude means not applicable (lagna, Sun and nodes when heliocentric).
        /// </summary>
        internal double[] CalcSayanPlanets(double dayNum, int geoFlag, ref byte[] rasi, ref byte[] nakshatra, ref byte[] nakshatraLord, ref byte[] retro, ref byte[] combust)
        {
            double[] degrees = new double[13];
            double[] speeds = new double[13];
            double[] values = new double[4];
            try
            {
                double[] sunXYZ = new double[3];
                // For heliocentric output the Sun's rectangular position is needed first, because
                // every planet's position is taken relative to it.
                if (geoFlag == 2)
                {
                    CalcSayanValues(1, dayNum, ref values);
                    sunXYZ = EclipticToXYZ(values);
                }
                for (int i = 0; i <= 12; i++)
                {
                    // Slots 0, 1, 8 and 9 get -1 and no sign fields when geoFlag is 2.
                    if (geoFlag == 2 && (i == 0 || i == 1 || i == 8 || i == 9))
                    {
                        degrees[i] = -1;
                        continue;
                    }
                    if (i == 0)
                    {
                        // Adding the Lahiri ayanamsa and nutation to CalcAscendant turns it back
                        // into a tropical longitude. The lagna's speed stays 0, so its retro flag
                        // is 0.
                        degrees[0] = Modulo(CalcAscendant(dayNum) + LahiriAyanamsa(dayNum) + Nutation(dayNum), 360);
                        continue;
                    }
                    byte code = (byte)i;
                    // Both node slots use one code chosen by OptRahu, and slot 9 is then set 180
                    // degrees on.
                    if (i == 8 || i == 9) code = (byte)(GlobalFunction.OptRahu ? 8 : 9);
                    double lon = CalcSayanValues(code, dayNum, ref values);
                    speeds[i] = values[3];
                    if (i == 9) lon += 180;
                    if (geoFlag == 2)
                    {
                        double[] xyz = EclipticToXYZ(values);
                        // The direction of the planet's vector minus the Sun's vector, in the
                        // ecliptic plane. Speed is set to 0, so no heliocentric body is flagged
                        // retrograde.
                        lon = Math.Atan2(xyz[1] - sunXYZ[1], xyz[0] - sunXYZ[0]) * 180 / Math.PI;
                        speeds[i] = 0;
                    }
                    degrees[i] = Modulo(lon, 360);
                }
                for (int i = 0; i <= 12; i++)
                {
                    // Slots marked -1 are skipped, so the caller's arrays keep whatever they held
                    // at those positions.
                    if (degrees[i] < 0) continue;
                    rasi[i] = (byte)(Math.Floor(degrees[i] / 30) + 1);
                    nakshatra[i] = (byte)(Math.Floor(degrees[i] * 3 / 40) + 1);
                    nakshatraLord[i] = nLord(nakshatra[i]);
                    retro[i] = (byte)(speeds[i] < 0 ? 1 : 0);
                    // Combustion is copied from the natal ActiveSet and is not recomputed for
                    // dayNum.
                    combust[i] = GlobalFunction.ActiveSet.Combust[i];
                }
            }
            catch (Exception)
            {
            }
            return degrees;
        }

        /// <summary>{longitude, latitude, distance} in degrees and AU to rectangular ecliptic x, y, z.</summary>
        private static double[] EclipticToXYZ(double[] values)
        {
            double lon = values[0] * Math.PI / 180, lat = values[1] * Math.PI / 180;
            // Standard spherical to rectangular conversion with values[2] as the radius. Latitude
            // 0 keeps z at 0.
            return new double[] { values[2] * Math.Cos(lat) * Math.Cos(lon), values[2] * Math.Cos(lat) * Math.Sin(lon), values[2] * Math.Sin(lat) };
        }

        /// <summary>Sayana longitudes (see zp) without the sign and nakshatra outputs.</summary>
        internal double[] CalcPlnDegreeSayan(double dayNum, int geoFlag)
        {
            // The sign and lord arrays only satisfy the ref parameters and are discarded.
            byte[] rasi = new byte[13], nakshatra = new byte[13], lord = new byte[13], retro = new byte[13], combust = new byte[13];
            return CalcSayanPlanets(dayNum, geoFlag, ref rasi, ref nakshatra, ref lord, ref retro, ref combust);
        }

        /// <summary>
        /// Transit positions: planetValues[0..12] = lagna and planets at dayNum (8 Rahu, 9 Ketu), sidereal with the
        /// given ayanamsa. time is that moment's clock time, handed to the ephemeris as for the natal time.
        /// </summary>
        internal void CalcTransitPositions(TmType time, double dayNum, double ayanamsa)
        {
            double[] values = new double[4];
            // planetValues is replaced with a new array on each call, so any earlier reference
            // keeps the previous results.
            planetValues = new double[13];
            // pd1 temporarily holds the transit clock time and is put back to ActiveSet.TOB at the
            // end. If an exception is thrown in between, it keeps the transit time.
            GlobalFunction.pd1.hour = time.Hour;
            GlobalFunction.pd1.min = time.Minute;
            GlobalFunction.pd1.sec = time.Second;
            // Re-bases from Lahiri plus nutation to the given ayanamsa. The same shift is added to
            // the lagna and to every planet.
            double shift = LahiriAyanamsa(dayNum) + Nutation(dayNum) - ayanamsa;
            planetValues[0] = Modulo(CalcAscendant(dayNum) + shift, 360);
            for (byte i = 1; i <= 12; i++)
            {
                byte code = i;
                if (i == 8 || i == 9) code = (byte)(GlobalFunction.OptRahu ? 8 : 9);
                double lon = CalcValues(code, dayNum, ref values);
                if (i == 9) lon += 180;
                planetValues[i] = Modulo(lon + shift, 360);
            }
            GlobalFunction.pd1.hour = GlobalFunction.ActiveSet.TOB.Hour;
            GlobalFunction.pd1.min = GlobalFunction.ActiveSet.TOB.Minute;
            GlobalFunction.pd1.sec = GlobalFunction.ActiveSet.TOB.Second;
        }

        /// <summary>Ghatis (60 to a day) from the sunrise before the given moment to it.</summary>
        public double TimeToGhati(DtType date, TmType time)
        {
            double dayNum = Days(date, time);
            // 0.25 day after sunrise gives 15 ghatis.
            return (dayNum - SunRise(dayNum)) * 60;
        }

        /// <summary>Lagna (sidereal, selected ayanamsa) at a day number.</summary>
        private double LagnaAt(double dayNum)
        {
            double lagna = CalcAscendant(dayNum);
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                // Same re-basing as Initialise applies to the lagna.
                lagna += LahiriAyanamsa(dayNum) + Nutation(dayNum) - SelectedAyanamsa(dayNum, GlobalFunction.OptAyanamsaIndex);
            }
            return Modulo(lagna, 360);
        }

        /// <summary>Clock time (hours after midnight) on the date at which the lagna leaves the sign rashi (1..12).</summary>
        internal double LagnaEndTime(DtType date, ushort rashi)
        {
            TmType midnight = new TmType();
            double start = Days(date, midnight);
            // The target is the far edge of the sign: rashi 3 gives 90, and rashi 12 gives 0.
            double target = Modulo(rashi * 30.0, 360);
            // The first guess assumes the lagna moves at 360.9856 degrees a day. A lagna at 60
            // degrees at midnight heading for 90 gives 30 / 360.9856 ≈ 0.083 day, about 2 hours.
            double day = start + Modulo(target - LagnaAt(start), 360) / 360.9856;
            for (int i = 0; i < 20; i++)
            {
                double lagna = LagnaAt(day);
                // Newton steps on the signed error in -180..180 degrees, with the speed estimated
                // over a 0.001-day step. It stops at 0.00001 degrees or after 20 steps, whichever
                // comes first.
                double diff = Modulo(target - lagna + 180, 360) - 180;
                if (Math.Abs(diff) < 0.00001) break;
                double speed = Modulo(LagnaAt(day + 0.001) - lagna, 360) / 0.001;
                day += diff / speed;
            }
            // Hours after the date's midnight. This can exceed 24 when the sign change falls on
            // the next day.
            return (day - start) * 24;
        }

        /// <summary>Sun's longitude (Lahiri) at a day number.</summary>
        internal double earth(double dayNum)
        {
            // CalcDegree with code 1.
            return CalcDegree(1, dayNum);
        }

        /// <summary>Moon's longitude (Lahiri) at a day number.</summary>
        internal double moon1(double dayNum)
        {
            // CalcDegree with code 2.
            return CalcDegree(2, dayNum);
        }
    }
}
