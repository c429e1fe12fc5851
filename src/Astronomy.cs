using System;
using System.Globalization;
using DallaRa.CallWebDegPaidNew;

namespace DallaRa
{
    /// <summary>
    /// Methods for calculating planet degrees, rise-set times and dates, and combustion status
    /// </summary>
    public partial class Astronomy
    {
        short webOption;

        /// <summary>
        /// Day shift (0 or -1) found by SunRise when the time lies before that day's sunrise; SunSet and MoonRise_New use it
        /// </summary>
        internal short sunRiseDayShift;

        internal double siderealCorrection;
        internal static double combustLongitude;
        internal static double combustLatitude;
        internal static double combustZone;

        private double sunValue;

        private double moonValue;

        private double marsValue;

        private double mercuryValue;

        private double jupiterValue;

        private double venusValue;

        internal double[] planetValues = new double[13];

        private string placeText = string.Empty;

        /// <summary>
        /// True to use a fixed latitude of 23.18 degrees for combustion, false to use the local latitude
        /// </summary>
        private bool useFixedLatitude = true;

        /// <summary>
        /// True if planet rises, false if planet sets
        /// </summary>
        public bool[] RiseSet = new bool[13];

        /// <summary>
        /// True once a rise or set has been computed for the planet
        /// </summary>
        private bool[] riseSetStarted = new bool[13];

        /// <summary>
        /// Phase flag used for Mercury and Venus
        /// </summary>
        internal bool[] phaseFlag = new bool[13];

        /// <summary>
        /// Combustion distances for planets
        /// </summary>
        private double[] combustDistances = new double[] { 11, 6, 12, 14, 10, 8.5, 6, 12, 15, 15, 15, 15, 15 };

