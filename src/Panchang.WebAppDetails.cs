/*
 * Builds one day's panchang for a web client as an array of "Key$value" strings, where a value is
 * either plain text or comma-separated "Name@id;text" items. The method first writes its inputs
 * into shared GlobalFunction state: ActiveSet, the ayanamsa and the calendar mode. It then takes
 * sunrise, sunset and sun and moon longitudes from Astronomy and runs the class's calendar
 * routines and FillBinaryData. It scans the DTBinaryFile rows for changes of nakshatra, rasi,
 * tithi, yoga and karan before the next sunrise sr1. Each entry goes into a Hashtable under a
 * running integer key and is copied out in key order at the end.
 */
using System;
using System.Collections;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// The date, time, latitude, longitude and zone strings are parsed by the Str* methods of
        /// SetClass's members. AyanCode picks the ayanamsa used for the niryana values. Entries
        /// come back in the order they were added. An exception inside the try block gives a
        /// one-element array holding strBin, while a parse failure before the try propagates to the
        /// caller.
        /// </summary>
        public string[] CallPanchDetailsForWebApp(int para1, string DOB, string TOB, string Latitude, string Longitude, string Zone, double TCor, char AyanCode, string vCode, string weburl, int para2)
        {
            string strBin = "";
            string st = "";
            string strLM = "";
            string sr = "";
            string ss = "";
            // Next Hashtable key. It starts at 0 and is incremented after every Add, so keys run
            // 0..n-1 with no gaps and Add never meets a duplicate; the copy loop at the end relies
            // on this.
            int pCount = 0;

            Hashtable hs = new Hashtable();
            Astronomy objAstro = new Astronomy();

            // The default is applied only when no path is set, so a path set by an earlier caller
            // is kept.
            if (GlobalFunction.SetDBPath == null)
            {
                GlobalFunction.SetDBPath = "LeoMaster";
            }

            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            GlobalFunction.OptAyanamsaName = AyanCode;

            // The index is derived from the name, so it has to be recomputed every time
            // OptAyanamsaName changes, as at the two later switches.
            GlobalFunction.OptAyanamsaIndex = (byte)objAstro.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
            short SakaY, Ghatika, Season, Day;
            double SunDeg, SunDegSY, Tmp, wTime, MoonNak;
            double sr1, ss2, Dur1;

            SetClass l_ActiveSet = new SetClass();
            // These parses run before the try block, so a malformed input string throws out of the
            // method instead of producing the fallback array.
            l_ActiveSet.DOB.StrToDtType(DOB);
            l_ActiveSet.TOB.StrToTmType(TOB);
            l_ActiveSet.Latitude.StrToLatLongType(Latitude);
            l_ActiveSet.Longitude.StrToLatLongType(Longitude);
            l_ActiveSet.Zone.StrToLatLongType(Zone);
            l_ActiveSet.TCor = TCor;
            // l_ActiveSet and GlobalFunction.ActiveSet are the same object from here on, so the
            // TOB change on the next lines is seen by every Astronomy call that reads ActiveSet.
            GlobalFunction.ActiveSet = null;
            GlobalFunction.ActiveSet = l_ActiveSet;
            // Tmp is the sunrise found from the day number of DOB and TOB. TOB is then overwritten
            // with that sunrise, so SetAstroData and everything after it work at sunrise, not at
            // the given time.
            Tmp = objAstro.SunRise(objAstro.Days(GlobalFunction.ActiveSet.DOB,GlobalFunction.ActiveSet.TOB));
            l_ActiveSet.TOB.NumToTimeType(Tmp);
            objAstro.SetAstroData();

            GlobalFunction.OptCalculationMode = false;
            // sr1 is the sunrise found from Tmp + 1.5, in the same units Days returns. It is the
            // end of the window: every row scan and transit loop below only records events before
            // it.
            sr1=objAstro.SunRise(Tmp+(1.5));
                            ss2=objAstro.SunSet(Tmp);
                            // Day length is the difference of the TimeNum values of sunset and
                            // sunrise; it is formatted later as the Duration entry.
                            Dur1=objAstro.TimeNum(ss2)-objAstro.TimeNum(Tmp);
            // The ayanamsa is switched to 'Z' only while SunDeg is computed, and it is restored to
            // AyanCode before SunDegSY and MoonNak. SunDeg feeds the entries labelled Sayan, Ayan,
            // Gola and Season.
            GlobalFunction.OptAyanamsaName = 'Z';
            GlobalFunction.OptAyanamsaIndex = (byte)objAstro.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
                    
                    SunDeg = objAstro.CalcDegreePanchang(1, Tmp);
                    SunDeg = Astronomy.Modulo(SunDeg, 360);
                    // The value is truncated to 1 or 2 by the short cast. Example: SunDeg 100
                    // gives (190 / 180) + 1 = 2.05, which becomes 2.
                    SakaY = (short)(Astronomy.Modulo(SunDeg + 90, 360) / 180 + 1);
                    // For SunDeg in [0, 360) this is 1 below 180 and 2 from 180 on; for example,
                    // 100 gives 1.55, which becomes 1.
                    Ghatika = (short)(SunDeg / 180 + 1);
                    // Splits the shifted longitude into 60-degree bands, giving 1 to 6; for
                    // example, SunDeg 100 gives 190 / 60 + 1 = 4.17, which becomes 4.
                    Season = (short)(Astronomy.Modulo(SunDeg + 90, 360) / 60 + 1);
                    GlobalFunction.OptAyanamsaName = AyanCode;
                    GlobalFunction.OptAyanamsaIndex = (byte)objAstro.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
                    // Weekday number is taken from the sunrise day count shifted by the zone:
                    // Modulo over 7, plus 1, truncated to short.
                    Day = (short)(Astronomy.Modulo(Tmp + GlobalFunction.ActiveSet.dZone / 360 - 1, 7) + 1);
                    // Moonrise and moonset come back by ref as strings in sr and ss. They are
                    // parsed into SUNR only when the MoonRise and MoonSet entries are written.
                    objAstro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, GlobalFunction.ActiveSet.DOB, ref sr, ref ss);
                    SunDegSY = Astronomy.Modulo(objAstro.CalcDegreePanchang(1, Tmp), 360);
                    // MoonNak keeps the full 0..360 moon longitude until it is reduced modulo 30
                    // for MoonDeg. The Charan calculation depends on running before that
                    // reduction.
                    MoonNak = Astronomy.Modulo(objAstro.CalcDegreePanchang(2, Tmp), 360);
                    // SUNR is only a formatting helper; it is reused for each sun and moon time
                    // string below.
                    TmType SUNR = new TmType();

            string[] test;
            try {
double[] RetArray;
                    int Count = 0;
                    st += "{";
                    int wT, wM, wK, wP, wP2;
                        string[] wCalID;
                            // Calendar names indexed by calendar mode number; only modes 7, 6 and
                            // 0 are used below.
                            wCalID = new string[8];
                                wCalID[0] = "National"; wCalID[1] = "Punjabi";
                                wCalID[2] = "Bengali"; wCalID[3] = "Tamil"; wCalID[4] = "Kerala";
                                wCalID[5] = "Nepali"; wCalID[6] = "Chaitradi";
                                wCalID[7] = "Kartikadi";
                            int wCalID1;
                            wCalID1 = 7;
                            {
                                // Each of the next two blocks sets the calendar mode, reruns
                                // CallPanchangCalc and CallAfterCalanderChange, and writes wM as
                                // the Samvat. For example, the first entry reads
                                // "Kartikadi$Calendar@7;7,Samvat@7;" followed by wM.
                                GlobalFunction.OptCalanderMode = (byte)(wCalID1);
                                CallPanchangCalc(GlobalFunction.ActiveSet.DOB, out RetArray);
                                                    CallAfterCalanderChange(GlobalFunction.ActiveSet.DOB, out Count, out wT, out wM, out wK, out wP, out wP2);
                                st = wCalID[wCalID1] + "$Calendar@" + wCalID1 + ";" + wCalID1;
                                st += ",";
                                strLM = wM.ToString();
                                st += "Samvat@" + wCalID1 + ";" + strLM;
                                hs.Add(pCount, st);
                                pCount++;

                            }

                            wCalID1 = 6;
                            {
                                // Mode 6 stays set in GlobalFunction.OptCalanderMode after this
                                // block; nothing below resets it.
                                GlobalFunction.OptCalanderMode = (byte)(wCalID1);
                                CallPanchangCalc(GlobalFunction.ActiveSet.DOB, out RetArray);
                                                    CallAfterCalanderChange(GlobalFunction.ActiveSet.DOB, out Count, out wT, out wM, out wK, out wP, out wP2);
                                st = wCalID[wCalID1] + "$Calendar@" + wCalID1 + ";" + wCalID1;
                                st += ",";

                                strLM = wM.ToString();
                                st += "Samvat@" + wCalID1 + ";" + strLM; 
                                hs.Add(pCount, st);
                                pCount++;

                            }

                            // The National entry runs no calculation of its own. Its Samvat is the
                            // wK returned by the mode-6 call just above, so this block must stay
                            // after it.
                            wCalID1 = 0;
                            {
                                st = wCalID[wCalID1] + "$Calendar@" + wCalID1 + ";" + wCalID1;
                                st += ",";
                                   strLM = wK.ToString();
                                st += "Samvat@" + wCalID1 + ";" + strLM;
                                hs.Add(pCount, st);
                                pCount++;
                                     
                            }

                            DtType dtt = new DtType();
                            // The range end is DOB plus two days. AddDays handles month and year
                            // rollover, so 30/12 becomes 01/01 of the next year. The "/" in a
                            // custom .NET format is the culture's date separator.
                            DateTime DTT = new DateTime(GlobalFunction.ActiveSet.DOB.Year, GlobalFunction.ActiveSet.DOB.Month, GlobalFunction.ActiveSet.DOB.Day);
                            DTT = DTT.AddDays(2);
                            dtt.StrToDtType(DTT.ToString("dd/MM/yyyy"));
                            // All the remaining entries read DTBinaryFile rows after this call,
                            // using the columns Tithi, Mah, Yoga, Karan, SunRasiNx, MoonRasiNx,
                            // SRDays and Sansarp. An empty table makes Rows[0] throw and leads to
                            // the fallback array.
                            FillBinaryData(GlobalFunction.ActiveSet.DOB, dtt);
                            // wM and wK are overwritten here with row 0 values, replacing the
                            // calendar results used above; wK is Mah + 1.
                            wM = Convert.ToInt32(DTBinaryFile.Rows[0]["Tithi"]);
                            wK = Convert.ToInt32(DTBinaryFile.Rows[0]["Mah"]) + 1;
                            // In the second half of the tithi range, a month number of 12 or less
                            // is moved on by one and wrapped. For example, 12 gives Modulo(12, 12)
                            // + 1 = 1, and 5 gives 6.
                            if (wM > 15 && wK < 13)
                            {
                                wK = (int)(Astronomy.Modulo((wK), 12) + 1);
                            }
                            int YogaC = Convert.ToInt32(DTBinaryFile.Rows[0]["Yoga"]);
                            int KarnaC = Convert.ToInt32(DTBinaryFile.Rows[0]["Karan"]);
                            string DT1List = "";
                            string RasiRun = "";
                            byte wRasi=0, wRasiRun=0;byte wRasi2=0, wRasiRun2=0;byte wCharan=0,wRasi2N=0,wRasiRun2N=0;
                            // The body reaches cnt == 0 and breaks, so only row 0 is ever read
                            // here.
                            for (int cnt = 0; cnt < DTBinaryFile.Rows.Count; cnt++)
                            {
                                wRasi = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["SunRasiNx"]) / 3);
                                // Integer arithmetic on row 0's SunRasiNx. For example, the value
                                // 10 gives wRasi = 3 and wRasiRun = 10 - 3 + 0 = 7.
                                wRasiRun = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["SunRasiNx"]) - wRasi + wRasi / 4);
                                if (cnt == 0)
                                {
                                    // wCharan equals 2 * wRasi + floor(wRasi / 4). For wRasi 3 it
                                    // is 6, so the list holds Nak1@6, Nak2@7 and Nak3@8.
                                    wCharan = (byte)(wRasi * 3 - wRasi + (Convert.ToInt32(Math.Floor((double)wRasi / 4))));
                                    DT1List = "Nak1@" + (wCharan) + ";" + wCharan + ",Nak2@" + (wCharan + 1) + ";" + (wCharan + 1) + ",Nak3@" + (wCharan + 2) + ";" + (wCharan + 2);
                                    st="SunRasiNiryan$Rasi@"+wRasi + ";" + wRasi + "," + DT1List;
                                    hs.Add(pCount, st);
                                    pCount++;
                                    st="SunNakshatra$"+wRasiRun;
                                    hs.Add(pCount, st);
                                    pCount++;
                                    break;
                                }
                            }
                            // SunDeg here is still the 'Z'-ayanamsa longitude in [0, 360), so this
                            // gives 0 to 11.
                            wRasi = (byte)Math.Floor(SunDeg / 30);
                            st="SunRasiSayan$"+wRasi;
                                hs.Add(pCount, st);
                                pCount++;

                            // Starting values come from row 0; the loop then compares each row
                            // with the value tracked from the row before.
                            wRasi2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) / 3);
                            wRasiRun2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) - wRasi2 + wRasi2 / 4);
                            st = "MoonNakshatra$";
                            for (int cnt = 1; cnt < DTBinaryFile.Rows.Count; cnt++)
                            {
                                wRasi2N = (byte)(Convert.ToByte(DTBinaryFile.Rows[cnt]["MoonRasiNx"]) / 3);
                                wRasiRun2N = (byte)(Convert.ToByte(DTBinaryFile.Rows[cnt]["MoonRasiNx"]) - wRasi2N + wRasi2N / 4);
                                if (wRasiRun2 != wRasiRun2N)
                                {
                                    // A change is written only if the row before it started before
                                    // sr1. Its time is that row's SRDays, passed through CalcTime,
                                    // CheckSunRiseEvent and HoursToTimeText, and is written
                                    // against the value that was ending.
                                    if(sr1>Convert.ToDouble(DTBinaryFile.Rows[cnt-1]["SRDays"]))
                                    {
                                        wTime = Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]);
                                        wTime = CalcTime(ref wTime);
                                        CheckSunRiseEvent(ref wTime);
                                        HoursToTimeText(wTime, out RasiRun);
                                        st=st+"MoonNakshatra@" + wRasiRun2 + ";";
                                        st+=RasiRun;
                                        st+=",";
                                    }
                                    // Tracking moves to the new value even when the change is not
                                    // written, so later changes are still detected.
                                    wRasiRun2 = wRasiRun2N;
                                }
                                
                            }
                            // A trailing comma means at least one change was written. Otherwise no
                            // change fell before sr1, and row 0's value is written with an empty
                            // time, for example "MoonNakshatra$MoonNakshatra@7;".
                            if (st.EndsWith(","))
                            {
                                st = st.Substring(0, st.Length - 1);
                            }
                            else
                            {
                                 wRasi2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) / 3);
                                wRasiRun2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) - wRasi2 + wRasi2 / 4); 
                                st=st+"MoonNakshatra@" + wRasiRun2 + ";";
                            }
                            hs.Add(pCount, st);
                            pCount++;
                            wRasi2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) / 3);
                                wRasiRun2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) - wRasi2 + wRasi2 / 4);
                            // Same scan as MoonNakshatra, but changes are detected on MoonRasiNx /
                            // 3 rather than on the derived run value.
                            st = "MoonRasi$";
                            RasiRun = "";
                            for (int cnt = 1; cnt < DTBinaryFile.Rows.Count; cnt++)
                            {
                                wRasi2N = (byte)(Convert.ToByte(DTBinaryFile.Rows[cnt]["MoonRasiNx"]) / 3);
                                wRasiRun2N = (byte)(Convert.ToByte(DTBinaryFile.Rows[cnt]["MoonRasiNx"]) - wRasi2N + wRasi2N / 4);
                                if (wRasi2 != wRasi2N)
                                {
                                    if (sr1 > Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]))
                                    {
                                        wTime = Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]);
                                        wTime = CalcTime(ref wTime);
                                        CheckSunRiseEvent(ref wTime);
                                        HoursToTimeText(wTime, out RasiRun);
                                        st = st + "MoonRasi@" + wRasi2 + ";";
                                        st += RasiRun;
                                        st += ",";
                                    }
                                    wRasi2 = wRasi2N;
                                }
                            }
                            if (st.EndsWith(","))
                            {
                                st = st.Substring(0, st.Length - 1);
                            }
                            else
                            {
                                wRasi2 = (byte)(Convert.ToByte(DTBinaryFile.Rows[0]["MoonRasiNx"]) / 3);st = st + "MoonRasi@" + wRasi2 + ";";
                            }
                            hs.Add(pCount, st);
                            pCount++;
                            // Uses wM from row 0 before the Tithi loop folds and overwrites it: 16
                            // and above gives 2, otherwise 1.
                            if (wM > 15)
                            {
                                Count = 2;
                            }
                            else
                            {
                                Count = 1;
                            }
                            st="Paksh$"+Count;
                                hs.Add(pCount, st);
                                pCount++;
                            // bAdd turns false once a timed change has been written. A later
                            // change at or after sr1 then just stops the scan instead of adding an
                            // untimed entry.
                            bool bAdd=true;
                                st="Tithi$";
                                // wM was read from row 0, so row 0 never counts as a change. The
                                // first change is at cnt 1 or later, so cnt - 1 is a valid row;
                                // the Yoga and Karan scans rely on the same fact.
                                for (int cnt = 0; cnt < DTBinaryFile.Rows.Count; cnt++)
                                    {
                                        if (Convert.ToInt32(DTBinaryFile.Rows[cnt]["Tithi"]) != wM)
                                        {
                                            if (sr1 > Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]))
                                            {
                                                bAdd = false;
                                                wTime = Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]);
                                                wTime = CalcTime(ref wTime);
                                                CheckSunRiseEvent(ref wTime);
                                                HoursToTimeText(wTime, out DT1List);
                                                // Folds second-half tithis into 1..15, with 30 kept
                                                // as 30. For example, 20 gives 5, while 30 gives
                                                // Modulo 0 and is set back to 30.
                                                if (wM > 15)
                                                {
                                                    wM = (int)(Astronomy.Modulo(wM, 15));
                                                    if (wM == 0)
                                                    {
                                                        wM = 30;
                                                    }
                                                }
                                                st=st+"Tithi@" + wM + ";"+DT1List;
                                                st+=",";
                                            }
                                            else
                                            {
                                                // The first change at or after sr1 ends the scan. If
                                                // nothing was written yet, the current tithi is
                                                // written without a time, since it lasts past sr1.
                                                if (bAdd == false)
                                                    break;
                                                if (wM > 15)
                                                {
                                                    wM = (int)(Astronomy.Modulo(wM, 15));
                                                    if (wM == 0)
                                                    {
                                                        wM = 30;
                                                    }
                                                }
                                                st=st+"Tithi@" + wM + ";";
                                                st+=",";
                                                break;
                                            }
                                            // Reached only after a timed entry; wM moves to the
                                            // new row's tithi so the next change is measured from
                                            // it.
                                            wM = Convert.ToInt32(DTBinaryFile.Rows[cnt]["Tithi"]);
                                        }
                                    }
                                    if (st.EndsWith(","))
                                    {
                                        st = st.Substring(0, st.Length - 1);
                                    }
                                    hs.Add(pCount, st);
                                pCount++;

                                        // Counts whole 40/3-degree segments, then 10/3-degree
                                        // quarters within one, giving 1 to 4. For example, MoonNak
                                        // 20 gives segment 1, remainder 6.67, and 6.67 * 3 / 10 =
                                        // 2, so the result is 3.
                                        wRasi2 = (byte)(Math.Floor(MoonNak * 3 / 40));
                                        wRasi2N = (byte)(Math.Floor((MoonNak - (wRasi2 * 40 / 3.0)) * 3 / 10) + 1);
                                        st="Charan$"+wRasi2N;
                                            hs.Add(pCount, st);
                                        pCount++;

                                    bAdd=true;
                                        st="Yoga$";
                                        // Same logic as the Tithi scan, tracking YogaC from row 0
                                        // with no folding.
                                        for (int cnt = 0; cnt < DTBinaryFile.Rows.Count; cnt++)
                                        {
                                            if (Convert.ToInt32(DTBinaryFile.Rows[cnt]["Yoga"]) != YogaC)
                                            {
                                                if (sr1 > Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]))
                                                {
                                                    bAdd = false;
                                                    wTime = Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]);
                                                    wTime = CalcTime(ref wTime);
                                                    CheckSunRiseEvent(ref wTime);
                                                    HoursToTimeText(wTime, out DT1List);
                                                    st=st+"Yoga@" + YogaC + ";"+DT1List;
                                                    st+=",";
                                                }
                                                else
                                                {
                                                    if (bAdd == false)
                                                        break;
                                                       st=st+"Yoga@" + YogaC + ";";
                                                    st+=",";
                                                    break;
                                                }
                                                YogaC = Convert.ToInt32(DTBinaryFile.Rows[cnt]["Yoga"]);
                                            }
                                        }
                                        if (st.EndsWith(","))
                                        {
                                            st = st.Substring(0, st.Length - 1);
                                        }
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st="Karan$";
                                        // Unlike Tithi and Yoga, this scan has no stop flag or
                                        // break. Every change before sr1 is written and later ones
                                        // are skipped, so no change before sr1 leaves just
                                        // "Karan$".
                                        for (int cnt = 0; cnt < DTBinaryFile.Rows.Count; cnt++)
                                        {
                                            if (Convert.ToInt32(DTBinaryFile.Rows[cnt]["Karan"]) != KarnaC)
                                            {
                                                if (sr1 > Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]))
                                               {
                                                    wTime = Convert.ToDouble(DTBinaryFile.Rows[cnt - 1]["SRDays"]);
                                                    wTime = CalcTime(ref wTime);
                                                    CheckSunRiseEvent(ref wTime);
                                                    HoursToTimeText(wTime, out DT1List);
                                                // wTime is reused here as the karan number, because
                                                // its time text is already in DT1List. Mapping: 0
                                                // gives 11; 57, 58 and 59 give 8, 9 and 10; 1 to 56
                                                // cycle through 1 to 7 (8 gives (7 % 7) + 1 = 1).
                                                if (KarnaC == 0)
                                                {
                                                    wTime = (10);
                                                }
                                                else if (KarnaC >= 57)
                                                {
                                                    wTime = (KarnaC - 50);
                                                }
                                                else if ((KarnaC) > 0 && (KarnaC) < 57)
                                                {
                                                    wTime =(KarnaC - 1) % 7;
                                                }
                                                st=st+ "Karan@" + (wTime + 1) + ";" + DT1List;
                                                st+=",";
                                                }
                                                KarnaC = Convert.ToInt32(DTBinaryFile.Rows[cnt]["Karan"]);
                                            }
                                        }
                                        if (st.EndsWith(","))
                                        {
                                            st = st.Substring(0, st.Length - 1);
                                        }
                                        hs.Add(pCount, st);
                                        pCount++;
                                        // A positive Sansarp on row 0 gives flag 2 and leaves wK
                                        // as it is. Otherwise a wK above 12 is reduced by 12 with
                                        // flag 1, and anything else gets flag 0. The result is
                                        // written as "Mah$Mah@wK;flag".
                                        if (Convert.ToInt32(DTBinaryFile.Rows[0]["Sansarp"]) > 0)
                                        {
                                            wP2 = 2;
                                        }
                                        else
                                        {
                                            if (wK > 12)
                                            {
                                                wK = (wK - 12);
                                                wP2 = 1;
                                            }
                                            else
                                            {
                                                wP2 = 0;
                                            }
                                        }
                                        strLM = wK.ToString();
                                        st="Mah$Mah@"+strLM+";"+wP2;
                                            hs.Add(pCount, st);
                                        pCount++;
                                        st=st+",";
                                        strLM = Day.ToString();
                                    st="Day$"+strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st=st+",";
                                        // Tmp is the sunrise day count from the start of the
                                        // method, formatted through SUNR.
                                        strLM = SUNR.TimeStr(Tmp);
                                    st = "SunRise$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        strLM = SUNR.TimeStr(ss2);
                                    st = "SunSet$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        HoursToTimeText(Dur1, out strLM);
                                        st = "Duration$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        // The moonrise string from MoonRiseSet is parsed into SUNR
                                        // and turned into a day count on DOB, so it is formatted
                                        // the same way as the sunrise.
                                        SUNR.StrToTmType(sr.ToString());
                                        strLM = SUNR.TimeStr(objAstro.Days(GlobalFunction.ActiveSet.DOB, SUNR));
                                    st = "MoonRise$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        SUNR.StrToTmType(ss.ToString());
                                        strLM = SUNR.TimeStr(objAstro.Days(GlobalFunction.ActiveSet.DOB, SUNR));
                                    st = "MoonSet$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        // SakaY is written under the key Ayan and Ghatika under
                                        // Gola.
                                        strLM = SakaY.ToString();
                                    st = "Ayan$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        strLM = Ghatika.ToString();
                                    st = "Gola$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        strLM = Season.ToString();
                                    st = "Season$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        st = st + ",";
                                        // Longitudes are reduced to the degrees within their
                                        // 30-degree sign and formatted with the same helper used
                                        // for hours.
                                        SunDegSY = Astronomy.Modulo(SunDegSY, 30);
                                        HoursToTimeText(SunDegSY, out strLM);
                                    st = "SunDegNiryan$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        SunDeg = Astronomy.Modulo(SunDeg, 30);
                                        HoursToTimeText(SunDeg, out strLM);
                                    st = "SunDegSayan$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;
                                        // This reduction is why the Panchak section reads both
                                        // longitudes again instead of using these variables.
                                        MoonNak = Astronomy.Modulo(MoonNak, 30);
                                        HoursToTimeText(MoonNak, out strLM);
                                    st = "MoonDeg$" + strLM;
                                        hs.Add(pCount, st);
                                        pCount++;

                                        //Panchak
                                        SunDegSY = objAstro.CalcDegreePanchang(1, Tmp);
                                        MoonNak = objAstro.CalcDegreePanchang(2, Tmp);
                                        int wMoonRasi, wNextRasi, wKaranNo, wNakNo;
                                        double wTm, wNext;
                                        // Moon sign at sunrise as 1 to 12.
                                        wMoonRasi = (int)(Math.Floor(MoonNak / 30) + 1);
                                        // The search starts just before Tmp so that a boundary
                                        // exactly at sunrise is not skipped.
                                        wTm = Tmp - 0.00001;
                                        // Target is the end of the current sign. For example, sign
                                        // 10 gives 10 * 30 = 300 degrees, and sign 12 wraps to 0.
                                        wNext = Astronomy.Modulo(wMoonRasi, 12);
                                        wTime = CalculateTransit(wTm, wNext * 30, 2, 1);
                                        wTm = CalcTime(ref wTime);
                                        // MonDeg is a class member, not a local, so the moon
                                        // longitude at sr1 is left there after the method returns.
                                        // wNextRasi is the moon's sign at sr1.
                                        MonDeg = objAstro.CalcDegreePanchang(2, sr1);
                                        wNextRasi = (int)(Math.Floor(MonDeg / 30) + 1);
                                        st = "Panchak$";
                                        // A start is written only when the moon goes from sign 10
                                        // at sunrise to sign 11 at sr1, and an end only for 12 to
                                        // 1. In any other case the entry is just "Panchak$".
                                        if (wMoonRasi == 10 && wNextRasi == 11)
                                        {
                                            CheckSunRiseEvent(ref wTm);
                                            HoursToTimeText(wTm, out strLM);
                                            st = st + "PanchakStart@" + strLM;
                                        }

                                        if (wMoonRasi == 12 && wNextRasi == 1)
                                        {
                                            CheckSunRiseEvent(ref wTm);
                                            HoursToTimeText(wTm, out strLM);
                                            st = st + "PanchakEnd@" + strLM;
                                        }
                                        hs.Add(pCount, st);
                                        pCount++;
                                        //Bhadra
                                        wKaranNo = (int)Math.Floor(Astronomy.Modulo(MoonNak - SunDegSY, 360) / 6);
                                        wNext = Astronomy.Modulo(wKaranNo + 1, 60);
                                        // The search starts from the class member sunRiseDays.
                                        // Each pass then continues from the last transit until one
                                        // falls at or after sr1.
                                        wTime = CalculateTransit(sunRiseDays, wNext * 6, 3, 1);
                                        wTm = CalcTime(ref wTime);
                                        st = "Bhadra$";
                                        while (wTime < sr1)
                                        {
                                            CheckSunRiseEvent(ref wTm);
                                            // Boundaries 7, 14, …, 56 are written as starts and 8,
                                            // 15, …, 57 as ends; the wNext > 5 test excludes 0 and
                                            // 1. Starts are appended with no separator, while ends
                                            // get a leading comma once any item is present.
                                            if (wNext % 7 == 0 && wNext > 5)
                                            {
                                                HoursToTimeText(wTm, out strLM);
                                                st = st + "BhadraStart@" + strLM;
                                            }
                                            else if (wNext % 7 == 1 && wNext > 5)
                                            {
                                                HoursToTimeText(wTm, out strLM);
                                                if (st.Contains("@") == false)
                                                {
                                                    st = st + "BhadraEnd@" + strLM;
                                                }
                                                else
                                                {
                                                    st = st + ",BhadraEnd@" + strLM;
                                                }
                                            }
                                            wNext = Astronomy.Modulo(wNext + 1, 60);
                                            wTime = CalculateTransit(wTime, wNext * 6, 3, 1);
                                            wTm = CalcTime(ref wTime);
                                        }
                                        hs.Add(pCount, st);
                                        pCount++;
                                        //EndBhadra

                                        //Gandmool
                                        wNakNo = (int)Math.Floor(Astronomy.Modulo(MoonNak, 360) * 3 / 40);
                                        wTm = Tmp;
                                        wNext = Astronomy.Modulo(wNakNo + 1, 27);
                                        wTime = CalculateTransit(wTm, wNext * 40 / 3, 2, 1);
                                        wTm = CalcTime(ref wTime);
                                        st = "Gandmool$";
                                        while (wTime < sr1)
                                        {
                                            CheckSunRiseEvent(ref wTm);
                                            // Reaching boundaries 26, 8 or 17 writes a start, and
                                            // reaching 1, 10 or 19 writes an end. Any other
                                            // boundary only advances the loop.
                                            if (wNext == 26 || wNext == 8 || wNext == 17)
                                            {
                                                HoursToTimeText(wTm, out strLM);
                                                st = st + "GandmoolStart@" + strLM;
                                            }
                                            if (wNext == 1 || wNext == 10 || wNext == 19)
                                            {
                                                HoursToTimeText(wTm, out strLM);
                                                st = st + "GandmoolEnd@" + strLM;
                                            }
                                            // The next search starts from the transit just found,
                                            // so successive boundaries are reached in order until
                                            // one passes sr1.
                                            wTm = wTime;
                                            wNext = Astronomy.Modulo(wNext + 1, 27);
                                            wTime = CalculateTransit(wTm, wNext * 40 / 3, 2, 1);
                                            wTm = CalcTime(ref wTime);
                                        }
                                        hs.Add(pCount, st);
                                        pCount++;
                                        
                                        // Keys are 0..Count-1 in insertion order, so indexing by
                                        // cnt gives the entries in the order they were added.
                                        test = new string[hs.Count];
                                        for (int cnt = 0; cnt < test.Length; cnt++)
                                        {
                                            test[cnt] = hs[cnt].ToString();
                                        }

            }catch(Exception){
                // Any exception inside the try block, including a missing row or a failed
                // conversion, replaces the whole result with this one-element array.
                test = new string[1];
                test[0]=strBin;
            }
            return test;
        }
    }
}
