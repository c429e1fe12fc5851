using System;

namespace DallaRa
{
    /// <summary>
    /// Planet dignity by sign and the Avakhada chakra of the active chart.
    /// </summary>
    public class Teva
    {
        // Dignity of the planets 1..9 (Sun .. Ketu), one row of 12 signs (Aries .. Pisces) each:
        // 1 exalted, 2 moolatrikona, 3 own sign, 4 friend's sign, 5 neutral's sign, 6 enemy's sign, 7 debilitated.
        // Same table as Yogas.FillPlanetStates, which reads it by navamsa sign.
        private static readonly byte[] dignityTable = new byte[] {
            1, 6, 5, 4, 3, 5, 7, 4, 4, 6, 6, 4,
            5, 1, 4, 3, 4, 4, 5, 7, 5, 5, 5, 5,
            3, 5, 6, 7, 4, 6, 5, 3, 4, 1, 5, 4,
            5, 4, 3, 6, 4, 1, 4, 5, 5, 5, 5, 7,
            4, 6, 6, 1, 4, 6, 6, 4, 3, 7, 5, 3,
            5, 3, 4, 6, 6, 7, 3, 5, 5, 4, 4, 1,
            7, 4, 4, 6, 6, 4, 1, 6, 5, 3, 3, 5,
            6, 4, 1, 6, 6, 2, 4, 6, 7, 4, 4, 5,
            4, 5, 7, 4, 6, 6, 5, 4, 1, 6, 6, 2 };

        // Gana (0 Deva, 1 Manushya, 2 Rakshasa), Yoni (0 horse .. 13 lion) and Nadi (0 Adi, 1 Madhya, 2 Antya) by nakshatra
        private static readonly byte[] ganaTable = new byte[] { 0, 1, 2, 1, 0, 1, 0, 0, 2, 2, 1, 1, 0, 2, 0, 2, 0, 2, 2, 1, 1, 0, 2, 2, 1, 1, 0 };
        private static readonly byte[] yoniTable = new byte[] { 0, 1, 2, 3, 3, 4, 5, 2, 5, 6, 6, 7, 8, 9, 8, 9, 10, 10, 4, 11, 12, 11, 13, 0, 13, 7, 1 };
        private static readonly byte[] nadiTable = new byte[] { 0, 1, 2, 2, 1, 0, 0, 1, 2, 2, 1, 0, 0, 1, 2, 2, 1, 0, 0, 1, 2, 2, 1, 0, 0, 1, 2 };
        // Vashya by moon sign: 0 chatushpada, 1 manava, 2 jalachara, 3 vanachara, 4 keeta
        private static readonly byte[] vashyaTable = new byte[] { 0, 0, 1, 2, 3, 1, 1, 4, 1, 2, 1, 2 };
        // Varga (1..8) of the name syllable of each of the 108 nakshatra quarters
        private static readonly byte[] vargaTable = new byte[] {
            3, 3, 3, 7, 7, 7, 7, 7, 1, 1, 1, 1, 1, 7, 7, 7, 7, 7, 2, 2,
            2, 2, 2, 3, 2, 2, 8, 8, 8, 8, 8, 4, 4, 4, 4, 4, 6, 6, 6, 6, 6, 4, 4, 4, 4,
            4, 6, 6, 6, 8, 4, 4, 6, 6, 7, 7, 7, 7, 7, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 7,
            7, 7, 7, 7, 6, 6, 6, 5, 6, 4, 6, 6, 3, 3, 2, 2, 2, 2, 2, 2, 2, 2, 2, 8, 8,
            8, 8, 8, 5, 5, 5, 5, 3, 3, 5, 5, 3, 3 };
        // Paya by nakshatra: 0 gold, 1 silver, 2 copper, 3 iron
        private static readonly byte[] payaTable = new byte[] { 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 0 };

        /// <summary>Dignity code (see dignityTable) of the planets 1..9 in the signs rasi[1..9] (1..12); 0 where the sign is unknown.</summary>
        internal void CalcDignity(ref byte[] pStatus, byte[] pRasi)
        {
            // A null or short array is replaced, which is why pStatus is passed by ref. pRasi
            // needs indices 1..9.
            if (pStatus == null || pStatus.Length < 10)
            {
                pStatus = new byte[10];
            }
            pStatus[0] = 0;
            for (int planet = 1; planet <= 9; planet++)
            {
                byte sign = pRasi[planet];
                // One row per planet, one column per sign. Moon (2) in Taurus (2) reads index (2 -
                // 1) * 12 + 2 - 1 = 13, which holds 1, exalted.
                pStatus[planet] = (sign >= 1 && sign <= 12) ? dignityTable[(planet - 1) * 12 + sign - 1] : (byte)0;
            }
        }