        /// <summary>
        /// Month lengths
        /// </summary>
        internal int[] monthDays = new int[] { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        /// <summary>
        /// Non-negative remainder of a by m (a - m * floor(a / m)); m may be fractional
        /// </summary>
        /// <param name="a">Value</param>
        /// <param name="m">Modulus</param>
        /// <returns>Remainder in [0, m)</returns>
        internal static double Modulo(double a, double m)
        {
            return a - m * Math.Floor(a / m);
        }

        /// <summary>
        /// Arc sine in radians
        /// </summary>
        internal double ArcSin(double x)
        {
            return Math.Asin(x);
        }

        /// <summary>
        /// Arc cosine in radians
        /// </summary>
        internal double ArcCos(double x)
        {
            return Math.Acos(x);
        }

        /// <summary>
        /// Sets local Longitude, Latitude, ayanamsha type, etc.
        /// </summary>
        internal void SetEphemerisOptions()
        {
            try
            {
                GlobalFunction.pd1.lon_deg = GlobalFunction.ActiveSet.Longitude.Deg;
                GlobalFunction.pd1.lon_min = GlobalFunction.ActiveSet.Longitude.Min;
                GlobalFunction.pd1.lon_sec = GlobalFunction.ActiveSet.Longitude.Sec;
                GlobalFunction.pd1.lat_deg = GlobalFunction.ActiveSet.Latitude.Deg;
                GlobalFunction.pd1.lat_min = GlobalFunction.ActiveSet.Latitude.Min;
                GlobalFunction.pd1.lat_sec = GlobalFunction.ActiveSet.Latitude.Sec;
                GlobalFunction.pd1.ephe = "Swiss Ephemeris";
                GlobalFunction.pd1.plansel = "main planets";
                GlobalFunction.pd1.ctr = "sidereal Lahiri";
                GlobalFunction.pd1.etut = GlobalFunction.AyaLabel[0];
                GlobalFunction.pd1.lon_e_w = GlobalFunction.ActiveSet.Longitude.Direction.ToString();
                GlobalFunction.pd1.lat_n_s = GlobalFunction.ActiveSet.Latitude.Direction.ToString();
                GlobalFunction.pd1.hsysname = GlobalFunction.HouseLabel[0];
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns degree of a planet or lagna.
        /// </summary>
        /// <param name="Plno">Serial number of the planet</param>
        /// <param name="tjd_ut">Date number in UT including decimal for time</param>
        /// <returns>Planet degree</returns>
        public double CalcDegree(byte Plno, double tjd_ut)
        {
            double xval;
            double tempVal = 0;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    tempVal = GlobalFunction.m_PlanetDegreeCalcForRegio.swisseph(tjd_ut + GlobalFunction.JD_Epoch, Plno, 3, ref GlobalFunction.pd1);
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return tempVal;
        }

        /// <summary>
        /// Returns degree of a planet or lagna corrected for the selected ayanamsha
        /// </summary>
        /// <param name="Plno">Sequence number of the planet</param>
        /// <param name="tjd_ut">Date number in UT including time as decimal</param>
        /// <returns>Planet degree</returns>
        public double CalcDegreePanchang(byte Plno, double tjd_ut)
        {
            double xval;
            double tempVal = 0;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    tempVal = GlobalFunction.m_PlanetDegreeCalcForRegio.swisseph(tjd_ut + GlobalFunction.JD_Epoch, Plno, 3, ref GlobalFunction.pd1);
                    if (GlobalFunction.OptAyanamsaIndex > 0)
                    {
                        tempVal += LahiriAyanamsa(tjd_ut) + Nutation(tjd_ut) - SelectedAyanamsa(tjd_ut, GlobalFunction.OptAyanamsaIndex);
                    }
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return tempVal;
        }

        /// <summary>
        /// Returns the degree of a planet or lagna using calculation flag 2
        /// </summary>
        /// <param name="planet">Planet to find degree for</param>
        /// <param name="dayNum">Julian day number for which degree is wanted</param>
        /// <returns>Degree</returns>
        internal double CalcDegreeAlt(byte planet, double dayNum)
        {
            double xval;
            double tempVal = 0;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    tempVal = GlobalFunction.m_PlanetDegreeCalcForRegio.swisseph(dayNum + GlobalFunction.JD_Epoch, planet, 2, ref GlobalFunction.pd1);
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return tempVal;
        }

        /// <summary>
        /// Calculates the ephemeris values of a planet or lagna using calculation flag 3
        /// </summary>
        /// <param name="planet">Planet to calculate</param>
        /// <param name="dayNum">Julian day number for which values are wanted</param>
        /// <param name="values">Receives the computed values</param>
        /// <returns>First computed value</returns>
        internal double CalcValues(byte planet, double dayNum, ref double[] values)
        {
            double xval;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    values = GlobalFunction.m_PlanetDegreeCalcForRegio.swissephOther(dayNum + GlobalFunction.JD_Epoch, planet, 3, ref GlobalFunction.pd1);
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return values[0];
        }

        /// <summary>
        /// Calculates the ephemeris values of a planet or lagna using calculation flag 0
        /// </summary>
        /// <param name="planet">Planet to calculate</param>
        /// <param name="dayNum">Julian day number for which values are wanted</param>
        /// <param name="values">Receives the computed values</param>
        /// <returns>First computed value</returns>
        internal double CalcSayanValues(byte planet, double dayNum, ref double[] values)
        {
            double xval;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    values = GlobalFunction.m_PlanetDegreeCalcForRegio.swissephOther(dayNum + GlobalFunction.JD_Epoch, planet, 0, ref GlobalFunction.pd1);
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return values[0];
        }

        /// <summary>
        /// Returns the first ephemeris value of a planet or lagna using calculation flag 0.
        /// </summary>
        /// <param name="Plno">Serial number of the planet</param>
        /// <param name="tjd_ut">Date number in UT including decimal for time</param>
        /// <returns>Planet degree</returns>
        public double CalcDegSayan(byte Plno, double tjd_ut)
        {
            double xval;
            double[] tempVal = null;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    tempVal = GlobalFunction.m_PlanetDegreeCalcForRegio.swissephOther(tjd_ut + GlobalFunction.JD_Epoch, Plno, 0, ref GlobalFunction.pd1);
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return tempVal != null ? tempVal[0] : 0;
        }

        /// <summary>
        /// Calculates the ascendant degree from the house cusps
        /// </summary>
        /// <param name="dayNum">Date number for which the degree is to be calculated</param>
        /// <returns>Ascendant degree</returns>
        internal double CalcAscendant(double dayNum)
        {
            double xval;
            double[] cusps = new double[10];

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    GlobalFunction.m_PlanetDegreeCalcForRegio.swe_houses_ex(ref GlobalFunction.pd1, (dayNum + GlobalFunction.JD_Epoch), "P", ref GlobalFunction.ActiveSet.Cusp, ref cusps, 3);
                    if (GlobalFunction.gPackageType == 6)
                    {
                        new House_KP().CuspCal(GlobalFunction.ActiveSet.KPNo);
                    }
                    else
                    {
                        new House_KP().CuspCal(0);
                    }
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return cusps[0];
        }

        /// <summary>
        /// Returns Lahiri ayanamsha for a particular date number
        /// </summary>
        /// <param name="dayNum">Date number; UT</param>
        /// <returns>Ayanamsha</returns>
        internal double LahiriAyanamsa(double dayNum)
        {
            double xval;
            double tempVal = 0;

            try
            {
                if (!(GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag))
                {
                    tempVal = GlobalFunction.m_PlanetDegreeCalcForRegio.GetAyanamsa(1, (dayNum + GlobalFunction.JD_Epoch));
                    if (tempVal > 180.0) tempVal = tempVal - 360;
                }
                else
                {
                    xval = 0;
                    return xval;
                }
            }
            catch (Exception ex)
            {
            }

            return tempVal;
        }

        /// <summary>
        /// Returns selected ayanamsha for a particular date number
        /// </summary>
        /// <param name="dayNum">Date number; UT</param>
        /// <param name="index">Index for ayanamsha</param>
        /// <returns>Ayanamsha</returns>
        internal double SelectedAyanamsa(double dayNum, byte index)
        {
            DtType[] nbs;
            byte i;
            double tempIndex = 0;

            try
            {
                nbs = new DtType[GlobalFunction.AyanamsaEpochDates.Length / 3];
                for (i = 0; i < (GlobalFunction.AyanamsaEpochDates.Length / 3); i++)
                {
                    nbs[i].Year = GlobalFunction.AyanamsaEpochDates[i * 3];
                    nbs[i].Month = GlobalFunction.AyanamsaEpochDates[i * 3 + 1];
                    nbs[i].Day = GlobalFunction.AyanamsaEpochDates[i * 3 + 2];
                }
                tempIndex = (dayNum - DateToDayNum(nbs[index])) * GlobalFunction.TDiff1[index] + GlobalFunction.TDiff[index];
            }
            catch (Exception ex)
            {
            }

            return tempIndex;
        }

        /// <summary>
        /// Returns nutation for a particular date number
        /// </summary>
        /// <param name="dayNum">Date number; UT</param>
        /// <returns>Nutation</returns>
        internal double Nutation(double dayNum)
        {
            double tempVal = 0;

            try
            {
                tempVal = GlobalFunction.m_PlanetDegreeCalcForRegio.GetNutation((dayNum + GlobalFunction.JD_Epoch));
            }
            catch (Exception ex)
            {
            }

            return tempVal;
        }

        /// <summary>
        /// Sets retrograde flags of planets from their speeds
        /// </summary>
        /// <param name="dayNum">Date number</param>
        internal void SetRetro(double dayNum)
        {
            byte e;
            double[][] n;

            try
            {
                n = new double[3][];
                for (e = 0; e < 3; e++)
                {
                    n[e] = new double[13];
                }
                for (e = 0; e < 13; e++)
                {
                    GlobalFunction.ActiveSet.RetroDegree[e] = GlobalFunction.ActiveSet.PlanetSpeed[e];
                    if (GlobalFunction.ActiveSet.RetroDegree[e] < 0)
                    {
                        GlobalFunction.ActiveSet.Retro[e] = 1;
                    }
                    else
                    {
                        GlobalFunction.ActiveSet.Retro[e] = 0;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Formats a degree into a clock type format
        /// </summary>
        /// <param name="d">Degree</param>
        /// <returns>Clock type string</returns>
        internal string FormatClock(double d)
        {
            double g, m, s;
            string r = string.Empty;
            int zsign;

            if (d < 0)
            {
                d = -d;
                zsign = -1;
            }
            else
            {
                zsign = 1;
            }

            d = d % 30;
            g = Convert.ToInt32(Math.Floor(d));
            d -= g;
            d *= 60;
            m = Convert.ToInt32(Math.Floor(d));
            d -= m;
            d *= 60;
            s = Math.Round(d);
            if (s > 59)
            {
                m++;
                if (m > 59)
                {
                    g++;
                    m -= 60;
                }
                s -= 60;
            }
            r = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)g, (int)m, (int)s);

            if (zsign < 0)
            {
                GlobalFunction.m_PlanetDegreeCalcForRegio.strpbrk(r, "0123456789");
                r = "-" + r;
            }
            return r;
        }

        /// <summary>
        /// Initializes longitudes and latitudes for combustion calculations
        /// </summary>
        public void InitCombust()
        {
            combustLongitude = GlobalFunction.ActiveSet.dLongitude;
            combustZone = GlobalFunction.ActiveSet.dZone;
            combustLatitude = 23.183333333333334;
            if (!useFixedLatitude) combustLatitude = GlobalFunction.ActiveSet.dLatitude;
        }

        /// <summary>
        /// Computes a first approximation for rise or set day number
        /// </summary>
        /// <param name="DayNum">Guessed day number of rise or set</param>
        /// <param name="PlNo">Planet number</param>
        /// <returns>Corrected day number</returns>
        public double FirstAproxDayNum(double DayNum, byte PlNo)
        {
            if (PlNo <= 2 || PlNo == 8 || PlNo == 9) return DayNum;
            double[] SelfSpeed = new double[] { 0, 0, 29.5, 780, 116, 399, 584, 378, 346, 346, 369, 367, 366 };
            double[] SunSpeed = new double[] { 18, 2.3, 12, 23, 40, 10, 14.3, 13.2, 15, 15, 15, 15, 15 };
            double[] Speed = SelfSpeed;
            double[] SpeedSun = SunSpeed;
            double SunNow, PlNow, PlUncorrected, PlCorrection, exalt = 0;
            int Count = 0;
            phaseFlag[PlNo] = false;
            riseSetStarted[PlNo] = false;
            RiseSet[PlNo] = false;
            do
            {
                SunNow = Modulo(CalcDegreeAlt(1, DayNum) + 180.0, 360.0);
                PlNow = CalcDegreeAlt(PlNo, DayNum);
                PlUncorrected = Modulo(PlNow - SunNow, 360.0);
                if (PlNo == 4 || PlNo == 6)
                {
                    if (Count > 0)
                    {
                        PlUncorrected = -PlUncorrected;
                        if (phaseFlag[PlNo]) PlUncorrected = PlUncorrected + 180.0;
                        else if (PlUncorrected < -180.0) PlUncorrected = PlUncorrected + 360.0;
                    }
                    if (Count == 0)
                    {
                        if (PlUncorrected < 180.0)
                        {
                            phaseFlag[PlNo] = true;
                            if (PlNo == 4) exalt = SpeedSun[0]; else exalt = SpeedSun[1];
                            PlUncorrected = 180.0 - PlUncorrected;
                        }
                        else
                        {
                            phaseFlag[PlNo] = false;
                            PlUncorrected = 360.0 - PlUncorrected;
                            exalt = SpeedSun[PlNo];
                        }
                    }
                    PlCorrection = Speed[PlNo] * (PlUncorrected - exalt) / 360.0;
                }
                else
                {
                    PlCorrection = Speed[PlNo] * (PlUncorrected - SpeedSun[PlNo]) / 360.0;
                }
                DayNum = DayNum + PlCorrection;
                Count = Count + 1;
            }
            while (Math.Abs(PlCorrection) > 1.0 && Count < 10)
                ;
            return DayNum;
        }

        /// <summary>
        /// Computes date of next planet rise or set
        /// </summary>
        /// <param name="DayNum">Day number of exaltation</param>
        /// <param name="PlNo">1 for Sun, 2 for Moon, 3 for Mars, 4 for Mercury, 5 for Jupiter, 6 for Venus, 7 for Saturn</param>
        /// <returns>Day number of rise or set</returns>
        public double NextRiseSet(double DayNum, byte PlNo)
        {
            double[] Correction = new double[] { 15, 10, 1, 90, 30, 30, 50, 30, 28, 28, 30, 30, 30 };
            double[] Short = new double[] { 30, 0, 28, 690, 35, 369, 260, 348, 318, 318, 340, 337, 336 };
            double LatNow = 0, LatLast = 0, Zenith;
            Zenith = combustDistances[PlNo];
            if (riseSetStarted[PlNo])
            {
                if (RiseSet[PlNo])
                {
                    if (PlNo == 4 && phaseFlag[PlNo])
                    {
                        DayNum = DayNum + Correction[0];
                        Zenith = combustDistances[0];
                    }
                    else if (PlNo == 6 && phaseFlag[PlNo])
                    {
                        DayNum = DayNum + Correction[1];
                    }
                    else
                    {
                        DayNum = DayNum + Correction[PlNo];
                    }
                }
                else
                {
                    if (PlNo == 4 || PlNo == 6) phaseFlag[PlNo] = !phaseFlag[PlNo];
                    if (PlNo == 4 && phaseFlag[PlNo])
                    {
                        Zenith = combustDistances[0];
                        DayNum = DayNum + Short[0];
                    }
                    else
                    {
                        DayNum = DayNum + Short[PlNo];
                    }
                    if (PlNo == 4)
                    {
                        DayNum = FirstAproxDayNum(DayNum, PlNo);
                    }
                }
            }
            RiseSet[PlNo] = !RiseSet[PlNo];
            riseSetStarted[PlNo] = true;
            HorizonCombust(DayNum, PlNo, ref LatNow);
            HorizonCombust(DayNum + 1, PlNo, ref LatLast);
            double LastDay = DayNum;
            double Slope = LatNow - LatLast;
            int Count = 0;
            while (Math.Abs(LatNow - Zenith) > 0.0001 && Count < 10)
            {
                DayNum = DayNum + (LatNow - Zenith) / Slope;
                HorizonCombust(DayNum, PlNo, ref LatLast);
                Slope = (LatNow - LatLast) / (DayNum - LastDay);
                LatNow = LatLast;
                LastDay = DayNum;
                Count = Count + 1;
            }
            return DayNum;
        }

        /// <summary>
        /// Calculates combust planets for the current chart
        /// </summary>
        internal void CalcCombust()
        {
            GlobalFunction.ActiveSet.Combust[0] = 0;
            GlobalFunction.ActiveSet.Combust[1] = 0;
            double PlLong = 0, PlLat = 0, epsilon = 23.439281;
            double Dec = 0, RA = 0, Azim = 0, Depression = 0, Zenith = 0;
            double SunDec = 0, SunRA = 0, SunAzim = 0;

            PlLat = GlobalFunction.ActiveSet.PlanetLat[1];
            PlLong = GlobalFunction.ActiveSet.PlanetDegree[1] + GlobalFunction.ActiveSet.Dayan;
            SunDec = Declination(epsilon, PlLong, PlLat);
            SunRA = RightAscension(epsilon, PlLong, PlLat);
            SunAzim = Azimuth(combustLatitude, SunDec, SunRA);

            for (int i = 1; i < 13; i++)
            {
                GlobalFunction.ActiveSet.Combust[i] = 0;

                PlLat = GlobalFunction.ActiveSet.PlanetLat[i];
                PlLong = GlobalFunction.ActiveSet.PlanetDegree[i] + GlobalFunction.ActiveSet.Dayan;
                Dec = Declination(epsilon, PlLong, PlLat);
                RA = RightAscension(epsilon, PlLong, PlLat);
                Azim = Azimuth(combustLatitude, Dec, RA);
                Depression = SunDepression(combustLatitude, Dec, SunDec, RA, SunRA);
                Zenith = Math.Abs(Depression);
                GlobalFunction.ActiveSet.Combust[i] = IsCombust(i, Zenith, GlobalFunction.ActiveSet.PlanetSpeed[i], Azim, SunAzim);
                GlobalFunction.ActiveSet.plnZen[i] = Depression;
            }
        }

        /// <summary>
        /// Calculates combust planets for the current chart by their distance in longitude from the sun
        /// (Moon 12, Mars 17, Mercury 14 or 12 when retrograde, Jupiter 11, Venus 10 or 8 when retrograde, Saturn 15 degrees);
        /// used instead of CalcCombust when OptCombustionMode is not 0
        /// </summary>
        internal void CalcCombustion()
        {
            double[] orb = new double[] { 0, 0, 12, 17, 14, 11, 10, 15 };
            double[] retroOrb = new double[] { 0, 0, 12, 17, 12, 11, 8, 15 };
            GlobalFunction.ActiveSet.Combust[0] = 0;
            GlobalFunction.ActiveSet.Combust[1] = 0;
            for (int i = 2; i < 13; i++)
            {
                GlobalFunction.ActiveSet.Combust[i] = 0;
                if (i > 7) continue;
                double diff = Modulo(GlobalFunction.ActiveSet.PlanetDegree[i] - GlobalFunction.ActiveSet.PlanetDegree[1], 360);
                if (diff > 180) diff = 360 - diff;
                double limit = GlobalFunction.ActiveSet.PlanetSpeed[i] < 0 ? retroOrb[i] : orb[i];
                if (diff < limit) GlobalFunction.ActiveSet.Combust[i] = 1;
            }
        }

        /// <summary>
        /// Computes the sun's depression when a planet is on the horizon and whether the planet is combust
        /// </summary>
        /// <param name="dayNum">Day number for which rise and set is to be computed for the planet at hand</param>
        /// <param name="planet">Serial number of the planet for which rise and set is to be computed</param>
        /// <param name="depression">Returns the sun's depression for the planet at hand on that date</param>
        /// <returns>1 if combust; else 0</returns>
        internal byte HorizonCombust(double dayNum, byte planet, ref double depression)
        {
            byte xval = 0;
            double yep, yrlat;
            double epsilon = 23.439281;
            double SunDec, SunRA, SunAzim;
            double Dec, RA, Azim, Zenith, Diff;
            double[] rv = new double[4];

            yep = CalcSayanValues(1, dayNum, ref rv);
            yrlat = rv[1];
            SunDec = Declination(epsilon, yep, yrlat);
            SunRA = RightAscension(epsilon, yep, yrlat);
            SunAzim = Azimuth(combustLatitude, SunDec, SunRA);

            yep = CalcSayanValues(planet, dayNum, ref rv);
            yrlat = rv[1];
            Dec = Declination(epsilon, yep, yrlat);
            RA = RightAscension(epsilon, yep, yrlat);
            Azim = Azimuth(combustLatitude, Dec, RA);
            Diff = SunDepression(combustLatitude, Dec, SunDec, RA, SunRA);
            Zenith = Math.Abs(Diff);

            xval = IsCombust(planet, Zenith, rv[3], Azim, SunAzim);
            depression = Diff;
            return xval;
        }

        /// <summary>
        /// Converts ecliptic coordinates to declination
        /// </summary>
        /// <param name="Rsun">Obliquity of the ecliptic</param>
        /// <param name="Sl">Ecliptic longitude</param>
        /// <param name="El">Ecliptic latitude</param>
        /// <returns>Declination</returns>
        internal double Declination(double Rsun, double Sl, double El)
        {
            double Geo = Rsun;
            return (Math.Asin(Math.Sin(Geo * 0.0174532925199433) * Math.Sin(Sl * 0.0174532925199433) * Math.Cos(El * 0.0174532925199433) + Math.Cos(Rsun * 0.0174532925199433) * Math.Sin(El * 0.0174532925199433)) * 57.2957795130824);
        }

        /// <summary>
        /// Converts ecliptic coordinates to right ascension
        /// </summary>
        /// <param name="Rsun">Obliquity of the ecliptic</param>
        /// <param name="Sl">Ecliptic longitude</param>
        /// <param name="El">Ecliptic latitude</param>
        /// <returns>Right ascension</returns>
        internal double RightAscension(double Rsun, double Sl, double El)
        {
            double Geo = Math.Atan((Math.Cos(Rsun * 0.0174532925199433) * Math.Sin(Sl * 0.0174532925199433) * Math.Cos(El * 0.0174532925199433) - Math.Sin(Rsun * 0.0174532925199433) * Math.Sin(El * 0.0174532925199433)) / (Math.Cos(Sl * 0.0174532925199433) * Math.Cos(El * 0.0174532925199433))) * 57.2957795130824;
            if (Math.Cos(Sl * 0.0174532925199433) < 0)
            {
                Geo = 180 + Geo;
            }
            if (Geo < 0)
            {
                Geo = 360 + Geo;
            }
            return Geo;
        }

        /// <summary>
        /// Computes a body's zenith distance at the current sidereal time
        /// </summary>
        /// <param name="Geo">Latitude of the place</param>
        /// <param name="Sl">Declination of the body</param>
        /// <param name="El">Right ascension of the body</param>
        /// <returns>Zenith distance</returns>
        internal double ZenithDistance(double Geo, double Sl, double El)
        {
            double Lat = Modulo(GlobalFunction.ActiveSet.Rlst * 15 - El + combustLongitude, 360);
            return (Math.Acos(Math.Sin(Geo * 0.0174532925199433) * Math.Sin(Sl * 0.0174532925199433) + Math.Cos(Geo * 0.0174532925199433) * Math.Cos(Sl * 0.0174532925199433) * Math.Cos(Lat * 0.0174532925199433)) * 57.2957795130824);
        }

        /// <summary>
        /// Computes a body's azimuth at the current sidereal time
        /// </summary>
        /// <param name="Geo">Latitude of the place</param>
        /// <param name="Sl">Declination of the body</param>
        /// <param name="El">Right ascension of the body</param>
        /// <returns>Azimuth</returns>
        internal double Azimuth(double Geo, double Sl, double El)
        {
            double Lat = Modulo(GlobalFunction.ActiveSet.Rlst * 15 - El + combustLongitude, 360);
            double Sinangle = Math.Sin(Lat * 0.0174532925199433);
            double Cosangle = Math.Cos(Lat * 0.0174532925199433) * Math.Sin(Geo * 0.0174532925199433) - Math.Tan(Sl * 0.0174532925199433) * Math.Cos(Geo * 0.0174532925199433);
            double Angle = Math.Atan(Sinangle / Cosangle) * 57.2957795130824;
            if (Cosangle < 0)
            {
                Angle += 180;
            }
            if (Angle < 0)
            {
                Angle += 360;
            }
            return Angle;
        }

        /// <summary>
        /// Computes the sun's altitude when the planet is on the horizon
        /// </summary>
        /// <param name="Geo">Latitude of the place</param>
        /// <param name="Sl">Declination of the planet</param>
        /// <param name="Cosrad">Declination of the sun</param>
        /// <param name="El">Right ascension of the planet</param>
        /// <param name="Lat2">Right ascension of the sun</param>
        /// <returns>Result</returns>
        internal double SunDepression(double Geo, double Sl, double Cosrad, double El, double Lat2)
        {
            double Degre = Math.Acos(-Math.Tan(Geo * 0.0174532925199433) * Math.Tan(Sl * 0.0174532925199433)) * 57.2957795130824;
            double Diff = Math.Abs(El - Lat2);
            if (Diff > 180)
            {
                Diff = 360 - Diff;
            }
            Degre += Diff;
            double Anglc = Math.Acos(Math.Sin(Geo * 0.0174532925199433) * Math.Sin(Cosrad * 0.0174532925199433) + Math.Cos(Geo * 0.0174532925199433) * Math.Cos(Cosrad * 0.0174532925199433) * Math.Cos(Degre * 0.0174532925199433)) * 57.2957795130824;
            return Anglc - 90;
        }

        /// <summary>
        /// Decides whether or not a planet is combust
        /// </summary>
        /// <param name="planet">Serial number of planet at hand</param>
        /// <param name="zenith">Sun's depression</param>
        /// <param name="speed">Speed; used to check retrograde</param>
        /// <param name="degree">Azimuth of planet at hand</param>
        /// <param name="sunDegree">Azimuth of sun</param>
        /// <returns>1 if combust; else 0</returns>
        internal byte IsCombust(Int32 planet, double zenith, double speed, double degree, double sunDegree)
        {
            byte xval = 0;
            double diff = Modulo(degree - sunDegree, 360);
            if (diff < 60 || diff > 300)
            {
                if (planet == 1)
                {
                    xval = 0;
                }
                else if (planet == 2)
                {
                    xval = 0;
                }
                else if (planet == 3)
                {
                    if (zenith < 14)
                    {
                        xval = 1;
                    }
                }
                else if (planet == 4)
                {
                    if (zenith < 10)
                    {
                        xval = 1;
                    }
                    if (zenith < 11 && speed < 0)
                    {
                        xval = 1;
                    }
                }
                else if (planet == 5)
                {
                    if (zenith < 8.5)
                    {
                        xval = 1;
                    }
                }
                else if (planet == 6)
                {
                    if (zenith < 6)
                    {
                        xval = 1;
                    }
                }
                else if (planet == 7)
                {
                    if (zenith < 12)
                    {
                        xval = 1;
                    }
                }
            }
            return xval;
        }

        /// <summary>
        /// Sets basic planet degree for chart
        /// </summary>
        private void CalcPlanets()
        {
            SetEphemerisOptions();
            Int32 f;
            double n;
            Int32 tjdx = 32611195;
            Int32 tjdy = 58510196;
            try
            {
                if (GlobalFunction.DemoFlag || GlobalFunction.AstroAvakahadaFlag) return;

                GlobalFunction.Lmt = 12964.0;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;

                GlobalFunction.ActiveSet.dZone = GlobalFunction.ActiveSet.Zone.StrDeg();
                GlobalFunction.ActiveSet.dLongitude = GlobalFunction.ActiveSet.Longitude.StrDeg();
                GlobalFunction.ActiveSet.TotCor = GlobalFunction.ActiveSet.TCor - (GlobalFunction.ActiveSet.dZone - GlobalFunction.ActiveSet.dLongitude) / 15;

                GlobalFunction.ActiveSet.dLatitude = GlobalFunction.ActiveSet.Latitude.StrDeg();
                f = GlobalFunction.ActiveSet.TOB.Hour;
                n = GlobalFunction.ActiveSet.TOB.Minute;
                double ss = GlobalFunction.ActiveSet.TOB.Second;
                GlobalFunction.Lmt = f + n / 60 + ss / 3600 + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15 + GlobalFunction.ActiveSet.TCor;
                GlobalFunction.ActiveSet.DayNum = Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    GlobalFunction.ActiveSet.Dayan = SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                }
                else
                {
                    GlobalFunction.ActiveSet.Dayan = LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + Nutation(GlobalFunction.ActiveSet.DayNum);
                }
                InitCombust();
                Service CallWebDeg = new Service();
                string[] q = CallWebDeg.CalDegreeweb(tjdx, GlobalFunction.ActiveSet.DayNum, GlobalFunction.ActiveSet.Latitude.LatLongToStrFull(), GlobalFunction.ActiveSet.Longitude.LatLongToStrFull(), GlobalFunction.WebUrl, tjdy);
                Int32 dt = 0;
                foreach (string m in q[0].Substring(0, q[0].Length - 1).Split(','))
                {
                    GlobalFunction.ActiveSet.PlanetDegree[dt] = Convert.ToDouble(m, CultureInfo.InvariantCulture);
                    dt = dt + 1;
                }
                dt = 0;
                foreach (string o in q[1].Substring(0, q[1].Length - 1).Split(','))
                {
                    GlobalFunction.ActiveSet.PlanetLat[dt] = Convert.ToDouble(o, CultureInfo.InvariantCulture);
                    dt = dt + 1;
                }
                dt = 0;
                foreach (string s in q[2].Substring(0, q[2].Length - 1).Split(','))
                {
                    GlobalFunction.ActiveSet.PlanetDistance[dt] = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                    dt = dt + 1;
                }
                dt = 0;
                foreach (string sa in q[3].Substring(0, q[3].Length - 1).Split(','))
                {
                    GlobalFunction.ActiveSet.PlanetSpeed[dt] = Convert.ToDouble(sa, CultureInfo.InvariantCulture);
                    dt = dt + 1;
                }
                GlobalFunction.ActiveSet.PlanetSpeed[0] = Modulo(CalcAscendant(GlobalFunction.ActiveSet.DayNum + 0.001) - GlobalFunction.ActiveSet.PlanetDegree[0], 360) * 1000;
                GlobalFunction.ActiveSet.Rlst = Modulo(((GlobalFunction.ActiveSet.DayNum + 1) / 365.2422 * 24 - 17.401211 + siderealCorrection), 24);
                for (f = 0; f < 13; f++)
                {
                    GlobalFunction.ActiveSet.Rasi[f] = (byte)(Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[f] / 30) + 1);
                    GlobalFunction.ActiveSet.Nakshatra[f] = (byte)(Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[f] * 3 / 40) + 1);
                    GlobalFunction.ActiveSet.NakshatraLord[f] = nLord(((int)Modulo(GlobalFunction.ActiveSet.Nakshatra[f] - 1, 9) + 1));
                    SignStarSubSubLords(GlobalFunction.ActiveSet.PlanetDegree[f], out GlobalFunction.ActiveSet.RasiLord[f], out GlobalFunction.ActiveSet.NakshatraLord[f], out GlobalFunction.ActiveSet.SubLord[f], out GlobalFunction.ActiveSet.SubSubLord[f]);
                }
                SetRetro(GlobalFunction.ActiveSet.DayNum);
                if (GlobalFunction.OptCombustionMode == 0)
                {
                    CalcCombust();
                }
                else
                {
                    CalcCombustion();
                }
                GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = true;

            }
            catch (Exception ex)
            {
                throw;
            }

        }
    }
}
