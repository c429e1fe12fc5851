/*
 * Converts between lunar calendar values and Gregorian dates, and gathers festivals for one lunar
 * month or for month 1 of a given Samvat, all through instance work fields of the partial Panchang
 * class. GetMah and GetSamvat each keep a different subset of the outputs of one
 * CallAfterCalanderChange call. The CalendarLunarToGregorian overloads read the month from
 * workInt3, the base value from workInt6 and the target from workInt4 and workInt9. They first
 * solve for the day where CalcDegree(1) reaches the month's angle, then for the day where MonDeg
 * minus SunDeg reaches the target, writing SunDeg, MonDeg, workDouble1, workInt8 and sometimes
 * workInt3 along the way. PanchangMahWise and PanchangSamvatWise set those fields, chain the
 * converters to find a date window, check it against the TransitHeader range, then call
 * FillSubEvents, FillBinaryData and FindFestivals; because the fields persist between calls, each
 * work field must be set just before the conversion that reads it.
 */
using System;
using System.Data;
using System.Collections;

namespace DallaRa
{
    public partial class Panchang
    {
        /// <summary>
        /// Calculate and returns Mah and Adhik from the passed input parameter date.
        /// </summary>
        public void GetMah(DtType piday, out int pCalendarMah, out int pCalendarAdhik, out int pCalendarTithi, out int pCalendarPaksh)
        {
            int mah = 0;
            int adhik;
            // Of the six outputs, the first two go out as Paksh and Tithi and the last two as Mah
            // and Adhik; the third and fourth land in locals that are dropped.
            CallAfterCalanderChange(piday, out pCalendarPaksh, out pCalendarTithi, out mah, out adhik, out pCalendarMah, out pCalendarAdhik);
        } //GetMah

        /// <summary>
        /// Calculate and returns Samvat and Saka from the passed input parameter date.
        /// </summary>
        public void GetSamvat(DtType piday, out int pCalendarSamvat, out int pCalendarSaka)
        {
            int Month = 2;
            int Tithi, Mah, Adhik;
            // Only the third and fourth outputs are kept, as Samvat and Saka; the other four land
            // in locals that are dropped.
            CallAfterCalanderChange(piday, out Month, out Tithi, out pCalendarSamvat, out pCalendarSaka, out Mah, out Adhik);
        } //GetSamvat

