/*
 * Builds and scores the rows of a muhurta search. ReadDailyRecords reads one binary-file record
 * per panchang change, from the from-date's sunrise to the sunrise after the to-date, into
 * MuhurtaArray. Each row covers the time from the previous row's MuDayNum up to its own.
 * MakeMuhurtaArray then runs a fixed chain of steps over rows 0..Cntr: AssignWeekdays splits rows
 * at sunrises and ApplyTimeWindow splits them at the window's edges, with VivahArray and
 * TotMaxMarks kept index-aligned through each insert. LoadMasterSettings fills the mm rule arrays
 * that MarkPanchangElements, ApplyTimeWindow and DesiredDateDetail read. DesiredDateDetail takes
 * one weekday's rows from the finished list, splits them again where the lagna changes sign, and
 * scores house placements into Alf.
 */
#pragma warning disable 0219
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace DallaRa
{ /// <summary>
  /// This class analyses Muhurtam
  /// </summary>
  /// 
  public partial class MuhurtaProcess
  {
    public bool TabIndexChangedFlag;

    /// <summary>
    /// ReadDailyRecords resets this to false and MatchingStyle to 2 on every run.
    /// </summary>
    public bool TrueRahu;
    public int MatchingStyle;
    /// <summary>
    /// Row i spans MuhurtaArray[i - 1].MuDayNum up to MuhurtaArray[i].MuDayNum. Row 0 only marks
    /// the start (MuFromDate), and Cntr is the last used index.
    /// </summary>
    public List<_MuhurtaArray> MuhurtaArray;
    /// <summary>
    /// Indexed like MuhurtaArray whenever the vivah rule is on (mmVivahSpecial[0] and [4] not 4).
    /// Every row insert elsewhere in this class inserts here too under that test.
    /// </summary>
    public List<_VivahArray> VivahArray;
    public InputValues Input;
    public byte MuhurtaType, MuhurtaCategory, MuhurtaSubCategory;
    /// <summary>
    /// Day numbers of the sunrise on the from-date and of the sunrise after the to-date, so the
    /// to-date itself is searched whole.
    /// </summary>
    public double MuFromDate, MuToDate;
    public string MuFromTime, MuToTime;

    /// <summary>
    /// Scratch value; AssignWeekdays overwrites it with each row's end as it walks the list.
    /// </summary>
    public double MuDayNum;
    /// <summary>
    /// Reset empty by DesiredDateDetail; MakeTimeUptoNextSunrise expects the row it is given to
    /// already be present.
    /// </summary>
    public List<_MuhurtaArray> TimeDetailForDay;
    public double MuFt, MuTt;
    public double DesiredFromDt;
    public double DesiredToDt;
    /// <summary>
    /// Copied from Input by ReadDailyRecords; Mzone also gives Zone.
    /// </summary>
    public LatLongType Mlat;
    public LatLongType Mlongi;
    public LatLongType Mzone;

    public int timespoint, gPoints, ePoints;
    public byte[] eRasi;
    public int MuRekha, RekhaTotal;

    // for process desired date for one day from Lagna Shudhi Option
    public DateTime gDesiredDate;
    /// <summary>
    /// One row per piece of the desired weekday after splitting at lagna changes; built by
    /// DesiredDateDetail.
    /// </summary>
    public List<_AfterLagnaShudhi> Alf;

    //For Moorat Option
    public byte[] DoshVector;

    // For total Max Marks
    public short[] TotMaxMarks;  // For Miscell
    /// <summary>
    /// One sum per Alf row: the row's own max marks plus slots 52..63 scored in DesiredDateDetail.
    /// </summary>
    public short[] AlfTotMaxMarks; //For Moorat Parameters in _AfterLagnaShudhi Class

    /// <summary>
    /// For category 16, MakeMuhurtaArray stores the subcategory's group 1..4 here.
    /// </summary>
    private byte subCategoryGroup, subCategoryGroupCopy, auxByte1, auxByte2;

    private Astronomy astronomy;
    private DtType calcDate;
    private TmType calcTime;

    /// <summary>
    /// Each array is filled by LoadMasterSettings from one comma-separated column; its length sets
    /// how many values are read.
    /// </summary>
    public byte[] mmSuninSign;
    public byte[] mmSuninSign_Sayan;
    public byte[] mmMoninSign;
    public byte[] mmNakshatra;
    public byte[] mmTithi;
    public byte[] mmYoga;
    public byte[] mmVaar;
    public byte[] mmKaran;
    public byte[] mmMoonfromMoon;
    public byte[] mmTara;
    public byte[] mmSunfromMoon;
    public byte[] mmLagnaNature;
    public byte[] mmPlanetInHouse;
    public byte[] mmMoonInHouse;
    public byte[] mmAuspicious;
    public byte[] mmInAuspicious;
    public byte[] mmVivahSpecial;
    public byte[] mmVastuSpecial;
    public byte[] mmPlanetCombust;
    public byte[] mmYogaAusp;
    public byte[] mmYogaInausp;
    public byte[] mmHora;
    public byte[] mmYatra;
    public byte[] mmChaugharia;
    public byte[] mmDirection;
    public byte[] mmSpecialCheck;
    public byte[] mmEclipse;
    public byte[] mmMahPaksh;
    public string[] HseName;
    /// <summary>
    /// Index of the last used row of MuhurtaArray. ReadDailyRecords, AssignWeekdays and
    /// ApplyTimeWindow move it as rows are added.
    /// </summary>
    public int Cntr;
    /// <summary>
    /// Added as Zone / 360 to a day number to get local time, so it is in degrees: 82.5 gives 0.229
    /// day, 5.5 hours.
    /// </summary>
    public double Zone;

    private bool auxFlag;
    private int rowIndex;
    private DataTable auxTable1;
    private DataTable auxTable2;
    private int auxInt2;
    /// <summary>
    /// Window-edge choices built by the constructor: "SR"/"SS" minus 0..11 hours here, plus 0..11
    /// hours in auxStrings2.
    /// </summary>
    private string[] auxStrings1;
    private string[] auxStrings2;
    private AccessingBinaryFile binaryFile;
    private int auxInt3;
    /// <summary>
    /// Weekday number 0..6 to a short name; anything else gives "error".
    /// </summary>
    private string DayName(int day)
    {
      switch (day)
      {
        case 0:
          {
            return "Sun";
          }

        case 1:
          {
            return "Mon";
          }

        case 2:
          {
            return "Tue";
          }

        case 3:
          {
            return "Wed";
          }

        case 4:
          {
            return "Thu";
          }

        case 5:
          {
            return "Fri";
          }

        case 6:
          {
            return "Sat";
          }

        default:
          {
            return "error";
          }
      }
    }

    /// <summary>
    /// Write-only; DesiredDateDetail reads the value through gDesiredDate.
    /// </summary>
    public DateTime SetDesiredDate
    {
      set { gDesiredDate = value; }
    }

    /// <summary>
    /// Runs the whole search. Input and the mm rule arrays must be set first, since every step
    /// reads them.
    /// </summary>
    public void MakeMuhurtaArray()
    {
      MuhurtaCategory = Input.MuCategory;
      MuhurtaSubCategory = Input.MuSubCategory;
      if (MuhurtaCategory == 16)
      {
        // Groups subcategories by remainder mod 4, with 0 turned into 4: subcategory 8 gives 4, 5
        // gives 1.
        subCategoryGroup = (byte)(MuhurtaSubCategory % 4);
        if (subCategoryGroup == 0)
        {
          subCategoryGroup = 4;
        }

        subCategoryGroupCopy = subCategoryGroup;
      }
      // Comes first because it creates the rows and Cntr that every later step reads or extends.
      ReadDailyRecords();
      SpecialWork();
      VivahSpecialWork();
      MarkAgniBaan();
      MarkChorBaan();
      MarkJupiterInLeo();
      Gandaant1();
      Gandaant2();
      NakEclipseCheck();
      MarkParighVishkumbhYoga();
      MarkChaugharia();
      MarkHora();
      MarkMahPaksh();
      MarkPanchangElements();
      // Inserts rows at each sunrise, so the checks after it see day-aligned rows.
      AssignWeekdays();
      VaaraAdhikKshay();
      EclipseCheck();
      MarkPlanetCombust();
      EachCheck();
      ScoreMuhurtas();
      // Last, because it copies TotMaxMarks and splits rows at the window edges, so the scoring
      // must already be done.
      ApplyTimeWindow(Cntr, MuFromTime, MuToTime);
      // Drops the spare capacity left by all the inserts.
      MuhurtaArray.TrimExcess();
    }

    private void ReadDailyRecords()
    {
      TrueRahu = false;
      MatchingStyle = 2;
      Mlat = Input.lat;
      Mlongi = Input.longi;
      Mzone = Input.zone;
      MuhurtaType = 1;
      Cntr = 0;
      Zone = Mzone.StrDeg();
      DtType FromDate = Input.FromDt;
      DtType ToDate = Input.ToDt;
      // Sunrise of the from-date. The +1.5 on the next line gives the sunrise after the to-date.
      MuFromDate = astronomy.SunRise(astronomy.Days(FromDate, calcTime) + 0.5d);
      MuToDate = astronomy.SunRise(astronomy.Days(ToDate, calcTime) + 1.5d);

      MuFromTime = Input.FromTime;
      MuToTime = Input.ToTime;
      MuhurtaArray = new List<_MuhurtaArray>();
      MuhurtaArray.Add(new _MuhurtaArray());
      int count = binaryFile.TH.N1;
      // Positions the file at the from-date. If the record found starts before MuFromDate, the
      // next one is taken instead.
      binaryFile.ReadForward(1, MuFromDate, MuToDate);
      int karanIndex = 0;
      if (binaryFile.N1TD.Date < MuFromDate)
      {
        binaryFile.ReadForward(1);
      }

      byte rasi;
      byte nakshatra;
      // The first pass uses the record already positioned, and later passes read the next one. The
      // loop stops on a failed read, or after storing the first record past MuToDate, since the
      // test comes after the store.
      do
      {
        if (Cntr != 0)
        {
          if (!binaryFile.ReadForward(1))
          {
            break;
          }
        }

        if (MuhurtaArray.Count <= Cntr)
        {
          MuhurtaArray.Add(new _MuhurtaArray());
        }

        MuhurtaArray[Cntr].MuDayNum = binaryFile.N1TD.Date;
        // Karan counts half-tithis, so the tithi is half of it plus one: Karan 7 gives tithi 4.
        MuhurtaArray[Cntr].Tithi = (byte)((binaryFile.N1TD.Karan / 2) + 1);
        MuhurtaArray[Cntr].Yoga = binaryFile.N1TD.Yoga;
        // Maps half-tithis onto the 11 mmKaran indexes: 1..56 cycle through 0..6 (Karan 8 gives
        // 0), 57..59 give 7..9, and 0 gives 10.
        if (binaryFile.N1TD.Karan == 0)
        {
          karanIndex = 10;
        }
        else if (binaryFile.N1TD.Karan >= 57)
        {
          karanIndex = binaryFile.N1TD.Karan - 50;
        }
        else if (binaryFile.N1TD.Karan > 0 & binaryFile.N1TD.Karan < 57)
        {
          karanIndex = (binaryFile.N1TD.Karan - 1) % 7;
        }

        MuhurtaArray[Cntr].Karan = (byte)karanIndex;
        MuhurtaArray[Cntr].Adhik = 0;
        // Mah 0..11 is an ordinary month, 12..23 sets Adhik 1 and 24 and up sets Adhik 2, each
        // brought back to 0..11: 14 gives Mah 2 with Adhik 1.
        if (binaryFile.N1TD.Mah < 12)
        {
          MuhurtaArray[Cntr].Mah = binaryFile.N1TD.Mah;
        }
        else if (binaryFile.N1TD.Mah < 24)
        {
          MuhurtaArray[Cntr].Adhik = 1;
          MuhurtaArray[Cntr].Mah = (byte)(binaryFile.N1TD.Mah - 12);
        }
        else
        {
          MuhurtaArray[Cntr].Adhik = 2;
          MuhurtaArray[Cntr].Mah = (byte)(binaryFile.N1TD.Mah - 24);
        }

        // The packed value gives the sign as value / 3 and the nakshatra as value - sign + sign /
        // 4: 12 gives sign 4 and nakshatra 9. Slot 1 is the Sun and slot 2 the Moon.
        rasi = (byte)(binaryFile.N1TD.SunRasiNx / 3);
        nakshatra = (byte)((binaryFile.N1TD.SunRasiNx - rasi) + (rasi / 4));
        MuhurtaArray[Cntr].Rasi[1] = rasi;
        MuhurtaArray[Cntr].Nakshatra[1] = nakshatra;
        rasi = (byte)(binaryFile.N1TD.MonRasiNx / 3);
        nakshatra = (byte)((binaryFile.N1TD.MonRasiNx - rasi) + (rasi / 4));
        MuhurtaArray[Cntr].Rasi[2] = rasi;
        MuhurtaArray[Cntr].Nakshatra[2] = nakshatra;
        Cntr++;
      }
      while (binaryFile.N1TD.Date <= MuToDate);
      // Duplicates the first row in front so row 0 holds the span's start. The last row, possibly
      // a record past the range, is cut off at MuToDate.
      MuhurtaArray.Insert(0, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[0]));
      MuhurtaArray[0].MuDayNum = MuFromDate;
      MuhurtaArray[Cntr].MuDayNum = MuToDate;
      // The two table reads move the file position, so it is saved here and restored afterwards.
      long currRec = binaryFile.CurrRec;
      SetFromThreeTable();
      SetSayanRasiFromN4();
      binaryFile.SetPosToRecordNo(currRec, 1);
    }

    /// <summary>
    /// Keeps only the calendar date; ToTmType below keeps only the clock time.
    /// </summary>
    private DtType ToDtType(DateTime date)
    {
      DtType type;
      type.Day = date.Day;
      type.Month = date.Month;
      type.Year = date.Year;
      return type;
    }

    private TmType ToTmType(DateTime date)
    {
      TmType type;
      type.Hour = date.Hour;
      type.Minute = date.Minute;
      type.Second = date.Second;
      return type;
    }

    /// <summary>
    /// Needs MuhurtaArray already built by MakeMuhurtaArray, and gDesiredDate set.
    /// </summary>
    public void DesiredDateDetail()
    {
      ushort alfIndex = 0;
      Alf = new List<_AfterLagnaShudhi>();
      Alf.Add(new _AfterLagnaShudhi());
      calcDate = ToDtType(gDesiredDate);
      TmType tmForCalc = ToTmType(gDesiredDate); // To know which date and which DesiredDay is given from the user is inserted in the Array 
      double dayNum;

      dayNum = astronomy.Days(calcDate, tmForCalc);
      TimeDetailForDay = new List<_MuhurtaArray>();
      // Nudged 0.0001 day past sunrise so a row ending exactly at sunrise counts as before it.
      dayNum = astronomy.SunRise(dayNum) + 0.0001d;
      ushort index = 0;
      // Finds the first row ending after sunrise, or stops at the end of the list.
      while (MuhurtaArray[index].MuDayNum < dayNum)
      {
        index++;
        if (index >= MuhurtaArray.Count)
        {
          break;
        }
      }

      // Row index - 1 is read next, so a match on row 0 moves on to row 1.
      if ((index == 0) & (MuhurtaArray[index].MuDayNum > dayNum))//If we opt for first record
      {
        index++;//by default index and day is 0, so get the later one.
      }

      byte weekday = MuhurtaArray[index].Vaar;
      // The row before the first match opens the list, but it takes the weekday of the matched
      // row.
      Alf[alfIndex].MuArr.CopyMuhurtaArray(MuhurtaArray[index - 1]);
      if ((mmVivahSpecial[4] != 4) & (mmVivahSpecial[0] != 4))
      {
        Alf[alfIndex].VivArr.CopyVivahArray(VivahArray[index - 1]);
      }

      Alf[alfIndex].DayNum = MuhurtaArray[index - 1].MuDayNum;
      Alf[alfIndex].MuArr.Vaar = weekday;
      alfIndex++;
      // Collects every following row with the same weekday, so Alf covers that whole weekday.
      while (weekday == MuhurtaArray[index].Vaar)
      {
        if (Alf.Count <= alfIndex)
        {
          Alf.Add(new _AfterLagnaShudhi());
        }

        Alf[alfIndex].MuArr.CopyMuhurtaArray(MuhurtaArray[index]);
        if ((mmVivahSpecial[4] != 4) & (mmVivahSpecial[0] != 4))
        {
          Alf[alfIndex].VivArr.CopyVivahArray(VivahArray[index]);
        }

        Alf[alfIndex].DayNum = MuhurtaArray[index].MuDayNum;
        alfIndex++;
        index++;
        if (index >= MuhurtaArray.Count)
        {
          break;
        }
      }

      // Back to the exact sunrise. The astronomy set-up below is done at that moment.
      dayNum -= 0.0001d;
      byte lagnaSign;
      double sunDegree = 0.0d;
      double lagnaTime = 0.0d;
      gDesiredDate = GlobalFunction.DaysToDateTime(dayNum);
      astronomy.SetEphemerisOptions();
      astronomy.Initialise(ToDtType(gDesiredDate), ToTmType(gDesiredDate), Input.lat, Input.longi, Input.zone, Convert.ToDouble(Input.TCor), 'L', false);
      sunDegree = GlobalFunction.ActiveSet.PlanetDegree[0];

      // The lagna at sunrise is taken as the Sun's sign, 1-based: 95 degrees gives 4.
      lagnaSign = Convert.ToByte((int)Truncate(sunDegree / 30.0d) + 1);
      lagnaTime = LagnaEndHour(gDesiredDate, lagnaSign);
      double previousTime = 0.0d;
      calcDate = ToDtType(gDesiredDate);
      tmForCalc = ToTmType(Convert.ToDateTime(MyDegStr(lagnaTime)));
      double lagnaDayNum = astronomy.Days(calcDate, tmForCalc);
      int hourOffset = 0;
      // Local midnight as a day number, so ToTime values are hours from that midnight.
      double dayStart = Truncate(dayNum + Zone / 360d) - Zone / 360d;
      for (int i = 0; i < Alf.Count; i++)
      {
        // A row ending before the current lagna ends lies wholly in that sign. Lagna is stored
        // 0-based, sign 4 becoming 3.
        if (Alf[i].DayNum < lagnaDayNum)
        {
          Alf[i].Lagna = (byte)((lagnaSign + 11) % 12);
          Alf[i].ToTime = (Alf[i].DayNum - dayStart) * 24.0d;
        }
        else
        {
          // Otherwise a copy ending at the lagna end is inserted before the row. The row moves to
          // i + 1 and is tested against the next sign on the next pass, so the loop grows Alf as
          // it goes.
          Alf.Insert(i, AccessingBinaryFile.CopyAlfArrayObject(Alf[i]));
          Alf[i].Lagna = (byte)((lagnaSign + 11) % 12);
          Alf[i].ToTime = lagnaTime + hourOffset;
          Alf[i].DayNum = lagnaDayNum;
          // Moves to the next sign with values 0..11; 11 becomes 0, which LagnaEndHour treats as
          // the end of sign 12.
          lagnaSign = Convert.ToByte(((lagnaSign + 1) + 12) % 12);
          lagnaTime = LagnaEndHour(gDesiredDate, lagnaSign);
          // An end hour earlier than the previous one has passed midnight. The date moves on a
          // day, and ToTime gets 24 (0x18) hours added.
          if (previousTime > lagnaTime)
          {
            gDesiredDate = gDesiredDate.AddDays(1.0);
            hourOffset = 0x18;
            lagnaTime = LagnaEndHour(gDesiredDate, lagnaSign);
          }

          previousTime = lagnaTime;
          calcDate = ToDtType(gDesiredDate);
          tmForCalc.StrToTmType(MyDegStr(lagnaTime));
          lagnaDayNum = astronomy.Days(calcDate, tmForCalc);
        }
      }

      gDesiredDate = gDesiredDate.AddDays(-1.0);
      AlfTotMaxMarks = new short[Alf.Count];
      alfIndex = 0;
      while (alfIndex < Alf.Count)
      {
        Alf[alfIndex].Points = Alf[alfIndex].MuArr.Points;
        AlfTotMaxMarks[alfIndex] = 0;
        int markIndex;
        // Starts from the sum of the row's 52 panchang max marks.
        for (markIndex = 0; markIndex < 52; markIndex++)
        {
          AlfTotMaxMarks[alfIndex] = (short)(AlfTotMaxMarks[alfIndex] + Alf[alfIndex].MuArr.MaxMarks[markIndex]);
        }

        // House of the Moon from the lagna, 0-based: Moon in 1 with lagna 10 gives 3.
        byte house = (byte)(((Alf[alfIndex].MuArr.Rasi[2] - Alf[alfIndex].Lagna) + 12) % 12);
        ApplyHouseMarks((byte)mmMoonInHouse[12], mmMoonInHouse[house], house, 52, alfIndex);
        AlfTotMaxMarks[alfIndex] = (short)(AlfTotMaxMarks[alfIndex] + Alf[alfIndex].MaxMarks[52]);
        Alf[alfIndex].Points += Alf[alfIndex].Marks[52];
        house = Alf[alfIndex].Lagna;
        ApplyHouseMarks((byte)mmLagnaNature[12], mmLagnaNature[house], house, 53, alfIndex);
        AlfTotMaxMarks[alfIndex] = (short)(AlfTotMaxMarks[alfIndex] + Alf[alfIndex].MaxMarks[53]);
        Alf[alfIndex].Points += Alf[alfIndex].Marks[53];
        for (int planet = 1; planet <= 9; planet++)
        {
          house = (byte)(((Alf[alfIndex].MuArr.Rasi[planet] - Alf[alfIndex].Lagna) + 12) % 12);
          ApplyHouseMarks((byte)mmPlanetInHouse[12], mmPlanetInHouse[house], house, (short)(53 + planet), alfIndex);
          // Planet houses count a fifth, by integer division: 10 gives 2, 3 gives 0.
          Alf[alfIndex].MaxMarks[53 + planet] = (byte)(Alf[alfIndex].MaxMarks[53 + planet] / 5);
          Alf[alfIndex].Marks[53 + planet] = (byte)(Alf[alfIndex].Marks[53 + planet] / 5);
          AlfTotMaxMarks[alfIndex] = (short)(AlfTotMaxMarks[alfIndex] + Alf[alfIndex].MaxMarks[53 + planet]);
          Alf[alfIndex].Points += Alf[alfIndex].Marks[53 + planet];
        }

        if ((mmVivahSpecial[4] != 4) & (mmVivahSpecial[0] != 4))
        {
          MarkVivahLagnaShuddhi(alfIndex);
        }

        AlfTotMaxMarks[alfIndex] = (short)(AlfTotMaxMarks[alfIndex] + Alf[alfIndex].MaxMarks[63]);
        Alf[alfIndex].Points += Alf[alfIndex].Marks[63];
        // Any critical reject (FlagRej 1) among slots 52..63 rejects the whole row.
        for (int rejectIndex = 52; rejectIndex <= 63; rejectIndex++)
        {
          if (Alf[alfIndex].FlagRej[rejectIndex] == 1)
          {
            Alf[alfIndex].MuArr.FlagReject = 1;
          }
        }

        // Then adds the row's own max marks from slot 62 to the end.
        for (int extraIndex = 62; extraIndex < Alf[alfIndex].MuArr.MaxMarks.Length; extraIndex++)
        {
          AlfTotMaxMarks[alfIndex] = (short)(AlfTotMaxMarks[alfIndex] + Alf[alfIndex].MuArr.MaxMarks[extraIndex]);
        }

        alfIndex = (ushort)(alfIndex + 1);
      }
    }

    /// <summary>
    /// In mode 0 a value of 0 is critical: FlagRej 1 rejects, 1 gives 5 marks and others give 10,
    /// out of 10. In mode 1 nothing rejects: 0, 1 and others give 0, 3 and 5, out of 5. Any other
    /// mode, such as 4, writes nothing to the slot.
    /// </summary>
    private void ApplyHouseMarks(byte houseNature, byte houseValue, byte house, short markIndex, ushort alfIndex)
    {
      switch (houseNature)
      {
        case 0x1:
          {
            switch (houseValue)
            {
              case 0x0:
                {
                  Alf[alfIndex].FlagRej[markIndex] = 2;
                  Alf[alfIndex].Marks[markIndex] = 0;
                  break;
                }

              case 0x1:
                {
                  Alf[alfIndex].FlagRej[markIndex] = 2;
                  Alf[alfIndex].Marks[markIndex] = 3;
                  break;
                }

              default:
                {
                  Alf[alfIndex].FlagRej[markIndex] = 2;
                  Alf[alfIndex].Marks[markIndex] = 5;
                  break;
                }
            }

            Alf[alfIndex].MaxMarks[markIndex] = 5;
            break;
          }

        case 0x0:
          {
            switch (houseValue)
            {
              case 0x0:
                {
                  Alf[alfIndex].FlagRej[markIndex] = 1;
                  Alf[alfIndex].Marks[markIndex] = 0;
                  break;
                }

              case 0x1:
                {
                  Alf[alfIndex].FlagRej[markIndex] = 2;
                  Alf[alfIndex].Marks[markIndex] = 5;
                  break;
                }

              default:
                {
                  Alf[alfIndex].FlagRej[markIndex] = 3;
                  Alf[alfIndex].Marks[markIndex] = 10;
                  break;
                }
            }

            Alf[alfIndex].MaxMarks[markIndex] = 10;
            break;
          }
      }
    }

    /// <summary>
    /// Inserts after row count a copy whose end is halfway between the local sunrise hour and
    /// midnight. MuFrom and MuTo are not read.
    /// </summary>
    public void MakeTimeUptoNextSunrise(double MuFrom, double MuTo, int count)
    {
      double InputFromDate = astronomy.SunRise(Truncate(TimeDetailForDay[count].MuDayNum) + 0.5d) + (Zone / 360d);
      // The local sunrise hour h becomes the day fraction (h + 24) / 48, added to the local day's
      // integer part: sunrise at 06:00 gives 0.625, 15:00.
      InputFromDate = Truncate(InputFromDate) + ((TimeStrToHours(TimeStr(InputFromDate - (Zone / 360d))) + 24.0d) / 48.0d); // check for 30 min (24+hr/4)
      TimeDetailForDay.Insert(count + 1, AccessingBinaryFile.CopyMuhurtaArrayObject(TimeDetailForDay[count]));
      TimeDetailForDay[count + 1].MuDayNum = InputFromDate;
    }

    /// <summary>
    /// Fills every mm array from the first dtMaster row matching the category and subindex. With no
    /// matching row, rows[0] throws IndexOutOfRangeException; a column with fewer values than the
    /// array's length throws the same way.
    /// </summary>
    internal void LoadMasterSettings(byte categoryIndex, byte subIndex)
    {
      DataRow[] rows = GlobalFunction.dtMaster.Select("categoryindex=" + categoryIndex + " and subindex=" + subIndex);
      for (byte n = 0; n < mmNakshatra.Length; n = (byte)(n + 1))
      {
        mmNakshatra[n] = Convert.ToByte(rows[0]["Nakshatra"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmTithi.Length; n = (byte)(n + 1))
      {
        mmTithi[n] = Convert.ToByte(rows[0]["Tithi"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmKaran.Length; n = (byte)(n + 1))
      {
        mmKaran[n] = Convert.ToByte(rows[0]["Karan"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmYoga.Length; n = (byte)(n + 1))
      {
        mmYoga[n] = Convert.ToByte(rows[0]["Yoga"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmVaar.Length; n = (byte)(n + 1))
      {
        mmVaar[n] = Convert.ToByte(rows[0]["Vaar"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmSuninSign.Length; n = (byte)(n + 1))
      {
        mmSuninSign[n] = Convert.ToByte(rows[0]["SunInSign"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmTara.Length; n = (byte)(n + 1))
      {
        mmTara[n] = Convert.ToByte(rows[0]["TaraBala"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmMoonfromMoon.Length; n = (byte)(n + 1))
      {
        mmMoonfromMoon[n] = Convert.ToByte(rows[0]["ChandraBala"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmSunfromMoon.Length; n = (byte)(n + 1))
      {
        mmSunfromMoon[n] = Convert.ToByte(rows[0]["SuryaBala"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmVivahSpecial.Length; n = (byte)(n + 1))
      {
        mmVivahSpecial[n] = Convert.ToByte(rows[0]["VivahSpecial"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmVastuSpecial.Length; n = (byte)(n + 1))
      {
        mmVastuSpecial[n] = Convert.ToByte(rows[0]["VastuSpecial"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmYatra.Length; n = (byte)(n + 1))
      {
        mmYatra[n] = Convert.ToByte(rows[0]["YatraSpecialCheck"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmPlanetCombust.Length; n = (byte)(n + 1))
      {
        mmPlanetCombust[n] = Convert.ToByte(rows[0]["PlanetCombust"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmYogaInausp.Length; n = (byte)(n + 1))
      {
        mmYogaInausp[n] = Convert.ToByte(rows[0]["InauspiciousYoga"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmInAuspicious.Length; n = (byte)(n + 1))
      {
        mmInAuspicious[n] = Convert.ToByte(rows[0]["InauspiciousTithi"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmYogaAusp.Length; n = (byte)(n + 1))
      {
        mmYogaAusp[n] = Convert.ToByte(rows[0]["AuspiciousYoga"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmAuspicious.Length; n = (byte)(n + 1))
      {
        mmAuspicious[n] = Convert.ToByte(rows[0]["AuspiciousTithi"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmMoonInHouse.Length; n = (byte)(n + 1))
      {
        mmMoonInHouse[n] = Convert.ToByte(rows[0]["MoonInHouse"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmLagnaNature.Length; n = (byte)(n + 1))
      {
        mmLagnaNature[n] = Convert.ToByte(rows[0]["LagnaNature"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmPlanetInHouse.Length; n = (byte)(n + 1))
      {
        mmPlanetInHouse[n] = Convert.ToByte(rows[0]["PlanetInHouse"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmChaugharia.Length; n = (byte)(n + 1))
      {
        mmChaugharia[n] = Convert.ToByte(rows[0]["Chaugharia"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmHora.Length; n = (byte)(n + 1))
      {
        mmHora[n] = Convert.ToByte(rows[0]["Hora"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmDirection.Length; n = (byte)(n + 1))
      {
        mmDirection[n] = Convert.ToByte(rows[0]["Direction_TimeSetting"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmMoninSign.Length; n = (byte)(n + 1))
      {
        mmMoninSign[n] = Convert.ToByte(rows[0]["MoonInSign"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmSpecialCheck.Length; n = (byte)(n + 1))
      {
        mmSpecialCheck[n] = Convert.ToByte(rows[0]["SpecialCheck"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmEclipse.Length; n = (byte)(n + 1))
      {
        mmEclipse[n] = Convert.ToByte(rows[0]["Eclipse"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmMahPaksh.Length; n = (byte)(n + 1))
      {
        mmMahPaksh[n] = Convert.ToByte(rows[0]["MahPaksh"].ToString().Split(',')[n]);
      }

      for (byte n = 0; n < mmSuninSign_Sayan.Length; n = (byte)(n + 1))
      {
        mmSuninSign_Sayan[n] = Convert.ToByte(rows[0]["SunInSign_Sayan"].ToString().Split(',')[n]);
      }
    }

    /// <summary>
    /// Rounds toward zero: 1.5 gives 1 and -1.5 gives -1.
    /// </summary>
    private double Truncate(double value)
    {
      if (value < 0.0d)
      {
        return Math.Ceiling(value);
      }

      return Math.Floor(value);
    }

    /// <summary>
    /// Gives each row a weekday number 0..6 taken from the integer local day number of a sunrise.
    /// Rows ending after one sunrise, up to and including the next, share a number one more than
    /// row 0's.
    /// </summary>
    private void AssignWeekdays()
    {
      MuDayNum = MuhurtaArray[0].MuDayNum;
      double sunrise = astronomy.SunRise(Truncate(MuDayNum + (Zone / 360.0d)) + 0.5d);
      double weekday = Astronomy.Modulo(Truncate(sunrise + (Zone / 360.0d)) - 2.0d, 7.0d);
      MuhurtaArray[0].Vaar = Convert.ToByte(weekday);
      // Rows after row 0 take the next weekday, up to the following sunrise.
      weekday = (byte)((weekday + 1.0d) % 7.0d);
      sunrise = astronomy.SunRise(sunrise + (Zone / 360.0d) + 1.5d);
      for (ushort i = 1; i <= Cntr; i++)
      {
        MuDayNum = MuhurtaArray[i].MuDayNum;
        if (MuDayNum < sunrise)
        {
          MuhurtaArray[i].Vaar = Convert.ToByte(weekday);
        }
        else if (MuDayNum == sunrise)
        {
          MuhurtaArray[i].Vaar = Convert.ToByte(weekday);
          sunrise = astronomy.SunRise(sunrise + (Zone / 360.0d) + 1.5d);
          weekday = Astronomy.Modulo(Truncate(sunrise + (Zone / 360.0d)) - 2.0d, 7.0d);
        }
        else
        {
          Cntr++;
          MuhurtaArray.Insert(i, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[i]));
          if ((mmVivahSpecial[0] != 4) & (mmVivahSpecial[4] != 4))
          {
            VivahArray.Insert(i, AccessingBinaryFile.CopyVivahArrayObject(VivahArray[i]));
          }

          MuhurtaArray[i].MuDayNum = sunrise;
          MuhurtaArray[i].Vaar = Convert.ToByte(weekday);
          sunrise = astronomy.SunRise(sunrise + (Zone / 360.0d) + 1.5d);
          weekday = Astronomy.Modulo(Truncate(sunrise + (Zone / 360.0d)) - 2.0d, 7.0d);
        }
      }
    }

    /// <summary>
    /// Sets the search going: the Astronomy engine, the rule arrays that LoadMasterSettings fills
    /// (one entry per value and, last, the rule's mode: 0 = may reject, 1 = marks only, 4 = check off),
    /// the daily time-window choices that InitializeMuhurtaInputVariables picks from by index,
    /// and the MuhurthaAccess rules (GlobalFunction.dtMaster).
    /// </summary>
    public MuhurtaProcess()
    {
      astronomy = new Astronomy();
      Input = new InputValues();
      mmNakshatra = new byte[28];       // 27 nakshatras, rule
      mmTithi = new byte[31];           // 30 tithis, rule
      mmKaran = new byte[12];           // 11 karanas, rule
      mmYoga = new byte[28];            // 27 yogas, rule
      mmVaar = new byte[8];             // 7 weekdays, rule
      mmSuninSign = new byte[13];       // 12 signs, rule
      mmSuninSign_Sayan = new byte[13];
      mmMoninSign = new byte[13];
      mmTara = new byte[10];            // 9 taras from the birth nakshatra, rule
      mmMoonfromMoon = new byte[13];    // chandra bala: Moon's house from the birth sign, rule
      mmSunfromMoon = new byte[13];     // surya bala: Sun's house from the birth sign, rule
      mmLagnaNature = new byte[13];
      mmPlanetInHouse = new byte[13];
      mmMoonInHouse = new byte[13];
      mmAuspicious = new byte[6];       // Nanda, Bhadra, Jaya, Rikta, Purna tithis (2 or 3 = good), on/off
      mmInAuspicious = new byte[3];     // Amavasya, Dagdha tithi (0 = reject, 1 = marks only), on/off
      mmVivahSpecial = new byte[5];     // Rekha, lagna shuddhi, Panch shalaka, Mrityu baan, on/off
      mmVastuSpecial = new byte[5];     // [3] Agni baan, [4] on/off
      mmPlanetCombust = new byte[7];
      mmYogaAusp = new byte[10];
      mmYogaInausp = new byte[7];
      mmHora = new byte[8];
      mmYatra = new byte[7];
      mmChaugharia = new byte[11];
      mmDirection = new byte[2];
      mmSpecialCheck = new byte[21];
      mmEclipse = new byte[5];
      mmMahPaksh = new byte[27];
      // From: sunrise or sunset plus 0..11 hours; to: the next sunrise or the sunset less 0..11 hours
      auxStrings2 = new string[24];
      auxStrings1 = new string[24];
      // Hour 3 gives "SR+3" and "SS+3" in auxStrings2 and "SR-3" and "SS-3" in auxStrings1.
      for (int hour = 0; hour < 12; hour++)
      {
        auxStrings2[hour] = hour == 0 ? "SR" : "SR+" + hour;
        auxStrings2[hour + 12] = hour == 0 ? "SS" : "SS+" + hour;
        auxStrings1[hour] = hour == 0 ? "SR" : "SR-" + hour;
        auxStrings1[hour + 12] = hour == 0 ? "SS" : "SS-" + hour;
      }

      GlobalFunction.GetConnectionForMuhurta();
    }

    /// <summary>
    /// Scores the day rules that no marker scores, then works out the marriage Rekha points
    /// (VivahArray, which AssignWeekdays keeps in step with MuhurtaArray).
    /// Mark slots: 0 nakshatra, 1 tithi, 2 karan, 4 yoga, 5 Sun's sign, 6 Sun's sayan sign, 7 Moon's sign,
    /// 8 tithi group, 9 Amavasya, 10 Dagdha tithi, 11/12 tara bala, 13/14 chandra bala and
    /// 15/16 surya bala of persons 1/2, 113 Agni baan.
    /// </summary>
    private void MarkPanchangElements()
    {
      // Dagdha tithi (of either paksha) for the Sun in Aries .. Pisces
      byte[] dagdhaTithi = { 6, 4, 8, 6, 10, 8, 12, 10, 2, 12, 4, 2 };
      // Negative entries mean that person's birth data is unknown, and its tara or bala checks are
      // skipped.
      sbyte[] birth = { Input.BirthNak1, Input.BirthRasi1, Input.BirthNak2, Input.BirthRasi2 };
      for (ushort i = 0; i <= Cntr; i++)
      {
        _MuhurtaArray row = MuhurtaArray[i];
        // Tithi 1..30 becomes an index 0..29, clamped at 0.
        byte tithi = (byte)Math.Max(row.Tithi - 1, 0);
        ApplyVaarMarks(mmNakshatra[27], mmNakshatra[row.Nakshatra[2]], row.Nakshatra[2], 0, i);
        ApplyVaarMarks(mmTithi[30], mmTithi[tithi], tithi, 1, i);
        ApplyVaarMarks(mmKaran[11], mmKaran[row.Karan], row.Karan, 2, i);
        ApplyVaarMarks(mmYoga[27], mmYoga[row.Yoga], row.Yoga, 4, i);
        ApplyVaarMarks(mmSuninSign[12], mmSuninSign[row.Rasi[1]], row.Rasi[1], 5, i);
        ApplyVaarMarks(mmSuninSign_Sayan[12], mmSuninSign_Sayan[row.Rasi_Sayan[1]], row.Rasi_Sayan[1], 6, i);
        ApplyVaarMarks(mmMoninSign[12], mmMoninSign[row.Rasi[2]], row.Rasi[2], 7, i);
        if (mmAuspicious[5] != 4)
        {
          // Index mod 5 gives the tithi group: tithi 8, index 7, gives group 2.
          ApplyGoodMarks(mmAuspicious[tithi % 5], 8, i);
        }

        if (mmInAuspicious[2] != 4)
        {
          if (row.Tithi == 30)
          {
            ApplyDoshaMarks(mmInAuspicious[0], 9, i);
          }

          // Index mod 15 plus one is the tithi within the paksha, checked against the Sun's sign:
          // Sun in sign 1 wants 4, so tithi 19 (18 % 15 + 1 = 4) matches.
          if (tithi % 15 + 1 == dagdhaTithi[row.Rasi[1]])
          {
            ApplyDoshaMarks(mmInAuspicious[1], 10, i);
          }
        }

        for (int person = 0; person < 2; person++)
        {
          if (birth[2 * person] >= 0)
          {
            // Nakshatras counted on from the birth one, mod 9: row 20 with birth 5 gives 15 % 9 =
            // 6.
            byte tara = (byte)((row.Nakshatra[2] - birth[2 * person] + 27) % 27 % 9);
            ApplyVaarMarks(mmTara[9], mmTara[tara], tara, (short)(11 + person), i);
          }

          if (birth[2 * person + 1] >= 0)
          {
            // Sign of the Moon (and below, the Sun) counted from the birth sign, 0-based: sign 2
            // from birth sign 10 gives 4.
            byte house = (byte)((row.Rasi[2] - birth[2 * person + 1] + 12) % 12);
            ApplyVaarMarks(mmMoonfromMoon[12], mmMoonfromMoon[house], house, (short)(13 + person), i);
            house = (byte)((row.Rasi[1] - birth[2 * person + 1] + 12) % 12);
            ApplyVaarMarks(mmSunfromMoon[12], mmSunfromMoon[house], house, (short)(15 + person), i);
          }
        }

        if ((mmVastuSpecial[4] != 4) && (row.AgniBaan == 1))
        {
          ApplyDoshaMarks(mmVastuSpecial[3], 113, i);
        }
      }

      if ((mmVivahSpecial[0] != 4) & (mmVivahSpecial[4] != 4))
      {
        SetRekhaPoints();
      }
    }

    /// <summary>"HH:MM[:SS]" to decimal hours.</summary>
    private double TimeStrToHours(string time)
    {
      // "06:30:15" gives 6 + 0.5 + 0.0042 = 6.5042. A string without a colon throws on parts[1].
      string[] parts = time.Split(':');
      double hours = Convert.ToDouble(parts[0]) + Convert.ToDouble(parts[1]) / 60.0;
      if (parts.Length > 2)
      {
        hours += Convert.ToDouble(parts[2]) / 3600.0;
      }

      return hours;
    }

    /// <summary>
    /// Keeps each day to the chosen time window (fromTime..toTime, see the constructor): splits the
    /// rows at the window's edges and rejects the rows outside it (FlagReject, and the critical FlagRej[107]).
    /// </summary>
    private void ApplyTimeWindow(int count, string fromTime, string toTime)
    {
      List<short> totMaxMarks = new List<short>(TotMaxMarks);
      bool vivah = (mmVivahSpecial[0] != 4) & (mmVivahSpecial[4] != 4);
      // The window is worked out again only when a row falls on a new day, found by the sunrise
      // looked up just before the row's end.
      double daySunRise = double.MinValue;
      double windowFrom = 0.0d;
      double windowTo = 0.0d;
      for (int i = 1; i <= count; i++)
      {
        double start = MuhurtaArray[i - 1].MuDayNum;
        double end = MuhurtaArray[i].MuDayNum;
        double sunRise = astronomy.SunRise(end - 0.00001d);
        if (sunRise != daySunRise)
        {
          daySunRise = sunRise;
          windowFrom = WindowEdge(fromTime, sunRise, false);
          windowTo = WindowEdge(toTime, sunRise, true);
        }

        // The lower edge is tried first, and at most one split is made per row. After a split the
        // tail row, now at i + 1, is checked next and can be split at the other edge.
        foreach (double edge in new double[] { Math.Min(windowFrom, windowTo), Math.Max(windowFrom, windowTo) })
        {
          // The 0.00001-day (about 0.86 s) tolerance stops an edge that falls on a row boundary
          // from making an empty row.
          if ((edge - start > 0.00001d) && (end - edge > 0.00001d))
          {
            MuhurtaArray.Insert(i, AccessingBinaryFile.CopyMuhurtaArrayObject(MuhurtaArray[i]));
            MuhurtaArray[i].MuDayNum = edge;
            // Duplicates the max-marks entry so TotMaxMarks stays aligned with the inserted row.
            totMaxMarks.Insert(i, totMaxMarks[i]);
            if (vivah)
            {
              VivahArray.Insert(i, AccessingBinaryFile.CopyVivahArrayObject(VivahArray[i]));
            }

            count++;
            end = edge;
            break;
          }
        }

        // A row starting before the window or ending after it is rejected outright.
        if ((start < windowFrom - 0.00001d) || (end > windowTo + 0.00001d))
        {
          MuhurtaArray[i].FlagReject = 1;
          MuhurtaArray[i].FlagRej[107] = 1;
        }
      }

      // Cntr becomes the new last index after the splits.
      Cntr = count;
      TotMaxMarks = totMaxMarks.ToArray();
    }

    /// <summary>Day number of a window edge "SR"/"SS"[+/-hours] of the day that starts at sunRise.</summary>
    private double WindowEdge(string time, double sunRise, bool isEnd)
    {
      // Only the first two characters choose the base; any prefix besides "SR" or "SS" leaves the
      // default base and ignores the rest.
      string from = time.Length >= 2 ? time.Substring(0, 2).ToUpper() : time;
      // The default base for an end is the next sunrise and for a start this sunrise. "SS" takes
      // the sunset for both.
      double edge = isEnd ? astronomy.SunRise(sunRise + 1.5d) : sunRise;
      if (from == "SS")
      {
        edge = astronomy.SunSet(sunRise);
      }

      if (((from == "SR") || (from == "SS")) && (time.Length > 2))
      {
        // A signed hour suffix moves the edge: "SS-3" gives sunset minus 0.125 day, "SR+2" gives
        // sunrise plus 0.083 day.
        edge += Convert.ToInt16(time.Substring(2).Trim()) / 24.0d;
      }

      return edge;
    }

    /// <summary>
    /// Hour of date (local time from its midnight) at which the lagna leaves sign (1 = Aries),
    /// i.e. reaches sign * 30 degrees; the first such moment of that day.
    /// </summary>
    private double LagnaEndHour(DateTime date, byte sign)
    {
      TmType midnight;
      midnight.Hour = 0;
      midnight.Minute = 0;
      midnight.Second = 0;
      double dayStart = astronomy.Days(ToDtType(date), midnight);
      double from = dayStart;
      double lagna = astronomy.CalcDegreePanchang(0, from);
      // Degrees the lagna still has to move to reach sign * 30: lagna at 100 degrees and sign 4
      // leaves 20.
      double left = Astronomy.Modulo(sign * 30.0d - lagna, 360.0d);
      double step = 1.0d / 24.0d;
      // the lagna goes round once a sidereal day: find the hour in which it reaches the sign's end
      bool halving = false;
      // Steps an hour at a time while the next step stays short of the target. Once a step would
      // reach it, the step halves on every pass. Since the lagna covers 360 degrees in about a
      // day, halving starts within about 24 passes, leaving some 24 halvings and a final step well
      // under a second.
      for (int pass = 0; pass < 48; pass++)
      {
        double next = astronomy.CalcDegreePanchang(0, from + step);
        double moved = Astronomy.Modulo(next - lagna, 360.0d);
        if (moved < left)
        {
          from += step;
          left -= moved;
          lagna = next;
        }
        else
        {
          halving = true;
        }

        if (halving)
        {
          step /= 2.0d;
        }
      }

      // from + step is the first time at or past the sign's end, given as hours after the date's
      // midnight.
      return (from + step - dayStart) * 24.0d;
    }

    /// <summary>
    /// Marriage lagna shuddhi of Alf[alfIndex] into mark 63 (rule mmVivahSpecial[1]): the 7th and
    /// 8th houses empty, Venus not in the 6th nor Mars in the 8th, the Moon not in the 6th, 8th or 12th.
    /// </summary>
    private void MarkVivahLagnaShuddhi(ushort alfIndex)
    {
      _AfterLagnaShudhi alf = Alf[alfIndex];
      // Slot p holds planet p's 0-based house from the lagna; slot 0 is never filled, so the
      // searches below start at 1.
      byte[] house = new byte[10];
      for (int planet = 1; planet <= 9; planet++)
      {
        house[planet] = (byte)((alf.MuArr.Rasi[planet] - alf.Lagna + 12) % 12);
      }

      alf.LagnaShuddhiFlag[0] = (byte)(Array.IndexOf(house, (byte)6, 1) < 0 ? 1 : 0);
      alf.LagnaShuddhiFlag[1] = (byte)(Array.IndexOf(house, (byte)7, 1) < 0 ? 1 : 0);
      // Slots 6 and 3 are the planets the summary names Venus and Mars, and slot 2 below is the
      // Moon.
      alf.LagnaShuddhiFlag[2] = (byte)((house[6] != 5) && (house[3] != 7) ? 1 : 0);
      alf.LagnaShuddhiFlag[3] = (byte)((house[2] != 5) && (house[2] != 7) && (house[2] != 11) ? 1 : 0);
      // Each passed check is worth 5 of 20: three passes give LagnaShuddhiRej 1 and 15 marks.
      // FlagRej is 3 when all four pass, or else 1 (reject) in rule mode 0 and 2 otherwise.
      alf.LagnaShuddhiRej = (byte)(4 - alf.LagnaShuddhiFlag.Sum(flag => flag));
      alf.Marks[63] = (byte)(5 * (4 - alf.LagnaShuddhiRej));
      alf.MaxMarks[63] = 20;
      alf.FlagRej[63] = (byte)(alf.LagnaShuddhiRej == 0 ? 3 : (mmVivahSpecial[1] == 0 ? 1 : 2));
      // Mode 4 turns the check off: no marks and flag 5.
      if (mmVivahSpecial[1] == 4)
      {
        alf.Marks[63] = 0;
        alf.MaxMarks[63] = 0;
        alf.FlagRej[63] = 5;
      }
    }

    /// <summary>Local time of day of a day number, "HH:MM[:SS]" (the place's zone, Zone).</summary>
    public string TimeStr(double days)
    {
      // Adds 0.000001 day (about 0.09 s) before taking the fraction, so a time a hair under a
      // boundary is not pushed back. Fraction 0.3 with Zone 82.5 gives 0.529 day, 12:42.
      double local = days + Zone / 360.0d + 0.000001d;
      return MyDegStr((local - Math.Floor(local)) * 24.0d);
    }

    /// <summary>Decimal hours (24 and over for the small hours of the next day) to "HH:MM[:SS]".</summary>
    public string MyDegStr(double hours)
    {
      TmType time = new TmType();
      time.NumToTmType(hours);
      return time.TimeToStr();
    }
  }
}
