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
        internal byte acw;

        /// <summary>Dasha system: 0 = Vimshottari, the only one there is.</summary>
        internal byte acx;

        /// <summary>Day number (Astronomy.Days) of the moment whose dasha is wanted.</summary>
        internal double ada;

        /// <summary>
        /// Planet codes (1 Sun .. 9 Ketu) found by adp(): ade[0] the mahadasha running at birth,
        /// ade[1..acw-1] the lords at ada from the mahadasha down, ade[21] the lord at level acw.
        /// </summary>
        internal double[] ade = new double[22];

        /// <summary>Year length: 0 = years of 365.25 days (DashasResearch's), the only one there is.</summary>
        internal byte adh;

        /// <summary>Finds the dasha lords at ada down to level acw (see ade).</summary>
        internal void adp()
        {
            byte[] lords;
            ade = new double[22];
            new DashasResearch().GetDasaDetailsForResearch(acw, GlobalFunction.ActiveSet.PlanetDegree[2], GlobalFunction.ActiveSet.DayNum, ada, out lords);
            for (int level = 0; level < acw && level < lords.Length; level++)
            {
                ade[level] = lords[level];
            }
            if (acw >= 2 && acw <= lords.Length)
            {
                ade[21] = lords[acw - 1];
            }
        }
    }
}
