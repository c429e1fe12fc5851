/*
 * Computes quantities for the chart held in GlobalFunction.ActiveSet: per-body positions with
 * sign, nakshatra and charan; latitude, distance and speed; two time-derived ascendant points;
 * nakshatra tables; an inverse-square force vector; and several longevity figures. The methods
 * read ActiveSet directly, so its DOB, TOB, DayNum, Rasi, Nakshatra, PlanetDegree, Retro and
 * Combust must be filled before any call. Results leave through out parameters, except
 * CallForceCalc, which writes its arrays back into ActiveSet. The Mandi and Gulika paths also
 * overwrite the shared GlobalFunction.pd1, and Gulika overwrites GlobalFunction.Lmt.
 * CalcLongivitySummary ties the longevity methods together: it calls CalcJaimini, CalcPindayu and
 * CalcAnshayu, and those pass their per-planet arrays through ApplyAgeAdditions and
 * ApplyAgeReductions, which change the arrays in place.
 */
using System;
using System.Linq;
using System.Data;

namespace DallaRa
{
    /// <summary>
    /// Carries no instance state beyond the two constants; each method builds its own Astronomy
    /// helper and reads GlobalFunction, so any instance gives the same results for the same global
    /// state.
    /// </summary>
    public class Astrology
    {
        /// <summary>
        /// π/180; longitudes and latitudes in degrees are multiplied by this before they reach
        /// Math.Cos and Math.Sin in CallForceCalc.
        /// </summary>
        private const double DegToRad = 0.0174532925199433;
        /// <summary>
        /// 180/π; turns the radian result of Math.Atan into degrees for the ForceTheeta angles.
        /// </summary>
        private const double RadToDeg = 57.2957795130824;

