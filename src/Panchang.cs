/*
 * Computes a Hindu almanac for a day from sun and moon longitudes: tithi, nakshatra, yoga, karana
 * and moon sign at the given moment and at sunrise, lunar month, paksha, Vikram and Shaka years,
 * the time each element ends, and tables of sidereal time, midheaven and ascendant.
 * CallPanchangCalc is the entry point; it reruns CalculatePanchang only when the active set's sun
 * or moon degree differs from the last pair seen, then copies instance and static results into
 * flat arrays. CalculatePanchang finds end times through CalculateTransit, which steps through
 * time until a chosen angle reaches a target and overwrites SunDeg and MonDeg as it goes. End
 * times sit in static fields, so all instances share them. Both degree tables start from SidTmBack
 * and advance MinNextSet minutes per row; only CallAscTable writes SidTmBack back.
 */
namespace DallaRa;

using System;
using System.Data;

public partial class Panchang
{
  /// <summary>
  /// Minutes of sidereal time between consecutive rows of the midheaven and ascendant tables; at 10
  /// the 24 rows span 230 minutes from first to last.
  /// </summary>
  public sbyte MinNextSet = 10;
  public sbyte HrNextSet;
  public bool HrMinNextSetFlag = false;
  public double SunDeg;
  public double MonDeg;
  public double AscDeg;
  internal double sunRiseDays;
  internal double nextSunRiseDays;
  /// <summary>
  /// Sun and moon degrees that CalculatePanchang last started from; CallPanchangCalc compares them
  /// with the active set to decide whether to recompute.
  /// </summary>
  internal double lastSunDeg;
  internal double lastMonDeg;
  /// <summary>
  /// Starting sidereal time in hours for the degree tables; CallAscTable stores each row's time
  /// here, so the next table continues from its last row.
  /// </summary>
  public double SidTmBack;
  public double MyDaysBkp;
  /// <summary>
  /// Element numbers at the requested moment (Now) and at sunrise (AtSunrise), all 1-based, with
  /// tithi counted 1 to 15 within its fortnight.
  /// </summary>
  internal short tithiNow;
  internal short nakshatraNow;
  internal short yogaNow;
  internal short karanaNow;
  internal short tithiAtSunrise;
  internal short nakshatraAtSunrise;
  internal short yogaAtSunrise;
  internal short karanaAtSunrise;
  internal short workShort1;
  /// <summary>
  /// End times of the running elements, shared by every instance and overwritten by each
  /// computation; the Ghati fields hold the same transits as ghatis after sunrise, 60 to a day.
  /// </summary>
  internal static double moonSignEnd;
  internal static double yogaEnd;
  internal static double nakshatraEnd;
  internal static double karanaEnd;
  internal static double workEnd;
  internal static double tithiEnd;
  internal static double tithiEndGhati;
  internal static double nakshatraEndGhati;
  internal static double yogaEndGhati;
  internal static double karanaEndGhati;
  public ushort TrDaysToAdd;
  /// <summary>
  /// When 1, the next CalculateTransit skips its whole-distance first step and corrects by the
  /// signed nearest difference at once; that call clears it.
  /// </summary>
  internal ushort transitResetFlag;
  internal int vikramYear;
  internal int shakaYear;
  internal int moonSign;
  internal int workInt1;
  internal int workInt2;
  /// <summary>
  /// Set to 1 only when the sun is past 27° of its sign at the new moon nearest sunrise and is
  /// still in that sign at the new moon before it.
  /// </summary>
  internal short adhikFlag;
  /// <summary>
  /// Stored 1-based after CalculatePanchang; CallPanchangCalc reports both minus one.
  /// </summary>
  internal short paksha;
  internal short lunarMonth;
  internal short weekDay;
  internal short workShort2;
  internal short workShort3;
  internal byte calcMode;


  private int workInt3;
  private int workInt4;
  private int workInt5;
  private int workInt6;
  private int workInt7;
  private int workInt8;
  private int workInt9;

  private double workDouble1;
  private int workInt10;

  private byte workByte1;
  private byte workByte2;
  private byte workByte3;
  private byte workByte4;
  private byte workByte5;
  private byte workByte6;
  private byte workByte7;
  private byte workByte8;
  private double workDouble2;
  private byte workByte9;



