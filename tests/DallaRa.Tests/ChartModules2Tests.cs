using System;
using System.Data;
using System.Linq;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// KP houses, mundane, Jaimini, dashas, Astrology, divisional charts, transits and graphs on the Delhi chart of
    /// Setup.cs: 15/08/1990 10:30 IST, lagna Virgo 28.70 (Chitra), Sun Cancer 28.40, Moon Taurus 18.93 (Rohini),
    /// Mars Aries 27.49, Mercury Leo 25.45, Jupiter Cancer 5.61, Venus Cancer 7.84, Saturn Sagittarius 26.15,
    /// Rahu Capricorn 12.75; Placidus MC Gemini 29.95; a Wednesday.
    /// </summary>
    public class ChartModules2Tests
    {
        static void Text(string table, string column, int index, int council, string text)
        {
            TestDb.Exec($"insert into MundaneText values ('{table}', '{column}', {index}, {council}, '{text}')");
        }

        static string Date(double dayNum)
        {
            DtType d = new DtType();
            TmType t = new TmType();
            d.NumToDateType(dayNum);
            t.NumToTimeType(dayNum);
            return d.DateToStr() + $" {t.Hour:D2}:{t.Minute:D2}";
        }

        [Fact]
        public void KP_CuspsLordsSignificatorsAndTables()
        {
            SetClass s = Chart.Delhi();
            var kp = new House_KP();

            kp.CallCuspCalc(out byte[] cuspRasi, out double[] cuspDeg, out byte[] cuspLord, out byte[] cuspStar, out byte[] cuspSub, out _);
            Assert.Equal((5, 4, 3), (cuspRasi[1], cuspLord[1], cuspStar[1]));      // cusp 1 = lagna: Virgo, Mercury, Chitra (Mars)
            Assert.Equal(s.PlanetDegree[0] - 150, cuspDeg[1], 6);
            kp.CallChalitDegreesCalc(out _, out _, out _, out byte[] middleRasi);
            Assert.Equal((5, 2), (middleRasi[1], middleRasi[10]));                 // bhava 10 middle = MC in Gemini
            kp.CallChalitDegreesCalc1(out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out byte[] middleLord, out _);
            Assert.Equal(4, middleLord[1]);
            kp.CallMidHeavenDegreesCalc(out double mc, out byte mcRasi, out byte mcStar, out byte mcLord, out byte mcStarLord, out _);
            Assert.Equal((2, 6, 4, 5), (mcRasi, mcStar, mcLord, mcStarLord));      // Gemini 29.95: Punarvasu, Mercury, Jupiter
            Assert.InRange(mc, 29.9, 30);

            // Mars rules Scorpio (cusp 3, 238.0) and Aries (cusp 8, 27.4); the Moon no cusp
            kp.CallSignStarLordCalc(out string[] signLords, out _);
            Assert.Equal(("3,8", ""), (signLords[3], signLords[2]));
            kp.CallOccupantsOfCuspCalc(out byte[,] occupants);
            Assert.Equal(new byte[] { 1, 5, 6, 9 }, Enumerable.Range(1, 4).Select(i => occupants[10, i]));   // Sun, Jupiter, Venus, Ketu in cusp 10
            kp.CallOwnerCalc(out byte[] owners);
            Assert.Equal(4, owners[1]);
            kp.CallHouseSignCalc(out sbyte[][] houseSig);
            kp.CallPlanetSignCalc(out sbyte[][] planetSig);
            Assert.Equal((12, 10), (houseSig.Length, planetSig.Length));
            Assert.Contains((sbyte)1, houseSig[9]);                                // the Sun signifies the 10th (occupant)
            kp.CallPlanetsSubCalc(out _, out byte[] planetRasi, out byte[] planetLord);
            Assert.Equal((1, 6), (planetRasi[2], planetLord[2]));

            // lagna: Chitra (Mars), Mercury, sub Saturn (5.36 into Chitra); Moon: Rohini (Moon), Venus, sub Mercury (8.93 into Rohini); Wednesday
            kp.CallRulingPlanetsCalc(out byte[] ruling);
            Assert.Equal(new byte[] { 3, 4, 2, 6, 4, 7, 4 }, ruling);
            kp.KPTables(out _, out int[] star, out int[] sub, out byte[] rasi, out double[] from, out double[] to);
            Assert.Equal((9, 6, 0), (star[2], sub[2], rasi[2]));                    // number 2: Aries 0.46.40 - 3.00.00, Ketu / Venus
            Assert.Equal((0.7778, 3.0), (Math.Round(from[2], 4), Math.Round(to[2], 4)));
            kp.CallFortuna(out double fortuna, out byte fortunaRasi);
            Assert.Equal((19.232, 4), (Math.Round(fortuna, 3), fortunaRasi));       // lagna + Moon - Sun = 109.23

            s.KPNo = 1;                                                             // KP number 1 = Aries 0.00.00
            kp.CuspCal(1);
            Assert.InRange(s.Cusp[1], 0, 0.001);
            Assert.Same(s.Cusp, s.Cusp249);
        }

        [Fact]
        public void Mundane_Samvat2081_NewMoonIngressesAndTables()
        {
            SetClass s = Chart.Delhi();
            s.DOB.StrToDtType("01/06/2024");
            var m = new Mundane();

            m.CallGetSunDeg(out DataTable council, 1);
            Assert.Equal("2081", council.Rows[0]["Value"]);
            // new moon 8 April 2024 18:21 UT; Mesha sankranti 13 April 2024 (Lahiri), a Saturday
            Assert.Equal("08/04/2024 23:51", Date((double)council.Rows[3]["DayNum"]));
            Assert.StartsWith("13/04/2024 2", Date((double)council.Rows[4]["DayNum"]));
            Assert.Equal("6", council.Rows[4]["Value"]);

            m.CalcStambh(out DataTable stambh, 1);
            Assert.Equal(4, stambh.Rows.Count);
            foreach (DataRow r in stambh.Rows)
            {
                double percent = double.Parse((string)r["Value"]);
                Assert.Equal(percent < 34 ? 0 : percent < 61 ? 1 : 2, int.Parse((string)r["Strength"]));
            }
            m.CallRohiniwaas(out int moonStar);
            Assert.Equal(4, moonStar);                                              // Moon in Mrigashira at the sankranti
            m.CallArdraEntry(out DataTable ardra, 1);
            Assert.Equal("22/06/2024", ardra.Rows[0]["Value"]);                    // Sun reaches 66.67 just after midnight:
            Assert.Equal(6, ardra.Rows[6]["IndexVal"]);                             // still Friday's vedic day
        }

        [Fact]
        public void Mundane_TextCalls_ReadTheirSeededRows()
        {
            Chart.Delhi();
            TestDb.Exec("insert into LanguageSetting values ('English', 0)");
            Text("Cloud", "CloudNo", 8, 0, "Drona");                                // shaka 1946: 1946 * 8 mod 9 = 7
            Text("Snake", "SnakeNo", 5, 0, "Vasuki");                               // (1946 + 2) mod 12 = 4
            Text("Stambha", "Text", 1, 11, "Middling");
            Text("ArdraDay", "Day", 6, 0, "Friday entry");
            Text("RohiniChakra", "No", 3, 0, "Rohini by the shore");                // Mrigashira (4): (27 - 4 + 3 + 1 + 1) mod 7 = 0
            GlobalFunction.ActiveSet.DOB.StrToDtType("01/06/2024");
            var m = new Mundane();

            m.CallSamvatsarCloudSnakePrediction(0, out int samvat, 1);
            Assert.Equal((2081, "Drona"), (samvat, GlobalFunction.gPredictionText));
            m.CallSamvatsarCloudSnakePrediction(1, out _, 1);
            Assert.Equal("Vasuki", GlobalFunction.gPredictionText);
            m.CallStambhaPrediction(1, 11, "Stambha", "Text", 1);
            Assert.Equal("Middling", GlobalFunction.gPredictionText);
            m.CallArdraEntryPrediction("ArdraDay", "Day", 6);
            Assert.Equal("Friday entry", GlobalFunction.gPredictionText);
            m.CallRohiniChakra(out DataTable rohini, 1, out string result);
            Assert.Equal(("Rohini by the shore", "3"), (result, rohini.Rows[3]["Value"]));

            SetClass s = Chart.Delhi();                                             // the natal chart again (same rows)
            TestDb.Exec("insert into LanguageSetting values ('English', 0)");
            Text("Trinadi", "No", 8, 0, "No nadi pattern");                         // none of the seven patterns: reading 8
            Text("Saptnadi", "Text", 6, 1, "Sixth nadi");                           // Pushya (Jupiter, Venus, Ketu), P.Phalguni, Shravana
            Text("NakshatraData", "Text", 17, 0, "Chart 17");                       // Sun Ashlesha (2, 1), Moon Rohini (1, 0)
            Text("PlanetOnRasi", "Text", 1, 4, "Sun in Cancer");
            for (int p = 1; p <= 8; p++)
            {
                if (p > 1) Text("PlanetOnRasi", "Text", p, s.Rasi[p], "sign " + p);
                Text("PlanetOnNakshatra", "Text", p, s.Nakshatra[p], "star " + p);
            }
            m = new Mundane();
            m.CallTrinadiPrediction(1);
            Assert.Equal("No nadi pattern", GlobalFunction.gPredictionText);
            m.CallSaptanadiPrediction(1);
            Assert.Equal("Sixth nadi", GlobalFunction.gPredictionText);
            m.CallNakshatraChart(out byte[] lord, out byte[] sex, 1);
            Assert.Equal((2, 1, 1, 0, "Chart 17"), (lord[0], sex[0], lord[1], sex[1], GlobalFunction.gPredictionText));
            m.CallResultOfTransit(1);
            Assert.StartsWith("Sun in Cancer\r\n\r\nstar 1\r\n\r\nsign 2", GlobalFunction.gPredictionText);
        }

        [Fact]
        public void Jaimini_KarakasAvasthasRashmisLagnasAndUpagrahas()
        {
            SetClass s = Chart.Delhi();
            var j = new Jamini();

            // degrees in sign: Sun 28.40 > Mars 27.49 > Saturn 26.15 > Mercury 25.45 > Moon 18.93 > Venus 7.84 > Jupiter 5.61
            j.CallKarakCalc(out short[] karaka);
            Assert.Equal(new short[] { 0, 1, 5, 2, 4, 7, 6, 3, 8, 9 }, karaka);
            j.CallAvasthaCalc(out sbyte[] baladi, out _, out _);
            Assert.Equal((0, 1), (baladi[1], baladi[2]));                         // Sun 28.4 in even Cancer: 4 - 4; Moon 18.9 in Taurus: 4 - 3
            j.CallRashmiCalc(out float[] kiran, out float[] istr);
            Assert.True(kiran.Skip(1).Take(7).All(k => k > 0) && istr[1] > 0);
            Assert.Equal(5.5, s.SHAD[20][6]);                                       // shadbala done on the way (Venus needs 5.5 rupas)
            Assert.Equal(s.SHAD[19][1] / 6.5, s.SHAD[21][1], 6);

            // ghati lagna = Sun + 30 per ghati: sunrise 05:50 IST, 4h40m = 11.67 ghatis, 118.4 + 350 = Cancer 18.4
            j.CallPranpadaCalc(out byte[] lagnaRasi, out double[] lagnaDeg);
            Assert.Equal(3, lagnaRasi[2]);
            Assert.InRange(lagnaDeg[2], 16, 21);

            // Dhuma = Sun + 133.20 = 251.73 (Sagittarius 11.73, Mula); Vyatipata = 360 - Dhuma = Cancer 18.27
            j.CallUpagrahaCalc(out double[] upDeg, out byte[] upRasi, out _, out _);
            Assert.Equal((8, 11.728, 3, 18.272), (upRasi[6], Math.Round(upDeg[6], 3), upRasi[7], Math.Round(upDeg[7], 3)));
            // Mandi rises at the middle of Saturn's portion, as Astrology.CallMandi has it: Libra 17.98
            Assert.Equal((6, 17.98), (upRasi[11], Math.Round(upDeg[11], 2)));
            j.CallUpagrahaCalc(out _, out _, out _, out _, out byte[] upStar, out int[] upCharan);
            Assert.Equal((19, 4), (upStar[6], upCharan[6]));                      // 11.73 into Mula: pada 4
            Assert.Equal(15, upStar[11]);                                          // Mandi 197.98: Swati
        }

        [Fact]
        public void Dashas_ResearchLordsAndTheAstroGraphPoints()
        {
            SetClass s = Chart.Delhi();
            // Moon 48.93 in Rohini: 0.33 of Moon's 10 years left (3.30 y); +3650 days = 9.99 y: Mars MD (to 10.30 y),
            // 6.69 y into it: Moon antar (6.42 - 7.00), 0.27 y into that: Saturn pratyantar (0.25 - 0.34)
            new DashasResearch().GetDasaDetailsForResearch(4, s.PlanetDegree[2], s.DayNum, s.DayNum + 3650, out byte[] lords);
            Assert.Equal(new byte[] { 2, 3, 2, 7, 0 }, lords);

            var graph = new AstroGraph();
            graph.GraphCategory = 1;
            graph.cDOB.StrToDtType("01/01/2024");
            byte[] years = graph.GetGraphPoints(5);
            Assert.Equal(10, years[0]);
            Assert.All(years.Skip(1).Take(10), p => Assert.InRange(p, 0, 100));
            byte[] week = graph.GetGraphPoints(2);
            Assert.Equal(7, week[0]);
        }

        [Fact]
        public void Astrology_SayanaHelioForceLongevityAndGandmool()
        {
            SetClass s = Chart.Delhi();
            TestDb.Exec("insert into MassOfPlanets values (1, 333000, 0.0123, 0.107, 0.055, 317.8, 0.815, 95.2)");
            var a = new Astrology();

            // tropical Sun = 118.40 + ayanamsa 23.73 = Leo 22.13
            a.CallPlanetDegreeSayanCalc(0, out double[] deg, out _, out _, out _, out double ayan, out byte[] rasi, out _, out _, out byte[] retro, out _);
            Assert.Equal((4, 22.13), (rasi[1], Math.Round(deg[1], 2)));
            Assert.Equal(s.Dayan, ayan);
            Assert.Equal(1, retro[7]);                                              // Saturn retrograde in August 1990
            a.CallLatDistSpeedCalc(0, out _, out double[] dist, out double[] speed);
            Assert.InRange(dist[1], 1.011, 1.015);                                  // Sun in mid-August
            Assert.InRange(speed[2], 11.8, 15.4);
            // heliocentric: the Moon sits by the Earth, opposite the Sun's 142.13
            a.CallLatLongDistCalc(2, out _, out _, out double[] helio);
            Assert.InRange(helio[2], 321.9, 322.4);
            a.CallShannadiChakra(out int[] nadi);
            Assert.Equal(new[] { 3, 12, 18, 0, 25, 20 }, nadi);                     // Rohini + 0, 9, 15, 24, 22, 17
            a.CallTripapa(out int[] tripapa);
            Assert.InRange(tripapa[100], 1, 9);
            a.CallMandi(out double mandi, out byte mandiRasi);
            a.CallGulika(out double gulika, out byte gulikaRasi);
            Assert.True(mandi < 30 && gulika < 30 && mandiRasi <= 12 && gulikaRasi < 12);

            a.CallForceCalc();
            Assert.Equal(333000, s.PlanetMass[1]);
            Assert.True(s.ForceCalcFlag && s.ForceR[1] > 0);
            Assert.Equal(s.ForceX[9] - s.ForceX[2], s.ForceX[8], 9);

            a.CalcPindayu(out double pindayu, out double pindayuNet, out _, 3, out _);
            a.CalcAnshayu(out double anshayu, out _, out _, out _);
            a.CalcJaimini(out _, out _, out int span);
            a.CalcLongivitySummary(out double[] summary);
            Assert.True(pindayu > pindayuNet && anshayu > 0 && span <= 2);
            Assert.Equal(1, summary[1]);                                            // Moon sign (Taurus, from 0)
            Assert.Equal(pindayuNet + (s.PlanetDegree[0] % 30) * 60 / 200, summary[7], 9);
            a.CalcGandmool(out byte charan, out byte nakshatra);
            Assert.Equal((3, 3), (charan, nakshatra));                              // Rohini pada 3 (46.67 - 50.00)

            // born on Wednesday at 05:00 IST, before sunrise (05:49): the weekday is Tuesday's
            GlobalFunction.ActiveSet = Chart.Make("15/08/1990", "05:00:00", "28:38N", "77:12E", "82:30E");
            new Astronomy().SetAstroData();
            a.CalcLongivitySummary(out summary);
            Assert.Equal(2, summary[0]);
        }

        [Fact]
        public void LeoChart_RasiVargasLalKitabChalitKPAshtakavargaVarshphalMundane()
        {
            SetClass s = Chart.Delhi();
            var chart = new LeoChart();

            chart.ShowChart(0, out byte[] rasi, out _, out _);
            Assert.Equal(s.Rasi, rasi);
            // navamsa: Virgo 28.70 -> Virgo, Cancer 28.40 -> Pisces, Taurus 18.93 -> Gemini
            chart.ShowChart(9, out byte[] d9, out _, out _);
            Assert.Equal(new byte[] { 6, 12, 3 }, d9.Take(3));
            chart.ShowChart(31, out byte[] lk, out _, out _);
            Assert.Equal(new byte[] { 1, 11, 9, 8, 12, 11, 11, 4, 5, 11 }, lk.Take(10));
            // Lal Kitab year 1 (1990): houses 11, 9, 8, 12, 4, 5 go to 4, 6, 7, 8, 3, 5
            GlobalFunction.LKVarshYear = 1990;
            chart.ShowChart(33, out byte[] lkYear, out _, out _);
            Assert.Equal(new byte[] { 1, 4, 6, 7, 8, 4, 4, 3, 5, 4 }, lkYear.Take(10));
            chart.ShowChart(61, out byte[] chalit, out byte[] bhava, out _);
            Assert.Equal(chalit, bhava);
            chart.ShowChart(62, out byte[] kpCusp, out _, out byte[] cusp);
            Assert.Equal((6, 3), (kpCusp[0], kpCusp[1]));                          // lagna Virgo; Sun in cusp 10: Gemini
            Assert.Equal((6, 11), (cusp[1], cusp[5]));                             // cusps 1 and 5: Virgo and Aquarius
            chart.ShowChart(70, out byte[] sav, out _, out _);
            Assert.Equal(337 + 49, sav.Skip(1).Sum(b => b));                        // the seven planets' 337 bindus and the lagna's 49

            Assert.Throws<Exception>(() => chart.ShowChart(50, out _, out _, out _));   // no such chart

            SetClass year = Chart.Make("15/08/1990", "10:30:00", "28:38N", "77:12E", "82:30E");
            year.OptPredictionYear = 2024;
            GlobalFunction.MaleSet = s;
            GlobalFunction.VarshPhalSet = GlobalFunction.ActiveSet = year;
            GlobalFunction.CurrentVarshYear = 2024;
            GlobalFunction.PrevVarshYear = 0;
            var vp = new VarshPhal();
            vp.SetVarshphalDateTime();
            GlobalFunction.gPackageType = 3;
            try
            {
                chart.ShowChart(1, out byte[] moonChart, out _, out _, ref vp);
                Assert.Equal(year.Rasi[2], moonChart[0]);                           // the year's Moon sign as lagna
                chart.ShowChart(13, out byte[] progressed, out _, out _, ref vp);
                Assert.Equal((byte)((s.Rasi[1] - 1 + 2) % 12 + 1), progressed[1]);   // 35th year: Sun 34 mod 4 - 1 = 2 signs on
                Assert.Throws<IndexOutOfRangeException>(() => chart.ShowChart(50, out _, out _, out _, ref vp));   // no such year chart

                GlobalFunction.gPackageType = 13;
                SetClass mundane = Chart.Delhi();
                mundane.DOB.StrToDtType("01/06/2024");
                chart.ShowChart(1, out byte[] newMoon, out _, out _);
                Assert.Equal((12, 12), (newMoon[1], newMoon[2]));                   // Sun and Moon together in Pisces
                Assert.Equal("08/04/2024", mundane.DOB.DateToStr());
            }
            finally { GlobalFunction.gPackageType = 0; }
        }

        [Fact]
        public void Transit_BirthAndCurrentDegrees()
        {
            SetClass s = Chart.Delhi();                                          // Lahiri (row 0) ships with the schema
            var transit = new Transit();

            transit.TransitGetBirthDegree(out double[] birth);
            for (int i = 0; i <= 12; i++) Assert.Equal(s.PlanetDegree[i], birth[i], 6);

            // 1 January 2024 (a Monday) noon IST: Sun tropical 280.3, less 24.2 = Sagittarius 16
            transit.cDOB.StrToDtType("01/01/2024");
            transit.cTOB.StrToTmType("12:00:00");
            transit.TransitGetCurrentDegree(out double[] now, out short weekday);
            Assert.InRange(now[1], 255.8, 256.5);
            Assert.Equal(1, weekday);

            transit.SetCurrentDateTime();
            Assert.Equal(DateTime.Now.Year, transit.cDOB.Year);
        }
    }
}