        /// <summary>
        /// Produces per-body data for ActiveSet.DayNum: degree within the sign, 0-based sign and
        /// nakshatra, and a charan from 1 to 4, plus the retro, combust and nakshatra-lord bytes
        /// passed through from CalcSayanPlanets, and the ayanamsa index and value in use. Every
        /// per-body array has 13 slots, indexed 0 to 12.
        /// </summary>
        public void CallPlanetDegreeSayanCalc(int geoFlag, out double[] pPlanetDeg, out byte[] pPlacement, out int[] pCharan, out int pAyanIndex, out double pAyanDeg, out byte[] pRasi, out byte[] pNakshatra, out byte[] pNakshatraLord, out byte[] pRetro, out byte[] pCombust)
        {
            // Out parameters must be assigned on every path, including when the try block throws,
            // so each gets a default here; after an exception the caller sees whatever had been
            // assigned up to that point.
            pAyanIndex = 0; pAyanDeg = 0;
            pPlanetDeg = null; pPlacement = null; pCharan = null;

            pRasi = null; pNakshatra = null;
            pNakshatraLord = null; pRetro = null; pCombust = null;

            try
            {
                Astronomy ast = new Astronomy();
                Teva tv = new Teva();
                // posi goes to CalcDignity by ref together with ActiveSet.Rasi, and pPlacement is
                // set to it.
                byte[] posi = new byte[10];
                double[] pladeg = new double[4];

                pRasi = new byte[13]; pNakshatra = new byte[13];
                pNakshatraLord = new byte[13]; pRetro = new byte[13]; pCombust = new byte[13];

                byte pmax = 12;
                pPlanetDeg = new double[pmax + 1];
                pCharan = new int[pmax + 1];

                pPlacement = posi;

                pAyanIndex = 0; pAyanDeg = 0;

                // The five byte arrays go in by ref so CalcSayanPlanets can fill them; the loop
                // below treats a negative returned longitude as a slot to leave alone.
                pladeg = ast.CalcSayanPlanets(GlobalFunction.ActiveSet.DayNum, geoFlag, ref pRasi, ref pNakshatra, ref pNakshatraLord, ref pRetro, ref pCombust);

                tv.CalcDignity(ref posi, GlobalFunction.ActiveSet.Rasi);

                int i;
                for (i = 0; i <= pmax; i++)
                {
                    // A slot with a negative longitude keeps pPlanetDeg and pCharan at 0, and its
                    // sign and nakshatra bytes are not shifted to 0-based.
                    if (pladeg[i] >= 0)
                    {
                        // Sign and nakshatra numbers are 1-based as returned and are shifted down
                        // by one here, so sign 1 becomes 0.
                        pRasi[i] = (byte)(pRasi[i] - 1);
                        // Degree within the sign: a longitude of 245.5 gives 5.5.
                        pPlanetDeg[i] = Astronomy.Modulo(pladeg[i], 30);
                        pNakshatra[i] = (byte)(pNakshatra[i] - 1);
                        // Each charan spans 10/3 degrees, four per nakshatra, so floor(longitude ×
                        // 3/10) counts charans from 0°, mod 4 gives the place inside the nakshatra
                        // and +1 makes it 1 to 4; 45° gives floor(13.5) = 13, 13 mod 4 = 1, charan
                        // 2.
                        pCharan[i] = (byte)(Astronomy.Modulo(Math.Floor(pladeg[i] * 3.0 / 10), 4) + 1);
                    }
                }

                double d1; ushort ayano = 0;

                // A positive index from the configured ayanamsa name selects SelectedAyanamsa with
                // GlobalFunction.OptAyanamsaIndex; 0 takes Lahiri plus nutation.
                ayano = ast.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
                if (ayano > 0)
                {
                    d1 = ast.SelectedAyanamsa(GlobalFunction.ActiveSet.DayNum, GlobalFunction.OptAyanamsaIndex);
                }
                else
                {
                    //Vilamthi Yoga Ayanamsa
                    d1 = ast.LahiriAyanamsa(GlobalFunction.ActiveSet.DayNum) + ast.Nutation(GlobalFunction.ActiveSet.DayNum);
                }
                // Both ayanamsa outputs are set only after the position work, so an exception
                // before this point leaves them at 0.
                pAyanIndex = ayano; pAyanDeg = d1;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns latitude, distance and speed for the birth moment from columns 0, 1 and 2 of
        /// GetLatDistSpeed's rows, in 13-slot arrays of which only slots 1 to 12 are written.
        /// </summary>
        public void CallLatDistSpeedCalc(int geoFlag, out double[] pLatitude, out double[] pDistance, out double[] pSpeed)
        {
            pLatitude = null; pDistance = null; pSpeed = null;

            try
            {
                Astronomy ast = new Astronomy();
                double tc;

                pLatitude = new double[13]; pDistance = new double[13]; pSpeed = new double[13];

                // Days turns birth date and time into the program's day count; GetLatDistSpeed
                // adds JD_Epoch before its own call.
                tc = ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);
                double[][] xp = GetLatDistSpeed(tc, geoFlag);
                for (int i = 1; i <= 12; i++)
                {
                    // With geoFlag 2, slots 8 and 9 are skipped and stay 0 in all three arrays.
                    if (!(geoFlag == 2 && (i == 8 || i == 9))) { pLatitude[i] = xp[i][0]; pDistance[i] = xp[i][1]; pSpeed[i] = xp[i][2]; }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a 13 × 3 jagged array and lets swisseph_CalcSpeed fill it for day count d and
        /// flag e; callers read row i as body i, column 0 as latitude, 1 as distance and 2 as
        /// speed.
        /// </summary>
        private double[][] GetLatDistSpeed(double d, int e)
        {
            double[][] xp = new double[13][];

            try
            {
                // Every row is allocated before the call, so if it throws, callers indexing
                // xp[i][k] still find zeros instead of a null row.
                for (byte i = 0; i < 13; i++)
                {
                    xp[i] = new double[3];
                }
                // d is shifted by GlobalFunction.JD_Epoch, and the shared GlobalFunction.pd1 is
                // passed by ref, so the call can read or replace it.
                GlobalFunction.m_PlanetDegreeCalcForRegio.swisseph_CalcSpeed(d + GlobalFunction.JD_Epoch, ref xp, e, ref GlobalFunction.pd1);
            }
            catch (Exception ex)
            {
            }
            return xp;
        }

        /// <summary>
        /// Fills three interleaved bands of a 208-slot table from the nakshatra of ActiveSet slot
        /// 2: slots 100+36i to 111+36i from hpv, 112+36i to 123+36i from alt, and 124+36i to
        /// 135+36i from alt1, for i = 0, 1, 2. Slots 0 to 99 stay 0, and the highest slot written
        /// is 124 + 72 + 11 = 207.
        /// </summary>
        public void CallTripapa(out int[] pVal)
        {
            pVal = new int[208];

            byte i, j;
            int[,] ax = new int[13, 3];
            int[] gly_kaal = new int[13];
            for (j = 0; j < 13; j++)
            {
                // gly_kaal holds 0-based nakshatras; the code below reads index 2 and adds 1 back
                // to compare against 1-based numbers.
                gly_kaal[j] = GlobalFunction.ActiveSet.Nakshatra[j] - 1;
            }
            int[] hpv = new int[] { 0, 1, 2, 3, 4, 7, 5, 8, 9, 6 };
            int[] alt = new int[] { 0, 1, 9, 4, 3, 9, 5, 2, 9, 6, 8, 9, 7 };
            int[] alt1 = new int[] { 0, 1, 3, 9, 2, 4, 5, 6, 7, 8 };
            // chr is copied in order into ax[1..12, 0..2], three numbers per row, with row 0 left
            // empty; a 0 entry can only match a nakshatra number of 0.
            int[] chr = new int[] { 26, 27, 1, 0, 2, 0, 3, 4, 5, 6, 7, 8, 0, 9, 0, 10, 11, 12, 13, 14, 15, 0, 16, 0, 17, 18, 19, 20, 21, 22, 0, 22, 0, 23, 24, 25 };

            int k = 0;
            for (i = 1; i < 13; i++)
            {
                for (j = 0; j < 3; j++)
                {
                    ax[i, j] = chr[k];
                    k++;
                }
            }

            // Start for the hpv band is (nakshatra mod 9) − 3, passed through Modulo again; for
            // nakshatra 5 it is 2, so the first value written is hpv[3].
            int gmv = (int)(Astronomy.Modulo(gly_kaal[2] + 1, 9) - 3);
            gmv = (int)Astronomy.Modulo(gmv, 9);

            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    // gmv is advanced before each write and wraps from 9 to 1, so hpv[0] is never
                    // read, and the 36 writes run through the nine entries four times.
                    gmv++;
                    if (gmv > 9)
                        gmv = 1;

                    // Each pass writes 12 consecutive slots; with a stride of 36, the alt and alt1
                    // bands fit in the 24 slots that follow each pass.
                    pVal[100 + 36 * i + j] = hpv[gmv];
                }
            }

            //Vyatipatham
            gmv = (int)(Astronomy.Modulo(gly_kaal[2] + 1, 9) - 8);
            // Same walk for alt1 with an offset of 8 instead of 3; for nakshatra 8 the start is 0,
            // so alt1 is read from index 1 as 1, 3, 9, 2 and onward.
            gmv = (int)Astronomy.Modulo(gmv, 9);

            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    gmv++;
                    if (gmv > 9)
                        gmv = 1;

                    pVal[124 + 36 * i + j] = alt1[gmv];
                }
            }

            // Finds each row of ax containing the 1-based nakshatra and fills the alt band
            // starting from that row's index; when several rows match, the last one's fill
            // remains, and with no match the band stays 0.
            for (i = 1; i < 13; i++)
            {
                if (gly_kaal[2] + 1 == ax[i, 0] || gly_kaal[2] + 1 == ax[i, 1] || gly_kaal[2] + 1 == ax[i, 2])
                {
                    // gmv starts one below the row so the first increment lands on it; with the
                    // wrap at 12, row 1 gives alt[1..12] = 1, 9, 4, 3, 9, 5, 2, 9, 6, 8, 9, 7,
                    // written three times.
                    gmv = i - 1;
                    for (byte k1 = 0; k1 < 3; k1++)
                    {
                        for (j = 0; j < 12; j++)
                        {
                            gmv++;
                            if (gmv > 12)
                                gmv = 1;

                            pVal[112 + 36 * k1 + j] = alt[gmv];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns six 0-based nakshatra indices counted from the one in ActiveSet slot 2, at
        /// offsets 0, 9, 15, 24, 22 and 17 wrapped at 27; index 20 gives 20, 2, 8, 17, 15, 10.
        /// </summary>
        public void CallShannadiChakra(out int[] pShannadi)
        {
            pShannadi = new int[6];

            int[] gly_kaal = new int[12];
            int[] gly = new int[6];

            for (byte i = 0; i < 12; i++)
            {
                gly_kaal[i] = GlobalFunction.ActiveSet.Nakshatra[i] - 1;
            }
            gly[0] = gly_kaal[2];
            gly[1] = (int)Astronomy.Modulo(gly_kaal[2] + 9, 27);
            gly[2] = (int)Astronomy.Modulo(gly_kaal[2] + 15, 27);
            gly[3] = (int)Astronomy.Modulo(gly_kaal[2] + 24, 27);
            gly[4] = (int)Astronomy.Modulo(gly_kaal[2] + 22, 27);
            gly[5] = (int)Astronomy.Modulo(gly_kaal[2] + 17, 27);
            // The array allocated at the top is replaced, so the caller receives gly itself.
            pShannadi = gly;
        }

        /// <summary>
        /// Finds the day or night span containing the birth time, cuts it into 30 equal parts, and
        /// picks a starting part from the weekday. It converts that moment to a clock time and
        /// returns the ascendant there as a degree within the sign and a 1-based sign.
        /// </summary>
        public void CallMandi(out double MandiDeg, out byte MandiRasi)
        {
            Astronomy ast = new Astronomy();

            TmType pdt;

            double moadt = ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);
            // Local clock hours of birth: the fractional part of the day count times 24, plus
            // dZone/15; dZone is treated as degrees throughout, 15 per hour and 360 per day.
            double lct = (moadt - Math.Floor(moadt)) * 24 + (GlobalFunction.ActiveSet.dZone / 15);

            double esu = ast.SunRise(ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB));

            // Weekday 0 to 6 from the sunrise day count shifted by the zone as a fraction of a
            // day; the short cast drops the fraction.
            short edy = (short)(Astronomy.Modulo(esu + (GlobalFunction.ActiveSet.dZone / 360) - 1, 7));


            // Sunrise, and sunset below, become local clock hours by the same rule as the birth
            // time, so all three compare directly.
            esu = (esu - Math.Floor(esu)) * 24 + (GlobalFunction.ActiveSet.dZone / 15);

            double sse = ast.SunSet(ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB));

            sse = (sse - Math.Floor(sse)) * 24 + (GlobalFunction.ActiveSet.dZone / 15);


            int mo = 0;
            // mo is 0 for a birth from sunrise up to but not including sunset, and 1 otherwise,
            // which also covers births before sunrise.
            if (lct >= esu && lct < sse)
                mo = 0;
            else
                mo = 1;


            // Length of the span holding the birth: with sunrise at 6.0 and sunset at 18.5, day is
            // 12.5 hours and night is 24 − 12.5 = 11.5.
            double thza = sse - esu;
            if (mo == 1) thza = 24 - thza;

            double mob = thza / 30;

            double rep;
            double seyw = (double)edy;
            rep = seyw;

            // Night births count from the weekday four ahead, wrapped at 7.
            if (mo == 1) rep = Astronomy.Modulo(seyw + 4, 7);

            // The count runs from sunrise by day and from sunset by night.
            double gad = esu;
            if (mo == 1) gad = sse;

            // Offset in parts is ((6 − rep) mod 7) × 4 + 2; a day birth with rep 0 gives 26 parts,
            // and with a 12-hour day (mob 0.4) the moment is 10.4 hours after sunrise.
            double ai = (Astronomy.Modulo(6 - rep, 7) * 4 + 2) * mob + gad;

            // The hour value becomes a TmType so it can replace the birth time in Days.
            pdt = new TmType(); pdt.NumToTmType( ai);

            double soadr = ast.CalcAscendant(ast.Days(GlobalFunction.ActiveSet.DOB, pdt));
            // With a non-zero OptAyanamsaIndex, the ascendant is moved by Lahiri plus nutation
            // minus the selected ayanamsa, all taken at the same moment; with index 0 it is used
            // as CalcAscendant returns it.
            if (GlobalFunction.OptAyanamsaIndex > 0)
            {
                soadr += ast.LahiriAyanamsa(ast.Days(GlobalFunction.ActiveSet.DOB, pdt)) + ast.Nutation(ast.Days(GlobalFunction.ActiveSet.DOB, pdt)) - ast.SelectedAyanamsa(ast.Days(GlobalFunction.ActiveSet.DOB, pdt), GlobalFunction.OptAyanamsaIndex);
            }

            MandiDeg = Astronomy.Modulo(soadr, 30);
            // Unlike CallGulika, this sign is 1-based: 95° gives floor(95/30) + 1 = 4.
            MandiRasi = (byte)(Math.Floor(Astronomy.Modulo(soadr, 360) / 30) + 1);

            //set Afds with natal time
            GlobalFunction.pd1.hour = GlobalFunction.ActiveSet.TOB.Hour;
            // Together with the hour above, this puts the birth time back into the shared
            // GlobalFunction.pd1 once the ascendant work is done.
            GlobalFunction.pd1.min = GlobalFunction.ActiveSet.TOB.Minute;
            GlobalFunction.pd1.sec = GlobalFunction.ActiveSet.TOB.Second;
            double mhdy = ast.CalcAscendant(ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB));
        }

        /// <summary>
        /// Same scheme as CallMandi, but the span is cut into eight parts, the birth time is taken
        /// as local mean time, and the sign is returned 0-based. Both outputs stay 0 if any step
        /// throws.
        /// </summary>
        public void CallGulika(out double UPDEGREE, out byte UPPlnrashi)
        {
            Astronomy ast = new Astronomy();

            UPDEGREE = 0;
            UPPlnrashi = 0;
            try
            {
                SetClass pd = GlobalFunction.ActiveSet;
                // pd is set from ActiveSet, and its OptSunRise flag is cleared before the sunrise
                // and sunset calls.
                pd.OptSunRise = false;

                // TimeNum turns the sunrise and sunset results into hour values that are compared
                // with Lmt below.
                double esu = ast.TimeNum(ast.SunRise(GlobalFunction.ActiveSet.DayNum));
                double sse = ast.TimeNum(ast.SunSet(GlobalFunction.ActiveSet.DayNum));
                // Local mean time in hours, stored in the shared GlobalFunction.Lmt: clock time
                // plus (longitude − zone)/15 plus TCor; 10:30:00 with longitude 80 and zone 82.5
                // gives 10.5 − 0.1667 = 10.333 before TCor.
                GlobalFunction.Lmt = GlobalFunction.ActiveSet.TOB.Hour + (GlobalFunction.ActiveSet.TOB.Minute / 60.0) + 
                            (GlobalFunction.ActiveSet.TOB.Second / 3600.0) + 
                            ((GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15) + GlobalFunction.ActiveSet.TCor;
                        
                short cc;
                // cc follows the same day and night rule as mo in CallMandi.
                if (GlobalFunction.Lmt >= esu && GlobalFunction.Lmt < sse)
                    cc = 0;
                else
                    cc = 1;

                double thza = sse - esu;
                if (cc == 1) thza = 24 - thza;

                // Length of one of the eight parts, in hours.
                double mob = thza / 8;
                
                // The weekday here comes from DayNum, not from the sunrise day count that
                // CallMandi uses.
                short edy = (short)(Astronomy.Modulo(GlobalFunction.ActiveSet.DayNum + (GlobalFunction.ActiveSet.dZone / 360) - 1, 7));

                short rep = edy;
                if (cc == 1) rep = (short)(Astronomy.Modulo(edy + 4, 7));

                double gad = esu;
                if (cc == 1) gad = sse;

                // Offset is ((6 − rep) mod 7) + 1 parts; a day birth with rep 0 gives 7 parts, and
                // with a 12-hour day (mob 1.5) the moment is 10.5 hours after sunrise.
                double ai = (Astronomy.Modulo(6 - rep, 7) + 1) * mob + gad;

                TmType pdt = new TmType(); pdt.NumToTmType(ai);

                double soadr = ast.Days(GlobalFunction.ActiveSet.DOB, pdt);
                // pd1 holds the computed moment while the ascendant is taken and is set back to
                // the birth time afterwards.
                GlobalFunction.pd1.hour = pdt.Hour;
                GlobalFunction.pd1.min = pdt.Minute;
                GlobalFunction.pd1.sec = pdt.Second;

                // The ayanamsa adjustment is the same as in CallMandi; soadr goes in as the day
                // count and is overwritten with the ascendant.
                if (GlobalFunction.OptAyanamsaIndex > 0)
                {
                    soadr = ast.CalcAscendant(soadr) + ast.LahiriAyanamsa(soadr) + ast.Nutation(soadr) - ast.SelectedAyanamsa(soadr, GlobalFunction.OptAyanamsaIndex);
                }
                else
                {
                    soadr = ast.CalcAscendant(soadr);
                }

                UPDEGREE = Astronomy.Modulo(soadr, 30);
                // 0-based sign: 95° gives 3.
                UPPlnrashi = (byte)Math.Floor(Astronomy.Modulo(soadr, 360) / 30);

                //set Afds with natal time
                GlobalFunction.pd1.hour = GlobalFunction.ActiveSet.TOB.Hour;
                GlobalFunction.pd1.min = GlobalFunction.ActiveSet.TOB.Minute;
                GlobalFunction.pd1.sec = GlobalFunction.ActiveSet.TOB.Second;
                double mhdy = ast.CalcAscendant(ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// For bodies 1 to 7, computes an inverse-square vector, mass × direction / distance², from
        /// longitude, latitude and distance, plus its in-plane magnitude ForceR and angle
        /// ForceTheeta, and stores them in ActiveSet. Slot 9 holds the sum over 1 to 7 and slot 8
        /// the same sum without slot 2. Masses may come from the MassOfPlanets table.
        /// </summary>
        public void CallForceCalc()
        {
            try
            {
                // Results are cached: once ForceCalcFlag is set, the method returns at once unless
                // DBMassOfPlanetChanged signals new masses.
                if (GlobalFunction.ActiveSet.ForceCalcFlag)
                {
                    if (GlobalFunction.DBMassOfPlanetChanged == false)
                        return;
                }

                // Default masses by slot; slots 0, 8 and 9 start at 0, and 8 and 9 are filled with
                // sums below.
                GlobalFunction.ActiveSet.PlanetMass = new double[] { 0, 332950, 0.0123, 0.11, 0.06, 317.8, 0.82, 95.2, 0, 0 };
                string query = "Select * from MassOfPlanets";
                // Only the first row of MassOfPlanets is read; an empty table makes Rows[0] throw,
                // which ends the method with the default masses in place and both flags unchanged.
                DataTable datatble = DBModule.GetDataTable(query, "LeoMaster", true);
                // SelectFlag 1 replaces slots 1 to 7 with the table's values; any other value
                // keeps the defaults.
                if (Convert.ToInt32(datatble.Rows[0]["SelectFlag"]) == 1)
                {
                    GlobalFunction.ActiveSet.PlanetMass[1] = Convert.ToDouble(datatble.Rows[0]["Sun"]);
                    GlobalFunction.ActiveSet.PlanetMass[2] = Convert.ToDouble(datatble.Rows[0]["Mon"]);
                    GlobalFunction.ActiveSet.PlanetMass[3] = Convert.ToDouble(datatble.Rows[0]["Mar"]);
                    GlobalFunction.ActiveSet.PlanetMass[4] = Convert.ToDouble(datatble.Rows[0]["Mer"]);
                    GlobalFunction.ActiveSet.PlanetMass[5] = Convert.ToDouble(datatble.Rows[0]["Jup"]);
                    GlobalFunction.ActiveSet.PlanetMass[6] = Convert.ToDouble(datatble.Rows[0]["Ven"]);
                    GlobalFunction.ActiveSet.PlanetMass[7] = Convert.ToDouble(datatble.Rows[0]["Sat"]);
                }
                double xc = 0;
                for (int i = 1; i <= 7; i++)
                {
                    xc += GlobalFunction.ActiveSet.PlanetMass[i];
                }
                // With the defaults, the slot-9 total is 333364.0023 and slot 8, without slot 2's
                // 0.0123, is 333363.99.
                GlobalFunction.ActiveSet.PlanetMass[9] = xc;
                GlobalFunction.ActiveSet.PlanetMass[8] = xc - GlobalFunction.ActiveSet.PlanetMass[2];

                Astronomy ast = new Astronomy();
                double[] cd = new double[10];
                double[] degrad = new double[10];

                double dt = ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);
                
                // Longitudes for slots 0 to 9; a negative value leaves that slot's radians at 0
                // and its stored longitude as it was.
                double[] ak = ast.CalcPlnDegreeSayan(dt, 0);
                for (int i = 0; i <= 9; i++)
                {
                    if (ak[i] >= 0)
                    {
                        degrad[i] = ak[i] * DegToRad;
                        GlobalFunction.ActiveSet.ForcePlanetLongitude[i] = ak[i];
                    }
                }

                // Latitude (column 0) and distance (column 1) for slots 1 to 9, with flag 0.
                double[][] xp = GetLatDistSpeed(dt, 0);
                for (int i = 1; i <= 9; i++)
                {
                    cd[i] = xp[i][0] * DegToRad;
                    GlobalFunction.ActiveSet.ForcePlanetLatitude[i] = xp[i][0];
                    GlobalFunction.ActiveSet.ForceDistance[i] = xp[i][1];
                }

                double theeta = 0;
                for (int i = 1; i <= 7; i++)
                {
                    // With latitude cd and longitude degrad: X = m·cos(lat)·cos(lon)/r², Y =
                    // m·cos(lat)·sin(lon)/r², Z = m·sin(lat)/r².
                    GlobalFunction.ActiveSet.ForceX[i] = GlobalFunction.ActiveSet.PlanetMass[i] * Math.Cos(cd[i]) * 
                                                            Math.Cos(degrad[i]) / Math.Pow(GlobalFunction.ActiveSet.ForceDistance[i], 2);
                    GlobalFunction.ActiveSet.ForceY[i] = GlobalFunction.ActiveSet.PlanetMass[i] * Math.Cos(cd[i]) * 
                                                            Math.Sin(degrad[i]) / Math.Pow(GlobalFunction.ActiveSet.ForceDistance[i], 2);
                    GlobalFunction.ActiveSet.ForceZ[i] = GlobalFunction.ActiveSet.PlanetMass[i] * Math.Sin(cd[i]) / 
                                                            Math.Pow(GlobalFunction.ActiveSet.ForceDistance[i], 2);
                    // ForceR measures only the X–Y part; Z is left out.
                    GlobalFunction.ActiveSet.ForceR[i] = Math.Sqrt(Math.Pow(GlobalFunction.ActiveSet.ForceX[i], 2) + 
                                                            Math.Pow(GlobalFunction.ActiveSet.ForceY[i], 2));
                    // Math.Atan returns only −90° to 90°, so the quadrant is fixed below: X −1 and
                    // Y 1 give −45 then 135; X 1 and Y −1 give −45 then 315; X −1 and Y −1 give 45
                    // then 225. X of 0 divides to ±infinity, giving 90, or −90 then 270.
                    theeta = Math.Atan(GlobalFunction.ActiveSet.ForceY[i] / GlobalFunction.ActiveSet.ForceX[i]) * RadToDeg;

                    if ((GlobalFunction.ActiveSet.ForceX[i] < 0) && (GlobalFunction.ActiveSet.ForceY[i] < 0))
                        theeta += 180;
                    else if (GlobalFunction.ActiveSet.ForceX[i] < 0)
                        theeta = 180 + theeta;
                    else if (GlobalFunction.ActiveSet.ForceY[i] < 0)
                        theeta = 360 + theeta;

                    GlobalFunction.ActiveSet.ForceTheeta[i] = theeta;
                }

                // Totals are built per component, so slot 9 is the vector sum over bodies 1 to 7
                // and slot 8 that sum minus body 2's vector.
                xc = 0;
                for (int i = 1; i <= 7; i++)
                {
                    xc += GlobalFunction.ActiveSet.ForceX[i];
                }
                GlobalFunction.ActiveSet.ForceX[9] = xc;
                GlobalFunction.ActiveSet.ForceX[8] = xc - GlobalFunction.ActiveSet.ForceX[2];

                xc = 0;
                for (int i = 1; i <= 7; i++)
                {
                    xc += GlobalFunction.ActiveSet.ForceY[i];
                }
                GlobalFunction.ActiveSet.ForceY[9] = xc;
                GlobalFunction.ActiveSet.ForceY[8] = xc - GlobalFunction.ActiveSet.ForceY[2];

                xc = 0;
                for (int i = 1; i <= 7; i++)
                {
                    xc += GlobalFunction.ActiveSet.ForceZ[i];
                }
                GlobalFunction.ActiveSet.ForceZ[9] = xc;
                GlobalFunction.ActiveSet.ForceZ[8] = xc - GlobalFunction.ActiveSet.ForceZ[2];

                // Magnitude and angle of the two totals follow the same quadrant rule as the
                // per-body loop.
                for (int i = 8; i < 10; i++)
                {
                    GlobalFunction.ActiveSet.ForceR[i] = Math.Sqrt(Math.Pow(GlobalFunction.ActiveSet.ForceX[i], 2) + 
                                                        Math.Pow(GlobalFunction.ActiveSet.ForceY[i], 2));
                    theeta = Math.Atan(GlobalFunction.ActiveSet.ForceY[i] / GlobalFunction.ActiveSet.ForceX[i]) * 
                                                                            RadToDeg;

                    if ((GlobalFunction.ActiveSet.ForceX[i] < 0) && (GlobalFunction.ActiveSet.ForceY[i] < 0))
                        theeta += 180;
                    else if (GlobalFunction.ActiveSet.ForceX[i] < 0)
                        theeta = 180 + theeta;
                    else if (GlobalFunction.ActiveSet.ForceY[i] < 0)
                        theeta = 360 + theeta;

                    GlobalFunction.ActiveSet.ForceTheeta[i] = theeta;
                }

                // Both flags are set only here, so an exception anywhere above makes the next call
                // compute again.
                GlobalFunction.ActiveSet.ForceCalcFlag = true;
                GlobalFunction.DBMassOfPlanetChanged = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns longitude, folded into 0 to 360, plus latitude and distance for slots 1 to 9 at
        /// the birth moment; slots 0 and 10 to 12 stay 0, and with geoFlag 2 slots 8 and 9 get
        /// longitude only.
        /// </summary>
        public void CallLatLongDistCalc(int geoFlag, out double[] pLatitude, out double[] pDistance, out double[] pLong)
        {
            pLatitude = null;
            pDistance = null;
            pLong = null;

            try
            {
                Astronomy ast = new Astronomy();
                double tc;

                pLatitude = new double[13]; pDistance = new double[13]; pLong = new double[13];

                ast.SetAstroData();

                tc = ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);

                double[][] xp = GetLatDistSpeed(tc, geoFlag);

                double[] de = ast.CalcPlnDegreeSayan(tc, geoFlag);
                for (int i = 1; i <= 9; i++)
                {
                    pLong[i] = Astronomy.Modulo(de[i], 360);
                    if (!(geoFlag == 2 && (i == 8 || i == 9))) { pLatitude[i] = xp[i][0]; pDistance[i] = xp[i][1]; }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reduces three pairs of sign natures to one longevity code: 0, 1 or 2, or 5 when no rule
        /// applies. The pairs are the signs holding the lords of Rasi[0] and of the eighth sign
        /// from it; Rasi[0] and Rasi[2]; and Rasi[0] and the sign from CalcHoraLagna. LrSign
        /// receives the six 0-based signs and RasiNature their codes.
        /// </summary>
        public void CalcJaimini(out int[] RasiNature, out int[] LrSign, out int Longevity)
        {
            LrSign = new int[6];
            RasiNature = new int[6];

            int ax;
            byte s = 0;
            double d = 0;

            // RLord gives the slot of a sign's lord; LrSign[0] is that lord's sign, 0-based.
            LrSign[0] = GlobalFunction.ActiveSet.Rasi[Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[0])] - 1;
            // For the nature, the lord's sign is taken from its longitude instead: 95° gives 95/30
            // + 1 = 4 once the short cast truncates.
            short RashiLordPos = (short)(GlobalFunction.ActiveSet.PlanetDegree[Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[0])] / 30 + 1);
            RasiNature[0] = GetRasiNature(RashiLordPos);
            byte HorR1 = (byte)RasiNature[0];

            // Eighth sign from Rasi[0], 1-based: Rasi[0] = 6 gives (6 + 6) mod 12 + 1 = 1, and
            // Rasi[0] = 1 gives 8.
            int eighthRasi = (int)Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[0] + 8 - 1 - 1, 12) + 1;
            LrSign[1] = GlobalFunction.ActiveSet.Rasi[Astronomy.RLord((byte)eighthRasi)] - 1;
            short EighthLordPos = (short)(GlobalFunction.ActiveSet.PlanetDegree[Astronomy.RLord((byte)eighthRasi)] / 30 + 1);
            RasiNature[1] = GetRasiNature(EighthLordPos);
            byte HorR2 = (byte)RasiNature[1];

            // ax is the first combined code; vx and vv below are the second and third.
            ax = CombineNature(HorR1, HorR2);

            RasiNature[2] = GetRasiNature(GlobalFunction.ActiveSet.Rasi[0]);
            LrSign[2] = GlobalFunction.ActiveSet.Rasi[0] - 1;
            byte HorR3 = (byte)RasiNature[2];

            RasiNature[3] = GetRasiNature(GlobalFunction.ActiveSet.Rasi[2]);
            LrSign[3] = GlobalFunction.ActiveSet.Rasi[2] - 1;
            byte HorR4 = (byte)RasiNature[3];

            int vx = CombineNature(HorR3, HorR4);

            // The third pair uses Rasi[0]'s nature again, this time against the sign from
            // CalcHoraLagna.
            RasiNature[4] = GetRasiNature(GlobalFunction.ActiveSet.Rasi[0]);
            LrSign[4] = GlobalFunction.ActiveSet.Rasi[0] - 1;
            byte HorR5 = (byte)RasiNature[4];

            CalcHoraLagna(ref s, ref d);
            // CalcHoraLagna returns a 0-based sign, hence s + 1 here.
            RasiNature[5] = GetRasiNature(s + 1);
            LrSign[5] = s;
            byte HorR6 = (byte)RasiNature[5];

            int vv = CombineNature(HorR5, HorR6);

            // GCH counts Rasi[2] from Rasi[0], from 1 to 12; at 7, vx alone decides the result.
            byte GCH = (byte)(Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[2] - GlobalFunction.ActiveSet.Rasi[0], 12) + 1);

            if (GCH == 7)
            {
                Longevity = vx;
                return;
            }
            else
            {
                // With all three codes in 0 to 2, the result is vv when all three differ;
                // otherwise the value shared by at least two codes wins, and the next three blocks
                // list every such case. Example: ax 1, vx 1, vv 0 gives 1. A 5 in any code falls
                // through to the final 5.
                if ((ax == 1 && vx == 2 && vv == 0) || (ax == 2 && vx == 0 && vv == 1) || (ax == 0 && vx == 1 && vv == 2) || (ax == 1 && vx == 0 && vv == 2) || (ax == 2 && vx == 1 && vv == 0) || (ax == 0 && vx == 2 && vv == 1))
                {
                    Longevity = vv;
                    return;
                }
                if ((ax == 0 && vx == 0 && vv == 0) || (ax == 0 && vx == 0 && vv == 1) || (ax == 0 && vx == 0 && vv == 2) || (ax == 1 && vx == 0 && vv == 0) || (ax == 0 && vx == 1 && vv == 0) || (ax == 2 && vx == 0 && vv == 0) || (ax == 0 && vx == 2 && vv == 0))
                {
                    Longevity = 0;
                    return;
                }
                if ((ax == 1 && vx == 1 && vv == 1) || (ax == 1 && vx == 1 && vv == 0) || (ax == 1 && vx == 1 && vv == 2) || (ax == 0 && vx == 1 && vv == 1) || (ax == 1 && vx == 0 && vv == 1) || (ax == 2 && vx == 1 && vv == 1) || (ax == 1 && vx == 2 && vv == 1))
                {
                    Longevity = 1;
                    return;
                }
                if ((ax == 2 && vx == 2 && vv == 2) || (ax == 2 && vx == 2 && vv == 0) || (ax == 2 && vx == 2 && vv == 1) || (ax == 0 && vx == 2 && vv == 2) || (ax == 2 && vx == 0 && vv == 2) || (ax == 1 && vx == 2 && vv == 2) || (ax == 2 && vx == 1 && vv == 2))
                {
                    Longevity = 2;
                    return;
                }
                Longevity = 5;
            }
        }

        /// <summary>
        /// Maps sign 1 to 12 to (sign − 1) mod 3: 1, 4, 7, 10 give 0; 2, 5, 8, 11 give 1; 3, 6, 9,
        /// 12 give 2; any other value, such as 0 or 13, gives 5.
        /// </summary>
        private int GetRasiNature(int e)
        {
            int xm = 5;

            switch (e)
            {
                case 1:
                    xm = 0;
                    break;
                case 2:
                    xm = 1;
                    break;
                case 3:
                    xm = 2;
                    break;
                case 4:
                    xm = 0;
                    break;
                case 5:
                    xm = 1;
                    break;
                case 6:
                    xm = 2;
                    break;
                case 7:
                    xm = 0;
                    break;
                case 8:
                    xm = 1;
                    break;
                case 9:
                    xm = 2;
                    break;
                case 10:
                    xm = 0;
                    break;
                case 11:
                    xm = 1;
                    break;
                case 12:
                    xm = 2;
                    break;
            }
            return xm;
        }

        /// <summary>
        /// Equal codes keep their value; two different codes from 0 to 2 give the remaining one (0
        /// and 1 give 2, 0 and 2 give 1, 1 and 2 give 0); any pair involving another value gives 5.
        /// </summary>
        private int CombineNature(int u1, int u2)
        {
            int xm = 5;

            if (u1 == 0 && u2 == 0) { xm = 0; }
            else if (u1 == 1 && u2 == 1) { xm = 1; }
            else if (u1 == 2 && u2 == 2) { xm = 2; }
            else if ((u1 == 0 && u2 == 1) || (u1 == 1 && u2 == 0)) { xm = 2; }
            else if ((u1 == 0 && u2 == 2) || (u1 == 2 && u2 == 0)) { xm = 1; }
            else if ((u1 == 1 && u2 == 2) || (u1 == 2 && u2 == 1)) { xm = 0; }
            return xm;
        }

        /// <summary>
        /// Returns a 0-based sign u and a degree within it dn. The angle is 12 degrees per unit of
        /// TimeToGhati's result, plus the longitude in slot 1 when Rasi[0] is odd or slot 0 when it
        /// is even, wrapped at 360.
        /// </summary>
        private void CalcHoraLagna(ref byte u, ref double dn)
        {
            byte gh;

            byte[] frs = new byte[13];


            double sfd, vd1;

            Astronomy val = new Astronomy();

            sfd = val.TimeToGhati(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);

            for (gh = 0; gh <= 12; gh++)
            {
                frs[gh] = (byte)(GlobalFunction.ActiveSet.Rasi[gh] - 1);
            }

            vd1 = sfd * 12;
            // frs[0] + 1 is Rasi[0] again, so mod 2 picks the slot. Example: 10 units give 120°;
            // Rasi[0] = 2 picks slot 0; with slot 0 at 50°, the sum of 170° gives u 5 and dn 20.
            vd1 = Astronomy.Modulo(vd1 + GlobalFunction.ActiveSet.PlanetDegree[(int)Astronomy.Modulo(frs[0] + 1, 2)], 360);
            u = (byte)Math.Floor(vd1 / 30);
            dn = Astronomy.Modulo(vd1, 30);
        }

        /// <summary>
        /// Per-planet years for slots 1 to 7: each planet's maximum from the chosen set times an
        /// arc factor, summed before and after ApplyAgeReductions; Lagnau is slot 0's degree within
        /// its sign × 0.3. NextSet 3 or 5 picks the maximum set; any other value leaves every
        /// maximum at 0, so the planet values and both totals come out 0.
        /// </summary>
        public void CalcPindayu(out double TotalAge, out double TotAgeAftLoss, out double Lagnau, int NextSet, out double[] PlAgBforCalc)
        {
            PlAgBforCalc = new double[8];
            TotalAge = 0; TotAgeAftLoss = 0;

            //Max Pindayu Periods
            int[] y = new int[7];
            double[] pag = new double[7];

            if (NextSet == 3)
            {
                string afs = "19, 25, 15, 12, 15, 21, 20";
                string[] afe = afs.Split(',');
                int ax;

                //Calc PdAu Periods
                for (ax = 0; ax < afe.Length; ax++)
                {
                    // Splitting on commas leaves leading spaces, which Convert.ToInt32 accepts.
                    y[ax] = Convert.ToInt32(afe[ax]);
                }
            }
            else if (NextSet == 5)
            {
                string afs = "20, 1, 2, 9, 18, 20, 50";
                string[] afe = afs.Split(',');
                int ax;

                //Calc PdAu Periods
                for (ax = 0; ax < afe.Length; ax++)
                {
                    y[ax] = Convert.ToInt32(afe[ax]);
                }
            }

            //Pindayu Deductions
            string afd = "10,33,298,165,95,357,200";
            
            string[] afe1 = afd.Split(',');
            int[] afdn = new int[7];
            //Calc PdAu Deductions
            for (int ax = 0; ax < afe1.Length; ax++)
            {
                afdn[ax] = Convert.ToInt32(afe1[ax]);
            }

            for (int ax = 0; ax < 7; ax++)
            {
                // Arc from each planet's deduction point, from 0 to under 360; arcs under 180
                // become 360 minus the arc, so the factor pdfn/360 lies from 0.5 to 1. Longitude
                // 100 with deduction 10 gives 90, then 270, so a maximum of 19 yields 19 × 270/360
                // = 14.25.
                double pdfn = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[ax + 1] - afdn[ax], 360);
                if (pdfn < 180) pdfn = 360 - pdfn;

                //Full Calc
                pag[ax] = (y[ax] * pdfn / 360);
                // PlAgBforCalc keeps the unreduced values in slots 0 to 6; slot 7 stays 0.
                PlAgBforCalc[ax] = (y[ax] * pdfn / 360);
            }
            for (int ax = 0; ax < pag.Length; ax++)
            {
                TotalAge = TotalAge + pag[ax];
            }
            // The 7-slot array makes ApplyAgeReductions map planet i to slot i − 1, and gf 3
            // includes its first-sign step; pag is changed in place and returned, so pld and pag
            // are the same array and TotalAge was summed before the change.
            double[] pld = ApplyAgeReductions(pag, 3);
            for (int ax = 0; ax < pag.Length; ax++)
            {
                TotAgeAftLoss = TotAgeAftLoss + pld[ax];
            }

            // 20° within the sign gives 20 × 60/200 = 6.
            Lagnau = (GlobalFunction.ActiveSet.PlanetDegree[0] % 30) * 60 / 200;
        }

        /// <summary>
        /// Per-slot values for slots 0 to 7 from longitude × 0.3 wrapped at 12, summed as they are,
        /// after ApplyAgeAdditions, and after ApplyAgeReductions with gf 4, which skips the
        /// first-sign step.
        /// </summary>
        public void CalcAnshayu(out double TotalAge, out double TotAgeAftLoss, out double TotAgeAftAddition, out double[] PlAgBforCal)
        {
            double[] pus = new double[8];
            double[] pum = new double[8];
            double[] pua = new double[8];
            PlAgBforCal = new double[8];

            TotalAge = 0; TotAgeAftAddition = 0; TotAgeAftLoss = 0;

            int ba;
            for (ba = 0; ba <= 7; ba++)
            {
                // 100° gives 30, wrapped to 6; PlAgBforCal keeps these starting values.
                pus[ba] = ((GlobalFunction.ActiveSet.PlanetDegree[ba] * 60 / 200) % 12);
                PlAgBforCal[ba] = ((GlobalFunction.ActiveSet.PlanetDegree[ba] * 60 / 200) % 12);
            }

            for (ba = 0; ba < pus.Length; ba++)
            {
                TotalAge = TotalAge + pus[ba];
            }
            // ApplyAgeAdditions multiplies slots 1 to 7 in place and returns the same array, so
            // pus, pum and pua end up as one array; TotalAge was summed before any change.
            pum = ApplyAgeAdditions(pus);

            for (ba = 0; ba < pum.Length; ba++)
            {
                TotAgeAftAddition = TotAgeAftAddition + pum[ba];
            }
            pua = ApplyAgeReductions(pum, 4);

            for (ba = 0; ba < pua.Length; ba++)
            {
                TotAgeAftLoss = TotAgeAftLoss + pua[ba];
            }
        }

        /// <summary>
        /// Charan and 0-based nakshatra for slot 2, using the same charan rule as
        /// CallPlanetDegreeSayanCalc on the full longitude.
        /// </summary>
        public void CalcGandmool(out byte pCharan, out byte pNakshatra)
        {
            int mn = 2;
            pCharan = (byte)(Astronomy.Modulo(Math.Floor(GlobalFunction.ActiveSet.PlanetDegree[mn] * 3.0 / 10), 4) + 1);
            pNakshatra = (byte)(GlobalFunction.ActiveSet.Nakshatra[mn] - 1);
        }

        /// <summary>
        /// Fills ten summary values: [0] weekday, [1] 0-based sign of slot 2, [2] sign-table total,
        /// [3] first, fourth, seventh and tenth sign total, [4] nakshatra-distance band, [5] a year
        /// figure picked by the CalcJaimini code, [6] that code, [7] and [9] Pindayu after
        /// reductions plus Lagnau for sets 3 and 5, and [8] Anshayu after reductions.
        /// </summary>
        public void CalcLongivitySummary(out double[] pSummaryArray)
        {
            int va = 0;

            int as1 = 0;
            TmType reg;
            reg = new TmType();
            Astronomy ast = new Astronomy();
            double thb = ast.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);

            // Weekday 0 to 6 from the birth day count, shifted by zone/360 as in CallMandi.
            int thbv = (int)Astronomy.Modulo(thb + (GlobalFunction.ActiveSet.dZone / 360) - 1, 7); //Weekday not starting with 0

            double dtse = ast.SunRise(thb);
            reg.TimeStrFull(dtse);
            // Birth time is compared with sunrise by hour, then minute, then second; a birth
            // before sunrise steps the weekday back one, wrapping within 0 to 6.
            if (GlobalFunction.ActiveSet.TOB.Hour < reg.Hour || (GlobalFunction.ActiveSet.TOB.Hour == reg.Hour && GlobalFunction.ActiveSet.TOB.Minute < reg.Minute) || (GlobalFunction.ActiveSet.TOB.Hour == reg.Hour && GlobalFunction.ActiveSet.TOB.Minute == reg.Minute && GlobalFunction.ActiveSet.TOB.Second < reg.Second))
            {
                thbv = (int)Astronomy.Modulo(thbv - 1, 7);
            }
            //Sunday starts from Sunrise, not midnight
            pSummaryArray = new double[10];
            pSummaryArray[0] = thbv;
            pSummaryArray[1] = GlobalFunction.ActiveSet.Rasi[2] - 1;

            int[] whs = new int[9];
            int[] iso = new int[12];
            // One value per sign 1 to 12, indexed by sign − 1; entries with a leading zero such as
            // 06 parse as 6.
            string afs = "10, 06, 20, 05, 08, 02, 20, 06, 10, 14, 03, 04";
            string[] afe = afs.Split(',');
            for (int aq = 0; aq < afe.Length; aq++)
            {
                iso[aq] = Convert.ToInt32(afe[aq]);
            }
            //Nisargayu Lord values of each planet
            for (int aq = 1; aq <= 9; aq++)
            {
                // Slots 1 to 9 each add the table value for their sign; sign 3 adds 20.
                whs[aq - 1] = iso[GlobalFunction.ActiveSet.Rasi[aq] - 1];
            }
            //Nisargayu value
            for (int aq = 0; aq < 9; aq++)
            {
                va += whs[aq];
            }
            pSummaryArray[2] = va;

            int[] whs1 = new int[4];
            int[] pso = new int[4];
            as1 = 0;
            afs = "1, 4, 7, 10";
            string[] afe1 = afs.Split(',');
            for (int aq = 0; aq < afe1.Length; aq++)
            {
                pso[aq] = Convert.ToInt32(afe1[aq]);
            }
            //Drigayu 1st value
            for (int aq = 0; aq < 4; aq++)
            {
                // Signs 1, 4, 7 and 10 counted from Rasi[0]: Rasi[0] = 5 gives 5, 8, 11, 2, which
                // sum to 26 and are tripled to 78 below.
                whs1[aq] = (int)Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[0] + pso[aq] - 1 - 1, 12) + 1;
                as1 += whs1[aq];
            }
            as1 *= 3;
            // When slot 7 shares Rasi[0]'s sign, the count is 1 and Rasi[0] is subtracted: 78
            // becomes 73.
            if ((int)Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[7] - GlobalFunction.ActiveSet.Rasi[0], 12) + 1 == 1)
            {
                as1 -= GlobalFunction.ActiveSet.Rasi[0];
            }
            pSummaryArray[3] = as1;

            //Samudrayu Calcs
            afs = "3,6,8,10,15,17,18,19,21,27";
            int[] whs5 = new int[10];

            afe = afs.Split(',');
            for (int aq = 0; aq < afe.Length; aq++)
            {
                whs5[aq] = Convert.ToInt32(afe[aq]);
            }

            // Counts nakshatras from slot 1's to slot 2's inclusive, wrapping after 27: 5 to 9
            // gives 5, equal values give 1, and 9 to 5 gives 24.
            int lpv = GlobalFunction.ActiveSet.Nakshatra[1];
            int lpvm = GlobalFunction.ActiveSet.Nakshatra[2];
            as1 = 1;
            while (lpv != lpvm)
            {
                lpv++;
                as1++;
                if (lpv > 27) lpv -= 27;
            }

            int nbh;
            // nbh is the index of the first threshold not below the count: 1 gives 0, 5 gives 1
            // (threshold 6), 27 gives 9.
            for (nbh = 0; nbh < whs5.Length; nbh++)
            {
                if (as1 <= whs5[nbh]) break;
            }

            pSummaryArray[4] = nbh;

            //Sthirayu
            double ret = 0;
            string[] ytd = new string[4];
            ytd[0] = "1"; ytd[1] = "2"; ytd[2] = "5"; ytd[3] = "7";
            afe = ytd;
            for (int aq = 0; aq < afe.Length; aq++)
            {
                // Sum of the longitudes in slots 1, 2, 5 and 7, wrapped at 360 with %; it is then
                // measured from slot 7 and scaled so that a full circle equals 29.46.
                ret += GlobalFunction.ActiveSet.PlanetDegree[Convert.ToInt32(afe[aq])];
            }
            ret %= 360;
            // An arc of 180 gives 14.73; dtyx and dtyd add one and two spans of 29.46, giving
            // 44.19 and 73.65.
            double dtyv = Astronomy.Modulo(ret - GlobalFunction.ActiveSet.PlanetDegree[7], 360) * 29.46 / 360;
            double dtyx = dtyv + 29.46;
            double dtyd = dtyv + 58.92;

            int[] whs4, whs6;
            int whs2;
            CalcJaimini(out whs4, out whs6, out whs2);

            // Code 0 takes dtyd, 1 takes dtyv and 2 takes dtyx; code 5 leaves slot 5 at 0.
            if (whs2 == 0)
            {
                pSummaryArray[5] = dtyd;
            }
            else if (whs2 == 1)
            {
                pSummaryArray[5] = dtyv;
            }
            else if (whs2 == 2)
            {
                pSummaryArray[5] = dtyx;
            }

            // CalcJaimini runs on the same ActiveSet, so slot 6 gets the same code used for slot
            // 5.
            CalcJaimini(out whs4, out whs6, out whs2);
            pSummaryArray[6] = whs2;

            //PindAyu
            double[] pd = new double[8];
            double jfk, lsd, ygi;
            jfk = 0; lsd = 0; ygi = 0;
            CalcPindayu(out jfk, out lsd, out ygi, 3, out pd);
            // Pindayu with set 3: total after reductions plus Lagnau.
            pSummaryArray[7] = (lsd + ygi);

            //Anshayu
            pd = new double[8];
            jfk = 0; lsd = 0;
            // For Anshayu, ygi receives the total after additions; only the reduced total lsd is
            // stored.
            CalcAnshayu(out jfk, out lsd, out ygi, out pd);
            pSummaryArray[8] = lsd;
            
            //Mina
            jfk = 0; lsd = 0; ygi = 0;
            // Same as slot 7 but with maximum set 5.
            CalcPindayu(out jfk, out lsd, out ygi, 5, out pd);
            pSummaryArray[9] = (lsd + ygi);
        }