  private byte workByte10;
  private byte workByte11;
  private byte workByte12;
  private byte workByte13;
  private byte workByte14;
  private double[] workValues1 = new double[2] { 0.0, 0.0 };
  private double[] workValues2 = new double[3] { 0.0, 0.0, 0.0 };
  private double[] workValues3 = new double[3] { 0.0, 0.0, 0.0 };
  private double[] workValues4 = new double[2] { 0.0, 0.0 };
  private double[] workValues5 = new double[4] { 0.0, 0.0, 0.0, 0.0 };
  private double[] workValues6 = new double[3] { 0.0, 0.0, 0.0 };
  private double[] workValues7 = new double[2] { 0.0, 0.0 };

  public bool FillSubEventFlag = false;

  private int binaryRowIndex;
  private double workDouble3;
  private DataTable workTable1;

  public DataTable DTBinaryFile;

  private DataTable workTable2;



  private string[] workList1;
  private string[] workList2;
  private string[] workList3;
  private string[] workList4;
  private string[] workList5;


  private string workText1 = string.Empty;
  private AccessingBinaryFile binaryFileAccess;

  private DataTable workTable3;
  private byte workByte15;



  private string workText2 = "";


  private string workText3 = "";
  private string workText4 = "";
  /// <summary>True from SetLocationContext until RestoreLocationContext puts the place back; a restore without a switch does nothing.</summary>
  private bool locationSwitched;
  /// <summary>Lunar month number worked on by the festival finder.</summary>
  private int masaNumber;
  /// <summary>The twelve lunar months (Amanta order from Chaitra), comma separated.</summary>
  private string Masas = "Chaitra,Vaishakha,Jyeshtha,Ashadha,Shravana,Bhadrapada,Ashwin,Kartika,Margashirsha,Pausha,Magha,Phalguna";
  public DtType bakDOB = new DtType();
  public TmType bakTOB = new TmType();
  public TmType PanchtxtTime;
  public TmType TOBForRetro;

  public Panchang()
  {
    // Gives DTBinaryFile its four typed columns; the table starts with no rows.
    this.DTBinaryFile = new DataTable();
    DataColumnCollection columns = this.DTBinaryFile.Columns;
    DataColumn[] dataColumnArray = new DataColumn[4]
    {
      new DataColumn("SRDays", typeof (double)),
      new DataColumn("Mah", typeof (int)),
      new DataColumn("Tithi", typeof (int)),
      new DataColumn("Vaar", typeof (int))
    };
    columns.AddRange(dataColumnArray);
  }

  internal static DtType workDate1 = new DtType();
  internal static DtType workDate2 = new DtType();