        /// <summary>
        /// Converts and returns the passed Lunar date's Masa to Gregorian date
        /// </summary>
        public DtType CalendarLunarToGregorian(DtType piday, int pCalendarMah, int pNextMonth)
        {
            double ld, diff, day;
            Astronomy oAstro;
            DtType prday = new DtType();
            TmType time = new TmType();
            // Noon is the time of day handed to CalcPurnimantaCalendar.
            time.Hour = 12; time.Minute = 0; time.Second = 0;

            try
            {
                oAstro = new Astronomy();
                // The checks below read workInt3, workInt6, workInt8 and workInt9 as they stand
                // after this call, so it must run before them.
                CalcPurnimantaCalendar(piday, time);

                // When workInt3 is 1, workInt9 is 2 and workInt8 is 0, asking for any later month
                // raises workInt6 by one; asking for month 1 while workInt3 is above 1 and
                // pNextMonth is 0 lowers it by one.
                if (workInt3 == 1 && workInt9 == 2 && workInt8 == 0 && pCalendarMah > 1)
                {
                    this.workInt6 = workInt6 + 1;
                }
                else if (pCalendarMah == 1 && workInt3 > 1 && pNextMonth == 0)
                {
                    this.workInt6 = workInt6 - 1;
                }

                // A workInt8 above 1 is cleared when the requested month differs from workInt3; a
                // value of 1 is kept.
                if (workInt3 != pCalendarMah && workInt8 > 1)
                {
                    this.workInt8 = 0;
                }

                // This overload does not wrap the month into 1..12 as the other two do, so
                // pCalendarMah is used exactly as given.
                this.workInt3 = pCalendarMah;

                if (GlobalFunction.OptCalanderMode == 6)
                {
                    // First guess in days, stepping 30.5 days per month: mode 6 counts months from
                    // 2 and other modes from 8. For example, month 8 adds 183 days in mode 6 and
                    // nothing in other modes.
                    ld = ((workInt6 - 2057) * 365.2564 + 104.0) + 30.5 * Astronomy.Modulo((double)(workInt3 - 2), (double)12.0);
                    // In mode 6, month 1 with workInt9 at 1 is moved back 365.256 days.
                    if (workInt3 == 1 && workInt9 == 1)
                    {
                        ld = ld - 365.256;
                    }
                }
                else
                {
                    ld = ((workInt6 - 2057) * 365.2564 + 290.0) + 30.5 * Astronomy.Modulo((double)(workInt3 - 8), (double)12.0);
                }

                // The CalcDegree(1) target is 30 degrees per month counted from month 2 in every
                // mode: month 2 gives 0, month 3 gives 30 and month 1 gives 330.
                this.workDouble1 = Astronomy.Modulo((double)(workInt3 - 2), (double)12.0) * 30;
                SunDeg = oAstro.CalcDegree(1, ld);
                diff = (double)((SunDeg - this.workDouble1));
                // Each pass turns the degree error into days at 365.2564 days per 360 degrees and
                // steps ld against it. The error is wrapped into -180..180 so the step goes the
                // short way round. Setting iii to 99 ends the loop once the error is under 0.0001
                // degree, and there are at most 10 passes.
                for (int iii = 1; iii <= 10; iii++)
                {
                    ld = ld - ((diff * 365.2564) / 360.0);
                    SunDeg = oAstro.CalcDegree(1, ld);
                    diff = (double)((SunDeg - this.workDouble1));
                    if (diff > 180.0)
                    {
                        diff = diff - 360d;
                    }
                    else if (diff < -180.0)
                    {
                        diff += 360.0;
                    }

                    if (Math.Abs(diff) < 0.0001)
                    {
                        iii = 99;
                    }
                }
                MonDeg = oAstro.CalcDegree(2, ld);
                // apr is MonDeg minus SunDeg wrapped by 360 at the solved day; fday keeps that day
                // as the start of the last search.
                double apr = Astronomy.Modulo((double)(MonDeg - SunDeg), 360.0);
                double fday = ld;
                // When workInt8 is 0 and apr is under 30, the next 30-degree target is also
                // solved, and the diff of -30 makes the first step 30.44 days later. The only
                // lasting effect is on workInt8, which is set to 1 if MonDeg minus SunDeg is then
                // under 60, because ld is reset to fday and workDouble1 is rewritten afterwards.
                if ((this.workInt8 == 0) && (apr < 30.0))
                {
                    this.workDouble1 = Astronomy.Modulo((double)(this.workDouble1 + 30.0), 360.0);
                    diff = (double)-30.0;
                    for (int iii = 1; iii <= 10; iii++)
                    {
                        ld = ld - ((diff * 365.2564) / 360.0);
                        SunDeg = oAstro.CalcDegree(1, ld);
                        diff = (double)(SunDeg - this.workDouble1);
                        if (diff > 180.0)
                        {
                            diff = diff - 360d;
                        }
                        else if (diff < -180)
                        {
                            diff += 360.0;
                        }

                        if (Math.Abs(diff) < 0.0001)
                        {
                            iii = 99;
                        }
                    }
                    MonDeg = oAstro.CalcDegree(2, ld);
                    diff = Astronomy.Modulo((double)(MonDeg - SunDeg), 360.0);
                    if (diff < 60)
                    {
                        this.workInt8 = 1;
                    }
                }
                // The final target is 12 degrees per step of workInt4, plus or minus 180 depending
                // on workInt9. With workInt4 at 1 and workInt9 at 2 it is -180 in mode 6 and +180
                // otherwise: the same angle modulo 360.
                this.workDouble1 = 12 * (this.workInt4 - 1) - 180 * (this.workInt9 - 1);
                if (GlobalFunction.OptCalanderMode != 6)
                {
                    this.workDouble1 = 12 * (this.workInt4 - 1) + 180 * (this.workInt9 - 1);
                }

                // The first step is not wrapped. With apr 10 and a target of 0, diff is -350 and
                // ld moves 28.71 days later, and workInt8 at 2 adds a further 29.53 days. Targets
                // of -180 and +180 start diffs that differ by 360, so non-6 modes start one
                // 29.53-day step later.
                diff = (double)(apr - this.workDouble1 - 360.0);
                if (this.workInt8 == 2)
                {
                    diff -= 360;
                }

                ld = fday;
                for (int iii = 1; iii <= 10; iii++)
                {
                    // Each pass converts the angle error into days at 29.53 days per 360 degrees.
                    // The negated Modulo of SunDeg minus MonDeg tracks MonDeg minus SunDeg, and
                    // after wrapping, the loop seeks the day where that angle matches workDouble1
                    // modulo 360.
                    ld = (double)(ld - ((diff * 29.53) / 360.0));
                    SunDeg = oAstro.CalcDegree(1, ld);
                    MonDeg = oAstro.CalcDegree(2, ld);
                    diff = (double)(-Astronomy.Modulo((double)(SunDeg - MonDeg), (double)360.0) - this.workDouble1);
                    if (diff > 180.0)
                    {
                        diff = diff - 360d;
                    }
                    else if (diff < -180)
                    {
                        diff += 360.0;
                    }

                    if (Math.Abs(diff) < 0.0001)
                    {
                        iii = 99;
                    }
                }

                // The result is one day past the value SunRise returns for the solved ld,
                // converted to a DtType.
                day = oAstro.SunRise(ld) + 1.0;
                prday.NumToDateType(day);
            }
            catch (Exception pexp) { }
            // Any exception is swallowed, so the caller receives prday as it stood, which may be
            // the freshly constructed DtType rather than an error.
            return prday;
        }//CalendarLunarToGregorian

