using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// Muhurta search at New Delhi in March 2024 over transit rows that the test works out from the
    /// library's own Sun, Moon and planet positions. Almanac facts used: 1 March 2024 is a Friday,
    /// the new moon falls on 10 March (14:30 IST), Vyaghata yoga runs from the evening of 1 March to
    /// the evening of 2 March, and the Moon goes Swati (1 Mar) .. Uttara Ashadha (7 Mar).
    /// </summary>
    public class MuhurtaTests
    {
        const string Place = "28:38:00N,77:12:00E,82:30:00E,0";
        static readonly Astronomy Astro = new Astronomy();

        static double Mod(double a, double m) => a - m * Math.Floor(a / m);
        static double Deg(byte planet, double day) => Mod(Astro.CalcDegreePanchang(planet, day), 360);

        // sign/nakshatra segment 0..35 (three a sign), as the transit tables code a position
        static int RasiNx(double d) => (int)(Math.Floor(d / 30) + Math.Floor(d * 3 / 40) - Math.Floor(d / 120));

        // TransitMasterRec1: Sun and Moon segment, half-tithi (karan), yoga, lunar month, eclipse, sansarp
        static string DayState(double t)
        {
            double sun = Deg(1, t), moon = Deg(2, t), elong = Mod(moon - sun, 360);
            int mah = ((int)Math.Floor(Mod(sun - elong / 12.19 * 0.9856, 360) / 30) + 1) % 12;
            return RasiNx(sun) + "," + RasiNx(moon) + "," + (int)(elong / 6) + "," + (int)(Mod(sun + moon, 360) * 3 / 40) + "," + mah + ",0,0";
        }

        // TransitMasterRec3: segment of Mars .. Ketu, +36 when retrograde
        static string PlanetState(double t)
        {
            var codes = new List<int>();
            for (byte p = 3; p <= 9; p++)
            {
                double shift = p == 9 ? 180 : 0, d = Mod(Deg(p == 9 ? (byte)8 : p, t) + shift, 360);
                double later = Mod(Deg(p == 9 ? (byte)8 : p, t + 0.01) + shift, 360);
                codes.Add(RasiNx(d) + (Mod(later - d, 360) > 180 ? 36 : 0));
            }
            return string.Join(",", codes);
        }

        // one row at each change: Date = the change, Value = the state that ends there (N2: the degree reached)
        static int Seed(int file, double from, double to, double step, Func<double, string> state, bool valueAfter = false)
        {
            var sql = new StringBuilder();
            int sno = 0;
            string now = state(from);
            for (double t = from; t < to; t += step)
            {
                if (state(t + step) == now) continue;
                double lo = t, hi = t + step;
                while (hi - lo > 1e-6)
                {
                    double mid = (lo + hi) / 2;
                    if (state(mid) == now) lo = mid; else hi = mid;
                }
                string after = state(hi);
                sql.AppendFormat(CultureInfo.InvariantCulture, "insert into TransitMasterRec{0}_2000 values({1},{2},'{3}');",
                    file, sno++, hi, valueAfter ? after : now);
                now = after;
            }
            TestDb.Exec(sql.ToString());
            return sno;
        }

        static string Rule(int count, string value, string rule) => string.Join(",", Enumerable.Repeat(value, count)) + "," + rule;

        /// <summary>A MuhurthaAccess row: every check off (4) except those given.</summary>
        static void AddRules(int cat, int sub, Dictionary<string, string> on)
        {
            var cols = new Dictionary<string, string>
            {
                ["Nakshatra"] = Rule(27, "2", "4"), ["Tithi"] = Rule(30, "2", "4"), ["Karan"] = Rule(11, "2", "4"),
                ["Yoga"] = Rule(27, "2", "4"), ["Vaar"] = Rule(7, "2", "4"), ["SunInSign"] = Rule(12, "2", "4"),
                ["TaraBala"] = Rule(9, "2", "4"), ["ChandraBala"] = Rule(12, "2", "4"), ["SuryaBala"] = Rule(12, "2", "4"),
                ["VivahSpecial"] = Rule(4, "4", "4"), ["VastuSpecial"] = Rule(4, "4", "4"), ["YatraSpecialCheck"] = Rule(6, "4", "4"),
                ["PlanetCombust"] = Rule(6, "4", "4"), ["InauspiciousYoga"] = Rule(6, "4", "4"), ["InauspiciousTithi"] = Rule(2, "4", "4"),
                ["AuspiciousYoga"] = Rule(9, "4", "4"), ["AuspiciousTithi"] = Rule(5, "4", "4"), ["MoonInHouse"] = Rule(12, "2", "4"),
                ["LagnaNature"] = Rule(12, "2", "4"), ["PlanetInHouse"] = Rule(12, "2", "4"), ["Chaugharia"] = Rule(10, "4", "4"),
                ["Hora"] = Rule(7, "4", "4"), ["Direction_TimeSetting"] = "0,0", ["MoonInSign"] = Rule(12, "2", "4"),
                ["SpecialCheck"] = Rule(20, "4", "4"), ["Eclipse"] = Rule(4, "4", "4"), ["MahPaksh"] = Rule(26, "4", "4"),
                ["SunInSign_Sayan"] = Rule(12, "2", "4"),
            };
            foreach (var kv in on) cols[kv.Key] = kv.Value;
            TestDb.Exec("insert into MuhurthaAccess(CategoryIndex,SubIndex," + string.Join(",", cols.Keys) + ") values(" +
                        cat + "," + sub + ",'" + string.Join("','", cols.Values) + "');");
        }

        /// <summary>Delhi as ActiveSet, transit rows for 27 Feb .. 20 Mar 2024, rules for categories 1/0 and 2/1.</summary>
        static MuhurtaProcess Start()
        {
            Chart.Delhi();
            var d = new DtType();
            d.StrToDtType("01/03/2024");
            double first = Astro.Days(d, new TmType());
            int n1 = Seed(1, first - 2, first + 20, 1 / 48.0, DayState);
            int n2 = Seed(2, first - 2, first + 20, 0.25, t => ((int)Deg(1, t)).ToString(), true);
            int n3 = Seed(3, first - 2, first + 50, 0.25, PlanetState);
            TestDb.Exec($"insert into TransitHeader values('N1',{n1},0,0),('N2',{n2},0,0),('N3',{n3},0,0),('N4',0,0,0),('N5',0,0,0);");
            // 1/0: a Tuesday rejects; Vyaghata yoga (12) rejects too but is no critical check; Shukla tithis 5 marks, Krishna 3
            AddRules(1, 0, new Dictionary<string, string>
            {
                ["Vaar"] = "2,2,0,2,2,2,2,0", ["Tithi"] = string.Join(",", Enumerable.Repeat("2", 15).Concat(Enumerable.Repeat("1", 15))) + ",1",
                ["Yoga"] = string.Join(",", Enumerable.Range(0, 27).Select(k => k == 12 ? "0" : "2")) + ",0",
            });
            // 2/1 marriage: taras Vipat, Pratyak and Naidhana reject; Rekha and lagna shuddhi give marks; hora
            AddRules(2, 1, new Dictionary<string, string>
            {
                ["TaraBala"] = "1,2,0,2,0,2,0,2,2,0", ["ChandraBala"] = Rule(12, "2", "1"),
                ["VivahSpecial"] = "1,1,4,4,1", ["Hora"] = Rule(7, "2", "1"),
            });
            return new MuhurtaProcess();
        }

        static string[] Column(DataTable t, int col) => t.Rows.Cast<DataRow>().Select(r => r[col].ToString()).ToArray();

        static string[] March(params int[] days) => days.Select(k => k.ToString("00") + "/03/2024").ToArray();

        // "HH:MM", hours 24 and over for the small hours of the next day
        static double Hours(object hhmm) => int.Parse(hhmm.ToString().Split(':')[0]) + int.Parse(hhmm.ToString().Split(':')[1]) / 60.0;

        [Fact]
        public void DateSearch_ListsTheDays_UsableBestAndNearMisses_AndTheTuesdayRuleRemovesTuesdays()
        {
            var mp = Start();
            Assert.Equal(16, mp.InitializeMuhurtaInputVariables("1,1,0," + Place + ",01/03/2024,16/03/2024,0,0,-1,-1,0,-1,-1,0"));

            DataTable all = mp.CallFillDates(0).Copy();
            Assert.Equal(March(Enumerable.Range(1, 16).ToArray()), Column(all, 0));
            Assert.Equal(new[] { "5", "6", "0", "1", "2", "3", "4" }, Column(all, 1).Take(7));  // Friday first
            Assert.InRange(Hours(all.Rows[0][2]), 6.74, 6.77);                                  // Delhi sunrise 06:45
            // only the two Tuesdays are rejected; Tuesday marks: (3 or 5 tithi + 0 vaar + 10 yoga) of 25
            Assert.Equal(new[] { "0", "0", "0", "0", "1", "0", "0", "0", "0", "0", "0", "1", "0", "0", "0", "0" }, Column(all, 5));
            Assert.Equal(new[] { "52", "60" }, new[] { all.Rows[4][4], all.Rows[11][4] }.Select(x => x.ToString()));

            // usable days: no Tuesday; Vyaghata (1 Mar 18:15 .. 2 Mar 18:06) cuts the first two days
            DataTable usable = mp.CallFillDates(1).Copy();
            Assert.Equal(March(1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 13, 14, 15, 16), Column(usable, 0));
            Assert.Equal("18:15", usable.Rows[0][3]);
            Assert.Equal("18:06", usable.Rows[1][2]);
            Assert.Equal(Column(usable, 0), Column(mp.CallFillDatesForPanch(0, 1, "", "", 0), 0));

            // best 12: the Shukla days (from the new moon on 10 March, 25 of 25) first, then Krishna days (23 of 25)
            DataTable best = mp.CallFillDates(2).Copy();
            Assert.Equal(March(10, 11, 13, 14, 15, 16, 1, 2, 3, 4, 6, 7), Column(best, 0));
            Assert.Equal(Enumerable.Repeat("100", 6).Concat(Enumerable.Repeat("92", 6)), Column(best, 4));

            // near misses: the Vyaghata hours, which pass the critical checks (tithi, vaar) but fail the yoga
            DataTable near = mp.CallFillDates(3);
            Assert.Equal(March(1, 2), Column(near, 0));
            Assert.Equal(new[] { "18:15", "06:45" }, Column(near, 2));
            Assert.Equal(new[] { "30:45", "18:06" }, Column(near, 3));

            // Gulik Kaal alone (1/2): on Sunday 3 March the 7th eighth of the day from sunrise (06:44), from 15:27
            AddRules(1, 2, new Dictionary<string, string> { ["Chaugharia"] = "4,4,4,4,4,4,4,4,0,4,0" });
            mp = new MuhurtaProcess();
            mp.InitializeMuhurtaInputVariables("1,1,2," + Place + ",03/03/2024,03/03/2024,0,0,-1,-1,0,-1,-1,0");
            int gulik = Enumerable.Range(1, mp.Cntr).First(k => mp.MuhurtaArray[k].GulikKaal == 1);
            var from = new TmType();
            from.NumToTimeType(mp.MuhurtaArray[gulik - 1].MuDayNum);
            Assert.Equal("15:27", from.TimeToStr());

            // tithi gandaant alone (1/3): Krishna Dashami ends at 06:31 on 6 March, within a ghati of the range's end
            // (sunrise 06:41); the search still runs and marks the last entries
            AddRules(1, 3, new Dictionary<string, string>
            {
                ["SpecialCheck"] = string.Join(",", Enumerable.Range(0, 20).Select(k => k == 16 ? "0" : "4")) + ",0",
            });
            mp = new MuhurtaProcess();
            Assert.Equal(5, mp.InitializeMuhurtaInputVariables("1,1,3," + Place + ",01/03/2024,05/03/2024,0,0,-1,-1,0,-1,-1,0"));
            Assert.Equal(25, mp.MuhurtaArray[mp.Cntr].TithiGandaant);
        }

        [Fact]
        public void DayTimes_AreLagnaWindowsFromSunriseToSunrise_AndShowTimesKundliGivesAWindowsChart()
        {
            var mp = Start();
            mp.InitializeMuhurtaInputVariables("1,1,0," + Place + ",01/03/2024,07/03/2024,0,0,-1,-1,0,-1,-1,0");
            mp.CallFillDates(0);
            DataTable times = mp.CallFillTime(2, out byte[] rejected, out int[] records);   // Sunday 3 March 2024

            Assert.Equal(13, times.Rows.Count);
            Assert.Equal(13, records.Length);
            Assert.Equal("06:44", times.Rows[0][0]);
            Assert.Equal("30:43", times.Rows[12][1]);                                           // next sunrise
            Assert.Equal("10", times.Rows[0][3]);                                               // Aquarius rises with the Sun
            var d = new DtType();
            d.StrToDtType("03/03/2024");
            double midnight = Astro.Days(d, new TmType());
            for (int k = 0; k < 13; k++)
            {
                Assert.Equal((10 + k) % 12, Convert.ToInt32(times.Rows[k][3]));
                Assert.Equal(k > 0 ? times.Rows[k - 1][1] : "06:44", times.Rows[k][0]);
                double middle = midnight + (Hours(times.Rows[k][0]) + Hours(times.Rows[k][1])) / 48;
                Assert.Equal((10 + k) % 12, (int)(Deg(0, middle) / 30));
            }

            // 07:20-08:45 Pisces: the planets' signs that day (Sun .. Ketu) from the almanac
            mp.ShowTimesKundli(2, 1, out byte[] rasi, out int counter);
            Assert.Equal(new byte[] { 12, 11, 8, 10, 11, 1, 10, 11, 12, 6 }, rasi.Take(10));
            Assert.Equal(11, mp.Alf[counter].Lagna);
            // the day's first record after sunrise is a Sunday's, the one before it Saturday's
            int first = mp.SetRecForMuArr(2, 2, 0);
            Assert.Equal(new byte[] { 6, 0 }, new[] { mp.MuhurtaArray[first - 1].Vaar, mp.MuhurtaArray[first].Vaar });

            // every check off (1/1): no window has marks to reach, each gets grade 0 and the day still lists them all
            AddRules(1, 1, new Dictionary<string, string>());
            mp = new MuhurtaProcess();
            mp.InitializeMuhurtaInputVariables("1,1,1," + Place + ",01/03/2024,07/03/2024,0,0,-1,-1,0,-1,-1,0");
            mp.CallFillDates(0);
            times = mp.CallFillTime(2, out _, out records);
            Assert.Equal(13, times.Rows.Count);
            Assert.Equal(Enumerable.Repeat("0", 13), Column(times, 2));
        }

        [Fact]
        public void Marriage_RejectsTheBadTarasOfBothPersons_WithinTheTimeWindow_AndScoresLagnaShuddhi()
        {
            var mp = Start();
            // window sunrise + 2 hours .. sunset; births: Ardra (5) and Uttara Ashadha (20)
            mp.InitializeMuhurtaInputVariables("1,2,1," + Place + ",01/03/2024,07/03/2024,2,12,2,5,0,9,20,1");
            // Vipat, Pratyak and Naidhana taras reject: Moon in Vishakha (Pratyak of the 2nd), Anuradha (Vipat of
            // the 1st), Jyeshtha, Mula and Uttara Ashadha; Swati, Purva Ashadha and Shravana pass for both
            DataTable usable = mp.CallFillDates(1);
            Assert.Equal(March(1, 5, 6, 7), Column(usable, 0));
            // inside sunrise + 2 hours .. sunset: 06:46 + 2 on 1 March, sunset 18:24 on 5 and 18:25 on 7 March
            Assert.Equal(new[] { "08:46", "16:00", "08:41", "13:03" }, Column(usable, 2));
            Assert.Equal(new[] { "12:49", "18:24", "14:52", "18:25" }, Column(usable, 3));

            // 3 March (Sun, Mercury, Saturn in Aquarius, Mars and Venus in Capricorn, Rahu in Pisces, Jupiter in Aries):
            // Cancer rising has the 7th and 8th houses taken (10 of 20); Leo rising also Venus in the 6th (5 of 20)
            mp.CallFillDates(0);
            mp.CallFillTime(2, out _, out _);
            Assert.Equal(new byte[] { 10 }, mp.Alf.Where(a => a.Lagna == 3).Select(a => a.Marks[63]).Distinct());
            Assert.Equal(new byte[] { 5 }, mp.Alf.Where(a => a.Lagna == 4).Select(a => a.Marks[63]).Distinct());
            Assert.All(mp.Alf, a => Assert.Equal(20, a.MaxMarks[63]));

            // most rules on (2/5): a lagna window's maximum marks pass 255 and its grade stays a percentage
            AddRules(2, 5, new Dictionary<string, string>
            {
                ["Nakshatra"] = Rule(27, "2", "0"), ["Tithi"] = Rule(30, "2", "0"), ["Karan"] = Rule(11, "2", "0"), ["Yoga"] = Rule(27, "2", "0"),
                ["Vaar"] = Rule(7, "2", "0"), ["SunInSign"] = Rule(12, "2", "0"), ["MoonInSign"] = Rule(12, "2", "0"), ["SunInSign_Sayan"] = Rule(12, "2", "0"),
                ["SpecialCheck"] = string.Join(",", Enumerable.Range(0, 20).Select(k => k == 5 || k == 12 ? "4" : "0")) + ",0",
                ["PlanetCombust"] = Rule(6, "0", "0"), ["VivahSpecial"] = "0,0,0,0,0", ["Eclipse"] = Rule(4, "0", "0"), ["MahPaksh"] = Rule(26, "0", "0"),
                ["TaraBala"] = Rule(9, "2", "0"), ["ChandraBala"] = Rule(12, "2", "0"), ["SuryaBala"] = Rule(12, "2", "0"),
                ["MoonInHouse"] = Rule(12, "2", "0"), ["LagnaNature"] = Rule(12, "2", "0"), ["PlanetInHouse"] = Rule(12, "2", "0"),
                ["InauspiciousYoga"] = Rule(6, "0", "0"), ["InauspiciousTithi"] = Rule(2, "0", "0"), ["AuspiciousYoga"] = Rule(9, "3", "0"),
                ["AuspiciousTithi"] = Rule(5, "3", "0"), ["Chaugharia"] = Rule(10, "2", "0"), ["Hora"] = Rule(7, "2", "0"),
            });
            mp = new MuhurtaProcess();
            mp.InitializeMuhurtaInputVariables("1,2,5," + Place + ",01/03/2024,07/03/2024,0,0,2,5,0,-1,-1,0");
            mp.CallFillDates(0);
            DataTable graded = mp.CallFillTime(2, out _, out _);
            Assert.Contains(mp.AlfTotMaxMarks, m => m > 255);
            Assert.All(Column(graded, 2), g => Assert.InRange(int.Parse(g), 0, 100));
        }

        [Fact]
        public void TheEventsPlace_GivesTheSunriseAndLagnaWindows_WhereverTheHostsChartIs()
        {
            var mp = Start();                                                                   // host's chart at Delhi
            mp.InitializeMuhurtaInputVariables("1,1,0,19:04:00N,72:52:00E,82:30:00E,0,01/03/2024,07/03/2024,0,0,-1,-1,0,-1,-1,0");
            // Mumbai: sunrise 06:58 on 1 March (Delhi 06:46); on 3 March Aquarius rises until 07:35, Pisces until 09:09
            Assert.Equal("06:58", mp.CallFillDates(0).Rows[0][2]);
            DataTable times = mp.CallFillTime(2, out _, out _);
            Assert.Equal(new object[] { "06:56", "07:35", "09:09" }, new[] { times.Rows[0][0], times.Rows[0][1], times.Rows[1][1] });
        }

        [Fact]
        public void Mistakes_AnUnknownCategoryOrDatesPastTheTransitDataThrow_AndAMissingDayGivesNoTimes()
        {
            var mp = Start();
            Assert.Throws<IndexOutOfRangeException>(() =>
                mp.InitializeMuhurtaInputVariables("1,9,0," + Place + ",01/03/2024,07/03/2024,0,0,-1,-1,0,-1,-1,0"));
            Assert.Throws<NullReferenceException>(() =>
                new MuhurtaProcess().InitializeMuhurtaInputVariables("1,1,0," + Place + ",01/06/2024,07/06/2024,0,0,-1,-1,0,-1,-1,0"));

            mp.InitializeMuhurtaInputVariables("1,1,0," + Place + ",01/03/2024,07/03/2024,0,0,-1,-1,0,-1,-1,0");
            mp.CallFillDates(1);
            Assert.Equal(0, mp.CallFillTime(6, out byte[] rejected, out int[] records).Rows.Count);   // only 6 usable days
            Assert.Null(records);
        }
    }
}
