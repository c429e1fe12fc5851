/*
 * Computes, for one day, one month or one year from a requested date, the dates on which
 * configured event groups fall, and returns them as five parallel hashtables keyed 0, 1, 2 and so
 * on. The single method first checks the requested day against StartDate and EndDate in
 * TransitHeader. It then calls FillSubEvents and FillBinaryData, and after that reads workText1,
 * workTable1 and DTBinaryFile. For each event it turns DTBinaryFile rows with Tithi 2 into a time
 * span through CalculateTransit, and compares that span with a window picked by the event's
 * SpecialRule, stepping day by day until one case settles a date. Settled dates collect in
 * workTable3 and are then copied, sorted and de-duplicated, into the outputs, while class fields,
 * GlobalFunction values and the location context are written along the way.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace DallaRa
{
  public partial class Panchang
  {
    /// <summary>
    /// Returns the number of entries placed in the output tables, which is also the next unused
    /// key. pMonthYearFlag 1 means a month and 2 means a year, both starting on the 1st. Any other
    /// value means the single day piday, although a flag of 3 or more still moves that day to the
    /// 1st. langcode is passed only to FillSubEvents.
    /// </summary>
    public int PanchangMuslimCalendar_1(DtType piday, string PanchangFestivals, byte pMonthYearFlag,
                                        out Hashtable strFestival, out Hashtable strDate,
                                        out Hashtable strFestivalEventVal, out Hashtable strFestivalType,
                                        out Hashtable strFestivalVaar, byte langcode)
    {
      var oAstro = new Astronomy();
      double dStartdate;
      string sql = "";
      Double dendDate;
      int i;

      // The outputs are created before any early return, so callers always get non-null, possibly
      // empty, tables.
      strFestival = new Hashtable();
      strDate = new Hashtable();
      strFestivalEventVal = new Hashtable();
      strFestivalType = new Hashtable();
      strFestivalVaar = new Hashtable();

      // workTable3 is rebuilt on every call and collects one row per settled date before the final
      // copy loop. FestName, Rule and Type are string columns but are filled with numbers, so the
      // copy loop reads them back through ToString.
      workTable3 = new DataTable();
      DataColumnCollection columns = workTable3.Columns;
      var columnArray = new DataColumn[9];
      columnArray[0] = new DataColumn("GroupID", typeof(int));
      columnArray[1] = new DataColumn("GroupName", typeof(string));
      columnArray[2] = new DataColumn("Day", typeof(int));
      columnArray[3] = new DataColumn("Month", typeof(int));
      columnArray[4] = new DataColumn("Year", typeof(int));
      columnArray[5] = new DataColumn("Vaar", typeof(int));
      columnArray[6] = new DataColumn("FestName", typeof(string));
      columnArray[7] = new DataColumn("Rule", typeof(string));
      columnArray[8] = new DataColumn("Type", typeof(string));
      columns.AddRange(columnArray);

      // i only grows in the final copy loop, so every return before that loop yields 0.
      i = 0;
      try
      {
        TmType oRise;
        oRise = new TmType();
        // Noon is the time of day used for every oAstro.Days conversion in this method, so each
        // day number here refers to midday of its date.
        oRise.StrToTmType("12:00:00");

        Double Date;

        // The requested day is reduced to its sunrise value so it can be compared with the
        // TransitHeader bounds, which are reduced the same way.
        Date = oAstro.SunRise(oAstro.Days(piday, oRise));

        sql = "Select StartDate from TransitHeader";
        // The lower bound comes from the LeoMaster database. A requested day whose sunrise is
        // earlier returns 0 with empty tables.
        dStartdate = Convert.ToDouble(DBModule.GetExecuteScalar(sql, "LeoMaster", true));
        dStartdate = oAstro.SunRise(dStartdate);

        if (Date < dStartdate)
        {
          return i;
        }

        sql = "Select EndDate from TransitHeader";
        // The upper bound is treated the same way: a requested day after it also returns 0.
        dendDate = Convert.ToDouble(DBModule.GetExecuteScalar(sql, "LeoMaster", true));
        dendDate = oAstro.SunRise(dendDate);

        if (Date > dendDate)
        {
          return i;
        }
        else
        {
          // FillSubEvents runs before workText1 and workTable1 are read further down.
          FillSubEvents(PanchangFestivals, langcode);

          var ichkday = new DtType();
          var strart_Date = new DateTime();
          var end_Date = new DateTime();
          var pntend_date = new DateTime();
          var pntst_date = new DateTime();
          GlobalFunction.Lmt = 12964.0;
          // These two GlobalFunction values are set for the whole process, with Lmt1 always 2000
          // below Lmt (10964.0 here).
          GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;

          ichkday.Day = piday.Day;
          if (pMonthYearFlag >= 1)
            ichkday.Day = 1;
          ichkday.Month = piday.Month;
          ichkday.Year = piday.Year;
          // The loaded range is padded by two days on each side. From 01/03/2024 the start is
          // 28/02/2024, and flag 1 gives an end of 01/04/2024 plus 2, which is 03/04/2024.
          strart_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(-2);
          if (pMonthYearFlag == 1)
            end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(2);
          else if (pMonthYearFlag == 2)
            end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(2);
          else
          {
            end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(2);
          }

          // pntst_date and pntend_date bound the reporting window. Flag 1 from 01/03/2024 gives
          // 01/03/2024 to 31/03/2024, and flag 2 gives 01/03/2024 to 28/02/2025. Any other flag
          // gives a single day. A settled date outside this window is not recorded.
          pntst_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
          if (pMonthYearFlag == 1)
            pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(-1);
          else if (pMonthYearFlag == 2)
            pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(-1);
          else
          {
            pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
          }

          // ichkday now holds the padded start, and icKundal below holds the padded end.
          // FillBinaryData loads that range before DTBinaryFile is queried.
          ichkday.Day = strart_Date.Day;
          ichkday.Month = strart_Date.Month;
          ichkday.Year = strart_Date.Year;

          var icKundal = new DtType();
          icKundal.Day = end_Date.Day;
          icKundal.Month = end_Date.Month;
          icKundal.Year = end_Date.Year;

          FillBinaryData(ichkday, icKundal);

          strFestival = new Hashtable();
          strDate = new Hashtable();
          strFestivalEventVal = new Hashtable();
          strFestivalType = new Hashtable();
          oRise.StrToTmType("12:00:00");
          DataRow dr;

          var strEvent = string.Empty;


          var rtime = new TmType();

          DataRow[] evn;
          DataRow[] dr1, reference1;

          string[] spRule = null;
          // workText1 holds comma-separated group ids. Each id is pasted straight into a DataTable
          // filter expression on GroupID.
          string[] ft = workText1.Split(',');

          var Mid_Mu = 0d;
          var SR_Mu = 0d;
          var Mid_Mu_End = 0d;
          var SR_Mu_End = 0d;
          var SR = 0d;
          var SS = 0d;
          var SR_End = 0d;
          var SS_End = 0d;
          var ThisTime = 0d;
          var ThisTime_End = 0d;
          var Moon_Rise = 0d;
          var Moon_Rise_End = 0d;
          var Sun_Rise = 0d;

          // Reset for each event row. It becomes true at the first settled date whose srcnt modulo
          // 12 is 0. Until then no row is recorded for that event, and once it is true the
          // re-anchoring branch cannot run again.
          var IsNeemeshat_Mahu_Occur = false;

          // A Place value is split on the three-character separator "*#*"; the parts at index 2, 3
          // and 4 are used.
          string[] strSplitter = {"*#*"}, splitt;
          var Srcount = 0;
          var Srcountd = 0;
          var Srcounts = 0;
          var SR_tith = 0.0;
          var srcnt = 0;


          var tmpTime = 0d;
          var start_Date = 0.0;
          var end_date = 0.0;

          // binaryRowIndex is a class field reset here before the event loop.
          binaryRowIndex = 0;
          strEvent = "";

         

          foreach (string s in ft)
          {
            // Event rows of one group are handled in ascending EventVal order.
            evn = workTable1.Select("GroupID=" + s, "EventVal ASC");

            for (var kp = 0; kp < evn.Length; kp++)
            {
              end_date = Convert.ToDouble(evn[kp].ItemArray[4]);
              Convert.ToInt32(Math.Floor(end_date/100));
              Convert.ToInt32(end_date%100);

              // start_Date is always 2 here. That makes the DTBinaryFile filter Tithi=2, gives
              // end_date 24 for the first CalculateTransit call and gives 36 for the second.
              start_Date = 2;
              spRule = new[] { "" };
              Srcount = 0;
              Srcountd = 0;
              Srcounts = 0;
              end_date = 0;

              // A non-empty Place must split into at least five parts. Fewer parts throw, the
              // outer catch takes over, and the method returns 0.
              if (evn[kp]["Place"].ToString() != "")
              {
                string pal = evn[kp]["Place"].ToString();
                splitt = pal.Split(strSplitter, StringSplitOptions.None);

                // The location context set here stays in force for this event's whole search and
                // is put back after it.
                SetLocationContext(splitt[2], splitt[3], splitt[4]);
              }

              // SpecialRule is comma-separated. Part 0 names the window keyword, part 1 sets
              // Srcountd, part 2 sets Srcount and part 3 sets Srcounts. For example, "D2,3,,1"
              // uses D2 with Srcountd 3, Srcount left at 0 and a one-day offset of 1.
              if (evn[kp]["SpecialRule"].ToString() != "")
              {
                string spe = evn[kp]["SpecialRule"].ToString();
                spRule = spe.Split(',');
              }

              IsNeemeshat_Mahu_Occur = false;

              // Runs once per event row. It repeats only when a date with modulo 0 has re-anchored
              // the window and reloaded DTBinaryFile, and since IsNeemeshat_Mahu_Occur then stays
              // true, it repeats at most once.
              while (true)
              {
                var IsRestart = false;
                end_date = start_Date*12;

                // The match is rounded down with Math.Floor, but start_Date is always 2, so the
                // filter is always Tithi=2. Rows are ordered by SRDays first.
                dr1 = DTBinaryFile.Select("Tithi=" + Convert.ToInt32(Math.Floor(start_Date)),
                                          "SRDays ASC,Mah ASC,Tithi ASC,Vaar ASC");

                if (dr1.Length > 0)
                {
                  for (var p = 0; p < dr1.Length; p++)
                  {
                    Srcountd = 0;
                    Srcounts = 0;
                    Srcount = 0;
                    // srcnt points at the row just before this match in SrNo order, which supplies
                    // the starting day.
                    srcnt = Convert.ToInt32(dr1[p]["SrNo"]) - 1;


                    reference1 = DTBinaryFile.Select("SrNo=" + (srcnt));


                    if (reference1.Length > 0)
                    {
                      SR_tith = Convert.ToDouble(reference1[0]["SRDays"]);
                      // ichkday moves to the date of the preceding row's SRDays.
                      ichkday.NumToDateType(SR_tith);

                      var i11 = 0;
                      var iPos = 0;
                      // Skips a run of matches with consecutive SrNo so it is handled once. With
                      // SrNo 41, 42, 43, 50 and p at 0, srcnt starts at 40. The walk accepts 41,
                      // 42 and 43, then stops at 50 because it expects 44. srcnt becomes 43 and p
                      // becomes 2, so the next pass handles 50.
                      for (var k = p; k < dr1.Length; k++)
                      {
                        i11++;
                        if (Convert.ToInt32(dr1[k]["SrNo"]) != srcnt + i11) break;
                        iPos = k;
                      }
                      srcnt = Convert.ToInt32(dr1[iPos]["SrNo"]);
                      p = iPos;
                      // reference1 now holds the last row of the run. Only its presence is checked
                      // below.
                      reference1 = DTBinaryFile.Select("SrNo=" + (srcnt));
                    }

                    if (reference1.Length > 0)
                    {
                      SR_tith = Convert.ToDouble(reference1[0]["SRDays"]);
                      // The SRDays value just read is replaced at once. The start point is noon of
                      // the day that ichkday took from the preceding row.
                      SR_tith = oAstro.Days(ichkday, oRise);
                      // CalculateTransit with 24 gives the start of the span. Its date becomes the
                      // first candidate day.
                      SR_tith = CalculateTransit(SR_tith, end_date, 3, 1);
                      ichkday.NumToDateType(SR_tith);

                      // The end of the span uses boundary 36, which is end_date plus 12, and is
                      // searched from the span start.
                      SR_End = CalculateTransit(SR_tith, (end_date + 12), 3, 1);

                      // Steps the candidate day forward until the span and the rule window meet in
                      // case A or B, or until no case applies. Case C is the only one that loops.
                      while (true)
                      {
                        if (spRule.Length > 0 && spRule[0] != "")
                        {
                          string[] tmpRule;

                          // workDouble3 is a class field holding the candidate day's sunrise. The
                          // numeric "+" rules below also build their offset on it.
                          workDouble3 = oAstro.SunRise(oAstro.Days(ichkday, oRise));
                          SR = workDouble3;
                          // Sun_Rise is SunRise evaluated 1.5 days past SR, and SS_End is SunSet
                          // one day past SS. These are the end-side counterparts used by the
                          // rules.
                          Sun_Rise = oAstro.SunRise(workDouble3 + 1.5);

                          ThisTime = oAstro.SunSet(oAstro.Days(ichkday, oRise));
                          SS = ThisTime;
                          SS_End = oAstro.SunSet((ThisTime) + 1);

                          // Each of these values is a fifteenth of a day or night span, turned
                          // from hours into a fraction of a day by dividing by 24. With SR at 6:00
                          // and SS at 18:00, Mid_Mu is 12/15 = 0.8 hours, about 0.0333 days, and
                          // Mid_Mu_End is (6 - 18 + 24)/15, also 0.8 hours.
                          Mid_Mu = ((oAstro.TimeNum(SS) - oAstro.TimeNum(SR))/15)/24;
                          Mid_Mu_End = ((oAstro.TimeNum(SR) - oAstro.TimeNum(SS) + 24)/15)/24;
                          SR_Mu = ((oAstro.TimeNum(SS_End) - oAstro.TimeNum(Sun_Rise))/15)/24;
                          SR_Mu_End = ((oAstro.TimeNum(Sun_Rise) - oAstro.TimeNum(SS_End) + 24)/15)/24;

                          // A keyword matching none of the branches leaves tmpTime at SR and
                          // ThisTime_End at whatever it held before.
                          tmpTime = SR;

                          if (spRule[0] == "SR")
                          {
                            ThisTime_End = oAstro.SunRise((tmpTime) + 1.5);
                          }
                          else if (spRule[0] == "SS")
                          {
                            tmpTime = SS;
                            ThisTime_End = oAstro.SunSet((tmpTime) + 1);
                          }
                          else if (spRule[0] == "N")
                          {
                            // Removes SR's own hour count from SR and adds half a day. If
                            // NumToHours gives 6, the window starts at SR + 0.5 - 0.25, which is
                            // SR + 0.25.
                            tmpTime = (SR + 0.5 - oRise.NumToHours(SR)/24);
                            ThisTime_End = tmpTime + 1;
                          }
                          else if (spRule[0] == "Mid")
                          {
                            // Same as N but adds a whole day: with 6 hours the window starts at SR
                            // + 0.75 and ends one day later.
                            tmpTime = (SR + 1 - oRise.NumToHours(SR)/24);
                            ThisTime_End = tmpTime + 1;
                          }
                          else if (spRule[0] == "MR")
                          {
                            // icKundal is reused here as scratch for the next day's moonrise. Its
                            // padded end value is only needed by FillBinaryData calls.
                            rtime = oAstro.MoonRise(ichkday);
                            tmpTime = oAstro.Days(ichkday, rtime);
                            icKundal.NumToDateType((tmpTime) + 1);
                            rtime = oAstro.MoonRise(icKundal);
                            ThisTime_End = oAstro.Days(icKundal, rtime);
                          }
                          else if (spRule[0] == "MS")
                          {
                            rtime = oAstro.MoonSet(ichkday);
                            tmpTime = oAstro.Days(ichkday, rtime);
                            icKundal.NumToDateType((tmpTime) + 1);
                            rtime = oAstro.MoonSet(icKundal);
                            ThisTime_End = oAstro.Days(icKundal, rtime);
                          }
                          else if (spRule[0] == "D1")
                          {
                            // D1 to D5 start 3, 6, 9, 12 or 15 daytime fifteenths after SR and end
                            // 0 to 12 fifteenths after Sun_Rise. With Mid_Mu 0.0333, D2 starts at
                            // SR + 0.2 days.
                            tmpTime = (SR + 3*Mid_Mu);
                            ThisTime_End = Sun_Rise;
                          }
                          else if (spRule[0] == "D2")
                          {
                            tmpTime = (SR + 6*Mid_Mu);
                            ThisTime_End = Sun_Rise + 3*SR_Mu;
                          }
                          else if (spRule[0] == "D3")
                          {
                            tmpTime = (SR + 9*Mid_Mu);
                            ThisTime_End = Sun_Rise + 6*SR_Mu;
                          }
                          else if (spRule[0] == "D4")
                          {
                            tmpTime = (SR + 12*Mid_Mu);
                            ThisTime_End = Sun_Rise + 9*SR_Mu;
                          }
                          else if (spRule[0] == "D5")
                          {
                            tmpTime = (SR + 15*Mid_Mu);
                            ThisTime_End = Sun_Rise + 12*SR_Mu;
                          }
                          else if (spRule[0] == "N1")
                          {
                            // N1 to N5 mirror D1 to D5, counting night fifteenths from SS and
                            // SS_End.
                            tmpTime = SS + 3*Mid_Mu_End;
                            ThisTime_End = SS_End;
                          }
                          else if (spRule[0] == "N2")
                          {
                            tmpTime = SS + 6*Mid_Mu_End;
                            ThisTime_End = SS_End + 3*SR_Mu_End;
                          }
                          else if (spRule[0] == "N3")
                          {
                            tmpTime = SS + 9*Mid_Mu_End;
                            ThisTime_End = SS_End + 6*SR_Mu_End;
                          }
                          else if (spRule[0] == "N4")
                          {
                            tmpTime = SS + 12*Mid_Mu_End;
                            ThisTime_End = SS_End + 9*SR_Mu_End;
                          }
                          else if (spRule[0] == "N5")
                          {
                            tmpTime = SS + 15*Mid_Mu_End;
                            ThisTime_End = SS_End + 12*SR_Mu_End;
                          }
                          else if (spRule[0] == "N Mu")
                          {
                            // N Mu is 8 daytime fifteenths after SR, ending 7 after Sun_Rise. Mid
                            // Mu mirrors it from sunset.
                            tmpTime = SR + 8*Mid_Mu;
                            ThisTime_End = Sun_Rise + 7*SR_Mu;
                          }
                          else if (spRule[0] == "Mid Mu")
                          {
                            tmpTime = SS + 8*Mid_Mu_End;
                            ThisTime_End = SS_End + 7*SR_Mu_End;
                          }
                          else if (spRule[0].Contains("+"))
                          {
                            if (!spRule[0].EndsWith("Mu"))
                            {
                              tmpRule = spRule[0].Split('+');
                              tmpTime = (workDouble3 + Convert.ToDouble(Convert.ToDouble(tmpRule[1])*0.4)/24);
                              ThisTime_End = tmpTime + 1;
                            }
                            else
                            {
                              // "SR+4 Mu" splits to "4 Mu", then to "4", giving SR + 4*Mid_Mu. A
                              // Mu form with any other prefix changes no time.
                              if (spRule[0].StartsWith("SR+"))
                              {
                                tmpRule = spRule[0].Split('+');
                                string[] VvtSlit = tmpRule[1].Split(' ');

                                tmpTime = SR + (Convert.ToDouble(VvtSlit[0])*Mid_Mu);
                                ThisTime_End = Sun_Rise + (Convert.ToDouble(VvtSlit[0])*SR_Mu);
                              }
                              else if (spRule[0].StartsWith("SS+"))
                              {
                                tmpRule = spRule[0].Split('+');
                                string[] VvtSlit = tmpRule[1].Split(' ');
                                tmpTime = SS + (Convert.ToDouble(VvtSlit[0])*Mid_Mu_End);
                                ThisTime_End = SS_End + (Convert.ToDouble(VvtSlit[0])*SR_Mu_End);
                              }
                            }
                          }
                        }
                        else
                        {
                          // With no SpecialRule the window runs from the candidate day's sunrise
                          // to the SunRise value 1.5 days later.
                          tmpTime = oAstro.SunRise(oAstro.Days(ichkday, oRise));
                          ThisTime_End = oAstro.SunRise(tmpTime + 1.5);
                        }


                        // The counts are parsed again on each pass. A part that is not an integer
                        // throws into the outer catch.
                        if (spRule.Length >= 2 && spRule[1] != "")
                        {
                          Srcountd = Convert.ToInt32(spRule[1]);
                        }
                        if (spRule.Length >= 3 && spRule[2] != "")
                        {
                          Srcount = Convert.ToInt32(spRule[2]);
                        }
                        if (spRule.Length >= 4 && spRule[3] != "")
                        {
                          Srcounts = Convert.ToInt32(spRule[3]);
                        }


                        // Case A: the span starts before the window starts and ends before the
                        // window ends. The date is the candidate day shifted by Srcounts.
                        if (SR_tith < tmpTime && SR_End < ThisTime_End)
                        {
                          end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                          end_Date = end_Date.AddDays(Srcounts);

                          // ichkday is rewritten through a "dd/MM/yyyy" string, so every later
                          // calculation uses the shifted date.
                          ichkday.StrToDtType(end_Date.ToString("dd/MM/yyyy"));
                          // A date outside the reporting window ends the search for this match
                          // without a row.
                          if (pntst_date.CompareTo(end_Date) > 0 || pntend_date.CompareTo(end_Date) < 0)
                            break;

                          // Convert.ToInt32 rounds the quotient to the nearest integer rather than
                          // flooring it. Below, FestName is srcnt modulo 12 and Rule is srcnt
                          // divided by 12. For example, 17052 gives FestName 0 and Rule 1421.
                          srcnt = Convert.ToInt32(oAstro.Days(ichkday, oRise)/29.531) + 9 + 17040;
                          // At the first date with modulo 0, the reporting and loaded windows
                          // restart from this date instead of piday. DTBinaryFile is reloaded,
                          // this date is recorded, and IsRestart breaks out so that the outer loop
                          // queries the fresh data.
                          if (Convert.ToInt32(Astronomy.Modulo(srcnt, 12)) == 0 && !IsNeemeshat_Mahu_Occur)
                          {
                            IsNeemeshat_Mahu_Occur = true;

                            strart_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(-2);
                            if (pMonthYearFlag == 1)
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(2);
                            else if (pMonthYearFlag == 2)
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(2);
                            else
                            {
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(2);
                            }

                            pntst_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                            if (pMonthYearFlag == 1)
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(-1);
                            else if (pMonthYearFlag == 2)
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(-1);
                            else
                            {
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                            }


                            icKundal = new DtType();
                            icKundal.Day = end_Date.Day;
                            icKundal.Month = end_Date.Month;
                            icKundal.Year = end_Date.Year;

                            FillBinaryData(ichkday, icKundal);

                            dr = workTable3.NewRow();

                            dr["GroupID"] = evn[kp].ItemArray[0];
                            dr["GroupName"] = evn[kp].ItemArray[2].ToString();
                            // Takes the sunrise day number plus dZone/360 minus 1, modulo 7, and
                            // truncates it, so Vaar is an integer from 0 to 6.
                            dr["Vaar"] =
                              (int)
                              (Astronomy.Modulo(oAstro.SunRise(oAstro.Days(ichkday, oRise)) + GlobalFunction.ActiveSet.dZone/360 - 1,
                                            7));
                            dr["Day"] = ichkday.Day;
                            dr["Month"] = ichkday.Month;
                            dr["Year"] = ichkday.Year;
                            dr["FestName"] = Astronomy.Modulo(srcnt, 12);
                            dr["Rule"] = Convert.ToInt32(srcnt/12);
                            // Every row this method adds has Type 100.
                            dr["Type"] = 100;

                            workTable3.Rows.Add(dr);

                            IsRestart = true;
                            break;
                          }
                          else if (IsNeemeshat_Mahu_Occur && Convert.ToInt32(Astronomy.Modulo(srcnt, 12)) > 0)
                          {
                            dr = workTable3.NewRow();

                            dr["GroupID"] = evn[kp].ItemArray[0];
                            dr["GroupName"] = evn[kp].ItemArray[2].ToString();
                            dr["Vaar"] =
                              (int)
                              (Astronomy.Modulo(oAstro.SunRise(oAstro.Days(ichkday, oRise)) + GlobalFunction.ActiveSet.dZone/360 - 1,
                                            7));
                            dr["Day"] = ichkday.Day;
                            dr["Month"] = ichkday.Month;
                            dr["Year"] = ichkday.Year;
                            dr["FestName"] = Astronomy.Modulo(srcnt, 12);
                            dr["Rule"] = Convert.ToInt32(srcnt/12);
                            dr["Type"] = 100;

                            workTable3.Rows.Add(dr);

                            break;
                          }
                        }
                        else if (SR_tith < tmpTime && SR_End > ThisTime_End)
                        {
                          // Moon_Rise is how far the span starts before the window, and
                          // Moon_Rise_End is how far it runs past the window's end.
                          Moon_Rise = tmpTime - SR_tith;
                          Moon_Rise_End = SR_End - (ThisTime_End);

                          if (Srcountd == 0)
                          {
                            Srcountd = 1;
                          }
                          if (Srcountd > 2)
                          {
                            /* Function to find fason (Najmat) */
                            if (Srcountd == 3)
                            {
                              // Mode 3 picks the candidate day when the lead is larger, and the
                              // next day otherwise, including when the two are equal.
                              if (Moon_Rise > Moon_Rise_End)
                              {
                                Srcountd = 1;
                              }
                              else
                              {
                                Srcountd = 2;
                              }
                            }

                              /* Function To search in selected range starting from maximum Najmat */
                            else if (Srcountd == 4)
                            {
                              // Mode 4 picks the next day only when the lead is strictly smaller,
                              // so equal gaps give the candidate day.
                              if (Moon_Rise < Moon_Rise_End)
                              {
                                Srcountd = 2;
                              }
                              else
                              {
                                Srcountd = 1;
                              }
                            }
                              /* Function To search in selected range starting from Normal Najmat */
                            else if (Srcountd == 5)
                            {
                              // Mode 5 shifts the window back one step: three fifteenths for D and
                              // N rules, one for Mu and "+" rules. If the span still starts before
                              // that shifted window and the shifted end lies past the span's end,
                              // it keeps the candidate day; otherwise it takes the next day. Other
                              // keywords leave 5, giving an offset of 4 days.
                              if (spRule[0] == "D1" || spRule[0] == "D2" || spRule[0] == "D3" || spRule[0] == "D4" ||
                                  spRule[0] == "D5")
                              {
                                if ((tmpTime - (3*Mid_Mu) > SR_tith) && ((ThisTime_End) + (3*SR_Mu) > SR_End))
                                {
                                  Srcountd = 1;
                                }
                                else
                                {
                                  Srcountd = 2;
                                }
                              }
                              else if (spRule[0] == "N1" || spRule[0] == "N2" || spRule[0] == "N3" || spRule[0] == "N4" ||
                                       spRule[0] == "N5")
                              {
                                if ((tmpTime - (3*Mid_Mu_End) > SR_tith) && ((ThisTime_End) + (3*SR_Mu_End) > SR_End))
                                {
                                  Srcountd = 1;
                                }
                                else
                                {
                                  Srcountd = 2;
                                }
                              }
                              else if (spRule[0] == "N Mu" || spRule[0].StartsWith("SR+"))
                              {
                                if ((tmpTime - (Mid_Mu) > SR_tith) && ((ThisTime_End) + (SR_Mu) > SR_End))
                                {
                                  Srcountd = 1;
                                }
                                else
                                {
                                  Srcountd = 2;
                                }
                              }
                              else if (spRule[0] == "Mid Mu" || spRule[0].StartsWith("SS+"))
                              {
                                if ((tmpTime - (Mid_Mu_End) > SR_tith) && ((ThisTime_End) + (SR_Mu_End) > SR_End))
                                {
                                  Srcountd = 1;
                                }
                                else
                                {
                                  Srcountd = 2;
                                }
                              }
                              
                            }

                              /* Function To search in selected range starting from minimum Najmat */
                            else if (Srcountd == 6)
                            {
                              // Mode 6 uses the same shifted window with both comparisons
                              // reversed, and picks the next day only when both hold.
                              if (spRule[0] == "D1" || spRule[0] == "D2" || spRule[0] == "D3" || spRule[0] == "D4" ||
                                  spRule[0] == "D5")
                              {
                                if ((tmpTime - (3*Mid_Mu) < SR_tith) && ((ThisTime_End) + (3*SR_Mu) < SR_End))
                                {
                                  Srcountd = 2;
                                }
                                else
                                {
                                  Srcountd = 1;
                                }
                              }
                              else if (spRule[0] == "N1" || spRule[0] == "N2" || spRule[0] == "N3" || spRule[0] == "N4" ||
                                       spRule[0] == "N5")
                              {
                                if ((tmpTime - (3*Mid_Mu_End) < SR_tith) && ((ThisTime_End) + (3*SR_Mu_End) < SR_End))
                                {
                                  Srcountd = 2;
                                }
                                else
                                {
                                  Srcountd = 1;
                                }
                              }
                              else if (spRule[0] == "N Mu" || spRule[0].StartsWith("SR+"))
                              {
                                if ((tmpTime - (Mid_Mu) < SR_tith) && ((ThisTime_End) + (SR_Mu) < SR_End))
                                {
                                  Srcountd = 2;
                                }
                                else
                                {
                                  Srcountd = 1;
                                }
                              }
                              else if (spRule[0] == "Mid Mu" || spRule[0].StartsWith("SS+"))
                              {
                                if ((tmpTime - (Mid_Mu_End) < SR_tith) && ((ThisTime_End) + (SR_Mu_End) < SR_End))
                                {
                                  Srcountd = 2;
                                }
                                else
                                {
                                  Srcountd = 1;
                                }
                              }
                            }
                          }
                          // The date moves by Srcountd - 1 and then by Srcounts. Srcountd 2 with
                          // Srcounts 1 moves it two days.
                          end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                          end_Date = end_Date.AddDays(Srcountd - 1);
                          end_Date = end_Date.AddDays(Srcounts);



                          ichkday.StrToDtType(end_Date.ToString("dd/MM/yyyy"));
                          // This case applies the same window check, the same modulo-0
                          // re-anchoring and the same recording as case A.
                          if (pntst_date.CompareTo(end_Date) > 0 || pntend_date.CompareTo(end_Date) < 0)
                            break;

                          srcnt = Convert.ToInt32(oAstro.Days(ichkday, oRise)/29.531) + 9 + 17040;
                          if (Convert.ToInt32(Astronomy.Modulo(srcnt, 12)) == 0 && !IsNeemeshat_Mahu_Occur)
                          {
                            IsNeemeshat_Mahu_Occur = true;

                            strart_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(-2);
                            if (pMonthYearFlag == 1)
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(2);
                            else if (pMonthYearFlag == 2)
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(2);
                            else
                            {
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(2);
                            }

                            pntst_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                            if (pMonthYearFlag == 1)
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(-1);
                            else if (pMonthYearFlag == 2)
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(-1);
                            else
                            {
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                            }


                            icKundal = new DtType();
                            icKundal.Day = end_Date.Day;
                            icKundal.Month = end_Date.Month;
                            icKundal.Year = end_Date.Year;

                            FillBinaryData(ichkday, icKundal);

                            dr = workTable3.NewRow();

                            dr["GroupID"] = evn[kp].ItemArray[0];
                            dr["GroupName"] = evn[kp].ItemArray[2].ToString();
                            dr["Vaar"] =
                              (int)
                              (Astronomy.Modulo(oAstro.SunRise(oAstro.Days(ichkday, oRise)) + GlobalFunction.ActiveSet.dZone/360 - 1,
                                            7));
                            dr["Day"] = ichkday.Day;
                            dr["Month"] = ichkday.Month;
                            dr["Year"] = ichkday.Year;
                            dr["FestName"] = Astronomy.Modulo(srcnt, 12);
                            dr["Rule"] = Convert.ToInt32(srcnt/12);
                            dr["Type"] = 100;

                            workTable3.Rows.Add(dr);
                            IsRestart = true;
                            break;
                          }
                          else if (IsNeemeshat_Mahu_Occur && Convert.ToInt32(Astronomy.Modulo(srcnt, 12)) > 0)
                          {
                            dr = workTable3.NewRow();

                            dr["GroupID"] = evn[kp].ItemArray[0];
                            dr["GroupName"] = evn[kp].ItemArray[2].ToString();
                            dr["Vaar"] =
                              (int)
                              (Astronomy.Modulo(oAstro.SunRise(oAstro.Days(ichkday, oRise)) + GlobalFunction.ActiveSet.dZone/360 - 1,
                                            7));
                            dr["Day"] = ichkday.Day;
                            dr["Month"] = ichkday.Month;
                            dr["Year"] = ichkday.Year;
                            dr["FestName"] = Astronomy.Modulo(srcnt, 12);
                            dr["Rule"] = Convert.ToInt32(srcnt/12);
                            dr["Type"] = 100;

                            workTable3.Rows.Add(dr);

                            break;
                          }
                        }
                        else if (SR_tith > tmpTime && SR_End > ThisTime_End)
                        {
                          /* Increment a day and check for next cycle */
                          end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                          end_Date = end_Date.AddDays(1);
                          ichkday.StrToDtType(end_Date.ToString("dd/MM/yyyy"));
                          continue;
                        }

                        // Any other ordering, including equal times, leaves the loop and is
                        // examined by case D below.
                        break;
                      }

                      // Case D: the span lies inside the window. It is only reached after the loop
                      // falls through, because cases A and B need SR_tith before tmpTime. The date
                      // moves by Srcount - 1, with 0 treated as 1, and then by Srcounts.
                      if (SR_tith > tmpTime && SR_End < ThisTime_End)
                      {
                        if (Srcount == 0)
                        {
                          Srcount = 1;
                        }
                        end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                        end_Date = end_Date.AddDays(Srcount - 1);
                        end_Date = end_Date.AddDays(Srcounts);

                        ichkday.StrToDtType(end_Date.ToString("dd/MM/yyyy"));
                        // Unlike A and B, this case does not stop the match loop when the date is
                        // outside the window. It just records nothing.
                        if (pntst_date.CompareTo(end_Date) <= 0 && pntend_date.CompareTo(end_Date) >= 0)
                        {
                          srcnt = Convert.ToInt32(oAstro.Days(ichkday, oRise)/29.531) + 9 + 17040;
                          if (Convert.ToInt32(Astronomy.Modulo(srcnt, 12)) == 0 && !IsNeemeshat_Mahu_Occur)
                          {
                            IsNeemeshat_Mahu_Occur = true;
                            strart_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(-2);
                            if (pMonthYearFlag == 1)
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(2);
                            else if (pMonthYearFlag == 2)
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(2);
                            else
                            {
                              end_Date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddDays(2);
                            }

                            pntst_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                            if (pMonthYearFlag == 1)
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddMonths(1).AddDays(-1);
                            else if (pMonthYearFlag == 2)
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day).AddYears(1).AddDays(-1);
                            else
                            {
                              pntend_date = new DateTime(ichkday.Year, ichkday.Month, ichkday.Day);
                            }

                            icKundal = new DtType();
                            icKundal.Day = end_Date.Day;
                            icKundal.Month = end_Date.Month;
                            icKundal.Year = end_Date.Year;

                            FillBinaryData(ichkday, icKundal);

                            dr = workTable3.NewRow();

                            dr["GroupID"] = evn[kp].ItemArray[0];
                            dr["GroupName"] = evn[kp].ItemArray[2].ToString();
                            dr["Vaar"] =
                              (int)
                              (Astronomy.Modulo(
                                oAstro.SunRise(oAstro.Days(ichkday, oRise)) + GlobalFunction.ActiveSet.dZone/360 - 1, 7));
                            dr["Day"] = ichkday.Day;
                            dr["Month"] = ichkday.Month;
                            dr["Year"] = ichkday.Year;
                            dr["FestName"] = Astronomy.Modulo(srcnt, 12);
                            dr["Rule"] = Convert.ToInt32(srcnt/12);
                            dr["Type"] = 100;

                            workTable3.Rows.Add(dr);

                            IsRestart = true;
                            // This break leaves the match loop directly, and the IsRestart check
                            // on the outer loop then restarts the search.
                            break;
                          }
                          else if (IsNeemeshat_Mahu_Occur && Convert.ToInt32(Astronomy.Modulo(srcnt, 12)) > 0)
                          {
                            dr = workTable3.NewRow();

                            dr["GroupID"] = evn[kp].ItemArray[0];
                            dr["GroupName"] = evn[kp].ItemArray[2].ToString();
                            dr["Vaar"] =
                              (int)
                              (Astronomy.Modulo(
                                oAstro.SunRise(oAstro.Days(ichkday, oRise)) + GlobalFunction.ActiveSet.dZone/360 - 1, 7));
                            dr["Day"] = ichkday.Day;
                            dr["Month"] = ichkday.Month;
                            dr["Year"] = ichkday.Year;
                            dr["FestName"] = Astronomy.Modulo(srcnt, 12);
                            dr["Rule"] = Convert.ToInt32(srcnt/12);
                            dr["Type"] = 100;

                            // No break here, so the match loop continues with the next
                            // DTBinaryFile match.
                            workTable3.Rows.Add(dr);
                          }
                        }
                      }
                    }

                    // Stops handling the old matches once DTBinaryFile has been reloaded, since
                    // their SrNo values belong to the old data.
                    if (IsRestart)
                      break;
                  }
                }

                if (IsRestart)
                  continue;
                break;
              }
              // Puts back the location context replaced for this event, before the next event row
              // is handled.
              if (evn[kp]["Place"].ToString() != "")
              {
                RestoreLocationContext();
              }
            }
          }

          // Called with the requested year after every event has been searched and before the
          // results are copied.
          GlobalFunction.CalcMonthDays(piday.Year);

          strEvent = string.Empty;

          // Keeps rows from the year before piday onward, in calendar order, so the output keys
          // follow date order.
          evn = workTable3.Select("Year>=" + (piday.Year - 1), "Year ASC,Month ASC,Day ASC");
          var startDate = string.Empty;
          for (var m = 0; m < evn.Length; m++)
          {
            strEvent = evn[m]["FestName"].ToString();
            // The date is zero-padded as dd/MM/yyyy; day 5, month 3, year 2024 gives "05/03/2024".
            startDate = string.Format("{0:D2}/{1:D2}/{2:D4}", Convert.ToInt32(evn[m]["Day"]),
                                      Convert.ToInt32(evn[m]["Month"]), Convert.ToInt32(evn[m]["Year"]));

            // A row is skipped only when its FestName value and its date string each already
            // appear in some entry, not necessarily the same one. Both checks scan every value.
            if (!strFestival.ContainsValue(strEvent) || !strDate.ContainsValue(startDate))
            {
              // All five tables share the key i, so one key reads one result across them, and keys
              // run without gaps from 0.
              strFestival.Add(i, strEvent);
              strDate.Add(i, startDate);
              strFestivalEventVal.Add(i, evn[m]["Rule"].ToString());
              strFestivalType.Add(i, evn[m]["Type"].ToString());
              strFestivalVaar.Add(i, evn[m]["Vaar"].ToString());
              i++;
            }
          }
        }
      }
      catch (Exception ex)
      {
      }
      // Any exception in the try block is caught without rethrowing, and i is returned as it
      // stands: 0 if the failure came before the copy loop.
      return i;
    }
  }
}
