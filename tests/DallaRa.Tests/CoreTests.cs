/*
 * Checks the astronomy core against one reference chart: planetary longitudes, signs, nakshatras,
 * the lagna, combustion, sunrise and moonrise times, ayanamsa, lordships, prediction keys, transit
 * records, dictionary decompression and malformed input. Each test builds its chart through the
 * Chart helpers. SetAstroData and Initialise write into GlobalFunction.ActiveSet, so each new
 * chart is assigned there before either is called. Tests that change a static option (combustion
 * mode, ayanamsa index, key sentinel, current culture) put it back in a finally block, so later
 * tests in the same process start from the defaults.
 */
using System;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    // New Delhi, 15/08/1990 10:30 IST = JD 2448118.7083 UT. Reference values from the Swiss Ephemeris
    // (swe_calc_ut, swe_rise_trans) and a Meeus low-precision moon: Sun sidereal (Lahiri) 118.39 (Cancer 28.4,
    // Ashlesha), Moon 48.93 (Taurus 18.9, Rohini), Lahiri ayanamsa 23.73, sunrise 05:49, sunset 19:01,
    // moonrise 00:03, moonset 14:44 IST. The day was a Wednesday, Krishna Dashami.
    public class CoreTests
    {
        /// <summary>
        /// Day count from 2000-01-01 00:00 UT (JD 2451544.5): 2448118.708333 − 2451544.5 =
        /// −3425.791667, so dates before 2000 are negative.
        /// </summary>
        const double DelhiDayNum = 2448118.708333 - 2451544.5;

        /// <summary>
        /// Decimal hours, e.g. 14:44:00 gives 14.733, so a window such as 14.57–14.9 brackets about
        /// ±10 minutes.
        /// </summary>
        static double Hours(TmType t) => t.Hour + t.Minute / 60.0 + t.Second / 3600.0;

        [Fact]
        public void BirthChart_SetAstroData_And_Initialise()
        {
            SetClass s = Chart.Delhi();
            Assert.InRange(s.PlanetDegree[1], 117.9, 118.9);
            Assert.Equal(4, s.Rasi[1]);
            // Nakshatras are numbered from 1: 118.39 / 13.333 = 8.88, which falls in the 9th,
            // Ashlesha.
            Assert.Equal(9, s.Nakshatra[1]);
            Assert.Equal(4, s.NakshatraLord[1]);             // Ashlesha: Mercury
            Assert.InRange(s.PlanetDegree[2], 48.4, 49.4);
            Assert.Equal(2, s.Rasi[2]);
            Assert.Equal(2, s.NakshatraLord[2]);             // Rohini: Moon
            // Signs are numbered from 1 here, so 6 is Virgo and Rasi[0] holds the lagna.
            Assert.Equal(6, s.Rasi[0]);                      // Virgo lagna
            Assert.Equal(1, s.Retro[7]);                     // Saturn retrograde in August 1990
            Assert.Equal(0, s.Retro[3]);
            // The first cusp must equal the lagna longitude to six decimals.
            Assert.Equal(s.PlanetDegree[0], s.Cusp[1], 6);
            Assert.Equal(10, s.PlanetIncusp[1]);             // Sun between the 10th and 11th Placidus cusps

            // The local path (SetAstroData has set the place options): same positions.
            var again = Chart.Make("15/08/1990", "10:30:00", "28:38N", "77:12E", "82:30E");
            GlobalFunction.ActiveSet = again;
            // 'L' selects Lahiri. Positions must agree with the service path to three decimals.
            new Astronomy().Initialise(again.DOB, again.TOB, again.Latitude, again.Longitude, again.Zone, 0, 'L', false);
            Assert.Equal(s.PlanetDegree[1], again.PlanetDegree[1], 3);
            Assert.Equal(s.PlanetDegree[2], again.PlanetDegree[2], 3);
            Assert.Equal(s.PlanetDegree[0], again.PlanetDegree[0], 3);

            // A host in a comma-decimal locale reads the same positions from the service.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // InvariantCulture is read-only, so a clone is changed. With '.' as the group
                // separator, a reply parsed with the current culture would misread every decimal
                // point.
                var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
                comma.NumberFormat.NumberDecimalSeparator = ",";
                comma.NumberFormat.NumberGroupSeparator = ".";
                System.Globalization.CultureInfo.CurrentCulture = comma;
                GlobalFunction.ActiveSet = again;
                new Astronomy().SetAstroData();
                Assert.Equal(s.PlanetDegree[1], again.PlanetDegree[1], 6);
                Assert.Equal(4, again.Rasi[1]);
            }
            finally
            {
                // Restoring the culture keeps other tests from parsing numbers with a comma
                // separator.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Combust_HorizonAndLongitudeModes()
        {
            // 09/10/2021: Mercury (inferior conjunction) and Mars within a degree or two of the Sun; Venus 46 degrees away.
            Chart.Delhi();
            try
            {
                // Both combustion modes must give the same flags. Index 3 is Mars and 4 is
                // Mercury, which are combust; 6 is Venus, which is not.
                foreach (byte mode in new byte[] { 0, 1 })
                {
                    GlobalFunction.OptCombustionMode = mode;
                    var s = Chart.Make("09/10/2021", "12:00:00", "28:38N", "77:12E", "82:30E");
                    GlobalFunction.ActiveSet = s;
                    new Astronomy().SetAstroData();
                    Assert.Equal(new byte[] { 0, 0, 0, 1, 1, 0, 0 }, s.Combust[0..7]);
                }
            }
            finally
            {
                // OptCombustionMode is static, so it is reset to 0 even when an assertion fails.
                GlobalFunction.OptCombustionMode = 0;
            }
        }

        [Fact]
        public void DayNumbers_And_RiseSet()
        {
            SetClass s = Chart.Delhi();
            var a = new Astronomy();
            // Four decimals of a day is under ten seconds.
            Assert.Equal(DelhiDayNum, a.Days(s.DOB, s.TOB), 4);
            // The day number converts back to the local birth time 10:30, not the UT time 05:00.
            Assert.Equal(new DateTime(1990, 8, 15, 10, 30, 0), GlobalFunction.DaysToDateTime(s.DayNum));
            // 05:49 is 5.817 hours, and the window allows about six minutes either side.
            Assert.InRange(a.TimeNum(a.SunRise(s.DayNum)), 5.72, 5.92);
            Assert.InRange(a.TimeNum(a.SunSet(s.DayNum)), 18.92, 19.12);
            Assert.InRange(Hours(a.MoonRise(s.DOB)), 0.0, 0.2);      // MoonRise reads MoonRiseSet
            Assert.InRange(Hours(a.MoonSet(s.DOB)), 14.57, 14.9);
            Assert.InRange(a.MoonSetInDouble(s.DOB), 14.57, 14.9);
            Assert.InRange(Hours(a.MoonRise_New(s.DOB)), 0.0, 0.75);

            // In October the moon's right ascension was once turned by 180 degrees (moonrise 05:44 instead of 17:50).
            GlobalFunction.ActiveSet = Chart.Make("20/10/2021", "10:30:00", "28:38N", "77:12E", "82:30E");
            // The same Astronomy object is reused; SetAstroData reads the chart just placed in
            // ActiveSet.
            a.SetAstroData();
            Assert.InRange(Hours(a.MoonRise_New(GlobalFunction.ActiveSet.DOB)), 17.3, 18.3);
            Assert.InRange(Hours(a.MoonRise(GlobalFunction.ActiveSet.DOB)), 17.7, 18.0);
            // 05:55 is 5.917 hours. The window excludes the moonrise time.
            Assert.InRange(a.MoonSetInDouble(GlobalFunction.ActiveSet.DOB), 5.75, 6.1);     // moonset 05:55, not the rising
        }

        [Fact]
        public void Ayanamsa_Lahiri_And_FromTable()
        {
            SetClass s = Chart.Delhi();
            var a = new Astronomy();
            Assert.InRange(a.Ayanamsa(s.DayNum, 'L'), 23.70, 23.76);
            double lahiri = s.Dayan;                         // Lahiri + nutation, from SetAstroData
            Assert.InRange(lahiri, 23.70, 23.76);

            // Adds a Raman row with index 1, an epoch value of 22.4 and a daily rate.
            // GetAyanamsaIndex and GetAyanamsaChar must map 'R' and 1 to each other, and an
            // unknown letter falls back to index 0, Lahiri.
            TestDb.Exec("insert into Ayanamsa values (1,'Raman','01/01/2000',22.4,0.0000382)");
            GlobalFunction.SetDBPath = "LeoMaster";
            Assert.Equal(1, a.GetAyanamsaIndex('R'));
            Assert.Equal(0, a.GetAyanamsaIndex('Q'));       // no such row: Lahiri
            Assert.Equal(a.Ayanamsa(s.DayNum, 'L'), a.Ayanamsa(s.DayNum, 'Q'));
            Assert.Equal('R', Astronomy.GetAyanamsaChar(1));
            // 22.4 + (−3425.79 × 0.0000382) = 22.4 − 0.1309 = 22.2691.
            double raman = 22.4 + DelhiDayNum * 0.0000382;   // epoch 2000-01-01 is day 0
            Assert.Equal(raman, a.Ayanamsa(s.DayNum, 'R'), 4);   // also sets ActiveSet.Dayan
            try
            {
                // A static option that makes chart building use the Raman row. It is reset in
                // finally.
                GlobalFunction.OptAyanamsaIndex = 1;
                var r = Chart.Make("15/08/1990", "10:30:00", "28:38N", "77:12E", "82:30E");
                GlobalFunction.ActiveSet = r;
                a.Initialise(r.DOB, r.TOB, r.Latitude, r.Longitude, r.Zone, 0, 'R', false);
                Assert.Equal(raman, r.Dayan, 4);
                // Changing the ayanamsa shifts every sidereal longitude by the difference: 118.39
                // + 23.73 − 22.27 ≈ 119.85 for the Sun.
                Assert.Equal(s.PlanetDegree[1] + lahiri - raman, r.PlanetDegree[1], 2);
            }
            finally
            {
                GlobalFunction.OptAyanamsaIndex = 0;
            }
        }

        [Fact]
        public void Lordships_And_HousePositions()
        {
            Chart.Delhi();
            var a = new Astronomy();
            // Mars (3) rules Aries (1) and Scorpio (8). Rahu (8) rules no sign, so the result is
            // null.
            Assert.Equal(new[] { 1, 8 }, a.Lord_of_Signs(3));
            Assert.Null(a.Lord_of_Signs(8));
            Assert.Equal(2, a.Lord_of_Planet(4));
            Assert.Equal(new[] { 12 }, a.Lord_of_House(1, true));   // Leo is the 12th from Virgo
            // Houses count signs from the lagna: (4 − 6 + 12) % 12 + 1 = 11.
            Assert.Equal(11, a.GetHousePosition(1, true));          // Sun in Cancer: 11th
            Assert.Equal(9, a.GetHousePosition(2, true));           // Moon in Taurus: 9th
            Assert.Equal(4, Astronomy.nLord(27));                   // Revati: Mercury
            Assert.Equal(9, Astronomy.nLord(1));                    // Ashwini: Ketu
            Assert.Equal(5, Astronomy.RLord(12));                   // Pisces: Jupiter
        }

        [Fact]
        public void PredictionKeys_FromChart()
        {
            Chart.Delhi();
            // Keeps only the last out value of CalcPredictionKeysVars, which is the key byte.
            byte Key(string name, int index = 0, int year = 0)
            {
                GlobalFunction.CalcPredictionKeysVars(name, index, year, out _, out _, out byte v);
                return v;
            }
            Assert.Equal(6, Key("Ascendant"));
            Assert.Equal(6, Key("RasiLord"));            // Taurus: Venus
            Assert.Equal(4, Key("DayOfBirth"));          // Wednesday
            Assert.Equal(10, Key("TithiOfBirth"));
            Assert.Equal(11, Key("PlanetInHouse", 1));
            // Index 5 is Jupiter, and 2000 is the transit year.
            Assert.Equal(9, Key("TransitHouse", 5, 2000)); // Jupiter in Taurus from August 2000: 9th from Virgo
            Assert.InRange(Key("TransitPlanetStrength", 5, 2000), 0, 8);
        }

        [Fact]
        public void TransitRecords_HeaderAndForward()
        {
            Chart.Delhi();
            // Only N1 has records: a count of 2 and end date 101. Each record row holds a date and
            // six comma-separated fields; the third is the karan and the sixth is the eclipse
            // flag.
            TestDb.Exec("insert into TransitHeader values ('N1',2,100,101),('N2',0,0,0),('N3',0,0,0),('N4',0,0,0),('N5',0,0,0);" +
                        "insert into TransitMasterRec1_2000 values (0,100.0,'4,2,10,5,3,0'),(1,100.5,'4,3,12,6,3,1'),(2,101.0,'5,3,14,7,3,0')");
            var f = new AccessingBinaryFile();
            f.ReadFileHeader();
            Assert.Equal(2, f.TH.N1);
            Assert.Equal(101, f.TH.EndDateN1);

            // Reads the first N1 record dated within 100.0–100.2. Later calls with only the group
            // number step to the next record.
            Assert.True(f.ReadForward(1, 100.0, 100.2));
            Assert.Equal(100.0, f.N1TD.Date);
            Assert.Equal(10, f.N1TD.Karan);
            Assert.True(f.ReadForward(1));
            Assert.Equal(100.5, f.N1TD.Date);
            Assert.Equal(1, f.N1TD.Eclipse);
            // The table holds a third row, but the header's count of 2 ends the reading.
            Assert.False(f.ReadForward(1));                // past the header's record count
        }

        [Fact]
        public void DecompressEngString_WithDictionary()
        {
            Chart.Delhi();
            // Each dictionary row maps a two-byte code (char 14 and then a byte) to a word and its
            // length.
            TestDb.Exec("insert into FindRepCompress values ('planet', char(14)||char(32), 6), ('house', char(14)||char(33), 5)");
            GlobalFunction.SetLanguageChanges(0);
            GlobalFunction.TableLangName = "English";
            GlobalFunction.LanguageFontCode = 2;
            byte[] coded = DBModule.GetEncodedBytes("The \u000e\u0020 in the \u000e\u0021.");
            Assert.Equal("The planet in the house.", Compression.DecompressEngString(coded));
            // Decompression loads the dictionary for the language set above and records its name.
            Assert.Equal("English", GlobalFunction.LoadedLangName);
        }

        [Fact]
        public void Mistakes_MalformedDate_And_UnarmedKey()
        {
            var d = new DtType();
            // A date that is not in numeric day/month/year form leaves Month and Year at zero
            // rather than throwing.
            d.StrToDtType("Aug 15 1990");
            Assert.Equal(0, d.Month);
            Assert.Equal(0, d.Year);

            SetClass s = Chart.Delhi();
            try
            {
                // With the sentinel at zero, Days and Ayanamsa both return 0.
                GlobalFunction.Lmt1 = 0;                       // the key sentinel the host arms
                Assert.Equal(0, new Astronomy().Days(s.DOB, s.TOB));
                Assert.Equal(0, new Astronomy().Ayanamsa(s.DayNum, 'L'));
            }
            finally
            {
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            }

            // a birth past the ephemeris's years: the failure reaches the host, not a chart of zero degrees
            GlobalFunction.ActiveSet = Chart.Make("01/01/3500", "10:30:00", "28:38N", "77:12E", "82:30E");
            // The error must surface as an exception; a chart must not be filled with zero
            // degrees.
            Assert.Throws<InvalidOperationException>(() => new Astronomy().SetAstroData());
        }
    }
}
