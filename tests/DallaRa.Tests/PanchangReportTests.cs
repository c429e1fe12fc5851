using System;
using System.Collections;
using System.Linq;
using DallaRa;
using Xunit;
using Xunit.Abstractions;

namespace DallaRa.Tests
{
    public class PanchangReportTests
    {
        readonly ITestOutputHelper o;
        public PanchangReportTests(ITestOutputHelper o) { this.o = o; }
        static DtType D(string s) { var d = new DtType(); d.StrToDtType(s); return d; }
        static string S(object v) => v is DtType dt ? dt.DateToStr() : v is double[] a ? "[" + string.Join(",", a.Select(x => x.ToString("0.###"))) + "]" : v is double x2 ? x2.ToString("0.####") : Convert.ToString(v);
        void Dump(string name, Hashtable h) { o.WriteLine(name + "(" + h.Count + "): " + string.Join(" ", h.Keys.Cast<object>().OrderBy(k => Convert.ToInt32(k)).Take(12).Select(k => k + "=" + S(h[k])))); }
        void DumpAll(params (string, Hashtable)[] hs) { foreach (var (n, h) in hs) Dump(n, h); }

        [Fact]
        public void Explore1()
        {
            Chart.Delhi();
            var p = new Panchang();
            int n = p.CallPanchang1Report(D("20/03/2024"), out var a1, out var a2, out var a3, out var a4, out var a5, out var a6, out var a7, out var a8, out var a9, out var a10, out var a11, out var a12, out var a13, out var a14, out var a15, out var a16);
            o.WriteLine("P1 n=" + n); DumpAll(("day", a1), ("wd", a2), ("sr", a3), ("ss", a4), ("paksh", a5), ("tithi", a6), ("tend", a7), ("chS", a8), ("chSaka", a9), ("chMah", a10), ("kS", a11), ("kSaka", a12), ("kMah", a13), ("season", a14), ("gola", a15), ("ayan", a16));
            n = p.CallPanchang2Report(D("20/03/2024"), out var b1, out var b2, out var b3, out var b4, out var b5, out var b6, out var b7, out var b8, out var b9, out var b10, out var b11, out var b12, out var b13, out var b14, out var b15, out var b16, out var b17, out var b18, out var b19, out var b20, out var b21, out var b22, out var b23, out var b24, out var b25, out var b26, out var b27);
            o.WriteLine("P2 n=" + n); DumpAll(("1", b1), ("2", b2), ("3", b3), ("4", b4), ("5", b5), ("6", b6), ("7", b7), ("8", b8), ("9", b9), ("10", b10), ("11", b11), ("12", b12), ("13", b13), ("14", b14), ("15", b15), ("16", b16), ("17", b17), ("18", b18), ("19", b19), ("20", b20), ("21", b21), ("22", b22), ("23", b23), ("24", b24), ("25", b25), ("26", b26), ("27", b27));
            p.CallEphemeriesReport(D("28/03/2024"), out var e1, out var e2, out var e3, out var e4, out var e5);
            o.WriteLine("Eph"); DumpAll(("1", e1), ("2", e2), ("3", e3), ("4", e4));
            o.WriteLine("e5=" + S(e5));
        }

        [Fact]
        public void Explore2()
        {
            Chart.Delhi();
            var p = new Panchang();
            int n = p.CallPlanetCombustReportPrint(D("01/01/2024"), 4, out var c1, out var c2);
            o.WriteLine("Combust n=" + n); DumpAll(("day", c1), ("flag", c2));
            n = p.CallPlanetRasiEntryReport(D("01/01/2024"), 5, true, 0, out var r1, out var r2, out var r3, out var r4);
            o.WriteLine("RasiEntry n=" + n); DumpAll(("days", r1), ("sign", r2), ("retro", r3), ("nak", r4));
            p.CallEphemeriesReportPunjabi(D("01/03/2024"), out var q1, out var q2, out var q3, out var q4, out double ay, out var pk, out var th, out var mh, out var dts);
            o.WriteLine("Punjabi ay=" + ay + " pk=" + string.Join(",", pk ?? new string[0]) + " th=" + string.Join(",", th ?? new string[0]) + " mh=" + string.Join(",", mh ?? new string[0]) + " dt=" + string.Join(",", (dts ?? new DateTime[0]).Select(d => d.ToString("dd/MM")))); DumpAll(("day", q1), ("wd", q2), ("deg", q3));
            p.CallEphemeriesReportBen(D("01/01/2024"), out var w1, out var w2, out var w3, out var w4, out var way, out pk, out th, out mh, out dts);
            o.WriteLine("Ben pk=" + string.Join(",", pk ?? new string[0]) + " th=" + string.Join(",", th ?? new string[0]) + " mh=" + string.Join(",", mh ?? new string[0]) + " dt=" + string.Join(",", (dts ?? new DateTime[0]).Select(d => d.ToString("dd/MM")))); DumpAll(("day", w1), ("wd", w2), ("ay", way));
            n = p.CallEphemeriesMoonDegree(D("01/03/2024"), out var m1, out var m2, out var m3, out var m4, out var m5, out var m6, out var m7);
            o.WriteLine("MoonDeg n=" + n); DumpAll(("day", m1), ("deg", m2), ("rashi", m3), ("paksh", m4), ("tithi", m5), ("mah", m6), ("adhik", m7));
            n = p.CallPanchang4Report(D("20/03/2024"), out var f1, out var f2, out var f3, out var f4, out var f5, out var f6, out var f7, out var f8, out var f9, out var f10, out var f11, out var f12, out var f13, out var f14, out var f15);
            o.WriteLine("P4 n=" + n); DumpAll(("day", f1), ("wd", f2), ("paksh", f3), ("tithi", f4), ("tend", f5), ("nak", f6), ("nend", f7), ("yoga", f8), ("yend", f9), ("karan", f10), ("kend", f11), ("chMah", f12), ("adhik", f13), ("kMah", f14), ("kAdhik", f15));
        }

