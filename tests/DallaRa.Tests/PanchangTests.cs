/*
 * Checks the Panchang calculations for one almanac day against expected times, names and indices.
 * Each test first calls Delhi. Delhi rebuilds the test database, writes the shared static
 * GlobalFunction settings and makes the chart the active set before astronomy data is computed, so
 * no Panchang or Astronomy call should come before it. Results come back through out arrays and
 * Hashtables keyed by row index, and times are decimal hours compared with tolerances of a few
 * minutes. The festival tests insert their rows only after Delhi has recreated the database.
 */
using System.Collections;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// Panchang jobs of src/Panchang*.cs, checked against the
    /// almanac for New Delhi, Tuesday 9 April 2024 (Chaitra Shukla Pratipada until 20:31, Revati until
    /// 07:32, Vaidhriti until 14:18; sunrise 06:02, sunset 18:44; Vikram 2081, Saka 1946).
    /// </summary>
    public class PanchangTests
    {
        /// <summary>
        /// One minute as a fraction of an hour, so 20 + 31 * Min is 20:31 as decimal hours, about
        /// 20.517.
        /// </summary>
        const double Min = 1.0 / 60.0;

        /// <summary>
        /// The default time of 06:30 falls after the 06:02 sunrise of the almanac day. All settings
        /// are static on GlobalFunction and shared by every test, so each call overwrites whatever
        /// the previous test left. ActiveSet is assigned before SetAstroData, which takes no chart
        /// argument and so must find the chart already active.
        /// </summary>
        static SetClass Delhi(string dob = "09/04/2024", string tob = "06:30:00")
        {
            TestDb.Create();
            GlobalFunction.SetDBPath = "LeoMaster";
            GlobalFunction.Lmt = 12964;
            // Lmt1 is derived from Lmt rather than set on its own, so changing Lmt moves both.
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            GlobalFunction.OptAyanamsaIndex = 0;
            GlobalFunction.OptAyanamsaName = 'L';
            GlobalFunction.OptCalanderMode = 0;
            // The third coordinate, 82:30E, is the meridian of Indian Standard Time, which the
            // expected clock times use.
            var s = Chart.Make(dob, tob, "28:38N", "77:12E", "82:30E");
            GlobalFunction.ActiveSet = s;
            new Astronomy().SetAstroData();
            return s;
        }

        /// <summary>
        /// The ten-day table tests make their calls through a Panchang whose text time is set to
        /// 12:00.
        /// </summary>
        static Panchang Noon()
        {
            var p = new Panchang();
            p.PanchtxtTime.StrToTmType("12:00:00");
            return p;
        }

        /// <summary>
        /// Parses a dd/MM/yyyy string into a DtType for calls that take a date instead of a chart.
        /// </summary>
        static DtType Date(string d)
        {
            var t = new DtType();
            t.StrToDtType(d);
            return t;
        }

        [Fact]
        public void DailyPanchang_MatchesAlmanacDay()
        {
            var s = Delhi();
            var p = new Panchang();
            p.CallPanchangCalc(s.DOB, out double[] a, out double[] ghati);
            Assert.Equal(new double[] { 2081, 1946, 0, 0, 1 }, a[0..5]);   // samvat, saka, Chaitra, Shukla, Pratipada
            Assert.Equal(20 + 31 * Min, a[5], 0.03);                         // tithi ends 20:31
            Assert.Equal(2, a[7]);                                           // Tuesday
            Assert.Equal(26, a[9]);                                          // Revati ...
            Assert.Equal(7 + 32 * Min, a[10], 0.03);                         // ... until 07:32
            Assert.Equal(26, a[12]);                                         // Vaidhriti ...
            Assert.Equal(14 + 18 * Min, a[13], 0.03);                        // ... until 14:18
            // Ghati are counted from sunrise at 2.5 per hour. For example, the tithi end of 20:31
            // minus the 06:02 sunrise is 14.48 hours, which gives about 36.2 ghati.
            Assert.Equal((a[5] - 6 - 2 * Min) * 2.5, ghati[0], 0.1);         // ghati from sunrise 06:02
            // The overload without the ghati output must fill the same array.
            new Panchang().CallPanchangCalc(s.DOB, out double[] b);
            Assert.Equal(a, b);

            double sunrise = new Astronomy().SunRise(s.DayNum);
            // This search starts from sunrise and must land on 07:32, the same time as the Revati
            // end. Revati closes Pisces, so the Moon's entry into Aries and the start of Ashwini
            // coincide.
            double moonInAries = p.CalculateTransit(sunrise, 0.0, 2, 1);
            Assert.Equal("07:32", new TmType().TimeStr(moonInAries));

            // The short array repeats the calendar fields and then holds weekday, nakshatra and
            // yoga at 5..7. In the double array, t[0], t[4] and t[7] hold the tithi, nakshatra and
            // second karana end times.
            new Panchang().CallPanchang1(s.DOB, out short[] v, out double[] t, out string moonRise, out string moonSet);
            Assert.Equal(new short[] { 2081, 1946, 0, 0, 1, 2, 26, 26 }, v[0..8]);
            Assert.Equal(0, v[10]);                                          // Moon enters Aries this day
            Assert.Equal(a[5], t[0], 0.001);
            Assert.Equal(a[10], t[4], 0.001);
            Assert.Equal(a[5], t[7], 0.01);                                  // second karana (Bava) ends with the tithi
            Assert.Equal("06:15", moonRise);
            Assert.Equal("19:33", moonSet);
        }

        [Fact]
        public void PanchDetailsInString_GivesAllCalendarsAndTheDay()
        {
            Delhi();
            // The result is a set of "Key$value" items. Only membership is asserted, so the order
            // and any extra items do not matter.
            var r = new Panchang().CallPanchDetailsInString(0, "09/04/2024", "06:30:00", "28:38N", "77:12E", "82:30E", 0, 'L', "", "", 0);
            foreach (var item in new[] { "NationalSakaName$1946", "NationalPravishteName$20", "PunjabiPravishteName$27", "NepaliSamvatName$2080",
                                         "ChaitradiYear$2081", "KartikadiYear$2080", "DayName$3", "SR$06:02", "SS$18:44",
                                         "Tithi$1", "TithiEnd$20:31", "NakshatraName$27", "NakshatraEnd$07:32", "YogaEnd$14:18" })
                Assert.Contains(item, r);
        }

        [Fact]
        public void TenDayArrays_ListEachChangeWithItsEndTime()
        {
            var s = Delhi();
            // Each row is day of month, weekday, month, paksha and tithi. The second row moves to
            // the 10th, a Wednesday, with tithi 2.
            Noon().CallPanchTithi(s.DOB, out short[][] day, out double[] end);
            Assert.Equal(new short[] { 9, 2, 0, 0, 1 }, day[0]);
            Assert.Equal(20 + 31 * Min, end[0], 0.03);
            Assert.Equal(new short[] { 10, 3, 0, 0, 2 }, day[1]);

            Noon().CallPanchNakshatra(s.DOB, out day, out end);
            Assert.Equal(new short[] { 9, 2, 27, 26 }, day[0]);               // Revati, then Ashwini the same day
            // When two nakshatras run on one date, that date gets a second row. An end time above
            // 24 runs into the next morning: 29 + 6 * Min is 05:06.
            Assert.Equal(new short[] { 9, 2, 1, 0 }, day[1]);
            Assert.Equal(29 + 6 * Min, end[1], 0.05);                          // Ashwini until 05:06 next morning

            Noon().CallPanchYoga(s.DOB, out day, out end);
            Assert.Equal(14 + 18 * Min, end[0], 0.03);
            Noon().CallPanchKaran(s.DOB, out day, out end);
            Assert.Equal(new short[] { 9, 2, 60, 10 }, day[0]);               // Kimstughna
            Noon().CallPanchRasi(s.DOB, out day, out end);
            Assert.Equal(new short[] { 9, 2, 1, 0 }, day[0]);                 // Moon enters Aries at 07:32
            Assert.Equal(7 + 32 * Min, end[0], 0.03);

            // The Sun's sign entries come back as date strings in entry, together with a sign row
            // in day.
            Noon().CallSunRasi(s.DOB, 1, out day, out end, out string[] entry);
            Assert.Equal("13/04/2024", entry[0]);                             // Mesha Sankranti
            Assert.Equal(new short[] { 1, 0 }, day[0]);
            Assert.Equal("14/05/2024", entry[1]);
        }

        [Fact]
        public void MonthReports_RunToMonthEnd()
        {
            var s = Delhi();
            // The report returns its row count. Each Hashtable is keyed by row index from zero and
            // holds boxed values, so end times need a cast to double. The 22 days from the 9th to
            // the 30th give 23 rows because one day has two yoga endings.
            int n = new Panchang().CallYogaReport(s.DOB, out Hashtable days, out _, out Hashtable yoga, out Hashtable end);
            Assert.Equal(23, n);                                             // 9..30 April, Priti and Ayushman both end on the 11th
            Assert.Equal(26, yoga[0]);
            Assert.Equal(14 + 18 * Min, (double)end[0], 0.03);

            // This call returns a row count with one Hashtable per column. Only days, paksh,
            // tithi, tithiEnd, samvat and punjabi are kept.
            n = new Panchang().CallPanchang3Report(s.DOB, out days, out _, out _, out _, out _, out Hashtable paksh, out Hashtable tithi,
                out Hashtable tithiEnd, out _, out _, out _, out _, out _, out _, out _, out _, out Hashtable samvat, out _, out _,
                out _, out _, out Hashtable punjabi, out _, false);
            Assert.Equal(24, n);
            int purnima = 0, vaisakh = 0;
            // The loop keeps the last matching row for each value. If a value never occurs, its
            // index stays 0.
            for (int i = 0; i < n; i++)
            {
                if (System.Convert.ToInt32(tithi[i]) == 15) purnima = i;
                if (System.Convert.ToInt32(punjabi[i]) == 1) vaisakh = i;
            }
            // The row keeps the date on which the tithi runs, and its end time of 29:18 falls at
            // 05:18 on the next day.
            Assert.Equal(23, days[purnima]);                                 // Chaitra Purnima ends 05:18 on the 24th
            Assert.Equal(29 + 18 * Min, (double)tithiEnd[purnima], 0.03);
            Assert.Equal(13, days[vaisakh]);                                 // Vaisakh 1 (Punjabi solar month)
            Assert.Equal(2081, samvat[0]);

            n = new Panchang().CallRasiReport(s.DOB, out days, out _, out Hashtable rasi, out end);
            Assert.Equal(0, rasi[0]);                                        // Aries from 07:32
            Assert.Equal(7 + 32 * Min, (double)end[0], 0.03);
        }

        [Fact]
        public void SunAndMoonRise_TenDays()
        {
            var s = Delhi();
            var p = new Panchang();
            var t = new TmType();
            // riseSet[i][0] is sunrise and riseSet[i][1] is sunset, in decimal hours. TimeStr
            // formats them as HH:mm.
            p.CallSunRise(s.DOB, 1, out short[][] day, out double[][] riseSet);
            Assert.Equal(new short[] { 9, 2 }, day[0]);
            Assert.Equal("06:02", t.TimeStr(riseSet[0][0]));
            Assert.Equal("18:44", t.TimeStr(riseSet[0][1]));
            // Row 9 is the tenth row, the 18th, a Thursday (weekday 4, counting Tuesday as 2), so
            // the call covers ten days.
            Assert.Equal(new short[] { 18, 4 }, day[9]);
            // Moon times come back as formatted strings, and "----" stands where no rise or set
            // falls on that date.
            p.CallMoonRise(s.DOB, 2, out day, out string[][] moon);
            Assert.Equal(new[] { "06:15", "19:33" }, moon[0]);
            Assert.Equal("----", moon[4][1]);                                // no moonset on the 13th (it sets after midnight)
        }

        [Fact]
        public void SpecialYogas_GuruPushyaAndYamghant()
        {
            Delhi();
            // Thursday 24 October 2024: Pushya from before sunrise (06:28) to after the next sunrise.
            int n = new Panchang().CallGuruPushyaYogaReport(Date("01/10/2024"), 1, out Hashtable day, out Hashtable start, out Hashtable end, out Hashtable sday, out _);
            Assert.Equal(4, n);                                              // keys start at 2: one start and one end
            Assert.Equal("24/10/2024", ((DtType)day[2]).DateToStr());
            Assert.Equal(6 + 28 * Min, (double)start[2], 0.03);
            Assert.Equal((short)4, sday[2]);
            // An end above 24 + 6 * Min lies after 06:06 the next morning, beyond the next
            // sunrise.
            Assert.True((double)end[3] > 24 + 6 * Min);
            // Yamghant: Thursday with Krittika (11 April, until 01:38) and Friday with Rohini.
            n = new Panchang().CallYamghantYogaReport(Date("09/04/2024"), 1, out day, out start, out end, out _, out _);
            Assert.Equal("11/04/2024", ((DtType)day[2]).DateToStr());
            Assert.Equal(25 + 38 * Min, (double)end[3], 0.03);
            Assert.Equal("12/04/2024", ((DtType)day[4]).DateToStr());
            // A month from 11/03 ends on 10/04: the yoga of 11/04 lies past the period
            new Panchang().CallYamghantYogaReport(Date("11/03/2024"), 1, out day, out _, out _, out _, out _);
            foreach (DtType x in day.Values) Assert.NotEqual("11/04/2024", x.DateToStr());
        }

        [Fact]
        public void SiderealMidheavenAndAscendantTables()
        {
            Delhi();
            // SidTmBack is set to 0 again before the second table, so both calls begin from the
            // same value.
            var p = new Panchang { SidTmBack = 0 };
            p.CallMidHevenTime(Date("09/04/2024"), out double[] sid, out double[] mc);
            // At RAMC 0 the tropical MC is 0 Aries, so the sidereal MC is 360 minus the ayanamsa.
            // A value of about 24.2 degrees puts mc[0] near 335.8.
            double ayanamsa = 360 - mc[0];                                   // RAMC 0 -> tropical MC 0 Aries
            Assert.InRange(ayanamsa, 24.1, 24.3);                            // Lahiri 2024
            // The second entry is 1/6 hour, which makes the table steps ten minutes apart.
            Assert.Equal(10.0 / 60.0, sid[1], 6);                             // 10-minute steps
            p.SidTmBack = 0;
            p.CallAscTable(Date("09/04/2024"), out sid, out double[] asc);
            // 102.24 degrees is the tropical ascendant at RAMC 0 for latitude 28:38. Subtracting
            // the ayanamsa gives the sidereal value expected in asc[0].
            Assert.Equal(102.24 - ayanamsa, asc[0], 0.1);                    // tropical ascendant at RAMC 0, latitude 28:38
        }

        [Fact]
        public void PlanetRasiEntry_VenusIngresses()
        {
            var s = Delhi();
            // Planet 6 is Venus here. Entry times are day numbers that NumToDateType turns back
            // into dates, and signs are bytes with Aries as 0.
            int n = new Panchang().CallPlanetRasiEntry(s.DOB, 6, true, 0, out Hashtable days, out Hashtable sign, out Hashtable retro, out _);
            Assert.True(n > 10);
            var d = new DtType();
            d.NumToDateType((double)days[0]);
            Assert.Equal("24/04/2024", d.DateToStr());                      // Venus into Aries
            Assert.Equal((byte)0, sign[0]);
            d.NumToDateType((double)days[1]);
            Assert.Equal("19/05/2024", d.DateToStr());                      // and Taurus
        }

        [Fact]
        public void PlanetRasiEntry_RetrogradeMercuryBackIntoPisces()
        {
            var s = Delhi();
            // Mercury, retrograde since 2 April at 3-4 deg Aries, re-enters Pisces on 9 April 2024 (~21:40 IST).
            new Panchang().CallPlanetRasiEntry(s.DOB, 4, true, 0, out Hashtable days, out _, out _, out _);
            var d = new DtType();
            d.NumToDateType((double)days[0]);
            Assert.Equal("09/04/2024", d.DateToStr());
        }

        [Fact]
        public void PlanetCombust_WindowsBracketConjunctions()
        {
            var s = Delhi("01/01/2024");
            var d = new DtType();
            // Jupiter: conjunction 18/05/2024 and 24/06/2025; Mercury: superior 28/02/2024, inferior 11/04/2024.
            new Panchang().CallPlanetCombust(s.DOB, 5, out double[] days, out bool[] start);
            Assert.True(start[0] && !start[1]);
            Assert.InRange(new Astronomy().Days(Date("18/05/2024"), s.TOB), days[0], days[1]);
            Assert.InRange(new Astronomy().Days(Date("24/06/2025"), s.TOB), days[2], days[3]);
            new Panchang().CallPlanetCombust(s.DOB, 4, out days, out start);
            Assert.InRange(new Astronomy().Days(Date("28/02/2024"), s.TOB), days[0], days[1]);
            Assert.InRange(new Astronomy().Days(Date("11/04/2024"), s.TOB), days[2], days[3]);
            d.NumToDateType(days[2]);
            Assert.Equal("05/04/2024", d.DateToStr());
        }

        static void SeedFestivals()
        {
            // TransitHeader gives the day-number span the festival search covers. Tests call this
            // after Delhi so the rows go into the freshly created database.
            TestDb.Exec("insert into TransitHeader values('N1',0,8036.5,15340.5)");   // 2022 .. 2042
            TestDb.Exec("insert into EventMaster values(1,'Sankranti',0,'',0,'','',0,0,'')");
            TestDb.Exec("insert into EventMaster values(7,'Makar Sankranti',10,'Makar Sankranti',6,'','',0,0,'')");
            TestDb.Exec("insert into Events values('Hindu','1','7')");
        }

        [Fact]
        public void Festivals_MakarSankrantiFromSunEntry()
        {
            Delhi();
            SeedFestivals();
            // Sun enters Capricorn 15/01/2024 02:4x and 14/01/2025 09:0x: the festival is the first sunrise after it.
            int n = new Panchang().PanchangFestivalWise(Date("01/01/2024"), 10, 6, 7, "Makar Sankranti", out Hashtable dates);
            Assert.Equal(20, n);
            Assert.Equal("15/01/2024", dates[0]);
            Assert.Equal("15/01/2025", dates[1]);

            // The yearly report for the "Hindu" group finds only the one linked event, and vaar
            // numbers weekdays with Monday as 1.
            n = new Panchang().PanchangYearlyFestivalReport(Date("01/01/2024"), "Hindu", 1, out Hashtable name, out dates, out _, out Hashtable type, out Hashtable vaar, 0);
            Assert.Equal(1, n);
            Assert.Equal("Makar Sankranti", name[0]);
            Assert.Equal("15/01/2024", dates[0]);
            Assert.Equal(1, System.Convert.ToInt32(vaar[0]));                                        // Monday

            // a day shift that is no number ("x") in the event's rule: the error reaches the caller
            TestDb.Exec("update EventMaster set SpecialRule = 'SR,0,0,x' where EventID = 7");
            Assert.Throws<System.FormatException>(() => new Panchang().PanchangFestivalWise(Date("01/01/2024"), 10, 6, 7, "Makar Sankranti", out _));
            Assert.Throws<System.FormatException>(() => new Panchang().PanchangYearlyFestivalReport(Date("01/01/2024"), "Hindu", 1, out _, out _, out _, out _, out _, 0));
        }

        [Fact]
        public void Festivals_DateBeforeTransitDataGivesNothing()
        {
            Delhi();
            SeedFestivals();
            // 1990 lies before the TransitHeader span. The count is 0 and the output Hashtable is
            // still created, only empty.
            int n = new Panchang().PanchangFestivalWise(Date("01/01/1990"), 10, 6, 7, "Makar Sankranti", out Hashtable dates);
            Assert.Equal(0, n);
            Assert.Empty(dates);
        }
    }
}
