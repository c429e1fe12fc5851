/*
 * Turns precomputed astronomical records into timed, readable panchang text and drives the
 * festival search over a month, a year or longer. PanchangMonthWise checks the requested day
 * against the TransitHeader date range and widens it into a padded window. It then calls
 * FillBinaryData and FindFestivals. GetDateDetails reads one record into the shared workByte
 * fields. GetTimeDetails starts from those fields and walks DTBinaryFile rows from the shared
 * binaryRowIndex up to the next sunrise, logging each change in the workValues arrays. PrintVal
 * fills an EventMaster text template with names from the workList arrays, which the Set...Nm
 * properties assign and which must be set before it runs, and with clock times from TimeStr.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Resources;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Scans DTBinaryFile rows forward from binaryRowIndex while their SRDays stay below a
        /// sunrise. For each tracked value (Tithi, Yoga, Karan, Eclipse, sun and moon rasi) it
        /// records, in that value's own workValues array, the SRDays of the last row before the
        /// value changed. Starting values come from workByte1 and workByte3 to workByte7, so those
        /// must already hold the day's opening state. Any exception ends the scan quietly and keeps
        /// what was recorded, including a thirteenth change that does not fit a 12-slot array.
        /// </summary>
        public void GetTimeDetails()
        {
            Astronomy oAstronomy = new Astronomy();
            try
            {
                byte Eclipse, Karan, Tithi, Yog;
                byte SunRas, MoonRas;
                double tstart, tsrise;
                Eclipse = workByte5;
                Karan = workByte4;
                Tithi = workByte1;
                Yog = workByte3;
                SunRas = workByte6;
                MoonRas = workByte7;
                // Resets all six change counters. workByte10 to workByte12 are zeroed first, and
                // the byte cast carries that zero into workByte9, workByte13 and workByte14.
                workByte9 = workByte13 = workByte14 = (byte)(workByte12 = workByte11 = workByte10 = 0);
                tstart = workDouble3;
                // End of the scan is the sunrise computed from workDouble3 + 1.5. Rows are read
                // only while the previous row's SRDays is below it.
                tsrise = oAstronomy.SunRise(workDouble3 + 1.5);
                // New arrays on each call, so values from an earlier scan never mix in.
                // workValues1 gets sun rasi, 2 moon rasi, 3 Karan, 4 Yoga, 5 Tithi, 6 Eclipse, and
                // 7 selected Karan changes.
                workValues1 = new double[12];
                workValues2 = new double[12];
                workValues3 = new double[12];
                workValues4 = new double[12];
                workValues5 = new double[12];
                workValues6 = new double[12];
                workValues7 = new double[12];

                while (tsrise > tstart)
                {
                    // The index is advanced before it is read, so the first row compared is the
                    // one after the current position. Row binaryRowIndex - 1 is therefore the last
                    // row that still carries the old value.
                    binaryRowIndex++;
                    if (binaryRowIndex >= this.DTBinaryFile.Rows.Count)
                        break;
                    
                    // A change is timed by the previous row's SRDays. Example: a row at 10.20 with
                    // Tithi 5 followed by one at 10.25 with Tithi 6 stores 10.20 in
                    // workValues5[workByte12] and then raises the counter.
                    if (Tithi != Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Tithi"]))
                    {
                        workValues5[workByte12] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex-1]["SRDays"]);
                        workByte12++;
                        Tithi = Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Tithi"]);
                        
                    }
                    if (Yog != Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Yoga"]))
                    {
                        workValues4[workByte11] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex-1]["SRDays"]);
                        workByte11++;
                        Yog = Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Yoga"]);
                        
                    }
                    if (Karan != Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Karan"]))
                    {
                        workValues3[workByte10] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex-1]["SRDays"]);
                        workByte10++;
                        // Tested on the Karan being left, before it is replaced below. If its
                        // GetWeekdayIndex is 5 or 6, its end time also goes into workValues7 under
                        // the separate counter workByte14.
                        if (GetWeekdayIndex(Karan)==6 || GetWeekdayIndex(Karan)==5)
                        {
                            workValues7[workByte14] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex - 1]["SRDays"]);
                            workByte14++;
                        }
                        Karan = Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Karan"]);             
                       
                    }
                    if (Eclipse != Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Eclipse"]))
                    {
                        workValues6[workByte13] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex-1]["SRDays"]);
                        workByte13++;
                        Eclipse = Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["Eclipse"]);
                    }
                    // Sun rasi changes have no counter: each one overwrites workValues1[0], so
                    // only the last change met before the sunrise survives.
                    if (SunRas != Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["SunRasiNx"]))
                    {
                        workValues1[0] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex - 1]["SRDays"]);
                        SunRas = Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["SunRasiNx"]);
                    }
                    if (MoonRas != Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["MoonRasiNx"]))
                    {
                        workValues2[workByte9] = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex - 1]["SRDays"]);
                        workByte9++;
                        MoonRas = Convert.ToByte(DTBinaryFile.Rows[binaryRowIndex]["MoonRasiNx"]);
                    }
                    // Feeds the loop condition. If no row reaches tsrise, the Rows.Count check
                    // above is what ends the loop.
                    tstart = Convert.ToDouble(DTBinaryFile.Rows[binaryRowIndex]["SRDays"]);
                }
            }
            catch (Exception excL)
            { }
        }
        /// <summary>
        /// Write-only setters for the name lists PrintVal indexes. workList1 serves eventId 1002
        /// and workList2 serves 1003. workList3 serves 3011, 3012 and the 50x1/50x2 ids, and
        /// workList4 serves 4021 and 4022. workList5 serves 3011, 3013, 4021, 4023 and the
        /// 50x1/50x3 ids.
        /// </summary>
        public string[] SetKaranNm
        {
            set { workList1 = value; }
        }
        public string[] SetYogaNm
        {
            set { workList2 = value; }
        }
        public string[] SetRasiNm3
        {
            set { workList3 = value; }
        }
        public string[] SetRasiNm
        {
            set { workList4 = value; }
        }
        public string[] SetNakshatraNm
        {
            set { workList5 = value; }
        }
        /// <summary>
        /// Builds one display string for an event. It fetches the event's template from EventMaster
        /// and picks one "&lt;,&gt;"-separated variant by FIndex or FVal. Placeholders like
        /// &lt;V1&gt; and &lt;T1&gt; get names derived from FVal and times from FDays through
        /// TimeStr. In most groups FIndex counts the occurrences, but 2002, 2003 and the 50x4 to
        /// 50x7 ids use it as an index into FDays. Unlisted ids, missing markers or out-of-range
        /// indexes give an empty or partly built string, because exceptions are swallowed.
        /// </summary>
        public string PrintVal(byte FVal, double[] FDays, byte FIndex, int eventId, byte langcode)
        {
            string strEvent = string.Empty;
            string tempEvent = "";
            string strDisp = string.Empty;
            try
            {
                // langcode 1 reads the EventTextH column and every other code reads EventText.
                if (langcode == 1)
                {
                    strEvent = "Select EventTextH from EventMaster where EventID=" + eventId;
                    
                }
                else
                {
                    strEvent = "Select EventText from EventMaster where EventID=" + eventId;
                    
                }

                // The template holds up to three variants: the text before the first "<,>", the
                // text between the first and second, and the text after the last. The branches
                // below choose among them.
                string FText = DBModule.GetExecuteScalar(strEvent, "LeoMaster", true).ToString();
                string strDate = string.Empty;

                strDisp = string.Empty;
                if (eventId == 1002)
                {
                    // The value after FVal wraps at 60 before the GetWeekdayIndex lookup. For
                    // example, FVal 59 gives (59 + 1) % 60 = 0, so the name at
                    // workList1[GetWeekdayIndex(0)].
                    tempEvent = workList1[GetWeekdayIndex((byte)((FVal + 1) % 60))];
                    strDate = TimeStr(FDays[0]);


                    if (FIndex == 1)
                    {
                        // If the template has no "<,>", IndexOf returns -1 and Substring throws,
                        // leaving strDisp empty.
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate);
                    }
                    else
                    {
                        string ikey2 = workList1[GetWeekdayIndex((byte)((FVal + 2) % 60))];
                        string strdtime2 = TimeStr(FDays[1]);
                        if (FIndex == 2)
                        {
                            // Adding 3 skips the marker's three characters, and the next cut stops
                            // at the second marker, isolating the middle variant.
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));//2nd Var 
                            strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                                  .Replace("<V2>", ikey2).Replace("<T2>", strdtime2);
                        }
                        else
                        {
                            // The third occurrence uses value FVal + 3 and time FDays[2], so FDays
                            // needs at least three entries here.
                            string ikey3 = workList1[GetWeekdayIndex((byte)((FVal + 3) % 60))];
                            string strdtime3 = TimeStr(FDays[2]);
                            strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);//3rd Var 
                            strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                                   .Replace("<V2>", ikey2).Replace("<T2>", strdtime2)
                                                   .Replace("<V3>", ikey3).Replace("<T3>", strdtime3);
                        }
                    }
                }
                else if (eventId == 1003)
                {
                    // Names in workList2 wrap at 27: FVal 26 gives (26 + 1) % 27 = 0.
                    tempEvent = workList2[(FVal + 1) % 27];
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate);
                    }
                    else if (FIndex == 2)
                    {
                        string ikey2 = workList2[(FVal + 2) % 27];
                        string strdtime2 = TimeStr(FDays[1]);
                        // Unlike 1002, this keeps everything after the first marker with no second
                        // cut, so any later variant text stays in the result.
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                              .Replace("<V2>", ikey2).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 1001)
                {
                    // Shows a number from 1 to 15: FVal 3 gives "4", and FVal 29 gives 29 % 15 + 1
                    // = 15.
                    tempEvent = System.Convert.ToString(FVal % 15 + 1);
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate);
                    }
                    else if (FIndex == 2)
                    {
                        string ikey2 = "";
                        // FVal 14 keeps "15" for the second value instead of wrapping to "1".
                        // Otherwise the second value is the next on the cycle: FVal 3 gives "4"
                        // then "5", and FVal 29 gives "15" then "1".
                        if (FVal == 14)
                            ikey2 = System.Convert.ToString(FVal % 15 + 1);
                        else
                            ikey2 = Convert.ToString((FVal + 1) % 15 + 1);
                        // FIndex is 2 in this branch, so this reads FDays[1].
                        string strdtime2 = TimeStr(FDays[FIndex - 1]);
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                              .Replace("<V2>", ikey2).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 2001)
                {
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        // The single-time variant depends on the day's starting Karan in
                        // workByte4: GetWeekdayIndex 6 picks the middle segment, and any other
                        // result picks the first.
                        if (GetWeekdayIndex(workByte4) != 6)
                        {
                            strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                            strDisp = strDisp.Replace("<T1>", strDate);
                        }
                        else
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));
                            strDisp = strDisp.Replace("<T1>", strDate);
                        }
                    }
                    else if (FIndex == 2)
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 2002)
                {
                    // FDays is indexed by FIndex here, not by 0. FVal 0 selects the first variant,
                    // and any other FVal takes everything after the first marker.
                    strDate = TimeStr(FDays[FIndex]);
                    if (FVal == 0)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                }
                else if (eventId == 2003)
                {
                    // Same handling as 2002, with the same FDays[FIndex] time.
                    strDate = TimeStr(FDays[FIndex]);
                    if (FVal == 0)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                }
                else if (eventId == 2004)
                {
                    strDate = TimeStr(FDays[0]);
                    // FVal 0 prefixes "Solar " and any other value "Lunar ". The English prefix is
                    // added whatever langcode is.
                    if (FVal == 0)
                        tempEvent = "Solar ";
                    else
                        tempEvent = "Lunar ";

                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        if (FIndex == 2)
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));
                            strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2);
                        }
                        else
                        {
                            // FDays[0], FDays[1] and FDays[2] fill <T1> to <T3> in the last
                            // variant.
                            string strdtime3 = TimeStr(FDays[2]);
                            strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);
                            strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2).Replace("<T3>", strdtime3);
                        }
                    }
                }
                else if (eventId == 2005)
                {
                    strDate = TimeStr(FDays[0]);
                    if (FVal == 0)
                        tempEvent = "Solar ";
                    else
                        tempEvent = "Lunar ";

                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        // 2005 has only two variants, so any FIndex other than 1 takes everything
                        // after the first marker and fills two times.
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 3011 || eventId == 3012 || eventId == 3013)
                {
                    strDisp = "";
                    strDate = TimeStr(FDays[0]);
                    // count is the value after FVal on a 36-step cycle, and mod is count / 3 by
                    // integer division. A workList3 name is added only when count is a multiple of
                    // 3; for example, FVal 8 gives count 9 and workList3[3].
                    byte count = (byte)((FVal + 1) % 36);
                    byte mod = (byte)(count / 3);
                    if (eventId == 3011 || eventId == 3012)
                    {
                        if (mod * 3 == count)
                        {
                            // Each piece ends with ", ", so 3011 can hold both a workList3 and a
                            // workList5 entry. The trailing separator is trimmed after all
                            // branches.
                            strDisp = FText.Replace("<V>", workList3[mod]).Replace("<T>", strDate) + ", ";
                        }
                    }
                    if (eventId == 3011 || eventId == 3013)
                    {
                        // Maps count onto 0..26 by dropping multiples of 3 that are not multiples
                        // of 12. Count 4 gives 4 + 0 - 1 = 3, 12 gives 12 + 1 - 4 = 9, and 35
                        // gives 35 + 2 - 11 = 26. Counts such as 3 or 6 are skipped by the test
                        // below.
                        mod = (byte)(count + ((Convert.ToInt32(count / 12)) - (Convert.ToInt32(count / 3))));
                        if (count % 3 != 0 || count % 12 == 0)
                        {
                            strDisp = strDisp + FText.Replace("<V>", workList5[mod]).Replace("<T>", strDate) + ", ";
                        }
                    }
                }
                else if (eventId == 4021 || eventId == 4022 || eventId == 4023)
                {
                    strDisp = "";
                    byte count = 0;
                    byte mod;
                    // One pass per occurrence: the j-th uses value FVal + j + 1 on the 36-step
                    // cycle and time FDays[j]. Selection follows the rules of 3011 to 3013, but
                    // workList4 supplies the multiple-of-3 names and every piece is appended.
                    for (int j = 0; j < FIndex; j++)
                    {
                        count = (byte)((FVal + j + 1) % 36);
                        strDate = TimeStr(FDays[j]);
                        mod = (byte)(count / 3);
                        if (eventId == 4021 || eventId == 4022)
                        {
                            if (mod * 3 == count)
                            {
                                strDisp = strDisp + FText.Replace("<V>", workList4[mod]).Replace("<T>", strDate) + ", ";
                            }
                        }
                        if (eventId == 4021 || eventId == 4023)
                        {
                            mod = (byte)(count + ((Convert.ToInt32(count / 12)) - (Convert.ToInt32(count / 3))));
                            if (count % 3 != 0 || count % 12 == 0)
                            {
                                strDisp = strDisp + FText.Replace("<V>", workList5[mod]).Replace("<T>", strDate) + ", ";
                            }
                        }
                    }
                }
                else if (eventId == 5034 || eventId == 5035 || eventId == 5036 || eventId == 5037
                             || eventId == 5044 || eventId == 5045 || eventId == 5046 || eventId == 5047
                             || eventId == 5054 || eventId == 5055 || eventId == 5056 || eventId == 5057
                              || eventId == 5064 || eventId == 5065 || eventId == 5066 || eventId == 5067
                          || eventId == 5074 || eventId == 5075 || eventId == 5076 || eventId == 5077)
                {
                    // FIndex chooses which FDays entry fills <T>. The whole template is used with
                    // no "<,>" split.
                    strDate = TimeStr(FDays[FIndex]);
                    strDisp = FText.Replace("<T>", strDate);
                }
                else if (eventId == 5032 || eventId == 5042 || eventId == 5052 || eventId == 5062 || eventId == 5072)
                {
                    strDisp = "";
                    strDate = TimeStr(FDays[0]);
                    // FVal indexes workList3 directly, without the shift or wrap used by the 30xx
                    // ids.
                    strDisp = FText.Replace("<V>", workList3[FVal]).Replace("<T>", strDate) + ", ";
                }
                else if (eventId == 5033 || eventId == 5043 || eventId == 5053 || eventId == 5063 || eventId == 5073) //Nakshtra
                {
                    strDisp = "";
                    strDate = TimeStr(FDays[0]);
                    strDisp = FText.Replace("<V>", workList5[FVal]).Replace("<T>", strDate) + ", ";
                }
                else if (eventId == 5031 || eventId == 5041 || eventId == 5051 || eventId == 5061 || eventId == 5071)
                {
                    // FIndex 0 uses the workList3 name and 1 the workList5 name, both timed by
                    // FDays[0]. Any other FIndex leaves the text empty.
                    if (FIndex == 0)
                    {
                        strDisp = "";

                        strDate = TimeStr(FDays[0]);
                        strDisp = FText.Replace("<V>", workList3[FVal]).Replace("<T>", strDate) + ", ";
                    }
                    if (FIndex == 1)
                    {
                        strDisp = "";

                        strDate = TimeStr(FDays[0]);
                        strDisp = FText.Replace("<V>", workList5[FVal]).Replace("<T>", strDate) + ", ";
                    }
                }
                else if (eventId > 7000 && eventId < 8000)
                {
                    // For ids 7001 to 7999, one time picks the first variant when FVal is 1 and
                    // the middle one otherwise. Two times use the last variant. Any other FIndex
                    // leaves the text empty.
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        if (FVal == 1)
                        {
                            strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                            strDisp = strDisp.Replace("<T>", strDate);
                        }
                        else
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));//2nd Var 
                            strDisp = strDisp.Replace("<T>", strDate);
                        }
                    }
                    else if (FIndex == 2)
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);//3rd Var 
                        // <T> is replaced first, and "<T1>" does not contain "<T>", so the second
                        // placeholder survives for FDays[1].
                        strDisp = strDisp.Replace("<T>", strDate).Replace("<T1>", strdtime2);
                    }
                }
            }
            catch (Exception excL)
            { }
            // Runs even after a swallowed exception. Trimming exposes the trailing comma from the
            // ", " separators. The remaining commas, including any in the template text, become
            // "*#*". For example, "A 06:10, B 06:10, " ends as "A 06:10*#* B 06:10".
            strDisp = strDisp.Trim();
            if (strDisp.EndsWith(","))
                strDisp = strDisp.Substring(0, strDisp.Length - 1);
            if (strDisp.Contains(","))
                strDisp = strDisp.Replace(",", "*#*");
            
            return strDisp;
           
        }
        /// <summary>
        /// Formats a day-count time as "HH:MM". The result of CalcTime is treated as hours, and
        /// Days is passed by ref, so CalcTime may change it before SunRise reads it.
        /// CheckSunRiseEvent may then adjust the hour value. Returns an empty string if any step
        /// throws.
        /// </summary>
        public string TimeStr(double Days)
        {
            string strDate = string.Empty;
            try
            {
                Astronomy oAstronomy = new Astronomy();
                double dDays = CalcTime(ref Days);
                double t = oAstronomy.SunRise(Days);
                // Refreshes the shared nextSunRiseDays on every call, before CheckSunRiseEvent
                // runs.
                nextSunRiseDays = oAstronomy.SunRise(t + 1.5);
                double t1 = dDays;
                CheckSunRiseEvent(ref t1);
                double Hra;
                double Mins;
                double Sec;
                // Whole hours, then the fraction as minutes rounded with Math.Round, which rounds
                // halves to even. Sec holds minutes despite its name.
                Hra = Math.Floor(t1);
                Mins = t1 - Hra;
                Mins = Mins * 60;
                Sec = Math.Round(Mins);
                // A rounding to 60 carries into the hour: 6.9958 gives 0.9958 * 60 = 59.75, which
                // rounds to 60, becomes 0, and prints "07:00".
                if (Sec > 59)
                {
                    Hra++;
                    Sec = Sec - 60;
                }


                // D2 pads each part to two digits. Hours of 24 or more print unchanged.
                strDate = string.Format("{0:D2}:{1:D2}", (int)Hra, (int)Sec);
            }
            catch (Exception excL)
            { }
            return strDate;
        }
        /// <summary>
        /// Reads the binary record for workDouble3 into the shared fields GetTimeDetails starts
        /// from: Yoga, Karan, Eclipse, sun and moon rasi, a value derived from Karan, and Mah
        /// folded into workByte2. The reader is created and its header read only when
        /// binaryFileAccess is still null. Exceptions are swallowed, leaving fields written before
        /// the failure as they are.
        /// </summary>
        public void GetDateDetails()
        {
            double dRet;
            Astronomy oAstronomy = new Astronomy();
            if (binaryFileAccess == null)
            {
                binaryFileAccess = new AccessingBinaryFile();
                binaryFileAccess.ReadFileHeader();
            }
            try
            {
                binaryFileAccess.ReadForward(1, workDouble3, workDouble3 + 1);

                // When the record read lies before workDouble3, exactly one more record is read.
                if (workDouble3 > binaryFileAccess.N1TD.Date)
                    binaryFileAccess.ReadForward(1);
                workDouble2 = binaryFileAccess.N1TD.Date;
                dRet = workDouble2;
                // Integer division pairs Karan steps: Karan 7 gives 7 / 2 + 1 = 4. GetTimeDetails
                // uses this as its starting Tithi.
                workByte1 = (byte)((binaryFileAccess.N1TD.Karan / 2) + 1);
                workByte3 = binaryFileAccess.N1TD.Yoga;
                workByte4 = binaryFileAccess.N1TD.Karan;
                // Folds Mah into 0..11 for values below 36: 5 stays 5, 17 becomes 5 and 29 becomes
                // 5.
                if (binaryFileAccess.N1TD.Mah < 12)
                    workByte2 = binaryFileAccess.N1TD.Mah;
                else if (binaryFileAccess.N1TD.Mah < 24)
                    workByte2 = (byte)(binaryFileAccess.N1TD.Mah - 12);
                else
                    workByte2 = (byte)(binaryFileAccess.N1TD.Mah - 24);
                workByte5 = binaryFileAccess.N1TD.Eclipse;
                workByte6 = binaryFileAccess.N1TD.SunRasiNx;
                workByte7 = binaryFileAccess.N1TD.MonRasiNx;

                // The last two reads start from the sunrise found from workDouble3 - 0.5 and then
                // from the one found from workDouble3 + 1.5. Each ReadForward refreshes N1TD,
                // whose Date is sampled into dRet.
                long recno = binaryFileAccess.CurrRec;
                double t2;
                t2 = oAstronomy.SunRise(workDouble3 - 0.5);
                binaryFileAccess.ReadForward(1, t2, dRet);
                dRet = binaryFileAccess.N1TD.Date;
                t2 = oAstronomy.SunRise(workDouble3 + 1.5);
                binaryFileAccess.ReadForward(1, t2, t2 + 1);
                dRet = binaryFileAccess.N1TD.Date;
            }
            catch (Exception excL)
            {

            }

        }
        /// <summary>
        /// Collects festivals for a period starting at piday and returns FindFestivals' count. It
        /// returns 0 without searching when piday's sunrise is outside the TransitHeader range.
        /// pMonthYearFlag 1 covers a month, 2 a year and 3 sixteen months, each from day 1. Flag 0
        /// covers piday alone, and larger flags cover day 1 alone. The five Hashtables are created
        /// first, so an early return still gives empty tables. Unlike the other methods here,
        /// exceptions are rethrown with their stack intact.
        /// </summary>
        public int PanchangMonthWise(DtType piday, string PanchangFestivals, byte pMonthYearFlag, out Hashtable strFestival, out Hashtable strDate, out Hashtable strFestivalEventVal, out Hashtable strFestivalType, out Hashtable strFestivalVaar, byte langcode)
        {
             strFestival = new Hashtable();
            strDate = new Hashtable();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();
            // A shared field, replaced with a new nine-column table on every call.
            workTable3 = new DataTable();
            DataColumnCollection columns = workTable3.Columns;
            DataColumn[] dataColumn = new DataColumn[9];
            dataColumn[0] = new DataColumn("GroupID", typeof(int));
            dataColumn[1] = new DataColumn("GroupName", typeof(string));
            dataColumn[2] = new DataColumn("Day", typeof(int));
            dataColumn[3] = new DataColumn("Month", typeof(int));
            dataColumn[4] = new DataColumn("Year", typeof(int));
            dataColumn[5] = new DataColumn("Vaar", typeof(int));
            dataColumn[6] = new DataColumn("FestName", typeof(string));
            dataColumn[7] = new DataColumn("Rule", typeof(string));
            dataColumn[8] = new DataColumn("Type", typeof(string));
            columns.AddRange(dataColumn);

            int i = 0;
            try
            {
                TmType piTime;
                piTime = new TmType();
                piTime.StrToTmType("12:00:00");
                Astronomy oAstronomy = new Astronomy();


                // The check compares piday's sunrise at 12:00:00 with the sunrises of StartDate
                // and EndDate. EndDate is queried only when the start check passes.
                double SnRise = oAstronomy.SunRise(oAstronomy.Days(piday, piTime));
                string QryStr;
                QryStr = "Select StartDate from TransitHeader";
                double StartDate = Convert.ToDouble(DBModule.GetExecuteScalar(QryStr, "LeoMaster", true));
                double StartDateSn = oAstronomy.SunRise(StartDate);
                if (SnRise < StartDateSn)
                    return i;
                else
                {
                    QryStr = "Select EndDate from TransitHeader";
                    double EndDate = Convert.ToDouble(DBModule.GetExecuteScalar(QryStr, "LeoMaster", true));
                    EndDate = oAstronomy.SunRise(EndDate);
                    if (SnRise > EndDate)
                        return i;
                }
                // FillSubEvents gets the festival text and language before FillBinaryData and
                // FindFestivals run.
                FillSubEvents(PanchangFestivals, langcode);
                DtType FromDate;
                DateTime StartDateLocalUTC;
                DateTime EndItrDate;
                DateTime ApplyFrom;
                DateTime ApplyTo;
                DateTime LocalUTCDt;
                FromDate = new DtType();

                // Global values set on every call, with Lmt1 kept 2000 below Lmt.
                GlobalFunction.Lmt = 12964;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
                
                FromDate.Day = piday.Day;
                // Any flag of 1 or more starts the period at day 1 of piday's month.
                if (pMonthYearFlag >= 1)
                    FromDate.Day = 1;

                FromDate.Month = piday.Month;
                FromDate.Year = piday.Year;
                LocalUTCDt = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                // The read window, from StartDateLocalUTC to EndItrDate, reaches two days past
                // each end of the period ApplyFrom..ApplyTo. For flag 1 in a 31-day month, it runs
                // from two days before day 1 to day 3 of the next month, while the period is days
                // 1 to 31.
                StartDateLocalUTC = LocalUTCDt.AddDays(-2);
                LocalUTCDt = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                workByte15 = pMonthYearFlag;
                if (pMonthYearFlag == 1)//month
                    LocalUTCDt = LocalUTCDt.AddMonths(1);
                else if (pMonthYearFlag == 2)//Year
                    LocalUTCDt = LocalUTCDt.AddYears(1);
                else if (pMonthYearFlag == 3)
                    LocalUTCDt = LocalUTCDt.AddMonths(16);

                EndItrDate = LocalUTCDt.AddDays(2);

                ApplyFrom = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);

                LocalUTCDt = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                // ApplyTo is the last day inside the period: one month, one year or sixteen months
                // on, minus one day. For other flags it equals ApplyFrom.
                if (pMonthYearFlag == 1)//month
                    LocalUTCDt = LocalUTCDt.AddMonths(1).AddDays(-1);
                else if (pMonthYearFlag == 2)//Year
                    LocalUTCDt = LocalUTCDt.AddYears(1).AddDays(-1);
                else if (pMonthYearFlag == 3)
                    LocalUTCDt = LocalUTCDt.AddMonths(16).AddDays(-1);
                ApplyTo = LocalUTCDt;

                // FromDate is reused and from here on holds the window start, not piday's date.
                // FindFestivals receives it by ref.
                FromDate.Day = StartDateLocalUTC.Day;
                FromDate.Month = StartDateLocalUTC.Month;
                FromDate.Year = StartDateLocalUTC.Year;

                DtType xDate;

                 xDate = new DtType();
                xDate.Day = EndItrDate.Day;
                xDate.Month = EndItrDate.Month;
                xDate.Year = EndItrDate.Year;
          

            // FillBinaryData gets the padded window. FindFestivals then gets piday, both window
            // and period bounds, and the language, and its result is returned.
            FillBinaryData(FromDate, xDate);

            i = FindFestivals(ref piday, out strFestival, out strDate, out strFestivalEventVal, out strFestivalType, out strFestivalVaar, langcode, ref FromDate, StartDateLocalUTC, EndItrDate, ApplyFrom, ApplyTo);
            }
            catch (Exception excL)
            { throw; }
            return i;
        }
    }
}