        [Fact]
        public void Explore3()
        {
            Chart.Delhi();
            var p = new Panchang();
            for (byte pl = 3; pl <= 7; pl++) {
            int n = p.CallPlanetCombustReportPrint(D("01/01/2024"), pl, out var c1, out var c2);
            o.WriteLine("Combust " + pl + " n=" + n); DumpAll(("day", c1), ("flag", c2)); }
        }

        delegate int Yoga(DtType d, int m, out Hashtable a, out Hashtable b, out Hashtable c, out Hashtable e, out Hashtable f);
        [Fact]
        public void Explore4()
        {
            Chart.Delhi();
            var p = new Panchang();
            foreach (var (name, y) in new (string, Yoga)[] { ("Sarvarth", p.CallSarvarthSiddhiYogaReport), ("AmritSiddhi", p.CallAmritSiddhiYogaReport), ("SiddhiNak", p.CallSiddhiNakshatraYogaReport), ("Prashast", p.CallPrashastYogaReport), ("RaviPushya", p.CallRaviPushyaYogaReport), ("RajPrad", p.CallRajPradYogaReport), ("Mrityu", p.CallMrityuYogaReport), ("Dagdha", p.CallDagdhaYogaReport), ("Vish", p.CallVishYogaReport), ("Hutashan", p.CallHutashanYogaReport) })
            {
                int n = y(D("01/03/2024"), 1, out var a, out var b, out var c, out var e, out var f);
                o.WriteLine(name + " n=" + n); DumpAll(("day", a), ("st", b), ("en", c), ("sd", e), ("ed", f));
            }
            int k = p.CallMoonRasiEntryForPrint(D("01/03/2024"), false, 0, out var m1, out var m2, out var m3, out var m4);
            o.WriteLine("MoonRasi n=" + k); DumpAll(("days", m1), ("sign", m2), ("retro", m3), ("nak", m4));
        }

