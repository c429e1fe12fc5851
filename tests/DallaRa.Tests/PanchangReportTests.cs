using System;
using System.Collections;
using System.Linq;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>
    /// Panchang month tables, special yoga periods, rise/ascendant tables and ephemerides (New Delhi, IST).
    /// Almanac day: Holi Purnima 24/03/2024 (Sunday). Drik Panchang, New Delhi: Purnima 09:54 on the 24th
    /// to 12:29 on the 25th, Bhadra 09:54-23:13, Ekadashi 20/03 ends 02:22 (21st), Trayodashi 04:44 (22nd) to
    /// 07:17 (23rd), Pushya ends 22:38 on the 20th, Uttara Phalguni begins 07:34 on the 24th, sunrise 20/03 06:25,
    /// sunset 18:32. The engine adds no delta-T (69 s in 2024), so end times are compared within 3 minutes.
    /// </summary>
    public class PanchangReportTests
    {
        const double Min3 = 0.05;                       // 3 minutes in hours
        static double Hm(int h, int m) => h + m / 60.0;
        static DtType D(string s) { var d = new DtType(); d.StrToDtType(s); return d; }
        /// <summary>
        /// Reads an engine day number as days since 01/01/2000 00:00 and shifts it 5.5 h to IST.
        /// For example, 0.25 gives 01/01/2000 11:30.
        /// </summary>
        static DateTime Ist(double dayNum) => new DateTime(2000, 1, 1).AddDays(dayNum + 5.5 / 24);
        static double D0(Hashtable h, object k) => Convert.ToDouble(h[k]);

        /// <summary>
        /// A fresh Panchang per test keeps instance settings such as SidTmBack out of the other
        /// tests.
        /// </summary>
        static Panchang Delhi() { Chart.Delhi(); return new Panchang(); }

        [Fact]
        public void Bhadra_OnHoliPurnima2024_FromPurnimaStartTo2313()
        {
            var p = Delhi();
            p.CallBhadra(D("23/03/2024"), 1, out Hashtable day, out Hashtable start, out Hashtable end, out Hashtable startDay, out _);
            // Keys are int row indexes. The smallest one is the first period found from the start
            // date.
            int s = start.Keys.Cast<int>().Min(), e = end.Keys.Cast<int>().Min();
            Assert.Equal("24/03/2024", ((DtType)day[s]).DateToStr());
            Assert.Equal("24/03/2024", ((DtType)day[e]).DateToStr());
            Assert.Equal(Hm(9, 54), D0(start, s), Min3);        // Vishti = first half of Purnima
            Assert.Equal(Hm(23, 13), D0(end, e), Min3);
            // Day-of-week codes count from Sunday = 0.
            Assert.Equal((short)0, startDay[s]);                // Sunday
            // Phalguna (11) shukla (0) Purnima (14) of samvat 2080 found from the calendar date: the same moment
            double purnima = p.ChaitradiToGregorian(2080, 11, 0, 0, 14);
            // The lunar date converts to a day number on the same scale as the report times, so
            // Ist applies to it.
            Assert.Equal(new DateTime(2024, 3, 24, 9, 54, 0), Ist(purnima), TimeSpan.FromMinutes(3));
        }

        [Fact]
        public void TithiAndNakshatraReports_March2024_EndTimesAndVriddhiTithi()
        {
            var p = Delhi();
            int n = p.CallTithiReport(D("20/03/2024"), out Hashtable day, out Hashtable wd, out Hashtable paksh, out Hashtable tithi, out Hashtable end, out Hashtable mah);
            Assert.Equal(12, n);                                // 20th to month end
            Assert.Equal((short)3, wd[0]);                      // Wednesday
            Assert.Equal((short)11, tithi[0]);                  // Amalaki Ekadashi
            // End times are clock hours of the row's day, and an end after midnight runs past 24.
            // Here 02:22 becomes 26.37.
            Assert.Equal(24 + Hm(2, 22), D0(end, 0), Min3);     // ends after midnight: +24 h
            Assert.Equal((short)13, tithi[2]);                  // Trayodashi at both sunrises...
            // A tithi spanning two sunrises has no end on its first day, so that row holds 0.
            Assert.Equal(0.0, D0(end, 2));                      // ...so no end on the 22nd
            Assert.Equal(Hm(7, 17), D0(end, 3), Min3);
            Assert.Equal((11, 0), (Convert.ToInt32(mah[5]), Convert.ToInt32(paksh[5])));  // Phalguna shukla Purnima
            Assert.Equal((0, 1), (Convert.ToInt32(mah[6]), Convert.ToInt32(paksh[6])));   // then Chaitra krishna (purnimanta)

            n = p.CallNakshatraReport(D("20/03/2024"), out _, out _, out Hashtable nak, out Hashtable nEnd);
            Assert.Equal(12, n);
            Assert.Equal(7, Convert.ToInt32(nak[0]));           // Pushya
            Assert.Equal(Hm(22, 38), D0(nEnd, 0), Min3);
            Assert.Equal(Hm(7, 34), D0(nEnd, 4), Min3);         // Purva -> Uttara Phalguni on the 24th
        }

        [Fact]
        public void PanchangReports_MonthTables_AgreeAndRunToMonthEnd()
        {
            var p = Delhi();
            int n = p.CallPanchangReport(D("20/03/2024"), out _, out _, out Hashtable rise, out Hashtable set, out Hashtable len, out _,
                out _, out _, out Hashtable nak, out Hashtable nEnd, out Hashtable yoga, out _, out _, out _, out Hashtable rasi, out Hashtable rEnd);
            Assert.Equal(12, n);
            // Rise and set are day numbers, not hours, so they go through Ist. The tolerance is 2
            // minutes rather than Min3.
            Assert.Equal(new DateTime(2024, 3, 20, 6, 25, 0), Ist(D0(rise, 0)), TimeSpan.FromMinutes(2));
            Assert.Equal(new DateTime(2024, 3, 20, 18, 32, 0), Ist(D0(set, 0)), TimeSpan.FromMinutes(2));
            // The length is in hours while rise and set are day numbers, hence the factor of 24.
            // For example, 18:32 - 06:25 = 12.12 h.
            Assert.Equal((D0(set, 0) - D0(rise, 0)) * 24, D0(len, 0), 3);
            Assert.Equal(5, Convert.ToInt32(yoga[0]));          // Atiganda
            // Ashlesha ends where Cancer ends: the moon sign changes with the nakshatra on the 21st
            Assert.Equal((3, 0.0), (Convert.ToInt32(rasi[0]), D0(rEnd, 0)));
            Assert.Equal(D0(nEnd, 1), D0(rEnd, 1), 3);

            // Report05 once stopped half way: its day loop re-read the advancing date (6 rows instead of 12)
            n = p.CallPanchang1Report(D("20/03/2024"), out _, out _, out _, out _, out _, out _, out _, out Hashtable samvat, out Hashtable saka,
                out Hashtable chMah, out Hashtable kSamvat, out _, out _, out Hashtable season, out _, out Hashtable ayan);
            Assert.Equal(12, n);
            Assert.Equal((2080, 1945, 11, 2080), ((int)samvat[0], (int)saka[0], Convert.ToInt32(chMah[0]), (int)kSamvat[0]));
            Assert.Equal((1, 0), ((int)season[0], (int)ayan[0]));    // Vasant, Uttarayan
            n = p.CallPanchang2Report(D("20/03/2024"), out _, out _, out _, out _, out _, out _, out _, out _, out Hashtable nak2, out _, out _, out _,
                out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out Hashtable moonRise, out _);
            Assert.Equal(12, n);
            Assert.Equal(Convert.ToInt32(nak[11]), Convert.ToInt32(nak2[11]));
            // Moonrise is a HH:mm string, so the pattern accepts 14:14 to 14:18 around the
            // expected time.
            Assert.Matches("^14:1[4-8]$", (string)moonRise[0]);

            // Adhik Shravan 2023 (18/07-16/08/2023): the month table flags the month as adhik
            p.CallPanchang4Report(D("01/08/2023"), out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _,
                out Hashtable mah4, out Hashtable adhik, out _, out _);
            Assert.Equal(4, Convert.ToInt32(mah4[5]));          // Shravan
            Assert.NotEqual(0, Convert.ToInt32(adhik[5]));
        }

        [Fact]
        public void SpecialYogas_March2024()
        {
            var p = Delhi();
            // Sarvartha Siddhi: Sunday with Uttara Phalguni, from the nakshatra's start to the next sunrise
            p.CallSarvarthSiddhiYogaReport(D("24/03/2024"), 1, out Hashtable day, out Hashtable start, out Hashtable end, out _, out _);
            int s = start.Keys.Cast<int>().Min();
            Assert.Equal("24/03/2024", ((DtType)day[s]).DateToStr());
            Assert.Equal(Hm(7, 34), D0(start, s), Min3);
            // A period running past midnight is closed in the next row, so its end sits under key
            // s + 1 and exceeds 24.
            Assert.Equal(24 + Hm(6, 19), D0(end, s + 1), Min3);
            // Rajpradh (Saturday with Chaturdashi) begins when Trayodashi ends on the 23rd
            p.CallRajPradYogaReport(D("23/03/2024"), 1, out day, out start, out _, out Hashtable startDay, out _);
            Assert.Equal(("23/03/2024", (short)6), (((DtType)day[2]).DateToStr(), (short)startDay[2]));
            Assert.Equal(Hm(7, 17), D0(start, 2), Min3);
            // Ravi Pushya needs Pushya on a Sunday: none in March 2024 (Pushya fell on Wednesday the 20th)
            Assert.Equal(2, p.CallRaviPushyaYogaReport(D("01/03/2024"), 1, out day, out _, out _, out _, out _));
            Assert.Empty(day);
            // Siddhi: Thursday 27/02/2025, Amavasya 08:55 to 06:15 next morning, between a Chaturdashi and a Pratipada sunrise
            p.CallSiddhiYogaReport(D("27/02/2025"), 1, out day, out start, out Hashtable end2, out _, out _);
            Assert.Equal("27/02/2025", ((DtType)day[2]).DateToStr());
            Assert.Equal(Hm(8, 55), D0(start, 2), Min3);
            // The Amavasya period ends in the following row, at 06:15 plus 24 h.
            Assert.Equal(24 + Hm(6, 15), D0(end2, 3), Min3);
        }

        [Fact]
        public void RahuKaal_SundayAndMonday()
        {
            var p = Delhi();
            p.CallRahuKaalReport(D("24/03/2024"), out _, out Hashtable wd, out Hashtable rise, out Hashtable set, out Hashtable len,
                out Hashtable rahuS, out Hashtable rahuE, out Hashtable gulikS, out _, out Hashtable yamS, out _);
            // Daylight is split into eight equal parts. For example, a 12.3 h day gives parts of
            // about 1.54 h.
            double part = D0(len, 0) / 8;
            Assert.Equal(0, Convert.ToInt32(wd[0]));
            // Rahu Kaal times are IST clock hours, while set is a day number, so sunset is first
            // converted with Ist.
            Assert.Equal(Ist(D0(set, 0)).TimeOfDay.TotalHours, D0(rahuE, 0), 2);      // Sunday: last eighth
            Assert.Equal(D0(rahuE, 0) - part, D0(rahuS, 0), 6);
            Assert.Equal(D0(rahuS, 0) - part, D0(gulikS, 0), 2);                        // Gulik: seventh
            Assert.Equal(D0(rahuS, 0) - 3 * part, D0(yamS, 0), 2);                      // Yam: fifth
            Assert.Equal(Ist(D0(rise, 1)).TimeOfDay.TotalHours + D0(len, 1) / 8, D0(rahuS, 1), 2);  // Monday: second eighth
        }

        [Fact]
        public void RiseTables_SunriseAndDaysWithoutMoonrise()
        {
            var p = Delhi();
            p.CallSunRiseReport(D("20/03/2024"), 1, out short[][] days, out double[][] riseSet);
            Assert.Equal(12, days.Length);
            Assert.Equal(new short[] { 20, 3 }, days[0]);
            Assert.Equal(new DateTime(2024, 3, 20, 6, 25, 0), Ist(riseSet[0][0]), TimeSpan.FromMinutes(2));
            p.CallMoonRiseReport(D("30/03/2024"), 2, out _, out string[][] moon);
            // "----" marks a day with no moonrise, because the next rise falls after midnight.
            Assert.Equal("----", moon[1][0]);                   // rises at 23:28 on the 30th, next after midnight
            p.CallMoonReport(D("30/03/2024"), out _, out _, out Hashtable moonRise, out _, out _);
            Assert.Equal(moon[0][0], moonRise[0]);
            Assert.Equal("----", moonRise[1]);
        }

        [Fact]
        public void SiderealMidheavenAndAscendantTables()
        {
            var p = Delhi();
            p.CallSiderialTimeReport(D("30/03/2024"), out _, out double[] midnight, out double[] noon, out _);
            Assert.Equal(12.16, midnight[0], 1);                // local sidereal time at 00:00 IST
            // Noon is 12 solar hours after midnight, which is about 12 h 2 min of sidereal time,
            // wrapped past 24. For example, 12.16 + 12.033 - 24 = 0.19.
            Assert.Equal(midnight[0] + 12 + 2 / 60.0 - 24, noon[0], 2);
            p.CallMidHevenTimeReport(D("30/03/2024"), out double[] st, out double[] mc);
            // The tropical MC at sidereal time 0 is 0 degrees, so the sidereal value is 360 minus
            // the ayanamsa. For example, 360 - 335.81 = 24.19.
            double ayan = 360 - mc[0];                          // MC at sidereal time 0 is 0 tropical
            Assert.Equal(24.19, ayan, 1);
            // Ascendant at sidereal time 0, latitude 28.63: tan A = -1/(sin e tan phi) -> 102.25 tropical.
            // The first row once came out 180 degrees off (tan 90 at the quadrant boundary).
            p.SidTmBack = 0;
            p.CallAscTableReport(D("30/03/2024"), out st, out double[] asc);
            Assert.Equal((0.0, 144), (st[0], st.Length));
            // 102.25 tropical minus an ayanamsa of about 24.19 gives roughly 78.06 sidereal.
            Assert.Equal(102.25 - ayan, asc[0], 1);
            p.CallAscTableReportForPrint(D("30/03/2024"), out _, out double[] ascPrint);
            Assert.Equal(asc.Take(5), ascPrint.Take(5));
        }

        [Fact]
        public void AscendantRisingTimes()
        {
            var p = Delhi();
            // 0 Aries (sidereal) rises about an hour after sunrise (06:14) on 30/03/2024, when 16 deg of Pisces are up
            double aries = p.CalculateAscTime(new Astronomy().Days(D("30/03/2024"), new TmType()), 0, 1);
            Assert.InRange(Ist(aries).TimeOfDay.TotalHours, Hm(6, 45), Hm(7, 15));
            // AscDeg is set by CalculateAscTime, and 0 Aries may come back just below 360. Taking
            // the minimum with 360 - AscDeg handles both, e.g. 359.995 counts as 0.005.
            Assert.InRange(Math.Min(p.AscDeg, 360 - p.AscDeg), 0, 0.01);
            p.CallAscEndingReport(D("30/03/2024"), out _, out _, out Hashtable ends, out double ayan, out _);
            // Index 11 is Pisces (Aries is 0), so its end must match the Aries rising time to one
            // decimal of an hour.
            Assert.Equal(Ist(aries).TimeOfDay.TotalHours, ((double[])ends[0])[11], 1);  // Pisces ends as Aries rises
        }

        [Fact]
        public void Ephemerides_DegreesAndKpSubLords()
        {
            var p = Delhi();
            p.CallEphemeriesReport(D("28/03/2024"), out _, out _, out Hashtable deg, out Hashtable rasi, out double ayan);
            Assert.Equal(24.19, ayan, 2);
            Assert.Equal((11, 13.8), (((int[])rasi[0])[1], Math.Round(((double[])deg[0])[1], 1)));   // Sun in Pisces 13.8

            // 31/03/2024 10:30: Sun 16.78 Pisces = Revati (lord Mercury) 0.11 deg in: sub Mercury; Moon in Jyeshtha (Mercury)
            p.CallNakSubLordReport(D("30/03/2024"), out _, out _, out Hashtable deg2, out _, out Hashtable nakLord, out Hashtable subLord, out double ayanL);
            Assert.Equal((4, 4, 4), (((byte[])nakLord[1])[1], ((byte[])subLord[1])[1], ((byte[])nakLord[1])[2]));
            // Krishnamurti ayanamsa from the ayanamsa table: every degree moves by the difference of the ayanamsas
            TestDb.Exec("insert into Ayanamsa values (1,'Krishnamurti','01/01/2000',23.76,0.0000382)");
            // SetDBPath is static, so it stays set for tests that run after this one. The
            // Krishnamurti row must be inserted before the 'K' report reads the table.
            GlobalFunction.SetDBPath = "LeoMaster";
            p.CallNakSubLordReport(D("30/03/2024"), out _, out _, out Hashtable degK, out _, out _, out _, out double ayanK, 'K');
            // The Krishnamurti ayanamsa from the inserted row sits about 0.1 degree below the
            // default one.
            Assert.InRange(ayanL - ayanK, 0.05, 0.15);
            Assert.Equal(ayanL - ayanK, ((double[])degK[0])[7] - ((double[])deg2[0])[7], 3);
        }

        [Fact]
        public void PlanetAndMoonSignEntries()
        {
            var p = Delhi();
            int n = p.CallPlanetRasiEntryReport(D("01/01/2024"), 5, true, 0, out Hashtable days, out Hashtable sign, out Hashtable retro, out Hashtable nak);
            Assert.Equal(3, n);
            Assert.Equal(new DateTime(2024, 5, 1), Ist(D0(days, 0)).Date);    // Jupiter into Taurus, Krittika
            Assert.Equal((1, 2), (Convert.ToInt32(sign[0]), Convert.ToInt32(nak[0])));
            Assert.Equal(new DateTime(2024, 10, 9), Ist(D0(days, 1)).Date);   // turns retrograde in Mrigashira
            Assert.Equal((2, 4), (Convert.ToInt32(retro[1]), Convert.ToInt32(nak[1])));
            p.CallMoonRasiEntryForPrint(D("01/03/2024"), false, 0, out days, out sign, out _, out _);
            Assert.Equal((new DateTime(2024, 3, 2), 7), (Ist(D0(days, 0)).Date, Convert.ToInt32(sign[0])));   // Moon into Scorpio
        }

        [Fact]
        public void RegionalCalendars_SolarDatesAndAdhikMonth()
        {
            var p = Delhi();
            // Punjabi solar month starts on the sankranti day (Phagun 1 = 13/02), Bengali on the next day (Falgun 1 = 14/02)
            p.CallEphemeriesReportPunjabi(D("01/03/2024"), out _, out _, out _, out _, out _, out _, out string[] tithi, out string[] mah, out _);
            // Phagun 1 falls on 13/02, and February 2024 has 29 days, so 01/03 is Phagun 18.
            Assert.Equal(("18", "12"), (tithi[0], mah[0]));
            p.CallEphemeriesReportBen(D("01/01/2024"), out _, out _, out _, out _, out _, out _, out tithi, out mah, out DateTime[] dates);
            // 01/01/2024 falls on Poush 16.
            Assert.Equal(("16", "10"), (tithi[0], mah[0]));     // 16 Poush
            Assert.Equal(("17", "12", 3), (tithi[2], mah[2], dates[2].Month));
            // Moon ephemeris of the year from the Sunday on or before 1 January: Shravan 2023 carries the adhik flag
            int n = p.CallEphemeriesMoonDegree(D("01/08/2023"), out Hashtable day, out _, out _, out _, out _, out Hashtable lunarMah, out Hashtable adhik);
            // 01/01/2023 was a Sunday, so the year table starts on that date itself.
            Assert.Equal("01/01/2023", ((DtType)day[0]).DateToStr());   // a Sunday itself
            // First throws if 04/08/2023 is absent, so this also checks that the table reaches
            // August.
            int aug4 = day.Keys.Cast<int>().First(k => ((DtType)day[k]).DateToStr() == "04/08/2023");
            Assert.Equal(4, Convert.ToInt32(lunarMah[aug4]));
            Assert.NotEqual(0, Convert.ToInt32(adhik[aug4]));
        }
    }
}