        /// <summary>
        /// Calculate and returns Masa in Gregorian date from the passed Lunar Masa
        /// </summary>
        public DtType CalendarLunarToGregorian(int pCalendarMah)
        {
            double ld, diff, day;
            Astronomy oAstro;
            DtType prday = new DtType();
            try
            {
                oAstro = new Astronomy();
                // The month comes from workInt3, so callers set it beforehand. A single step of 12
                // maps 0 to 12 and 13 to 1, and the wrapped value is written back into the field
                // for later calls.
                if (this.workInt3 < 1)
                {
                    this.workInt3 = this.workInt3 + 12;
                }
                else if (this.workInt3 > 12)
                {
                    this.workInt3 = this.workInt3 - 12;
                }

                // Same first guess, mode split and month-1 adjustment as the date-based overload.
                if (GlobalFunction.OptCalanderMode == 6)
                {
                    ld = ((this.workInt6 - 2057) * 365.2564 + 104.0) + 30.5 * Astronomy.Modulo((double)(this.workInt3 - 2), (double)12.0);
                    if (this.workInt3 == 1 && workInt9 == 1)
                    {
                        ld = ld - 365.256;
                    }
                }
                else
                {
                    ld = ((this.workInt6 - 2057) * 365.2564 + 290.0) + 30.5 * Astronomy.Modulo((double)(this.workInt3 - 8), (double)12.0);
                }


                // Targets 30 degrees per month from month 2, solved by the same 10-pass wrapped
                // search.
                this.workDouble1 = Astronomy.Modulo((double)(this.workInt3 - 2), (double)12.0) * 30;
                SunDeg = oAstro.CalcDegree(1, ld);
                diff = (double)((SunDeg - this.workDouble1));
                for (int iii = 1; iii <= 10; iii++)
                {
                    ld = ld - ((diff * 365.2564) / 360.0);
                    SunDeg = oAstro.CalcDegree(1, ld);
                    diff = (double)((SunDeg - this.workDouble1));
                    if (diff > 180.0)
                    {
                        diff = diff - 360.0;
                    }
                    else if (diff < -180.0)
                    {
                        diff += 360.0;
                    }

                    if (Math.Abs(diff) < 0.0001)
                    {
                        iii = 99;
                    }
                }
                MonDeg = oAstro.CalcDegree(2, ld);
                double apr = Astronomy.Modulo((double)(MonDeg - SunDeg), 360.0);
                double fday = ld;
                // This branch can set workInt8 to 1, and the value stays in the field, so a
                // following conversion reads it in its own checks.
                if ((this.workInt8 == 0) && (apr < 30.0))
                {
                    this.workDouble1 = Astronomy.Modulo((double)(this.workDouble1 + 30.0), 360.0);
                    diff = (double)-30.0;
                    for (int iii = 1; iii <= 10; iii++)
                    {
                        ld = ld - ((diff * 365.2564) / 360.0);
                        SunDeg = oAstro.CalcDegree(1, ld);
                        diff = (double)(SunDeg - this.workDouble1);
                        if (diff > 180.0)
                        {
                            diff = diff - 360.0;
                        }
                        else if (diff < -180)
                        {
                            diff += 360.0;
                        }

                        if (Math.Abs(diff) < 0.0001)
                        {
                            iii = 99;
                        }
                    }
                    MonDeg = oAstro.CalcDegree(2, ld);
                    diff = (double)(Astronomy.Modulo((double)(MonDeg - SunDeg), 360.0));
                    if (diff < 60)
                    {
                        this.workInt8 = 1;
                    }
                }
                // With workInt4 at 15 and workInt9 at 2, the target is -12 in mode 6 and 348
                // otherwise, again equal modulo 360.
                this.workDouble1 = 12 * (this.workInt4 - 1) - 180 * (this.workInt9 - 1);
                if (GlobalFunction.OptCalanderMode != 6)
                {
                    this.workDouble1 = 12 * (this.workInt4 - 1) + 180 * (this.workInt9 - 1);
                }
                diff = (double)(apr - this.workDouble1 - 360.0);
                if (this.workInt8 == 2)
                {
                    diff -= 360;
                }

                ld = fday;
                for (int iii = 1; iii <= 10; iii++)
                {
                    ld = (double)(ld - ((diff * 29.53) / 360.0));
                    SunDeg = oAstro.CalcDegree(1, ld);
                    MonDeg = oAstro.CalcDegree(2, ld);
                    diff = (double)(-Astronomy.Modulo(SunDeg - MonDeg, 360.0) - this.workDouble1);
                    if (diff > 180.0)
                    {
                        diff = diff - 360.0;
                    }
                    else if (diff < -180d)
                    {
                        diff = (double)(diff + 360.0);
                    }

                    if (Math.Abs(diff) < 0.0001)
                    {
                        iii = 99;
                    }
                }

                // A failure anywhere above leaves prday unset because the empty catch swallows it.
                day = (double)(oAstro.SunRise(ld) + 1.0);
                prday.NumToDateType(day);
            }
            catch (Exception pexp) { }
            return prday; ;
        } //CalendarLunarToGregorian

