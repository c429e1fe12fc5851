using System;

namespace DallaRa
{
    /// <summary>
    /// The Vimshottari dasha running at a moment, for the birth chart in GlobalFunction.ActiveSet
    /// (Moon's longitude and DayNum). AstroGraph sets acw (level) and ada (day number), calls adp()
    /// and reads the lord from ade[21]. The periods are DashasResearch's.
    /// </summary>
    public class Dashas
    {
        /// <summary>Dasha level wanted, counted as DashasResearch's DashaLevel: 2 = mahadasha, 3 = antardasha, 4 = pratyantardasha, 5 = sookshma.</summary>
        internal byte dashaLevel;

        /// <summary>Dasha system: 0 = Vimshottari, the only one there is.</summary>
        internal byte dashaSystem;

        /// <summary>Day number (Astronomy.Days) of the moment whose dasha is wanted.</summary>
        internal double eventDayNum;

        /// <summary>
        /// Planet codes (1 Sun .. 9 Ketu) found by adp(): ade[0] the mahadasha running at birth,
        /// ade[1..acw-1] the lords at ada from the mahadasha down, ade[21] the lord at level acw.
        /// </summary>
        internal double[] dashaLords = new double[22];

        /// <summary>Year length: 0 = years of 365.25 days (DashasResearch's), the only one there is.</summary>
        internal byte yearType;

        /// <summary>Finds the dasha lords at ada down to level acw (see ade).</summary>
        internal void CalcDashaLords()
        {
            byte[] lords;
            // A fresh array each call, so lords from an earlier, deeper level never linger in
            // unused slots.
            dashaLords = new double[22];
            new DashasResearch().GetDasaDetailsForResearch(dashaLevel, GlobalFunction.ActiveSet.PlanetDegree[2], GlobalFunction.ActiveSet.DayNum, eventDayNum, out lords);
            // Copies stop at the shorter of the wanted level and the returned lords; slots past
            // that stay 0.
            for (int level = 0; level < dashaLevel && level < lords.Length; level++)
            {
                dashaLords[level] = lords[level];
            }
            // Slot 21 is set only for levels 2 up to lords.Length, otherwise it stays 0. For
            // example, level 3 reads lords[2].
            if (dashaLevel >= 2 && dashaLevel <= lords.Length)
            {
                dashaLords[21] = lords[dashaLevel - 1];
            }
        }
    }
}
