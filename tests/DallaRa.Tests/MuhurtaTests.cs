using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// Muhurta search at New Delhi, 1-7 March 2024 (Friday to Thursday), over transit rows that the
    /// test works out from the library's own Sun, Moon and planet positions.
    /// </summary>
    public class MuhurtaTests
    {
        const string Place = "28:38:00N,77:12:00E,82:30:00E,0";
        static readonly Astronomy Astro = new Astronomy();

        static double Mod(double a, double m) => a - m * Math.Floor(a / m);

        static double Deg(byte planet, double day) => Mod(Astro.CalcDegreePanchang(planet, day), 360);

        // sign/nakshatra segment 0..35 (3 a sign), as the transit tables code it
        static int RasiNx(double d) => (int)(Math.Floor(d / 30) + Math.Floor(d * 3 / 40) - Math.Floor(d / 120));

        static string DayState(double t)
        {
            double sun = Deg(1, t), moon = Deg(2, t), elong = Mod(moon - sun, 360);
            int mah = ((int)Math.Floor(Mod(sun - elong / 12.19 * 0.9856, 360) / 30) + 1) % 12;
            return RasiNx(sun) + "," + RasiNx(moon) + "," + (int)(elong / 6) + "," +
                   (int)(Mod(sun + moon, 360) * 3 / 40) + "," + mah + ",0,0";
        }

        static string PlanetState(double t)
        {
            var codes = new List<int>();
            for (byte p = 3; p <= 9; p++)
            {
                byte b = p == 9 ? (byte)8 : p;
                double d = Deg(b, t), later = Deg(b, t + 0.01);
                if (p == 9) { d = Mod(d + 180, 360); later = Mod(later + 180, 360); }
                codes.Add(RasiNx(d) + (Mod(later - d, 360) > 180 ? 36 : 0));
            }
            return string.Join(",", codes);
        }

        // one row at each change of state: Date = the change, Value = the state that ends there (or that starts, for N2)
        static int Seed(int file, double from, double to, double step, Func<double, string> state, bool valueAfter = false)
        {
            var sql = new StringBuilder();
            int sno = 0;
            string now = state(from);
            for (double t = from; t < to; t += step)
            {
                string next = state(t + step);
                if (next == now) continue;
                double lo = t, hi = t + step;
                while (hi - lo > 1e-6)
                {
                    double mid = (lo + hi) / 2;
                    if (state(mid) == now) lo = mid; else hi = mid;
                }
                string after = state(hi);
                sql.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                    "insert into TransitMasterRec{0}_2000 values({1},{2},'{3}');", file, sno++, hi, valueAfter ? after : now);
                now = after;
            }
            TestDb.Exec(sql.ToString());
            return sno;
        }

        static string Rule(int count, string value, string rule) =>
            string.Join(",", Enumerable.Repeat(value, count)) + "," + rule;

        /// <summary>A MuhurthaAccess row with every check off except those given.</summary>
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

        /// <summary>Delhi chart as ActiveSet, transit rows around 1-7 March 2024, rules for categories 1/0 and 2/1.</summary>
        static MuhurtaProcess Start()
        {
            Chart.Delhi();
            var d = new DtType(); d.StrToDtType("01/03/2024");
            var noon = new TmType(); noon.Hour = 12;
            double first = Astro.Days(d, noon);
            int n1 = Seed(1, first - 2, first + 10, 1 / 48.0, DayState);
            int n2 = Seed(2, first - 2, first + 10, 0.25, t => ((int)Deg(1, t)).ToString(), true);
            int n3 = Seed(3, first - 2, first + 40, 0.25, PlanetState);
            TestDb.Exec($"insert into TransitHeader values('N1',{n1},0,0);insert into TransitHeader values('N2',{n2},0,0);" +
                        $"insert into TransitHeader values('N3',{n3},0,0);insert into TransitHeader values('N4',0,0,0);" +
                        "insert into TransitHeader values('N5',0,0,0);");
            // category 1: Tuesday rejects, tithis give marks
            AddRules(1, 0, new Dictionary<string, string>
            {
                ["Vaar"] = "2,2,0,2,2,2,2,0", ["Tithi"] = Rule(30, "2", "1"),
            });
            // category 2 (marriage): the Moon in Shatabhisha (23) rejects, tara/chandra bala, Rekha and lagna shuddhi marks, hora
            AddRules(2, 1, new Dictionary<string, string>
            {
                ["Nakshatra"] = string.Join(",", Enumerable.Range(0, 27).Select(k => k == 23 ? "0" : "2")) + ",0",
                ["TaraBala"] = "1,2,0,2,0,2,0,2,2,1", ["ChandraBala"] = Rule(12, "2", "1"),
                ["VivahSpecial"] = "1,1,4,4,1", ["Hora"] = Rule(7, "2", "1"),
            });
            return new MuhurtaProcess();
        }

        static void Dump(DataTable t, string title)
        {
            Console.WriteLine("== " + title + " (" + t.Rows.Count + ")");
            foreach (DataRow r in t.Rows) Console.WriteLine(string.Join(" | ", r.ItemArray));
        }

        [Fact]
        public void Probe()
        {
            var mp = Start();
            int days = mp.InitializeMuhurtaInputVariables("7,1,0," + Place + ",01/03/2024,07/03/2024,0,0,-1,-1,0,-1,-1,1");
            Console.WriteLine(days + " rows " + mp.MuhurtaArray.Count);
            Dump(mp.CallFillDates(0).Copy(), "all");
            Dump(mp.CallFillDates(1).Copy(), "usable");
            Dump(mp.CallFillDates(2).Copy(), "best");
            Dump(mp.CallFillDates(3).Copy(), "near");
            Dump(mp.CallFillDatesForPanch(0, 1, "", "", 0).Copy(), "panch");
            mp.CallFillDates(0);
            var times = mp.CallFillTime(2, out byte[] rej, out int[] rec);
            Dump(times, "times day 2");
            Console.WriteLine(string.Join(",", rej ?? new byte[0]) + " / " + string.Join(",", rec ?? new int[0]));
            mp.ShowTimesKundli(2, 1, out byte[] rasi, out int counter);
            Console.WriteLine(string.Join(",", rasi) + " / " + counter);
            Console.WriteLine(mp.SetRecForMuArr(2, 2, 0) + " " + mp.SetRecForMuArr(7, 2, 1));

            foreach (var r in mp.MuhurtaArray) { var dt = new DtType(); dt.NumToDateType(r.MuDayNum); var tm = new TmType(); tm.NumToTimeType(r.MuDayNum);
                Console.WriteLine(dt.DateToStr() + " " + tm.TimeToStr() + " v" + r.Vaar + " t" + r.Tithi + " n" + r.Nakshatra[2] + " y" + r.Yoga + " k" + r.Karan + " rej" + r.FlagReject + " pts" + r.Points + " h" + r.Hora); }
            var mv = new MuhurtaProcess();
            days = mv.InitializeMuhurtaInputVariables("7,2,1," + Place + ",01/03/2024,07/03/2024,2,12,3,5,0,8,20,1");
            Dump(mv.CallFillDates(0).Copy(), "all");
            mv.CallFillDates(0);
            Dump(mv.CallFillTime(3, out rej, out rec), "times day 3");
            Dump(mv.CallFillDates(3).Copy(), "near");
            foreach (var r in mv.MuhurtaArray.Take(40)) { var dt = new DtType(); dt.NumToDateType(r.MuDayNum); var tm = new TmType(); tm.NumToTimeType(r.MuDayNum);
                Console.WriteLine(dt.DateToStr() + " " + tm.TimeToStr() + " v" + r.Vaar + " t" + r.Tithi + " n" + r.Nakshatra[2] + " y" + r.Yoga + " rej" + r.FlagReject + " pts" + r.Points + " h" + r.Hora + " m11 " + r.Marks[11] + "/" + r.MaxMarks[11] + " m62 " + r.Marks[62]); }
        }
    }
}
