using System;


namespace DallaRa
{

    public partial class Astronomy
    {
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
                    GlobalFunction.ActiveSet.TotCor = GlobalFunction.ActiveSet.TCor - (GlobalFunction.ActiveSet.dZone - GlobalFunction.ActiveSet.dLongitude) / 15d;
                    GlobalFunction.ActiveSet.dLatitude = Mylatitude.StrDeg();
                    GlobalFunction.Lmt = (MyTOB.Hour + MyTOB.Minute / 60.0 + MyTOB.Second / 3600.0) + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15.0 + GlobalFunction.ActiveSet.TCor;
                    GlobalFunction.ActiveSet.DayNum = Days(MyDOB, MyTOB);
                    if ((GlobalFunction.OptAyanamsaIndex > 0))
                    {
                        GlobalFunction.ActiveSet.Dayan = SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                    }
                    else
                    {
                        GlobalFunction.ActiveSet.Dayan = LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum);
                    }
                    InitCombust();

                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        if ((lPno == (int)GlobalFunction.Plutoenum.Planets.cLagna))
                        {
                            GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna] = CalcAscendant(GlobalFunction.ActiveSet.DayNum);
                            if ((GlobalFunction.OptAyanamsaIndex > 0))
                            {
                                GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna] += LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum) - SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                            }
                            GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna] = Modulo(GlobalFunction.ActiveSet.PlanetDegree[(int)GlobalFunction.Plutoenum.Planets.cLagna], 360d);

                        }
                        else
                        {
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
                                GlobalFunction.ActiveSet.PlanetDegree[lPno] = CalcValues((byte)lPno, GlobalFunction.ActiveSet.DayNum, ref Res);
                            }
                            if ((GlobalFunction.OptAyanamsaIndex > 0))
                            {
                                GlobalFunction.ActiveSet.PlanetDegree[lPno] += LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum) - SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                            }
                            GlobalFunction.ActiveSet.PlanetDegree[lPno] = Modulo(GlobalFunction.ActiveSet.PlanetDegree[lPno], 360d);
                            GlobalFunction.ActiveSet.PlanetLat[lPno] = Res[1];
                            GlobalFunction.ActiveSet.PlanetDistance[lPno] = Res[2];
                            GlobalFunction.ActiveSet.PlanetSpeed[lPno] = Res[3];

                        }
                    }
                    GlobalFunction.ActiveSet.Rlst = Modulo((GlobalFunction.ActiveSet.DayNum +1) / 365.2422 * 24.0 - 17.401211 + this.siderealCorrection, 24d);
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        GlobalFunction.ActiveSet.Rasi[lPno] = (byte)(System.Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[lPno] / 30d) + 1);
                        GlobalFunction.ActiveSet.Nakshatra[lPno] = (byte)(System.Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[lPno] * 3d / 40d) + 1);
                        zw(GlobalFunction.ActiveSet.PlanetDegree[lPno], out GlobalFunction.ActiveSet.RasiLord[lPno], out GlobalFunction.ActiveSet.NakshatraLord[lPno], out GlobalFunction.ActiveSet.SubLord[lPno], out GlobalFunction.ActiveSet.SubSubLord[lPno]);
                    }
                    SetRetro(GlobalFunction.ActiveSet.DayNum);
                    CalcCombust();
                }

            }
            catch (Exception)
            {
            }
        }

        public void SetAstroData()
        {
            DallaRa.House_KP objHouse;

            try
            {
                if (!(GlobalFunction.ActiveSet.PlanetDegreeCalcFlag))
                {
                    CalcPlanets();
                    GlobalFunction.ActiveSet.ForceCalcFlag = false;
                }

                objHouse = new DallaRa.House_KP();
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
            }
        }

        internal Boolean AshtakVargaCalc()
        {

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

            byte[] Dispositer = { 1, 8, 2, 7, 3, 6, 9, 12, 10, 11 };
            byte[] BindusupporterWeight = { 0, 7, 10, 8, 4, 10, 5, 7, 8, 9, 5, 11, 12 };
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

                for (lPadno = 0; lPadno < 10; lPadno++)
                {
                    GlobalFunction.ActiveSet.RASHIPINDA[lPadno] = 0;
                    GlobalFunction.ActiveSet.GRAHAPINDA[lPadno] = 0;
                    GlobalFunction.ActiveSet.SHODYAPINDA[lPadno] = 0;
                }

                lCuspIndex = GlobalFunction.ActiveSet.OptAstHouse;
                House_KP objHouse = new House_KP();
                if (lCuspIndex == 0)
                {
                    R = GlobalFunction.ActiveSet.Rasi;
                }
                else if (lCuspIndex == 1)
                {
                    objHouse.AshtaKabalaCal();
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
                        R[lPno] = objHouse.AshtaKalaRasi[lPno];
                    }
                }
                else
                {
                    objHouse.PlanetInCuspCal();
                    for (lPno = (int)GlobalFunction.Plutoenum.Planets.cLagna; lPno < 13; lPno++)
                    {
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
                        lPno += 1;
                        GlobalFunction.ActiveSet.PPOS[lPadno][aPlanetindex][13] = System.Convert.ToInt16(loopTo);
                        lPindex += loopTo;

                    }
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
                        GlobalFunction.ActiveSet.PPOS[lPadno][8][lRasi] = System.Convert.ToInt16(lPindex);
                        GlobalFunction.ActiveSet.PPOS[lPadno][9][lRasi] = System.Convert.ToInt16((8 - lPindex));
                    }
                }

                for (lPadno = lStart; lPadno <= 7; lPadno++)
                {
                    for (lRasi = 1; lRasi <= 13; lRasi++)
                    {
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


                    GlobalFunction.ActiveSet.SarvAshtak[8][lRasi] = lPindex;
                    GlobalFunction.ActiveSet.SarvAshtak[9][lRasi] = lTot - lPindex;
                }
                GlobalFunction.ActiveSet.SarvAshtak[9][13] = lTot * 12 - GlobalFunction.ActiveSet.SarvAshtak[8][13];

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
                    GlobalFunction.ActiveSet.Trikona[lPadno, 13] = lPindex;
                }

                for (lRasi = 1; lRasi <= 13; lRasi++)
                {
                    lPindex = 0;
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        lPindex += GlobalFunction.ActiveSet.Trikona[lPadno, lRasi];
                    }
                    GlobalFunction.ActiveSet.Trikona[8, lRasi] = lPindex;
                }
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
                        if (GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR] != 0 & GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aPlanetindex] != 0)
                        {
                            bR = false;
                            bP = false;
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

                            if ((!(bR & bP)))
                            {
                                if ((!(bR) & !(bP)))
                                {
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
                    for (aR = 1; aR <= 12; aR++)
                    {
                        lPindex += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, aR];
                    }

                    GlobalFunction.ActiveSet.Ekadhipatya[lPadno, 13] = lPindex;
                }

                // ' Ekadhipati Compute Done
                for (aR = 1; aR <= 13; aR++)
                {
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
                        GlobalFunction.ActiveSet.RASHIPINDA[lPadno] += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, lRasi] * BindusupporterWeight[lRasi];
                    }
                }

                for (lRasi = 1; lRasi <= 7; lRasi++)
                {
                    for (lPadno = lStart; lPadno <= 7; lPadno++)
                    {
                        GlobalFunction.ActiveSet.GRAHAPINDA[lPadno] += GlobalFunction.ActiveSet.Ekadhipatya[lPadno, GlobalFunction.ActiveSet.Rasi[lRasi]] * BindusinklingWeight[lRasi];
                    }
                }

                for (lPadno = lStart; lPadno <= 7; lPadno++)
                {
                    GlobalFunction.ActiveSet.SHODYAPINDA[lPadno] = GlobalFunction.ActiveSet.RASHIPINDA[lPadno] + GlobalFunction.ActiveSet.GRAHAPINDA[lPadno];
                }
            }
            catch (Exception)
            {
            }
            GlobalFunction.ActiveSet.AshtakVargaCalcFlag = true;
            return true;
        }
    }
}