        /// <summary>
        /// Applies cuts to per-planet values in place and returns the same array. A 7-slot array
        /// maps planet i (1 to 7) to slot i − 1; an 8-slot array maps planet i (0 to 7) to slot i.
        /// The steps are a cut for planets in signs 7 to 12 from Rasi[0], halving for combust
        /// planets other than 6 and 7, a one-third cut for some non-retro planets by sign lord,
        /// and, unless gf is 4, a cut for planets 1, 3 or 7 in Rasi[0] itself.
        /// </summary>
        private double[] ApplyAgeReductions(double[] hyt, int gf)
        {
            string dm = "";

            double[] dhnx = new double[8];

            int a, ai, ggf = 0, fs1;

            int[] mnb;

            bool vhx = false;

            double dhn;

            double dnk = 0;

            double dnj = 0;

            // ggf is both the first planet examined and the index offset; any other length leaves
            // it at 0.
            switch (hyt.Length)
            {
                case 7:
                    ggf = 1;
                    break;
                case 8:
                    ggf = 0;
                    break;
            }

            for (a = 7; a <= 12; a++)
            {
                // ai is the sign a places from Rasi[0], 1-based: Rasi[0] = 4 with a = 7 gives 10,
                // and with a = 12 gives 3.
                ai = (int)Astronomy.Modulo(a + GlobalFunction.ActiveSet.Rasi[0] - 1 - 1, 12) + 1;
                // Planet numbers found in that sign are gathered into a comma list and parsed back
                // into mnb.
                for (int i = ggf; i <= 7; i++)
                {
                    if (GlobalFunction.ActiveSet.Rasi[i] == ai)
                    {
                        if (dm == "")
                        {
                            dm = Convert.ToString(i);
                        }
                        else
                        {
                            dm += ',' + Convert.ToString(i);
                        }
                    }
                }
                if (dm != "")
                {
                    string[] jhy = dm.Split(',');
                    mnb = new int[jhy.Length];
                    for (int i = 0; i < jhy.Length; i++)
                    {
                        mnb[i] = Convert.ToInt32(jhy[i]);
                    }
                    // With several planets in the sign, their SHAD[19] values are compared with
                    // the first one's, and a planet with a larger value takes the first position.
                    if (mnb.Length > 1)
                    {
                        dhn = GlobalFunction.ActiveSet.SHAD[19][mnb[0]];
                        for (int i = 1; i < mnb.Length; i++)
                        {
                            if (GlobalFunction.ActiveSet.SHAD[19][mnb[i]] > dhn)
                            {
                                mnb[0] = mnb[i];
                            }
                        }
                    }
                    // Planets 2, 4, 5 and 6 lose 1/12, 1/10, 1/8, 1/6, 1/4 or 1/2 for signs 7 to
                    // 12; a value of 12 in the tenth sign drops to 12 − 2 = 10.
                    if (mnb[0] == 2 || mnb[0] == 4 || mnb[0] == 5 || mnb[0] == 6)
                    {
                        switch (a)
                        {
                            case 7:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 12);
                                break;
                            case 8:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 10);
                                break;
                            case 9:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 8);
                                break;
                            case 10:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 6);
                                break;
                            case 11:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 4);
                                break;
                            case 12:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 2);
                                break;
                        }
                    }
                    // Planets 1, 3 and 7 lose 1/15, 1/5, 1/4, 1/3 or 1/2 for signs 7 to 11 and
                    // everything in sign 12; planet 0 belongs to neither group and is never cut
                    // here.
                    if (mnb[0] == 1 || mnb[0] == 3 || mnb[0] == 7)
                    {
                        switch (a)
                        {
                            case 7:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 15);
                                break;
                            case 8:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 5);
                                break;
                            case 9:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 4);
                                break;
                            case 10:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 3);
                                break;
                            case 11:
                                hyt[mnb[0] - ggf] = hyt[mnb[0] - ggf] - (hyt[mnb[0] - ggf] / 2);
                                break;
                            case 12:
                                hyt[mnb[0] - ggf] = 0;
                                break;
                        }
                    }
                }
                dm = "";
            }

            // A Combust value of 1 halves the planet, except for planets 6 and 7.
            for (int i = ggf; i <= 7; i++)
            {
                if (GlobalFunction.ActiveSet.Combust[i] == 1)
                {
                    if (i != 6 && i != 7)
                    {
                        hyt[i - ggf] = hyt[i - ggf] / 2;
                    }
                }
            }

            // Only non-retro planets are checked: planets 1, 4, 5, 6 and 7 lose a third when RLord
            // of their sign is one listed in their case, so 9 becomes 6; planets 0, 2 and 3 have
            // no case, and vhx is cleared after each cut.
            for (int i = ggf; i <= 7; i++)
            {
                if (GlobalFunction.ActiveSet.Retro[i] != 1)
                {
                    fs1 = Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[i]);
                    switch (i)
                    {
                        case 1:
                            if (fs1 == 6 || fs1 == 7)
                                vhx = true;
                            break;
                        case 4:
                            if (fs1 == 4)
                                vhx = true;
                            break;
                        case 5:
                            if (fs1 == 2)
                                vhx = true;
                            break;
                        case 6:
                            if (fs1 == 1 || fs1 == 2 || fs1 == 4 || fs1 == 6)
                                vhx = true;
                            break;
                        case 7:
                            if (fs1 == 1 || fs1 == 2 || fs1 == 3)
                                vhx = true;
                            break;
                    }
                    if (vhx)
                    {
                        hyt[i - ggf] = hyt[i - ggf] - (hyt[i - ggf] / 3);
                        vhx = false;
                    }
                }
            }

            // This step runs for any gf other than 4 and works from the total after all the cuts
            // above.
            if (gf != 4)
            {
                dm = "";
                for (int i = 0; i < hyt.Length; i++)
                {
                    dnk += hyt[i];
                }
                // For Rasi[0] from 1 to 12, this works out to Rasi[0] itself.
                ai = (int)Astronomy.Modulo(1 + GlobalFunction.ActiveSet.Rasi[0] - 1 - 1, 12) + 1;
                for (int i = ggf; i <= 7; i++)
                {
                    if (GlobalFunction.ActiveSet.Rasi[i] == ai)
                    {
                        if (dm == "")
                        {
                            dm = Convert.ToString(i);
                        }
                        else
                        {
                            dm += ',' + Convert.ToString(i);
                        }
                    }
                }
                if (dm != "")
                {
                    string[] jhy = dm.Split(',');
                    mnb = new int[jhy.Length];
                    for (int i = 0; i < jhy.Length; i++)
                    {
                        mnb[i] = Convert.ToInt32(jhy[i]);
                    }
                    for (int m = 0; m < mnb.Length; m++)
                    {
                        // Only planets 1, 3 and 7 in Rasi[0] are cut here.
                        if (mnb[m] == 1 || mnb[m] == 3 || mnb[m] == 7)
                        {
                            // The cut is total × (slot 0's degree within its sign)/360: a total of
                            // 60 at 15° gives 60 × 15 × 60/21600 = 2.5.
                            dhnx[1] = dnk * (GlobalFunction.ActiveSet.PlanetDegree[0] % 30) * 60 / 21600;
                            if (mnb.Length > 1)
                            {
                                // If another planet 2, 3, 5 or 6 in the same sign lies closer in
                                // longitude to slot 0, the cut becomes 0.
                                dnj = Math.Abs(GlobalFunction.ActiveSet.PlanetDegree[mnb[m]] - GlobalFunction.ActiveSet.PlanetDegree[0]);
                                for (int j = 0; j < mnb.Length; j++)
                                {
                                    if (mnb[j] == 2 || mnb[j] == 3 || mnb[j] == 6 || mnb[j] == 5)
                                    {
                                        if (dnj > Math.Abs(GlobalFunction.ActiveSet.PlanetDegree[mnb[j]] - GlobalFunction.ActiveSet.PlanetDegree[0]))
                                        {
                                            dhnx[1] = 0;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Planets in signs 5, 7 and 9 from Rasi[0] are then gathered; any of
                            // 2, 4, 5 or 6 among them halves the cut once.
                            ai = 0; dm = "5,7,9";
                            jhy = dm.Split(',');
                            dm = "";
                            for (; ai < 3; ai++)
                            {
                                int aa = (int)Astronomy.Modulo(Convert.ToInt32(jhy[ai]) + GlobalFunction.ActiveSet.Rasi[0] - 1 - 1, 12) + 1;
                                for (int i = ggf; i <= 7; i++)
                                {
                                    if (GlobalFunction.ActiveSet.Rasi[i] == aa)
                                    {
                                        if (dm == "")
                                        {
                                            dm = Convert.ToString(i);
                                        }
                                        else
                                        {
                                            dm += ',' + Convert.ToString(i);
                                        }
                                    }
                                }
                            }
                            // An empty list leaves jhy as a zero-length array, so the halving loop
                            // does not run.
                            jhy = new string[dm.Length];
                            if (dm != "")
                            {
                                jhy = dm.Split(',');
                            }
                            for (int i = 0; i < jhy.Length; i++)
                            {
                                if (jhy[i] == "2" || jhy[i] == "4" || jhy[i] == "5" || jhy[i] == "6")
                                {
                                    dhnx[1] /= 2;
                                    break;
                                }
                            }
                            // The index is planet − 1, matching the 7-slot layout that CalcPindayu
                            // passes with gf 3.
                            hyt[mnb[m] - 1] = hyt[mnb[m] - 1] - dhnx[1];
                        }
                    }
                }
                dm = "";
            }
            // The caller's own array is returned, changed in place.
            return hyt;
        }

        /// <summary>
        /// Multiplies slots 1 to 7 of dt in place and returns dt: by 3 when the planet is in its
        /// first listed sign or Retro is 1; otherwise by 2 when it is in one of its other listed
        /// signs, its sign equals its beng value, or beng or bengs equals one of those signs. The
        /// slot index equals the planet number, so dt needs at least 8 slots.
        /// </summary>
        private double[] ApplyAgeAdditions(double[] dt)
        {
            int fa;

            int v = 0;

            byte[] beng = new byte[13];

            byte[] bengs = new byte[13];

            for (fa = 0; fa <= 12; fa++)
            {
                // bengs moves the sign on by 4 for each full 10° within it: sign 1 at 25° gives (0
                // + 2 × 4) mod 12 + 1 = 9.
                bengs[fa] = (byte)(Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[fa] - 1 + ((int)(Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[fa], 30) / 10) * 4), 12) + 1);
            }
            for (fa = 0; fa <= 12; fa++)
            {
                // beng cuts the circle into 108 parts of 30/9 degrees and wraps them over 12
                // signs: 45° gives floor(13.5) = 13, and 13 mod 12 + 1 = 2.
                beng[fa] = (byte)(Astronomy.Modulo(((int)((GlobalFunction.ActiveSet.PlanetDegree[fa] * 9) / 30)), 12) + 1);
            }

            // Example: planet 1 in sign 1 or retro is tripled; in sign 5 it is doubled; in any
            // other case it is left unchanged.
            for (fa = 1; fa <= 7; fa++)
            {
                v = fa;
                int k = v;
                switch (k)
                {
                    case 1:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 1 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 5 || GlobalFunction.ActiveSet.Rasi[v] == beng[v] || beng[v] == 5 || bengs[v] == 5)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                    case 2:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 2 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 4 || GlobalFunction.ActiveSet.Rasi[v] == beng[v] || beng[v] == 4 || bengs[v] == 4)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                    case 3:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 10 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 1 || GlobalFunction.ActiveSet.Rasi[v] == 8 || GlobalFunction.ActiveSet.Rasi[v] == beng[v] || beng[v] == 1 || beng[v] == 8 || bengs[v] == 1 || bengs[v] == 8)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                    case 4:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 6 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 3 || GlobalFunction.ActiveSet.Rasi[v] == 6 || GlobalFunction.ActiveSet.Rasi[v] == beng[fa] || beng[v] == 3 || beng[v] == 6 || bengs[v] == 3 || bengs[v] == 6)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                    case 5:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 4 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 9 || GlobalFunction.ActiveSet.Rasi[v] == 12 || GlobalFunction.ActiveSet.Rasi[v] == beng[v] || beng[v] == 9 || beng[v] == 12 || bengs[v] == 9 || bengs[v] == 12)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                    case 6:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 12 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 2 || GlobalFunction.ActiveSet.Rasi[v] == 7 || GlobalFunction.ActiveSet.Rasi[v] == beng[v] || beng[v] == 2 || beng[v] == 7 || bengs[v] == 2 || bengs[v] == 7)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                    case 7:
                        if (GlobalFunction.ActiveSet.Rasi[v] == 7 || GlobalFunction.ActiveSet.Retro[v] == 1)
                        {
                            dt[v] = dt[v] * 3;
                        }
                        else if (GlobalFunction.ActiveSet.Rasi[v] == 10 || GlobalFunction.ActiveSet.Rasi[v] == 11 || GlobalFunction.ActiveSet.Rasi[v] == beng[v] || beng[v] == 10 || beng[v] == 11 || bengs[v] == 10 || bengs[v] == 11)
                        {
                            dt[v] = dt[v] * 2;
                        }
                        break;
                }
            }
            return dt;
        }
    }
}
