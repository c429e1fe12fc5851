using System;
using System.Data;
using System.Linq;
using DallaRa;
using Xunit;
using Xunit.Abstractions;

namespace DallaRa.Tests
{
    public class ChartModules2Tests
    {
        readonly ITestOutputHelper o;
        public ChartModules2Tests(ITestOutputHelper o) { this.o = o; }
        string J(System.Collections.IEnumerable a) { if (a == null) return "null"; return string.Join(",", a.Cast<object>().Select(x => x is double d ? d.ToString("F3") : x is float f ? f.ToString("F3") : x?.ToString())); }

        [Fact]
        public void Explore()
        {
            var s = Chart.Delhi();
            o.WriteLine("deg " + J(s.PlanetDegree));
            o.WriteLine("rasi " + J(s.Rasi));
            o.WriteLine("nak " + J(s.Nakshatra));
            o.WriteLine("cusp " + J(s.Cusp));
            o.WriteLine("incusp " + J(s.PlanetIncusp));
            o.WriteLine("daynum " + s.DayNum + " dayan " + s.Dayan);
            var kp = new House_KP();
            kp.CallChalitDegreesCalc(out var bm, out var bs, out var bsr, out var bmr);
            o.WriteLine("chalit mid " + J(bm) + " / " + J(bmr));
            kp.CallCuspCalc(out var cr, out var cd, out var cl, out var cnl, out var csub, out var cssub);
            o.WriteLine("cusp rasi " + J(cr) + " lord " + J(cl) + " star " + J(cnl));
            kp.CallSignStarLordCalc(out var sl, out var stl);
            o.WriteLine("signlords " + J(sl) + " | " + J(stl));
            var j = new Jamini();
            j.CallKarakCalc(out var kar); o.WriteLine("karak " + J(kar));
            j.CallAvasthaCalc(out var b1, out var b2, out var b3); o.WriteLine("avastha " + J(b1) + " | " + J(b2) + " | " + J(b3));
            j.CallRashmiCalc(out var kir, out var ist); o.WriteLine("rashmi " + J(kir) + " | " + J(ist));
            o.WriteLine("SHAD19 " + J(s.SHAD[19]) + " 21 " + J(s.SHAD[21]));
            for (int r = 0; r < 26; r++) o.WriteLine(" shad" + r + " " + J(s.SHAD[r]));
            j.CallPranpadaCalc(out var pr, out var pd); o.WriteLine("prana " + J(pr) + " | " + J(pd));
            j.CallUpagrahaCalc(out var ud, out var ur, out var ue, out var up); o.WriteLine("upa " + J(ud) + " | " + J(ur));
            new DashasResearch().GetDasaDetailsForResearch(4, s.PlanetDegree[2], s.DayNum, s.DayNum + 3650, out var dl); o.WriteLine("dasha " + J(dl));
            var a = new Astrology();
            a.CallPlanetDegreeSayanCalc(0, out var sd, out var spl, out var sch, out var ai, out var ad, out var sr, out var sn, out var snl, out var sre, out var sco);
            o.WriteLine("sayan " + J(sd) + " r " + J(sr) + " ayan " + ad);
            o.WriteLine("helio " + J(new Astronomy().GetType().Name));
            a.CallLatLongDistCalc(2, out var hl, out var hd, out var hlon); o.WriteLine("helio lon " + J(hlon) + " d " + J(hd));
            a.CallMandi(out var md, out var mr); o.WriteLine("mandi " + md + " " + mr);
            a.CallGulika(out var gd, out var gr); o.WriteLine("gulika " + gd + " " + gr);
            var t = new Transit(); t.TransitGetBirthDegree(out var tb); o.WriteLine("transit birth " + J(tb));
            var lc = new LeoChart();
            foreach (byte n in new byte[] { 0, 9, 31, 33, 61, 62, 70, 81, 82 }) { lc.ShowChart(n, out var ch, out var br, out var cr2); o.WriteLine("chart " + n + ": " + J(ch) + " | " + J(br) + " | " + J(cr2)); }
            var g = new AstroGraph(); g.GraphCategory = 1; g.cDOB.StrToDtType("01/01/2024");
            o.WriteLine("graph5 " + J(g.GetGraphPoints(5)));
            o.WriteLine("graph2 " + J(g.GetGraphPoints(2)));
        }
    
