/*
 * Finds the lord of each nested period that contains the event, from the Moon's longitude and the
 * birth and event day counts. It works in a 120-year cycle of nine periods whose year lengths are
 * in d. It lays out the periods from birth, moves forward by whole cycles until it reaches the
 * event, then repeatedly splits the matching period into nine proportional sub-periods.
 */
using System;

namespace DallaRa
{
    public class DashasResearch
    {
        /// <summary>
        /// Holds five lord codes; the same array is returned on every call, so slots beyond
        /// DashaLevel-1 keep earlier values.
        /// </summary>
        internal Byte[] dashaLords = new Byte[5];

        public DashasResearch()
        {
        }

        public void GetDasaDetailsForResearch(byte DashaLevel, double MoonDeg, double DobDays, double EventDays, out Byte[] DashaPlnName)
        {
            double[] vd = new double[] { 17.0D, 7.0D, 20.0D, 6.0D, 10.0D, 7.0D, 18.0D, 16.0D, 19.0D, 17.0D };
            double[] d = vd;
            long[] lords = new long[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 };
            double[] vd1 = new double[14]; double[] mm = vd1; // 0..13 
            long b = 1L; long s = 120L;
            long i, j;
            long t = 0L; double e = 1432.9508292798278D;
            double mpm = 43830.0D;
            double p, v, hkm;
            double nsreal;
            double atdb = 0.0;
            DashaPlnName = this.dashaLords;
            // Any exception, such as DashaLevel above 5 overrunning dashaLords, is swallowed, and
            // the caller still gets the array filled so far.
            try
            {
                nsreal = 365.25D;
                atdb = EventDays;
                mpm = s * nsreal;
                v = Astronomy.Modulo(MoonDeg, 120.0);
                // Since 1 % 9 is 1, b is the 1-based segment of 40/3 degrees, which is 1..9 when v
                // lies in [0,120).
                b = (long)(v * 3.0D / 40.0D) + 1 % 9;
                hkm = ((double)b) * 40.0D / 3.0D - v;
                // Days left in the first period: MoonDeg 10 gives b 1 and hkm 3.333, a quarter of
                // 7 years, or 639.1875 days.
                e = (hkm * 3.0D / 40.0D * d[b]) * nsreal;
                this.dashaLords[0] = (Byte)new int[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 }[b];
                if (atdb < EventDays) atdb = EventDays;
                if (atdb > (EventDays + mpm)) atdb = EventDays + mpm;
                // mm[0] and mm[1] bound the first period, so mm[1..9] end the nine periods from
                // birth.
                mm[0] = DobDays - (d[b] * nsreal) + e;
                mm[1] = DobDays + e;
                lords[0] = new int[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 }[((b - 1L) + 9) % 9]; // dashalord
                lords[1] = new int[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 }[b];
                j = 2L;
                for (i = j; i <= (9 + 1); i += 1L)
                {
                    b = (b % 9) + 1L;
                    mm[i] = mm[i - 1L] + d[b] * nsreal;
                    if (i < 10L) lords[i] = new int[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 }[b];
                }
                // Nine advances bring b back to its start; mod 9 turns 9 into 0, and d and the
                // lord table hold equal values at 0 and 9.
                b %= 9L;
                // Moves forward one whole 120-year cycle at a time until mm[9] reaches the event
                // day.
                while (atdb > mm[9])
                {
                    mm[0] = mm[9];
                    j = 1L;
                    for (i = j; i <= 9L; i += 1L)
                    {
                        mm[i] = mm[i - 1L] + d[b] * nsreal;
                        b = (b % 9) + 1L;
                    }
                    b %= 9L;
                }
                t = 1L; p = 1.0D;
                for (; t < (byte)DashaLevel; t += 1L)
                {
                    j = 1L;
                    // j is the first period ending at or after the event, capped at 10.
                    while ((atdb > mm[j]) && j < (9 + 1L))
                      j += 1L;

                    b = (b + j - 1L) % 9;
                    this.dashaLords[t] = (Byte)new int[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 }[b];
                    // p is this level's span as a fraction of 120 years, multiplied across levels.
                    p = (d[b] / s) * p;
                    mm[0] = mm[j - 1L];
                    lords[0] = lords[j - 1L];

                    j = 1L;
                    for (i = j; i <= 9L; i += 1L)
                    {
                        // The sub-periods start from the parent lord b and follow the same cyclic
                        // order.
                        mm[i] = mm[i - 1L] + d[b] * nsreal * p;
                        lords[i] = new int[] { 4, 9, 6, 1, 2, 3, 8, 5, 7, 4 }[b];
                        b = (b % 9) + 1L;
                    }
                }
                DashaPlnName = this.dashaLords;
            }
            catch (Exception )
            {
            }
        }
    }
}
