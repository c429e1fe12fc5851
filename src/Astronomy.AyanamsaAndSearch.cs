/*
 * Holds astronomy and chart helpers for a partial class. They compute a moonset hour from an
 * hour-by-hour fit over three Moon samples, and the ayanamsa offset for a day number. They look up
 * houses and sign lords over sign numbers 1 to 12, and run iterative searches for stations, degree
 * boundaries and the day a planet reaches a degree. Shared state lives in GlobalFunction:
 * ActiveSet supplies latitude, longitude and Rasi and receives the Dayan value that Ayanamsa
 * writes, while OptAyanamsaIndex and OptRahu steer the planet searches. In the search and research
 * methods, a position is moved to the selected ayanamsa by adding LahiriAyanamsa and Nutation and
 * subtracting SelectedAyanamsa whenever OptAyanamsaIndex is above zero. Ayanamsa letters come from
 * a service table and stay cached until GlobalFunction.AyanamsaEpochDates is replaced by another
 * array.
 */
using System;

namespace DallaRa
{
    public partial class Astronomy
    {
        //function MoonSetInDouble(): Moon's setting time depending upon the date(MyDate), Place(in GlobalFunction.ActiveSet) and time.
        // MyDate = full date with 24-hrs time. This module converts the time into double. The fraction part represents minute and second.
        /******************************
        * Converted : 20070927
        * 20071017 : Testing
        ******************************/
        public double MoonSetInDouble(DtType MyDate)
        {
            // SunRad ends up as 2π and serves as one full turn in radians, both to scale the
            // fractional arguments and to unwrap right ascensions.
            double SunRad, Lat, Long;
            // MPos and spos name the same 4x4 array; only rows and columns 1 to 3 are used, row i
            // holding the i-th Moon sample with RA, Dec and HP in columns 1, 2 and 3.
            double[,] MPos = new double[4, 4]; double[,] spos = MPos;

            // rdvar converts degrees to radians (π/180).
            double rdvar = 0.017453292519943295; SunRad = 6.283185307179586; SunRad = 2 * Math.PI;// '2*pi=6.28318530717959
            Double Rap = 0;
            // Stays 0 unless a setting is found in the 24 hours, and is also what the caller gets
            // if anything throws, since the catch below swallows the exception.
            double MoonSet = 0;

            try
            {
                // y is the sidereal angle, in radians, that the sky turns per clock hour; it
                // advances the hour angle from one hourly step to the next.
                double y = 15d * rdvar * 1.0027379;
                // Minutes are added as hundredths of a degree, so Deg 12 and Min 30 give 12.30,
                // not 12.5.
                Lat = GlobalFunction.ActiveSet.Latitude.Min; Lat = GlobalFunction.ActiveSet.Latitude.Deg + Lat / 100;
                Long = GlobalFunction.ActiveSet.Longitude.Min; Long = GlobalFunction.ActiveSet.Longitude.Deg + Long / 100;
                Double yoff; yoff = -5.5;
                // Longitude becomes a fraction of a full turn and the fixed zone offset a fraction
                // of a day, the units the sidereal-time sum below works in.
                Long = Long / 360; double toff = yoff / 24;

                Double Dd;
                Dd = MyDate.Year;

                Double Mm;
                Mm = (MyDate.Month);

                Double Mday;
                Mday = MyDate.Day;

                Double GGG;
                GGG = 1;
                // The Gregorian term GGG is switched off for years before 1582, so DLXC is only
                // computed and added for later years.
                if (Dd < 1582)
                    GGG = 0;

                Double XXX;
                XXX = Math.Floor(Mday);

                Double ZZZ;
                // For a whole-number Day this is -0.5, which the branch after the day-number sum
                // turns into 0.5 while taking one day off CLX.
                ZZZ = Mday - XXX - 0.5;

                Double CLX;
                // Start of a day-number formula built from year, month and day in several floor
                // steps; CLX ends as the day count that R measures against 2451545, the J2000.0
                // day.
                CLX = -Math.Floor(7 * (Math.Floor((Mm + 9) / 12) + Dd) / 4);

                Double DLXC = 0;
                if ((GGG) != 0)
                {
                    Double BLX;
                    if ((Mm - 9) < 0)
                        BLX = -1;
                    else if ((Mm - 9) == 0)
                        BLX = 0;
                    else
                        BLX = 1;

                    Double ALXC;
                    ALXC = Math.Abs(Mm - 9);

                    DLXC = Math.Floor(Dd + BLX * Math.Floor((ALXC / 7)));

                    // Century correction: DLXC becomes minus three quarters of (century number
                    // plus one), floored.
                    DLXC = -Math.Floor((Math.Floor((DLXC / 100)) + 1) * 3 / 4);
                }

                CLX = CLX + Math.Floor(275 * Mm / 9) + XXX + GGG * DLXC;
                CLX = CLX + 1721027 + 2 * GGG + 367 * Dd;

                if (ZZZ < 0)
                {
                    ZZZ = ZZZ + 1;
                    CLX = CLX - 1;
                }

                Double R;
                R = CLX - 2451545 + ZZZ;//'TDIT

                Double T;
                // R counts days from J2000.0; T is the same span in Julian centuries of 36525
                // days.
                T = R / 36525;

                // sidereal time at the start of the day (radians)
                double ST0;
                // Sidereal time in seconds of a day: a polynomial in T, plus the zone offset at a
                // sidereal rate and the longitude as a share of 86400 s, then reduced to a
                // fraction of a turn and converted to radians.
                ST0 = 24110.5 + 8640184.813 * T;
                ST0 = ST0 + 86636.6 * toff + 86400 * Long;
                ST0 = ST0 / 86400;
                ST0 = ST0 - Math.Floor(ST0);
                ST0 = ST0 * 360 * rdvar;

                // R moves by the zone offset, in days, before the Moon is sampled.
                R = R + toff;

                // FANDAMENTAL ARGUMENTS OF MOON & SUN FROM LIST 21.B(1) DESCRIIBED BY
                // JEAN MEEUS.Declination accuracy: 0. 5" Right ascension accuracy 0.05 s
                //between years - 2000 to + 2100 

                for (int i = 1; i <= 3; i++)
                {
                    double L;
                    L = 0.606434 + 0.03660110129 * R;
                    double M1;
                    M1 = 0.374897 + 0.03629164709 * R;
                    double F;
                    F = 0.259091 + 0.0367481952 * R;
                    double D;
                    D = 0.827362 + 0.03386319198 * R;
                    double N;
                    N = 0.347343 - 0.00014709391 * R;
                    double E;
                    E = 0.993126 + 0.0027377785 * R;

                    // Each argument is reduced to its fractional turn and then scaled by 2π to
                    // radians.
                    L = L - Math.Floor(L);
                    M1 = M1 - Math.Floor(M1);
                    F = F - Math.Floor(F);
                    D = D - Math.Floor(D);
                    N = N - Math.Floor(N);
                    E = E - Math.Floor(E);

                    L = L * SunRad;
                    M1 = M1 * SunRad;
                    F = F * SunRad;
                    D = D * SunRad;
                    N = N * SunRad;
                    E = E * SunRad;

                    // V, U and W are periodic series in these arguments; S and the atan steps turn
                    // them into an RA offset from L and a declination, and HP follows from U.
                    double V;
                    V = 0.39558 * Math.Sin(F + N);
                    V = V + 0.082 * Math.Sin(F);
                    V = V + 0.03257 * Math.Sin(M1 - F - N);
                    V = V + 0.01092 * Math.Sin(M1 + F + N);
                    V = V + 0.00666 * Math.Sin(M1 - F);
                    V = V - 0.00644 * Math.Sin(M1 + F - 2 * D + N);
                    V = V - 0.00331 * Math.Sin(F - 2 * D + N);
                    V = V - 0.00304 * Math.Sin(F - 2 * D);
                    V = V - 0.0024 * Math.Sin(M1 - F - 2 * D - N);
                    V = V + 0.00226 * Math.Sin(M1 + F);
                    V = V - 0.00108 * Math.Sin(M1 + F - 2 * D);
                    V = V - 0.00079 * Math.Sin(F - N);
                    V = V + 0.00078 * Math.Sin(F + 2 * D + N);

                    double U;
                    U = 1 - 0.10828 * Math.Cos(M1);
                    U = U - 0.0188 * Math.Cos(M1 - 2 * D);
                    U = U - 0.01479 * Math.Cos(2 * D);
                    U = U + 0.00181 * Math.Cos(2 * M1 - 2 * D);
                    U = U - 0.00147 * Math.Cos(2 * M1);
                    U = U - 0.00105 * Math.Cos(2 * D - E);
                    U = U - 0.00075 * Math.Cos(M1 - 2 * D + E);

                    double W;
                    W = 0.10478 * Math.Sin(M1);
                    W = W - 0.04105 * Math.Sin(2 * F + 2 * N);
                    W = W - 0.0213 * Math.Sin(M1 - 2 * D);
                    W = W - 0.01779 * Math.Sin(2 * F + N);
                    W = W + 0.01774 * Math.Sin(N);
                    W = W + 0.00987 * Math.Sin(2 * D);
                    W = W - 0.00338 * Math.Sin(M1 - 2 * F - 2 * N);
                    W = W - 0.00309 * Math.Sin(E);
                    W = W - 0.0019 * Math.Sin(2 * F);
                    W = W - 0.00144 * Math.Sin(M1 + N);
                    W = W - 0.00144 * Math.Sin(M1 - 2 * F - N);
                    W = W - 0.00113 * Math.Sin(M1 + 2 * F + 2 * N);
                    W = W - 0.00094 * Math.Sin(M1 - 2 * D + E);
                    W = W - 0.00092 * Math.Sin(2 * M1 - 2 * D);
                    double S;
                    S = W / Math.Sqrt(U - V * V);
                    double RA;
                    // atan(S/sqrt(1-S²)) equals arcsin S, used here for the RA offset and below
                    // for the declination.
                    RA = L + Math.Atan(S / Math.Sqrt(1 - S * S));
                    S = V / Math.Sqrt(U);
                    double Dec;
                    Dec = Math.Atan(S / Math.Sqrt(1 - S * S));
                    double HP;
                    HP = 60.40974 * Math.Sqrt(U);

                    spos[i, 1] = RA;
                    spos[i, 2] = Dec;
                    spos[i, 3] = HP;
                    R = R + 0.5;
                }

                // Makes the three RA samples increase by adding 2π where one wraps past zero, so
                // the quadratic fit below does not jump by a full turn.
                if (!(spos[2, 1] > spos[1, 1]))
                    spos[2, 1] = spos[2, 1] + SunRad;

                if (!(spos[3, 1] > spos[2, 1]))
                    spos[3, 1] = spos[3, 1] + SunRad;

                Double Ph;
                // Threshold in radians taken from the middle sample's HP; its cosine is subtracted
                // from each altitude sine so that h is zero when the Moon meets that threshold.
                Ph = rdvar * (90.567 - 41.685 / spos[2, 3]);

                double SinLat;
                SinLat = Math.Sin(Lat * rdvar);

                double CosLat;
                CosLat = Math.Cos(Lat * rdvar);

                double CosPhi;
                CosPhi = Math.Cos(Ph);

                double Ra1;
                Ra1 = spos[1, 1];

                Double Dec1;
                Dec1 = spos[1, 2];

                double h1 = 0;
                // Walks 24 clock hours, checking for each hour whether the altitude function
                // changes sign between its start and end.
                double n = 24;
                for (int hour = 0; hour < n; hour++)
                {
                    int i = hour;
                    // jj is the end of hour i as a fraction of the one-day sample span, from 1/24
                    // to 1.
                    double jj = (i + 1) / 24.0;

                    double a = spos[1, 1];
                    double b = spos[2, 1];
                    double c = spos[3, 1];
                    double cma = b - a;
                    double d = c - b - cma;

                    // Quadratic through the samples at 0, 0.5 and 1 of the span: jj=0 gives a,
                    // jj=0.5 gives a+cma=b, and jj=1 gives a+2cma+d=c.
                    Rap = a + jj * (2 * cma + d * (2 * jj - 1));
                    double Ra = Rap;

                    a = spos[1, 2];
                    b = spos[2, 2];
                    c = spos[3, 2];
                    cma = b - a;
                    d = c - b - cma;
                    double Dec = a + jj * (2 * cma + d * (2 * jj - 1));

                    // Local sidereal time at the start and end of hour i; subtracting RA gives the
                    // hour angles H0 and H1.
                    double ha0 = ST0 + i * y;
                    double ha1 = ha0 + y;
                    // Keeps the end-of-hour RA on the same turn as the start RA, so the mid hour
                    // angle H2 is not off by a full turn.
                    if (Ra < Ra1)
                        Ra = Ra + SunRad;

                    double H0 = ha0 - Ra1;
                    double H1 = ha1 - Ra;
                    double H2 = (H1 + H0) / 2;
                    double DecMid = (Dec + Dec1) / 2;

                    // h1 is only computed on the first hour; later hours reuse the previous h2,
                    // carried over at the end of the loop.
                    if (i <= 0)
                        h1 = (SinLat * Math.Sin(Dec1) + CosLat * Math.Cos(Dec1) * Math.Cos(H0) - CosPhi);

                    double h2 = (SinLat * Math.Sin(Dec) + CosLat * Math.Cos(Dec) * Math.Cos(H1) - CosPhi);
                    // Goes on only when the sign can change within the hour: hours where h1 and h2
                    // are both below zero, both above zero, or both exactly zero are skipped.
                    if (!(h1 < 0 && h2 < 0) && (h1 != 0 || h2 != 0))
                    {
                        if (!(h1 > 0 && h2 > 0))
                        {
                            double h = (SinLat * Math.Sin(DecMid) + CosLat * Math.Cos(DecMid) * Math.Cos(H2) - CosPhi);
                            // Fits h(x)=A·x²+B·x+h1 through h1 at x=0, h at x=0.5 and h2 at x=1;
                            // e.g. h1=0.2, h=0.1 and h2=-0.2 give A=-0.4 and B=0, and the root
                            // inside 0..1 is x≈0.707.
                            double A = 2 * h2 - 4 * h + 2 * h1;//'quadratic constants for fit
                            double B = 4 * h - 3 * h1 - h2;//'quadratic constants for fit
                            double D = B * B - (4 * A * h1);//'disc for quadratic roots

                            if (!(D < 0))
                            {
                                D = Math.Sqrt(D);
                                bool xx = false;

                                // xx marks a rising crossing (below at the start, above at the
                                // end); only the other crossings set MoonSet.
                                if (h1 < 0 && h2 > 0)
                                    xx = true;

                                double Xe = (-B + D) / (2 * A); //'Xe is the quadratic roots (If there are any)
                                // Takes the other root when the first one lies outside the hour.
                                if (Xe > 1 || Xe < 0)
                                    Xe = (-B - D) / (2 * A);

                                // Hour of the crossing plus half a minute, e.g. i=5 and Xe=0.707
                                // give about 5.715; a later setting crossing in the same day
                                // overwrites an earlier one, so the last one found is returned.
                                if (!xx)
                                    MoonSet = i + Xe + (0.5 / 60);
                                double Hf = Math.Floor(MoonSet);
                                double Mf = Math.Floor((MoonSet - Hf) * 60);
                                double Se = Math.Floor(((MoonSet - Hf) * 60 - Mf) * 60);

                                if (xx == true)
                                {
                                    xx = false;
                                }
                                else
                                {
                                    TmType MyActualHMS = new TmType();
                                    MyActualHMS.Hour = (int)(Hf);
                                    MyActualHMS.Minute = (int)(Mf);
                                    MyActualHMS.Second = (int)(Se);
                                }

                                double Xz = H0 + Xe * (H1 - H0);
                                double Yz = -Math.Cos(DecMid) * Math.Sin(Xz);
                                double Xx = CosLat * Math.Sin(DecMid) - SinLat * Math.Cos(DecMid) * Math.Cos(Xz);
                                double Zx = Math.Tan(Yz / Xx) / rdvar;
                                if (Xx < 0)
                                    Zx = Zx + 180;
                                if (Zx < 0)
                                    Zx = Zx + 360;
                                if (Zx > 360)
                                    Zx = Zx - 360;
                            }
                        }
                    }

                    // The end values of this hour become the start values of the next hour.
                    Ra1 = Ra;
                    Dec1 = Dec;
                    h1 = h2;
                }
            }
            catch (Exception)
            {
            }

            return MoonSet;
        }