        [Fact]
        public void Explore2()
        {
            var s = Chart.Delhi();
            var kp = new House_KP();
            kp.CallChalitDegreesCalc1(out var a1, out var a2, out var a3, out var a4, out var a5, out var a6, out var a7, out var a8, out var a9, out var a10, out var a11, out var a12);
            o.WriteLine("c1 " + J(a1) + " | " + J(a4) + " | " + J(a11) + " | " + J(a12));
            kp.CallMidHeavenDegreesCalc(out var mh, out var mhr, out var mhn, out var mhrl, out var mhnl, out var mhs);
            o.WriteLine("mh " + mh + " " + mhr + " " + mhn + " " + mhrl + " " + mhnl + " " + mhs);
            kp.CuspCal(0); o.WriteLine("incusp " + J(s.PlanetIncusp) + " cusp0 " + J(s.Cusp0));
            kp.CallStarOccupntCalc(out var so); kp.CallOccupantsOfCuspCalc(out var oc); kp.CallStarOwnerCalc(out var sow); kp.CallOwnerCalc(out var ow);
            o.WriteLine("occ " + J(oc.Cast<byte>()) + "\n owner " + J(ow));
            kp.CallOccupantsCalc(out var pc, out var ps); o.WriteLine("occcalc " + J(pc) + " | " + J(ps));
            kp.CallDepositedInStarCalc(out var d1, out var d2, out var d3); o.WriteLine("dep " + string.Join("|", d1) + " ; " + string.Join("|", d3));
            kp.DispDepositedInSub(out var e1, out var e2, out var e3); o.WriteLine("sub " + string.Join("|", e1));
            kp.CallHouseSignCalc(out var hs); o.WriteLine("housesig " + string.Join(" / ", hs.Select(x => J(x))));
            kp.CallPlanetSignCalc(out var psg); o.WriteLine("plsig " + string.Join(" / ", psg.Select(x => J(x))));
            kp.CallPlanetsSubCalc(out var pd, out var pr, out var prl); o.WriteLine("sub " + J(pr) + " | " + J(prl));
            kp.CallRulingPlanetsCalc(out var rp); o.WriteLine("ruling " + J(rp));
            kp.KPTables(out var v1, out var v2, out var v3, out var kr, out var kf, out var kt); o.WriteLine("kp " + J(v1.Take(12)) + " | " + J(v2.Take(12)) + " | " + J(v3.Take(12)) + " | " + J(kf.Take(12)) + " | " + J(kt.Take(12)));
            kp.CallFortuna(out var fd, out var fr); o.WriteLine("fortuna " + fd + " " + fr);
            var a = new Astrology();
            a.CallLatDistSpeedCalc(0, out var la, out var di, out var sp); o.WriteLine("latdist " + J(la) + " | " + J(sp));
            a.CallTripapa(out var tp); o.WriteLine("tripapa " + J(tp.Skip(100)));
            a.CallShannadiChakra(out var sh); o.WriteLine("shannadi " + J(sh));
            a.CallForceCalc(); o.WriteLine("force " + J(s.ForceR) + " " + J(s.ForceTheeta));
            a.CalcJaimini(out var rn, out var lr, out var lg); o.WriteLine("jaimini " + J(rn) + " | " + J(lr) + " | " + lg);
            a.CalcPindayu(out var ta, out var tl, out var lu, 3, out var pb); o.WriteLine("pindayu " + ta + " " + tl + " " + lu);
            a.CalcAnshayu(out var ta2, out var tl2, out var tad, out var pb2); o.WriteLine("anshayu " + ta2 + " " + tl2 + " " + tad);
            a.CalcLongivitySummary(out var ls); o.WriteLine("summary " + J(ls));
            a.CalcGandmool(out var gc, out var gn); o.WriteLine("gand " + gc + " " + gn);
            var t = new Transit(); t.cDOB.StrToDtType("01/01/2024"); t.cTOB.StrToTmType("12:00:00"); t.TransitGetCurrentDegree(out var cur, out var dow); o.WriteLine("cur " + J(cur) + " dow " + dow);
            t.SetCurrentDateTime(); o.WriteLine("now " + t.cDOB.DateToStr() + " " + t.cTOB.TimeToStrFull());
            var j = new Jamini(); j.CallUpagrahaCalc(out var u1, out var u2, out var u3, out var u4, out var u5, out var u6); o.WriteLine("upa6 " + J(u5) + " | " + J(u6));
        }