        /// <summary>
        /// Calculate and returns Masa in Gregorian date in double from the passed Lunar Masa
        /// </summary>
        public void CalendarLunarToGregorian(int pCalendarMah, out double MyDays1)
        {
            double apr, ld = 0, diff = 0;
            Astronomy oAstro;

            try
            {
                oAstro = new Astronomy();
                // Same one-step wrap of workInt3 as the DtType overload, also written back to the
                // field.
                if (this.workInt3 < 1)
                {
                    this.workInt3 = this.workInt3 + 12;
                }
                else if (this.workInt3 > 12)
                {
                    this.workInt3 = this.workInt3 - 12;
                }

                // Same first guess and solar search as the other overloads; only the output
                // differs.
                if (GlobalFunction.OptCalanderMode == 6)
                {
                    ld = ((this.workInt6 - 2057) * 365.2564 + 104.0) + 30.5 * Astronomy.Modulo((double)(this.workInt3 - 2), (double)12.0);
                    if (this.workInt3 == 1 && workInt9 == 1)
                    {
                        ld = ld - 365.256;
                    }
                }
                else
                {
                    ld = ((this.workInt6 - 2057) * 365.2564 + 290.0) + 30.5 * Astronomy.Modulo((double)(this.workInt3 - 8), (double)12.0);
                }

                this.workDouble1 = Astronomy.Modulo((double)(this.workInt3 - 2), (double)12.0) * 30;

                SunDeg = oAstro.CalcDegree(1, ld);

                diff = (double)((SunDeg - this.workDouble1));
                for (int iii = 1; iii <= 10; iii++)
                {
                    ld = ld - ((diff * 365.2564) / 360.0);
                    SunDeg = oAstro.CalcDegree(1, ld);
                    diff = (double)((SunDeg - this.workDouble1));
                    if (diff > 180.0)
                    {
                        diff = diff - 360.0;
                    }
                    else if (diff < -180.0)
                    {
                        diff += 360.0;
                    }

                    if (Math.Abs(diff) < 0.0001)
                    {
                        iii = 99;
                    }
                }
                MonDeg = oAstro.CalcDegree(2, ld);
                apr = Astronomy.Modulo((double)(MonDeg - SunDeg), 360.0);
                double fday = ld;
                // As in the other overloads, this can leave workInt8 at 1 for later calls.
                if ((this.workInt8 == 0) && (apr < 30.0))
                {
                    this.workDouble1 = Astronomy.Modulo((double)(this.workDouble1 + 30.0), 360.0);
                    diff = (double)-30.0;
                    for (int iii = 1; iii <= 10; iii++)
                    {
                        ld = ld - ((diff * 365.2564) / 360.0);
                        SunDeg = oAstro.CalcDegree(1, ld);

                        diff = (double)(SunDeg - this.workDouble1);
                        if (diff > 180.0)
                        {
                            diff = diff - 360.0;
                        }
                        else if (diff < (-180.0))
                        {
                            diff += 360.0;
                        }

                        if (Math.Abs(diff) < 0.0001)
                        {
                            iii = 99;
                        }
                    }
                    MonDeg = oAstro.CalcDegree(2, ld);
                    diff = (double)(Astronomy.Modulo((double)(MonDeg - SunDeg), 360.0));
                    if (diff < 60.0)
                    {
                        this.workInt8 = 1;
                    }
                }
                this.workDouble1 = 12 * (this.workInt4 - 1) - 180 * (this.workInt9 - 1);
                if (GlobalFunction.OptCalanderMode != 6)
                {
                    this.workDouble1 = 12 * (this.workInt4 - 1) + 180 * (this.workInt9 - 1);
                }

                // Same unwrapped first step, with a further 360 subtracted when workInt8 is 2.
                diff = (double)(apr - this.workDouble1 - 360.0);
                if (this.workInt8 == 2)
                {
                    diff -= 360;
                }
                ld = fday;
                for (int iii = 1; iii <= 10; iii++)
                {
                    ld = (double)(ld - ((diff * 29.53) / 360.0));
                    SunDeg = oAstro.CalcDegree(1, ld);

                    MonDeg = oAstro.CalcDegree(2, ld);

                    diff = (double)(-Astronomy.Modulo((double)(SunDeg - MonDeg), (double)360.0) - this.workDouble1);

                    if (diff > 180.0)
                    {
                        diff = diff - 360.0;
                    }
                    else if (diff < -180.0)
                    {
                        diff = (double)(diff + 360);
                    }

                    if (Math.Abs(diff) < 0.0001)
                    {
                        iii = 99;
                    }
                }
            }
            catch (Exception pexp) { }

            // MyDays1 is ld plus one, without the SunRise step the DtType overloads apply. If an
            // exception comes before ld is first computed, MyDays1 is 1.0; otherwise it is one
            // more than the last ld reached.
            MyDays1 = ld + 1.0;
        } //CalendarLunarToGregorian