        // AYANAMSA: EPOCAL & CONSTANT SPEED (DEFAULT), for the given day number and ayanamsa type
        public double Ayanamsa(double DayNum, char AType)
        {
            try
            {
                // Unpacks the flat AyanamsaEpochDates array, three entries per row (year, month,
                // day), into one date per table row; the row index is the one GetAyanamsaIndex
                // returns.
                DtType[] EpochDay = new DtType[GlobalFunction.AyanamsaEpochDates.Length / 3];
                byte n;
                for (n = 0; n < GlobalFunction.AyanamsaEpochDates.Length / 3; n++)
                {
                    EpochDay[n].Year = GlobalFunction.AyanamsaEpochDates[n * 3];
                    EpochDay[n].Month = GlobalFunction.AyanamsaEpochDates[n * 3 + 1];
                    EpochDay[n].Day = GlobalFunction.AyanamsaEpochDates[n * 3 + 2];
                }

                // Unless GlobalFunction.Lmt1 holds the one value tested here, no ayanamsa is
                // computed and 0 is returned, leaving ActiveSet.Dayan unchanged.
                if (GlobalFunction.Lmt1 != 10964)
                {
                    return 0.0;
                }
                else
                {
                    // 'L': T counts Julian centuries from DayNum with one century added; a base
                    // polynomial in T goes into Dayan, and two periodic series in arcseconds,
                    // divided by 3600 into degrees, are then added to it.
                    if (AType == 'L')
                    {
                        double T = DayNum / 36525 + 1;
                        double D = Modulo(36000.768925 * T, 360);
                        double L0 = 279.01334444444444 + D + 0.0003025 * T * T;
                        double P = 281 + 1.719175 * T + 1.63 * T * T / 3600 + 0.012 * T * T * T / 3600;
                        D = Modulo(481267.88314166665 * T, 360);
                        double lp = 270.0008305555556 + D - 4.08 * T * T / 3600 + 0.0068 * T * T * T / 3600;
                        // The same reduction to 0..360 as Modulo, written out as x -
                        // floor(x/360)*360.
                        D = 4069.0340333333334 * T - Math.Floor(4069.0340333333334 * T / 360) * 360;
                        double l = 334.0128888888889 + D - 0.010325 * T * T - 0.045 * T * T * T / 3600;
                        D = 1934.1420083333335 * T - Math.Floor(1934.1420083333335 * T / 360) * 360;
                        double F = 259.01660833333335 - D + 7.48 * T * T / 3600 + 0.008000001 * T * T * T / 3600;

                        // The angles are converted to radians for Math.Sin.
                        L0 = 0.0174532925199433 * L0;
                        lp = 0.0174532925199433 * lp;
                        P = 0.0174532925199433 * P;
                        l = 0.0174532925199433 * l;
                        F = 0.0174532925199433 * F;

                        GlobalFunction.ActiveSet.Dayan = 22.46045833333333 + 1.3960416666666666 * T + 1.11 * T * T / 3600;
                        double dpsi1 = -(17.2327 + 0.01737 * T) * Math.Sin(F) + 0.2088 * Math.Sin(2 * F);
                        double dpsi2 = -1.2729 * Math.Sin(2 * L0) + 0.1261 * Math.Sin(L0 - P) - 0.0497 * Math.Sin(3 * L0 - P);
                        double dpsi3 = 0.0214 * Math.Sin(L0 + P) + 0.0124 * Math.Sin(2 * L0 - F);
                        D = (dpsi1 + dpsi2 + dpsi3) / 3600;

                        double deps1 = -0.2037 * Math.Sin(2 * lp) + 0.0675 * Math.Sin(lp - l) - 0.0342 * Math.Sin(2 * lp - F);
                        double deps2 = 0.0261 * Math.Sin(3 * lp - l) + 0.0149 * Math.Sin(lp + l - 2 * L0);
                        double deps3 = 0.0114 * Math.Sin(lp + l);
                        double deps = (deps1 + deps2 + deps3) / 3600;

                        GlobalFunction.ActiveSet.Dayan = deps + D + GlobalFunction.ActiveSet.Dayan;
                    }

                    else if (AType == '.')
                    {
                        // '.': only the linear part of the 'L' base polynomial, with no T² term
                        // and no periodic series.
                        GlobalFunction.ActiveSet.Dayan = 22.46045833 + 1.396041666 * (DayNum / 36525 + 1);
                    }

                    else
                    {
                        // Any other letter: a table row found by letter gives a linear value, the
                        // days since that row's epoch times TDiff1 plus TDiff; e.g. 1000 days past
                        // the epoch with TDiff1 0.0001 and TDiff 23.5 give 23.6.
                        var x = GetAyanamsaIndex(AType);
                        if (x > 0)
                        {
                            GlobalFunction.ActiveSet.Dayan = (DayNum - DateToDayNum(EpochDay[x])) * GlobalFunction.TDiff1[x] + GlobalFunction.TDiff[x];
                        }
                        else
                        {
                            // Row 0 or an unknown letter falls back to the 'L' computation, which
                            // also stores its result in Dayan.
                            GlobalFunction.ActiveSet.Dayan = Ayanamsa(DayNum, 'L');
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Returns Dayan even after an exception, so a failure yields whatever value Dayan last
            // held.
            return GlobalFunction.ActiveSet.Dayan;
        }

        // Ayanamsa letters of the rows of the ayanamsa table (the first field of each row), in row order,
        // read once for each table that SetDBPath loads into GlobalFunction.ic/TDiff/TDiff1
        private static short[] ayanamsaLettersTable;
        /// <summary>
        /// Cached letters for the table last read; the empty default is what callers see before any
        /// table has been loaded.
        /// </summary>
        private static string ayanamsaLetters = string.Empty;

        private static string AyanamsaLetters()
        {
            // Rebuilds only when a table is loaded and it is a different array object from the one
            // the cache was built for, so the service is called once per loaded table.
            if (GlobalFunction.AyanamsaEpochDates != null && !ReferenceEquals(ayanamsaLettersTable, GlobalFunction.AyanamsaEpochDates))
            {
                System.Text.StringBuilder letters = new System.Text.StringBuilder();
                try
                {
                    System.Data.DataTable rows = new DallaRa.CallWebDegPaidNew.Service().GetDBAyanamsaValue().Tables[0];
                    foreach (System.Data.DataRow row in rows.Rows)
                    {
                        // The first ';'-separated part of the row's first field, trimmed; its
                        // first character, upper-cased, is that row's letter.
                        string code = row[0].ToString().Split(';')[0].Trim();
                        // An empty code still takes a blank place, keeping each letter's position
                        // equal to its row number.
                        letters.Append(code.Length > 0 ? char.ToUpperInvariant(code[0]) : ' ');
                    }
                }
                catch (Exception)
                {
                }
                // Stored even if the service call failed, so a failed read is not retried until
                // another table array is loaded.
                ayanamsaLetters = letters.ToString();
                ayanamsaLettersTable = GlobalFunction.AyanamsaEpochDates;
            }
            return ayanamsaLetters;
        }

        /// <summary>
        /// Row of the ayanamsa table (GlobalFunction.ic/TDiff/TDiff1) for an ayanamsa letter; 0 (Lahiri) if the letter has no row
        /// </summary>
        public byte GetAyanamsaIndex(char AType)
        {
            // IndexOf gives -1 for a missing letter; both -1 and row 0 map to 0. E.g. letters
            // "LKR" and 'k' give 1.
            int index = AyanamsaLetters().IndexOf(char.ToUpperInvariant(AType));
            return (byte)(index > 0 ? index : 0);
        }

        /// <summary>
        /// Ayanamsa letter of a row of the ayanamsa table; 'L' (Lahiri) for row 0 or a row the table does not have
        /// </summary>
        public static char GetAyanamsaChar(byte index)
        {
            string letters = AyanamsaLetters();
            // Row 0, or a row beyond the letters read, gives 'L'.
            return (index > 0 && index < letters.Length) ? letters[index] : 'L';
        }

        /// <summary>
        /// House of a planet counted from the sign in Rasi[0] of the active chart; with pIncrease
        /// true, the same sign as Rasi[0] is house 1, so Rasi[0]=3 and the planet in sign 5 give 3.
        /// </summary>
        public int GetHousePosition(byte pPlnNo, bool pIncrease)
        {
            return Mod(GlobalFunction.ActiveSet.Rasi[pPlnNo], GlobalFunction.ActiveSet.Rasi[0], 12, pIncrease);
        }

        /// <summary>
        /// The same count on a caller-supplied sign array instead of ActiveSet.Rasi.
        /// </summary>
        public int GetHousePosition(byte pPlnNo, byte[] pRasi, bool pIncrease)
        {
            return Mod(pRasi[pPlnNo], pRasi[0], 12, pIncrease);
        }

        // this subroutine finds modulus with the option Increase or decrease
        // single line usage : return = ((Forward - Backward + number - 1) mod number) + 1
        /******************************
        * 20071020 : Verified
        ******************************/
        public static int Modwrong(byte Forward, byte Backward, byte number, bool increase)
        {
            // With increase false the result is 1..number and equal inputs give number (4 and 4
            // over 12 give 12); with true it is 1..number and equal inputs give 1. Adding number
            // first keeps the dividend non-negative while Backward exceeds Forward by at most
            // number.
            if (increase == false)
                return (Forward - Backward + number - 1) % number + 1;
            else
                return (Forward - Backward + number) % number + 1;
        }
        /// <summary>
        /// With increase false the result is 0..number-1 and equal inputs give 0; with true it is
        /// 1..number. E.g. Forward 2, Backward 11, number 12: (2-11+12)%12 = 3, or 4 with increase.
        /// The bytes are promoted to int, so the subtraction does not wrap.
        /// </summary>
        public static int Mod(byte Forward, byte Backward, byte number, bool increase)
        {
            if (increase == false)
                return (Forward - Backward + number) % number;
            else
                return (Forward - Backward + number) % number + 1;
        }

        // this subroutine sends the LORD(s) of an input SIGN as an 1-D ARRAY variable i.e. Lord_of_Signs(2) 
        // takes PLANET as input and sends the SIGN(s) as output
        /******************************
        * 20071020 : Verified
        ******************************/
        public int[] Lord_of_Signs(int Planet)
        {
            // Maps planet numbers 1 to 7 to the sign numbers each rules, one sign for 1 and 2 and
            // two for the rest; it is the inverse of Lord_of_Planet, and any other number returns
            // null.
            switch (Planet)
            {
                case 1:
                    int[] Signs1 = new int[1];
                    Signs1[0] = 5;
                    return Signs1;
                case 2:
                    int[] Signs2 = new int[1];
                    Signs2[0] = 4;
                    return Signs2;
                case 3:
                    int[] Signs3 = new int[2];
                    Signs3[0] = 1;
                    Signs3[1] = 8;
                    return Signs3;
                case 4:
                    int[] Signs4 = new int[2];
                    Signs4[0] = 3;
                    Signs4[1] = 6;
                    return Signs4;
                case 5:
                    int[] Signs5 = new int[2];
                    Signs5[0] = 9;
                    Signs5[1] = 12;
                    return Signs5;
                case 6:
                    int[] Signs6 = new int[2];
                    Signs6[0] = 2;
                    Signs6[1] = 7;
                    return Signs6;
                case 7:
                    int[] Signs7 = new int[2];
                    Signs7[0] = 10;
                    Signs7[1] = 11;
                    return Signs7;
                default:
                    return null;
            }
        }

        // this subroutine sends the PLANET (owner) of an input SIGN
        //MyPlanet = Lord_of_Planet(Sign) ' takes SIGN as input and sends the PLANET as output
        /******************************
        * 20071020 : Verified
        ******************************/
        public int Lord_of_Planet(int Signs)
        {
            // Each sign 1 to 12 maps to exactly one planet 1 to 7; any other value returns 0.
            switch (Signs)
            {
                case 5:
                    return 1;
                case 4:
                    return 2;
                case 1:
                case 8:
                    return 3;
                case 3:
                case 6:
                    return 4;
                case 9:
                case 12:
                    return 5;
                case 2:
                case 7:
                    return 6;
                case 10:
                case 11:
                    return 7;
                default:
                    return 0;
            }
        }

        // this subroutine calls the LORD(s) of an input SIGN as an 1-D ARRAY variable i.e. Lord_of_Signs(2) and calculates the
        // respective HOUSE(s) occuppide by the input Sign's owner: calls Lord_of_Signs() and Mod()
        // ' takes PLANET as input and sends the HOUSE as output
        /******************************
        * 20071020 : Verified
        ******************************/
        public int[] Lord_of_House(int Planet, bool pIncrease)
        {
            // For each sign the planet rules, gives the house that sign occupies counted from
            // ActiveSet.Rasi[0]; the result is null when Lord_of_Signs returns null.
            int[] Lord = Lord_of_Signs(Planet);    // finding the lorf of input planet
            int[] LordHouse = null;

            if (Lord != null)
            {
                LordHouse = new int[Lord.Length];
                for (int i = 0; i < Lord.Length; i++)
                {
                    // finding lord's house
                    LordHouse[i] = Mod((byte)Lord[i], GlobalFunction.ActiveSet.Rasi[0], 12, pIncrease);
                }
            }

            return LordHouse;
        }

        public int[] Lord_of_House(int Planet, byte[] pRasi, bool pIncrease)
        {
            // Same as the overload above, counting from pRasi[0] instead of the active chart.
            int[] Lord = Lord_of_Signs(Planet);    // finding the lorf of input planet
            int[] LordHouse = null;

            if (Lord != null)
            {
                LordHouse = new int[Lord.Length];
                for (int i = 0; i < Lord.Length; i++)
                {
                    // finding lord's house
                    LordHouse[i] = Mod((byte)Lord[i], pRasi[0], 12, pIncrease);
                }
            }

            return LordHouse;
        }

        /// <summary>
        /// Searches forward from StartDay for the day when the planet's speed changes sign;
        /// CalcPlanetDegreeRetro returns that speed through its ref argument. On return, Day,
        /// Degree and Direction describe that station.
        /// </summary>
        internal void FindStation(byte Planet, double StartDay, ref byte Direction, ref double Day, ref double Degree)
        {
            int f = 0;
            int pe = 1;
            double xg = 0, af = 0, Diff = 0, Ld = 0, hd = 0, Rd = 0, Rdp = 0, Rdt = 0;
            byte ri; ri = Planet;
            Day = StartDay;

            // Coarse step in days by planet number; the stepping loop only needs the speed signs
            // to differ at the two ends of one step.
            if (ri == 4)
                xg = 15;

            else if (ri == 6)
                xg = 30;

            else if (ri == 8 || ri == 9)
                xg = 3;

            else if (ri == 3)
                xg = 60;

            else
                xg = 90;

            // Day counts are relative to GlobalFunction.JD_Epoch, which is added before each call;
            // Rd receives the speed at StartDay.
            Degree = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(Day + GlobalFunction.JD_Epoch, ri, ref Rd, f, GlobalFunction.OptRahu);

            // Moves the position from its base to the selected ayanamsa; the same correction
            // follows every position call in these searches.
            if (GlobalFunction.OptAyanamsaIndex > 0)
                Degree = Degree + LahiriAyanamsa(Day) + Nutation(Day) - SelectedAyanamsa(Day, GlobalFunction.OptAyanamsaIndex);

            af = Rd;
            Rdp = Day;

            // Steps by xg until the speed af at Rdp has the opposite sign of Rd, a zero product
            // still stepping; on exit the station lies between Day and Rdp.
            while (Rd * af >= 0)
            {
                Day = Rdp;
                Rdp = xg + Day;
                Diff = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(Rdp + GlobalFunction.JD_Epoch, ri, ref af, f, GlobalFunction.OptRahu);

                if (GlobalFunction.OptAyanamsaIndex > 0)
                    Diff = Diff + LahiriAyanamsa(Rdp) + Nutation(Rdp) - SelectedAyanamsa(Rdp, GlobalFunction.OptAyanamsaIndex);
            }
            // Bisection keeps whichever half still has opposite speed signs at its ends, until the
            // bracket is under 0.0001 day.
            while (Rdp - Day > 0.0001)
            {
                Rdt = (Day + Rdp) / 2;
                Ld = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(Rdt + GlobalFunction.JD_Epoch, ri, ref hd, f, GlobalFunction.OptRahu);

                if (GlobalFunction.OptAyanamsaIndex > 0)
                    Ld = Ld + LahiriAyanamsa(Rdt) + Nutation(Rdt) - SelectedAyanamsa(Rdt, GlobalFunction.OptAyanamsaIndex);

                if (Rd * hd >= 0)
                {
                    Day = Rdt;
                    Degree = Ld;
                    Rd = hd;
                }
                else
                {
                    Rdp = Rdt;
                    Diff = Ld;
                    af = hd;
                }
            }

            // Direction is 0 when the speed just before the station was negative and 1 otherwise.
            if (Rd < 0)
                Direction = 0;
            else
                Direction = 1;

            // Linear interpolation of the zero of speed between the bracket ends; e.g. Rd=0.02 and
            // af=-0.06 give Slm=0.25, a quarter of the way from Day to Rdp.
            double Slm = Math.Abs(Rd) / (Math.Abs(Rd) + Math.Abs(af));
            Day = Day + (Rdp - Day) * Slm;
            // Final position at the interpolated day, called with 1 as the flag argument where the
            // search used 0.
            Degree = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(Day + GlobalFunction.JD_Epoch, ri, ref Rd, pe, GlobalFunction.OptRahu);

            if (GlobalFunction.OptAyanamsaIndex > 0)
                Degree = Degree + LahiriAyanamsa(Day) + Nutation(Day) - SelectedAyanamsa(Day, GlobalFunction.OptAyanamsaIndex);
        }

        /// <summary>
        /// Mode 0 gives the 30° boundary, 1 the 40/3° boundary, 2 the higher of the two, and 3 a
        /// whole degree; each is taken at or below Degree-1, so a Degree sitting on a boundary
        /// moves to the previous one.
        /// </summary>
        internal double PreviousBoundary(double Degree, byte Mode)
        {
            double h;
            if (Mode == 3)
                Degree = Convert.ToInt32(Modulo(Degree - 1, 360));
            else
            {
                Degree = Modulo(Degree - 1, 360);
                // E.g. Degree 30 becomes 29; 29*3/40=2.175 truncates to 2, so h=26.667 while hh=0,
                // and Mode 2 picks 26.667.
                h = Modulo((int)(Degree * 3 / 40) * 40d / 3d, 360);
                double hh = Modulo((int)(Degree / 30) * 30, 360);
                if (Mode == 0)
                    Degree = hh;
                if (Mode == 1)
                    Degree = h;
                if (Mode == 2)
                {
                    if (h > hh)
                        Degree = h;
                    else
                        Degree = hh;
                }
            }

            return Degree;
        }
        /// <summary>
        /// Mirrors PreviousBoundary, taking the next boundary above Degree+1 for each mode.
        /// </summary>
        internal double NextBoundary(double Degree, byte Mode)
        {
            double h;
            if (Mode == 3)
                Degree = Convert.ToInt32(Modulo(Degree + 1, 360));
            else
            {
                Degree = Modulo(Degree + 1, 360);
                h = Modulo(((int)(Degree * 3 / 40) + 1) * 40d / 3d, 360);
                double hh = Modulo(((int)(Degree / 30) + 1) * 30, 360);
                if (Mode == 0)
                    Degree = hh;
                if (Mode == 1)
                    Degree = h;
                if (Mode == 2)
                {
                    // Mode 2 picks the nearer boundary above: h when it is below hh, or when the
                    // difference exceeds 180 because hh has wrapped to the start of the circle,
                    // otherwise hh. E.g. Degree 25 gives h=26.667 and hh=30, so 26.667.
                    Degree = h - hh;
                    if (Degree < 0 || Degree > 180)
                        Degree = h;
                    else
                        Degree = hh;
                }
            }

            return Degree;

        }
        /// <summary>
        /// Iterates for the day when the planet (0 meaning the ascendant) reaches TargetDeg,
        /// starting from Deg with a starting speed Xx in degrees per day.
        /// </summary>
        internal void FindDayOfDegree(double StartDay, double Deg, double EndDay, double EndDeg, ref double Day, double TargetDeg, byte Planet)
        {
            Astronomy za = new Astronomy();
            double d1 = 0;
            double d2 = 0;
            short i1;
            double Xx = 0;
            double ddd = 0;

            // Planets 0, 1, 2, 8 and 9 get fixed starting speeds and Day is not reset, so the
            // search starts from the Day the caller passes in, with Deg as its degree.
            if (Planet < 3)
            {
                if (Planet == 1) Xx = 1;
                if (Planet == 2) Xx = 13;
                if (Planet == 0) Xx = 360;
            }
            else if (Planet == 8 || Planet == 9)
                Xx = -0.053;
            else
            {
                Day = StartDay;

                // find difference in degrees
                if (Math.Abs(EndDeg - Deg) < 180)
                    Xx = (EndDeg - Deg) / (EndDay - StartDay);
                else
                    Xx = (EndDeg - Deg - 360 * Math.Sign(EndDeg - Deg)) / (EndDay - StartDay);

                // Over long spans the averages for planets 3 and 6 are replaced by fixed speeds.
                if (Planet == 3 && EndDay - StartDay > 90) Xx = 0.5;
                if (Planet == 6 && EndDay - StartDay > 60) Xx = 1;
            }

            // NEWTON METHOD
            for (i1 = 1; i1 < 10; i1++)
            {
                d2 = TargetDeg - Deg;

                // The difference is wrapped to -180..180 so the step goes the short way round;
                // e.g. TargetDeg 10 and Deg 350 give 20.
                if (d2 > 180)
                    d2 = d2 - 360;
                else if (d2 < -180)
                    d2 = d2 + 360;

                d1 = d2 / Xx;

                if (Math.Abs(d1) > 0.00001)
                {
                    Day = Day + d1;

                    if (Planet == 0)  //lagna
                        Deg = za.CalcAscendant(Day);
                    else
                    {
                        Deg = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(Day + GlobalFunction.JD_Epoch, Planet, ref ddd, 1, GlobalFunction.OptRahu);

                        if (GlobalFunction.OptAyanamsaIndex > 0)
                            Deg = Deg + LahiriAyanamsa(Day) + Nutation(Day) - SelectedAyanamsa(Day, GlobalFunction.OptAyanamsaIndex);

                        if (Planet == 8 || Planet == 9)
                            Xx = -0.053;
                        else
                            Xx = (Xx + ddd) / 2;
                    }
                }
                else
                    break;
            }
        }
        /// <summary>
        /// Same search, except that nodes 8 and 9 get the fixed speed only when OptRahu is false,
        /// and a growing error backs off the last step.
        /// </summary>
        internal void FindDayOfDegreeDamped(double StartDay, double Deg, double EndDay, double EndDeg, ref double Day, double TargetDeg, byte Planet)
        {

            Astronomy Calc = new Astronomy();
            double Step = 0;
            double Diff = 0;
            short Iter;
            double Speed = 0;
            double NewSpeed = 0;

            if (Planet < 3)
            {
                if (Planet == 1) Speed = 1;
                if (Planet == 2) Speed = 13;
                if (Planet == 0) Speed = 360;
            }
            else if ((Planet == 8 || Planet == 9) && !GlobalFunction.OptRahu)
                Speed = -0.053;
            else
            {
                Day = StartDay;

                // find difference in degrees
                if (Math.Abs(EndDeg - Deg) < 180)
                    Speed = (EndDeg - Deg) / (EndDay - StartDay);
                else
                    Speed = (EndDeg - Deg - 360 * Math.Sign(EndDeg - Deg)) / (EndDay - StartDay);

                if (Planet == 3 && EndDay - StartDay > 90) Speed = 0.5;
                if (Planet == 6 && EndDay - StartDay > 60) Speed = 1;
            }

            // Starts larger than any wrapped difference (at most 180), so the first pass never
            // backs off.
            double LastDiff = 1000;

            // NEWTON METHOD
            for (Iter = 1; Iter < 10; Iter++)
            {
                Diff = TargetDeg - Deg;

                if (Diff > 180)
                    Diff = Diff - 360;
                else if (Diff < -180)
                    Diff = Diff + 360;

                // When the error grew, the last step is undone and Speed doubled, halving the next
                // step taken for the same difference.
                if (Math.Abs(LastDiff) < Math.Abs(Diff))
                {
                    Speed = Speed * 2;
                    Day = Day - Step;
                }

                Step = Diff / Speed;

                if (Math.Abs(Step) > 0.00001)
                {
                    Day = Day + Step;

                    if (Planet == 0)  //lagna
                        Deg = Calc.CalcAscendant(Day);
                    else
                    {
                        Deg = GlobalFunction.m_PlanetDegreeCalcForRegio.CalcPlanetDegreeRetro(Day + GlobalFunction.JD_Epoch, Planet, ref NewSpeed, 1, GlobalFunction.OptRahu);

                        if (GlobalFunction.OptAyanamsaIndex > 0)
                            Deg = Deg + LahiriAyanamsa(Day) + Nutation(Day) - SelectedAyanamsa(Day, GlobalFunction.OptAyanamsaIndex);

                        if (Planet == 8 || Planet == 9)
                        {
                            // For nodes without OptRahu, the fixed speed is restored and the
                            // averaging below is skipped.
                            if (!GlobalFunction.OptRahu)
                            {
                                Speed = -0.053;
                                LastDiff = Diff;
                                continue;
                            }
                        }

                        Speed = (Speed + NewSpeed) / 2;
                    }
                }
                else
                    break;
            }
        }

        /// <summary>
        /// Fills degrees and sign numbers for indices 0 to 12: 0 is the ascendant and the rest come
        /// from CalcValues. Each value is moved to the selected ayanamsa when one is set and
        /// reduced to 0..360.
        /// </summary>
        public void CallPlanetDegreeCalcForResearch(double MyDayNum, out double[] MyPlanetDeg, out byte[] MyPlanetRasi)
        {
            MyPlanetDeg = new double[13];
            MyPlanetRasi = new byte[13];

            double[] d = new double[4];
            // InitCombust is called once, before any position is computed.
            InitCombust();
            for (int i = 0; i <= 12; i++)
            {
                if (i == 0)
                {
                    MyPlanetDeg[0] = CalcAscendant(MyDayNum);
                    if (GlobalFunction.OptAyanamsaIndex > 0)
                        MyPlanetDeg[0] = MyPlanetDeg[0] + LahiriAyanamsa(MyDayNum) + Nutation(MyDayNum) - SelectedAyanamsa(MyDayNum, GlobalFunction.OptAyanamsaIndex);
                    MyPlanetDeg[0] = Modulo(MyPlanetDeg[0], 360);
                    // Lagna calculated
                }
                else
                {
                    // Indices 8 and 9 form a pair: 8 takes CalcValues of body 8 when OptRahu is
                    // set and of body 9 otherwise, and 9 is that same value minus 180, reduced to
                    // 0..360.
                    if (i == 8 || i == 9)
                    {
                        if (GlobalFunction.OptRahu)
                        {
                            if (i == 8)
                                MyPlanetDeg[i] = CalcValues(8, MyDayNum, ref d);
                            else
                                MyPlanetDeg[i] = Modulo((CalcValues(8, MyDayNum, ref d) - 180), 360);
                        }
                        else
                        {
                            if (i == 8)
                                MyPlanetDeg[i] = CalcValues(9, MyDayNum, ref d);
                            else
                                MyPlanetDeg[i] = Modulo((CalcValues(9, MyDayNum, ref d) - 180), 360);
                        }
                    }
                    else
                        MyPlanetDeg[i] = CalcValues((byte)i, MyDayNum, ref d);
                    //'8=RAHU,9=KETU
                    if (GlobalFunction.OptAyanamsaIndex > 0)
                        MyPlanetDeg[i] = MyPlanetDeg[i] + LahiriAyanamsa(MyDayNum) + Nutation(MyDayNum) - SelectedAyanamsa(MyDayNum, GlobalFunction.OptAyanamsaIndex);
                    MyPlanetDeg[i] = Modulo(MyPlanetDeg[i], 360); // 'Limit the values between 0-360
                }
            }

            for (int i = 0; i < 13; i++)
            {
                // Sign number 1 to 12 from the degree; e.g. 45° gives floor(1.5)+1 = 2.
                MyPlanetRasi[i] = (byte)(Math.Floor(MyPlanetDeg[i] / 30) + 1); // This is for converting Degree into Rasi Number
            }

        }
    }
}
