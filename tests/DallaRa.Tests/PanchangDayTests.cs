using System;
using System.Collections;
using System.Data;
using System.Linq;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// Panchang jobs of the panch3 files (hora, choghadiya, rahu kaal, muhurta windows, bhabhog, pushkar/gand mool/panchak,
    /// festivals, Islamic and regional calendars, ephemeris and transit tables) for New Delhi.
    /// Almanac facts used: 07/01/2024 is a Sunday, sunrise 07:15, sunset 17:39; 17/04/2024 is Ram Navami (Navami
    /// until 15:14); Lahiri ayanamsa 24.19 on 01/01/2024; Mercury retrograde 01/04-25/04/2024; Jupiter enters Taurus 01/05/2024.
    /// </summary>
    public class PanchangDayTests
    {
        static DtType Date(string d) { var t = new DtType(); t.StrToDtType(d); return t; }
        static string Str(double dayNum) { var t = new DtType(); t.NumToDateType(dayNum); return t.DateToStr(); }
        static double Hours(object hhmm) { var p = hhmm.ToString().Split(':'); return int.Parse(p[0]) + int.Parse(p[1]) / 60.0; }
        static double DayNum(string d) => (new DateTime(int.Parse(d.Substring(6)), int.Parse(d.Substring(3, 2)), int.Parse(d.Substring(0, 2))) - new DateTime(2000, 1, 1)).TotalDays;

        [Fact]
        public void HoraChoghadiyaRahuKaal_OnASunday()
        {
            Chart.Delhi();
            var p = new Panchang();
            // Hora lords in the order Sun, Venus, Mercury, Moon, Saturn, Jupiter, Mars; a Sunday starts with the Sun.
            p.CallPanchHora(Date("07/01/2024"), out byte[] hora, out double[] horaEnd);
            Assert.Equal(new byte[] { 1, 6, 4, 2, 7, 5, 3, 1 }, hora[1..9]);
            Assert.InRange(horaEnd[1], 8.20, 8.30);                                      // one hour after 07:15
            // Sunday day: Udveg Chal Labh Amrit Kaal Shubh Rog Udveg; night: Shubh Amrit Chal Rog Kaal Labh Udveg Shubh.
            p.CallPanchChaugharia(Date("07/01/2024"), out byte[] chog, out double[] chogEnd);
            Assert.Equal(new byte[] { 0, 5, 3, 1, 6, 4, 2, 0, 4, 1, 5, 2, 6, 3, 0, 4 }, chog);
            Assert.InRange(chogEnd[7], 17.60, 17.70);                                    // the 8th day slot ends at sunset
            // Rahu: Sunday 8th eighth of the day, Monday 2nd; Gulik: Sunday 7th.
            p.CallPanchRahuKaal(Date("07/01/2024"), out _, out byte[] day, out double[] rahuS, out double[] rahuE, out double[] gulikS, out _);
            Assert.Equal(new byte[] { 0, 1, 2 }, day[0..3]);
            Assert.InRange(rahuS[0], 16.30, 16.40);
            Assert.InRange(rahuE[0], 17.60, 17.70);
            Assert.InRange(gulikS[0], 15.00, 15.10);
            Assert.InRange(rahuS[1], 8.50, 8.60);
        }

        [Fact]
        public void MuhuratWindowsForWebApp_Sunday()
        {
            Chart.Delhi();
            DataTable t = new Panchang().CallPanchMuhuratDetailsForWebApp(0, "07/01/2024", "12:00:00", "28:38N", "77:12E", "82:30E", 0, 'L', "", "", 0);
            DataRow rahu = t.Select("Name='RahuKaal'")[0], yam = t.Select("Name='YamKaal'")[0];
            Assert.InRange(Hours(rahu["Start"]), 16.30, 16.40);
            Assert.InRange(Hours(rahu["End"]), 17.60, 17.70);
            Assert.InRange(Hours(yam["Start"]), 12.40, 12.50);                              // Sunday: 5th eighth
            Assert.Equal("1", t.Select("Name='Hora1'")[0]["Val"].ToString());
            Assert.Equal("0", t.Select("Name='Chaugharia1'")[0]["Val"].ToString());
            Assert.Equal(24 + 16, t.Select("Name like 'Hora*' or Name like 'Chaugharia*'").Length);
            // Thursday 27/02/2025: Amavasya (08:55 to 06:15 next morning) lies between a Chaturdashi and a Pratipada sunrise
            t = new Panchang().CallPanchMuhuratDetailsForWebApp(0, "27/02/2025", "12:00:00", "28:38N", "77:12E", "82:30E", 0, 'L', "", "", 0);
            Assert.Equal(new object[] { "08:55", "30:15" }, t.Select("Name='Siddhi'")[0].ItemArray[3..]);
        }

        [Fact]
        public void BhabhogAndBhayat_SpanOfTheBirthNakshatra()
        {
            SetClass s = Chart.Delhi();                                                 // Moon 48.9: Rohini, two thirds gone
            var p = new Panchang();
            double bhabhog = p.GetBhabhog(s.DOB), bhayat = p.GetBhayat(s.DOB);
            Assert.InRange(bhabhog, 52.0, 68.0);                                          // ghatis in a nakshatra
            double gone = (s.PlanetDegree[2] - 40.0) / (40.0 / 3.0);
            Assert.InRange(bhayat / bhabhog, gone - 0.02, gone + 0.02);
        }

        [Fact]
        public void PushkarGandMoolAndPanchak_January2024()
        {
            Chart.Delhi();
            var p = new Panchang();
            // Sunday 21/01 (Dwadashi from evening): Mrigashira from 03:52 to the next sunrise.
            p.CallDwipushkarYogaReport(Date("01/01/2024"), 1, out Hashtable day, out Hashtable start, out Hashtable end, out Hashtable sday, out _);
            Assert.Equal("21/01/2024", ((DtType)day[2]).DateToStr());
            Assert.Equal((short)0, sday[2]);
            Assert.InRange((double)start[2], 27.7, 28.0);
            Assert.InRange((double)end[3], 31.1, 31.3);
            p.CallTripushkarYogaReport(Date("01/01/2024"), 1, out day, out _, out _, out sday, out _);
            Assert.Equal("02/01/2024", ((DtType)day[2]).DateToStr());                      // Tuesday, Saptami, Uttara Phalguni
            Assert.Equal((short)2, sday[2]);
            // Gand mool: Jyeshtha from 08/01 22:0x, Mula ends 10/01 19:4x.
            p.CallGandMoolNakshatra(Date("01/01/2024"), 1, out day, out start, out end, out _, out _);
            var starts = start.Keys.Cast<int>().OrderBy(k => k).ToList();
            Assert.Equal("08/01/2024", ((DtType)day[starts[0]]).DateToStr());
            Assert.InRange((double)start[starts[0]], 21.9, 22.2);
            Assert.Equal("10/01/2024", ((DtType)day[end.Keys.Cast<int>().Where(k => k > starts[0]).Min()]).DateToStr());
            // Panchak: Moon in Aquarius from Saturday 13/01 23:35 until it leaves Pisces 18/01 03:33.
            p.CallPanchak(Date("01/01/2024"), 1, out day, out start, out end, out sday, out _);
            Assert.Single(start);
            Assert.Single(end);
            int k0 = start.Keys.Cast<int>().Single(), k1 = end.Keys.Cast<int>().Single();
            Assert.Equal("13/01/2024", ((DtType)day[k0]).DateToStr());
            Assert.InRange((double)start[k0], 23.5, 23.7);
            Assert.Equal("17/01/2024", ((DtType)day[k1]).DateToStr());
            Assert.InRange((double)end[k1], 27.45, 27.65);
        }

        // Transit rows around Ram Navami 2024: each row holds the state until its Date (day number, UT).
        // Value = sun rasi-nakshatra, moon rasi-nakshatra, karan (tithi = karan/2+1), yoga, mah, eclipse, sansarp.
        // Navami (karans 16, 17) ends 17/04 15:14 IST = 8873.4056; Dashami ends 18/04 16:31 IST.
        static void SeedRamNavami()
        {
            TestDb.Exec("insert into TransitHeader values ('N1',100,8700,9000),('N2',0,8700,9000),('N3',0,8700,9000),('N4',0,8700,9000),('N5',0,8700,9000)");
            TestDb.Exec(@"insert into TransitMasterRec1_2000 (Sno, Date, Value) values
                (1, 8871.80, '0,9,14,1,0,0,0'), (2, 8872.3285, '0,9,15,1,0,0,0'), (3, 8872.87, '0,10,16,2,0,0,0'),
                (4, 8873.4056, '0,10,17,2,0,0,0'), (5, 8873.93, '0,11,18,3,0,0,0'), (6, 8874.459, '0,11,19,3,0,0,0'),
                (7, 8874.9, '0,12,20,3,0,0,0'), (8, 8875.5, '0,12,21,4,0,0,0')");
            TestDb.Exec("insert into EventMaster values (1,'Hindu festivals',0,'Hindu festivals',0,'','',0,0,''), (101,'RamNavami',109,'Ram Navami',2,'','',0,0,'RN')");
            TestDb.Exec("insert into EventMaster values (1001,'Tithi',0,'Tithi <V1> till <T1><,>Tithi <V1> till <T1>, then <V2> till <T2>',0,'','',0,0,'')");
            TestDb.Exec("insert into Events values ('Hindu','1','101')");
        }

        [Fact]
        public void PanchDetailsForWebApp_TithiEndFromTransitRows()
        {
            Chart.Delhi();
            SeedRamNavami();
            string[] r = new Panchang().CallPanchDetailsForWebApp(0, "17/04/2024", "12:00:00", "28:38N", "77:12E", "82:30E", 0, 'L', "", "", 0);
            Assert.Equal("Chaitradi$Calendar@6;6,Samvat@6;2081", r[1]);
            Assert.Contains("Tithi$Tithi@9;15:14", r);
            Assert.Contains("Day$4", r);                                                   // Wednesday
            Assert.InRange(Hours(r.Single(x => x.StartsWith("SunRise$")).Substring(8)), 5.85, 5.95);
            var p = new Panchang();
            Assert.Equal("Tithi 9 till 15:14", p.PrintVal(8, new[] { 8873.4056 }, 1, 1001, 0));
            Assert.Equal("16:31", p.TimeStr(8874.459));
        }

        [Fact]
        public void FestivalReports_RamNavamiFromTithiRows()
        {
            Chart.Delhi();
            SeedRamNavami();
            Assert.Equal("Hindu festivals", new Panchang().FillSubEvents("Hindu", 0).Rows[0]["GroupName"]);
            Hashtable name, date, vaar;
            Assert.Equal(1, new Panchang().PanchangYearlyFestivalReport_FP(Date("10/04/2024"), "Hindu", 1, out name, out date, out _, out _, out vaar, 0));
            Assert.Equal("Ram Navami", name[0]);
            Assert.Equal("17/04/2024", date[0]);
            Assert.Equal("3", vaar[0]);
            Assert.Equal(1, new Panchang().PanchangMonthWise(Date("10/04/2024"), "Hindu", 1, out _, out date, out _, out _, out _, 0));
            Assert.Equal("17/04/2024", date[0]);
            Assert.Equal(1, new Panchang().PanchangGroupWise(Date("10/04/2024"), "Hindu", 1, 1, out _, out date, out _, out _, out _, 0));
            Assert.Equal("17/04/2024", date[0]);
            GlobalFunction.OptCalanderMode = 6;
            Assert.Equal(1, new Panchang().PanchangSamvatWise("Hindu", out _, out date, out _, out _, out _, out DtType samvatStart, 2081, 0));
            Assert.Equal("09/04/2024", samvatStart.DateToStr());                            // Chaitra Shukla Pratipada
            Assert.Equal("17/04/2024", date[0]);
            // Purnimanta Chaitra whose dark half closes Samvat 2081: after Holi 14/03/2025 to Chaitra Purnima 12/04/2025.
            new Panchang().PanchangMahWise(Date("10/04/2024"), "Hindu", out _, out _, out _, out _, out _, out DtType ms, out DtType me, 1, 0);
            Assert.Equal("15/03/2025 12/04/2025", ms.DateToStr() + " " + me.DateToStr());
            GlobalFunction.OptCalanderMode = 0;
            Assert.Equal(0, new Panchang().GetMahOnTithi(Date("15/04/2024"), Date("20/04/2024"), 9));   // Chaitra
            // A month after the TransitHeader range: no festivals.
            Assert.Equal(0, new Panchang().PanchangMonthWise(Date("10/04/2030"), "Hindu", 1, out name, out _, out _, out _, out _, 0));
            Assert.Empty(name);

            // a day shift that is no number ("x") in a festival kept at its own place: the error reaches the caller,
            // and the place is Delhi again
            string latitude = GlobalFunction.ActiveSet.Latitude.LatLongToStrFull();
            TestDb.Exec("update EventMaster set SpecialRule = 'SR,0,0,x', Place = 'Mumbai*#*India*#*19:04N*#*72:52E*#*82:30E' where EventID = 101");
            Assert.Throws<FormatException>(() => new Panchang().PanchangYearlyFestivalReport_FP(Date("10/04/2024"), "Hindu", 1, out _, out _, out _, out _, out _, 0));
            Assert.Throws<FormatException>(() => new Panchang().PanchangMonthWise(Date("10/04/2024"), "Hindu", 1, out _, out _, out _, out _, out _, 0));
            Assert.Throws<FormatException>(() => new Panchang().PanchangGroupWise(Date("10/04/2024"), "Hindu", 1, 1, out _, out _, out _, out _, out _, 0));
            GlobalFunction.OptCalanderMode = 6;
            Assert.Throws<FormatException>(() => new Panchang().PanchangSamvatWise("Hindu", out _, out _, out _, out _, out _, out _, 2081, 0));
            GlobalFunction.OptCalanderMode = 0;
            Assert.Throws<FormatException>(() => new Panchang().PanchangFestivalWise(Date("10/04/2024"), 109, 2, 101, "Ram Navami", out _));
            Assert.Equal(latitude, GlobalFunction.ActiveSet.Latitude.LatLongToStrFull());
        }

        [Fact]
        public void IslamicCalendar_MonthStarts()
        {
            Chart.Delhi();
            TestDb.Exec("insert into TransitHeader values ('N1',0,8700,9300)");
            // Ramadan 1445 began 12/03/2024 in India, Muharram 1446 on 08/07/2024, Ramadan 1446 on 02/03/2025, Eid 31/03/2025.
            var p = new Panchang();
            byte month = 0;
            double next = p.PanchangMuslimCalendar(DayNum("01/01/2024"), "Muslim", ref month, true, out Hashtable name, out Hashtable date, out _, out _, out _, 0);
            Assert.Equal("12/03/2024", date[2]);
            Assert.Equal("8", name[2]);
            p.PanchangMuslimCalendar(next, "Muslim", ref month, false, out name, out date, out Hashtable year, out _, out _, 0);
            Assert.Equal(new object[] { "08/07/2024", "02/03/2025", "31/03/2025" }, new[] { date[0], date[8], date[9] });
            Assert.Equal("1446", year[0]);
            month = 0;
            new Panchang().PanchangMuslimCalendar_2(DayNum("01/01/2024"), "Muslim", ref month, true, out _, out date, out _, out _, out _, 0);
            Assert.Equal("12/03/2024", date[2]);
            // _1 takes the crescent from the transit rows (Shukla Dwitiya around 07/07/2024) and starts at Muharram.
            TestDb.Exec(@"insert into TransitMasterRec1_2000 (Sno, Date, Value) values (1, 8953.5, '0,9,0,1,3,0,0'), (2, 8954.0, '0,9,1,1,3,0,0'),
                (3, 8954.5, '0,10,2,2,3,0,0'), (4, 8955.0, '0,10,3,2,3,0,0'), (5, 8955.5, '0,11,4,3,3,0,0')");
            TestDb.Exec("insert into EventMaster values (1,'Muslim',0,'Muslim',0,'','',0,0,''), (201,'Month',0,'Month',4,'','',0,0,'')");
            TestDb.Exec("insert into Events values ('Muslim','1','201')");
            Assert.Equal(1, new Panchang().PanchangMuslimCalendar_1(Date("01/07/2024"), "Muslim", 2, out name, out date, out year, out _, out _, 0));
            Assert.Equal(new object[] { "0", "08/07/2024", "1446" }, new[] { name[0], date[0], year[0] });
        }

        [Fact]
        public void RegionalCalendars_11April2024()
        {
            Chart.Delhi();
            var p = new Panchang();
            // (mode, paksh, day/tithi, samvat, saka, month): National Chaitra 22 1946; Punjabi Chet 29; Bengali Chaitra 28 1430;
            // Tamil Panguni 29; Kerala Meenam 29 (Kollam 1199); Nepali Chaitra 29 2080; Chaitradi/Kartikadi Chaitra Shukla 3.
            int[,] expect = { { 0, 0, 22, 2081, 1946, 1 }, { 1, 0, 29, 2080, 1945, 1 }, { 2, 0, 28, 2080, 1430, 1 }, { 3, 0, 29, 2080, 1945, 12 },
                              { 4, 0, 29, 2080, 1199, 12 }, { 5, 0, 29, 2080, 1945, 1 }, { 6, 1, 3, 2081, 1946, 1 }, { 7, 1, 3, 2080, 1945, 1 } };
            for (int i = 0; i < 8; i++)
            {
                GlobalFunction.OptCalanderMode = (byte)expect[i, 0];
                p.CallAfterCalanderChange(Date("11/04/2024"), out int paksh, out int tithi, out int samvat, out int saka, out int mah, out int adhik);
                Assert.Equal(new[] { expect[i, 1], expect[i, 2], expect[i, 3], expect[i, 4], expect[i, 5], 0 }, new[] { paksh, tithi, samvat, saka, mah, adhik });
            }
            GlobalFunction.OptCalanderMode = 6;
            p.GetMah(Date("11/04/2024"), out int m, out _, out int t, out int pk);
            p.GetSamvat(Date("11/04/2024"), out int sv, out int sk);
            Assert.Equal(new[] { 1, 3, 1, 2081, 1946 }, new[] { m, t, pk, sv, sk });
            Assert.Equal("11/04/2024", p.CalendarLunarToGregorian(Date("11/04/2024"), 1, 0).DateToStr());   // back to the same day
            GlobalFunction.OptCalanderMode = 0;
        }

        [Fact]
        public void CompleteCalendar_March2024_KshayaTithiRows()
        {
            Chart.Delhi();
            DataTable t = new Panchang().CallPanchCompleteCalendar(Date("01/03/2024"));
            Assert.Equal(33, t.Rows.Count);                                                 // 31 days and two skipped tithis
            DataRow Row(int day, int ch) => t.Select("Date=" + day + " and ChTithi=" + ch)[0];
            Assert.Equal(DBNull.Value, Row(5, 25)["NatTithi"]);                             // Dashami skipped on 05/03: extra row
            Assert.Equal(15, Row(5, 24)["NatTithi"]);                                       // Phalguna 15 (Saka)
            Assert.Equal(30, Row(10, 30)["KrTithi"]);                                       // Amavasya
            Assert.Equal(new object[] { 1, 12 }, new[] { Row(26, 16)["ChMah"], Row(26, 16)["KrMah"] });  // Purnimanta month turns after Holi
            Assert.Equal(new object[] { 1, 1 }, new[] { Row(21, 12)["NatMah"], Row(21, 12)["NatTithi"] }); // Saka new year 21/03
        }

        [Fact]
        public void RegionalMonthReports()
        {
            Chart.Delhi();
            var p = new Panchang();
            // From the Sunday starting the year's weeks: 31/12/2023 is Pausha 10 (national) and Poush 16 (Nepali).
            int n = p.CallEphemeriesNational_NepaliCalendarMoonDegree(Date("01/04/2024"), out Hashtable day, out _, out _, out Hashtable tithi, out Hashtable mah, out Hashtable npTithi, out Hashtable npMah);
            Assert.True(n > 365);
            Assert.Equal(new object[] { "31/12/2023", 10, 9, 16, 9 }, new object[] { ((DtType)day[0]).DateToStr(), tithi[0], mah[0], npTithi[0], npMah[0] });
            // Punjabi Vaisakh and Bengali Baishakh begin 13/04 and 14/04/2024.
            p.CallEphemeriesReportPunjabi_Bengali(Date("01/04/2024"), out _, out _, out _, out _, out _, out _, out string[] pTithi, out string[] pMah, out _, out string[] bTithi, out string[] bMah);
            Assert.Equal(new[] { "4", "2", "3", "2" }, new[] { pTithi[3], pMah[3], bTithi[3], bMah[3] });     // 16/04
            // Tamil Margazhi and Kerala Dhanu on 01/01/2024 (Thai 1 and Makaram 1 fall on 15/01).
            p.CallEphemeriesReportTamilKerala(Date("01/01/2024"), out _, out _, out _, out _, out _, out _, out string[] tTithi, out string[] tMah, out _, out string[] kTithi, out string[] kMah);
            Assert.Equal(new[] { "17", "9", "16", "9" }, new[] { tTithi[0], tMah[0], kTithi[0], kMah[0] });
            p.CallEphemeriesReportTamilKerala(Date("01/04/2024"), out _, out _, out _, out _, out _, out _, out _, out _, out DateTime[] tDates, out _, out _);
            Assert.Equal(new DateTime(2025, 3, 1), tDates[11]);                               // twelve months on, into the next year
            // Lunar day at sunrise: Krishna Panchami on 01/01/2024, Shukla Pratipada after the new moon of 11/01.
            p.CallPlanetentryReport(Date("01/01/2024"), out _, out _, out _, out _, out _, out string[] paksh, out string[] lt, out _, out DateTime[] dates);
            Assert.Equal(new[] { "1", "5", "0", "1" }, new[] { paksh[0], lt[0], paksh[11], lt[11] });
            Assert.Equal(new DateTime(2024, 12, 31), dates[^1]);                             // the whole year
        }

        [Fact]
        public void EphemerisTables_1January2024()
        {
            Chart.Delhi();
            var p = new Panchang();
            p.CallEphemeries(Date("01/01/2024"), out double[] deg, out byte[] nak, out _, out byte[] combust, out byte[] retro, out _, out byte[] rasi);
            Assert.Equal(new byte[] { 8, 20 }, new[] { rasi[1], nak[1] });                 // Sun in Sagittarius, Purva Ashadha
            Assert.InRange(deg[1], 15.8, 16.3);
            Assert.Equal(new byte[] { 1, 0 }, new[] { retro[4], retro[5] });              // Mercury retrograde until 02/01, Jupiter direct
            Assert.Equal(1, combust[3]);                                                   // Mars 13 degrees from the Sun
            Assert.Equal(new byte[] { 11, 5 }, new[] { rasi[8], rasi[9] });               // Rahu in Pisces, Ketu in Virgo
            p.CallEphemeriesOthers(Date("01/01/2024"), 2, out _, out double ayan, out byte[] date, out double[] sun, out _, out _, out _, out _, out byte[] wday);
            Assert.InRange(ayan, 24.15, 24.23);
            Assert.Equal(new byte[] { 1, 10 }, new[] { date[0], date[9] });
            Assert.Equal(new byte[] { 1, 3 }, new[] { wday[0], wday[9] });                 // Monday .. Wednesday
            Assert.InRange(sun[9] - sun[0], 9.0, 9.3);                                     // nine days of the Sun
            p.CallEphemeriesAyanamsa(Date("01/01/2024"), out _, out double[] ayanDeg, out _, out _);
            Assert.InRange(ayanDeg[9] - ayanDeg[0], 0.0, 0.002);
        }

        [Fact]
        public void TransitsStationsAndCombustion_2024()
        {
            Chart.Delhi();
            var p = new Panchang();
            p.CallNextRasiNakshatra(Date("01/01/2024"), 5, true, 0, out _, out _, out double[] days, out byte[] sign, out _, out _, out _);
            Assert.Equal("01/05/2024", Str(days[0]));                                      // Jupiter into Taurus
            Assert.Equal(1, sign[0]);
            p.CallPlanetRasiEntry_FS(Date("01/01/2024"), Date("31/12/2024"), 5, true, 0, out Hashtable entry, out Hashtable esign, out Hashtable kind);
            Assert.Equal(new object[] { "01/05/2024", (byte)1, 1, 2 }, new object[] { Str((double)entry[0]), esign[0], Convert.ToInt32(kind[0]), Convert.ToInt32(kind[1]) });
            Assert.Equal("09/10/2024", Str((double)entry[1]));                              // turns retrograde
            // Mercury stations 01/04/2024 22:14 UT and 25/04/2024 12:54 UT.
            p.CallPlanetRetro_FS(Date("01/01/2024"), Date("31/12/2024"), 4, true, 0, out Hashtable stations, out _, out _);
            var st = stations.Values.Cast<double>().ToList();
            Assert.Contains(st, d => Math.Abs(d - (DayNum("01/04/2024") + 22.23 / 24)) < 0.05);
            Assert.Contains(st, d => Math.Abs(d - (DayNum("25/04/2024") + 12.9 / 24)) < 0.05);
            // Mercury's superior conjunction 28/02/2024 lies inside the first combustion window.
            p.CallPlanetCombust_FS(Date("01/01/2024"), Date("31/12/2024"), 4, out Hashtable cd, out Hashtable cf);
            Assert.InRange(DayNum("28/02/2024"), (double)cd[0], (double)cd[1]);
            Assert.True((bool)cf[0]);
            p.CallPlanetCombustReport(Date("01/01/2024"), 4, out Hashtable rd, out _);
            Assert.Equal((double)cd[0], (double)rd[0], 3);
            // New moon 11/01 17:27 IST, full moon 25/01 23:24 IST.
            p.CallFullMoonNewMoonReport(Date("01/01/2024"), out Hashtable newMoon, out Hashtable fullMoon, out Hashtable when);
            Assert.Equal("11/01/2024 25/01/2024", ((DtType)when[0]).DateToStr() + " " + ((DtType)when[1]).DateToStr());
            Assert.InRange((double)newMoon[0], 17.40, 17.50);
            Assert.InRange((double)fullMoon[1], 23.35, 23.45);
            // 07/01/2024 noon: Moon in Libra, entered 05/01 06:46 IST.
            Assert.Equal(2, p.CallNextRasiNakshatraDailyPrediction(Date("07/01/2024"), out byte moonRasi));
            Assert.Equal(6, moonRasi);
        }

        [Fact]
        public void SignEntriesOfBackwardMovers_AreTheSignEntered()
        {
            Chart.Delhi();
            var p = new Panchang();
            // Rahu enters Aquarius 18/05/2025 (Pisces 30/10/2023, at 0 degrees); retrograde Jupiter re-enters Gemini 05/12/2025
            p.CallNextRasiNakshatra(Date("01/01/2025"), 8, true, 0, out _, out _, out double[] days, out byte[] sign, out _, out _, out _);
            Assert.Equal(("18/05/2025", (byte)10), (Str(days[0]), sign[0]));
            p.CallPlanetRasiEntry(Date("01/01/2025"), 5, true, 0, out Hashtable entry, out Hashtable esign, out _, out _);
            Assert.Equal(("05/12/2025", (byte)2), (Str((double)entry[4]), (byte)esign[4]));
            p.CallPlanetRasiEntryReport(Date("01/01/2025"), 5, true, 0, out entry, out esign, out _, out _);
            Assert.Equal(("05/12/2025", (byte)2), (Str((double)entry[4]), (byte)esign[4]));
            p.CallPlanetRasiEntry_FS(Date("01/01/2023"), Date("31/12/2023"), 8, true, 0, out entry, out esign, out _);
            Assert.Equal(("30/10/2023", (byte)11), (Str((double)entry[0]), (byte)esign[0]));
        }

        [Fact]
        public void SunriseAndAscendantTables_January2024()
        {
            Chart.Delhi();
            var p = new Panchang();
            Assert.Equal(31, p.CallPanchSunRiseSunSet(Date("01/01/2024"), out _, out double[][] riseSet));
            Assert.InRange((riseSet[0][0] - DayNum("01/01/2024")) * 24 + 5.5, 7.18, 7.28);     // 07:14 IST
            Assert.InRange((riseSet[0][1] - DayNum("01/01/2024")) * 24 + 5.5, 17.55, 17.65);   // 17:35 IST
            // Sagittarius rises with the Sun (16 degrees in) and ends an hour later; at 28N Cancer rises in over 2.2 hours, Aries in under 1.7.
            p.CallAscEnding1Report(Date("01/01/2024"), out _, out _, out Hashtable ends, out _, out _);
            var e = (double[])ends[0];
            Assert.InRange(e[8], 8.0, 8.5);
            Assert.True(e[3] - e[2] > 2.2 && e[0] - e[11] < 1.7);
            p.CallAscEnding1ReportForCity(Date("01/01/2024"), out double[] city);
            Assert.Equal(e[8], city[8], 3);
            p.CallAscEnding1Report(Date("01/02/2025"), out Hashtable feb, out _, out _, out _, out _);
            Assert.Equal((28, "28/02/2025"), (feb.Count, feb[27]));                         // no 29 February in 2025
        }
    }
}
