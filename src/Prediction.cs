using System;

namespace DallaRa
{
    /// <summary>
    /// Transit values for the prediction rules (GlobalFunction.CalcPredictionKeysVars: "TransitHouse", "TransitPlanetStrength").
    /// </summary>
    public class Prediction
    {
        /// <summary>
        /// For a prediction year, the house (counted from the natal lagna sign of ActiveSet) that a planet transits for
        /// most of the year, and the planet's strength there. The year runs from the birthday in that year; the planet's
        /// sign is taken at the middle of each of its twelve months and the sign held most often (the earliest on a tie) counts.
        /// Strength is the planet's own ashtakavarga bindus in that sign (0..8) for Sun..Saturn, and for the other planets
        /// the sarvashtakavarga bindus of the sign divided by the number of ashtakavargas summed, rounded.
        /// </summary>
        /// <param name="year">Prediction year</param>
        /// <param name="planet">Planet number (0 lagna, 1 Sun ... 9 Ketu, 10..12 Uranus, Neptune, Pluto)</param>
        /// <param name="house">Receives the house 1..12</param>
        /// <param name="strength">Receives the strength</param>
        public void AscendantAvg(int year, byte planet, ref byte house, ref byte strength)
        {
            try
            {
                if (planet > 12)
                    return;
                SetClass chart = GlobalFunction.ActiveSet;
                Astronomy astro = new Astronomy();
                byte sign = chart.Rasi[0];

                if (planet > 0)
                {
                    DtType birthday = chart.DOB;
                    birthday.Year = year;
                    double start = astro.Days(birthday, chart.TOB);
                    int[] signs = new int[12];
                    int[] count = new int[13];
                    for (int m = 0; m < 12; m++)
                    {
                        signs[m] = SignAt(astro, planet, start + (m + 0.5) * 365.2425 / 12.0);
                        count[signs[m]]++;
                    }
                    int most = 0;
                    for (int m = 1; m < 12; m++)
                    {
                        if (count[signs[m]] > count[signs[most]])
                            most = m;
                    }
                    sign = (byte)signs[most];
                }

                house = (byte)(Astronomy.Modulo(sign - chart.Rasi[0], 12) + 1);

                if (!chart.AshtakVargaCalcFlag)
                    astro.AshtakVargaCalc();
                if (planet <= 7)
                {
                    strength = (byte)chart.PPOS[planet][8][sign];
                }
                else
                {
                    int charts = chart.OptAshtakVarga ? 7 : 8;
                    strength = (byte)Math.Round(chart.SarvAshtak[8][sign] / (double)charts);
                }
            }
            catch (Exception)
            {
            }
        }

        private static int SignAt(Astronomy astro, byte planet, double day)
        {
            double degree;
            if (planet == 8 || planet == 9)
            {
                degree = astro.CalcDegreePanchang((byte)(GlobalFunction.OptRahu ? 8 : 9), day);
                if (planet == 9)
                    degree += 180;
            }
            else
            {
                degree = astro.CalcDegreePanchang(planet, day);
            }
            return (int)Math.Floor(Astronomy.Modulo(degree, 360) / 30) + 1;
        }
    }
}
