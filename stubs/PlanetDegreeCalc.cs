// Stands in for: PlanetDegreeCalc.PlanetDegreeCalc and PlanetDegreeCalc.pdStructure, the vendor's
// outside wrapper of the Swiss Ephemeris C library (GlobalFunction.m_PlanetDegreeCalcForRegio / pd1).
// Only the members the library calls are here; each hands the work on to Debian's libswe
// (package libswe-dev, libswe.so) through DllImport. No ephemeris files are installed, so every
// call asks libswe for its built-in Moshier ephemeris (SEFLG_MOSEPH).
//
// Conventions:
//  - every date is a Julian day in UT (the callers pass DayNum + 2451544.5);
//  - planet codes: 0 lagna, 1 Sun, 2 Moon, 3 Mars, 4 Mercury, 5 Jupiter, 6 Venus, 7 Saturn,
//    8 true node, 9 mean node, 10 Uranus, 11 Neptune, 12 Pluto;
//  - calculation flag 3 = sidereal Lahiri (Swiss Ephemeris sidereal positions, i.e. the mean
//    ayanamsa plus nutation taken off the true tropical longitude: the callers add LahiriAyanamsa +
//    Nutation to get back to tropical); flag 0 = geocentric tropical ("Sayan"); flag 2 = heliocentric
//    tropical, the Sun answered by the Earth's heliocentric longitude (its geocentric one plus 180°):
//    Astronomy.FirstAproxDayNum adds 180° back, so planet less Sun is 0 at conjunction and moves
//    uniformly, a synodic period per 360° (a geocentric Sun there put the search at opposition);
//  - swisseph_CalcSpeed's centre 2 = heliocentric (the nodes are left at 0 there), otherwise geocentric;
//  - CalcPlanetDegreeRetro: sidereal Lahiri longitude with its daily speed; for codes 8 and 9 the
//    bool picks the node (true node when set, mean node otherwise); its int option is not used.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PlanetDegreeCalc
{
    /// <summary>Place and option block handed to the wrapper (only the fields the library fills).</summary>
    public struct pdStructure
    {
        public string etut, lon_e_w, lat_n_s, ephe, plansel, ctr, hsysname;
        public int lon_deg, lon_min, lon_sec, lat_deg, lat_min, lat_sec;
        public int hour, min, sec;
    }

    public class PlanetDegreeCalc
    {
        const int SEFLG_MOSEPH = 4, SEFLG_HELCTR = 8, SEFLG_SPEED = 256, SEFLG_SIDEREAL = 64 * 1024;
        const int SE_ECL_NUT = -1, SE_SIDM_LAHIRI = 1, SE_EARTH = 14;
        // planet code -> Swiss Ephemeris body number (index 0, the lagna, has no body)
        static readonly int[] Body = { -1, 0, 1, 4, 2, 5, 3, 6, 11, 10, 7, 8, 9 };
        static readonly object Gate = new object();   // libswe keeps global state

        [DllImport("swe")] static extern int swe_calc_ut(double tjd_ut, int ipl, int iflag, double[] xx, StringBuilder serr);
        [DllImport("swe")] static extern void swe_set_sid_mode(int sid_mode, double t0, double ayan_t0);
        [DllImport("swe")] static extern double swe_get_ayanamsa_ut(double tjd_ut);
        [DllImport("swe")] static extern int swe_houses_ex(double tjd_ut, int iflag, double geolat, double geolon, int hsys, double[] cusps, double[] ascmc);

        static int Flags(int flag)
        {
            return flag == 3 ? SEFLG_MOSEPH | SEFLG_SPEED | SEFLG_SIDEREAL : SEFLG_MOSEPH | SEFLG_SPEED;
        }

        /// <summary>Longitude, latitude, distance and speeds of one body (xx[0..5]).</summary>
        static double[] Calc(double jd, int body, int iflag)
        {
            double[] xx = new double[6];
            lock (Gate)
            {
                swe_set_sid_mode(SE_SIDM_LAHIRI, 0, 0);
                if (swe_calc_ut(jd, body, iflag, xx, new StringBuilder(256)) < 0)
                    throw new InvalidOperationException("swe_calc_ut failed for body " + body);
            }
            return xx;
        }

        static double Latitude(ref pdStructure pd)
        {
            double v = pd.lat_deg + pd.lat_min / 60.0 + pd.lat_sec / 3600.0;
            return pd.lat_n_s == "S" ? -v : v;
        }

        static double Longitude(ref pdStructure pd)
        {
            double v = pd.lon_deg + pd.lon_min / 60.0 + pd.lon_sec / 3600.0;
            return pd.lon_e_w == "W" ? -v : v;
        }

        /// <summary>Ascendant (ascmc[0]) of the place in pd; sidereal when flag is 3.</summary>
        static double Ascendant(double jd, int flag, ref pdStructure pd)
        {
            double[] cusps = new double[13], ascmc = new double[10];
            lock (Gate)
            {
                swe_set_sid_mode(SE_SIDM_LAHIRI, 0, 0);
                swe_houses_ex(jd, flag == 3 ? SEFLG_SIDEREAL : 0, Latitude(ref pd), Longitude(ref pd), 'P', cusps, ascmc);
            }
            return ascmc[0];
        }

        /// <summary>Longitude of a planet (code 0 = lagna of the place in pd).</summary>
        public double swisseph(double jd, byte pl, int flag, ref pdStructure pd)
        {
            if (pl == 0) return Ascendant(jd, flag, ref pd);
            if (flag == 2) return Calc(jd, pl == 1 ? SE_EARTH : Body[pl], SEFLG_MOSEPH | SEFLG_HELCTR)[0];
            return Calc(jd, Body[pl], Flags(flag))[0];
        }

        /// <summary>{longitude, latitude, distance, longitude speed} of a planet.</summary>
        public double[] swissephOther(double jd, byte pl, int flag, ref pdStructure pd)
        {
            if (pl == 0) return new double[] { Ascendant(jd, flag, ref pd), 0, 0, 0 };
            double[] xx = Calc(jd, Body[pl], Flags(flag));
            return new double[] { xx[0], xx[1], xx[2], xx[3] };
        }

        /// <summary>xp[code] = {latitude, distance, longitude speed} for codes 1..12; centre 2 = heliocentric.</summary>
        public void swisseph_CalcSpeed(double jd, ref double[][] xp, int center, ref pdStructure pd)
        {
            int iflag = SEFLG_MOSEPH | SEFLG_SPEED | (center == 2 ? SEFLG_HELCTR : 0);
            for (byte i = 1; i < 13 && i < xp.Length; i++)
            {
                if (center == 2 && (i == 8 || i == 9)) continue;
                double[] xx = Calc(jd, Body[i], iflag);
                xp[i][0] = xx[1];
                xp[i][1] = xx[2];
                if (xp[i].Length > 2) xp[i][2] = xx[3];
            }
        }

        /// <summary>xp[0][code] = sidereal longitude, xp[1][code] = latitude, xp[2][code] = longitude speed.</summary>
        public void swisseph_CalcSpeed(double jd, ref double[][] xp)
        {
            for (byte i = 1; i < 13 && i < xp[0].Length; i++)
            {
                double[] xx = Calc(jd, Body[i], Flags(3));
                xp[0][i] = xx[0];
                xp[1][i] = xx[1];
                xp[2][i] = xx[3];
            }
        }

        /// <summary>Placidus (or the given system) cusps into cusps[1..12] and ascmc[0..9]; sidereal when flag is 3.</summary>
        public int swe_houses_ex(ref pdStructure pd, double jd, string hsys, ref double[] cusps, ref double[] ascmc, int flag)
        {
            double[] c = new double[13], a = new double[10];
            int r;
            lock (Gate)
            {
                swe_set_sid_mode(SE_SIDM_LAHIRI, 0, 0);
                r = swe_houses_ex(jd, flag == 3 ? SEFLG_SIDEREAL : 0, Latitude(ref pd), Longitude(ref pd),
                    string.IsNullOrEmpty(hsys) ? 'P' : hsys[0], c, a);
            }
            if (cusps == null) cusps = new double[13];
            if (ascmc == null) ascmc = new double[10];
            Array.Copy(c, cusps, Math.Min(c.Length, cusps.Length));
            Array.Copy(a, ascmc, Math.Min(a.Length, ascmc.Length));
            return r;
        }

        /// <summary>Mean ayanamsa (without nutation) of the given sidereal mode (1 = Lahiri).</summary>
        public double GetAyanamsa(int mode, double jd)
        {
            lock (Gate)
            {
                swe_set_sid_mode(mode, 0, 0);
                double v = swe_get_ayanamsa_ut(jd);
                swe_set_sid_mode(SE_SIDM_LAHIRI, 0, 0);
                return v;
            }
        }

        /// <summary>Nutation in longitude (degrees).</summary>
        public double GetNutation(double jd)
        {
            return Calc(jd, SE_ECL_NUT, SEFLG_MOSEPH)[2];
        }

        /// <summary>Sidereal Lahiri longitude of a planet; speed receives its daily motion.</summary>
        public double CalcPlanetDegreeRetro(double jd, byte pl, ref double speed, int option, bool trueNode)
        {
            int body = (pl == 8 || pl == 9) ? (trueNode ? 11 : 10) : Body[pl];
            double[] xx = Calc(jd, body, Flags(3));
            speed = xx[3];
            return xx[0];
        }

        /// <summary>C strpbrk: the rest of s from its first character found in accept, or null.</summary>
        public string strpbrk(string s, string accept)
        {
            int i = s == null ? -1 : s.IndexOfAny(accept.ToCharArray());
            return i < 0 ? null : s.Substring(i);
        }
    }
}
