/*
 * Builds a table of one day's time windows for a given date, time and place. It parses the inputs
 * into the shared active set, finds the sunrise for that date and time, and measures everything
 * else from that moment. Three fixed eighth-of-daylight periods come first, then 24 one-hour slots
 * and 16 day and night eighths, each tagged with a cycle number. Next, the selector-2 longitude's
 * arc out of 27 and the 12-degree elongation step, read at JD and at the closing Sunrise, are
 * checked against weekday tables for a run of named yogas. Each matching yoga's start and end are
 * written as clock text, and any exception stops filling and returns the rows built so far.
 */
using System;
using System.Data;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Returns a five-column table. DOB, TOB, Latitude, Longitude and Zone are strings parsed
        /// by the set types, TCor is stored as given, and AyanCode selects the ayanamsa. Every
        /// window is built around the sunrise that Astronomy.SunRise finds from the given date and
        /// time.
        /// </summary>
        public System.Data.DataTable CallPanchMuhuratDetailsForWebApp(int para1, string DOB, string TOB, string Latitude, string Longitude, string Zone, double TCor, char AyanCode, string vCode, string weburl, int para2)

        {

            // A fresh Astronomy instance serves every sunrise, sunset, longitude and hour
            // conversion below. The settings written next live in static GlobalFunction members,
            // and they stay set after this call returns.
            Astronomy Astro = new Astronomy();

            // A database path is supplied only when none is set, so a path assigned earlier
            // survives this call.
            if (GlobalFunction.SetDBPath == null) { GlobalFunction.SetDBPath = "LeoMaster"; }

            // Lmt1 is derived from Lmt, giving 12964 - 2000 = 10964. Both remain in the static
            // settings after the method ends.
            GlobalFunction.Lmt = 12964; GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;



            // The code is stored before the lookup because GetAyanamsaIndex is handed the stored
            // value. The byte cast matches the type of OptAyanamsaIndex.
            GlobalFunction.OptAyanamsaName = AyanCode;

            GlobalFunction.OptAyanamsaIndex = (byte)Astro.GetAyanamsaIndex(GlobalFunction.OptAyanamsaName);



            // CurSet collects the parsed inputs. Each Str... call below fills the matching field
            // of the set in place.
            SetClass CurSet = new SetClass();

            CurSet.DOB.StrToDtType(DOB);

            CurSet.TOB.StrToTmType(TOB);

            // Latitude, Longitude and Zone all go through the same latitude/longitude parser, so
            // the zone string is read in that format too.
            CurSet.Latitude.StrToLatLongType(Latitude);

            CurSet.Longitude.StrToLatLongType(Longitude);

            CurSet.Zone.StrToLatLongType(Zone);

            // TCor is copied without parsing or range checks.
            CurSet.TCor = TCor;

            // The new set replaces the shared active set. Every later read of ActiveSet, here or
            // in helpers, sees these inputs.
            GlobalFunction.ActiveSet = null; GlobalFunction.ActiveSet = CurSet;

            // Days turns the parsed date and time into a day number, and SunRise maps that to a
            // sunrise moment. JD holds that moment as a day number, and most windows below are
            // measured from it.
            double JD = Astro.SunRise(Astro.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB));

            // The active set's TOB is overwritten with the sunrise time, so from here on it no
            // longer holds the caller's time.
            GlobalFunction.ActiveSet.TOB.NumToTimeType(JD);

            // Runs only after TOB holds the sunrise time, so anything it takes from the active set
            // reflects sunrise rather than the input time.
            Astro.SetAstroData();

            GlobalFunction.OptCalculationMode = false;

            double Num, Num1, Num3, Num4, Num5, Num6, Num6a;

            // Eight entries, read by the 1-to-7 weekday number Index computed below. Entry Index
            // names which eighth of daylight, counted from 0 at sunrise, opens the RahuKaal
            // window.
            Int16[] ChargeHora = { 2, 7, 1, 6, 4, 5, 3, 2 };



            Double var;

            // Z5new and Z7new carry each yoga's start and end as day-number moments. They are
            // reset to 0 before every yoga, and 0 means not found. Ttime5 holds the latest transit
            // moment.
            Double Z3new = 0, Z4new = 0, Z5new = 0, Z7new = 0, Ttime5 = 0;
            Int16 Z3aNew = 0, Z4aNew = 0, Z8aNew = 0, Z8new = 0;
            Double k = 0;



            Int16 Index, Index1, Index2, Index3, Index31, Index3a, Index4;

            Double Deg, Deg1, Deg2, Deg3;

            Int16 Ind1;

            // Sunrise is taken from JD + 1.5 days. In the yoga tests it is the closing bound of
            // every window and the moment of the second pair of longitudes.
            Double Sunrise = Astro.SunRise(JD + 1.5);

            Double Sunset = Astro.SunSet(JD);

            // Dur is the length of daylight in the clock hours that TimeNum returns, so sunrise
            // 6.0 and sunset 18.0 give Dur = 12. Later code compares these hour values with 24.
            Double Dur = Astro.TimeNum(Sunset) - Astro.TimeNum(JD);

            // Weekday count: dZone/360 turns the zone, read in degrees, into a fraction of a day,
            // and 24.0/24 subtracts one whole day. The floor of the remainder in 7, plus one,
            // gives Index from 1 to 7.
            Index = Convert.ToInt16(Math.Floor(Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 24.0 / 24, 7)) + 1);

            // RahuKaal starts at sunrise plus ChargeHora[Index] eighths of daylight. With sunrise
            // 6.0 and Dur 12, each eighth is 1.5 hours, and Index 1 reads 7, so the window starts
            // at 6.0 + 10.5 = 16.5. It ends one eighth later, at 18.0.
            Num4 = ((Dur / 8) * ChargeHora[Index]) + Astro.TimeNum(JD);

            Num = Num4 + Dur / 8;



            // GulikKaal uses eighth number 7 - Index. With Index 1 that is eighth 6, so in the
            // same example it runs from 15.0 to 16.5.
            Num6 = (Dur / 8) * (7 - Index) + Astro.TimeNum(JD);

            Num6a = Num6 + Dur / 8;



            // YamKaal uses eighth (12 - Index) % 7. Index 1 gives 11 % 7 = 4, so with sunrise 6.0
            // and Dur 12 it runs from 12.0 to 13.5.
            Num3 = (Dur / 8) * ((12 - Index) % 7) + Astro.TimeNum(JD);

            Num1 = Num3 + Dur / 8;



            DataTable dt = new DataTable();

            // Every row shares this layout. Type holds a slot number or 0, Val a cycle number or
            // empty text, and Start and End clock text or empty text.
            dt.Columns.AddRange(new DataColumn[]{ new DataColumn("Name", typeof(string)),

                                                new DataColumn("Type", typeof(Int32)),

                                                new DataColumn("Val", typeof(string)),

                                                new DataColumn("Start",typeof(string)),

                                                new DataColumn("End",typeof(string))

                    });



            // brf is a scratch integer for the cycle numbers of both slot loops.
            int brf = 0;

            // Any exception below ends filling silently. The table keeps the rows already added
            // and is still returned.
            try
            {
                String sStart, sEnd;

                // HoursToTimeText writes clock text through its out parameter. Each row gets its
                // Start, then its End, and is added only after End is set.
                HoursToTimeText(Num4, out sStart); DataRow row = dt.NewRow(); row["Name"] = "RahuKaal"; row["Type"] = 0; row["Val"] = ""; row["Start"] = sStart;
                HoursToTimeText(Num, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);

                HoursToTimeText(Num6, out sStart); row = dt.NewRow(); row["Name"] = "GulikKaal"; row["Type"] = 0; row["Val"] = ""; row["Start"] = sStart;
                HoursToTimeText(Num6a, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);

                HoursToTimeText(Num3, out sStart); row = dt.NewRow(); row["Name"] = "YamKaal"; row["Type"] = 0; row["Val"] = ""; row["Start"] = sStart;
                HoursToTimeText(Num1, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);



                Teva Tt = new Teva();

                // var keeps the sunrise clock hour for the hora step here and for the night length
                // in the chaugharia loop.
                var = Astro.TimeNum(JD);

                Num5 = var;
                // Index is recomputed with the same 1-to-7 formula, and the hora numbering starts
                // from it.
                Index = Convert.ToInt16(Math.Floor(Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 24.0 / 24, 7)) + 1);
                // Num5 equals var at this point, so k = (var + 24 - var) / 24 = 1, and each hora
                // slot is exactly one hour.
                k = ((var + 24) - Num5) / 24;
                for (Ind1 = 1; Ind1 <= 24; Ind1++)
                {
                    brf = Ind1;
                    // Each slot's cycle number adds 5 modulo 7 to the previous one, and a zero is
                    // shown as 7. With Index 1 the sequence is 1, 6, 4, 2, 7, 5, 3, then it
                    // repeats.
                    brf = Convert.ToInt32(Math.Floor(Astronomy.Modulo(Index + (5 * (brf - 1)), 7))); if (brf == 0) brf = 7;
                    // Num5 is advanced before formatting, so each row records only the slot's end.
                    Num5 = Num5 + k;
                    // Hours past 24 wrap by one day, so 23.5 + 1 becomes 0.5. The wrapped value is
                    // also the base for the next slot.
                    if (Num5 > 24) Num5 = Num5 - 24;
                    HoursToTimeText(Num5, out sEnd);
                    // Type is the slot number 1 to 24 and Val the cycle number. Start stays empty
                    // because each slot begins at the previous row's End, and the first slot
                    // begins at sunrise.
                    row = dt.NewRow(); row["Name"] = "Hora" + Ind1; row["Type"] = Ind1; row["Val"] = brf; row["Start"] = ""; row["End"] = sEnd; dt.Rows.Add(row);

                }

                // The chaugharia slots restart from the sunrise hour.
                Num5 = Astro.TimeNum(JD);
                Double SunSetT = Astro.TimeNum(Astro.SunSet(JD));
                // This count has no +1, so Index runs 0 to 6 here and in every yoga test below.
                Index = Convert.ToInt16(Math.Floor(Astronomy.Modulo((JD + GlobalFunction.ActiveSet.dZone / 360 - 24.0 / 24), 7)));
                Int32 Dm;
                Int16 DmX;
                // Two passes of eight slots. Pass 0 divides sunrise to sunset, and pass 1 divides
                // sunset to the same sunrise hour one day on.
                for (Dm = 0; Dm < 2; Dm++)
                {
                    if (Dm == 0)
                    {
                        // Daytime slots are an eighth of daylight, 1.5 hours for sunrise 6.0 and
                        // sunset 18.0, and the cycle step is 5.
                        k = (SunSetT - Num5) / 8;
                        DmX = 5;
                    }
                    else
                    {
                        // Night length runs to var + 24. With sunset 18.0 and sunrise 6.0 that is
                        // 12 hours, so the slots end at 19.5 through 30.0, which wraps to 6.0.
                        k = (var + 24 - SunSetT) / 8;
                        // Night slots count from sunset itself, not from the last daytime slot's
                        // possibly wrapped value.
                        Num5 = SunSetT;
                        DmX = 4;
                        // The night's starting number is the day's Index moved back by 3 modulo 7,
                        // with 0 mapped to 7. The cycle step for the night is 4.
                        Index = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Index - 3, 7)));
                        if (Index == 0) Index = 7;
                    }
                    for (Ind1 = 1; Ind1 <= 8; Ind1++)
                    {
                        brf = Ind1;
                        Num5 = Num5 + k;
                        // Unlike the hora loop, a zero is kept here, so Val holds 0 to 6. With a
                        // daytime Index of 0 the sequence is 0, 5, 3, 1, 6, 4, 2, 0.
                        brf = Convert.ToInt32(Math.Floor(Astronomy.Modulo(Index + (DmX * (brf - 1)), 7)));
                        if (Num5 > 24) Num5 = Num5 - 24;
                        HoursToTimeText(Num5, out sEnd);
                        // Name and Type run 1 to 8 for daytime slots and 9 to 16 for night slots,
                        // via Ind1 + Dm*8.
                        row = dt.NewRow(); row["Name"] = "Chaugharia" + Convert.ToString(Convert.ToInt32(Ind1 + (Dm * 8))); row["Type"] = Convert.ToInt32(Ind1 + (Dm * 8)); row["Val"] = brf; row["Start"] = ""; row["End"] = sEnd; dt.Rows.Add(row);

                    }
                }

                Double gstMid;

                // JD is passed by reference, so every later use of JD sees whatever CalcTime
                // leaves in it. gstMid is the hour value added when each yoga moment is turned
                // into clock hours.
                gstMid = CalcTime(ref JD);

                // Selector 1 gives Deg and selector 2 gives Deg1 at JD. The same selectors at
                // Sunrise give Deg2 and Deg3. The tests below compare the state at JD with the
                // state at Sunrise.
                Deg = Astro.CalcDegreePanchang(1, JD);
                Deg1 = Astro.CalcDegreePanchang(2, JD);

                // Recomputed after CalcTime, again in the 0-to-6 range. Every weekday list in the
                // yoga tests is keyed to this value.
                Index = Convert.ToInt16(Math.Floor(Astronomy.Modulo(JD + GlobalFunction.ActiveSet.dZone / 360 - 24.0 / 24, 7)));
                Deg2 = Astro.CalcDegreePanchang(1, Sunrise);
                Deg3 = Astro.CalcDegreePanchang(2, Sunrise);
                //Nakshtra1
                Index1 = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Deg1, 360) * 3 / 40));
                // Both indexes split the selector-2 longitude into 27 arcs of 40/3 degrees,
                // numbered 0 to 26. For example, 100 degrees gives 100*3/40 = 7.5, which is arc 7.
                // Index1 is read at JD and Index2 at Sunrise.
                Index2 = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Deg3, 360) * 3 / 40));
                // The elongation Deg1 - Deg in 12-degree steps gives 0 to 29. The next line splits
                // this into the half, Index31 (0 or 1), and the step within it, Index3 (0 to 14).
                // An elongation of 200 gives 16, so Index31 = 1 and Index3 = 1.
                Index3 = Convert.ToInt16(Math.Floor(Astronomy.Modulo((Deg1 - Deg), 360) / 12));
                Index31 = Convert.ToInt16(Index3 / 15); Index3 = Convert.ToInt16(Index3 % 15);
                // The same split at Sunrise gives Index4 and Index3a. End degrees rebuild the full
                // step as Index3a + Index4*15 before multiplying by 12.
                Index3a = Convert.ToInt16(Math.Floor(Astronomy.Modulo((Deg3 - Deg2), 360) / 12));
                Index4 = Convert.ToInt16(Index3a / 15); Index3a = Convert.ToInt16(Index3a % 15);
                //....................
                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // First of three cases for an arc-based yoga. If the arc at JD is listed for this
                // weekday, the window opens at JD and closes when the longitude leaves the arc, at
                // (Index1 + 1) * 40/3 degrees, capped at Sunrise. Arc 7 closes at 8 * 40/3, about
                // 106.67 degrees.
                if (((Index == 0) && ((Index1 == 12) || (Index1 == 18) || (Index1 == 11) || (Index1 == 20) || (Index1 == 25) || (Index1 == 7) || (Index1 == 0))) || ((Index == 1) && ((Index1 == 21) || (Index1 == 3) || (Index1 == 4) || (Index1 == 7) || (Index1 == 16))) || ((Index == 2) && ((Index1 == 0) || (Index1 == 25) || (Index1 == 2) || (Index1 == 8))) || ((Index == 3) && ((Index1 == 3) || (Index1 == 16) || (Index1 == 12) || (Index1 == 2) || (Index1 == 4))) || ((Index == 4) && ((Index1 == 26) || (Index1 == 16) || (Index1 == 0) || (Index1 == 6) || (Index1 == 7))) || ((Index == 5) && ((Index1 == 26) || (Index1 == 16) || (Index1 == 0) || (Index1 == 6) || (Index1 == 21))) || ((Index == 6) && ((Index1 == 21) || (Index1 == 3) || (Index1 == 14))))
                {
                    Z5new = JD;
                    // CalculateTransit gets a start moment and a boundary degree, with mode 2 for
                    // the 40/3-degree arcs and mode 3 for the 12-degree steps. Its result is
                    // treated as a day-number moment.
                    Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    // A transit later than Sunrise is cut to Sunrise, so the window never passes
                    // the closing bound.
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && ((Index2 == 12) || (Index2 == 18) || (Index2 == 11) || (Index2 == 20) || (Index2 == 25) || (Index2 == 7) || (Index2 == 0))) || ((Index == 1) && ((Index2 == 21) || (Index2 == 3) || (Index2 == 4) || (Index2 == 7) || (Index2 == 16))) || ((Index == 2) && ((Index2 == 0) || (Index2 == 25) || (Index2 == 2) || (Index2 == 8))) || ((Index == 3) && ((Index2 == 3) || (Index2 == 16) || (Index2 == 12) || (Index2 == 2) || (Index2 == 4))) || ((Index == 4) && ((Index2 == 26) || (Index2 == 16) || (Index2 == 0) || (Index2 == 6) || (Index2 == 7))) || ((Index == 5) && ((Index2 == 26) || (Index2 == 16) || (Index2 == 0) || (Index2 == 6) || (Index2 == 21))) || ((Index == 6) && ((Index2 == 21) || (Index2 == 3) || (Index2 == 14))))
                {
                    // Second case: the arc at Sunrise is listed. The window ends at Sunrise and
                    // starts where the longitude entered that arc, at Index2 * 40/3 degrees.
                    Z7new = Sunrise;
                    Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                    Z5new = Ttime5;
                }
                else if (((((Index2 - Index1) + 27) % 27) == 2) && (((Index == 0) && ((Index2 == 13) || (Index2 == 19) || (Index2 == 12) || (Index2 == 21) || (Index2 == 26) || (Index2 == 8) || (Index2 == 1))) || ((Index == 1) && ((Index2 == 22) || (Index2 == 4) || (Index2 == 5) || (Index2 == 8) || (Index2 == 17))) || ((Index == 2) && ((Index2 == 1) || (Index2 == 26) || (Index2 == 3) || (Index2 == 9))) || ((Index == 3) && ((Index2 == 4) || (Index2 == 17) || (Index2 == 13) || (Index2 == 3) || (Index2 == 5))) || ((Index == 4) && ((Index2 == 0) || (Index2 == 17) || (Index2 == 1) || (Index2 == 7) || (Index2 == 8))) || ((Index == 5) && ((Index2 == 0) || (Index2 == 17) || (Index2 == 1) || (Index2 == 7) || (Index2 == 22))) || ((Index == 6) && ((Index2 == 22) || (Index2 == 4) || (Index2 == 15)))))
                {
                    // Third case: Index2 two arcs past Index1 means the arc between them starts
                    // and ends inside the window. Each listed Index2 is one past a first-case
                    // entry (12 becomes 13, and 26 wraps to 0), so the middle arc is the one
                    // tested. The window runs from the end of Index1's arc to the start of
                    // Index2's.
                    Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                }
                else
                {
                    // No case matched, so both ends stay zero and the row below is not added.
                    Z7new = 0; Z5new = 0;
                }

                row = dt.NewRow();
                row["Name"] = "SarvSiddhi"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    // Days past JD, times 24, plus gstMid. A moment 0.25 day after JD gives 6
                    // hours plus gstMid.
                    Z5new = ((Z5new - JD) * 24) + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                // Only a positive end adds the row. A row with a start but no end is dropped, and
                // a yoga with no match adds nothing.
                if (Z7new > 0)
                {
                    Z7new = ((Z7new - JD) * 24) + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //...........................

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Same three-case pattern for an elongation-based yoga. If the step at JD is
                // listed for this weekday, the window opens at JD and ends when the elongation
                // reaches (Index3 + 1 + Index31*15) * 12 degrees, capped at Sunrise. Step 2 in the
                // second half ends at (2 + 1 + 15) * 12 = 216 degrees.
                if (((Index == 0) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))) || ((Index == 1) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 2) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))) || ((Index == 3) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 4) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))) || ((Index == 5) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 6) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))))
                {
                    Z5new = JD;
                    // The transit search starts from Z5new, which equals JD in this branch.
                    Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && ((Index3a == 2) || (Index3a == 7) || (Index3a == 12))) || ((Index == 1) && ((Index3a == 0) || (Index3a == 5) || (Index3a == 10))) || ((Index == 2) && ((Index3a == 2) || (Index3a == 7) || (Index3a == 12))) || ((Index == 3) && ((Index3a == 1) || (Index3a == 6) || (Index3a == 11))) || ((Index == 4) && ((Index3a == 4) || (Index3a == 9) || (Index3a == 14))) || ((Index == 5) && ((Index3a == 0) || (Index3a == 5) || (Index3a == 10))) || ((Index == 6) && ((Index3a == 3) || (Index3a == 8) || (Index3a == 13))))
                {
                    // The step at Sunrise is listed, so the window starts where that step began,
                    // at (Index3a + Index4*15) * 12 degrees. Z5new is still 0 here, so any
                    // positive transit replaces it, and the window ends at Sunrise.
                    Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    if (Z5new < Ttime5) Z5new = Ttime5;
                    Z7new = Sunrise;
                }
                else if ((((Index3a - Index3) + 15) % 15) == 2)
                {
                    // Index3a two steps past Index3 leaves one whole step between them. The listed
                    // Index3 values are each one below a first-case entry, so the middle step is
                    // the listed one, and the window runs from the end of Index3's step to the
                    // start of Index3a's. If this inner test fails, both ends keep their zero
                    // reset.
                    if (((Index == 0) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 1) && ((Index3 == 4) || (Index3 == 14) || (Index3 == 9))) || ((Index == 2) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 3) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 4) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))) || ((Index == 5) && ((Index3 == 4) || (Index3 == 14) || (Index3 == 9))) || ((Index == 6) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))))
                    {
                        Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        // The closing search starts from the opening moment found on the line
                        // above, so these two lines must stay in this order.
                        Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    }
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                //...........................
                row = dt.NewRow();
                row["Name"] = "Siddhi"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                // Same conversion and add rule as the previous row, with the row named Siddhi.
                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }

                //...........................

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Amrit uses the elongation pattern with its own weekday table. Index 0 and Index
                // 1 both list steps 4, 9 and 14.
                if (((Index == 0) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))) || ((Index == 1) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))) || ((Index == 2) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 3) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 4) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))) || ((Index == 5) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))) || ((Index == 6) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))))
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && ((Index3a == 4) || (Index3a == 9) || (Index3a == 14))) || ((Index == 1) && ((Index3a == 4) || (Index3a == 9) || (Index3a == 14))) || ((Index == 2) && ((Index3a == 1) || (Index3a == 6) || (Index3a == 11))) || ((Index == 3) && ((Index3a == 0) || (Index3a == 5) || (Index3a == 10))) || ((Index == 4) && ((Index3a == 2) || (Index3a == 7) || (Index3a == 12))) || ((Index == 5) && ((Index3a == 3) || (Index3a == 8) || (Index3a == 13))) || ((Index == 6) && ((Index3a == 0) || (Index3a == 5) || (Index3a == 10))))
                {
                    Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    if (Z5new < Ttime5) Z5new = Ttime5;
                    Z7new = Sunrise;
                }
                else if ((((Index3a - Index3) + 15) % 15) == 2)
                {
                    // Each inner entry is one step below a first-case entry, so Index 2's 1, 6 and
                    // 11 become 0, 5 and 10.
                    if (((Index == 0) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))) || ((Index == 1) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))) || ((Index == 2) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 3) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))) || ((Index == 4) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 5) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))) || ((Index == 6) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))))
                    {
                        Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    }
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                //...........................
                row = dt.NewRow();
                row["Name"] = "Amrit"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";
                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //------------------------

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Tripuskar applies only when Index is 0, 2 or 6, and those three weekdays share
                // one arc list. On any other weekday both ends stay zero and no row is added.
                if ((Index == 0) || (Index == 2) || (Index == 6))
                {
                    if ((Index1 == 2) || (Index1 == 6) || (Index1 == 11) || (Index1 == 15) || (Index1 == 20) || (Index1 == 24))
                    {
                        Z5new = JD;
                        Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        if (Ttime5 > Sunrise)
                        {
                            Z7new = Sunrise;
                        }
                        else
                        {
                            Z7new = Ttime5;
                        }
                    }
                    else if ((Index2 == 2) || (Index2 == 6) || (Index2 == 11) || (Index2 == 15) || (Index2 == 20) || (Index2 == 24))
                    {
                        Z7new = Sunrise;
                        Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                        Z5new = Ttime5;
                    }
                    else if (((((Index2 - Index1) + 27) % 27) == 2) && ((Index2 == 3) || (Index2 == 7) || (Index2 == 12) || (Index2 == 16) || (Index2 == 21) || (Index2 == 25)))
                    {
                        // Each third-case Index2 is one past a first-case arc (2 to 3, 6 to 7, and
                        // so on up to 24 to 25), so the arc between Index1 and Index2 is the one
                        // tested.
                        Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                    }
                    else
                    {
                        Z7new = 0; Z5new = 0;
                    }

                    // A window that was found is then narrowed by the elongation steps at its
                    // start and end. A zero start skips this and leaves the empty result.
                    if (Z5new != 0)
                    {
                        Z3new = Astro.CalcDegreePanchang(1, Z5new);
                        Z4new = Astro.CalcDegreePanchang(2, Z5new);
                        // Z3aNew is the step, 0 to 14, at the window's start, and Z4aNew its half,
                        // split the same way as at JD.
                        Z3aNew = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Z4new - Z3new, 360) / 12));
                        Z4aNew = Convert.ToInt16(Z3aNew / 15); Z3aNew = Convert.ToInt16(Z3aNew % 15);
                        // If the start lies in step 1, 6 or 11, the end is pulled back to where
                        // that step ends, when that is earlier.
                        switch (Z3aNew)
                        {
                            case 1:
                            case 6:
                            case 11:
                                Ttime5 = CalculateTransit(Z5new, (Z3aNew + 1 + Z4aNew * 15) * 12, 3, 1);
                                if (Z7new > Ttime5)
                                { Z7new = Ttime5; }
                                break;
                            default:
                                // Otherwise the step at the window's end is read. If it is 1, 6 or
                                // 11, the start moves forward to where that step began.
                                Z3new = Astro.CalcDegreePanchang(1, Z7new);
                                Z4new = Astro.CalcDegreePanchang(2, Z7new);
                                Z8aNew = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Z4new - Z3new, 360) / 12));
                                Z8new = Convert.ToInt16(Z8aNew / 15); Z8aNew = Convert.ToInt16(Z8aNew % 15);
                                switch (Z8aNew)
                                {
                                    case 1:
                                    case 6:
                                    case 11:
                                        Ttime5 = CalculateTransit(Z5new, (Z8aNew + Z8new * 15) * 12, 3, 1);
                                        if (Z5new < Ttime5)
                                        { Z5new = Ttime5; }
                                        break;
                                    default:
                                        // Neither end lies in a listed step. If the end's step is
                                        // exactly two past the start's and the start's step is 0,
                                        // 5 or 10, the window becomes the listed step between
                                        // them. Any other difference clears both ends. A
                                        // difference of 2 with a different start step leaves the
                                        // window as found.
                                        if ((Z8aNew - Z3aNew) == 2)
                                        {
                                            switch (Z3aNew)
                                            {
                                                case 0:
                                                case 5:
                                                case 10:
                                                    // Z5new is replaced first and then used as the
                                                    // search start for Z7new, so these two lines depend
                                                    // on their order.
                                                    Z5new = CalculateTransit(Z5new, (Z3aNew + 1 + (Z4aNew * 15)) * 12, 3, 1);
                                                    Z7new = CalculateTransit(Z5new, (Z8aNew + (Z8new * 15)) * 12, 3, 1);
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            Z7new = 0; Z5new = 0;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }

                //...........................
                row = dt.NewRow();
                row["Name"] = "Tripuskar"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    // Tripuskar times go through the same day-to-hours conversion, and the row is
                    // again added only when an end exists.
                    Z5new = ((Z5new - JD) * 24) + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //------------------------------
                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Dwipuskar repeats the Tripuskar steps with arcs 4, 13 and 22 on the same three
                // weekdays. Its third-case arcs are 5, 14 and 23, and the narrowing by elongation
                // steps 1, 6, 11 and 0, 5, 10 is the same.
                if ((Index == 0) || (Index == 2) || (Index == 6))
                {
                    if ((Index1 == 4) || (Index1 == 13) || (Index1 == 22))
                    {
                        Z5new = JD;
                        Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        if (Ttime5 > Sunrise)
                        {
                            Z7new = Sunrise;
                        }
                        else
                        {
                            Z7new = Ttime5;
                        }
                    }
                    else if ((Index2 == 4) || (Index2 == 13) || (Index2 == 22))
                    {
                        Z7new = Sunrise;
                        Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                        Z5new = Ttime5;
                    }
                    else if (((((Index2 - Index1) + 27) % 27) == 2) && ((Index2 == 5) || (Index2 == 14) || (Index2 == 23)))
                    {
                        Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                    }
                    else
                    {
                        Z7new = 0; Z5new = 0;
                    }

                    if (Z5new != 0)
                    {
                        Z3new = Astro.CalcDegreePanchang(1, Z5new);
                        Z4new = Astro.CalcDegreePanchang(2, Z5new);
                        Z3aNew = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Z4new - Z3new, 360) / 12));
                        Z4aNew = Convert.ToInt16(Z3aNew / 15); Z3aNew = Convert.ToInt16(Z3aNew % 15);
                        switch (Z3aNew)
                        {
                            case 1:
                            case 6:
                            case 11:
                                Ttime5 = CalculateTransit(Z5new, (Z3aNew + 1 + Z4aNew * 15) * 12, 3, 1);
                                if (Z7new > Ttime5)
                                { Z7new = Ttime5; }
                                break;
                            default:
                                Z3new = Astro.CalcDegreePanchang(1, Z7new);
                                Z4new = Astro.CalcDegreePanchang(2, Z7new);
                                Z8aNew = Convert.ToInt16(Math.Floor(Astronomy.Modulo(Z4new - Z3new, 360) / 12));
                                Z8new = Convert.ToInt16(Z8aNew / 15); Z8aNew = Convert.ToInt16(Z8aNew % 15);
                                switch (Z8aNew)
                                {
                                    case 1:
                                    case 6:
                                    case 11:
                                        Ttime5 = CalculateTransit(Z5new, (Z8aNew + Z8new * 15) * 12, 3, 1);
                                        if (Z5new < Ttime5)
                                        {
                                            Z5new = Ttime5;
                                        }
                                        break;
                                    default:
                                        if ((Z8aNew - Z3aNew) == 2)
                                        {
                                            switch (Z3aNew)
                                            {
                                                case 0:
                                                case 5:
                                                case 10:
                                                    Z5new = CalculateTransit(Z5new, (Z3aNew + 1 + (Z4aNew * 15)) * 12, 3, 1);
                                                    Z7new = CalculateTransit(Z5new, (Z8aNew + (Z8new * 15)) * 12, 3, 1);
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            Z7new = 0; Z5new = 0;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
                //..................................................
                row = dt.NewRow();
                row["Name"] = "Dwipuskar"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = (sStart);
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //------------------
                Z7new = 0; Z5new = 0; Ttime5 = 0;
                // AmritSiddhi lists one arc per weekday. The third-case list is each entry plus
                // one modulo 27, so Index 5's arc 26 pairs with 0.
                if (((Index == 0) && (Index1 == 12)) || ((Index == 1) && (Index1 == 4)) || ((Index == 2) && (Index1 == 0)) || ((Index == 3) && (Index1 == 16)) || ((Index == 4) && (Index1 == 7)) || ((Index == 5) && (Index1 == 26)) || ((Index == 6) && (Index1 == 3)))
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && (Index2 == 12)) || ((Index == 1) && (Index2 == 4)) || ((Index == 2) && (Index2 == 0)) || ((Index == 3) && (Index2 == 16)) || ((Index == 4) && (Index2 == 7)) || ((Index == 5) && (Index2 == 26)) || ((Index == 6) && (Index2 == 3)))
                {
                    Z7new = Sunrise;
                    Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                    Z5new = Ttime5;
                }
                else if (((((Index2 - Index1) + 27) % 27) == 2) && (((Index == 0) && (Index2 == 13)) || ((Index == 1) && (Index2 == 5)) || ((Index == 2) && (Index2 == 1)) || ((Index == 3) && (Index2 == 17)) || ((Index == 4) && (Index2 == 8)) || ((Index == 5) && (Index2 == 0)) || ((Index == 6) && (Index2 == 4))))
                {
                    Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                row = dt.NewRow();
                row["Name"] = "AmritSiddhi"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";
                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //-------------

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // RaviPushya applies only when Index is 0, with arc 7 at JD or at Sunrise, or with
                // Index2 at 8 two arcs past Index1. On other weekdays both ends stay zero.
                if (Index == 0)
                {
                    if (Index1 == 7)
                    {
                        Z5new = JD;
                        Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        if (Ttime5 > Sunrise)
                        {
                            Z7new = Sunrise;
                        }
                        else
                        {
                            Z7new = Ttime5;
                        }
                    }
                    else if (Index2 == 7)
                    {
                        Z7new = Sunrise;
                        Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                        Z5new = Ttime5;
                    }
                    else if (((((Index2 - Index1) + 27) % 27) == 2) && (Index2 == 8))
                    {
                        Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                    }
                    else
                    {
                        Z7new = 0; Z5new = 0;
                    }
                }

                row = dt.NewRow();
                row["Name"] = "RaviPushya"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * (24) + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //---------------

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Uses the same arc tests as the previous yoga, but only when Index is 4.
                if (Index == 4)
                {
                    if (Index1 == 7)
                    {
                        Z5new = JD;
                        Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        if (Ttime5 > Sunrise)
                        {
                            Z7new = Sunrise;
                        }
                        else
                        {
                            Z7new = Ttime5;
                        }
                    }
                    else if (Index2 == 7)
                    {
                        Z7new = Sunrise;
                        Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                        Z5new = Ttime5;
                    }
                    else if (((((Index2 - Index1) + 27) % 27) == 2) && (Index2 == 8))
                    {
                        Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                        Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                    }
                    else
                    {
                        Z7new = 0; Z5new = 0;
                    }
                }

                row = dt.NewRow();
                row["Name"] = "GuruPushya"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //------------

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // RajPrad needs Index 6 or 2 with elongation step 3, 8 or 13. The two-step case
                // requires Index3 to be 2, 7 or 12, one step below those.
                if ((Index == 6) || (Index == 2))
                {
                    if ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))
                    {
                        Z5new = JD;
                        Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        if (Ttime5 > Sunrise)
                        {
                            Z7new = Sunrise;
                        }
                        else
                        {
                            Z7new = Ttime5;
                        }
                    }
                    else if ((Index3a == 3) || (Index3a == 8) || (Index3a == 13))
                    {
                        Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                        // Z5new is still 0 from the reset, so a positive transit always becomes
                        // the start.
                        if (Z5new < Ttime5)
                        {
                            Z5new = Ttime5;
                        }
                        Z7new = Sunrise;
                    }
                    else if ((((Index3a - Index3) + 15) % 15) == 2)
                    {
                        if ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))
                        {
                            Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                            Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                        }
                    }
                    else
                    {
                        Z7new = 0; Z5new = 0;
                    }
                }
                row = dt.NewRow();
                row["Name"] = "RajPrad"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";
                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //-----------

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Prashast lists one arc per weekday. The third case checks for the arc one past
                // each entry, so Index 0's arc 26 wraps to 0.
                if (((Index == 0) && (Index1 == 26)) || ((Index == 1) && (Index1 == 12)) || ((Index == 2) && (Index1 == 7)) || ((Index == 3) && (Index1 == 3)) || ((Index == 4) && (Index1 == 14)) || ((Index == 5) && (Index1 == 11)) || ((Index == 6) && (Index1 == 18)))
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && (Index2 == 26)) || ((Index == 1) && (Index2 == 12)) || ((Index == 2) && (Index2 == 7)) || ((Index == 3) && (Index2 == 3)) || ((Index == 4) && (Index2 == 14)) || ((Index == 5) && (Index2 == 11)) || ((Index == 6) && (Index2 == 18)))
                {
                    Z7new = Sunrise;
                    Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                    Z5new = Ttime5;
                }
                else if (((((Index2 - Index1) + 27) % 27) == 2) && (((Index == 0) && (Index2 == 0)) || ((Index == 1) && (Index2 == 13)) || ((Index == 2) && (Index2 == 8)) || ((Index == 3) && (Index2 == 4)) || ((Index == 4) && (Index2 == 15)) || ((Index == 5) && (Index2 == 12)) || ((Index == 6) && (Index2 == 19))))
                {
                    Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }
                row = dt.NewRow();
                row["Name"] = "Prashast"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";
                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //.......

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Mrityu uses the elongation pattern. Its inner list wraps: Index 0's steps 0, 5
                // and 10 pair with 14, 4 and 9, since 0 minus 1 is 14 modulo 15.
                if (((Index == 0) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 1) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 2) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 3) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))) || ((Index == 4) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))) || ((Index == 5) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 6) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))))
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && ((Index3a == 0) || (Index3a == 5) || (Index3a == 10))) || ((Index == 1) && ((Index3a == 1) || (Index3a == 6) || (Index3a == 11))) || ((Index == 2) && ((Index3a == 0) || (Index3a == 5) || (Index3a == 10))) || ((Index == 3) && ((Index3a == 2) || (Index3a == 7) || (Index3a == 12))) || ((Index == 4) && ((Index3a == 3) || (Index3a == 8) || (Index3a == 13))) || ((Index == 5) && ((Index3a == 1) || (Index3a == 6) || (Index3a == 11))) || ((Index == 6) && ((Index3a == 4) || (Index3a == 9) || (Index3a == 14))))
                {
                    Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    if (Z5new < Ttime5)
                    {
                        Z5new = Ttime5;
                    }
                    Z7new = Sunrise;
                }
                else if ((((Index3a - Index3) + 15) % 15) == 2)
                {
                    if (((Index == 0) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))) || ((Index == 1) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 2) && ((Index3 == 4) || (Index3 == 9) || (Index3 == 14))) || ((Index == 3) && ((Index3 == 1) || (Index3 == 6) || (Index3 == 11))) || ((Index == 4) && ((Index3 == 2) || (Index3 == 7) || (Index3 == 12))) || ((Index == 5) && ((Index3 == 0) || (Index3 == 5) || (Index3 == 10))) || ((Index == 6) && ((Index3 == 3) || (Index3 == 8) || (Index3 == 13))))
                    {
                        Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    }
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                row = dt.NewRow();
                row["Name"] = "Mrityu"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //...........

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Only six weekdays appear in these lists. With Index 5 none of the three tests
                // can match, so that weekday never adds a Kaal row.
                if (((Index == 0) && (Index1 == 1)) || ((Index == 1) && (Index1 == 5)) || ((Index == 2) && (Index1 == 9)) || ((Index == 3) && (Index1 == 13)) || ((Index == 4) && (Index1 == 17)) || ((Index == 6) && (Index1 == 24)))
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if (((Index == 0) && (Index2 == 1)) || ((Index == 1) && (Index2 == 5)) || ((Index == 2) && (Index2 == 9)) || ((Index == 3) && (Index2 == 13)) || ((Index == 4) && (Index2 == 17)) || ((Index == 6) && (Index2 == 24)))
                {
                    Z7new = Sunrise;
                    Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                    Z5new = Ttime5;
                }
                else if (((((Index2 - Index1) + 27) % 27) == 2) && (((Index == 0) && (Index2 == 2)) || ((Index == 1) && (Index2 == 6)) || ((Index == 2) && (Index2 == 10)) || ((Index == 3) && (Index2 == 14)) || ((Index == 4) && (Index2 == 18)) || ((Index == 6) && (Index2 == 25))))
                {
                    Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }
                row = dt.NewRow();
                row["Name"] = "Kaal"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = ((Z5new - JD) * 24 + gstMid);
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = ((Z7new - JD) * 24 + gstMid);
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //......................

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Dagdha lists one elongation step per weekday. The inner list below is each step
                // minus one, for example 11 becomes 10 for Index 0.
                if ((Index == 0 && Index3 == 11)
                      || (Index == 1 && Index3 == 10)
                      || (Index == 2 && Index3 == 4)
                      || (Index == 3 && Index3 == 2)
                      || (Index == 4 && Index3 == 5)
                      || (Index == 5 && Index3 == 7)
                      || (Index == 6 && Index3 == 8)
                      )
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if ((Index == 0 && Index3a == 11)
                      || (Index == 1 && Index3a == 10)
                      || (Index == 2 && Index3a == 4)
                      || (Index == 3 && Index3a == 2)
                      || (Index == 4 && Index3a == 5)
                      || (Index == 5 && Index3a == 7)
                      || (Index == 6 && Index3a == 8)
                      )
                {
                    Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    if (Z5new < Ttime5)
                    {
                        Z5new = Ttime5;
                    }
                    Z7new = Sunrise;
                }
                else if ((((Index3a - Index3) + 15) % 15) == 2)
                {
                    if ((Index == 0 && Index3 == 10)
                      || (Index == 1 && Index3 == 9)
                      || (Index == 2 && Index3 == 3)
                      || (Index == 3 && Index3 == 1)
                      || (Index == 4 && Index3 == 4)
                      || (Index == 5 && Index3 == 6)
                      || (Index == 6 && Index3 == 7)
                      )
                    {
                        Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    }
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                row = dt.NewRow();
                row["Name"] = "Dagdha"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Vish's listed step rises by one with Index, from 4 for Index 0 to 10 for Index
                // 6.
                if ((Index == 0 && Index3 == 4)
                   || (Index == 1 && Index3 == 5)
                   || (Index == 2 && Index3 == 6)
                   || (Index == 3 && Index3 == 7)
                   || (Index == 4 && Index3 == 8)
                   || (Index == 5 && Index3 == 9)
                   || (Index == 6 && Index3 == 10)
                   )
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if ((Index == 0 && Index3a == 4)
                      || (Index == 1 && Index3a == 5)
                      || (Index == 2 && Index3a == 6)
                      || (Index == 3 && Index3a == 7)
                      || (Index == 4 && Index3a == 8)
                      || (Index == 5 && Index3a == 9)
                      || (Index == 6 && Index3a == 10)
                      )
                {
                    Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    if (Z5new < Ttime5)
                    {
                        Z5new = Ttime5;
                    }
                    Z7new = Sunrise;
                }
                else if ((((Index3a - Index3) + 15) % 15) == 2)
                {
                    if ((Index == 0 && Index3 == 3)
                      || (Index == 1 && Index3 == 4)
                      || (Index == 2 && Index3 == 5)
                      || (Index == 3 && Index3 == 6)
                      || (Index == 4 && Index3 == 7)
                      || (Index == 5 && Index3 == 8)
                      || (Index == 6 && Index3 == 9)
                      )
                    {
                        Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    }
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                row = dt.NewRow();
                row["Name"] = "Vish"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Hutashan uses Vish's table except for Index 0, which lists step 11. Its inner
                // list changes in the same way, to 10.
                if ((Index == 0 && Index3 == 11)
                    || (Index == 1 && Index3 == 5)
                    || (Index == 2 && Index3 == 6)
                    || (Index == 3 && Index3 == 7)
                    || (Index == 4 && Index3 == 8)
                    || (Index == 5 && Index3 == 9)
                    || (Index == 6 && Index3 == 10)
                    )
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(Z5new, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if ((Index == 0 && Index3a == 11)
                      || (Index == 1 && Index3a == 5)
                      || (Index == 2 && Index3a == 6)
                      || (Index == 3 && Index3a == 7)
                      || (Index == 4 && Index3a == 8)
                      || (Index == 5 && Index3a == 9)
                      || (Index == 6 && Index3a == 10)
                      )
                {
                    Ttime5 = CalculateTransit(JD, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    if (Z5new < Ttime5)
                    {
                        Z5new = Ttime5;
                    }
                    Z7new = Sunrise;
                }
                else if ((((Index3a - Index3) + 15) % 15) == 2)
                {
                    if ((Index == 0 && Index3 == 10)
                      || (Index == 1 && Index3 == 4)
                      || (Index == 2 && Index3 == 5)
                      || (Index == 3 && Index3 == 6)
                      || (Index == 4 && Index3 == 7)
                      || (Index == 5 && Index3 == 8)
                      || (Index == 6 && Index3 == 9)
                      )
                    {
                        Z5new = CalculateTransit(JD, (Index3 + 1 + (Index31 * 15)) * 12, 3, 1);
                        Z7new = CalculateTransit(Z5new, (Index3a + (Index4 * 15)) * 12, 3, 1);
                    }
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }
                row = dt.NewRow();
                row["Name"] = "Hutashan"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //..............

                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // Yamghant lists one arc per weekday. The third case checks the arc one past each
                // entry, for example 9 becomes 10 for Index 0.
                if ((Index == 0 && Index1 == 9)
                   || (Index == 1 && Index1 == 15)
                   || (Index == 2 && Index1 == 5)
                   || (Index == 3 && Index1 == 18)
                   || (Index == 4 && Index1 == 2)
                   || (Index == 5 && Index1 == 3)
                   || (Index == 6 && Index1 == 12)
                   )
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if ((Index == 0 && Index2 == 9)
                      || (Index == 1 && Index2 == 15)
                      || (Index == 2 && Index2 == 5)
                      || (Index == 3 && Index2 == 18)
                      || (Index == 4 && Index2 == 2)
                      || (Index == 5 && Index2 == 3)
                      || (Index == 6 && Index2 == 12)
                      )
                {
                    Z7new = Sunrise;
                    Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                    Z5new = Ttime5;
                }
                else if (((Index2 - Index1 + 27) % 27 == 2)
                      && ((Index == 0 && Index2 == 10)
                      || (Index == 1 && Index2 == 16)
                      || (Index == 2 && Index2 == 6)
                      || (Index == 3 && Index2 == 19)
                      || (Index == 4 && Index2 == 3)
                      || (Index == 5 && Index2 == 4)
                      || (Index == 6 && Index2 == 13)
                      ))
                {
                    Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }
                row = dt.NewRow();
                row["Name"] = "Yamghant"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    Z5new = (Z5new - JD) * 24 + gstMid;
                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }


                Z7new = 0; Z5new = 0; Ttime5 = 0;

                // SidhiNakshtra lists one arc per weekday, with the same three-case handling as
                // the other arc-based yogas.
                if ((Index == 0 && Index1 == 18)
                    || (Index == 1 && Index1 == 21)
                    || (Index == 2 && Index1 == 25)
                    || (Index == 3 && Index1 == 2)
                    || (Index == 4 && Index1 == 6)
                    || (Index == 5 && Index1 == 10)
                    || (Index == 6 && Index1 == 14)
                    )
                {
                    Z5new = JD;
                    Ttime5 = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    if (Ttime5 > Sunrise)
                    {
                        Z7new = Sunrise;
                    }
                    else
                    {
                        Z7new = Ttime5;
                    }
                }
                else if ((Index == 0 && Index2 == 18)
                       || (Index == 1 && Index2 == 21)
                       || (Index == 2 && Index2 == 25)
                       || (Index == 3 && Index2 == 2)
                       || (Index == 4 && Index2 == 6)
                       || (Index == 5 && Index2 == 10)
                       || (Index == 6 && Index2 == 14)
                        )
                {
                    Z7new = Sunrise;
                    Ttime5 = CalculateTransit(JD, Index2 * 40f / 3f, 2, 1);
                    Z5new = Ttime5;
                }
                else if (((((Index2 - Index1) + 27) % 27) == 2)
                        && ((Index == 0 && Index2 == 19)
                        || (Index == 1 && Index2 == 22)
                        || (Index == 2 && Index2 == 26)
                        || (Index == 3 && Index2 == 3)
                        || (Index == 4 && Index2 == 7)
                        || (Index == 5 && Index2 == 11)
                        || (Index == 6 && Index2 == 15)
                        ))
                {
                    Z5new = CalculateTransit(JD, (Index1 + 1) * 40f / 3f, 2, 1);
                    Z7new = CalculateTransit(JD, (Index2 % 27) * 40f / 3f, 2, 1);
                }
                else
                {
                    Z7new = 0; Z5new = 0;
                }

                row = dt.NewRow();
                row["Name"] = "SidhiNakshtra"; row["Type"] = 0; row["Val"] = ""; row["Start"] = ""; row["End"] = "";

                if (Z5new > 0)
                {
                    // The start conversion matches the other yogas. The row is added only if the
                    // end below is positive.
                    Z5new = (Z5new - JD) * 24 + gstMid;

                    HoursToTimeText(Z5new, out sStart); row["Start"] = sStart;
                }
                if (Z7new > 0)
                {
                    Z7new = (Z7new - JD) * 24 + gstMid;
                    HoursToTimeText(Z7new, out sEnd); row["End"] = sEnd; dt.Rows.Add(row);
                }
                //.............................................................
            }

            catch (Exception)

            {

            }

            // Rows come in a fixed order: the three periods, 24 hora slots, 16 chaugharia slots,
            // and then only those yoga rows that found an end. An exception cuts the list short at
            // the point it occurred.
            return dt;
        }
    }
}
