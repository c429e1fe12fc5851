using System;
using System.Linq;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// Match-making, Varshphal, yogas, Lal Kitab, numerology and horary on the Delhi chart of Setup.cs
    /// (15/08/1990 10:30 IST: lagna Virgo 28.7, Sun Cancer, Moon Rohini in Taurus, Mars Aries, Mercury Leo,
    /// Jupiter and Venus Cancer, Saturn Sagittarius, Rahu Capricorn).
    /// </summary>
    public class ChartModulesTests
    {
        static SetClass Natal()
        {
            SetClass natal = Chart.Delhi();
            GlobalFunction.MaleSet = natal;
            TestDb.Exec("insert into LanguageSetting values ('English', 0)");
            return natal;
        }

        static void Text(string table, string text, int s1 = 0, int s2 = 0, int z1 = 0, int z7 = 0)
        {
            TestDb.Exec($"insert into Predictions (TableName, S1, S2, Z1, Z7, Text) values ('{table}', {s1}, {s2}, {z1}, {z7}, '{text}')");
        }

        static short House(SetClass s, int planet) => (short)((s.Rasi[planet] - s.Rasi[0] + 12) % 12 + 1);

        [Fact]
        public void MatchMaking_RohiniMaleAndHastaFemale_Score25Gunas()
        {
            SetClass male = Natal();
            // Mumbai 20/03/1992 06:15 IST: Moon in Hasta (Virgo), lagna Aquarius, Mars in Aquarius
            GlobalFunction.FemaleSet = Chart.Make("20/03/1992", "06:15:00", "19:04N", "72:52E", "82:30E");
            Text("Matching1", "Taurus with Virgo", 2, 6);
            Text("Matching", "Shloka 33", 33);
            var match = new Matrimony();

            match.CallAshtakootChartCalc(out _, out _, out string[] dosha, out string[] melapak, out string total);
            // varna 1, vashya 1 (quadruped - human), tara 3 (19th star), yoni 2 (serpent - buffalo), maitri 5 (Venus - Mercury),
            // gana 5 (manushya - deva), bhakoot 0 (5/9 from each other), nadi 8 (antya - adi)
            Assert.Equal(new float[] { 1, 1, 3, 2, 5, 5, 0, 8 }, melapak.Select(float.Parse));
            Assert.Equal(25f, float.Parse(total));
            Assert.Equal("*", dosha[6]);

            match.CallAshtakootChartPrediction(out short[] maleArr, out short[] femaleArr, out _, out short[] value, out short nadiM, out short nadiF);
            Assert.Equal((2, 6), (maleArr[6], femaleArr[6]));          // moon signs
            Assert.Equal((0, 0), (nadiM, nadiF));                       // different nadis: no severity
            Assert.Equal(3, value[8]);                                  // 23 gunas or more with no first-degree dosha

            short[] r = new short[45];
            short[] mHouse = new short[13], fHouse = new short[13];
            match.CallManglikMatchingPrediction(out float gunas, out _, out byte[] mRasi, out _, out byte[] fRasi,
                ref r[0], ref r[1], ref r[2], ref r[3], ref r[4], ref r[5], ref r[6], ref r[7], ref r[8], ref r[9], ref r[10], ref r[11],
                ref r[12], ref r[13], ref r[14], ref r[15], ref r[16], ref r[17], ref r[18], ref r[19], ref r[20], ref r[21], ref r[22],
                ref r[23], ref r[24], ref r[25], ref r[26], ref r[27], ref r[28], ref r[29], ref r[30], ref r[31], ref r[32], ref r[33],
                ref r[34], ref r[35], ref r[36], ref r[37], ref r[38], ref r[39], ref r[40], ref mHouse, ref fHouse, ref r[41], ref r[42]);
            Assert.Equal(25f, gunas);
            Assert.Equal((1, 6), (mRasi[3], fRasi[2]));
            Assert.Equal((8, 1), (r[0], r[2]));                         // Mars in the 8th (male) and the 1st (female): both manglik
            Assert.Equal((1, 1), (r[6], r[10]));
            Assert.Equal(8, mHouse[3]);

            match.CallMatchingConclusionCalc(out _, out short[] conclusion, out float total2);
            Assert.Equal(25f, total2);
            Assert.Equal(value, conclusion);

            Assert.Equal("Taurus with Virgo", match.GetLovePred(0, 0, 2, 6));
            match.GetMatchingPred(0, 0);
            Assert.Equal("Taurus with Virgo", GlobalFunction.gPredictionText);
            Assert.Equal("Shloka 33", match.GetManglikCompatibilityPrediction(33));
            Assert.Same(male, GlobalFunction.ActiveSet);
        }

        [Fact]
        public void Varshphal_1990BirthYear2024_ReturnsOn15August2024()
        {
            SetClass natal = Natal();
            SetClass year = Chart.Make("15/08/1990", "10:30:00", "28:38N", "77:12E", "82:30E");
            year.OptPredictionYear = 2024;
            GlobalFunction.VarshPhalSet = year;
            GlobalFunction.ActiveSet = year;
            GlobalFunction.CurrentVarshYear = 2024;
            GlobalFunction.PrevVarshYear = 0;
            var vp = new VarshPhal();

            vp.SetVarshphalDateTime();
            // 34 years of 365.25875 days after 15/08/1990 05:00 UT
            Assert.Equal((15, 8, 2024, 5, 38), (year.DOB.Day, year.DOB.Month, year.DOB.Year, year.TOB.Hour, year.TOB.Minute));

            vp.CallVarshPlanetDegreeCalc(out double[] deg, out byte[] rasi, out _, out byte[] placement, out _, out _, out _);
            Assert.Equal(3, rasi[10]);                                  // muntha: Virgo + 34 signs = Cancer
            Assert.Equal(6, placement[5]);                              // Jupiter in Taurus in 2024: an enemy's sign

            vp.CallVarshphalVarsheshwar(out byte[] lords, out float[] vimsopak, out _, out byte yearLord);
            Assert.Equal((4, 2), (lords[0], lords[2]));                 // Mercury rules the natal lagna, the Moon the muntha
            Assert.Contains(yearLord, lords);
            vp.CallVarshPhalFriendship(out byte[][] friends);
            Assert.Equal(4, friends[2][2]);
            vp.CallVarshPhalPanchvargeeyaBala(out float[][] bala);
            vp.CallVarshPhalDwadasvarga(out byte[][] vargas);
            Assert.Equal(year.Rasi[1] - 1, vargas[0][1]);
            vp.CallDwadasvargeeya(out byte[][] dwadas);
            vp.CallShowVPAmsa(out byte[] good, out _, out byte[] evil, out _);
            vp.CallVarshPhalHarshaBala(out short[][] harsha);
            vp.CallVarshSahams(out short[] sahamRasi, out double[] saham, out _, out _);
            Assert.Equal((6, 12, 12, 5), (bala.Length, vargas.Length, dwadas.Length, harsha.Length));
            Assert.InRange(saham[0], 0, 360);
            Assert.Equal((short)Math.Floor(saham[0] / 30), sahamRasi[0]);

            vp.CallVPYoga(out short[] formed, out _, out _, out _, out _, out _);
            vp.FillVarshYoga(out short[][] yogas);
            Assert.Equal(30, formed.Length);
            Assert.Equal(17, yogas.Length);
            Text("VPYoga", "Ithasala", 1);
            Assert.Equal("Ithasala", vp.CallVPYogaDetails("VPYoga", 1, true, 0));

            short muntha = (short)((year.Rasi[10] - year.Rasi[0] + 12) % 12 + 1);
            short bad = (short)(new[] { 4, 6, 7, 8, 12 }.Contains(muntha) ? 1 : 0);
            Text("Muntha", "Muntha reading", 0, muntha, 0, bad);
            vp.CallVPReading(0, 0);
            Assert.Equal("Muntha reading", GlobalFunction.gPredictionText);
            Text("Varshesh", "Varshesh note");
            vp.CallVPReadingNotes(2, 0);
            Assert.Equal("Varshesh note", GlobalFunction.gPredictionText);

            vp.CallMonthlyPrediction(1, out DtType end, out TmType endTime);
            Assert.Equal((15, 10, 2024, 2, 40), (end.Day, end.Month, end.Year, endTime.Hour, endTime.Minute));
            Text("Monthly_Prediction", "Second month, 5th house", 2, 5);
            vp.CallMonthlyPredictionText(1, 5, 0);
            Assert.Equal("Second month, 5th house", GlobalFunction.gPredictionText);

            // 365.25-day method, natal Sun at 0.08 (just past the wrap): the 2024 return, not the 2023 one
            GlobalFunction.MaleSet = GlobalFunction.ActiveSet = Chart.Make("14/04/1990", "06:00:00", "28:38N", "77:12E", "82:30E");
            new Astronomy().SetAstroData();
            year = Chart.Make("14/04/1990", "06:00:00", "28:38N", "77:12E", "82:30E");
            year.OptPredictionYear = 2024;
            year.OptVarshphalMethod = 3;
            GlobalFunction.VarshPhalSet = GlobalFunction.ActiveSet = year;
            GlobalFunction.PrevVarshYear = 0;
            new VarshPhal().SetVarshphalDateTime();
            Assert.Equal((13, 4, 2024), (year.DOB.Day, year.DOB.Month, year.DOB.Year));
        }

        [Fact]
        public void Yogas_MarsTwelfthFromMoon_FindsAnapha()
        {
            Natal();
            TestDb.Exec("insert into YogaName values (487, 'Anapha'); insert into YogaDetails values (1, 487, 'Anapha text', '70')");
            var yogas = new Yogas();

            // a host that asks for a prediction before any yoga was found gets the list's own error
            Assert.Throws<ArgumentOutOfRangeException>(() => yogas.CallYogaPrediction(0, 1, out _, 0));

            yogas.CallYogaCalc(out string[] names, 0, 0);
            int serial = Array.IndexOf(names, "Anapha");
            Assert.True(serial >= 0);
            yogas.CallYogaPrediction((short)serial, 1, out string probability, 0);
            Assert.Equal(("Anapha text", "70"), (GlobalFunction.gPredictionText, probability));
        }

        [Fact]
        public void Yogas_ASecondCalculationOnTheSameObject_FindsTheSameYogas()
        {
            Natal();
            GlobalFunction.ActiveSet = Chart.Make("12/08/1990", "18:00:00", "28:38N", "77:12E", "82:30E");
            new Astronomy().SetAstroData();
            TestDb.Exec("with recursive k(n) as (select 0 union all select n + 1 from k where n < 2000) insert into YogaName select n, 'Yoga ' || n from k");
            var yogas = new Yogas();
            yogas.CallYogaCalc(out string[] first, 0, 0);
            yogas.CallYogaCalc(out string[] second, 0, 0);
            Assert.Equal(first, second);
        }

        [Fact]
        public void Yogas_EachRuleReadsItsOwnPlanetsHousesAndCounts()
        {
            Natal();
            TestDb.Exec("with recursive k(n) as (select 0 union all select n + 1 from k where n < 3100) insert into YogaName select n, n from k");
            // Delhi charts; each entry is yoga code (with its group's offset) : the planets it names
            var charts = new (string time, string[] yogas)[]
            {
                // Libra rising: houses 1 .. 8 hold one planet each, Jupiter is in the 11th
                ("12/01/1968 02:00:00", new[] { "136:1,2,3,4,5,6,7,8,9" }),
                // Virgo rising: Venus with Mars; Rahu in the 9th, Mercury, Sun and Saturn in the 5th, Mars in the 4th;
                // the 6th and 1st lords with their malefics; Mercury in the 5th and its strong lord Saturn
                ("18/01/2022 22:30:00", new[] { "2336:3,6", "3005:3,8,4,1,7", "2151:1,4,7", "253:4,7" }),
                // Cancer rising: Venus, 4th lord, with Jupiter, and a strong Moon
                ("26/01/1950 18:50:00", new[] { "3002:6,5,2" }),
                // Taurus rising: Sun .. Saturn in five signs; Mercury, Mars and Saturn, lords of the 5th, 7th and 9th,
                // in the 12th and 6th, the Moon aspecting the 5th; Mars with Mercury, the 2nd and 7th lords in the 12th
                ("13/04/1983 07:50:00", new[] { "244:1,2,3,4,5,6,7", "2017:2,4,3,7", "2331:3,4" }),
                // Virgo rising: Sun and Moon in kendras; Ketu alone in the 7th; Jupiter, weak 7th lord, aspected by the Moon
                ("21/09/1977 07:50:00", new[] { "2687:1,2", "2335:9,7,6,4", "2030:2,9,5" }),
                // Aries rising: Mercury and Jupiter aspect the 1st, Saturn (10th and 11th lord) in the 4th; Moon and Venus in the 6th
                ("19/10/2006 18:50:00", new[] { "1146:4,5,7", "2532:2,6" }),
                // after a rule that took another's list whole: the Sun with Mercury, 2nd lord
                ("11/12/1973 22:30:00", new[] { "2025:1,4" }),
                // after a rule that kept its lords in a list of their own: Mars, Jupiter and Venus (lords of the 1st,
                // the Moon's sign and the 7th) in dual signs
                ("20/05/1954 18:50:00", new[] { "2334:3,5,6" }),
            };
            foreach (var (time, yogas) in charts)
            {
                GlobalFunction.ActiveSet = Chart.Make(time.Split(' ')[0], time.Split(' ')[1], "28:38N", "77:12E", "82:30E");
                new Astronomy().SetAstroData();
                var calc = new Yogas();
                calc.CallYogaCalc(out string[] names, 0, 0);
                var found = names.Select((name, k) => name + ":" + calc.YogaPlanetArr[k]).ToArray();
                Assert.All(yogas, yoga => Assert.Contains(yoga, found));
            }
        }

        [Fact]
        public void LalKitab_DelhiChart_HousesDebtsAndYearOne()
        {
            SetClass natal = Natal();
            var lk = new LalKitab();

            lk.CallGrahaRashiPhal(out _, out byte[] houses);
            Assert.Equal(new byte[] { 11, 9, 8, 12, 11, 11, 4, 5, 11 }, houses.Skip(1));
            lk.CallLKPlanetPosition(out byte[] strength, out _);
            Assert.Equal((4, 3, 1, 6), (strength[1], strength[3], strength[5], strength[6]));
            Assert.Equal(5, lk.CallGetLkRina(0));                      // Rahu in the 5th
            lk.CallGetLkTeva(out byte[] teva);
            lk.CallLkHouseStatus(out byte[] sleeping);
            lk.CallLkFriendShipTable(out byte[][] friends);
            Assert.Equal((3, 13, 9), (teva.Length, sleeping.Length, friends.Length));
            Assert.Equal(0, sleeping[11]);                              // four planets sit in the 11th

            // year 1 table: houses 11, 9, 8 move to 4, 6, 7
            lk.CallLKPlanetAndhaSoya(2, out byte[] nekManda, out _, out _, out _, 1990);
            lk.CallLkVarshHouseStatus(out byte[] yearSleeping, 1990);
            Assert.Equal(0, yearSleeping[4]);
            Assert.Equal(10, nekManda.Length);

            Text("Lalkitab", "Sun in 11", 0, 11, 1);
            lk.CallGetLkReading(1, 0, 0, 0, 1990);
            Assert.Equal("Sun in 11", GlobalFunction.gPredictionText);
            Text("LkVarshPredictSpecial", "Special for Mars", 0, 0, 3);
            lk.CallGetLkVarshReadingSpl(1, 0, 3, 1990);
            Assert.Equal("Special for Mars", GlobalFunction.gPredictionText);
            Text("LKDebts", "Debt 1 case 4", 1, 4);
            lk.CallGetLKDebtsPrediction(1, 4, 0);
            Assert.Equal("Debt 1 case 4", GlobalFunction.gPredictionText);
        }

        [Fact]
        public void Numerology_15August1990Anil_RadicalSixNameOne()
        {
            SetClass natal = Natal();
            natal.Name = "Anil";
            var num = new Numerology();

            num.FillNumerology(natal.DOB, natal.Name, out short radical, out short lucky, out short naamank, out ushort[] years, out short[] ages,
                out short nameTotal, out string digits, out _, out _, out _, out _, out short nameRadical, out _);
            // 1+5 = 6; 1+5+0+8+1+9+9+0 = 33 -> 6; A1 N5 I1 L3 = 10 -> 1, an enemy of 6
            Assert.Equal((6, 6, 1, 10, "1513", 4), (radical, lucky, naamank, nameTotal, digits, nameRadical));
            Assert.Equal((2004, 14), (years[0], ages[0]));

            num.FillNumerology(natal.DOB, "", out _, out _, out naamank, out _, out _, out nameTotal, out digits, out _, out _, out _, out _, out _, out _);
            Assert.Equal((0, 0, ""), (naamank, nameTotal, digits));

            num.GraphNumerologyLife(out int[] points);
            Assert.Equal(31, points[1]);
            Assert.Equal((42, 65), (points[5], points[6]));             // the year number steps by one a year
            Assert.All(points.Skip(1), p => Assert.InRange(p, 15, 100));

            Text("Num_Redical", "Born on the 15th", 15);
            num.CallNumerologyPrediction(0, 0);
            Assert.Equal("Born on the 15th", GlobalFunction.gPredictionText);
            Text("Num_Name", "Name total 10", 10);
            num.CallNumNamePrediction(1, 6, 6, 10, 0);
            Assert.Equal("Name total 10", GlobalFunction.gPredictionText);
            Text("Num_Remedies", "Remedy 2 for 6", 6, 2);
            num.CallNumRemediesPrediction(2, 6, 0);
            Assert.Equal("Remedy 2 for 6", GlobalFunction.gPredictionText);
        }

        [Fact]
        public void Horary_SeventhHouseVenusQuestion_WeighsDualLagna()
        {
            SetClass chart = Natal();
            chart.HoraryHouse = new byte[] { 7 };
            chart.HoraryPlanet = new byte[] { 6 };
            for (int i = 1; i <= 16; i++)
                Text("Horary", "Horary " + i, i);
            var horary = new Horary();

            horary.CallHorarySummary(out double happen, out double time, out string prediction, 0);
            Assert.StartsWith("Horary ", prediction);
            Assert.InRange(happen, 0, 100);

            horary = new Horary();
            horary.CallHoraryDetailed(out double happen2, out _, out double[] weights, out ushort[] lagna, out _, out _, out _,
                out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out string prediction2, 0);
            // Virgo lagna (dual): 10/2/15 per degree from the sign's nearer edge plus 10/4
            double fromEdge = 30 - chart.PlanetDegree[0] % 30;
            Assert.Equal(10.0 / 2 / 15 * fromEdge + 2.5, weights[1], 6);
            Assert.Equal((5, 2), (lagna[0], lagna[2]));
            Assert.Equal((happen, prediction), (happen2, prediction2));
        }
    }
}