        [Fact]
        public void Explore3()
        {
            var s = Chart.Delhi();
            s.DOB.StrToDtType("01/06/2024");
            var m = new Mundane();
            m.CallGetSunDeg(out var dt, 1);
            foreach (DataRow r in dt.Rows) o.WriteLine("sun " + string.Join(" ; ", r.ItemArray) + "  date " + Date(r["DayNum"]));
            m.CalcStambh(out var st, 1); foreach (DataRow r in st.Rows) o.WriteLine("stambh " + string.Join(" ; ", r.ItemArray));
            m.CallRohiniwaas(out var rn); o.WriteLine("rohiniwaas " + rn);
            m.CallArdraEntry(out var ar, 1); foreach (DataRow r in ar.Rows) o.WriteLine("ardra " + string.Join(" ; ", r.ItemArray));
            s.DOB.StrToDtType("01/06/2024");
            m.CallRohiniChakra(out var rc, 1, out var res); foreach (DataRow r in rc.Rows) o.WriteLine("rohini " + string.Join(" ; ", r.ItemArray)); o.WriteLine("res " + res);
            m.CallNakshatraChart(out var lv, out var sv, 1); o.WriteLine("nakchart " + J(lv) + " " + J(sv) + " " + GlobalFunction.gPredictionText);
            m.CallSamvatsarCloudSnakePrediction(0, out var sam, 1); o.WriteLine("samvat " + sam);
            m.CallTrinadiPrediction(1); m.CallSaptanadiPrediction(1); m.CallResultOfTransit(1);
            var s2 = Chart.Delhi(); s2.DOB.StrToDtType("01/06/2024");
            GlobalFunction.gPackageType = 13;
            try { var lc = new LeoChart(); for (byte n = 1; n <= 4; n++) { lc.ShowChart(n, out var ch, out var b, out var c); o.WriteLine("mundane " + n + ": " + J(ch) + " " + s2.DOB.DateToStr() + " " + s2.TOB.TimeToStrFull()); s2.DOB.StrToDtType("01/06/2024"); } }
            finally { GlobalFunction.gPackageType = 0; }
        }
        string Date(object dn) { var d = new DtType(); var t = new TmType(); double x = Convert.ToDouble(dn); d.NumToDateType(x); t.NumToTimeType(x); return d.DateToStr() + " " + t.TimeToStrFull(); }
    
        [Fact]
        public void Explore4()
        {
            SetClass natal = Chart.Delhi();
            GlobalFunction.MaleSet = natal;
            var ast = new Astronomy();
            var mi = typeof(Astronomy).GetMethod("aae", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var d = new DtType(); d.StrToDtType("15/08/1990");
            for (ushort r = 1; r <= 12; r++) o.WriteLine("aae " + r + " " + mi.Invoke(ast, new object[] { d, r }));
            o.WriteLine("ghati " + ast.TimeToGhati(natal.DOB, natal.TOB));
            SetClass year = Chart.Make("15/08/1990", "10:30:00", "28:38N", "77:12E", "82:30E");
            year.OptPredictionYear = 2024;
            GlobalFunction.VarshPhalSet = year; GlobalFunction.ActiveSet = year; GlobalFunction.CurrentVarshYear = 2024; GlobalFunction.PrevVarshYear = 0;
            var vp = new VarshPhal(); vp.SetVarshphalDateTime();
            o.WriteLine("year rasi " + J(year.Rasi));
            GlobalFunction.gPackageType = 3;
            try { var lc = new LeoChart(); foreach (byte n in new byte[] { 1, 2, 13, 5 }) { lc.ShowChart(n, out var ch, out var b, out var c, ref vp); o.WriteLine("varsh " + n + ": " + J(ch)); } }
            finally { GlobalFunction.gPackageType = 0; }
        }
    }
}