  internal void CalculatePanchang(DtType d)
  {
    try
    {
      Astronomy Astronomy = new Astronomy();
      TmType sunRiseTime = default (TmType);
      sunRiseTime.Hour = 12;
      sunRiseTime.Minute = 0;
      sunRiseTime.Second = 0;
      // Indexes 1 and 2 of PlanetDegree are read as sun and moon; recording them lets
      // CallPanchangCalc skip a repeat call with the same pair.
      this.SunDeg = GlobalFunction.ActiveSet.PlanetDegree[1];
      this.MonDeg = GlobalFunction.ActiveSet.PlanetDegree[2];
      this.lastSunDeg = this.SunDeg;
      this.lastMonDeg = this.MonDeg;
      // Elongation per 12° gives tithi index 0–29, moon per 13°20' gives nakshatra 0–26, sun plus
      // moon per 13°20' gives yoga 0–26, elongation per 6° gives karana 0–59. Example: moon 100°,
      // sun 40° gives indexes 5, 7, 10 and 10.
      short tithiIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
      short nakshatraIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg, 360.0) * 3.0 / 40.0);
      short yogaIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg + this.SunDeg, 360.0) * 3.0 / 40.0);
      short karanaIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 6.0);
      this.moonSign = (short) Math.Floor(this.MonDeg / 30.0) + (short) 1;
      // Tithi restarts at 1 after index 14, so indexes 5 and 20 both give 6; paksha tells them
      // apart.
      this.tithiNow = (short) ((int) tithiIndex % 15 + 1);
      this.nakshatraNow = (short) ((int) nakshatraIndex + 1);
      this.yogaNow = (short) ((int) yogaIndex + 1);
      int karana;
      // Index 0 maps to 10, indexes 57 to 59 to 7 to 9, and 1 to 56 cycle through 0 to 6, so after
      // the +1 the karana runs 1 to 11. Example: index 10 gives (9 % 7) + 1 = 3; index 58 gives 9.
      if ((int) karanaIndex == 0)
      {
        karana = 10;
      }
      else if ((int) karanaIndex > 56)
      {
        karana = (int) karanaIndex - 50;
      }
      else
      {
        karana = ((int) karanaIndex - 1) % 7;
      }
      this.karanaNow = (short) (karana + 1);
      GlobalFunction.Lmt1 = 10964.0;
      GlobalFunction.ActiveSet.OptSunRise = false;
      // From here every element is worked at sunrise of the active day, in the same day count
      // CalculateTransit takes.
      this.sunRiseDays = Astronomy.SunRise(GlobalFunction.ActiveSet.DayNum);
      sunRiseTime.NumToTimeType(this.sunRiseDays);
      this.SunDeg = Astronomy.CalcDegreePanchang(1, this.sunRiseDays);
      this.MonDeg = Astronomy.CalcDegreePanchang(2, this.sunRiseDays);
      short sunriseTithiIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 12.0);
      short sunriseNakshatraIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg, 360.0) * 3.0 / 40.0);
      short sunriseYogaIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg + this.SunDeg, 360.0) * 3.0 / 40.0);
      short sunriseKaranaIndex = (short) Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 6.0);
      this.tithiAtSunrise = (short) ((int) sunriseTithiIndex % 15 + 1);
      this.nakshatraAtSunrise = (short) ((int) sunriseNakshatraIndex + 1);
      this.yogaAtSunrise = (short) ((int) sunriseYogaIndex + 1);
      int sunriseKarana;
      if ((int) sunriseKaranaIndex == 0)
      {
        sunriseKarana = 10;
      }
      else if ((int) sunriseKaranaIndex > 56)
      {
        sunriseKarana = (int) sunriseKaranaIndex - 50;
      }
      else
      {
        sunriseKarana = ((int) sunriseKaranaIndex - 1) % 7;
      }
      this.karanaAtSunrise = (short) (sunriseKarana + 1);
      short karanaStart = (short) Math.Floor(Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0) / 6.0);
      // Elongation folded into -180 to 180, so the search below moves back when waxing and forward
      // when waning, toward the nearest new moon.
      double phaseDiff = Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0);
      if (phaseDiff > 180.0)
        phaseDiff -= 360.0;
      double newMoonDays = this.sunRiseDays;
      for (short index = 1; index <= (short) 10; ++index)
      {
        // Steps at the mean 29.5 days per 360° of elongation, so 90° moves 7.375 days; up to ten
        // passes, stopping once within 0.0001°.
        newMoonDays -= phaseDiff * 29.5 / 360.0;
        this.SunDeg = Astronomy.CalcDegreePanchang(1, newMoonDays);
        this.MonDeg = Astronomy.CalcDegreePanchang(2, newMoonDays);
        phaseDiff = this.MonDeg - this.SunDeg;
        if (phaseDiff > 180.0)
          phaseDiff -= 360.0;
        else if (phaseDiff < -180.0)
          phaseDiff += 360.0;
        if (Math.Abs(phaseDiff) < 0.0001)
          break;
      }
      // 0-based sign of the sun at the new moon just found; it alone fixes lunarMonth.
      double sunSign = Math.Floor(this.SunDeg / 30.0);
      this.adhikFlag = (short) 0;
      if (this.SunDeg - sunSign * 30.0 > 27.0)
      {
        // Starting at 360 makes the first step a full 29.5 days back, toward the previous new
        // moon.
        double previousDiff = 360.0;
        for (short index = 1; index <= (short) 10; ++index)
        {
          newMoonDays -= previousDiff * 29.5 / 360.0;
          this.SunDeg = Astronomy.CalcDegreePanchang(1, newMoonDays);
          this.MonDeg = Astronomy.CalcDegreePanchang(2, newMoonDays);
          previousDiff = this.MonDeg - this.SunDeg;
          if (previousDiff > 180.0)
            previousDiff -= 360.0;
          else if (previousDiff < -180.0)
            previousDiff += 360.0;
          if (Math.Abs(previousDiff) < 0.0001)
            break;
        }
        // The same sun sign at both new moons marks the month adhik; sunSign keeps the later new
        // moon's sign.
        if (sunSign == Math.Floor(this.SunDeg / 30.0))
          this.adhikFlag = (short) 1;
      }
      // Paksha is 0 for sunrise tithi indexes 0–14 and 1 for 15–29; the lunar month is the sign
      // after the new moon's, wrapping 11 to 0.
      this.paksha = (short) Math.Floor((double) sunriseTithiIndex / 15.0);
      this.lunarMonth = (short) ((sunSign + 1.0) % 12.0);
      short month = (short) d.Month;
      // Gregorian year plus 57, one less before June when the 0-based month is above 6, one less
      // in month 0's dark half unless adhik. Example: January 2024, month 9 gives 2080, so Shaka
      // 2080 − 135 = 1945.
      this.vikramYear = d.Year + 57;
      if ((int) month < 6 && (int) this.lunarMonth > 6)
        --this.vikramYear;
      if ((int) this.lunarMonth == 0 && (int) this.paksha == 1)
        --this.vikramYear;
      if ((int) this.lunarMonth == 0 && (int) this.paksha == 1 && (int) this.adhikFlag == 1)
        ++this.vikramYear;
      // Made 1-based only after the year rules, which test the 0-based values.
      ++this.lunarMonth;
      ++this.paksha;
      this.shakaYear = this.vikramYear - 135;
      // dZone/360 turns zone degrees into days; the weekday is the whole part of the shifted day
      // count modulo 7.
      this.weekDay = (short) Astronomy.Modulo(this.sunRiseDays + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0, 7.0);
      tithiEnd = this.sunRiseDays;
      nakshatraEnd = this.sunRiseDays;
      yogaEnd = this.sunRiseDays;
      karanaEnd = this.sunRiseDays;
      // Every end search starts at sunrise; the moon sign search starts 1E-05 days earlier.
      moonSignEnd = this.sunRiseDays - 1E-05;
      // Target is the start of the next tithi: sunrise index 5 ends at 6 × 12 = 72° of elongation,
      // and index 29 wraps to 0°.
      double tithiPart = Astronomy.Modulo((double) sunriseTithiIndex + 1.0, 30.0);
      double tithiTransit = this.CalculateTransit(tithiEnd, tithiPart * 12.0, (short) 3, (short) 1);
      tithiEnd = this.CalcTime(ref tithiTransit);
      // Distance from sunrise in days times 60 gives ghatis, so 0.25 days is 15.
      tithiEndGhati = (tithiTransit - this.sunRiseDays) * 60.0;
      double nakshatraPart = Astronomy.Modulo((double) sunriseNakshatraIndex + 1.0, 27.0);
      // Pno 2 follows the moon alone, 40/3° per nakshatra; yoga uses Pno 4 on sun plus moon, and
      // karana shares Pno 3 with tithi at 6° steps.
      double nakshatraTransit = this.CalculateTransit(nakshatraEnd, nakshatraPart * 40.0 / 3.0, (short) 2, (short) 1);
      nakshatraEnd = this.CalcTime(ref nakshatraTransit);
      nakshatraEndGhati = (nakshatraTransit - this.sunRiseDays) * 60.0;
      double yogaPart = Astronomy.Modulo((double) sunriseYogaIndex + 1.0, 27.0);
      double yogaTransit = this.CalculateTransit(yogaEnd, yogaPart * 40.0 / 3.0, (short) 4, (short) 1);
      yogaEnd = this.CalcTime(ref yogaTransit);
      yogaEndGhati = (yogaTransit - this.sunRiseDays) * 60.0;
      double karanaPart = Astronomy.Modulo((double) karanaStart + 1.0, 60.0);
      double karanaTransit = this.CalculateTransit(karanaEnd, karanaPart * 6.0, (short) 3, (short) 1);
      karanaEnd = this.CalcTime(ref karanaTransit);
      karanaEndGhati = (karanaTransit - this.sunRiseDays) * 60.0;
      // moonSign is 1–12, so modulo 12 gives the next sign's index; sign 12 ends at 0°.
      double moonSignPart = Astronomy.Modulo((double) this.moonSign, 12.0);
      double moonSignTransit = this.CalculateTransit(moonSignEnd, moonSignPart * 30.0, (short) 2, (short) 1);
      moonSignEnd = this.CalcTime(ref moonSignTransit);
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Returns the day count at which the quantity chosen by Pno reaches EndDegree, starting from
  /// MyDateTime: Pno 1 sun, 2 moon, 3 moon minus sun, 4 moon plus sun. The first step covers the
  /// whole distance ahead (Dir 1) or behind (Dir -1) at a mean rate; later steps correct by the
  /// signed nearest gap, up to nine steps or until a step is under 1E-05 days.
  /// </summary>
  public double CalculateTransit(double MyDateTime, double EndDegree, short Pno, short Dir)
  {
    Astronomy Astronomy = new Astronomy();
    double step = 0.0;
    double daysPerDegree = 0.0;
    short count = 0;
    try
    {
      if ((int) this.transitResetFlag == 1)
      {
        count = (short) 1;
        this.transitResetFlag = (ushort) 0;
      }
      this.SunDeg = Astronomy.CalcDegreePanchang(1, MyDateTime);
      if (Pno != (short) 1)
        this.MonDeg = Astronomy.CalcDegreePanchang(2, MyDateTime);
      // Mean days per degree: times 360 these give about 365.2 days for the sun, 27.3 for the
      // moon, 29.5 for elongation and 25.4 for the sum; any other Pno leaves 0, so the start time
      // comes back unchanged.
      if (Pno == (short) 1)
      {
        daysPerDegree = 1.0145616666666668;
      }
      else
      {
        switch (Pno)
        {
          case 2:
            daysPerDegree = 0.07589350416666667;
            break;
          case 3:
            daysPerDegree = 0.08203055555555555;
            break;
          case 4:
            daysPerDegree = 0.07055555555555555;
            break;
        }
      }
      for (short forCount = 1; forCount < (short) 10; ++forCount)
      {
        ++count;
        if ((int) Pno == 3)
        {
          if ((int) count >= 2)
          {
            // From the second pass the gap is folded into -180 to 180, so an overshoot is
            // corrected by stepping back.
            double degreeDiff = EndDegree - Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0);
            if (degreeDiff > 180.0)
              degreeDiff -= 360.0;
            else if (degreeDiff < -180.0)
              degreeDiff = 360.0 + degreeDiff;
            step = degreeDiff * daysPerDegree;
          }
          else
            step = Astronomy.Modulo(EndDegree - Astronomy.Modulo(this.MonDeg - this.SunDeg, 360.0), 360.0);
        }
        else if ((int) Pno == 4)
        {
          if ((int) count >= 2)
          {
            double degreeDiff = EndDegree - Astronomy.Modulo(this.MonDeg + this.SunDeg, 360.0);
            if (degreeDiff > 180.0)
              degreeDiff -= 360.0;
            else if (degreeDiff < -180.0)
              degreeDiff = 360.0 + degreeDiff;
            step = degreeDiff * daysPerDegree;
          }
          else
            step = Astronomy.Modulo(EndDegree - Astronomy.Modulo(this.MonDeg + this.SunDeg, 360.0), 360.0);
        }
        else if ((int) Pno == 2)
        {
          if ((int) count >= 2)
          {
            double degreeDiff = EndDegree - this.MonDeg;
            if (degreeDiff > 180.0)
              degreeDiff -= 360.0;
            else if (degreeDiff < -180.0)
              degreeDiff = 360.0 + degreeDiff;
            step = degreeDiff * daysPerDegree;
          }
          else
            step = Astronomy.Modulo(EndDegree - this.MonDeg, 360.0);
        }
        else if ((int) Pno == 1)
        {
          if ((int) count >= 2)
          {
            double degreeDiff = EndDegree - this.SunDeg;
            if (degreeDiff > 180.0)
              degreeDiff -= 360.0;
            else if (degreeDiff < -180.0)
              degreeDiff = 360.0 + degreeDiff;
            step = degreeDiff * daysPerDegree;
          }
          else
            step = Astronomy.Modulo(EndDegree - this.SunDeg, 360.0);
        }
        // On the first pass the forward distance 0–360 becomes days, or with Dir -1 the backward
        // distance 360 minus it, negated. Example: target 72° with elongation 60° steps 12 ×
        // 0.0820 ≈ 0.98 days.
        if ((int) count == 1)
        {
          if ((int) Dir == -1)
          {
            step = (360.0 - step) * daysPerDegree * -1.0;
          }
          else
          {
            step *= daysPerDegree;
          }
          // A nonzero Tr360 replaces that first step with Tr360 degrees' worth of days in
          // direction Dir.
          if (GlobalFunction.ActiveSet.Tr360 != 0.0)
          {
            step = GlobalFunction.ActiveSet.Tr360 * daysPerDegree * (double) Dir;
          }
        }
        if (Math.Abs(step) > 1E-05)
        {
          MyDateTime += step;
          // Pno 2 skips recomputing the sun and Pno 1 the moon, unless package type 8 in calc mode
          // 3 asks for both.
          if ((int) Pno != 2 || GlobalFunction.gPackageType == 8 && (int) this.calcMode == 3)
            this.SunDeg = Astronomy.CalcDegreePanchang(1, MyDateTime);
          if ((int) Pno != 1 || GlobalFunction.gPackageType == 8 && (int) this.calcMode == 3)
            this.MonDeg = Astronomy.CalcDegreePanchang(2, MyDateTime);
        }
        else
          break;
      }
    }
    catch (Exception ex)
    {
    }
    // Returns the last time reached, also when a call in the loop throws; SunDeg and MonDeg stay
    // at the last time tried.
    return MyDateTime;
  }

  /// <summary>
  /// Fills 18 values: years, 0-based month and paksha, tithi at sunrise and now (both 1–15), tithi
  /// end, two weekdays, and for nakshatra, yoga and karana the 0-based sunrise value, end time and
  /// 0-based current value. The array exists before the try, so a failure leaves zeros.
  /// </summary>
  public void CallPanchangCalc(DtType piday, out double[] pPanchangArray)
  {
    pPanchangArray = new double[18];
    try
    {
      // Unchanged sun and moon degrees reuse the earlier results, whatever piday is.
      if(this.lastSunDeg != GlobalFunction.ActiveSet.PlanetDegree[1] || lastMonDeg != GlobalFunction.ActiveSet.PlanetDegree[2])
        this.CalculatePanchang(piday);
      pPanchangArray[0] = (double) Math.Abs(this.vikramYear);
      pPanchangArray[1] = (double) Math.Abs(this.shakaYear);
      pPanchangArray[2] = (double) ((int) this.lunarMonth - 1);
      pPanchangArray[3] = (double) ((int) this.paksha - 1);
      pPanchangArray[4] = (double) this.tithiAtSunrise;
      pPanchangArray[5] = tithiEnd;
      pPanchangArray[6] = (double) this.tithiNow;
      pPanchangArray[7] = (double) this.weekDay;
      // Weekday from the active day number, with zone degrees as days added and TCor hours as days
      // subtracted, unlike the sunrise-based value at index 7.
      pPanchangArray[8] = (double) (short) Astronomy.Modulo((double) GlobalFunction.ActiveSet.DayNum + (GlobalFunction.ActiveSet.dZone / 360.0 - (double) GlobalFunction.ActiveSet.TCor / 24.0) - 1.0, 7.0);
      pPanchangArray[9] = (double) ((int) this.nakshatraAtSunrise - 1);
      pPanchangArray[10] = nakshatraEnd;
      pPanchangArray[11] = (double) ((int) this.nakshatraNow - 1);
      pPanchangArray[12] = (double) ((int) this.yogaAtSunrise - 1);
      pPanchangArray[13] = yogaEnd;
      pPanchangArray[14] = (double) ((int) this.yogaNow - 1);
      pPanchangArray[15] = (double) ((int) this.karanaAtSunrise - 1);
      pPanchangArray[16] = karanaEnd;
      pPanchangArray[17] = (double) ((int) this.karanaNow - 1);
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Same layout as the two-argument overload, plus the four ending ghatis in order tithi,
  /// nakshatra, yoga, karana.
  /// </summary>
  public void CallPanchangCalc(DtType piday, out double[] pPanchangArray, out double[] pEndingGhati)
  {
    pPanchangArray = new double[18];
    pEndingGhati = new double[4];
    try
    {
      if(this.lastSunDeg != GlobalFunction.ActiveSet.PlanetDegree[1] || lastMonDeg != GlobalFunction.ActiveSet.PlanetDegree[2])
        this.CalculatePanchang(piday);
      pPanchangArray[0] = (double) Math.Abs(this.vikramYear);
      pPanchangArray[1] = (double) Math.Abs(this.shakaYear);
      pPanchangArray[2] = (double) ((int) this.lunarMonth - 1);
      pPanchangArray[3] = (double) ((int) this.paksha - 1);
      pPanchangArray[4] = (double) this.tithiAtSunrise;
      pPanchangArray[5] = tithiEnd;
      pPanchangArray[6] = (double) this.tithiNow;
      pPanchangArray[7] = (double) this.weekDay;
      pPanchangArray[8] = (double) (short) Astronomy.Modulo((double) GlobalFunction.ActiveSet.DayNum + (GlobalFunction.ActiveSet.dZone / 360.0 - (double) GlobalFunction.ActiveSet.TCor / 24.0) - 1.0, 7.0);
      pPanchangArray[9] = (double) ((int) this.nakshatraAtSunrise - 1);
      pPanchangArray[10] = nakshatraEnd;
      pPanchangArray[11] = (double) ((int) this.nakshatraNow - 1);
      pPanchangArray[12] = (double) ((int) this.yogaAtSunrise - 1);
      pPanchangArray[13] = yogaEnd;
      pPanchangArray[14] = (double) ((int) this.yogaNow - 1);
      pPanchangArray[15] = (double) ((int) this.karanaAtSunrise - 1);
      pPanchangArray[16] = karanaEnd;
      pPanchangArray[17] = (double) ((int) this.karanaNow - 1);
      pEndingGhati[0] = tithiEndGhati;
      pEndingGhati[1] = nakshatraEndGhati;
      pEndingGhati[2] = yogaEndGhati;
      pEndingGhati[3] = karanaEndGhati;
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Builds 12 rows for consecutive dates from piday: the day-of-month label and local sidereal
  /// time in hours at midnight, noon and the active birth time. Each row's day count is index+1
  /// days past the date's own, and piday advances one day per row.
  /// </summary>
  public void CallSiderialTime(
    DtType piday,
    out string[] pDates,
    out double[] pVal1,
    out double[] pVal2,
    out double[] pVal3)
  {
    Astronomy Astronomy = new Astronomy();
    TmType birthTime = GlobalFunction.ActiveSet.TOB;
    pDates = new string[12];
    pVal1 = new double[12];
    pVal2 = new double[12];
    pVal3 = new double[12];
    GlobalFunction.Lmt = 12964.0;
    GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
    double birthDays = Astronomy.Days(piday, birthTime);
    // Subtracting the birth time's hours turns the birth moment into that date's midnight; noon is
    // half a day later.
    double dayStart = birthDays - birthTime.StrToDec() / 24.0;
    double dayNoon = dayStart + 0.5;
    for (byte index = 0; (int) index < 12; ++index)
    {
      pDates[(int) index] = piday.Day.ToString();
      double midnightCorrection = (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15.0 + (double) GlobalFunction.ActiveSet.TCor;
      // Sidereal time gains 24 hours per 365.2422 days, about 3.94 minutes a day; (longitude −
      // zone)/15 turns the degree gap into hours, then TCor hours are added.
      pVal1[(int) index] = Astronomy.Modulo((dayStart + (double) index + 1.0) / 365.2422 * 24.0 - 17.401211 + midnightCorrection, 24.0);
      double noonCorrection = 12.0 + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15.0 + (double) GlobalFunction.ActiveSet.TCor;
      pVal2[(int) index] = Astronomy.Modulo((dayNoon + (double) index + 1.0) / 365.2422 * 24.0 - 17.401211 + noonCorrection, 24.0);
      double birthCorrection = (double) birthTime.Hour + (double) birthTime.Minute / 60.0 + (double) birthTime.Second / 3600.0 + (GlobalFunction.ActiveSet.dLongitude - GlobalFunction.ActiveSet.dZone) / 15.0 + (double) GlobalFunction.ActiveSet.TCor;
      pVal3[(int) index] = Astronomy.Modulo((birthDays + (double) index + 1.0) / 365.2422 * 24.0 - 17.401211 + birthCorrection, 24.0);
      piday = Astronomy.DatePlus(piday, 1);
    }
  }

  /// <summary>
  /// Fills 24 rows of sidereal time and sidereal midheaven degree from SidTmBack, advancing
  /// MinNextSet minutes per row, without writing SidTmBack back. Day count, obliquity and ayanamsa
  /// are taken once from piday with a default time.
  /// </summary>
  public void CallMidHevenTime(
    DtType piday,
    out double[] pSidTime,
    out double[] pDeg)
  {
    pSidTime = new double[24];
    pDeg = new double[24];
    Astronomy Astronomy = new Astronomy();
    TmType TOB;
    TOB = default(TmType);
    GlobalFunction.Lmt = 12964.0;
    GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
    double days = Astronomy.Days(piday, TOB);
    double SiderTime = this.SidTmBack;
    for (byte half = 0; (int) half < 2; ++half)
    {
      for (int row = 0; row < 12; ++row)
      {
        SiderTime = Astronomy.Modulo(SiderTime, 24.0);
        pSidTime[(int) half * 12 + row] = SiderTime;
        double ramcDegree = SiderTime * 15.0;
        double ramcRadian = ramcDegree * 0.0174532925199433;
        double centuries = days / 36525.0 + 1.0;
        double obliquity = 23.4522944 - 0.0130125 * centuries;
        // atan only yields -90 to 90, so RAMC between 90 and 270 adds 180. Example: RAMC 180 gives
        // atan(0) = 0, then 180.
        double y = Math.Atan(Math.Tan(ramcRadian) / Math.Cos(obliquity * 0.0174532925199433)) * (180.0 / Math.PI);
        if (ramcDegree > 90.0 && ramcDegree < 270.0)
          y += 180.0;
        // Lahiri plus nutation when OptAyanamsaIndex is 0 or less, otherwise the selected
        // ayanamsa; subtracting it gives the sidereal degree.
        double LsDegree = GlobalFunction.OptAyanamsaIndex <= 0 ? Astronomy.LahiriAyanamsa(days) + Astronomy.Nutation(days) : Astronomy.SelectedAyanamsa(days, GlobalFunction.OptAyanamsaIndex);
        pDeg[(int) half * 12 + row] = Astronomy.Modulo(y - LsDegree, 360.0);
        // Each step adds MinNextSet sixtieths of an hour, so 10 adds 1/6 hour.
        SiderTime += 0.016666666666666666 * (double) this.MinNextSet;
      }
    }
  }

  /// <summary>
  /// Same row scheme as CallMidHevenTime but for the ascendant at the active latitude; each row
  /// stores its time in SidTmBack, so a later table starts by repeating this one's last row.
  /// </summary>
  public void CallAscTable(DtType piday, out double[] pSidTime, out double[] pDeg)
  {
    pSidTime = new double[24];
    pDeg = new double[24];
    Astronomy Astronomy = new Astronomy();
    TmType TOB1;
    TOB1 = default(TmType);
    GlobalFunction.Lmt = 12964.0;
    GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000.0;
    double days = Astronomy.Days(piday, TOB1);
    double SiderTime = this.SidTmBack;
    for (byte half = 0; (int) half < 2; ++half)
    {
      for (int row = 0; row < 12; ++row)
      {
        SiderTime = Astronomy.Modulo(SiderTime, 24.0);
        pSidTime[(int) half * 12 + row] = SiderTime;
        double ramcDegree = SiderTime * 15.0;
        double centuries = days / 36525.0 + 1.0;
        double obliquity = 23.4522944 - 0.0130125 * centuries;
        double latitude = GlobalFunction.ActiveSet.dLatitude * 0.0174532925199433;
        // The ecliptic longitude of the equator point 90° past RAMC is the first estimate; adding
        // π when that point lies in 90–270 sets the quadrant.
        double ascPoint = ramcDegree + 90.0;
        double ascRadian = Math.Atan(Math.Tan(ascPoint * 0.0174532925199433) * Math.Cos(obliquity * 0.0174532925199433));
        if (ascPoint >= 90.0 && ascPoint < 270.0)
          ascRadian += Math.PI;
        double sinDeclination = Math.Sin(ascPoint * 0.0174532925199433) * Math.Sin(obliquity * 0.0174532925199433);
        // atan(x/√(1−x²)) is arcsin x, used here for the declination and below for the ecliptic
        // angle.
        double declination = Math.Atan(sinDeclination / Math.Sqrt(1.0 - sinDeclination * sinDeclination));
        double sinAngle = Math.Sin(obliquity * 0.0174532925199433) * Math.Cos(ascRadian);
        double angle = Math.Atan(sinAngle / Math.Sqrt(1.0 - sinAngle * sinAngle));
        // This latitude-dependent correction is added to the first estimate before converting to
        // degrees and removing the ayanamsa.
        double correction = Math.Atan(Math.Sin(declination) * Math.Tan(angle + latitude));
        double LsDegree = GlobalFunction.OptAyanamsaIndex <= 0 ? Astronomy.LahiriAyanamsa(days) + Astronomy.Nutation(days) : Astronomy.SelectedAyanamsa(days, GlobalFunction.OptAyanamsaIndex);
        pDeg[(int) half * 12 + row] = Astronomy.Modulo((ascRadian + correction) * (180.0 / Math.PI) - LsDegree, 360.0);
        this.SidTmBack = SiderTime;
        SiderTime += 0.016666666666666666 * (double) this.MinNextSet;
      }
    }
  }
}

/// <summary>
/// Constants of the panchang reports: the calendar modes of GlobalFunction.OptCalanderMode
/// and the planet codes passed to Astronomy.CalcValues.
/// </summary>
public enum PanchConst
{
  /// <summary>
  /// NationalCalENDER and IndianNational are both 0, and Sun and Moon share 1 and 2 with
  /// PunjabCalender and BengalCalender, so a number maps back to more than one name; compare
  /// values, not names.
  /// </summary>
  NationalCalENDER = 0,
  IndianNational = 0,
  PunjabCalender = 1,
  BengalCalender = 2,
  TamilKerala = 3,
  TamilKeralaCalender = 4,
  NepaliCalender = 5,
  Sun = 1,
  Moon = 2,
  Rahu = 8,
  Ketu = 9,
}
