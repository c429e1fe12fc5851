/*
 * Builds a flat string array of panchang details for one date, time and place, each entry written
 * as "Key$value". The inputs are parsed into a SetClass, which becomes GlobalFunction.ActiveSet
 * alongside the chosen ayanamsa, and astro.SetAstroData then runs, so the later Astronomy and
 * calendar calls work from that shared global state. The method steps
 * GlobalFunction.OptCalanderMode through eight calendars and calls CallAfterCalanderChange for
 * each, plus CallPanchangCalc for the last two, to collect year, month and paksha values. It then
 * adds sunrise, sunset, moon times, ayan, gola, season, tithi, nakshatra, yoga, karan and the Sun
 * and Moon degrees within their signs. Entries are gathered in insertion order, and any exception
 * turns the result into a one-element array.
 */
using System;
using System.Collections;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// On success the array holds 53 entries in a fixed order: 4 for each of the first six
        /// calendars, 5 for each of the last two, then 9 day entries, 8 tithi to karan entries and
        /// 2 degree entries. Callers can match entries by the key before "$" or by position. The
        /// global option fields and ActiveSet stay changed after the call.
        /// </summary>
        public string[] CallPanchDetailsInString(int para1, string DOB, string TOB, string Latitude, string Longitude, string Zone, double TCor, char AyanCode, string vCode, string weburl, int para2)
        {
            string ErrorRetValue = "";
            string[] namechar; string str = "";
            // Keys are the consecutive integers taken from counter, starting at 0. That way Add
            // never meets a duplicate key, and the copy loop at the end can index 0..Count-1 in
            // order.
            Hashtable chartable = new Hashtable();
            // Each name's index equals the OptCalanderMode value the loops set, and it prefixes
            // that calendar's keys, e.g. mode 2 gives "BengaliCalendarName$2".
            int counter = 0; string[] calanderstr = { "National", "Punjabi", "Bengali", "Tamil", "Kerala", "Nepali", "Chaitradi", "Kartikadi" };
            Astronomy astro = new Astronomy();
            // The ayanamsa name and index are set before SetAstroData so the data computed there
            // reflects this choice.
            GlobalFunction.OptAyanamsaName = AyanCode;
            GlobalFunction.OptAyanamsaIndex = (byte)astro.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);
            SetClass clsSet;
            TmType tm;
            double[] lstPanchang;
            double SunRise, SunSet, SunRiseSetDuration, j;
            short dday, dAyan, dGola, dSeason;
            string dms, MoonRise = "", MoonSet = "", StrSamvat;
            tm = new TmType();
            clsSet = new SetClass();
            // Each text input is parsed into its field on the new set before the set is made
            // active.
            clsSet.DOB.StrToDtType(DOB);
            clsSet.TOB.StrToTmType(TOB);
            clsSet.Latitude.StrToLatLongType(Latitude);
            clsSet.Longitude.StrToLatLongType(Longitude);
            clsSet.Zone.StrToLatLongType(Zone);
            clsSet.TCor = TCor;
            GlobalFunction.ActiveSet = null;
            GlobalFunction.ActiveSet = clsSet;
            // Runs only after ActiveSet holds the parsed inputs. The DayNum, PlanetDegree, Dayan
            // and dZone values read below come from that set.
            astro.SetAstroData();
            GlobalFunction.OptCalculationMode = false;

            int[] seq = { 2, 7, 1, 6, 4, 5, 3, 2 };
            double GrahanJupiter = 0, GrahanNeptune = 0;
            double s1sec = 0;
            SunRise = astro.SunRise(GlobalFunction.ActiveSet.DayNum);
            SunSet = astro.SunSet(GlobalFunction.ActiveSet.DayNum);
            SunRiseSetDuration = astro.TimeNum(SunSet) - astro.TimeNum(SunRise);
            // The casts below truncate toward zero. For j = 100: dAyan = 190/180+1 = 2.05 → 2,
            // dGola = 100/180+1 = 1.55 → 1, dSeason = 190/60+1 = 4.16 → 4. This gives ayan and
            // gola 1 or 2 and season 1 to 6.
            j = Astronomy.Modulo((GlobalFunction.ActiveSet.PlanetDegree[1]) + GlobalFunction.ActiveSet.Dayan, 360);     // MoonDeg
            dAyan = (short)(Astronomy.Modulo(j + 90, 360) / 180 + 1);
            dGola = (short)(j / 180 + 1);
            dSeason = (short)(Astronomy.Modulo(j + 90, 360) / 60 + 1);
            // Adds dZone/360 to the sunrise value, steps back one, takes it modulo 7 and adds one.
            // E.g. a sum of 10.3 gives 3.3, then 4.3, then day 4.
            dday = (short)(Astronomy.Modulo(SunRise + GlobalFunction.ActiveSet.dZone / 360 - 1, 7) + 1);
            // MoonRise and MoonSet come back as text and are parsed into tm only when their
            // entries are written.
            astro.MoonRiseSet(GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, GlobalFunction.ActiveSet.DOB, ref MoonRise, ref MoonSet);   //for this day
            s1sec = (SunRiseSetDuration / 8) * seq[weekDay] + astro.TimeNum(SunRise);
            GrahanNeptune = (SunRiseSetDuration / 8) * (7 - weekDay) + astro.TimeNum(SunRise);
            GrahanJupiter = (SunRiseSetDuration / 8) * (((12 - weekDay) % 7)) + astro.TimeNum(SunRise);

            // Both degrees are taken at sunrise and later reduced modulo 30 to a position within a
            // sign.
            double sunDeg = astro.CalcDegreePanchang(1, SunRise);
            double MoonDeg = astro.CalcDegreePanchang(2, SunRise);
            int dyear = 0, pravishte = 0, samvat = 0, shaka = 0, ygmonth = 0, kollam = 0;
            str += "{";
            try
            {
                for (int i = 0; i < 6; i++) //national, punjabi, bengali, tamil, kerala, nepali calander
                {
                    GlobalFunction.OptCalanderMode = (byte)i;
                    // The out values depend on the OptCalanderMode just set, so this call has to
                    // follow that assignment on every pass.
                    CallAfterCalanderChange(GlobalFunction.ActiveSet.DOB, out dyear, out pravishte, out samvat, out shaka, out ygmonth, out kollam);
                    str = calanderstr[i] + "CalendarName$" + i;
                    chartable.Add(counter, str);
                    counter++;
                    str += ",";
                    // Every mode from 0 to 5 matches one branch, so each of these calendars adds
                    // exactly one year entry. Modes 1, 3 and 5 report samvat, and the others
                    // report shaka under different key names.
                    if (GlobalFunction.OptCalanderMode == 1 || GlobalFunction.OptCalanderMode == 3 || GlobalFunction.OptCalanderMode == 5) //punjabi or tamil or nepal
                    {
                        StrSamvat = samvat.ToString();
                        str = calanderstr[i] + "SamvatName$" + StrSamvat;
                        chartable.Add(counter, str);
                        counter++;
                        str += ",";
                    }
                    else if (GlobalFunction.OptCalanderMode == 0)
                    {
                        StrSamvat = shaka.ToString();
                        str = calanderstr[i] + "SakaName$" + StrSamvat;
                        chartable.Add(counter, str);
                        counter++;
                        str += ",";
                    }
                    else if (GlobalFunction.OptCalanderMode == 2)
                    {
                        StrSamvat = shaka.ToString();
                        str = calanderstr[i] + "SanName$" + StrSamvat;
                        chartable.Add(counter, str);
                        counter++;
                        str += ",";
                    }
                    else if (GlobalFunction.OptCalanderMode == 4)
                    {
                        StrSamvat = shaka.ToString();
                        str = calanderstr[i] + "KollamName$" + StrSamvat;
                        chartable.Add(counter, str);
                        counter++;
                        str += ",";
                    }
                    StrSamvat = ygmonth.ToString();
                    str = calanderstr[i] + "MahName$" + StrSamvat;
                    chartable.Add(counter, str);
                    counter++;
                    StrSamvat = pravishte.ToString();
                    str = calanderstr[i] + "PravishteName$" + StrSamvat;
                    chartable.Add(counter, str);
                    counter++;
                }
                for (int i = 6; i < 8; i++)
                {
                    GlobalFunction.OptCalanderMode = (byte)i;
                    // CallPanchangCalc runs under the current mode and fills lstPanchang; slot 3
                    // becomes this calendar's PakshName entry.
                    CallPanchangCalc(GlobalFunction.ActiveSet.DOB, out lstPanchang);
                    CallAfterCalanderChange(GlobalFunction.ActiveSet.DOB, out dyear, out pravishte, out samvat, out shaka, out ygmonth, out kollam);
                    str = calanderstr[i] + "CalendarName$" + i;
                    chartable.Add(counter, str);
                    counter++;
                    str += ",";
                    StrSamvat = samvat.ToString();
                    str = calanderstr[i] + "Year$" + StrSamvat;
                    chartable.Add(counter, str);
                    counter++;
                    str += ",";
                    StrSamvat = shaka.ToString();
                    str = calanderstr[i] + "Year1$" + StrSamvat;
                    chartable.Add(counter, str);
                    counter++;
                    str += ",";
                    StrSamvat = ygmonth.ToString();
                    str = calanderstr[i] + "MahName$" + StrSamvat;
                    chartable.Add(counter, str);
                    counter++;
                    str += ",";
                    StrSamvat = lstPanchang[3].ToString();
                    str = calanderstr[i] + "PakshName$" + StrSamvat;
                    chartable.Add(counter, str);
                    counter++;
                    str += ",";
                }
                // The loop leaves the mode at 7. Resetting it to 6 makes the CallPanchangCalc call
                // further down run under the Chaitradi mode.
                GlobalFunction.OptCalanderMode = 6;
                str = "DayName$" + dday;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                dms = tm.TimeStr(SunRise);
                str = "SR$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                dms = tm.TimeStr(SunSet);
                str = "SS$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                // The sunrise-to-sunset span is written as time text through HoursToTimeText
                // rather than through tm.TimeStr.
                HoursToTimeText(SunRiseSetDuration, out dms);
                str = "Duration$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                // tm is reused for the moon times. Each parse overwrites it before astro.Days
                // turns the date and time into a value that TimeStr formats.
                tm.StrToTmType(MoonRise.ToString());
                dms = tm.TimeStr((astro.Days(GlobalFunction.ActiveSet.DOB, tm)));
                str = "MR$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                tm.StrToTmType(MoonSet.ToString());
                dms = tm.TimeStr((astro.Days(GlobalFunction.ActiveSet.DOB, tm)));
                str = "MS$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                str = "AyanName$" + dAyan;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                str = "GolaName$" + dGola;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                str = "SeasonName$" + dSeason;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                // lstPanchang is refilled here under mode 6. The tithi through karan entries below
                // read slots 4, 5, 9, 10, 12, 13, 15 and 16 of this result.
                CallPanchangCalc(GlobalFunction.ActiveSet.DOB, out lstPanchang);

                dms = lstPanchang[4].ToString();
                str = "Tithi$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                HoursToTimeText(lstPanchang[5], out dms);  //tithiEnd
                str = "TithiEnd$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                // The nakshatra, yoga and karan values get one added before output, e.g. 0 in slot
                // 9 is written as "NakshatraName$1". Tithi in slot 4 is written unchanged.
                dms = Convert.ToString(lstPanchang[9] + 1);  //nakshatra
                str = "NakshatraName$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                HoursToTimeText(lstPanchang[10], out dms);
                str = "NakshatraEnd$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                dms = Convert.ToString(lstPanchang[12] + 1);  //Yog
                str = "YogaName$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                HoursToTimeText(lstPanchang[13], out dms);
                str = "YogaEnd$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";

                dms = Convert.ToString(lstPanchang[15] + 1); //Karan
                str = "KaranName$" + dms;
                chartable.Add(counter, str);
                counter++;
                str += ",";
                HoursToTimeText(lstPanchang[16], out dms);
                str = "KaranEnd$" + dms;
                chartable.Add(counter, str);
                counter++;

                // E.g. a sun degree of 275.5 becomes 5.5, which HoursToTimeText then formats like
                // a time value.
                sunDeg = Astronomy.Modulo(sunDeg, 30);
                HoursToTimeText(sunDeg, out dms);
                str = "SunDeg$" + dms;
                chartable.Add(counter, str);
                counter++;

                MoonDeg = Astronomy.Modulo(MoonDeg, 30);
                HoursToTimeText(MoonDeg, out dms);
                str = "MoonDeg$" + dms;
                chartable.Add(counter, str);
                counter++;

                // The Hashtable is read back by integer key, not enumerated, so the array keeps
                // the order in which entries were added.
                namechar = new string[chartable.Count];
                for (int i = 0; i < namechar.Length; i++)
                {
                    namechar[i] = chartable[i].ToString();
                }
            }
            catch (Exception)
            {
                // Any exception from parsing, the astronomy calls or Add discards every entry
                // gathered so far and returns only ErrorRetValue.
                namechar = new string[1];
                namechar[0] = ErrorRetValue;
            }
            return namechar;
        }
    }
}
