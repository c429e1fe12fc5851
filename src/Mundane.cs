/*
 * Works out a year number for the date in GlobalFunction.ActiveSet.DOB, finds the day numbers of
 * the Sun's and Moon's key positions in that year, and turns them into DataTables and lookup keys
 * for stored prediction texts. Most public entry points first call CalcSamvat, which fills the
 * shared fields samvatYear, shakaYear, meshaIngress, newMoonDay and ardraIngress that the later
 * steps read. The table builders then derive more moments from meshaIngress with ten-step
 * iterative searches on longitudes taken from Astronomy.CalcDegree. The Set...Moment methods write
 * a chosen moment into ActiveSet and call SetAstroData, and the nadi, chart and transit methods
 * read ActiveSet's Nakshatra and Rasi arrays after SetAstroData. Results leave either as
 * DataTables or through GlobalFunction.gPredictionText.
 */
using System;
using System.Data;

namespace DallaRa
{
    /// <summary>
    /// Per-calculation state lives in instance fields, so the methods are not independent: any
    /// method that reads meshaIngress, newMoonDay or an ingress field sees whatever the last
    /// CalcSamvat, CallGetSunDeg or CalcStambh call left there.
    /// </summary>
    public class Mundane
    {
        /// <summary>
        /// Set in CalcYearPoints as samvatYear minus 135 and read only by the cloud and snake
        /// lookups.
        /// </summary>
        int shakaYear;
        /// <summary>
        /// Year number that CalcSamvat derives from DOB's calendar year plus 57, adjusted by the
        /// lunar-month and paksha checks.
        /// </summary>
        int samvatYear;
        /// <summary>
        /// Day numbers, on the scale returned by Astronomy.Days, at which the Sun reaches set
        /// longitudes. CalcYearPoints sets meshaIngress (0°) and ardraIngress (about 66.67°); the
        /// other ingress fields are filled only when CallGetSunDeg or CalcStambh computes them.
        /// </summary>
        double meshaIngress;
        double karkaIngress;
        double dhanuIngress;
        double tulaIngress;
        double makaraIngress;
        double kanyaIngress;
        double simhaIngress;
        double meenaIngress;
        double ardraIngress;
        /// <summary>
        /// Day number of the Sun–Moon conjunction found by searching back from meshaIngress.
        /// </summary>
        double newMoonDay;
        /// <summary>
        /// One Astronomy instance shared by every method here except CallArdraEntry, which creates
        /// its own for its calculations.
        /// </summary>
        Astronomy astronomy = new Astronomy();
        /// <summary>
        /// Copy of DOB's day, month and year that CalcSamvat uses as its starting date.
        /// </summary>
        DtType calcDate;
        /// <summary>
        /// Planet indices into ActiveSet.Nakshatra. The two groups together cover 1 through 9 with
        /// no overlap, and the nadi tests check each group as a block.
        /// </summary>
        byte[] planetGroupOne = { 1, 3, 7, 8, 9 };
        byte[] planetGroupTwo = { 2, 4, 5, 6 };
        public Mundane() { }
        //Calculation variables
        void CalcSamvat()
        {
            // Derives samvatYear from the DOB date in four steps. It finds the tithi at sunrise,
            // walks to the nearest Sun–Moon conjunction, takes the Sun's sign there as the lunar
            // month, and then corrects the year near its boundary. It ends by calling
            // CalcYearPoints, so every later field depends on this call.
            short i, month; double angle, day, offset;
            short tithi;
            TmType noonTime;
            // Noon is only a starting time; SunRise then moves the moment to that day's sunrise.
            noonTime.Hour = 12; noonTime.Minute = 0; noonTime.Second = 0;
            calcDate.Day = GlobalFunction.ActiveSet.DOB.Day; calcDate.Month = GlobalFunction.ActiveSet.DOB.Month; calcDate.Year = GlobalFunction.ActiveSet.DOB.Year;
            // Lmt1 is a global written here before Days and SunRise run, and it keeps this value
            // after any CalcSamvat call.
            GlobalFunction.Lmt1 = 10964;
            double dt = astronomy.Days(calcDate, noonTime);
            dt = astronomy.SunRise(dt);
            double sunDeg = astronomy.CalcDegree(1, dt);
            double moonDeg = astronomy.CalcDegree(2, dt);
            // The elongation (Moon minus Sun, 0–360°) is cut into 12° steps, giving tithi 0–29.
            // For example, an elongation of 190° gives tithi 15.
            tithi =(short)(Math.Floor(Astronomy.Modulo(moonDeg - sunDeg, 360) / 12.0));
            // The same elongation is wrapped into (−180°, 180°], so the first step below moves to
            // the nearer conjunction: backward when the Moon leads and forward when it trails.
            angle = Astronomy.Modulo(moonDeg - sunDeg, 360);
            if (angle > 180)
                angle -= 360;
            // From here day starts at the sunrise moment and ends at the conjunction estimate.
            day = dt;
            // Each pass converts the remaining angle to days at 29.5 days per 360° and measures
            // again; for example, 60° moves the day back 4.92 days. The loop stops once the gap is
            // under 0.0001° or after ten passes, and keeps the last estimate either way.
            for (i = 1; i <= 10; i++)
            {
                day -= (angle * 29.5/360.0);
                sunDeg = astronomy.CalcDegree(1, day);
                moonDeg = astronomy.CalcDegree(2, day);
                // After the first pass the gap is taken from the raw longitudes and wrapped in
                // both directions, since the difference can fall anywhere in −360°…360°.
                angle = moonDeg - sunDeg;
                if (angle > 180)
                    angle -= 360;
                else if (angle < -180)
                    angle += 360;
                if (Math.Abs(angle) < 0.0001)
                    break;
            }
            // angle now holds the Sun's sign (0–11) at the conjunction, and offset holds its
            // degrees within that sign.
            angle = Math.Floor(sunDeg / 30);
            short sameSign = 0;
            offset = sunDeg - angle * 30;
            // A conjunction in the last three degrees of a sign starts a second search one cycle
            // earlier. offset is set to 360 so the first step goes back 29.5 days, and sameSign
            // records whether that earlier conjunction fell in the same sign.
            if (offset > 27)
            {
                offset = 360;
                for (i = 1; i <= 10; i++)
                {
                    // The search continues from the conjunction already found, so it lands on the
                    // one before it.
                    day -= (offset * 29.5 / 360);
                    sunDeg = astronomy.CalcDegree(1, day);
                    moonDeg = astronomy.CalcDegree(2, day);
                    offset = moonDeg - sunDeg;
                    if (offset > 180)
                        offset -= 360;
                    else if (offset < -180)
                        offset += 360;
                    if (Math.Abs(offset) < 0.0001)
                        break;
                }
                // offset is reused as the sign index of the earlier conjunction, while angle keeps
                // the first conjunction's sign.
                offset = Math.Floor(sunDeg / 30);
                if (angle == offset)
                    sameSign = 1;
            }
            // paksha is 0 for tithi 0–14 and 1 for tithi 15–29.
            short paksha = (short)Math.Floor(tithi/15.0);
            // lunarMonth is the sign after the conjunction's sign, wrapped to 0–11; for example,
            // sign 11 gives (11 + 1) % 12 = 0.
            short lunarMonth = (short)((angle + 1.0) % 12.0);
            month = (short)calcDate.Month;
            // Example: a DOB in March 2024 starts at 2081. If lunarMonth is 7 or more, the month
            // check below lowers it to 2080.
            samvatYear = calcDate.Year + 57;
            if (month < 6 && lunarMonth > 6)
                samvatYear--;
            // When lunarMonth is 0 in paksha 1 the year drops by one. The next check restores it
            // when the earlier conjunction shared the sign, so sameSign only affects this case.
            if (lunarMonth == 0 && paksha == 1)
            {
                samvatYear--;
            }
            if (lunarMonth == 0 && paksha == 1 && sameSign == 1)
                samvatYear++;
            // CalcYearPoints reads samvatYear, so it must run after the adjustments above.
            CalcYearPoints();
        }
        void CalcYearPoints()
        {
            // Sets shakaYear and the two anchor moments from samvatYear; the rest of the class
            // derives further moments from meshaIngress.
            shakaYear = samvatYear - 135;
            // The starting guess scales the year difference by 365.2563 days; for example,
            // samvatYear 2080 gives 23 × 365.2563 + 105 ≈ 8505.89. FindSunLongitudeDay then moves
            // it to where the Sun is at 0°.
            double startDay = (samvatYear - 2057) * 365.2563 + 105;
            double longitude = 0;
            meshaIngress = FindSunLongitudeDay(startDay, longitude);
            // newMoonDay is the conjunction found by searching back from meshaIngress.
            newMoonDay = FindPreviousNewMoon(meshaIngress);
            // Every offset added to meshaIngress in this class is the target longitude's share of
            // 365.2563 days. Here 66.6667 / 360 × 365.2563 ≈ 67.64 days; for 90° it is 91.314075,
            // and so on.
            startDay = meshaIngress + 67.64005555555556;
            longitude = 66.66666666666667;
            ardraIngress = FindSunLongitudeDay(startDay, longitude);
        }
        public void CallGetSunDeg(out DataTable CouncilDT, byte currentLangCode)
        {
            // Builds a table of thirteen rows. They are the samvat year, two rows carrying its
            // 60-year cycle index, and ten council rows giving the weekday at sunrise of the new
            // moon and nine solar ingress moments. The language is set first and CalcSamvat runs
            // before any field is read.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            CalcSamvat();
            CouncilDT = new DataTable();
            DataColumnCollection pColl = CouncilDT.Columns;
            DataColumn[] columns = new DataColumn[]{
                 new DataColumn("Value", typeof(string)),
                 new DataColumn("pResult", typeof(int)),
                 new DataColumn("CouncilNo", typeof(int)),
                 new DataColumn("DayNum", typeof(double)),
                 new DataColumn("TableName", typeof(string)),
                 new DataColumn("ColumnName", typeof(string))};
            pColl.AddRange(columns);
            int val = 0;
            DataRow dr = CouncilDT.NewRow();
            // Value is a string column, so numbers written to it are stored as text.
            dr["Value"] = samvatYear;
            dr["pResult"] = 0;
            dr["DayNum"] = 0;
            dr["CouncilNo"] = 0;
            dr["TableName"] = "";
            dr["ColumnName"] = "";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable          
            dr = CouncilDT.NewRow();
            // The cycle index is (samvatYear + 9) mod 60, giving 0–59, and pResult carries it
            // 1-based; for example, 2081 gives 2090 mod 60 = 50 and pResult 51. The same index is
            // written twice, once for each text column.
            val = Convert.ToInt32(Astronomy.Modulo(samvatYear + 9, 60));
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = 0;
            dr["CouncilNo"] = 0;
            dr["TableName"] = "SamvatsarReading";
            dr["ColumnName"] = "Text";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = 0;
            dr["CouncilNo"] = 0;
            dr["TableName"] = "SamvatsarReading";
            dr["ColumnName"] = "Text1";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable

            double startDay, longitude;
            string tableName = "CouncilPhal";
            string columnName = "Text";
            dr = CouncilDT.NewRow();
            // Only the new-moon weekday is moved one day forward, mod 7; for example, a computed 6
            // becomes 0.
            val = (WeekdayAtSunrise(newMoonDay) + 1) % 7;
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            // DayNum keeps the raw moment, while Value and pResult hold the weekday 0–6 and 1–7.
            dr["DayNum"] = newMoonDay;
            dr["CouncilNo"] = 1;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(meshaIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = meshaIngress;
            dr["CouncilNo"] = 2;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            // Each ingress search starts from meshaIngress plus the longitude's share of the year,
            // and the refined result is kept in the shared field.
            startDay = meshaIngress + 91.314075;
            longitude = 90;
            karkaIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(karkaIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = karkaIngress;
            dr["CouncilNo"] = 3;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            // 240° comes before 180° here, so council numbers follow this listing order rather
            // than longitude order.
            startDay = meshaIngress + 243.5042;
            longitude = 240;
            dhanuIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(dhanuIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = dhanuIngress;
            dr["CouncilNo"] = 4;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            // ardraIngress was already found by CalcYearPoints, so council 5 needs no search.
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(ardraIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = ardraIngress;
            dr["CouncilNo"] = 5;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            startDay = meshaIngress + 182.62815;
            longitude = 180;
            tulaIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(tulaIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = tulaIngress;
            dr["CouncilNo"] = 6;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            startDay = meshaIngress + 273.942225;
            longitude = 270;
            makaraIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(makaraIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = makaraIngress;
            dr["CouncilNo"] = 7;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            // 330 / 360 × 365.2563 ≈ 334.818 days.
            startDay = meshaIngress + 334.81827499999997;
            longitude = 330;
            meenaIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(meenaIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = meenaIngress;
            dr["CouncilNo"] = 8;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            startDay = meshaIngress + 152.190125;
            longitude = 150;
            kanyaIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(kanyaIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = kanyaIngress;
            dr["CouncilNo"] = 9;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            startDay = meshaIngress + 121.7521;
            longitude = 120;
            simhaIngress = FindSunLongitudeDay(startDay, longitude);
            dr = CouncilDT.NewRow();
            val = WeekdayAtSunrise(simhaIngress);
            dr["Value"] = val;
            dr["pResult"] = Convert.ToInt32(val + 1);
            dr["DayNum"] = simhaIngress;
            dr["CouncilNo"] = 10;
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
        }
        short WeekdayAtSunrise(double dayNum)
        {
            // Moves dayNum to sunrise, adds dZone divided by 360, subtracts 1, takes the remainder
            // modulo 7 and truncates to short. When Modulo returns a non-negative value the result
            // is 0–6.
            short weekday;
            dayNum = astronomy.SunRise(dayNum);
            weekday = (short)(Astronomy.Modulo(dayNum + GlobalFunction.ActiveSet.dZone / 360.0 - 1, 7));
            return weekday;
        }
        double FindSunLongitudeDay(double day, double longitude)
        {
            // Steps day by the signed gap between the target and the Sun's longitude, converted at
            // 365.2563 days per 360°. For example, the Sun at 88° with target 90° moves the day
            // forward about 2.03 days.
            int i; double sunDeg, diff;
            for (i = 1; i <= 10; i++)
            {
                sunDeg = astronomy.CalcDegree(1, day);
                // The gap is wrapped into (−180°, 180°], so the search goes to the nearest
                // crossing; callers therefore pass a start near the expected date.
                diff = Astronomy.Modulo(longitude - sunDeg, 360);
                if (diff > 180)
                    diff -= 360;
                if (Math.Abs(diff) < 0.0001)
                    break;
                // If ten passes do not bring the gap under 0.0001°, the last estimate is returned
                // as is.
                day += diff * 365.2563 / 360;
            }
            return day;
        }
        double FindPreviousNewMoon(double day)
        {
            // The first gap is taken modulo 360 without wrapping, so with Modulo giving 0–360 the
            // first step moves backward by up to one 29.5-day cycle, toward the conjunction before
            // day. Later passes use a signed gap to refine.
            double sunDeg = astronomy.CalcDegree(1, day), moonDeg = astronomy.CalcDegree(2, day);
            // The added 0.001° covers a moment a hair before conjunction, with elongation up to
            // 0.001° below 360°. It wraps to a tiny value, so that conjunction is kept instead of
            // stepping back a full cycle.
            double diff = Astronomy.Modulo(moonDeg - sunDeg + 0.001, 360);
            for (int i = 1; i <= 10; i++)
            {
                // 29.5 days per 360° turns the remaining elongation into days.
                day -= (diff * 29.5 / 360);
                sunDeg = astronomy.CalcDegree(1, day);
                moonDeg = astronomy.CalcDegree(2, day);
                diff = moonDeg - sunDeg;
                if (diff > 180)
                    diff -= 360;
                else if (diff < -180)
                    diff += 360;
                if (Math.Abs(diff) < 0.0001)
                    break;
            }
            return day;
        }
        double FindTithiDay(double day, int tithi)
        {
            // Searches forward for the moment the elongation reaches tithi × 12°. The first gap is
            // taken in 0–360°, so the first step moves ahead; later gaps are wrapped into (−180°,
            // 180°]. With tithi 1 from a new moon the target is 12°, about 0.98 days later.
            double sunDeg = astronomy.CalcDegree(1, day), moonDeg = astronomy.CalcDegree(2, day);
            double diff = Astronomy.Modulo(tithi * 12 - moonDeg + sunDeg, 360);
            for (int i = 1; i <= 10; i++)
            {
                // Days are added here, the opposite direction to FindPreviousNewMoon.
                day += (diff * 29.5 / 360);
                sunDeg = astronomy.CalcDegree(1, day);
                moonDeg = astronomy.CalcDegree(2, day);
                diff = Astronomy.Modulo(tithi * 12 - moonDeg + sunDeg, 360);
                if (diff > 180)
                    diff -= 360;
                if (Math.Abs(diff) < 0.0001)
                    break;
            }
            return day;
        }
        internal void SetActiveMoment(double dayNum)
        {
            // Writes dayNum into ActiveSet's date and time and clears PlanetDegreeCalcFlag.
            // SetAstroData runs only after all three are updated.
            GlobalFunction.ActiveSet.DOB.NumToDateType(dayNum);
            GlobalFunction.ActiveSet.TOB.NumToTimeType(dayNum);
            GlobalFunction.ActiveSet.PlanetDegreeCalcFlag = false;
            astronomy.SetAstroData();
        }
        //Samvat Option Calculation functions
        internal void SetNewMoonMoment()
        {
            // The body runs once, because the condition holds on entry and the break leaves the
            // loop. CalcSamvat refreshes newMoonDay before it becomes the active moment.
            for (int step = 1; step == 1; )
            {
                CalcSamvat();
                SetActiveMoment(newMoonDay);
                break;
            }
        }
        internal void SetMeshaIngressMoment()
        {
            // Same single-pass pattern; the meshaIngress from CalcSamvat becomes the active
            // moment.
            for (int step = 3; step == 3; )
            {
                CalcSamvat();
                SetActiveMoment(meshaIngress);
                break;
            }
        }
        public void CallSamvatsarCloudSnakePrediction(int RecNo, out int pSamvat, byte currentLangCode)
        {
            // Looks up one text by shakaYear. RecNo 0 selects the Cloud table and any other value
            // the Snake table, and pSamvat returns the year used.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            CalcSamvat();
            int index = 0;
            pSamvat = this.samvatYear;
            if (RecNo == 0)
            {
                // The index is (shakaYear × 8) mod 9, then made 1-based; for example, shakaYear
                // 1946 gives 15568 mod 9 = 7 and CloudNo 8.
                index = Convert.ToInt32(Astronomy.Modulo(shakaYear * 8, 9));
                GlobalFunction.gPredictionText =GlobalFunction.m_DBClass.GetCloudSnakeString("Cloud", "CloudNo", index + 1);                
            }
            else
            {
                // The index is (shakaYear + 2) mod 12, then made 1-based; for example, shakaYear
                // 1946 gives 1948 mod 12 = 4 and SnakeNo 5.
                index = Convert.ToInt32(Astronomy.Modulo(shakaYear + 2, 12));
                GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.GetCloudSnakeString("Snake", "SnakeNo", index + 1);                
            }

        }
        //stambha and ardra functions
        public void CalcStambh(out DataTable DTStambh, byte currentLangCode)
        {
            // Produces four rows, councils 11–14, each rating how much of a lunar month's first
            // tithi overlaps a given Moon window. Month starts are the conjunctions before the
            // Sun's 0°, 30°, 60° and 90° ingresses, and the tithi end comes from FindTithiDay with
            // tithi 1.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            CalcSamvat();
            DTStambh = new DataTable();
            DataColumnCollection pColl = DTStambh.Columns;
            DataColumn[] columns = new DataColumn[]{
                 new DataColumn("Value", typeof(string)),
                 new DataColumn("Strength", typeof(string)),
                 new DataColumn("CouncilNo", typeof(int)),
                 new DataColumn("TableName", typeof(string)),
                 new DataColumn("ColumnName", typeof(string))};
            pColl.AddRange(columns);
            double monthStart, tithiEnd, nakStart, nakEnd, percent;

            DTStambh.Rows.Clear();
            DataRow newRow;
            int strength;
            string tableName, columnName;
            tableName = "Stambha";
            columnName = "Text";
            // The 0° case reuses newMoonDay from CalcSamvat instead of searching again.
            monthStart = newMoonDay;
            tithiEnd = FindTithiDay(monthStart, 1);
            // This Moon window runs from 346.67° (26 × 40/3) to 0°; the later rows use
            // 13.33°–26.67°, 53.33°–66.67° and 80°–93.33°. FindMoonLongitudeDay finds the nearest
            // crossing, so either bound may fall before monthStart.
            nakStart = FindMoonLongitudeDay(monthStart, 26);
            nakEnd = FindMoonLongitudeDay(monthStart, 0);
            percent = OverlapPercent(monthStart, tithiEnd, nakStart, nakEnd);
            strength = StrengthLevel(percent);
            newRow = DTStambh.NewRow();
            // Value gets the percentage as text, and Strength gets 0, 1 or 2.
            newRow["Value"] = percent;         
            newRow["Strength"] = strength;
            newRow["CouncilNo"] = 11;
            newRow["TableName"] = tableName;           
            newRow["ColumnName"] = columnName;
            DTStambh.Rows.Add(newRow);     //Added the row to datatable            
            double sunDay = meshaIngress + 30.438025;
            double longitude = 30;
            double ingress = FindSunLongitudeDay(sunDay, longitude);
            // The conjunction before the 30° ingress marks the start of the second month.
            monthStart = FindPreviousNewMoon(ingress);
            tithiEnd = FindTithiDay(monthStart, 1);
            nakStart = FindMoonLongitudeDay(monthStart, 1);
            nakEnd = FindMoonLongitudeDay(monthStart, 2);
            percent = OverlapPercent(monthStart, tithiEnd, nakStart, nakEnd);            
            strength = StrengthLevel(percent);
            newRow = DTStambh.NewRow();
            newRow["Value"] = percent;
            newRow["Strength"] = strength;
            newRow["CouncilNo"] = 12;
            newRow["TableName"] = tableName;
            newRow["ColumnName"] = columnName;            
            DTStambh.Rows.Add(newRow);     //Added the row to datatable            
            //Apantya and Dviparsvastha
            sunDay = meshaIngress + 60.87605;
            longitude = 60;
            ingress = FindSunLongitudeDay(sunDay, longitude);
            monthStart = FindPreviousNewMoon(ingress);
            tithiEnd = FindTithiDay(monthStart, 1);
            nakStart = FindMoonLongitudeDay(monthStart, 4);
            nakEnd = FindMoonLongitudeDay(monthStart, 5);            
            percent = OverlapPercent(monthStart, tithiEnd, nakStart, nakEnd);
            strength = StrengthLevel(percent);
            newRow = DTStambh.NewRow();
            newRow["Value"] = percent;
            newRow["Strength"] = strength;
            newRow["CouncilNo"] = 13;
            newRow["TableName"] = tableName;
            newRow["ColumnName"] = columnName;            
            DTStambh.Rows.Add(newRow);     //Added the row to datatable    
            //Siddha and Maha
            sunDay = meshaIngress + 91.314075;
            longitude = 90;
            // This search overwrites the shared karkaIngress field with the same 90° ingress that
            // CallGetSunDeg computes.
            karkaIngress = FindSunLongitudeDay(sunDay, longitude);
            monthStart = FindPreviousNewMoon(karkaIngress);
            tithiEnd = FindTithiDay(monthStart, 1);
            nakStart = FindMoonLongitudeDay(monthStart, 6);
            nakEnd = FindMoonLongitudeDay(monthStart, 7);            
            percent = OverlapPercent(monthStart, tithiEnd, nakStart, nakEnd);
            strength = StrengthLevel(percent);
            newRow = DTStambh.NewRow();
            newRow["Value"] = percent;
            newRow["Strength"] = strength;
            newRow["CouncilNo"] = 14;
            newRow["TableName"] = tableName;
            newRow["ColumnName"] = columnName;            
            DTStambh.Rows.Add(newRow);     //Added the row to datatable
        }
        public void CallStambhaPrediction(int pStrength, int pCouncilNo, string TableName, string ColumnName, byte currentLangCode)
        {
            // A lookup only: strength, council, table and column select the text and nothing is
            // calculated.
            GlobalFunction.SetLanguageChanges(currentLangCode);            
            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.GetSamvatsarString(pStrength, TableName,ColumnName, pCouncilNo);             
        }
        int StrengthLevel(double percent)
        {
            // Maps a percentage to three levels: below 34 gives 0, 34 up to but not including 61
            // gives 1, and 61 or more gives 2. For example, 33.5 → 0, 60.9 → 1 and 61 → 2.
            int level;
            if (percent < 34)
                level = 0;
            else if (percent > 33 && percent < 61)
                level = 1;
            else
                level = 2;
            return level;
        }
        double OverlapPercent(double monthStart, double tithiEnd, double nakStart, double nakEnd)
        {
            // Returns the overlap of [nakStart, nakEnd] with [monthStart, tithiEnd] as a
            // percentage of the tithi span. Example: monthStart 0, tithiEnd 1.0, nakStart 0.4 and
            // nakEnd 1.5 give an overlap of 0.4–1.0, so 60%.
            double overlapStart = 0, overlapEnd = 0, percent = 0;
            // A window ending at or before monthStart yields 0 without reaching the division.
            if (nakEnd > monthStart)
            {
                if (nakStart < tithiEnd)
                {
                    overlapStart = monthStart;
                    if (nakStart > monthStart)
                        overlapStart = nakStart;
                    overlapEnd = tithiEnd;
                    if (nakEnd < tithiEnd)
                        overlapEnd = nakEnd;
                }
                // When the window starts at or after tithiEnd both overlap bounds stay 0, so the
                // result is 0.
                percent = (overlapEnd - overlapStart) * 100 / (tithiEnd - monthStart);
            }
            return percent;
        }
        double FindMoonLongitudeDay(double day, int nakshatra)
        {
            // Finds when the Moon reaches nakshatra × 40/3 degrees, stepping by the signed gap at
            // 27.25 days per 360°. The gap is wrapped into (−180°, 180°], so the result is the
            // crossing nearest to day, before or after it. Example: nakshatra 6 targets 80°, and
            // with the Moon at 70° the first step is +0.757 days.
            int i; double diff, moonDeg;
            double target = nakshatra * 40 / 3.0;
            for (i = 1; i <= 10; i++)
            {
                moonDeg = astronomy.CalcDegree(2, day);
                diff = Astronomy.Modulo(target - moonDeg, 360);
                if (diff > 180)
                    diff -= 360;
                if (Math.Abs(diff) < 0.0001)
                    break;
                day += diff * 27.25 / 360;
            }
            return day;
        }
        
        public void CallArdraEntry(out DataTable CouncilDT, byte currentLangCode)
        {
            // Describes the ardraIngress moment in seven rows: date, time, paksha tithi,
            // nakshatra, yoga, ascendant sign and weekday. Each row carries an IndexVal plus the
            // table and column where its text lives. The moment is also written into ActiveSet's
            // date and time, and Dayan is set.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            CalcSamvat();
            // A separate Astronomy instance is used for this method's calculations, while
            // WeekdayAtSunrise still uses the shared astronomy field.
            Astronomy astro = new Astronomy();
            CouncilDT = new DataTable();
            DataColumnCollection pColl = CouncilDT.Columns;
            DataColumn[] columns = new DataColumn[]{
                 new DataColumn("Value", typeof(string)),
                 new DataColumn("IndexVal", typeof(int)),
                 new DataColumn("DayNum", typeof(double)),
                 new DataColumn("TableName", typeof(string)),
                 new DataColumn("ColumnName", typeof(string))};
            pColl.AddRange(columns);

            GlobalFunction.ActiveSet.DOB.NumToDateType(ardraIngress);
            GlobalFunction.ActiveSet.TOB.NumToTimeType(ardraIngress);
            // With an ayanamsa index above 0, Dayan comes from SelectedAyanamsa; otherwise it is
            // Lahiri plus nutation.
            if (GlobalFunction.OptAyanamsaIndex > 0)
                GlobalFunction.ActiveSet.Dayan = astro.SelectedAyanamsa(ardraIngress, GlobalFunction.OptAyanamsaIndex);
            else
            {
                GlobalFunction.ActiveSet.Dayan = astro.LahiriAyanamsa(ardraIngress) + astro.Nutation(ardraIngress);
            }
            double longitude = astro.CalcAscendant(ardraIngress);
            // When another ayanamsa is chosen, the ascendant is shifted by (Lahiri + nutation −
            // selected) degrees and wrapped to 0–360; with index 0 it is used as returned.
            if (GlobalFunction.OptAyanamsaIndex > 0)            
                longitude = Astronomy.Modulo(longitude + astro.LahiriAyanamsa(ardraIngress) + astro.Nutation(ardraIngress) - astro.SelectedAyanamsa(ardraIngress, GlobalFunction.OptAyanamsaIndex), 360.0); 
            // rasi is the 1-based sign; for example, 95° gives floor(3.17) + 1 = 4.
            byte rasi = (byte)(Math.Floor(longitude / 30.0) + 1.0);
            short dateIndex = 0, timeIndex = 0;
            double sunDeg = astro.CalcDegree(1, ardraIngress);
            double moonDeg = astro.CalcDegree(2, ardraIngress);
            short tithi = (short)(Math.Floor(Astronomy.Modulo(moonDeg - sunDeg, 360) / 12.0));
            // pakshaTithi counts 1–15 within each half; for example, tithi 17 gives 17 % 15 + 1 =
            // 3.
            short pakshaTithi = (short)((tithi % 15) + 1);
            // nakshatra and yoga both split 360° into 27 parts of 13.333°. yoga uses the sum of
            // the two longitudes: 200° + 190° = 390° wraps to 30° and gives yoga 2.
            short nakshatra = (short)(Math.Floor(Astronomy.Modulo(moonDeg, 360) * 3.0 / 40.0));
            short yoga = (short)(Math.Floor(Astronomy.Modulo(moonDeg + sunDeg, 360) * 3.0 / 40.0));
            short weekday = WeekdayAtSunrise(ardraIngress);
            if (pakshaTithi > 0)
                dateIndex = pakshaTithi;
            else if (pakshaTithi == 0)
                dateIndex = tithi;
            // Hour bands: 5–7 → 1, 8–10 → 2, 11–15 → 3, 16–18 → 4, 19–21 → 5, 22–23 and 0 → 6, 1–4
            // → 7. For example, 14:30 gives 3, and an hour outside these ranges leaves timeIndex
            // at 0.
            if (GlobalFunction.ActiveSet.TOB.Hour >= 5 && GlobalFunction.ActiveSet.TOB.Hour < 8)
                timeIndex = 1;
            else if (GlobalFunction.ActiveSet.TOB.Hour >= 8 && GlobalFunction.ActiveSet.TOB.Hour < 11)
                timeIndex = 2;
            else if (GlobalFunction.ActiveSet.TOB.Hour >= 11 && GlobalFunction.ActiveSet.TOB.Hour < 16)
                timeIndex = 3;
            else if (GlobalFunction.ActiveSet.TOB.Hour >= 16 && GlobalFunction.ActiveSet.TOB.Hour < 19)
                timeIndex = 4;
            else if (GlobalFunction.ActiveSet.TOB.Hour >= 19 && GlobalFunction.ActiveSet.TOB.Hour < 22)
                timeIndex = 5;
            else if ((GlobalFunction.ActiveSet.TOB.Hour >= 22 && GlobalFunction.ActiveSet.TOB.Hour < 25) || (GlobalFunction.ActiveSet.TOB.Hour >= 0 && GlobalFunction.ActiveSet.TOB.Hour < 1))
                timeIndex = 6;
            else if (GlobalFunction.ActiveSet.TOB.Hour >= 1 && GlobalFunction.ActiveSet.TOB.Hour < 5)
                timeIndex = 7;
            CouncilDT.Rows.Clear();
            DataRow dr = CouncilDT.NewRow();
            // The first row carries only the date text, with IndexVal 0 and empty table and column
            // names.
            dr["Value"] = GlobalFunction.ActiveSet.DOB.DateToStr();
            dr["IndexVal"] = 0;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "";
            dr["ColumnName"] = "";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = GlobalFunction.ActiveSet.TOB.TimeToStrFull();
            dr["IndexVal"] = timeIndex;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "Ardra_Time";
            dr["ColumnName"] = "ArdraTime";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = pakshaTithi;
            dr["IndexVal"] = dateIndex;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "ArdraDate";
            dr["ColumnName"] = "ArdraDate";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable

            dr = CouncilDT.NewRow();
            dr["Value"] = nakshatra;
            // nakshatra, yoga and weekday are stored 0-based in Value and 1-based in IndexVal,
            // while rasi is already 1-based in both.
            dr["IndexVal"] = nakshatra + 1;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "Ardra_Nakshatra";
            dr["ColumnName"] = "Nakshatra";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = yoga;
            dr["IndexVal"] = yoga+1;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "Ardra_Yoga";
            dr["ColumnName"] = "YogaNo";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = rasi;
            dr["IndexVal"] = rasi;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "ArdraPhal";
            dr["ColumnName"] = "RasiNo";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable

            dr = CouncilDT.NewRow();
            dr["Value"] = weekday;
            dr["IndexVal"] = weekday+1;
            dr["DayNum"] = ardraIngress;
            dr["TableName"] = "ArdraDay";
            dr["ColumnName"] = "Day";
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
        }
        public void CallArdraEntryPrediction(string pTablename, string pColumnName, int IndexVal)
        {
            // The arguments match the TableName, ColumnName and IndexVal columns that
            // CallArdraEntry produces.
            GlobalFunction.gPredictionText=GlobalFunction.m_DBClass.GetCloudSnakeString(pTablename, pColumnName, IndexVal);            
        }
        //Rohini functions

        public void CallRohiniChakra(out DataTable CouncilDT, byte currentLangCode, out string strResult)
        {
            // Evaluates the meshaIngress moment. It writes that moment into ActiveSet, sets Dayan
            // and the ascendant sign as CallArdraEntry does, then counts from the Moon's nakshatra
            // to pick one of four results. The table gets five rows (date, time, rasi, firstIndex,
            // secondIndex), and strResult gets the RohiniChakra text for resultNo.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            CalcSamvat();
            CouncilDT = new DataTable();
            DataColumnCollection pColl = CouncilDT.Columns;
            DataColumn[] columns = new DataColumn[]{
                 new DataColumn("Value", typeof(string)),
                 new DataColumn("DayNum", typeof(double))};
            pColl.AddRange(columns);
            GlobalFunction.ActiveSet.DOB.NumToDateType(meshaIngress);
            GlobalFunction.ActiveSet.TOB.NumToTimeType(meshaIngress);
            // Dayan is assigned here and then assigned again by the branch below.
            GlobalFunction.ActiveSet.Dayan = astronomy.LahiriAyanamsa(meshaIngress)+astronomy.Nutation(meshaIngress);
            if (GlobalFunction.OptAyanamsaIndex > 0)
                GlobalFunction.ActiveSet.Dayan = astronomy.SelectedAyanamsa(meshaIngress, GlobalFunction.OptAyanamsaIndex);
            else
                GlobalFunction.ActiveSet.Dayan = astronomy.LahiriAyanamsa(meshaIngress) + astronomy.Nutation(meshaIngress);            
            double longitude = astronomy.CalcAscendant(meshaIngress);
            if (GlobalFunction.OptAyanamsaIndex > 0)            
                longitude = Astronomy.Modulo(longitude + astronomy.LahiriAyanamsa(meshaIngress) + astronomy.Nutation(meshaIngress) - astronomy.SelectedAyanamsa(meshaIngress, GlobalFunction.OptAyanamsaIndex), 360.0);
            byte rasi = (byte)(Math.Floor(longitude / 30.0) + 1);                        
            
            double moonDeg = astronomy.CalcDegree(2, meshaIngress);
            short nakshatra = (short)(Math.Floor(Astronomy.Modulo(moonDeg, 360) * 3.0 / 40.0));
            short offset = 3;
            byte count = 1;
            // count = 27 − nakshatra + 4, plus 1 more when nakshatra is below 21, so nakshatra
            // 0–26 keeps it within 5–32. For example, nakshatra 10 gives 27 − 10 + 4 = 21, plus 1
            // = 22.
            count = (byte)(27-nakshatra+ offset + 1);
            if (nakshatra < 21)
                count += 1;
            // Continuing the example, 22 mod 7 = 1, which selects resultNo 1.
            short remainder = (short)(Astronomy.Modulo(count, 7));            
            byte resultNo = 0;
            int firstIndex = 0, secondIndex=0;
            // Remainder 1–2 gives result 1 (indexes 0, 0); 3–4 gives result 2 (1, 3); 5 gives
            // result 4 (2, 2); 0 or 6 gives result 3 (3, 1).
            if (remainder>0 && remainder<3)
            {
                firstIndex = 0; resultNo = 1;
                secondIndex = 0;
            }
            else if(remainder>2 && remainder<5)
            {
                firstIndex = 1; resultNo = 2;                
                secondIndex = 3;
            }
            else if(remainder==5)
            {
                firstIndex = 2; resultNo = 4;                
                secondIndex = 2;
            }
            else
            {
                firstIndex = 3; resultNo = 3;
                secondIndex = 1;
            }            
            CouncilDT.Rows.Clear();
            DataRow dr = CouncilDT.NewRow();
            dr["Value"] = GlobalFunction.ActiveSet.DOB.DateToStr();
            dr["DayNum"] = meshaIngress;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = GlobalFunction.ActiveSet.TOB.TimeToStrFull();
            dr["DayNum"] = meshaIngress;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable     
            dr = CouncilDT.NewRow();
            dr["Value"] = rasi;
            dr["DayNum"] = meshaIngress;
            CouncilDT.Rows.Add(dr);         //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = firstIndex;
            dr["DayNum"] = meshaIngress;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            dr = CouncilDT.NewRow();
            dr["Value"] = secondIndex;
            dr["DayNum"] = meshaIngress;
            CouncilDT.Rows.Add(dr);     //Added the row to datatable
            strResult = GlobalFunction.m_DBClass.GetCloudSnakeString("RohiniChakra","No",resultNo);            
        }
        public void CallRohiniwaas(out int pNakNo)
        {
            // Returns the Moon's 0-based nakshatra at meshaIngress for the current DOB year,
            // without writing anything to ActiveSet.
            short nakshatra;
            CalcSamvat();
            double moonDeg = astronomy.CalcDegree(2,meshaIngress);
            nakshatra = (short)(Math.Floor(Astronomy.Modulo(moonDeg, 360) * 3.0 / 40.0));
            pNakNo = nakshatra;
        }
        //Trinadi and Saptnadi functions

        public void CallTrinadiPrediction(byte currentLangCode)
        {
            // Tests ActiveSet.Nakshatra for planets 1–9 against three nadi lists and their
            // sub-groups, setting up to eight flags. The lowest-numbered flag set decides the
            // result (flag index + 1), and with none set the result is 8. Nakshatra values are
            // compared after subtracting 1, against these 0-based lists.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            astronomy.SetAstroData();
            byte result, i, j, k;
            // The three nadi lists split 0–26 into three sets of nine, and each GroupA/GroupB pair
            // splits its nadi again.
            byte[] adiNadi = new byte[] { 0, 5, 6, 11, 12, 17, 18, 23, 24 };
            byte[] madhyaNadi = new byte[] { 1, 4, 7, 10, 13, 16, 19, 22, 25 };
            byte[] antyaNadi = new byte[] { 2, 3, 8, 9, 14, 15, 20, 21, 26 };
            byte[] adiGroupA = new byte[] { 0, 18, 23, 24 };
            byte[] madhyaGroupA = new byte[] { 1, 4, 19, 22, 25 };
            byte[] antyaGroupA = new byte[] { 2, 3, 20, 21, 26 };
            byte[] adiGroupB = new byte[] { 5, 6, 11, 12, 17 };
            byte[] madhyaGroupB = new byte[] { 7, 10, 13, 16 };
            byte[] antyaGroupB = new byte[] { 8, 9, 14, 15 };
            byte[] matches = new byte[8];
            int count = 0;
            // The group entries are distinct, so each planet adds at most 1 and count 9 means all
            // nine planets lie in this group. Flag 0 is set when this holds for any of the three A
            // groups.
            for (i = 1; i < 10; i++)
            {
                for (j = 0; j < adiGroupA.Length; j++)
                {
                    if (adiGroupA[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[0] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (j = 0; j < madhyaGroupA.Length; j++)
                {
                    if (madhyaGroupA[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[0] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (j = 0; j < antyaGroupA.Length; j++)
                {
                    if (antyaGroupA[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[0] = 1;
            count = 0;
            int secondCount = 0;
            // Flag 1: every group-one planet in the first nadi and every group-two planet in the
            // third.
            for (i = 0; i < planetGroupOne.Length; i++)
            {
                for (j = 0; j < adiNadi.Length; j++)
                {
                    if (adiNadi[j] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[i]] - 1))
                        count++;
                }
            }
            for (i = 0; i < planetGroupTwo.Length; i++)
            {
                for (k = 0; k < antyaNadi.Length; k++)
                {
                    if (antyaNadi[k] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[i]] - 1))
                        secondCount++;
                }
            }
            if (count == planetGroupOne.Length && secondCount == planetGroupTwo.Length)
                matches[1] = 1;
            count = 0;
            secondCount = 0;
            // Flag 2 reverses flag 1: group one in the third nadi and group two in the first.
            for (i = 0; i < planetGroupOne.Length; i++)
            {
                for (k = 0; k < antyaNadi.Length; k++)
                {
                    if (antyaNadi[k] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[i]] - 1))
                        count++;
                }
            }
            for (i = 0; i < planetGroupTwo.Length; i++)
            {
                for (j = 0; j < adiNadi.Length; j++)
                {
                    if (adiNadi[j] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[i]] - 1))
                        secondCount++;
                }
            }
            if (count == planetGroupOne.Length && secondCount == planetGroupTwo.Length)
                matches[2] = 1;
            count = 0; k = 0;
            // Flag 3: all nine planets in the same nadi, tested for each nadi in turn.
            for (i = 0; i < adiNadi.Length; i++)
            {
                for (j = 0; j < planetGroupOne.Length; j++)
                {
                    if (adiNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[j]] - 1))
                        count++;
                }
                for (k = 0; k < planetGroupTwo.Length; k++)
                {
                    if (adiNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[k]] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[3] = 1;
            count = 0;
            for (i = 0; i < madhyaNadi.Length; i++)
            {
                for (j = 0; j < planetGroupOne.Length; j++)
                {
                    if (madhyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[j]] - 1))
                        count++;
                }
                for (k = 0; k < planetGroupTwo.Length; k++)
                {
                    if (madhyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[k]] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[3] = 1;
            count = 0;
            for (i = 0; i < antyaNadi.Length; i++)
            {
                for (j = 0; j < planetGroupOne.Length; j++)
                {
                    if (antyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[j]] - 1))
                        count++;
                }
                for (k = 0; k < planetGroupTwo.Length; k++)
                {
                    if (antyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[k]] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[3] = 1;
            count = 0;
            // Flag 4: planets 1 and 5 in the same nadi. count reaches 2 only when both fall in the
            // list being scanned.
            for (i = 0; i < adiNadi.Length; i++)
            {
                if (adiNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    count++;
                if (adiNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[5] - 1))
                    count++;
            }
            if (count == 2)
                matches[4] = 1;
            count = 0;
            for (i = 0; i < madhyaNadi.Length; i++)
            {
                if (madhyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    count++;
                if (madhyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[5] - 1))
                    count++;
            }
            if (count == 2)
                matches[4] = 1;
            count = 0;
            for (i = 0; i < antyaNadi.Length; i++)
            {
                if (antyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    count++;
                if (antyaNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[5] - 1))
                    count++;
            }
            if (count == 2)
                matches[4] = 1;
            count = 0;
            // Flag 5: all nine planets in one of the B groups.
            for (i = 1; i < 10; i++)
            {
                for (j = 0; j < adiGroupB.Length; j++)
                {
                    if (adiGroupB[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[5] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (j = 0; j < madhyaGroupB.Length; j++)
                {
                    if (madhyaGroupB[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[5] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (j = 0; j < antyaGroupB.Length; j++)
                {
                    if (antyaGroupB[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[5] = 1;
            count = 0;
            // Flag 6: all nine planets in the first nadi.
            for (i = 0; i < adiNadi.Length; i++)
            {
                for (j = 0; j < planetGroupOne.Length; j++)
                {
                    if (adiNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[j]] - 1))
                        count++;
                }
                for (k = 0; k < planetGroupTwo.Length; k++)
                {
                    if (adiNadi[i] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[k]] - 1))
                        count++;
                }
            }
            if (count == 9)
                matches[6] = 1;
            count = 0;
            secondCount = 0;
            // Flag 7: group one in the first nadi and group two in the middle one.
            for (i = 0; i < planetGroupOne.Length; i++)
            {
                for (j = 0; j < adiNadi.Length; j++)
                {
                    if (adiNadi[j] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[i]] - 1))
                        count++;
                }
            }
            for (i = 0; i < planetGroupTwo.Length; i++)
            {
                for (k = 0; k < madhyaNadi.Length; k++)
                {
                    if (madhyaNadi[k] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[i]] - 1))
                        secondCount++;
                }
            }
            if (count == planetGroupOne.Length && secondCount == planetGroupTwo.Length)
                matches[7] = 1;
            // The scan stops at the first set flag; for example, flags 3 and 4 both set give
            // result 4.
            result = 8;
            for (i = 0; i < matches.Length; i++)
            {
                if (matches[i] == 1)
                {
                    result = (byte)(i + 1);
                    break;
                }
            }
            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.GetCloudSnakeString("Trinadi","No",result);
        }
        public void CallSaptanadiPrediction(byte currentLangCode)
        {
            // Recomputes ActiveSet data through SetAstroData and then builds the text with
            // CalcSaptanadi.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            astronomy.SetAstroData();
            GlobalFunction.gPredictionText= this.CalcSaptanadi();
        }
        string CalcSaptanadi()
        {
            // Counts how many planets fall in each of seven four-entry nadi lists and returns the
            // text for the first flag whose list holds at least two. With no match it returns an
            // empty string. The first list is checked twice, once per planet group, giving it two
            // sub-results.
            byte[] nadiOne = new byte[] { 2, 15, 16, 1 };
            byte[] nadiTwo = new byte[] { 3, 14, 17, 0 };
            byte[] nadiThree = new byte[] { 4, 13, 18, 27 };
            byte[] nadiFour = new byte[] { 5, 12, 19, 26 };
            byte[] nadiFive = new byte[] { 6, 11, 20, 25 };
            byte[] nadiSix = new byte[] { 7, 10, 21, 24 };
            byte[] nadiSeven = new byte[] { 8, 9, 22, 23 };
            byte[] matches = new byte[8];

            byte i = 0;
            int count = 0;
            for (i = 0; i < planetGroupOne.Length; i++)
            {
                for (byte j = 0; j < nadiOne.Length; j++)
                {
                    if (nadiOne[j] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupOne[i]] - 1))
                        count++;
                }
            }
            // Two or more of the five group-one planets must share the first list.
            if (count > 1)
                matches[0] = 1;
            count = 0;
            for (i = 0; i < planetGroupTwo.Length; i++)
            {
                for (byte j = 0; j < nadiOne.Length; j++)
                {
                    if (nadiOne[j] == (GlobalFunction.ActiveSet.Nakshatra[planetGroupTwo[i]] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[1] = 1;
            count = 0;
            // From here on all nine planets are counted together, one list per flag.
            for (i = 1; i < 10; i++)
            {
                for (byte j = 0; j < nadiTwo.Length; j++)
                {
                    if (nadiTwo[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[2] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (byte j = 0; j < nadiThree.Length; j++)
                {
                    if (nadiThree[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[3] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (byte j = 0; j < nadiFour.Length; j++)
                {
                    if (nadiFour[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[4] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (byte j = 0; j < nadiFive.Length; j++)
                {
                    if (nadiFive[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[5] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (byte j = 0; j < nadiSix.Length; j++)
                {
                    if (nadiSix[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[6] = 1;
            count = 0;
            for (i = 1; i < 10; i++)
            {
                for (byte j = 0; j < nadiSeven.Length; j++)
                {
                    if (nadiSeven[j] == (GlobalFunction.ActiveSet.Nakshatra[i] - 1))
                        count++;
                }
            }
            if (count > 1)
                matches[7] = 1;
            byte subNo = 0;
            byte nadiNo = 0;
            string prediction = "";
            // Flag 0 maps to nadi 1 sub 1 and flag 1 to nadi 1 sub 2, while flags 2–7 map straight
            // to nadis 2–7 with sub 1. For example, flag 4 calls GetSaptnadiPrediction(4, 1).
            for (byte n = 0; n < matches.Length; n++)
            {
                if (matches[n] == 1)
                {
                    if (n == 0)
                    {
                        nadiNo = 1;
                        subNo = 1;
                    }
                    else if (n == 1)
                    {
                        nadiNo = 1;
                        subNo = 2;
                    }
                    else
                    {
                        nadiNo = n;
                        subNo = 1;
                    }
                    prediction = GlobalFunction.m_DBClass.GetSaptnadiPrediction(nadiNo, subNo);                                            
                    break;
                }
            }
            return prediction;
        }
        public void CallNakshatraChart(out byte[] pLordVal, out byte[] pSexVal, byte currentLangCode)
        {
            // Classifies the 0-based nakshatras of planets 1 and 2 into five groups, each giving a
            // (lord, sex) pair. It returns both pairs through the out arrays and looks up one of
            // 25 chart texts for the combination.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            astronomy.SetAstroData();
            byte j;

            int chartNo = 0;
            // The five groups cover 0–26 once each and give (1,0), (1,1), (2,0), (2,1) and (1,2)
            // respectively. A value outside 0–26 leaves the pair at (0,0) and chartNo at 0.
            byte[] groupOne = new byte[] { 3, 4, 18, 23, 24 };
            byte[] groupTwo = new byte[] { 10, 11, 12, 13, 14 };
            byte[] groupThree = new byte[] { 0, 1, 2, 19, 20, 21, 22, 25, 26 };
            byte[] groupFour = new byte[] { 5, 6, 7, 8, 9 };
            byte[] groupFive = new byte[] { 15, 16, 17 };
            pLordVal = new byte[2];
            pSexVal = new byte[2];
            // Every pass performs the same classification, so the outcome does not depend on the
            // array's length.
            for (byte pass = 0; pass < GlobalFunction.ActiveSet.Nakshatra.Length; pass++)
            {
                for (j = 0; j < groupOne.Length; j++)
                {
                    if (groupOne[j] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    {
                        pLordVal[0] = 1; pSexVal[0] = 0;
                    }
                    if (groupOne[j] == (GlobalFunction.ActiveSet.Nakshatra[2] - 1))
                    {
                        pLordVal[1] = 1; pSexVal[1] = 0;
                    }
                }
                for (j = 0; j < groupTwo.Length; j++)
                {
                    if (groupTwo[j] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    {
                        pLordVal[0] = 1; pSexVal[0] = 1;
                    }
                    if (groupTwo[j] == (GlobalFunction.ActiveSet.Nakshatra[2] - 1))
                    {
                        pLordVal[1] = 1; pSexVal[1] = 1;
                    }
                }
                for (j = 0; j < groupThree.Length; j++)
                {
                    if (groupThree[j] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    {
                        pLordVal[0] = 2; pSexVal[0] = 0;
                    }
                    if (groupThree[j] == (GlobalFunction.ActiveSet.Nakshatra[2] - 1))
                    {
                        pLordVal[1] = 2; pSexVal[1] = 0;
                    }
                }
                for (j = 0; j < groupFour.Length; j++)
                {
                    if (groupFour[j] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    {
                        pLordVal[0] = 2; pSexVal[0] = 1;
                    }
                    if (groupFour[j] == (GlobalFunction.ActiveSet.Nakshatra[2] - 1))
                    {
                        pLordVal[1] = 2; pSexVal[1] = 1;
                    }
                }
                for (j = 0; j < groupFive.Length; j++)
                {
                    if (groupFive[j] == (GlobalFunction.ActiveSet.Nakshatra[1] - 1))
                    {
                        pLordVal[0] = 1; pSexVal[0] = 2;
                    }
                    if (groupFive[j] == (GlobalFunction.ActiveSet.Nakshatra[2] - 1))
                    {
                        pLordVal[1] = 1; pSexVal[1] = 2;
                    }
                }
            }

            // chartNo = 5 × position of the first pair + position of the second pair + 1, with
            // positions in the order (2,0), (1,0), (1,1), (2,1), (1,2). Example: value 1 for
            // planet 1 (index 0, pair (2,0)) and 11 for planet 2 (index 10, pair (1,1)) give 0 + 2
            // + 1 = 3.
            if (pLordVal[0] == 2 && pSexVal[0] == 0 && pLordVal[1] == 2 && pSexVal[1] == 0)
                chartNo = 1;
            else if (pLordVal[0] == 2 && pSexVal[0] == 0 && pLordVal[1] == 1 && pSexVal[1] == 0)
                chartNo = 2;
            else if (pLordVal[0] == 2 && pSexVal[0] == 0 && pLordVal[1] == 1 && pSexVal[1] == 1)
                chartNo = 3;
            else if (pLordVal[0] == 2 && pSexVal[0] == 0 && pLordVal[1] == 2 && pSexVal[1] == 1)
                chartNo = 4;
            else if (pLordVal[0] == 2 && pSexVal[0] == 0 && pLordVal[1] == 1 && pSexVal[1] == 2)
                chartNo = 5;
            else if (pLordVal[0] == 1 && pSexVal[0] == 0 && pLordVal[1] == 2 && pSexVal[1] == 0)
                chartNo = 6;
            else if (pLordVal[0] == 1 && pSexVal[0] == 0 && pLordVal[1] == 1 && pSexVal[1] == 0)
                chartNo = 7;
            else if (pLordVal[0] == 1 && pSexVal[0] == 0 && pLordVal[1] == 1 && pSexVal[1] == 1)
                chartNo = 8;
            else if (pLordVal[0] == 1 && pSexVal[0] == 0 && pLordVal[1] == 2 && pSexVal[1] == 1)
                chartNo = 9;
            else if (pLordVal[0] == 1 && pSexVal[0] == 0 && pLordVal[1] == 1 && pSexVal[1] == 2)
                chartNo = 10;
            else if (pLordVal[0] == 1 && pSexVal[0] == 1 && pLordVal[1] == 2 && pSexVal[1] == 0)
                chartNo = 11;
            else if (pLordVal[0] == 1 && pSexVal[0] == 1 && pLordVal[1] == 1 && pSexVal[1] == 0)
                chartNo = 12;
            else if (pLordVal[0] == 1 && pSexVal[0] == 1 && pLordVal[1] == 1 && pSexVal[1] == 1)
                chartNo = 13;
            else if (pLordVal[0] == 1 && pSexVal[0] == 1 && pLordVal[1] == 2 && pSexVal[1] == 1)
                chartNo = 14;
            else if (pLordVal[0] == 1 && pSexVal[0] == 1 && pLordVal[1] == 1 && pSexVal[1] == 2)
                chartNo = 15;
            else if (pLordVal[0] == 2 && pSexVal[0] == 1 && pLordVal[1] == 2 && pSexVal[1] == 0)
                chartNo = 16;
            else if (pLordVal[0] == 2 && pSexVal[0] == 1 && pLordVal[1] == 1 && pSexVal[1] == 0)
                chartNo = 17;
            else if (pLordVal[0] == 2 && pSexVal[0] == 1 && pLordVal[1] == 1 && pSexVal[1] == 1)
                chartNo = 18;
            else if (pLordVal[0] == 2 && pSexVal[0] == 1 && pLordVal[1] == 2 && pSexVal[1] == 1)
                chartNo = 19;
            else if (pLordVal[0] == 2 && pSexVal[0] == 1 && pLordVal[1] == 1 && pSexVal[1] == 2)
                chartNo = 20;
            else if (pLordVal[0] == 1 && pSexVal[0] == 2 && pLordVal[1] == 2 && pSexVal[1] == 0)
                chartNo = 21;
            else if (pLordVal[0] == 1 && pSexVal[0] == 2 && pLordVal[1] == 1 && pSexVal[1] == 0)
                chartNo = 22;
            else if (pLordVal[0] == 1 && pSexVal[0] == 2 && pLordVal[1] == 1 && pSexVal[1] == 1)
                chartNo = 23;
            else if (pLordVal[0] == 1 && pSexVal[0] == 2 && pLordVal[1] == 2 && pSexVal[1] == 1)
                chartNo = 24;
            else if (pLordVal[0] == 1 && pSexVal[0] == 2 && pLordVal[1] == 1 && pSexVal[1] == 2)
                chartNo = 25;
            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.GetNakshatraData(chartNo);
        }
        internal void SetVrischikaIngressMoment()
        {
            // Single-pass block that recomputes the year points and then moves the active moment
            // to the Sun's 210° ingress. The start guess of 213.066175 days is 210/360 of
            // 365.2563.
            for (int step = 4; step == 4; )
            {
                CalcSamvat();
                double startDay = meshaIngress + 213.06617500000002;
                double longitude = 210;
                double ingress = this.FindSunLongitudeDay(startDay, longitude);
                SetActiveMoment(ingress);
                break;
            }
        }
        internal void SetVrishabhaIngressMoment()
        {
            // Same pattern for 30°, starting 30.438025 days (one twelfth of 365.2563) after
            // meshaIngress.
            for (int step = 4; step == 4; )
            {
                CalcSamvat();
                double startDay = meshaIngress + 30.438025;
                double longitude = 30;
                double ingress = this.FindSunLongitudeDay(startDay, longitude);
                SetActiveMoment(ingress);
                break;
            }
        }
        public void CallResultOfTransit(byte currentLangCode)
        {
            // Builds one text from planets 1–7, each adding its sign text and then its nakshatra
            // text with a blank line after each. It finishes with planet 8's sign text alone, with
            // no separator after it.
            GlobalFunction.SetLanguageChanges(currentLangCode);
            astronomy.SetAstroData();
            string emptyText = "";
            // Clearing the text first matters because the loop below only appends to it.
            GlobalFunction.gPredictionText = emptyText;
            // Runs once, because the break exits before ++step.
            for (int step = 1; step == 1; ++step)
            {
                for (byte planet = 1; planet < 8; planet++)
                {
                    GlobalFunction.gPredictionText = GlobalFunction.gPredictionText + GlobalFunction.m_DBClass.GetPlanetOnRasiPrediction(planet, GlobalFunction.ActiveSet.Rasi[(int)planet]) + "\r\n\r\n";
                    GlobalFunction.gPredictionText = GlobalFunction.gPredictionText + GlobalFunction.m_DBClass.GetPlanetOnNakshatraPrediction(planet, GlobalFunction.ActiveSet.Nakshatra[(int)planet]) + "\r\n\r\n";
                }
                GlobalFunction.gPredictionText += GlobalFunction.m_DBClass.GetPlanetOnRasiPrediction(8, GlobalFunction.ActiveSet.Rasi[8]);
                break;
            }         
        }
    }
}
