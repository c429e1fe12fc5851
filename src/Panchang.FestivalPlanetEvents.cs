/*
 * Wraps CalcPlanetTransits and the Astronomy rise and set routines to list, for one body and a
 * date range, its part entries, the transit days inside the range and successive NextRiseSet
 * events, and builds the window for the yearly festival report. Each method turns its DtType dates
 * into day numbers with Astronomy.Days and sets the shared GlobalFunction limits before its
 * astronomy calls. Results come back in Hashtables keyed 0, 1, 2 in order, with the count as the
 * return value. PanchangYearlyFestivalReport_FP follows the group report's order: TransitHeader
 * range check, fresh workTable3, FillSubEvents, FillBinaryData, FindFestivals.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Lists the days on which body PlnNo enters a new 30-degree part between pidayStart and
        /// pidayEnd, with each part index in pSign under the same key; when the first entry comes
        /// after the start plus a year less a day, it returns 0 and pSign[0] holds the part before
        /// that entry.
        /// </summary>
        public int CallPlanetRasiEntry_FS(DtType pidayStart, DtType pidayEnd, byte PlnNo, bool RetroFlag, byte RasiNakFlag, out Hashtable MyDaysArr, out Hashtable pSign, out Hashtable RetroArr)
        {
            Astronomy objAstro = new Astronomy();
            TmType PanTime = GlobalFunction.ActiveSet.TOB;
            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            // JD, JD1 and JD2 are the start, the start plus twelve months less a day, and the end,
            // all at the active TOB time; a start of 10 April 2024 puts JD1 on 9 April 2025.
            double JD = objAstro.Days(pidayStart, PanTime);
            DateTime objDt = new DateTime(pidayStart.Year, pidayStart.Month, pidayStart.Day);
            objDt = objDt.AddMonths(12);
            objDt = objDt.AddDays(-1);
            DtType YearEnd = new DtType();
            YearEnd.StrToDtType(objDt.ToString("dd/MM/yyyy"));
            double JD1 = objAstro.Days(YearEnd, PanTime);
            double JD2 = objAstro.Days(pidayEnd, PanTime);
            int TransitCount = 12;
            MyDaysArr = new Hashtable();
            RetroArr = new Hashtable();
            pSign = new Hashtable();
            Hashtable MysignArr = new Hashtable();

            // MyDaysArr, MysignArr and RetroArr come back keyed by transit order from 0, so key i
            // in each describes the same transit.
            TransitCount = CalcPlanetTransits(PlnNo, JD2, JD, out MyDaysArr, out MysignArr, out RetroArr, RetroFlag, RasiNakFlag);
            if (TransitCount == 0)
            {
                pSign[0] = Convert.ToByte(Math.Floor(Convert.ToDouble(MysignArr[0]) / 30));
            }
            if(TransitCount>0 && Convert.ToDouble(MyDaysArr[0])>JD1)
            {
                // When the first transit lies past JD1 the result is the part one below that
                // transit's part, wrapped through Astronomy.Modulo over 12, and the count becomes
                // 0 so a caller reads only pSign[0].
                pSign[0] = Convert.ToByte(Astronomy.Modulo(Math.Floor(Convert.ToDouble(MysignArr[0]) / 30) - 1, 12));
                TransitCount = 0;
            }
            else
            {
                for (int i = 0; i < TransitCount; i++)
                {
                    // A RetroArr value of 0 lowers the degree by 0.0001 before the division, so a
                    // value exactly on a boundary counts in the lower part: 60.0 becomes 59.9999
                    // and gives part 1 instead of 2.
                    if (Convert.ToInt32(RetroArr[i]) == 0)
                    {
                        MysignArr[i] = Astronomy.Modulo(Convert.ToDouble(MysignArr[i]) - .0001, 360);
                    }
                    pSign[i] = Convert.ToByte(Math.Floor(Convert.ToDouble(MysignArr[i]) / 30));
                    MysignArr[i] = Astronomy.Modulo(Convert.ToDouble(MysignArr[i]), 30);
                }

            }
            // The count is the number of keys filled in pSign, MyDaysArr and RetroArr, except in
            // the past-JD1 case where it is 0 while pSign[0] is set.
            return TransitCount;
        }
        /// <summary>
        /// Returns in MyDaysArr the transit day numbers of body PlnNo that fall from pidayStart
        /// through pidayEnd inclusive, renumbered from 0, and their count; pSign stays empty and
        /// RetroArr is returned as CalcPlanetTransits filled it, so its keys follow the unfiltered
        /// list.
        /// </summary>
        public int CallPlanetRetro_FS(DtType pidayStart, DtType pidayEnd, byte PlnNo, bool RetroFlag, byte RasiNakFlag, out Hashtable MyDaysArr, out Hashtable pSign, out Hashtable RetroArr)
        {
            Astronomy objAstro = new Astronomy();
            TmType PanTime = GlobalFunction.ActiveSet.TOB;
            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            double JD = objAstro.Days(pidayStart, PanTime);
            double JD1 = objAstro.Days(pidayEnd, PanTime);
            int TransitCount = 12;
            MyDaysArr = new Hashtable();
            RetroArr = new Hashtable();
            pSign = new Hashtable();
            Hashtable MysignArr = new Hashtable();
            Hashtable MyDaysArr1 = new Hashtable();
            // The raw results go into MyDaysArr1 so that only the in-range days are copied into
            // the returned table below.
            TransitCount = CalcPlanetTransits(PlnNo, JD1, JD, out MyDaysArr1, out MysignArr, out RetroArr, RetroFlag, RasiNakFlag);
            int Count1 = 0;
            //Get Only Days which workShort1 between day start & end
            for (int i = 0; i < TransitCount; i++)
            {
                // For transit days 100.2, 130.5 and 170.1 with JD 120 and JD1 160, only 130.5 is
                // kept, under key 0, and the method returns 1.
                if (Convert.ToDouble(MyDaysArr1[i]) >= JD && Convert.ToDouble(MyDaysArr1[i]) <= JD1)
                {
                    MyDaysArr.Add(Count1, Convert.ToDouble(MyDaysArr1[i]));
                    Count1++;
                }
            }
            return MyDaysArr.Count;
        }
        /// <summary>
        /// Collects the day numbers of successive NextRiseSet events for body PlnNo from pidayStart
        /// through pidayEnd, with the RiseSet flag of each event in pRetroFlag under the same key.
        /// </summary>
        public int CallPlanetCombust_FS(DtType pidayStart, DtType pidayEnd, byte PlnNo, out Hashtable pdayNum, out Hashtable pRetroFlag)
        {
            pdayNum = new Hashtable();
            pRetroFlag = new Hashtable();
            Astronomy objAstro = new Astronomy();
            // InitCombust runs on the new Astronomy object before any combust routine below; only
            // Lmt1 is set here, to 10964.
            objAstro.InitCombust();
            GlobalFunction.Lmt1 = 10964;

            double JD = objAstro.Days(pidayStart, GlobalFunction.ActiveSet.TOB);
            double PlDD = 0, OffSet = 0;
            // HorizonCombust returns a flag for the start day; a flag of 1 starts the first
            // approximation 25 days earlier.
            byte retro = objAstro.HorizonCombust(JD, PlnNo, ref PlDD);
            if (retro == 1)
            {
                OffSet = 25;
            }
            // FirstAproxDayNum gives the day number the event loop starts from; JD2 is computed
            // again from pidayStart because JD has been moved.
            JD = objAstro.FirstAproxDayNum(JD - OffSet, PlnNo);
            double JD1 = objAstro.Days(pidayEnd, GlobalFunction.ActiveSet.TOB);
            double JD2 = objAstro.Days(pidayStart, GlobalFunction.ActiveSet.TOB);
            int Count1 = 0;
            // Each pass advances JD with NextRiseSet before the range test, so events before JD2
            // are skipped and the event that first passes JD1 ends the loop without being stored.
            while (JD <= JD1)
            {
                JD = objAstro.NextRiseSet(JD, PlnNo);
                if (JD >= JD2 && JD <= JD1)
                {
                    pdayNum.Add(Count1, JD);
                    // RiseSet is read right after NextRiseSet, so each stored flag belongs to the
                    // event just found.
                    pRetroFlag.Add(Count1, objAstro.RiseSet[(int)PlnNo]);
                    Count1 = Count1 + 1;
                    if (JD < JD2 && (JD2 - JD) > 100)
                    {
                        break;
                    }
                }
            }
            return Count1;
        }
        /// <summary>
        /// Builds the yearly festival report with the same checks and call order as
        /// PanchangGroupWise, but with an eight-column workTable3 without GroupName and a padded
        /// window from the day before the report start to the report's last day.
        /// </summary>
        public int PanchangYearlyFestivalReport_FP(DtType piday, String PanchangFestivals, byte pMonthYearFlag, out Hashtable strFestival, out Hashtable strDate, out Hashtable strFestivalEventVal, out Hashtable strFestivalType, out Hashtable strFestivalVaar, byte langcode)
        {
            strFestival = new Hashtable();
            strDate = new Hashtable();
            strFestivalEventVal = new Hashtable();
            strFestivalType=new Hashtable();
            strFestivalVaar = new Hashtable();
            // The shared workTable3 is replaced by an empty table whose column order, with Vaar
            // second, differs from the group report's.
            workTable3 =new DataTable();
            DataColumnCollection atv1 = workTable3.Columns;
            DataColumn[] atv2 = new DataColumn[8];
            atv2[0] = new DataColumn("GroupID", typeof(int));
            atv2[1] = new DataColumn("Vaar", typeof(int));
            atv2[2] = new DataColumn("Day", typeof(int));
            atv2[3] = new DataColumn("Month", typeof(int));
            atv2[4] = new DataColumn("Year", typeof(int));
            atv2[5] = new DataColumn("FestName", typeof(string));
            atv2[6] = new DataColumn("Rule", typeof(string));
            atv2[7] = new DataColumn("Type", typeof(string));
            atv1.AddRange(atv2);
           int pdayCount = 0;
            try
            {
                TmType PanTime=new TmType();
                PanTime.StrToTmType ("12:00:00");
                Astronomy objAstro = new Astronomy();

                double JD = objAstro.Days(piday, PanTime);
                JD = objAstro.SunRise(JD);
                String MyQs = "Select StartDate from TransitHeader";
                double JD1 = Convert.ToDouble(DBModule.GetExecuteScalar(MyQs, "LeoMaster", true));
                JD1 = objAstro.SunRise(JD1);
                // A start day whose sunrise precedes the TransitHeader StartDate sunrise returns 0
                // with the empty tables created above.
                if (JD < JD1)
                {
                    return pdayCount;
                }
                MyQs = "Select EndDate from TransitHeader";
                double JD2 = Convert.ToDouble(DBModule.GetExecuteScalar(MyQs, "LeoMaster", true));
                JD2 = objAstro.SunRise(JD2);
                // A start day after the EndDate sunrise returns 0 in the same way; equal values
                // pass.
                if (JD > JD2)
                {
                    return pdayCount;
                }

                FillSubEvents(PanchangFestivals, langcode);
                DtType pidayStart=new DtType();
                 DateTime tmpMonthEnd = new DateTime();
                 DateTime yearEnd = new DateTime();
                 DateTime festStart = new DateTime();
                 DateTime festEnd = new DateTime();
                GlobalFunction.Lmt = 12964;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
                //Take Previous Day start at sunrise
                pidayStart.Day = piday.Day;
                if (pMonthYearFlag >= 1)// For Week,Month & Year we need lets say initial dates workShort1  1-7-2007, then pidayStart.Day must be set as 1
                {
                    pidayStart.Day = 1;
                }
                pidayStart.Month = piday.Month;
                pidayStart.Year = piday.Year;

                tmpMonthEnd = new DateTime(pidayStart.Year, pidayStart.Month, pidayStart.Day);
                // yearEnd is the day before the window start: for 1 July 2024 it is 30 June 2024,
                // and it becomes the padded lower bound.
                yearEnd = tmpMonthEnd.AddDays(-1.0);

                tmpMonthEnd = new DateTime(pidayStart.Year, pidayStart.Month, pidayStart.Day);
                if (pMonthYearFlag == 1)
                {
                    tmpMonthEnd = tmpMonthEnd.AddMonths(1);
                }
                else if (pMonthYearFlag == 2)
                {
                    tmpMonthEnd = tmpMonthEnd.AddYears(1);
                }
                else if (pMonthYearFlag == 3)
                {
                    tmpMonthEnd = tmpMonthEnd.AddMonths(16);
                }

                tmpMonthEnd = tmpMonthEnd.AddDays(-1);
                // festStart is the first day of the window and the exact lower bound given to
                // FindFestivals.
                festStart = new DateTime(pidayStart.Year, pidayStart.Month, pidayStart.Day);

                // festEnd comes from this second computation: the start plus one month, one year
                // or sixteen months, less a day, or the start itself for flag 0 or any flag above
                // 3; 1 July 2024 with flag 2 gives 30 June 2025.
                tmpMonthEnd = new DateTime(pidayStart.Year, pidayStart.Month, pidayStart.Day);
                if (pMonthYearFlag == 1)
                {
                    tmpMonthEnd = tmpMonthEnd.AddMonths(1);
                    tmpMonthEnd = tmpMonthEnd.AddDays(-1);
                }
                else if (pMonthYearFlag == 2)
                {
                    tmpMonthEnd = tmpMonthEnd.AddYears(1);
                    tmpMonthEnd = tmpMonthEnd.AddDays(-1);
                }
                else if (pMonthYearFlag == 3)
                {
                    tmpMonthEnd = tmpMonthEnd.AddMonths(16);
                    tmpMonthEnd = tmpMonthEnd.AddDays(-1);

                }

                festEnd = tmpMonthEnd;
                // pidayStart now holds the padded lower bound, not the report start, and is passed
                // by ref to FindFestivals.
                pidayStart.Day = yearEnd.Day;
                pidayStart.Month = yearEnd.Month;
                pidayStart.Year = yearEnd.Year;
                DtType pidayEnd = new DtType();
                pidayEnd.Day = festEnd.Day;
                pidayEnd.Month = festEnd.Month;
                pidayEnd.Year = festEnd.Year;
                // FillBinaryData covers the day before the start through festEnd, with no padding
                // after the end, unlike the two days on each side in the group report.
                FillBinaryData(pidayStart, pidayEnd);
                // FindFestivals receives yearEnd..festEnd as the padded pair and
                // festStart..festEnd as the exact pair, and its count is returned.
                pdayCount = FindFestivals(ref piday, out strFestival, out strDate, out strFestivalEventVal, out  strFestivalType, out strFestivalVaar, langcode, ref pidayStart, yearEnd, festEnd, festStart, festEnd);
            }
            catch (Exception e)
            {
                throw;
            }
            return pdayCount;
        }

    }
}