        /// <summary>
        /// Avakhada chakra of GlobalFunction.ActiveSet, every entry 0-based except the lords (planet numbers 1..9):
        /// 0 ascendant sign, 1 its lord, 2 moon sign, 3 its lord, 4 nakshatra, 5 its lord, 6 charan, 7 yoga, 8 karan,
        /// 9 gana, 10 yoni, 11 nadi, 12 varna, 13 vashya, 14 varga, 15 yunja, 16 hansak, 17 paya by sign, 18 paya by nakshatra.
        /// </summary>
        public void CallAvakhadaCalc(out byte[] pAvakhada)
        {
            SetClass chart = GlobalFunction.ActiveSet;
            pAvakhada = new byte[19];

            double sun = chart.PlanetDegree[1];
            double moon = chart.PlanetDegree[2];
            byte ascRasi = chart.Rasi[0];
            byte moonRasi = chart.Rasi[2];
            // Nakshatra[2] must be 1..27, so that nak is 0..26, the range every nakshatra table
            // below is indexed by.
            byte nak = (byte)(chart.Nakshatra[2] - 1);

            pAvakhada[0] = (byte)(ascRasi - 1);
            pAvakhada[1] = Astronomy.RLord(ascRasi);
            pAvakhada[2] = (byte)(moonRasi - 1);
            pAvakhada[3] = Astronomy.RLord(moonRasi);
            pAvakhada[4] = nak;
            pAvakhada[5] = Astronomy.nLord(nak + 1);
            // Each quarter spans 3°20', so moon * 3 / 10 counts quarters. Moon 45° gives 13, and
            // 13 mod 4 = 1, the second charan.
            pAvakhada[6] = (byte)Astronomy.Modulo(Math.Floor(moon * 3.0 / 10.0), 4);
            // There are 27 yogas of 13°20' each: a sum of 100° gives floor(7.5) = 7.
            pAvakhada[7] = (byte)Math.Floor(Astronomy.Modulo(sun + moon, 360.0) * 3.0 / 40.0);

            // Karan: 0 Kimstughna as 10, the 56 moving half-tithis cycle Bava .. Vishti (0..6), then Shakuni, Chatushpada, Naga (7..9)
            int halfTithi = (int)Math.Floor(Astronomy.Modulo(moon - sun, 360.0) / 6.0);
            // halfTithi runs 0..59, one per 6° of moon less sun.
            if (halfTithi == 0)
            {
                pAvakhada[8] = 10;
            }
            else if (halfTithi > 56)
            {
                // The last three half-tithis, 57..59, give 7..9.
                pAvakhada[8] = (byte)(halfTithi - 50);
            }
            else
            {
                // Half-tithis 1..56 repeat the seven moving karans, so 8 gives 0 again.
                pAvakhada[8] = (byte)((halfTithi - 1) % 7);
            }

            pAvakhada[9] = ganaTable[nak];
            pAvakhada[10] = yoniTable[nak];
            pAvakhada[11] = nadiTable[nak];
            // Signs 4, 8 and 12 give 0; signs 1, 5 and 9 give 1.
            pAvakhada[12] = (byte)(moonRasi % 4);
            pAvakhada[13] = vashyaTable[moonRasi - 1];
            // The moon's quarter index 0..107 picks a varga 1..8, and (v - 1) % 8 turns it into
            // 0..7. Moon 45° reads entry 13, which holds 1, giving 0.
            pAvakhada[14] = (byte)((vargaTable[(int)Math.Floor(Astronomy.Modulo(moon * 3.0 / 10.0, 108))] - 1) % 8);

            // Nakshatras 0..4 and 26 give 0, 5..16 give 1, 17..25 give 2.
            if (nak < 5 || nak == 26)
            {
                pAvakhada[15] = 0;
            }
            else if (nak < 17)
            {
                pAvakhada[15] = 1;
            }
            else
            {
                pAvakhada[15] = 2;
            }
            pAvakhada[16] = (byte)((moonRasi - 1) % 4);
            // This counts signs from the ascendant to the moon sign. Ascendant 10 and moon sign 3
            // give (3 - 10) mod 12 = 5.
            pAvakhada[17] = (byte)Astronomy.Modulo(moonRasi - ascRasi, 12);
            pAvakhada[18] = payaTable[nak];
        }
    }
}