        [Fact]
        public void Explore5()
        {
            Chart.Delhi();
            var p = new Panchang();
            o.WriteLine("Chaitradi 2080 Phalgun(10) S15 = " + p.ChaitradiToGregorian(2080, 11, 0, 0, 14));
            o.WriteLine("AscTime = " + p.CalculateAscTime(8849.0, 0, 1));
            p.CallMoonReport(D("20/03/2024"), out var a, out var b, out var c, out var d, out var e);
            DumpAll(("day", a), ("sr", b), ("mr", c), ("ss", d), ("ms", e));
            int n = p.CallPanchangReport(D("20/03/2024"), out var f1, out var f2, out var f3, out var f4, out var f5, out var f6, out var f7, out var f8, out var f9, out var f10, out var f11, out var f12, out var f13, out var f14, out var f15, out var f16);
            o.WriteLine("PR n=" + n); DumpAll(("day", f1), ("wd", f2), ("sr", f3), ("ss", f4), ("dl", f5), ("pk", f6), ("ti", f7), ("te", f8), ("nk", f9), ("ne", f10), ("yg", f11), ("ye", f12), ("kr", f13), ("ke", f14), ("ra", f15), ("re", f16));
            p.CallRahuKaalReport(D("24/03/2024"), out var r1, out var r2, out var r3, out var r4, out var r5, out var r6, out var r7, out var r8, out var r9, out var r10, out var r11);
            DumpAll(("day", r1), ("wd", r2), ("sr", r3), ("ss", r4), ("dl", r5), ("rs", r6), ("re", r7), ("gs", r8), ("ge", r9), ("ys", r10), ("ye", r11));
            p.CallAscEndingReport(D("30/03/2024"), out var s1, out var s2, out var s3, out double ay, out ushort ai);
            o.WriteLine("Asc ay=" + ay + " ai=" + ai); DumpAll(("day", s1), ("wd", s2), ("deg", s3));
        }
        [Fact]
        public void Explore6()
        {
            Chart.Delhi();
            var p = new Panchang();
            p.CallNakSubLordReport(D("30/03/2024"), out var a1, out var a2, out var a3, out var a4, out var a5, out var a6, out double ay);
            o.WriteLine("NSL ay=" + ay); DumpAll(("day", a1), ("wd", a2), ("deg", a3), ("ra", a4), ("nl", a5), ("sl", a6));
            o.WriteLine(string.Join(";", a5.Values.Cast<object>().Take(1).Select(v => string.Join(",", ((Array)v).Cast<object>()))) + " | " + string.Join(";", a6.Values.Cast<object>().Take(1).Select(v => string.Join(",", ((Array)v).Cast<object>()))));
            p.CallNakSubLordReport(D("30/03/2024"), out a1, out a2, out a3, out a4, out a5, out a6, out ay, 'K');
            o.WriteLine("NSL K ay=" + ay); DumpAll(("deg", a3));
            p.CallSiderialTimeReport(D("30/03/2024"), out var sd, out var v1, out var v2, out var v3);
            o.WriteLine("Sid " + string.Join(",", sd.Take(3)) + " | " + string.Join(",", v1.Take(3)) + " | " + string.Join(",", v2.Take(3)) + " | " + string.Join(",", v3.Take(3)));
            foreach (var (nm, f) in new (string, Action)[] { ("MC", () => { p.CallMidHevenTimeReport(D("30/03/2024"), out var x, out var y); o.WriteLine(nm0(x, y)); }), ("Asc", () => { p.CallAscTableReport(D("30/03/2024"), out var x, out var y); o.WriteLine(nm0(x, y)); }), ("AscP", () => { p.CallAscTableReportForPrint(D("30/03/2024"), out var x, out var y); o.WriteLine(nm0(x, y)); }), ("MCP", () => { p.CallMidHevenTimeReportForPrint(D("30/03/2024"), out var x, out var y); o.WriteLine(nm0(x, y)); }) }) { o.WriteLine(nm); f(); }
            p.CallSunRiseReport(D("20/03/2024"), 1, out var sr, out var rs);
            o.WriteLine("SR " + string.Join(" ", sr.Take(3).Select((x, i) => x[0] + "/" + x[1] + ":" + rs[i][0].ToString("0.0000") + "-" + rs[i][1].ToString("0.0000"))) + " len " + sr.Length);
            p.CallMoonRiseReport(D("20/03/2024"), 2, out var mr, out var ms);
            o.WriteLine("MR " + string.Join(" ", mr.Take(3).Select((x, i) => x[0] + "/" + x[1] + ":" + ms[i][0] + "-" + ms[i][1])) + " len " + mr.Length);
            int n = p.CallNakshatraReport(D("20/03/2024"), out var n1, out var n2, out var n3, out var n4);
            o.WriteLine("Nak n=" + n); DumpAll(("day", n1), ("wd", n2), ("nk", n3), ("ne", n4));
        }
        static string nm0(double[] x, double[] y) => string.Join(",", x.Take(5).Concat(x.Skip(71).Take(3)).Select(v => v.ToString("0.###"))) + " | " + string.Join(",", y.Take(5).Concat(y.Skip(71).Take(3)).Select(v => v.ToString("0.###"))) + " len " + x.Length;

        [Fact]
        public void Explore7()
        {
            Chart.Delhi();
            var p = new Panchang();
            int n = p.CallEphemeriesMoonDegree(D("01/08/2023"), out var m1, out var m2, out var m3, out var m4, out var m5, out var m6, out var m7);
            foreach (int i in new[]{190,195,200,205,210,215,220,225,230,235})
              o.WriteLine(S(m1[i]) + " t" + m5[i] + " p" + m4[i] + " m" + m6[i] + " a" + m7[i] + " r" + m3[i] + " d" + S(m2[i]));
            int k = p.CallPanchang4Report(D("01/08/2023"), out var f1, out var f2, out var f3, out var f4, out var f5, out var f6, out var f7, out var f8, out var f9, out var f10, out var f11, out var f12, out var f13, out var f14, out var f15);
            DumpAll(("tithi", f4), ("chMah", f12), ("adhik", f13), ("kMah", f14), ("kAdhik", f15));
            k = p.CallPanchang1Report(D("01/08/2023"), out var a1, out var a2, out var a3, out var a4, out var a5, out var a6, out var a7, out var a8, out var a9, out var a10, out var a11, out var a12, out var a13, out var a14, out var a15, out var a16);
            o.WriteLine("k=" + k + " keys " + string.Join(",", a10.Keys.Cast<object>().OrderBy(x => Convert.ToInt32(x))) + " day " + string.Join(",", a1.Keys.Cast<object>().OrderBy(x => Convert.ToInt32(x)).Select(x => x + ":" + a1[x])));
        }
    }
}
