/*
 * Turns festival definitions into calendar dates inside rangeStart..rangeEnd. It first writes
 * candidate rows into workTable3, then copies a date-sorted, de-duplicated list into five
 * hashtables that share keys 0, 1, 2 and so on. Group IDs from workText1 select event rows in
 * workTable1. Type 2 and type 3 events find runs of a tithi in DTBinaryFile and test each span
 * against a time window built from sunrise, sunset, moon or muhurta rules; type 6 events start
 * from FindSignEntryDate. A Place value temporarily changes the location, and type 6 also swaps
 * the shared ayanamsa setting.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections;



namespace DallaRa
{
    /// <summary>
    /// Leo Panchang
    /// </summary>
    public partial class Panchang
    {
        /// <summary>
        /// Function to look for festival days in a date range
        /// </summary>
        private int FindFestivals(ref DtType refDate, out Hashtable festNames, out Hashtable festDates, out Hashtable festRules, out Hashtable festTypes, out Hashtable festWeekdays, byte language, ref DtType workDate, DateTime monthStart, DateTime monthEnd, DateTime rangeStart, DateTime rangeEnd)
        {
            // Number of distinct entries handed back to the caller. It is reset to 0 again before
            // the final copying pass, so only the de-duplication loop at the end decides the value
            // returned.
            int count = 0;
            // All five output tables are created fresh on every call, even when no festival is
            // found, so callers get empty tables rather than null. Entries share integer keys: key
            // k in festNames, festDates, festRules, festTypes and festWeekdays all describe the
            // same festival occurrence.
            festNames = new Hashtable();
            festDates = new Hashtable();
            festRules = new Hashtable();
            festTypes = new Hashtable();
            festWeekdays = new Hashtable();
            TmType noon;
            noon = default(TmType);
            TmType moonTime;
            moonTime = default(TmType);
            // noon is fixed at 12:00:00 and paired with workDate in every astro.Days call below.
            // Each sunrise and sunset lookup is therefore anchored to midday of the date being
            // tested, not to midnight.
            noon.StrToTmType("12:00:00");
            Astronomy astro = new Astronomy();
            DataRow newRow;
            DataRow[] festRows;
            DataRow[] nextRows;
            DataRow[] srRows;

            var festName = string.Empty;
            // workText1 holds a comma-separated list of group IDs. Each element is pasted as-is
            // into a DataTable filter of the form GroupID=<id>, so each one must be valid in that
            // expression.
            var groupIds = workText1.Split(',');
            int month = 0;
            int tithi = 0;
            DateTime festDate;
            festDate = default(DateTime);
            DtType nextDay;
            nextDay = default(DtType);
            double windowStart = 0.0;
            double windowEnd = 0.0;
            double tithiStart = 0.0;
            double tithiEnd = 0.0;
            double sunRise = 0.0;
            double nextSunRise = 0.0;
            double sunSet = 0.0;
            double nextSunSet = 0.0;
            double dayMuhurta = 0.0;
            double nightMuhurta = 0.0;
            double nextDayMuhurta = 0.0;
            double nextNightMuhurta = 0.0;
            double ekaStart = 0.0;
            double ekaEnd = 0.0;
            double eventVal = 0.0;
            string[] rule = null;
            string[] ruleParts = null;
            string[] placeParts = null;
            // Place values are split on this three-character separator. Elements 2, 3 and 4 of the
            // result are handed to SetLocationContext, so a non-empty Place needs at least five
            // parts or indexing throws.
            string placeSeparator = "*#*";
            // dayOffset shifts the chosen date by whole days; it comes from rule field 3 and may
            // be lowered by the Vid, PVid or Eka handling. overlapChoice picks day 1 or day 2 when
            // the tithi span covers the whole window, and insideChoice does the same when the span
            // lies inside the window. All three are reset at the start of each run of rows.
            int dayOffset = 0;
            int overlapChoice = 0;
            int insideChoice = 0;
            int srNo = 0;
            // lastIndex and runLength track one run of consecutive SrNo rows for the same tithi:
            // lastIndex is the position of the run's last row in the selected array, and runLength
            // counts the rows tested so far.
            int lastIndex = 0;
            int runLength = 0;
            // 'L' is the ayanamsa character used for type 6 events when rule field 4 is absent. It
            // is reset to 'L' again for every type 6 event.
            char ayanamsaChar = 'L';
            // Holds GlobalFunction.OptAyanamsaIndex while a type 6 event runs, so the finally
            // block can put the shared setting back for later events and for callers.
            byte savedAyanamsaIndex = 0;
            // The shared binaryRowIndex field is reset to 0 at the start of each call.
            binaryRowIndex = 0;
            festName = "";
            // When 1 (MasikFestivalFlag set), the type 2 search keeps going after the first run
            // and records a date for every later run as well. When 0, it stops after the first run
            // whose preceding SrNo row is found.
            int monthlyFlag = 0;
            // Any exception inside the scan reaches the catch at the end. There the location
            // context is restored, and the exception is rethrown unchanged.
            try
            {
                for (int groupIndex = 0; groupIndex < groupIds.Length; groupIndex++)
                {
                    // Rows of one group, ordered by EventVal ascending. Candidates land in
                    // workTable3 in this order, but the final pass re-sorts by year, month and
                    // day, so output order does not depend on it.
                    festRows = workTable1.Select("GroupID=" + groupIds[groupIndex], "EventVal ASC");
                    for (int eventIndex = 0; eventIndex < festRows.Length; eventIndex++)
                    {
                        // EventVal packs month and tithi as month * 100 + tithi: 1208 gives month
                        // 12 and tithi 8. The value is read by column position 4 here but by name
                        // for type 6, so the column order of workTable1 must stay fixed.
                        eventVal = Convert.ToDouble(festRows[eventIndex].ItemArray[4]);
                        month = Convert.ToInt32(Math.Floor(eventVal / 100.0));
                        tithi = Convert.ToInt32(eventVal % 100.0);
                        // Column 6 holds the event type. Type 2 events search a tithi within Mah
                        // values derived from the month, type 3 matches the tithi in every Mah,
                        // and type 6 uses a sign-entry moment. The three tests are separate ifs,
                        // but a row has one type, so at most one branch runs.
                        if (Convert.ToInt32(festRows[eventIndex].ItemArray[6]) == 2)
                        {
                            // Per-event state is reset here because these variables are shared
                            // across all events of all groups; rule fields left over from the
                            // previous event would otherwise leak into this one.
                            monthlyFlag = 0;
                            rule = new[] { "" };
                            placeParts = new[] { "" };
                            dayOffset = 0;
                            overlapChoice = 0;
                            insideChoice = 0;
                            // A non-empty Place switches the astronomical location for this event
                            // only. RestoreLocationContext, called after all runs of this event
                            // are processed, switches it back.
                            if (festRows[eventIndex]["Place"].ToString() != "")
                            {
                                placeParts = festRows[eventIndex]["Place"].ToString().Split(new[] { placeSeparator }, StringSplitOptions.None);
                                SetLocationContext(placeParts[2], placeParts[3], placeParts[4]);
                            }
                            if (festRows[eventIndex]["SpecialRule"].ToString() != "")
                            {
                                // SpecialRule is a comma list. Field 0 names the window (SR, SS,
                                // N, Mid, MR, MS, D1–D5, N1–N5, N Mu, Mid Mu and the prefix+number
                                // forms) or a handling keyword such as Eka, Vid or PVid. Fields 1,
                                // 2 and 3 give overlapChoice, insideChoice and dayOffset; empty
                                // fields keep their defaults.
                                rule = festRows[eventIndex]["SpecialRule"].ToString().Split(',');
                            }
                            DataRow[] tithiRows;
                            // With AdhikMahRule set to 1, a second Mah value is accepted besides
                            // month - 1: month + 11 for tithi 1–15 and month + 12 for tithi 16 and
                            // above. For month 5, tithi 3 matches Mah 4 or 16, and tithi 20
                            // matches Mah 4 or 17. Without the rule, only Mah = month - 1 is
                            // searched.
                            if (Convert.ToInt32(festRows[eventIndex]["AdhikMahRule"]) == 1)
                            {
                                if (tithi < 16)
                                {
                                    // Rows are sorted by SRDays first, so rows of the same run sit
                                    // next to each other and the run loop below can walk them in
                                    // order.
                                    tithiRows = DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12 - 1) + ") and Tithi=" + tithi, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                }
                                else
                                {
                                    tithiRows = DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12) + ") and Tithi=" + tithi, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                }
                            }
                            else
                            {
                                tithiRows = DTBinaryFile.Select("Mah=" + (month - 1) + " and Tithi=" + tithi, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            }
                            if (Convert.ToInt32(festRows[eventIndex]["MasikFestivalFlag"]) == 1)
                            {
                                monthlyFlag = 1;
                            }
                            if (tithiRows.Length > 0)
                            {
                                // Each pass handles one run of consecutive SrNo rows with this
                                // tithi. rowIndex is moved to the run's last row inside the body,
                                // so the loop increment lands on the first row of the next run.
                                for (int rowIndex = 0; rowIndex < tithiRows.Length; rowIndex++)
                                {
                                    overlapChoice = 0;
                                    insideChoice = 0;
                                    dayOffset = 0;
                                    // The tithi span starts at the SRDays of the row just before
                                    // the run's first row: a first row with SrNo 101 takes
                                    // tithiStart from SrNo 100. If that earlier row is missing,
                                    // the whole run is skipped, and the monthlyFlag break is not
                                    // reached either.
                                    srNo = Convert.ToInt32(tithiRows[rowIndex]["SrNo"]) - 1;
                                    srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                    if (srRows.Length > 0)
                                    {
                                        tithiStart = Convert.ToDouble(srRows[0]["SRDays"]);
                                        // workDate starts on the calendar date of tithiStart. The
                                        // while loop below may move it forward one day at a time.
                                        workDate.NumToDateType(tithiStart);
                                        lastIndex = 0;
                                        runLength = 0;
                                        // Extends the run while SrNo values rise by exactly one.
                                        // With rows 101, 102, 105 and srNo 100, the check accepts
                                        // 101 (100 + 1) and 102 (100 + 2) but stops at 105, which
                                        // is not 103, so lastIndex points at 102. The first row
                                        // always passes because srNo was derived from it.
                                        for (int runIndex = rowIndex; runIndex < tithiRows.Length; runIndex++)
                                        {
                                            runLength++;
                                            if (Convert.ToInt32(tithiRows[runIndex]["SrNo"]) != srNo + runLength)
                                            {
                                                break;
                                            }
                                            lastIndex = runIndex;
                                        }
                                        // tithiEnd is taken from the SRDays of the run's last row.
                                        // The span used from here on therefore runs from the
                                        // preceding row's SRDays to this row's SRDays.
                                        srNo = Convert.ToInt32(tithiRows[lastIndex]["SrNo"]);
                                        // Jumping rowIndex to the end of the run keeps the inner
                                        // rows of the same run from being treated as new runs.
                                        rowIndex = lastIndex;
                                        srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                        if (srRows.Length > 0)
                                        {
                                            tithiEnd = Convert.ToDouble(srRows[0]["SRDays"]);
                                            // Each pass builds the window for workDate and
                                            // compares the span with it. Case A (span starts
                                            // before the window and ends before its end) and case
                                            // B (span covers the whole window) record a date and
                                            // leave. Otherwise the loop continues only if the span
                                            // starts after windowStart and ends after windowEnd:
                                            // workDate moves forward one day and the window is
                                            // rebuilt.
                                            while (true)
                                            {
                                                // Day numbers are fractional days throughout.
                                                // Sunrise for workDate is kept both in the shared
                                                // workDouble3 field and in sunRise. SunRise(sunrise
                                                // + 1.5) gives the value used as the next sunrise,
                                                // and SunSet(sunSet + 1.0) gives the next sunset.
                                                workDouble3 = astro.SunRise(astro.Days(workDate, noon));
                                                sunRise = workDouble3;
                                                nextSunRise = astro.SunRise(workDouble3 + 1.5);
                                                sunSet = astro.SunSet(astro.Days(workDate, noon));
                                                nextSunSet = astro.SunSet(sunSet + 1.0);
                                                // TimeNum values are treated as clock hours:
                                                // dividing a day or night length by 15 and then by
                                                // 24 gives one fifteenth of it as a fraction of a
                                                // day. Sunrise 6.0 and sunset 18.0 give 12 / 15 =
                                                // 0.8 hours, or 0.0333 days. The night form adds 24
                                                // so a span across midnight stays positive: sunset
                                                // 19.0 to sunrise 5.5 gives 10.5 / 15 = 0.7 hours.
                                                dayMuhurta = (astro.TimeNum(sunSet) - astro.TimeNum(sunRise)) / 15.0 / 24.0;
                                                nightMuhurta = (astro.TimeNum(sunRise) - astro.TimeNum(sunSet) + 24.0) / 15.0 / 24.0;
                                                // The next-day and next-night units use the
                                                // following sunrise and sunset, so window ends on
                                                // the next day scale with that day's length rather
                                                // than today's.
                                                nextDayMuhurta = (astro.TimeNum(nextSunSet) - astro.TimeNum(nextSunRise)) / 15.0 / 24.0;
                                                nextNightMuhurta = (astro.TimeNum(nextSunRise) - astro.TimeNum(nextSunSet) + 24.0) / 15.0 / 24.0;
                                                windowStart = workDouble3;
                                                // An empty field 0 and the listed keywords (Eka,
                                                // Vid, PVid, Holika and the rest) define no window
                                                // of their own. They fall to the else branch, whose
                                                // window runs from sunrise to the next sunrise. Any
                                                // other field 0 is matched against the window names
                                                // below.
                                                if (rule.Length > 0 && rule[0] != "" && rule[0] != "Eka" && rule[0] != "Vid" && rule[0] != "PVid" && rule[0] != "Holika" && rule[0] != "Nav" && rule[0] != "Dash" && rule[0] != "Janma" && rule[0] != "Krish" && rule[0] != "Vaman" && rule[0] != "Rath" && rule[0] != "SDurga" && rule[0] != "SPuja" && rule[0] != "SAva" && rule[0] != "SBali" && rule[0] != "SVisar")
                                                {
                                                    if (rule[0] == "SR")
                                                    {
                                                        // SR: from sunrise of workDate to the following
                                                        // sunrise.
                                                        windowEnd = astro.SunRise(windowStart + 1.5);
                                                    }
                                                    else if (rule[0] == "SS")
                                                    {
                                                        // SS: from sunset of workDate to the following
                                                        // sunset.
                                                        windowStart = sunSet;
                                                        windowEnd = astro.SunSet(windowStart + 1.0);
                                                    }
                                                    else if (rule[0] == "N")
                                                    {
                                                        // N: starts at sunrise + 0.5 - NumToHours(sunrise) /
                                                        // 24 and lasts exactly one day. For a sunrise value
                                                        // x where NumToHours returns 6, the start is x + 0.5
                                                        // - 0.25 = x + 0.25.
                                                        windowStart = workDouble3 + 0.5 - noon.NumToHours(workDouble3) / 24.0;
                                                        windowEnd = windowStart + 1.0;
                                                    }
                                                    else if (rule[0] == "Mid")
                                                    {
                                                        // Mid: built like N, but a full day is added instead
                                                        // of half a day, so the start is half a day later
                                                        // than N's.
                                                        windowStart = workDouble3 + 1.0 - noon.NumToHours(workDouble3) / 24.0;
                                                        windowEnd = windowStart + 1.0;
                                                    }
                                                    else if (rule[0] == "MR")
                                                    {
                                                        // MR: from moonrise on workDate to moonrise on the
                                                        // date one day after that moonrise. The separate
                                                        // nextDay value keeps workDate undisturbed.
                                                        moonTime = astro.MoonRise(workDate);
                                                        windowStart = astro.Days(workDate, moonTime);
                                                        nextDay.NumToDateType(windowStart + 1.0);
                                                        moonTime = astro.MoonRise(nextDay);
                                                        windowEnd = astro.Days(nextDay, moonTime);
                                                    }
                                                    else if (rule[0] == "MS")
                                                    {
                                                        // MS: same construction as MR, using moonset on
                                                        // workDate and on the following date.
                                                        moonTime = astro.MoonSet(workDate);
                                                        windowStart = astro.Days(workDate, moonTime);
                                                        nextDay.NumToDateType(windowStart + 1.0);
                                                        moonTime = astro.MoonSet(nextDay);
                                                        windowEnd = astro.Days(nextDay, moonTime);
                                                    }
                                                    else if (rule[0] == "D1")
                                                    {
                                                        // D1–D5 start 3, 6, 9, 12 or 15 day units after
                                                        // sunrise and end 3 units fewer after the next
                                                        // sunrise, so each window is roughly a day shifted
                                                        // forward. With a unit of 0.0333 days, D2 starts 0.2
                                                        // days after sunrise and ends 0.1 days after the
                                                        // next sunrise.
                                                        windowStart = sunRise + 3.0 * dayMuhurta;
                                                        windowEnd = nextSunRise;
                                                    }
                                                    else if (rule[0] == "D2")
                                                    {
                                                        windowStart = sunRise + 6.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 3.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "D3")
                                                    {
                                                        windowStart = sunRise + 9.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 6.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "D4")
                                                    {
                                                        windowStart = sunRise + 12.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 9.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "D5")
                                                    {
                                                        windowStart = sunRise + 15.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 12.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "N1")
                                                    {
                                                        // N1–N5 repeat the D pattern from sunset, in night
                                                        // units: starts 3, 6, 9, 12 or 15 night units after
                                                        // sunset, and ends 0, 3, 6, 9 or 12 next-night units
                                                        // after the following sunset.
                                                        windowStart = sunSet + 3.0 * nightMuhurta;
                                                        windowEnd = nextSunSet;
                                                    }
                                                    else if (rule[0] == "N2")
                                                    {
                                                        windowStart = sunSet + 6.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 3.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N3")
                                                    {
                                                        windowStart = sunSet + 9.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 6.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N4")
                                                    {
                                                        windowStart = sunSet + 12.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 9.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N5")
                                                    {
                                                        windowStart = sunSet + 15.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 12.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N Mu")
                                                    {
                                                        // N Mu: starts 8 day units after sunrise and ends 7
                                                        // next-day units after the next sunrise.
                                                        windowStart = sunRise + 8.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 7.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "Mid Mu")
                                                    {
                                                        // Mid Mu: starts 8 night units after sunset and ends
                                                        // 7 next-night units after the following sunset.
                                                        windowStart = sunSet + 8.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 7.0 * nextNightMuhurta;
                                                    }
                                                    else if ((rule[0].Contains("+")))
                                                    {
                                                        // Plus forms without a trailing Mu take the number
                                                        // after '+' times 0.4 hours, added to sunrise: 10
                                                        // gives 10 × 0.4 / 24 = 0.1667 days. The text before
                                                        // '+' is not read, so the offset always counts from
                                                        // sunrise, and the window is exactly one day long.
                                                        if ((!rule[0].EndsWith("Mu")))
                                                        {
                                                            ruleParts = rule[0].Split('+');
                                                            windowStart = workDouble3 + Convert.ToDouble(ruleParts[1]) * 0.4 / 24.0;
                                                            windowEnd = windowStart + 1.0;
                                                        }
                                                        else if (rule[0].StartsWith("SR+"))
                                                        {
                                                            // SR+n Mu: "SR+4 Mu" splits on '+' to "4 Mu" and
                                                            // then on the space to "4". The window starts 4 day
                                                            // units after sunrise and ends 4 next-day units
                                                            // after the next sunrise.
                                                            ruleParts = rule[0].Split('+');
                                                            ruleParts = ruleParts[1].Split(' ');
                                                            windowStart = sunRise + Convert.ToDouble(ruleParts[0]) * dayMuhurta;
                                                            windowEnd = nextSunRise + Convert.ToDouble(ruleParts[0]) * nextDayMuhurta;
                                                        }
                                                        else if (rule[0].StartsWith("SS+"))
                                                        {
                                                            // SS+n Mu: same parsing as SR+. The window runs from
                                                            // n night units after sunset to n next-night units
                                                            // after the following sunset.
                                                            ruleParts = rule[0].Split('+');
                                                            ruleParts = ruleParts[1].Split(' ');
                                                            windowStart = sunSet + Convert.ToDouble(ruleParts[0]) * nightMuhurta;
                                                            windowEnd = nextSunSet + Convert.ToDouble(ruleParts[0]) * nextNightMuhurta;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Default window, sunrise of workDate to the
                                                    // following sunrise, used for an empty rule and for
                                                    // the keywords excluded above.
                                                    windowStart = workDouble3;
                                                    windowEnd = astro.SunRise(windowStart + 1.5);
                                                }
                                                // Rule fields 1–3 are parsed again on each pass of
                                                // the while loop, but they come from the same text,
                                                // so the values do not change between passes.
                                                // Non-numeric text makes Convert.ToInt32 throw, and
                                                // the catch below rethrows it.
                                                if (rule.Length >= 2 && rule[1] != "")
                                                {
                                                    overlapChoice = Convert.ToInt32(rule[1]);
                                                }
                                                if (rule.Length >= 3 && rule[2] != "")
                                                {
                                                    insideChoice = Convert.ToInt32(rule[2]);
                                                }
                                                if (rule.Length >= 4 && rule[3] != "")
                                                {
                                                    dayOffset = Convert.ToInt32(rule[3]);
                                                }
                                                // Case A: the span began before the window opened
                                                // and finishes before the window closes, so workDate
                                                // itself is the base date. Eka, Vid and PVid may
                                                // first lower dayOffset by one to move the festival
                                                // back a day.
                                                if (tithiStart < windowStart && tithiEnd < windowEnd)
                                                {
                                                    // Eka uses the next tithi's own span (ekaStart to
                                                    // ekaEnd). If that span begins after the sunrise
                                                    // computed from ekaStart and ends before the
                                                    // following sunrise, dayOffset drops by one.
                                                    if (rule[0] == "Eka")
                                                    {
                                                        if (Convert.ToInt32(festRows[eventIndex]["AdhikMahRule"]) == 1)
                                                        {
                                                            // srNo here is the last row of the current run, so
                                                            // the search for tithi + 1 starts one row before it.
                                                            // The same Mah choice as the main lookup applies:
                                                            // tithi + 1 below 16 uses month + 11 as the
                                                            // alternate, otherwise month + 12.
                                                            nextRows = (tithi + 1) < 16 ? DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12 - 1) + ") and Tithi=" + (tithi + 1) +
                                                                              " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC") :
                                                                              DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12) + ") and Tithi=" + (tithi + 1) +
                                                                              " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            nextRows = DTBinaryFile.Select("Mah=" + (month - 1) + " and Tithi=" + (tithi + 1) + " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (nextRows.Length > 0)
                                                        {
                                                            // The next tithi's span again starts at the row
                                                            // before its first row and extends while SrNo rises
                                                            // by one. If a looked-up row is missing, ekaStart or
                                                            // ekaEnd keeps the value from an earlier event.
                                                            srNo = Convert.ToInt32(nextRows[0]["SrNo"]) - 1;
                                                            srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                                            if (srRows.Length > 0)
                                                            {
                                                                ekaStart = Convert.ToDouble(srRows[0]["SRDays"]);
                                                            }
                                                            lastIndex = 0;
                                                            for (int ekaIndex = 0; ekaIndex < nextRows.Length; ekaIndex++)
                                                            {
                                                                if (Convert.ToInt32(nextRows[ekaIndex]["SrNo"]) != srNo + 1 + ekaIndex)
                                                                {
                                                                    break;
                                                                }
                                                                lastIndex = ekaIndex;
                                                            }
                                                            srNo = Convert.ToInt32(nextRows[lastIndex]["SrNo"]);
                                                            srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                                            if (srRows.Length > 0)
                                                            {
                                                                ekaEnd = Convert.ToDouble(srRows[0]["SRDays"]);
                                                            }
                                                            var ekaSunRise = astro.SunRise(ekaStart);
                                                            var ekaNextSunRise = astro.SunRise(ekaSunRise + 1.5);
                                                            if (ekaStart > ekaSunRise && ekaEnd < ekaNextSunRise)
                                                            {
                                                                dayOffset = dayOffset - 1;
                                                            }
                                                        }
                                                    }
                                                    else if (rule[0] == "Vid")
                                                    {
                                                        // Vid moves the festival back a day when the span
                                                        // ends less than 3 day units after the window start.
                                                        // With a window start of 10.25 and a unit of 0.0333,
                                                        // the limit is 10.35, so a span ending at 10.30
                                                        // shifts back.
                                                        if (tithiEnd < windowStart + 3.0 * dayMuhurta)
                                                        {
                                                            dayOffset = dayOffset - 1;
                                                        }
                                                    }
                                                    else if (rule[0] == "PVid")
                                                    {
                                                        // PVid uses a wider limit of 12 day units: with the
                                                        // same numbers, any span ending before 10.65 moves
                                                        // the festival back a day.
                                                        if (tithiEnd < windowStart + 12.0 * dayMuhurta)
                                                        {
                                                            dayOffset = dayOffset - 1;
                                                        }
                                                    }
                                                    // The date is rebuilt from workDate plus dayOffset
                                                    // and written back into workDate through a
                                                    // dd/MM/yyyy string. workDate, and the weekday
                                                    // computed from it below, therefore reflect the
                                                    // shifted date.
                                                    festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                    festDate = festDate.AddDays(dayOffset);
                                                    workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                                    // Only dates between rangeStart and rangeEnd, both
                                                    // inclusive, are recorded. A date outside the range
                                                    // still ends the while loop for this run.
                                                    if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                                    {
                                                        newRow = workTable3.NewRow();
                                                        // GroupID is copied from position 0 of the event
                                                        // row, so that column's position must also stay
                                                        // fixed.
                                                        newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                                        // Vaar is the int cast of Astronomy.Modulo(sunrise
                                                        // day number for the final workDate + dZone / 360 -
                                                        // 1, 7).
                                                        newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                                        newRow["Day"] = workDate.Day;
                                                        newRow["Month"] = workDate.Month;
                                                        newRow["Year"] = workDate.Year;
                                                        // language 1 selects the EventTextH column; any
                                                        // other value uses EventText.
                                                        if (language == 1)
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                                        }
                                                        else
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventText"];
                                                        }
                                                        // For type 2 the Rule column records month - 1. It
                                                        // records that value even when the match came
                                                        // through the AdhikMahRule alternate Mah.
                                                        newRow["Rule"] = month - 1;
                                                        newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                                        workTable3.Rows.Add(newRow);
                                                    }
                                                    // Leaves the while loop. The monthlyFlag check after
                                                    // the loop decides whether later runs are examined.
                                                    break;
                                                }
                                                // Case B: the span covers the whole window.
                                                // gapBefore is how much earlier the span started
                                                // than the window, and gapAfter is how much later it
                                                // ends. overlapChoice 1 keeps workDate and 2 takes
                                                // the next day; 0 defaults to 1, and values 3–6 are
                                                // resolved to 1 or 2 below.
                                                if (tithiStart < windowStart && tithiEnd > windowEnd)
                                                {
                                                    var gapBefore = windowStart - tithiStart;
                                                    var gapAfter = tithiEnd - windowEnd;
                                                    if (overlapChoice == 0)
                                                    {
                                                        overlapChoice = 1;
                                                    }
                                                    if (overlapChoice > 2)
                                                    {
                                                        // Option 3: if the span exceeds the window by more
                                                        // than 3 units on both sides, take day 2. Otherwise
                                                        // day 1 when gapBefore is larger, day 2 when
                                                        // gapAfter is larger or equal. Example: gapBefore
                                                        // 0.05 and gapAfter 0.15 with 3 units = 0.1 fail the
                                                        // both-sides test, and 0.05 < 0.15 gives day 2.
                                                        if (overlapChoice == 3)
                                                        {
                                                            if (windowStart - 3.0 * dayMuhurta > tithiStart && windowEnd + 3.0 * nextDayMuhurta < tithiEnd)
                                                            {
                                                                overlapChoice = 2;
                                                            }
                                                            else if (gapBefore > gapAfter)
                                                            {
                                                                overlapChoice = 1;
                                                            }
                                                            else
                                                            {
                                                                overlapChoice = 2;
                                                            }
                                                        }
                                                        else if (overlapChoice == 4)
                                                        {
                                                            if (windowStart - 3.0 * dayMuhurta > tithiStart && windowEnd + 3.0 * nextDayMuhurta < tithiEnd)
                                                            {
                                                                overlapChoice = 1;
                                                            }
                                                            else if (gapBefore < gapAfter)
                                                            {
                                                                overlapChoice = 2;
                                                            }
                                                            else
                                                            {
                                                                overlapChoice = 1;
                                                            }
                                                        }
                                                        else if (overlapChoice == 5)
                                                        {
                                                            if (rule[0] == "D1" || rule[0] == "D2" || rule[0] == "D3" || rule[0] == "D4" || rule[0] == "D5")
                                                            {
                                                                if (windowStart - 3.0 * dayMuhurta > tithiStart)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                            else if (rule[0] == "N1" || rule[0] == "N2" || rule[0] == "N3" || rule[0] == "N4" || rule[0] == "N5")
                                                            {
                                                                if (windowStart - 3.0 * nightMuhurta > tithiStart)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                            else if (rule[0] == "N Mu" || rule[0].StartsWith("SR+"))
                                                            {
                                                                if (windowStart - dayMuhurta > tithiStart)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                            else if (rule[0] == "Mid Mu" || rule[0].StartsWith("SS+"))
                                                            {
                                                                if (windowStart - nightMuhurta > tithiStart)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                        }
                                                        else if (overlapChoice == 6)
                                                        {
                                                            if (rule[0] == "D1" || rule[0] == "D2" || rule[0] == "D3" || rule[0] == "D4" || rule[0] == "D5")
                                                            {
                                                                if (windowEnd + 3.0 * nextDayMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                            else if (rule[0] == "N1" || rule[0] == "N2" || rule[0] == "N3" || rule[0] == "N4" || rule[0] == "N5")
                                                            {
                                                                if (windowEnd + 3.0 * nextNightMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                            else if (rule[0] == "N Mu" || rule[0].StartsWith("SR+"))
                                                            {
                                                                if (windowEnd + nextDayMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                            else if (rule[0] == "Mid Mu" || rule[0].StartsWith("SS+"))
                                                            {
                                                                if (windowEnd + nextNightMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // For Eka, the next tithi overrides whatever
                                                    // overlapChoice the options produced. Day 2 is taken
                                                    // when that tithi begins before the sunrise computed
                                                    // from ekaStart and ends before the following
                                                    // sunrise. It is also taken when it begins after
                                                    // that sunrise and ends after the following one; any
                                                    // other arrangement gives day 1.
                                                    if (rule[0] == "Eka")
                                                    {
                                                        if (Convert.ToInt32(festRows[eventIndex]["AdhikMahRule"]) == 1)
                                                        {
                                                            nextRows = (tithi + 1) < 16 ? DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12 - 1) + ") and Tithi=" + (tithi + 1) +
                                                                              " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC") :
                                                                              DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12) + ") and Tithi=" + (tithi + 1) +
                                                                              " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        else
                                                        {
                                                            nextRows = DTBinaryFile.Select("Mah=" + (month - 1) + " and Tithi=" + (tithi + 1) + " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                        }
                                                        if (nextRows.Length > 0)
                                                        {
                                                            srNo = Convert.ToInt32(nextRows[0]["SrNo"]) - 1;
                                                            srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                                            if (srRows.Length > 0)
                                                            {
                                                                ekaStart = Convert.ToDouble(srRows[0]["SRDays"]);
                                                            }
                                                            lastIndex = 0;
                                                            for (int ekaIndex = 0; ekaIndex < nextRows.Length; ekaIndex++)
                                                            {
                                                                if (Convert.ToInt32(nextRows[ekaIndex]["SrNo"]) != srNo + 1 + ekaIndex)
                                                                {
                                                                    break;
                                                                }
                                                                lastIndex = ekaIndex;
                                                            }
                                                            srNo = Convert.ToInt32(nextRows[lastIndex]["SrNo"]);
                                                            srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                                            if (srRows.Length > 0)
                                                            {
                                                                ekaEnd = Convert.ToDouble(srRows[0]["SRDays"]);
                                                            }
                                                            var ekaSunRise = astro.SunRise(ekaStart);
                                                            var ekaNextSunRise = astro.SunRise(ekaSunRise + 1.5);
                                                            if ((ekaStart < ekaSunRise && ekaEnd < ekaNextSunRise) || (ekaStart > ekaSunRise && ekaEnd > ekaNextSunRise))
                                                            {
                                                                overlapChoice = 2;
                                                            }
                                                            else
                                                            {
                                                                overlapChoice = 1;
                                                            }
                                                        }
                                                    }
                                                    // overlapChoice - 1 adds 0 days for day 1 or 1 day
                                                    // for day 2, and dayOffset is added after that.
                                                    festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                    festDate = festDate.AddDays(overlapChoice - 1);
                                                    festDate = festDate.AddDays(dayOffset);
                                                    workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                                    if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                                    {
                                                        newRow = workTable3.NewRow();
                                                        newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                                        newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                                        newRow["Day"] = workDate.Day;
                                                        newRow["Month"] = workDate.Month;
                                                        newRow["Year"] = workDate.Year;
                                                        if (language == 1)
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                                        }
                                                        else
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventText"];
                                                        }
                                                        // Same Rule value as case A: month - 1 for every
                                                        // type 2 occurrence.
                                                        newRow["Rule"] = month - 1;
                                                        newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                                        workTable3.Rows.Add(newRow);
                                                    }
                                                    // Leaves the while loop after recording case B.
                                                    break;
                                                }
                                                // Reached only when neither case A nor case B held.
                                                // The loop stops unless the span both starts after
                                                // windowStart and ends after windowEnd. A span lying
                                                // inside the window also stops here and is handled
                                                // right after the loop.
                                                if (!(tithiStart > windowStart) || !(tithiEnd > windowEnd))
                                                {
                                                    break;
                                                }
                                                // Advances workDate by one calendar day. The next
                                                // pass rebuilds sunrise, sunset, the day units and
                                                // the window for the new date.
                                                festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                festDate = festDate.AddDays(1.0);
                                                workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                            }
                                            // Case C: the span lies strictly inside the window.
                                            // insideChoice 1, the default when it is 0, keeps
                                            // workDate; 2 takes the next day. Rule field 2 sets
                                            // it, and Eka can override it below.
                                            if (tithiStart > windowStart && tithiEnd < windowEnd)
                                            {
                                                if (insideChoice == 0)
                                                {
                                                    insideChoice = 1;
                                                }
                                                // For Eka with the span inside the window, day 2 is
                                                // forced only when the next tithi begins before the
                                                // sunrise computed from ekaStart and ends after the
                                                // following sunrise. Otherwise insideChoice stays as
                                                // set.
                                                if (rule[0] == "Eka")
                                                {
                                                    if (Convert.ToInt32(festRows[eventIndex]["AdhikMahRule"]) == 1)
                                                    {
                                                        nextRows = (tithi + 1) < 16 ? DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12 - 1) + ") and Tithi=" + (tithi + 1) +
                                                                          " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC") :
                                                                          DTBinaryFile.Select("(Mah=" + (month - 1) + " or Mah=" + (month + 12) + ") and Tithi=" + (tithi + 1) +
                                                                          " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                    }
                                                    else
                                                    {
                                                        nextRows = DTBinaryFile.Select("Mah=" + (month - 1) + " and Tithi=" + (tithi + 1) + " and SrNo>=" + (srNo - 1), "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                                                    }
                                                    if (nextRows.Length > 0)
                                                    {
                                                        srNo = Convert.ToInt32(nextRows[0]["SrNo"]) - 1;
                                                        srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                                        if (srRows.Length > 0)
                                                        {
                                                            ekaStart = Convert.ToDouble(srRows[0]["SRDays"]);
                                                        }
                                                        lastIndex = 0;
                                                        for (int ekaIndex = 0; ekaIndex < nextRows.Length; ekaIndex++)
                                                        {
                                                            if (Convert.ToInt32(nextRows[ekaIndex]["SrNo"]) != srNo + 1 + ekaIndex)
                                                            {
                                                                break;
                                                            }
                                                            lastIndex = ekaIndex;
                                                        }
                                                        srNo = Convert.ToInt32(nextRows[lastIndex]["SrNo"]);
                                                        srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                                        if (srRows.Length > 0)
                                                        {
                                                            ekaEnd = Convert.ToDouble(srRows[0]["SRDays"]);
                                                        }
                                                        var ekaSunRise = astro.SunRise(ekaStart);
                                                        var ekaNextSunRise = astro.SunRise(ekaSunRise + 1.5);
                                                        if (ekaStart < ekaSunRise && ekaEnd > ekaNextSunRise)
                                                        {
                                                            insideChoice = 2;
                                                        }
                                                    }
                                                }
                                                // Same date arithmetic as case B, with insideChoice
                                                // - 1 in place of overlapChoice - 1, followed by
                                                // dayOffset.
                                                festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                festDate = festDate.AddDays(insideChoice - 1);
                                                festDate = festDate.AddDays(dayOffset);
                                                workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                                if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                                {
                                                    newRow = workTable3.NewRow();
                                                    newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                                    newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                                    newRow["Day"] = workDate.Day;
                                                    newRow["Month"] = workDate.Month;
                                                    newRow["Year"] = workDate.Year;
                                                    if (language == 1)
                                                    {
                                                        newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                                    }
                                                    else
                                                    {
                                                        newRow["FestName"] = festRows[eventIndex]["EventText"];
                                                    }
                                                    newRow["Rule"] = month - 1;
                                                    newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                                    workTable3.Rows.Add(newRow);
                                                }
                                            }
                                            // Non-monthly festivals stop after the first run whose
                                            // preceding row was found. Monthly ones continue with
                                            // the next run of the same tithi in the selected Mah
                                            // values.
                                            if (monthlyFlag == 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Undoes the Place switch made at the start of this event, so the next
                            // event starts from the restored location.
                            if (festRows[eventIndex]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                        }
                        // Type 3 events match the tithi in every Mah of DTBinaryFile, so every run
                        // of this tithi can produce a date, and no monthlyFlag check stops early.
                        // Window names are the same as for type 2. Eka, Vid and PVid get no
                        // special handling here, and option 3–6 resolution differs slightly.
                        if (Convert.ToInt32(festRows[eventIndex].ItemArray[6]) == 3)
                        {
                            rule = new[] { "" };
                            dayOffset = 0;
                            overlapChoice = 0;
                            insideChoice = 0;
                            if (festRows[eventIndex]["Place"].ToString() != "")
                            {
                                placeParts = festRows[eventIndex]["Place"].ToString().Split(new[] { placeSeparator }, StringSplitOptions.None);
                                SetLocationContext(placeParts[2], placeParts[3], placeParts[4]);
                            }
                            if (festRows[eventIndex]["SpecialRule"].ToString() != "")
                            {
                                rule = festRows[eventIndex]["SpecialRule"].ToString().Split(',');
                            }
                            // No Mah filter: the month part of EventVal plays no part in the
                            // search for type 3, only the tithi does.
                            DataRow[] tithiRows = DTBinaryFile.Select("Tithi=" + tithi, "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");
                            if (tithiRows.Length > 0)
                            {
                                for (int rowIndex = 0; rowIndex < tithiRows.Length; rowIndex++)
                                {
                                    // Choices are reset for every run because rule fields are
                                    // parsed again inside the while loop and the previous run may
                                    // have rewritten them.
                                    overlapChoice = 0;
                                    insideChoice = 0;
                                    dayOffset = 0;
                                    srNo = Convert.ToInt32(tithiRows[rowIndex]["SrNo"]) - 1;
                                    srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                    if (srRows.Length > 0)
                                    {
                                        // Same span construction as type 2: tithiStart comes from
                                        // the row before the run, the run loop extends while SrNo
                                        // rises by one, and tithiEnd comes from the run's last
                                        // row.
                                        tithiStart = Convert.ToDouble(srRows[0]["SRDays"]);
                                        workDate.NumToDateType(tithiStart);
                                        lastIndex = 0;
                                        runLength = 0;
                                        for (int runIndex = rowIndex; runIndex < tithiRows.Length; runIndex++)
                                        {
                                            runLength++;
                                            if (Convert.ToInt32(tithiRows[runIndex]["SrNo"]) != srNo + runLength)
                                            {
                                                break;
                                            }
                                            lastIndex = runIndex;
                                        }
                                        srNo = Convert.ToInt32(tithiRows[lastIndex]["SrNo"]);
                                        rowIndex = lastIndex;
                                        srRows = DTBinaryFile.Select("SrNo=" + srNo);
                                        if (srRows.Length > 0)
                                        {
                                            tithiEnd = Convert.ToDouble(srRows[0]["SRDays"]);
                                            while (true)
                                            {
                                                // Unlike type 2, any non-empty field 0 enters the
                                                // window chain, and sunrise, sunset and the day and
                                                // night units are computed only on this path. With
                                                // an empty rule, the window is simply sunrise to the
                                                // next sunrise and no units are needed.
                                                if (rule.Length > 0 && rule[0] != "")
                                                {
                                                    workDouble3 = astro.SunRise(astro.Days(workDate, noon));
                                                    sunRise = workDouble3;
                                                    nextSunRise = astro.SunRise(workDouble3 + 1.5);
                                                    sunSet = astro.SunSet(astro.Days(workDate, noon));
                                                    nextSunSet = astro.SunSet(sunSet + 1.0);
                                                    dayMuhurta = (astro.TimeNum(sunSet) - astro.TimeNum(sunRise)) / 15.0 / 24.0;
                                                    nightMuhurta = (astro.TimeNum(sunRise) - astro.TimeNum(sunSet) + 24.0) / 15.0 / 24.0;
                                                    nextDayMuhurta = (astro.TimeNum(nextSunSet) - astro.TimeNum(nextSunRise)) / 15.0 / 24.0;
                                                    nextNightMuhurta = (astro.TimeNum(nextSunRise) - astro.TimeNum(nextSunSet) + 24.0) / 15.0 / 24.0;
                                                    windowStart = workDouble3;
                                                    if (rule[0] == "SR")
                                                    {
                                                        windowEnd = astro.SunRise(windowStart + 1.5);
                                                    }
                                                    else if (rule[0] == "SS")
                                                    {
                                                        windowStart = sunSet;
                                                        windowEnd = astro.SunSet(windowStart + 1.0);
                                                    }
                                                    else if (rule[0] == "N")
                                                    {
                                                        windowStart = workDouble3 + 0.5 - noon.NumToHours(workDouble3) / 24.0;
                                                        windowEnd = windowStart + 1.0;
                                                    }
                                                    else if (rule[0] == "Mid")
                                                    {
                                                        windowStart = workDouble3 + 1.0 - noon.NumToHours(workDouble3) / 24.0;
                                                        windowEnd = windowStart + 1.0;
                                                    }
                                                    else if (rule[0] == "MR")
                                                    {
                                                        moonTime = astro.MoonRise(workDate);
                                                        windowStart = astro.Days(workDate, moonTime);
                                                        nextDay.NumToDateType(windowStart + 1.0);
                                                        moonTime = astro.MoonRise(nextDay);
                                                        windowEnd = astro.Days(nextDay, moonTime);
                                                    }
                                                    else if (rule[0] == "MS")
                                                    {
                                                        moonTime = astro.MoonSet(workDate);
                                                        windowStart = astro.Days(workDate, moonTime);
                                                        nextDay.NumToDateType(windowStart + 1.0);
                                                        moonTime = astro.MoonSet(nextDay);
                                                        windowEnd = astro.Days(nextDay, moonTime);
                                                    }
                                                    else if (rule[0] == "D1")
                                                    {
                                                        windowStart = sunRise + 3.0 * dayMuhurta;
                                                        windowEnd = nextSunRise;
                                                    }
                                                    else if (rule[0] == "D2")
                                                    {
                                                        windowStart = sunRise + 6.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 3.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "D3")
                                                    {
                                                        windowStart = sunRise + 9.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 6.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "D4")
                                                    {
                                                        windowStart = sunRise + 12.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 9.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "D5")
                                                    {
                                                        windowStart = sunRise + 15.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 12.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "N1")
                                                    {
                                                        windowStart = sunSet + 3.0 * nightMuhurta;
                                                        windowEnd = nextSunSet;
                                                    }
                                                    else if (rule[0] == "N2")
                                                    {
                                                        windowStart = sunSet + 6.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 3.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N3")
                                                    {
                                                        windowStart = sunSet + 9.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 6.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N4")
                                                    {
                                                        windowStart = sunSet + 12.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 9.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N5")
                                                    {
                                                        windowStart = sunSet + 15.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 12.0 * nextNightMuhurta;
                                                    }
                                                    else if (rule[0] == "N Mu")
                                                    {
                                                        windowStart = sunRise + 8.0 * dayMuhurta;
                                                        windowEnd = nextSunRise + 7.0 * nextDayMuhurta;
                                                    }
                                                    else if (rule[0] == "Mid Mu")
                                                    {
                                                        windowStart = sunSet + 8.0 * nightMuhurta;
                                                        windowEnd = nextSunSet + 7.0 * nextNightMuhurta;
                                                    }
                                                    else if ((rule[0].Contains("+")))
                                                    {
                                                        if (!rule[0].EndsWith("Mu"))
                                                        {
                                                            ruleParts = rule[0].Split('+');
                                                            windowStart = workDouble3 + Convert.ToDouble(ruleParts[1]) * 0.4 / 24.0;
                                                            windowEnd = windowStart + 1.0;
                                                        }
                                                        else if (rule[0].StartsWith("SR+"))
                                                        {
                                                            ruleParts = rule[0].Split('+');
                                                            ruleParts = ruleParts[1].Split(' ');
                                                            windowStart = sunRise + Convert.ToDouble(ruleParts[0]) * dayMuhurta;
                                                            windowEnd = nextSunRise + Convert.ToDouble(ruleParts[0]) * nextDayMuhurta;
                                                        }
                                                        else if (rule[0].StartsWith("SS+"))
                                                        {
                                                            ruleParts = rule[0].Split('+');
                                                            ruleParts = ruleParts[1].Split(' ');
                                                            windowStart = sunSet + Convert.ToDouble(ruleParts[0]) * nightMuhurta;
                                                            windowEnd = nextSunSet + Convert.ToDouble(ruleParts[0]) * nextNightMuhurta;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Default for type 3: sunrise of workDate to the
                                                    // following sunrise.
                                                    windowStart = astro.SunRise(astro.Days(workDate, noon));
                                                    windowEnd = astro.SunRise(windowStart + 1.5);
                                                }
                                                if (rule.Length >= 2 && rule[1] != "")
                                                {
                                                    overlapChoice = Convert.ToInt32(rule[1]);
                                                }
                                                if (rule.Length >= 3 && rule[2] != "")
                                                {
                                                    insideChoice = Convert.ToInt32(rule[2]);
                                                }
                                                if (rule.Length >= 4 && rule[3] != "")
                                                {
                                                    dayOffset = Convert.ToInt32(rule[3]);
                                                }
                                                // Case A for type 3: workDate plus dayOffset, with
                                                // no Vid, PVid or Eka adjustment.
                                                if (tithiStart < windowStart && tithiEnd < windowEnd)
                                                {
                                                    festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                    festDate = festDate.AddDays(dayOffset);
                                                    workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                                    if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                                    {
                                                        newRow = workTable3.NewRow();
                                                        newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                                        newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                                        newRow["Day"] = workDate.Day;
                                                        newRow["Month"] = workDate.Month;
                                                        newRow["Year"] = workDate.Year;
                                                        if (language == 1)
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                                        }
                                                        else
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventText"];
                                                        }
                                                        // Rule stores the Mah of the run's last row, folded
                                                        // below 12, so Mah 16 is stored as 4. rowIndex
                                                        // already points at that last row, since it was
                                                        // moved there before the while loop.
                                                        if (Convert.ToInt32(tithiRows[rowIndex]["Mah"]) < 12)
                                                        {
                                                            newRow["Rule"] = Convert.ToInt32(tithiRows[rowIndex]["Mah"]);
                                                        }
                                                        else
                                                        {
                                                            newRow["Rule"] = Convert.ToInt32(tithiRows[rowIndex]["Mah"]) - 12;
                                                        }
                                                        newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                                        workTable3.Rows.Add(newRow);
                                                    }
                                                    break;
                                                }
                                                // Case B for type 3. Options 3 and 4 compare only
                                                // gapBefore with gapAfter, without the both-sides
                                                // margin test that type 2 applies first.
                                                if (tithiStart < windowStart && tithiEnd > windowEnd)
                                                {
                                                    var gapBefore = windowStart - tithiStart;
                                                    var gapAfter = tithiEnd - windowEnd;
                                                    if (overlapChoice == 0)
                                                    {
                                                        overlapChoice = 1;
                                                    }
                                                    if (overlapChoice > 2)
                                                    {
                                                        if (overlapChoice == 3)
                                                        {
                                                            // Option 3: a larger gapBefore gives day 1; a larger
                                                            // or equal gapAfter gives day 2.
                                                            if (gapBefore > gapAfter)
                                                            {
                                                                overlapChoice = 1;
                                                            }
                                                            else
                                                            {
                                                                overlapChoice = 2;
                                                            }
                                                        }
                                                        else if (overlapChoice == 4)
                                                        {
                                                            // Option 4: a larger gapAfter gives day 2; a larger
                                                            // or equal gapBefore gives day 1.
                                                            if (gapBefore < gapAfter)
                                                            {
                                                                overlapChoice = 2;
                                                            }
                                                            else
                                                            {
                                                                overlapChoice = 1;
                                                            }
                                                        }
                                                        else if (overlapChoice == 5)
                                                        {
                                                            // Option 5 here needs two conditions for day 1: the
                                                            // span started more than the margin before the
                                                            // window, and it ends less than the margin after the
                                                            // window. Any other arrangement gives day 2. Margins
                                                            // per window name are as for type 2.
                                                            if (rule[0] == "D1" || rule[0] == "D2" || rule[0] == "D3" || rule[0] == "D4" || rule[0] == "D5")
                                                            {
                                                                if (windowStart - 3.0 * dayMuhurta > tithiStart && windowEnd + 3.0 * nextDayMuhurta > tithiEnd)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                            else if (rule[0] == "N1" || rule[0] == "N2" || rule[0] == "N3" || rule[0] == "N4" || rule[0] == "N5")
                                                            {
                                                                if (windowStart - 3.0 * nightMuhurta > tithiStart && windowEnd + 3.0 * nextNightMuhurta > tithiEnd)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                            else if (rule[0] == "N Mu" || rule[0].StartsWith("SR+"))
                                                            {
                                                                if (windowStart - dayMuhurta > tithiStart && windowEnd + nextDayMuhurta > tithiEnd)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                            else if (rule[0] == "Mid Mu" || rule[0].StartsWith("SS+"))
                                                            {
                                                                if (windowStart - nightMuhurta > tithiStart && windowEnd + nextNightMuhurta > tithiEnd)
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                            }
                                                        }
                                                        else if (overlapChoice == 6)
                                                        {
                                                            // Option 6 here gives day 2 only when the span
                                                            // started less than the margin before the window and
                                                            // ends more than the margin after it. Otherwise it
                                                            // gives day 1.
                                                            if (rule[0] == "D1" || rule[0] == "D2" || rule[0] == "D3" || rule[0] == "D4" || rule[0] == "D5")
                                                            {
                                                                if (windowStart - 3.0 * dayMuhurta < tithiStart && windowEnd + 3.0 * nextDayMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                            else if (rule[0] == "N1" || rule[0] == "N2" || rule[0] == "N3" || rule[0] == "N4" || rule[0] == "N5")
                                                            {
                                                                if (windowStart - 3.0 * nightMuhurta < tithiStart && windowEnd + 3.0 * nextNightMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                            else if (rule[0] == "N Mu" || rule[0].StartsWith("SR+"))
                                                            {
                                                                if (windowStart - dayMuhurta < tithiStart && windowEnd + nextDayMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                            else if (rule[0] == "Mid Mu" || rule[0].StartsWith("SS+"))
                                                            {
                                                                if (windowStart - nightMuhurta < tithiStart && windowEnd + nextNightMuhurta < tithiEnd)
                                                                {
                                                                    overlapChoice = 2;
                                                                }
                                                                else
                                                                {
                                                                    overlapChoice = 1;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // The chosen day (0 or 1 added) plus dayOffset
                                                    // becomes the date and is written back into
                                                    // workDate.
                                                    festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                    festDate = festDate.AddDays(overlapChoice - 1);
                                                    festDate = festDate.AddDays(dayOffset);
                                                    workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                                    if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                                    {
                                                        newRow = workTable3.NewRow();
                                                        newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                                        newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                                        newRow["Day"] = workDate.Day;
                                                        newRow["Month"] = workDate.Month;
                                                        newRow["Year"] = workDate.Year;
                                                        if (language == 1)
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                                        }
                                                        else
                                                        {
                                                            newRow["FestName"] = festRows[eventIndex]["EventText"];
                                                        }
                                                        if (Convert.ToInt32(tithiRows[rowIndex]["Mah"]) < 12)
                                                        {
                                                            newRow["Rule"] = Convert.ToInt32(tithiRows[rowIndex]["Mah"]);
                                                        }
                                                        else
                                                        {
                                                            newRow["Rule"] = Convert.ToInt32(tithiRows[rowIndex]["Mah"]) - 12;
                                                        }
                                                        newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                                        workTable3.Rows.Add(newRow);
                                                    }
                                                    break;
                                                }
                                                // Same stop rule as type 2: the loop continues only
                                                // while the span starts after windowStart and ends
                                                // after windowEnd.
                                                if (!(tithiStart > windowStart) || !(tithiEnd > windowEnd))
                                                {
                                                    break;
                                                }
                                                festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                festDate = festDate.AddDays(1.0);
                                                workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                            }
                                            // Case C for type 3: insideChoice from rule field 2,
                                            // defaulting to 1, with no Eka override.
                                            if (tithiStart > windowStart && tithiEnd < windowEnd)
                                            {
                                                if (insideChoice == 0)
                                                {
                                                    insideChoice = 1;
                                                }
                                                festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                                festDate = festDate.AddDays(insideChoice - 1);
                                                festDate = festDate.AddDays(dayOffset);
                                                workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                                if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                                {
                                                    newRow = workTable3.NewRow();
                                                    newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                                    newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                                    newRow["Day"] = workDate.Day;
                                                    newRow["Month"] = workDate.Month;
                                                    newRow["Year"] = workDate.Year;
                                                    if (language == 1)
                                                    {
                                                        newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                                    }
                                                    else
                                                    {
                                                        newRow["FestName"] = festRows[eventIndex]["EventText"];
                                                    }
                                                    if (Convert.ToInt32(tithiRows[rowIndex]["Mah"]) < 12)
                                                    {
                                                        newRow["Rule"] = Convert.ToInt32(tithiRows[rowIndex]["Mah"]);
                                                    }
                                                    else
                                                    {
                                                        newRow["Rule"] = Convert.ToInt32(tithiRows[rowIndex]["Mah"]) - 12;
                                                    }
                                                    newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                                    workTable3.Rows.Add(newRow);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Restores the location switched for this type 3 event.
                            if (festRows[eventIndex]["Place"].ToString() != "")
                            {
                                RestoreLocationContext();
                            }
                        }
                        // Type 6 events are placed from a moment returned by FindSignEntryDate
                        // within rangeStart..rangeEnd, not from DTBinaryFile. workDate is first
                        // set to rangeStart. The inner try/finally makes sure the location and the
                        // shared ayanamsa choice are restored even when this event throws.
                        if (Convert.ToInt32(festRows[eventIndex].ItemArray[6]) == 6)
                        {
                            workDate.StrToDtType(rangeStart.ToString("dd/MM/yyyy"));
                            rule = new[] { "" };
                            dayOffset = 0;
                            ayanamsaChar = 'L';
                            savedAyanamsaIndex = GlobalFunction.OptAyanamsaIndex;
                            // placeSet records whether SetLocationContext actually ran, so the
                            // finally block restores only what was changed.
                            bool placeSet = false;
                            try
                            {
                            if (festRows[eventIndex]["Place"].ToString() != "")
                            {
                                placeParts = festRows[eventIndex]["Place"].ToString().Split(new[] { placeSeparator }, StringSplitOptions.None);
                                SetLocationContext(placeParts[2], placeParts[3], placeParts[4]);
                                placeSet = true;
                            }
                            if (festRows[eventIndex]["SpecialRule"].ToString() != "")
                            {
                                rule = festRows[eventIndex]["SpecialRule"].ToString().Split(',');
                            }
                            // Rule fields are read only when field 0 is non-empty. Field 3 is
                            // dayOffset and field 4 is a single ayanamsa character, and
                            // Convert.ToChar throws if field 4 is longer than one character.
                            // Fields 1 and 2 are not read for type 6.
                            if (rule.Length > 0 && rule[0] != "")
                            {
                                if (rule.Length > 3 && rule[3] != "")
                                {
                                    dayOffset = Convert.ToInt32(rule[3]);
                                }
                                if (rule.Length > 4 && rule[4] != "")
                                {
                                    ayanamsaChar = Convert.ToChar(rule[4]);
                                }
                            }
                            // The ayanamsa index and name in GlobalFunction are switched before
                            // FindSignEntryDate, so the entry moment is computed with this event's
                            // ayanamsa. Other code reading these globals sees the switched value
                            // until the finally block runs.
                            GlobalFunction.OptAyanamsaIndex = Convert.ToByte(astro.GetAyanamsaIndex(ayanamsaChar));
                            GlobalFunction.OptAyanamsaName = ayanamsaChar;
                            // EventVal is passed whole as an integer here rather than split into
                            // month and tithi. The result is used as a day number, eventDays, and
                            // workDate becomes the date of the sunrise computed from it.
                            var eventDays = Convert.ToDouble(FindSignEntryDate(rangeStart, rangeEnd, Convert.ToInt32(festRows[eventIndex]["EventVal"])));
                            workDouble3 = astro.SunRise(eventDays);
                            workDate.NumToDateType(workDouble3);
                            // The window rules match types 2 and 3, plus NSR, which is accepted
                            // only here.
                            if (rule.Length > 0 && rule[0] != "")
                            {
                                workDouble3 = astro.SunRise(astro.Days(workDate, noon));
                                sunRise = workDouble3;
                                nextSunRise = astro.SunRise(workDouble3 + 1.5);
                                sunSet = astro.SunSet(astro.Days(workDate, noon));
                                nextSunSet = astro.SunSet(sunSet + 1.0);
                                dayMuhurta = (astro.TimeNum(sunSet) - astro.TimeNum(sunRise)) / 15.0 / 24.0;
                                nightMuhurta = (astro.TimeNum(sunRise) - astro.TimeNum(sunSet) + 24.0) / 15.0 / 24.0;
                                nextDayMuhurta = (astro.TimeNum(nextSunSet) - astro.TimeNum(nextSunRise)) / 15.0 / 24.0;
                                nextNightMuhurta = (astro.TimeNum(nextSunRise) - astro.TimeNum(nextSunSet) + 24.0) / 15.0 / 24.0;
                                windowStart = workDouble3;
                                if (rule[0] == "SR")
                                {
                                    windowEnd = astro.SunRise(windowStart + 1.5);
                                }
                                else if (rule[0] == "SS")
                                {
                                    windowStart = sunSet;
                                    windowEnd = astro.SunSet(windowStart + 1.0);
                                }
                                else if (rule[0] == "N")
                                {
                                    windowStart = workDouble3 + 0.5 - noon.NumToHours(workDouble3) / 24.0;
                                    windowEnd = windowStart + 1.0;
                                }
                                else if (rule[0] == "Mid")
                                {
                                    windowStart = workDouble3 + 1.0 - noon.NumToHours(workDouble3) / 24.0;
                                    windowEnd = windowStart + 1.0;
                                }
                                else if (rule[0] == "MR")
                                {
                                    moonTime = astro.MoonRise(workDate);
                                    windowStart = astro.Days(workDate, moonTime);
                                    nextDay.NumToDateType(windowStart + 1.0);
                                    moonTime = astro.MoonRise(nextDay);
                                    windowEnd = astro.Days(nextDay, moonTime);
                                }
                                else if (rule[0] == "MS")
                                {
                                    moonTime = astro.MoonSet(workDate);
                                    windowStart = astro.Days(workDate, moonTime);
                                    nextDay.NumToDateType(windowStart + 1.0);
                                    moonTime = astro.MoonSet(nextDay);
                                    windowEnd = astro.Days(nextDay, moonTime);
                                }
                                else if (rule[0] == "NSR")
                                {
                                    // NSR sets only windowStart, to the sunrise after workDate's
                                    // sunrise. That is enough because only windowStart is compared
                                    // below.
                                    windowStart = astro.SunRise(workDouble3 + 1.5);
                                }
                                else if (rule[0] == "D1")
                                {
                                    windowStart = sunRise + 3.0 * dayMuhurta;
                                    windowEnd = nextSunRise;
                                }
                                else if (rule[0] == "D2")
                                {
                                    windowStart = sunRise + 6.0 * dayMuhurta;
                                    windowEnd = nextSunRise + 3.0 * nextDayMuhurta;
                                }
                                else if (rule[0] == "D3")
                                {
                                    windowStart = sunRise + 9.0 * dayMuhurta;
                                    windowEnd = nextSunRise + 6.0 * nextDayMuhurta;
                                }
                                else if (rule[0] == "D4")
                                {
                                    windowStart = sunRise + 12.0 * dayMuhurta;
                                    windowEnd = nextSunRise + 9.0 * nextDayMuhurta;
                                }
                                else if (rule[0] == "D5")
                                {
                                    windowStart = sunRise + 15.0 * dayMuhurta;
                                    windowEnd = nextSunRise + 12.0 * nextDayMuhurta;
                                }
                                else if (rule[0] == "N1")
                                {
                                    windowStart = sunSet + 3.0 * nightMuhurta;
                                    windowEnd = nextSunSet;
                                }
                                else if (rule[0] == "N2")
                                {
                                    windowStart = sunSet + 6.0 * nightMuhurta;
                                    windowEnd = nextSunSet + 3.0 * nextNightMuhurta;
                                }
                                else if (rule[0] == "N3")
                                {
                                    windowStart = sunSet + 9.0 * nightMuhurta;
                                    windowEnd = nextSunSet + 6.0 * nextNightMuhurta;
                                }
                                else if (rule[0] == "N4")
                                {
                                    windowStart = sunSet + 12.0 * nightMuhurta;
                                    windowEnd = nextSunSet + 9.0 * nextNightMuhurta;
                                }
                                else if (rule[0] == "N5")
                                {
                                    windowStart = sunSet + 15.0 * nightMuhurta;
                                    windowEnd = nextSunSet + 12.0 * nextNightMuhurta;
                                }
                                else if (rule[0] == "N Mu")
                                {
                                    windowStart = sunRise + 8.0 * dayMuhurta;
                                    windowEnd = nextSunRise + 7.0 * nextDayMuhurta;
                                }
                                else if (rule[0] == "Mid Mu")
                                {
                                    windowStart = sunSet + 8.0 * nightMuhurta;
                                    windowEnd = nextSunSet + 7.0 * nextNightMuhurta;
                                }
                                else if ((rule[0].Contains("+")))
                                {
                                    if ((!rule[0].EndsWith("Mu")))
                                    {
                                        ruleParts = rule[0].Split('+');
                                        windowStart = workDouble3 + Convert.ToDouble(ruleParts[1]) * 0.4 / 24.0;
                                        windowEnd = windowStart + 1.0;
                                    }
                                    else if (rule[0].StartsWith("SR+"))
                                    {
                                        ruleParts = rule[0].Split('+');
                                        ruleParts = ruleParts[1].Split(' ');
                                        windowStart = sunRise + Convert.ToDouble(ruleParts[0]) * dayMuhurta;
                                        windowEnd = nextSunRise + Convert.ToDouble(ruleParts[0]) * nextDayMuhurta;
                                    }
                                    else if (rule[0].StartsWith("SS+"))
                                    {
                                        ruleParts = rule[0].Split('+');
                                        ruleParts = ruleParts[1].Split(' ');
                                        windowStart = sunSet + Convert.ToDouble(ruleParts[0]) * nightMuhurta;
                                        windowEnd = nextSunSet + Convert.ToDouble(ruleParts[0]) * nextNightMuhurta;
                                    }
                                }
                            }
                            else
                            {
                                // Default for type 6: the window starts at sunrise of workDate.
                                windowStart = astro.SunRise(astro.Days(workDate, noon));
                                windowEnd = astro.SunRise(windowStart + 1.5);
                            }
                            // Only windowStart decides the day. If the window starts after the
                            // entry moment, the festival falls on workDate; otherwise it falls on
                            // the next day, and dayOffset is then added. Example: entry at 10.40
                            // with a window starting at 10.25 gives the next day, while a window
                            // starting at 10.55 keeps workDate.
                            if (windowStart > eventDays)
                            {
                                festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                festDate = festDate.AddDays(dayOffset);
                                workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                {
                                    newRow = workTable3.NewRow();
                                    newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                    newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                    newRow["Day"] = workDate.Day;
                                    newRow["Month"] = workDate.Month;
                                    newRow["Year"] = workDate.Year;
                                    if (language == 1)
                                    {
                                        newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                    }
                                    else
                                    {
                                        newRow["FestName"] = festRows[eventIndex]["EventText"];
                                    }
                                    // For type 6 the Rule column holds the raw EventVal instead of
                                    // a Mah value.
                                    newRow["Rule"] = eventVal;
                                    newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                    workTable3.Rows.Add(newRow);
                                }
                            }
                            else
                            {
                                festDate = new DateTime(workDate.Year, workDate.Month, workDate.Day);
                                // The window opened at or before the entry moment, so the next
                                // calendar day is taken before dayOffset is applied.
                                festDate = festDate.AddDays(1.0);
                                festDate = festDate.AddDays(dayOffset);
                                workDate.StrToDtType(festDate.ToString("dd/MM/yyyy"));
                                if (rangeStart.CompareTo(festDate) <= 0 && rangeEnd.CompareTo(festDate) >= 0)
                                {
                                    newRow = workTable3.NewRow();
                                    newRow["GroupID"] = festRows[eventIndex].ItemArray[0];
                                    newRow["Vaar"] = (int)Astronomy.Modulo(astro.SunRise(astro.Days(workDate, noon)) + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
                                    newRow["Day"] = workDate.Day;
                                    newRow["Month"] = workDate.Month;
                                    newRow["Year"] = workDate.Year;
                                    if (language == 1)
                                    {
                                        newRow["FestName"] = festRows[eventIndex]["EventTextH"];
                                    }
                                    else
                                    {
                                        newRow["FestName"] = festRows[eventIndex]["EventText"];
                                    }
                                    newRow["Rule"] = eventVal;
                                    newRow["Type"] = Convert.ToInt32(festRows[eventIndex].ItemArray[6]);
                                    workTable3.Rows.Add(newRow);
                                }
                            }
                            }
                            finally
                            {
                            // Runs whether the event succeeded or threw, so a failing type 6 event
                            // does not leave the location switched for the following events.
                            if (placeSet)
                            {
                                RestoreLocationContext();
                            }
                            // The saved index is restored first and the name is derived from it
                            // with GetAyanamsaChar, so the two globals stay consistent with each
                            // other.
                            GlobalFunction.OptAyanamsaIndex = Convert.ToByte(savedAyanamsaIndex);
                            GlobalFunction.OptAyanamsaName = Astronomy.GetAyanamsaChar(GlobalFunction.OptAyanamsaIndex);
                            }
                        }
                    }
                }
                // Second phase: copies rows from workTable3 into the output tables. The filter
                // takes every row with Year at least refDate.Year - 1, including rows the table
                // already held before this call, sorted by year, month and day.
                count = 0;
                festName = string.Empty;
                festRows = workTable3.Select("Year>=" + (refDate.Year - 1), "Year ASC,Month ASC,Day ASC");
                var dateText = string.Empty;
                for (int rowNo = 0; rowNo < festRows.Length; rowNo++)
                {
                    festName = festRows[rowNo]["FestName"].ToString();
                    // dateText is the two-digit day and month and four-digit year joined by
                    // slashes. It is the form compared during de-duplication and stored in
                    // festDates.
                    dateText = string.Format("{0:D2}/{1:D2}/{2:D4}", Convert.ToInt32(festRows[rowNo]["Day"]), Convert.ToInt32(festRows[rowNo]["Month"]), Convert.ToInt32(festRows[rowNo]["Year"]));
                    var alreadyAdded = false;
                    // A name and date pair already added is skipped, so the same festival found
                    // through two groups or two runs on one day appears once. ContainsValue is a
                    // quick pre-check. The loop then reads keys 0..Count-1, which works only
                    // because keys are assigned consecutively from 0.
                    if (festNames.ContainsValue(festName))
                    {
                        for (int checkIndex = 0; checkIndex < festNames.Count; checkIndex++)
                        {
                            if (festNames[checkIndex].ToString() == festName && festDates[checkIndex].ToString() == dateText)
                            {
                                alreadyAdded = true;
                            }
                        }
                    }
                    if (!alreadyAdded)
                    {
                        // All five tables receive the same key, keeping them aligned. Rule, Type
                        // and Vaar are stored as strings.
                        festNames.Add(count, festName);
                        festDates.Add(count, dateText);
                        festRules.Add(count, festRows[rowNo]["Rule"].ToString());
                        festTypes.Add(count, festRows[rowNo]["Type"].ToString());
                        festWeekdays.Add(count, festRows[rowNo]["Vaar"].ToString());
                        count++;
                    }
                }
            }
            catch (Exception)
            {
                // Restores the location context, then rethrows with throw; so the original
                // exception and stack trace reach the caller.
                RestoreLocationContext();
                throw;
            }
            // Number of distinct entries in the output tables, which is 0 when nothing fell in
            // range.
            return count;
        }
    }
}