        /// <summary>
        /// Returns the FindFestivals count for lunar month pCalendarMah around piday, plus the
        /// month's first and last dates. The count is 0, with empty tables and default dates, when
        /// piday's noon sunrise falls outside the TransitHeader range; exceptions are rethrown to
        /// the caller.
        /// </summary>
        public int PanchangMahWise(DtType piday, string PanchangFestivals, out Hashtable strFestival, out Hashtable strDate, out Hashtable strFestivalEventVal, out Hashtable strFestivalType, out Hashtable strFestivalVaar, out DtType pStartDate, out DtType pEndDate, int pCalendarMah, byte langcode)
        {
            Astronomy oAstro;
            double Sday, Eday, lday;
            string sql;
            double datacount = 0;
            strFestival = new Hashtable();
            strDate = new Hashtable();
            pStartDate = new DtType();
            pEndDate = new DtType();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();
            // workTable3 is replaced with a new nine-column table on every call; only its schema
            // is set here.
            workTable3 = new DataTable();
            DataColumnCollection DataColumns = workTable3.Columns;
            DataColumn[] dc = new DataColumn[]{
                       new DataColumn("GroupID",typeof(System.Int32)),
                       new DataColumn("GroupName", typeof(System.String)),
                       new DataColumn("Day", typeof(System.Int32)),
                       new DataColumn("Month", typeof(System.Int32)),
                       new DataColumn("Year", typeof(System.Int32)),
                       new DataColumn("Vaar", typeof(System.Int32)),
                       new DataColumn("FestName", typeof(System.String)),
                       new DataColumn("Rule", typeof(System.String)),
                       new DataColumn("Type", typeof(System.String))
            };
            DataColumns.AddRange(dc);
            int count = 0;
            try
            {
                TmType pTm = new TmType();
                pTm.StrToTmType("12:00:00");
                oAstro = new Astronomy();
                double day = oAstro.SunRise(oAstro.Days(piday, pTm));
                sql = "Select StartDate from TransitHeader";
                // StartDate and EndDate from TransitHeader bound the usable range, and each is
                // compared as its SunRise value.
                Sday = Convert.ToDouble(DBModule.GetExecuteScalar(sql, "LeoMaster", true));
                Sday = oAstro.SunRise(Sday);
                if (day < Sday)
                {
                    return count;
                }
                sql = "Select EndDate from TransitHeader";
                Eday = Convert.ToDouble(DBModule.GetExecuteScalar(sql, "LeoMaster", true));
                Eday = oAstro.SunRise(Eday);
                if (day > Eday)
                {
                    return count;
                }
                // Sub-events are filled only after the range checks pass.
                FillSubEvents(PanchangFestivals, langcode);

                DtType pDt1;
                DtType pDt2;
                pDt1 = new DtType();
                pDt2 = new DtType();
                int samvat, sudi;
                DateTime TDate1, TDate2, NewDate1, NewDate2;
                TDate1 = new DateTime();
                TDate2 = new DateTime();
                NewDate1 = new DateTime();
                NewDate2 = new DateTime();
                // Lmt1 is derived from Lmt: 12964 minus 2000 gives 10964.
                GlobalFunction.Lmt = 12964.0;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
                // piday's Samvat and Saka seed workInt6 and workInt5, and workInt4 at 1 with
                // workInt9 at 2 selects the target for the month's first day.
                GetSamvat(piday, out samvat, out sudi);

                workInt5 = sudi;
                workInt6 = samvat;
                workInt4 = 1;
                workInt9 = 2;
                workInt3 = pCalendarMah;
                pDt1 = CalendarLunarToGregorian(workInt3);
                // Building a DateTime throws on an invalid day, and that exception reaches the
                // rethrowing catch.
                TDate1 = new DateTime(pDt1.Year, pDt1.Month, pDt1.Day);
                pDt1.StrToDtType(TDate1.ToString("dd/MM/yyyy"));

                // GetSamvat is asked again 20 days into the month, so the search for the next
                // month's start uses the values that hold inside this month.
                TDate2 = new DateTime(pDt1.Year, pDt1.Month, pDt1.Day);
                TDate2 = TDate2.AddDays(20);
                pDt1.StrToDtType(TDate2.ToString("dd/MM/yyyy"));

                GetSamvat(pDt1, out samvat, out sudi);

                workInt5 = sudi;
                workInt6 = samvat;
                workInt4 = 1;
                workInt9 = 2;
                // pCalendarMah + 1 can be 13, which the converter wraps to 1 in workInt3.
                workInt3 = pCalendarMah + 1;
                pDt1 = CalendarLunarToGregorian(workInt3);
                TDate2 = new DateTime(pDt1.Year, pDt1.Month, pDt1.Day);
                // The day before the next month's start is taken as a provisional end of this
                // month.
                TDate2 = TDate2.AddDays(-1);
                pDt1.StrToDtType(TDate2.ToString("dd/MM/yyyy"));

                // CalcPurnimantaCalendar runs on that day, then the date-based overload runs with
                // pNextMonth 0 and workInt3 as it stands after this call.
                CalcPurnimantaCalendar(pDt1, pTm);
                pDt1 = CalendarLunarToGregorian(pDt1, workInt3, 0);

                int pCalendarTithi = workInt4;
                // If workInt4 is 15 the date stands as the end; otherwise the end is pushed
                // forward below.
                if (workInt4 == 15)
                {
                    TDate2 = new DateTime(pDt1.Year, pDt1.Month, pDt1.Day);
                }
                else
                {
                    // The number remaining to 15 gives a lookahead sunrise, where the 12-degree
                    // segment of Modulo(moon1 - earth, 360) is taken. The correction (workInt4 - 1
                    // + remaining - segment) modulo 15 reduces to 14 minus the segment, shifted
                    // into -7..7. For example, workInt4 10 leaves 5: segment 13 gives +1 and adds
                    // 6 days, while segment 15 gives -1 and adds 4.
                    pCalendarTithi = 15 - workInt4;
                    datacount = oAstro.Days(pDt1, pTm);
                    lday = oAstro.SunRise(datacount + pCalendarTithi);
                    workDouble1 = (int)(Astronomy.Modulo(oAstro.moon1(lday) - oAstro.earth(lday), 360.0) / 12.0);
                    workDouble1 = Astronomy.Modulo(workInt4 - 1 + pCalendarTithi - workDouble1, 15.0);
                    if (workDouble1 > 7)
                    {
                        workDouble1 -= 15;
                    }
                    pDt1.Day = pDt1.Day + (pCalendarTithi + (int)workDouble1);
                    // A +1 correction is rechecked at the new day's sunrise, and any positive
                    // result steps back one day.
                    if (workDouble1 == 1)
                    {
                        datacount = oAstro.Days(pDt1, pTm);
                        lday = oAstro.SunRise(datacount);
                        workDouble1 = (int)(Astronomy.Modulo(oAstro.moon1(lday) - oAstro.earth(lday), 360.0) / 12.0);
                        workDouble1 = Astronomy.Modulo(workInt4 - 1 + pCalendarTithi - workDouble1, 15.0);
                        if (workDouble1 > 0)
                        {
                            pDt1.Day--;
                        }
                    }
                    // The addition can push Day past the month's length, so Day, Month and Year go
                    // through NormalDate before the DateTime is built.
                    GlobalFunction.NormalDate(ref pDt1.Day, ref pDt1.Month, ref pDt1.Year);
                    TDate2 = new DateTime(pDt1.Year, pDt1.Month, pDt1.Day);
                }
                // Two days of margin on each side form the window given to FillBinaryData and
                // FindFestivals, while pStartDate and pEndDate report the month itself.
                NewDate1 = TDate1.AddDays(-2);
                NewDate2 = TDate2.AddDays(2);

                pDt1.Day = NewDate1.Day;
                pDt1.Month = NewDate1.Month;
                pDt1.Year = NewDate1.Year;

                pDt2.Day = NewDate2.Day;
                pDt2.Month = NewDate2.Month;
                pDt2.Year = NewDate2.Year;

                FillBinaryData(pDt1, pDt2);
                pStartDate.StrToDtType(TDate1.ToString("dd/MM/yyyy"));
                pEndDate.StrToDtType(TDate2.ToString("dd/MM/yyyy"));

                // pDt1 now holds the widened start date, and the unwidened month bounds are passed
                // as TDate1 and TDate2.
                count = FindFestivals(ref piday, out strFestival, out strDate, out strFestivalEventVal, out strFestivalType, out strFestivalVaar, langcode, ref pDt1, NewDate1, NewDate2, TDate1, TDate2);
            }
            catch (Exception pexp) { throw; }
            return count;
        }//Panchang_MahWise

