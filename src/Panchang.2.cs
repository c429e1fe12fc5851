using System;

namespace DallaRa
{
    public partial class Panchang
    {
        public void CallPanchang1(DtType piday, out short[] pVal1, out double[] pTithi, out string pMoonRise, out string pMoonSet)
        {
            Astronomy astro = default(Astronomy);
            TmType tm = default(TmType);
            double jdt = default(double);
            pVal1 = null;
            pTithi = null;
            pMoonRise = "";
            pMoonSet = "";
            try
            {
                astro = new Astronomy();
                tm = GlobalFunction.ActiveSet.TOB;

                short d;

                GlobalFunction.ActiveSet.OptSunRise = false;
                tm.Hour = 12;
                tm.Minute = 0;
                tm.Second = 0;
                GlobalFunction.Lmt1 = 10964;
                jdt = astro.Days(piday, tm);
                aqs = astro.SunRise(jdt);

                double st = astro.SunRise(aqs);
                aqt = astro.SunRise(aqs + 1.5);
                double been = astro.SunSet(aqs);

                SunDeg = astro.CalcDegreePanchang(1, aqs);
                MonDeg = astro.CalcDegreePanchang(2, aqs);
                short p = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / (360.0 / 30)));
                short q = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3.0 / 40.0));
                short r = (short)(Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360) * 3.0 / 40.0));
                d = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0));

                ara = (short)(p % 15 + 1);
                arb = (short)(q + 1);
                arc = (short)(r + 1);
                art = (short)Math.Floor(MonDeg / 30.0) + 1;
                if (d == 0) d = 10;
                else if (d > 56) d = (short)(d - 50);
                else d = (short)((d - 1) % 7);
                ard = (short)(d + 1);

                d = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0);
                d = (short)((d + 1) % 60);
                if (d == 0) d = 10;
                else if (d > 56) d = (short)(d - 50);
                else d = (short)((d - 1) % 7);
                are = (short)(d + 1);

                d = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0);
                short i;
                double delta = Astronomy.Modulo(MonDeg - SunDeg, 360);
                if (delta > 180.0) delta -= 360.0;
                jdt = aqs;
                for (i = 1; i <= 10; i++)
                {
                    jdt -= delta * 29.5 / 360.0;
                    SunDeg = astro.CalcDegreePanchang(1, jdt);
                    MonDeg = astro.CalcDegreePanchang(2, jdt);
                    delta = MonDeg - SunDeg;
                    if (delta > 180.0) delta -= 360.0;
                    else if (delta < -180.0) delta += 360.0;

                    if (Math.Abs(delta) < 0.0001) break;
                }

                delta = Math.Floor(SunDeg / 30.0);
                arw = 0;
                double cadd = SunDeg - delta * 30.0;
                if (cadd > 27.0)
                {
                    double delta2 = 360.0;
                    for (i = 1; i <= 10; i++)
                    {
                        jdt -= delta2 * 29.5 / 360.0;
                        SunDeg = astro.CalcDegreePanchang((byte)1, jdt);
                        MonDeg = astro.CalcDegreePanchang((byte)2, jdt);
                        delta2 = MonDeg - SunDeg;
                        if (delta2 > 180.0)
                            delta2 = 360.0 - delta2;
                        else if (delta2 < -180.0)
                            delta2 += 360.0;

                        if (Math.Abs(delta2) < 0.0001) break;
                    }
                    delta2 = Math.Floor(SunDeg / 30.0);
                    if (delta == delta2)
                        arw = 1;
                }
                arx = (short)Math.Floor(p / 15.0);
                ary = (short)((delta + 1.0) % 12);

                double deta = (short)piday.Month;
                arr = piday.Year + 57;
                if (deta < 6 && ary > 6) arr--;
                if (ary == 0 && arx == 1)
                    arr--;

                if (ary == 0 && arx == 1 && arw == 1)
                    arr++;

                ary = (short)(ary + 1);
                arx = (short)(arx + 1);
                ars = arr - 135;

                GlobalFunction.ActiveSet.OptSunRise = false;
                delta = astro.TimeNum(been) - astro.TimeNum(st);

                pVal1 = new short[11];
                pTithi = new double[12];
                pMoonRise = "";
                pMoonSet = "";
                pVal1[0] = (short)Math.Abs(arr);
                pVal1[1] = (short)Math.Abs(ars);
                pVal1[2] = (short)(ary - 1);
                pVal1[3] = (short)(arx - 1);
                pVal1[4] = (short)(ara);
                jdt = astro.Days(piday, tm);
                arz = (short)Astronomy.Modulo((aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1), 7.0);

                //******************************CHANDRA************************************

                arl = aqs;
                ari = aqs;
                arh = aqs;
                arj = aqs;
                arf = aqs - 0.00001;
                cadd = Astronomy.Modulo(p + 1, 30);
                deta = CalculateTransit(arl, cadd * 12, (byte)3, (byte)1);
                arl = CalcTime(ref deta);
                if (deta < aqt)
                {
                    CheckSunRiseEvent(ref arl);
                    pTithi[0] = arl;
                }
                else
                    pTithi[0] = 0.0;

                pTithi[1] = st;
                pTithi[2] = been;
                pVal1[5] = arz;
                pTithi[3] = delta;
                cadd = Astronomy.Modulo(q + 1, 27);
                deta = CalculateTransit(ari, cadd * 40d / 3d, (byte)2, (byte)1);
                ari = CalcTime(ref deta);
                astro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref pMoonRise, ref pMoonSet);
                pVal1[6] = (short)(arb - 1);
                if (deta < aqt)
                {
                    CheckSunRiseEvent(ref ari);
                    pTithi[4] = ari;
                }
                else
                    pTithi[4] = 0.0;

                cadd = Astronomy.Modulo(r + 1, 27.0);
                deta = CalculateTransit(arh, cadd * 40.0 / 3.0, (byte)4, (byte)1);
                arh = CalcTime(ref deta);
                pVal1[7] = (short)(arc - 1);
                if (deta < aqt)
                {
                    CheckSunRiseEvent(ref arh);
                    pTithi[5] = arh;
                }
                else
                    pTithi[5] = 0.0;

                cadd = Astronomy.Modulo(d + 1.0, 60.0);
                deta = CalculateTransit(arj, cadd * 6.0, (byte)3, (byte)1);
                arj = CalcTime(ref deta);
                pVal1[8] = (short)(ard - 1);
                if (deta < aqt)
                {
                    CheckSunRiseEvent(ref arj);
                    pTithi[6] = arj;
                }
                else
                    pTithi[6] = 0.0;

                cadd = Astronomy.Modulo(d + 2.0, 60.0);
                deta = CalculateTransit(deta, cadd * 6.0, (byte)3, (byte)1);
                ark = CalcTime(ref deta);
                pVal1[9] = (short)(are - 1);
                if (deta < aqt)
                {
                    CheckSunRiseEvent(ref ark);
                    pTithi[7] = ark;
                }
                else
                    pTithi[7] = 0.0;

                cadd = Astronomy.Modulo(art, 12.0);
                deta = CalculateTransit(arf, cadd * 30f, (byte)2, (byte)1);
                arf = CalcTime(ref deta);
                if (deta < aqt)
                    pVal1[10] = (short)(art % 12);
                else
                    pVal1[10] = (short)(art - 1);

                if (deta < aqt)
                {
                    CheckSunRiseEvent(ref arf);
                    pTithi[8] = arf;
                }
                else
                    pTithi[8] = 0.0;

                SunDeg = astro.CalcDegreePanchang(1, aqt);
                MonDeg = astro.CalcDegreePanchang(2, aqt);
                d = (short)Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0);

                if (d == 0) d = 10;
                else if (d > 56) d = (short)(d - 50);
                else d = (short)((d - 1) % 7);
                are = (short)(d + 1);
                if (ard == 7)
                {
                    pTithi[9] = arj;
                    pTithi[10] = 0.0;
                }
                else if (are == 7)
                {
                    pTithi[9] = 0.0;
                    pTithi[10] = ark;
                }
                else if ((ard < 7) && (are > 7 || are < ard))
                {
                    pTithi[9] = arj;
                    pTithi[10] = ark;
                }
                else
                {
                    pTithi[9] = 0.0;
                    pTithi[10] = 0.0;
                }

                //****************************************MAASA*****************************
                r = (short)(Math.Floor(MonDeg / 30.0) + 1.0);
                if (art == 10 && r == 11 || art == 12 && r == 1) pTithi[11] = arf; else pTithi[11] = 0.0;
            }
            catch (Exception ex)
            {

            }
        }//CallPanchang1

        public void CallSunRise(DtType piday, byte PlnNo, out short[][] pDayArr, out double[][] pRiseSet)
        {
            Astronomy astro = new Astronomy();

            short cnt;
            TmType tim;
            tim = new TmType();
            pDayArr = new short[10][];
            pRiseSet = new double[10][];
            for (cnt = 0; cnt < 10; cnt++)
            {
                pDayArr[cnt] = new short[2];
                pRiseSet[cnt] = new double[2];
            }

            try
            {
                double jd = 0.0;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                tim.Hour = 12;
                tim.Minute = 0;
                tim.Second = 0;
                for (cnt = 0; cnt < 10; cnt++)
                {
                    jd = astro.Days(piday, tim);
                    pDayArr[cnt][0] = (short)piday.Day;
                    pDayArr[cnt][1] = (short)Astronomy.Modulo(jd + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                    pRiseSet[cnt][0] = astro.SunRise(jd);
                    pRiseSet[cnt][1] = astro.SunSet(jd);
                    piday = astro.aaf(piday, (byte)1);
                }
            }
            catch (Exception ex)
            {

            }
        }//CallSunRise

        public void CallMoonRise(DtType piday, byte PlnNo, out short[][] pDayArr, out string[][] pRiseSet)
        {
            Astronomy astro = new Astronomy();

            short cnt;
            string rize1 = string.Empty;
            string rize2 = string.Empty;

            TmType tim;
            tim = new TmType();
            pDayArr = new short[10][];
            pRiseSet = new string[10][];
            for (cnt = 0; cnt < 10; cnt++)
            {
                pDayArr[cnt] = new short[2];
                pRiseSet[cnt] = new string[2];
            }

            try
            {
                double jd = 0.0;

                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                tim.Hour = 12;
                tim.Minute = 0;
                tim.Second = 0;
                for (cnt = 0; cnt < 10; cnt++)
                {
                    jd = astro.Days(piday, tim);
                    pDayArr[cnt][0] = (short)piday.Day;
                    pDayArr[cnt][1] = (short)Astronomy.Modulo(jd + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                    astro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, piday, ref rize1, ref rize2);
                    pRiseSet[cnt][0] = rize1;
                    pRiseSet[cnt][1] = rize2;
                    piday = astro.aaf(piday, (byte)1);
                }
            }
            catch (Exception ex)
            {

            }
        }//CallMoonRise

        public void CallPanchTithi(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();

            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            double sunDeg;
            short d1, d6;
            float ar30 = 0;
            short by13 = 0;
            short ar12 = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];
            ushort Cnt1;
            ushort Cnt2 = 0;
            for (Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[5];

            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                GlobalFunction.Lmt1 = 10964;
                aqs = astro.Days(piday, PanchtxtTime);
                arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                aqs = astro.SunRise(aqs);

                SunDeg = astro.CalcDegreePanchang(1, aqs);
                MonDeg = astro.CalcDegreePanchang(2, aqs);
                d1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 12.0));
                degMoon = Astronomy.Modulo(MonDeg - SunDeg, 360);
                if (degMoon > 180.0) degMoon -= 360.0;
                sunDeg = aqs;
                for (Cnt2 = 1; Cnt2 <= 10; Cnt2++)
                {
                    sunDeg -= degMoon * 29.5 / 360.0;
                    SunDeg = astro.CalcDegreePanchang(1, sunDeg);
                    MonDeg = astro.CalcDegreePanchang(2, sunDeg);
                    degMoon = MonDeg - SunDeg;
                    if (degMoon > 180.0) degMoon -= 360.0;
                    else if (degMoon < -180.0) degMoon += 360.0;

                    if (Math.Abs(degMoon) < 0.0001) break;
                }

                degMoon = Math.Floor(SunDeg / 30.0);
                arw = 0;
                double cadd = SunDeg - degMoon * 30.0;

                if (cadd > 27.0)
                {
                    degSun = 360.0;
                    for (Cnt2 = 1; Cnt2 <= 10; Cnt2++)
                    {
                        sunDeg -= degSun * 29.5 / 360.0;
                        SunDeg = astro.CalcDegreePanchang(1, sunDeg);
                        MonDeg = astro.CalcDegreePanchang(2, sunDeg);
                        degSun = MonDeg - SunDeg;
                        if (degSun > 180.0) degSun = 360.0 - degSun;
                        else if (degSun < -180.0) degSun += 360.0;

                        if (Math.Abs(degSun) < 0.0001) break;
                    }
                    degSun = Math.Floor(SunDeg / 30.0);
                    if (degMoon == degSun) arw = 1;
                }
                arx = (short)(Math.Floor(d1 / 15.0));
                ary = (short)((degMoon + 1) % 12.0);

                d6 = (short)piday.Month;
                arr = piday.Year + 57;
                if (d6 < 6 && ary > 6) arr -= 1;
                if (ary == 0 && arx == 1) arr -= 1;
                if (ary == 0 && arx == 1 && arw == 1) arr += 1;

                ary = (short)(ary + 1);
                arx = (short)(arx + 1);
                ars = arr - 135;

                ar30 = 12;
                by13 = 3;
                ar12 = d1;
                degMoon = Astronomy.Modulo(d1 + 1, 30);
                degSun = CalculateTransit(aqs, degMoon * 12.0, (byte)3, (byte)1);
                dEnd = CalcTime(ref degSun);
                Cnt1 = 0;
                for (Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) aqt = astro.SunRise(aqs + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)arz;

                    if (Cnt2 > 0 && degMoon == 16) ary = (short)(ary % 12 + 1);
                    pDayArr[Cnt2][2] = (short)(ary - 1);

                    if (degMoon > 15 || degMoon == 0) arx = 2; else arx = 1;
                    pDayArr[Cnt2][3] = (short)(arx - 1);

                    ar12 = (short)((ar12 % 15) + 1);
                    pDayArr[Cnt2][4] = ar12;

                    if (degSun < aqt)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        aqs = degSun;
                        ar12 = (short)degMoon;
                        degMoon = Astronomy.Modulo(degMoon + 1, 30);
                        degSun = CalculateTransit(aqs, degMoon * ar30, by13, (byte)1);
                        dEnd = CalcTime(ref degSun);

                        if (degSun < aqt) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                        ar12--;
                    }
                    if (Cnt1 == 0)
                    {
                        piday = astro.aaf(piday, 1);
                        TrDaysToAdd += 1;
                        arz = (short)((arz + 1) % 7);
                        aqs = aqt;
                    }
                }
            }

            catch (Exception ex)
            {

            }
        }//CallPanchTithi

        private void CheckSunRiseEvent(ref double d)
        {
            do
            {
                if (d < (aqt + GlobalFunction.ActiveSet.dZone / 360.0 - Math.Floor(aqt + GlobalFunction.ActiveSet.dZone / 360.0)) * 24.0
                    && aqt + GlobalFunction.ActiveSet.dZone / 360.0 - Math.Floor(aqt + GlobalFunction.ActiveSet.dZone / 360.0) < 0.5)
                    d = d + 24;
                break;
            } while (true);
        }//CheckSunRiseEvent

        private double CalcTime(ref double d)
        {
            double Cnt1 = (d + GlobalFunction.ActiveSet.dZone / 360.0 - Math.Floor(d + GlobalFunction.ActiveSet.dZone / 360.0)) * 24.0;
            return Cnt1;
        }//CalcTime

        public void CallPanchNakshatra(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();

            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            short d1;
            float arv = 0;
            short arr1 = 0;
            short arx = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                aqs = astro.Days(piday, TimeOfBirth);
                arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                aqs = astro.SunRise(aqs);

                SunDeg = astro.CalcDegreePanchang(1, aqs);
                MonDeg = astro.CalcDegreePanchang(2, aqs);

                d1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg, 360) * 3.0 / 40.0));

                arv = 40.0f / 3.0f;
                arr1 = 2;

                degMoon = Astronomy.Modulo(d1 + 1, 27);

                degSun = CalculateTransit(aqs, degMoon * 40.0 / 3.0, (byte)2, (byte)1);
                dEnd = CalcTime(ref degSun);
                arx = (short)degMoon;
                if (arx == 0) arx = 27;

                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) aqt = astro.SunRise(aqs + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)arz;
                    pDayArr[Cnt2][2] = arx;
                    pDayArr[Cnt2][3] = (short)(arx - 1);

                    if (degSun < aqt)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        aqs = degSun;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 27);
                        arx = (short)degMoon;
                        if (arx == 0) arx = 27;

                        degSun = CalculateTransit(aqs, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < aqt) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }

                    if (Cnt1 == 0)
                    {
                        piday = astro.aaf(piday, (byte)1);
                        TrDaysToAdd += 1;
                        arz = (short)((arz + 1) % 7);
                        aqs = aqt;
                    }
                }//Cnt2
            }//Try

            catch (Exception ex)
            {

            }
        }//CallPanchNakshatra

        public void CallPanchYoga(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();
            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            short d1;
            float arv = 0;
            short arr1 = 0;
            short arx = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                aqs = astro.Days(piday, TimeOfBirth);
                arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                aqs = astro.SunRise(aqs);

                SunDeg = astro.CalcDegreePanchang(1, aqs);
                MonDeg = astro.CalcDegreePanchang(2, aqs);

                d1 = (short)(Math.Floor(Astronomy.Modulo(MonDeg + SunDeg, 360) * 3.0 / 40.0));

                arv = 40.0f / 3.0f;
                arr1 = 4;

                degMoon = Astronomy.Modulo(d1 + 1, 27);

                degSun = CalculateTransit(aqs, degMoon * 40.0 / 3.0, (byte)4, (byte)1);
                dEnd = CalcTime(ref degSun);
                arx = (short)degMoon;
                if (arx == 0) arx = 27;

                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) aqt = astro.SunRise(aqs + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)arz;
                    pDayArr[Cnt2][2] = arx;
                    pDayArr[Cnt2][3] = (short)(arx - 1);

                    if (degSun < aqt)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        aqs = degSun;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 27);
                        arx = (short)degMoon;
                        if (arx == 0) arx = 27;

                        degSun = CalculateTransit(aqs, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < aqt) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }

                    if (Cnt1 == 0)
                    {
                        piday = astro.aaf(piday, (byte)1);
                        TrDaysToAdd += 1;
                        arz = (short)((arz + 1) % 7);
                        aqs = aqt;
                    }
                }//Cnt2
            }//Try
            catch (Exception ex)
            {

            }
        }//CallPanchYoga

        public void CallPanchKaran(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();
            short d;
            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            float arv = 0;
            short arr1 = 0;
            short arx = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                aqs = astro.Days(piday, TimeOfBirth);
                arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);
                aqs = astro.SunRise(aqs);

                SunDeg = astro.CalcDegreePanchang(1, aqs);
                MonDeg = astro.CalcDegreePanchang(2, aqs);

                d = (short)(Math.Floor(Astronomy.Modulo(MonDeg - SunDeg, 360) / 6.0));

                arr1 = 3;
                arv = 6;

                degMoon = Astronomy.Modulo(d + 1, 60);

                degSun = CalculateTransit(aqs, degMoon * 6f, arr1, (byte)1);
                dEnd = CalcTime(ref degSun);
                arx = d;
                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) aqt = astro.SunRise(aqs + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = (short)arz;

                    if (arx == 0) arx = 60;
                    pDayArr[Cnt2][2] = arx;
                    if (arx == 60)
                        arx = 10;
                    else if (arx > 56)
                        arx = (short)(arx - 50);
                    else
                        arx = (short)((arx - 1) % 7);

                    pDayArr[Cnt2][3] = arx;

                    if (degSun < aqt)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        aqs = degSun;

                        arx = (short)degMoon;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 60);

                        degSun = CalculateTransit(aqs, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < aqt) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }

                    if (Cnt1 == 0)
                    {
                        piday = astro.aaf(piday, (byte)1);
                        TrDaysToAdd += 1;
                        arz = (short)((arz + 1) % 7);
                        aqs = aqt;
                    }
                }//Cnt2
            }//Try

            catch (Exception ex)
            {

            }
        }//Panchkaran

        public void CallPanchRasi(DtType piday, out short[][] pDayArr, out double[] pEnding)
        {
            Astronomy astro = new Astronomy();
            double degSun = 0.0;
            double degMoon = 0.0;
            double dEnd = 0.0;
            float arv = 0;
            short arr1 = 0;
            short arx = 0;
            pEnding = new double[10];
            pDayArr = new short[10][];

            ushort Cnt1 = 0;
            for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[4];
            try
            {
                TrDaysToAdd = 0;
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                aqs = astro.Days(piday, TimeOfBirth);
                aqs = astro.SunRise(aqs);
                SunDeg = astro.CalcDegreePanchang(1, aqs);
                MonDeg = astro.CalcDegreePanchang(2, aqs);
                art = (short)Math.Floor(MonDeg / 30.0);
                arz = (short)Astronomy.Modulo(aqs + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7.0);

                arr1 = 2;
                arv = 30;
                arx = (short)art;
                degMoon = Astronomy.Modulo(art + 1, 12d);

                degSun = CalculateTransit(aqs, degMoon * 30d, arr1, (byte)1);
                dEnd = CalcTime(ref degSun);

                Cnt1 = 0;
                for (ushort Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    if (Cnt1 == 0) aqt = astro.SunRise(aqs + 1.5);
                    pDayArr[Cnt2][0] = (short)piday.Day;
                    pDayArr[Cnt2][1] = arz;

                    if (degSun < aqt) arx = (short)((arx + 1) % 12);
                    pDayArr[Cnt2][2] = (short)(arx + 1);
                    pDayArr[Cnt2][3] = arx;

                    if (degSun < aqt)
                    {
                        CheckSunRiseEvent(ref dEnd);
                        pEnding[Cnt2] = dEnd;
                        aqs = degSun;

                        arx = (short)degMoon;
                        degMoon = Astronomy.Modulo(degMoon + 1.0, 12);

                        degSun = CalculateTransit(aqs, degMoon * arv, arr1, (byte)1);
                        dEnd = CalcTime(ref degSun);
                        if (degSun < aqt) Cnt1 = 1;
                        else Cnt1 = 0;
                    }
                    else
                    {
                        pEnding[Cnt2] = 0.0;
                        Cnt1 = 0;
                    }
                    if (Cnt1 == 0)
                    {
                        piday = astro.aaf(piday, (byte)1);
                        TrDaysToAdd += 1;
                        arz = (short)((arz + 1) % 7);
                        aqs = aqt;
                    }
                }
            } //Try
            catch (Exception ex)
            {

            }
        }//CallPanchRasi

        public void CallSunRasi(DtType piday, byte OptNo, out short[][] pDayArr, out double[] pEnding, out string[] pEntryDate)
        {
            Astronomy astro = new Astronomy();
            double hnum = 0.0;
            pEnding = new double[10];
            pEntryDate = new string[10];
            pDayArr = new short[10][];
            double dEnd = 0.0;
            float ar30 = 0;
            short rasi = 0;
            short divisions = 0;

            ushort Cnt2 = 0;
            for (Cnt2 = 0; Cnt2 < 10; Cnt2++) pDayArr[Cnt2] = new short[2];
            try
            {
                GlobalFunction.ActiveSet.OptSunRise = false;
                TmType TimeOfBirth = new TmType();
                TimeOfBirth.Hour = 12;
                TimeOfBirth.Minute = 0;
                TimeOfBirth.Second = 0;

                GlobalFunction.Lmt1 = 10964;
                hnum = astro.Days(piday, TimeOfBirth);
                aqs = astro.SunRise(hnum);
                SunDeg = astro.CalcDegreePanchang(1, aqs);

                if (OptNo == 1)
                {
                    rasi = (short)Math.Floor(SunDeg / 30.0);
                    ar30 = 30.0f;
                    divisions = 12;
                }
                else
                {
                    rasi = (short)Math.Floor(SunDeg * 3.0 / 40.0);
                    ar30 = 40.0f / 3.0f;
                    divisions = 27;
                }
                for (Cnt2 = 0; Cnt2 < 10; Cnt2++)
                {
                    rasi = (short)(Astronomy.Modulo(rasi + 1.0, divisions));
                    hnum = CalculateTransit(hnum, (double)rasi * ar30, (byte)1, (byte)1);

                    aqs = astro.SunRise(hnum);
                    dEnd = astro.TimeNum(aqs) + (hnum - aqs) * 24;
                    piday.NumToDateType(hnum - Math.Floor((double)dEnd / 24));
                    pDayArr[Cnt2][0] = (short)(rasi + 1.0);
                    pDayArr[Cnt2][1] = rasi;
                    pEntryDate[Cnt2] = piday.DateToStr();
                    pEnding[Cnt2] = dEnd;
                }//Cnt2
            }//Try
            catch (Exception ex)
            {

            }
        }//CallSunRasi

    }//Class
}//Namespace