        /// <summary>
        /// Returns the FindFestivals count for the window between the two dates the converter gives
        /// for month 1 of pSamvat, plus that window's start. The count is 0 when the start's noon
        /// sunrise lies outside the TransitHeader range; exceptions are rethrown.
        /// </summary>
        public int PanchangSamvatWise(string PanchangFestivals, out Hashtable strFestival, out Hashtable strDate, out Hashtable strFestivalEventVal, out Hashtable strFestivalType, out Hashtable strFestivalVaar, out DtType pStartDate, int pSamvat, byte langcode)
        {
            Astronomy oAstro;

            strFestival = new Hashtable();
            strDate = new Hashtable();
            pStartDate = new DtType();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();
            workTable3 = new DataTable();
            DataColumnCollection dataColumns = workTable3.Columns;
            DataColumn[] datacol = new DataColumn[]{
                       new DataColumn("GroupID",typeof(System.Int32)),
                       new DataColumn("GroupName", typeof(System.String)),
                       new DataColumn("Day", typeof(System.Int32)),
                       new DataColumn("Month", typeof(System.Int32)),
                       new DataColumn("Year", typeof(System.Int32)),
                       new DataColumn("Vaar", typeof(System.Int32)),
                       new DataColumn("FestName", typeof(System.String)),
                       new DataColumn("Rule", typeof(System.String)),
                       new DataColumn("Type", typeof(System.String))
            };
            dataColumns.AddRange(datacol);
            int count = 0;
            try
            {
                TmType TTime = new TmType();
                TTime.StrToTmType("12:00:00");
                oAstro = new Astronomy();

                GlobalFunction.Lmt = 12964.0;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
                // workInt9, workInt3 and workInt4 all at 1 give a target of 0 in both modes for
                // the window's start.
                this.workInt6 = pSamvat;
                this.workInt9 = 1;
                workInt3 = 1;
                workInt4 = 1;
                DtType pDt = CalendarLunarToGregorian(workInt3);
                DtType pDt2 = new DtType();
                GlobalFunction.NormalDate(ref pDt.Day, ref pDt.Month, ref pDt.Year);
                DateTime aDate = new DateTime();
                DateTime bDate = new DateTime();
                DateTime NewDate1 = new DateTime();
                DateTime NewDate2 = new DateTime();
                // The range check uses the computed start date, whereas PanchangMahWise checks its
                // input date.
                double day = oAstro.SunRise(oAstro.Days(pDt, TTime));
                string sql = "Select StartDate from TransitHeader";
                double Sday = Convert.ToDouble(DBModule.GetExecuteScalar(sql, "LeoMaster", true));
                Sday = oAstro.SunRise(Sday);
                if (day < Sday)
                {
                    return count;
                }
                sql = "Select EndDate from TransitHeader";
                double Eday = Convert.ToDouble(DBModule.GetExecuteScalar(sql, "LeoMaster", true));
                Eday = oAstro.SunRise(Eday);
                if (day > Eday)
                {
                    return count;
                }
                aDate = new DateTime(pDt.Year, pDt.Month, pDt.Day);
                // The second conversion reuses workInt6 and workInt3 from the first, along with
                // any workInt8 the first set. With workInt4 at 15 and workInt9 at 2, the target is
                // -12 in mode 6 and 348 otherwise.
                workInt9 = 2;
                workInt4 = 15;
                pDt = CalendarLunarToGregorian(workInt3);
                GlobalFunction.NormalDate(ref pDt.Day, ref pDt.Month, ref pDt.Year);
                bDate = new DateTime(pDt.Year, pDt.Month, pDt.Day);


                // Two days of margin on each side, as in PanchangMahWise.
                NewDate1 = aDate.AddDays(-2);
                NewDate2 = bDate.AddDays(2);

                pDt.Day = NewDate1.Day;
                pDt.Month = NewDate1.Month;
                pDt.Year = NewDate1.Year;

                pDt2.Day = NewDate2.Day;
                pDt2.Month = NewDate2.Month;
                pDt2.Year = NewDate2.Year;

                // Here sub-events are filled only after both conversions and the range check.
                FillSubEvents(PanchangFestivals, langcode);
                FillBinaryData(pDt, pDt2);
                pStartDate.StrToDtType(aDate.ToString("dd/MM/yyyy"));
                DtType pDt1 = new DtType();
                // pDt1, the unwidened start, goes in the slot where PanchangMahWise passes its
                // input date, and pDt, holding the widened start, goes by reference after
                // langcode.
                pDt1.StrToDtType(aDate.ToString("dd/MM/yyyy"));

                count = FindFestivals(ref pDt1, out strFestival, out strDate, out strFestivalEventVal, out strFestivalType, out strFestivalVaar, langcode, ref pDt, NewDate1, NewDate2, aDate, bDate);

            }
            catch (Exception pxp) { throw; }

            return count;
        } //Panchang_samvatwise...
    }
}
