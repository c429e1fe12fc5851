/*
 * Walks the MuhurtaArray rows from index 0 to Cntr and stamps markers on them: a planetary hour
 * number in Hora, combustion spans in columns 5 and 6 of CombustFromTable, and a JupInLeo flag for
 * Jupiter-in-Leo periods read from the database. MarkHora and MarkJupiterInLeo insert a copy of an
 * existing row at a boundary time and raise Cntr, so later loops see the new row. Each marker is
 * skipped when its option array holds 4 at the checked slot. The scans compare rows against rising
 * boundary times, so they depend on rows being in ascending MuDayNum order. MarkHora and
 * MarkJupiterInLeo both use the rowIndex field as a scratch cursor.
 */
using System;
using System.Collections;
using System.Data;

namespace DallaRa
{
  public partial class MuhurtaProcess
  {
    /// <summary>
    /// Splits each sunrise-to-sunrise day into 24 equal horas and gives each row at or before a
    /// hora's end that hora's lord number. A day's rows are labelled only once the outer loop
    /// reaches a row at or past that day's next sunrise.
    /// </summary>
    private void MarkHora()
    {
      // Slot 7 of mmHora set to 4 disables hora marking.
      if ((int) this.mmHora[7] == 4)
        return;
      double sunRise = 0.0;
      double nextSunRise = 0.0;
      byte startLord = 0;
      byte horaLord = 0;
      double dayStart = 0.0;
      double horaLength = 0.0;
      sunRise = this.astronomy.SunRise(this.MuhurtaArray[0].MuDayNum);
      // The first lord comes from the day number: truncate sunrise plus Zone/360, subtract 2, take
      // modulo 7 and add 1. A truncated value of 100 gives (98 mod 7) + 1 = 1.
      startLord = (byte) (Astronomy.Modulo((double) this.Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
      // The next day's boundary is the sunrise found from a point 1.5 days past the zone-shifted
      // sunrise.
      nextSunRise = this.astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
      dayStart = sunRise;
      // Because dayStart was just set to sunRise, this works out to exactly 1/24 of a day per
      // hora.
      horaLength = (dayStart + 1.0 - sunRise) / 24.0;
      this.rowIndex = 0;
      // Each insert below also increments index and Cntr, so index keeps pointing at the same
      // original row.
      for (int index = 1; index <= this.Cntr; index++)
      {
        if (this.MuhurtaArray[index].MuDayNum >= nextSunRise)
        {
          // sunRise is reused as a running clock; each pass moves it to the end of the current
          // hora.
          for (byte hour = 1; hour <= 24; hour++)
          {
            sunRise += horaLength;
            // Successive horas step the lord by 5 modulo 7. With startLord 1 the lords run 1, 6,
            // 4, 2, 0, 5, 3 and are stored plus one as 2, 7, 5, 3, 1, 6, 4.
            horaLord = (byte) Astronomy.Modulo((double) (startLord + 5 * (hour - 1)), 7.0);
            // Rows ending at or before the hora end take this hora; rowIndex < index keeps
            // labelling inside the day that ends before the triggering row.
            while (sunRise >= this.MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex < index)
            {
              this.MuhurtaArray[this.rowIndex].Hora = (byte) (horaLord + 1);
              this.rowIndex++;
            }
            if (this.rowIndex > 0)
            {
              // A row is split off at the hora end only when that end lies strictly between two
              // rows and within a millionth of a day of both.
              if (sunRise < this.MuhurtaArray[this.rowIndex].MuDayNum && this.MuhurtaArray[this.rowIndex].MuDayNum - sunRise < 1E-06 && (sunRise > this.MuhurtaArray[this.rowIndex - 1].MuDayNum && sunRise - this.MuhurtaArray[this.rowIndex - 1].MuDayNum < 1E-06))
              {
                // The copy keeps the current row's other fields but is moved to the hora end and
                // given this hora. index, rowIndex and Cntr all shift by one so the cursors stay
                // on the same original rows.
                this.MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(this.MuhurtaArray[this.rowIndex]));
                this.MuhurtaArray[this.rowIndex].MuDayNum = sunRise;
                this.MuhurtaArray[this.rowIndex].Hora = (byte) (horaLord + 1);
                this.Cntr++;
                index++;
                this.rowIndex++;
              }
            }
            else if (sunRise < this.MuhurtaArray[this.rowIndex].MuDayNum && this.MuhurtaArray[this.rowIndex].MuDayNum - sunRise < 1E-06)
            {
              // With no row labelled yet there is no previous row to compare, so only the gap to
              // the upcoming row is tested.
              this.MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(this.MuhurtaArray[this.rowIndex]));
              this.MuhurtaArray[this.rowIndex].MuDayNum = sunRise;
              this.MuhurtaArray[this.rowIndex].Hora = (byte) (horaLord + 1);
              this.Cntr++;
              index++;
              this.rowIndex++;
            }
          }
          // The next day starts at the row that triggered labelling, and its sunrise is taken from
          // 0.001 of a day past that row's time.
          this.rowIndex = index;
          sunRise = this.astronomy.SunRise(this.MuhurtaArray[index].MuDayNum + 0.001);
          startLord = (byte) (Astronomy.Modulo((double) this.Truncate(sunRise + this.Zone / 360.0) - 2.0, 7.0) + 1.0);
          nextSunRise = this.astronomy.SunRise(sunRise + this.Zone / 360.0 + 1.5);
          dayStart = sunRise;
          horaLength = (dayStart + 1.0 - sunRise) / 24.0;
        }
      }
    }

    /// <summary>
    /// Widens each combust span in column 5 (option slot 0) and column 6 (option slot 3) of
    /// CombustFromTable to whole weekdays. The span's own weekday gets 1, weekdays before it get 2,
    /// and weekdays after it get 3.
    /// </summary>
    private void MarkPlanetCombust()
    {
      // Slot 6 set to 4 turns off both columns; slots 0 and 3 each turn off one column.
      if ((int) this.mmPlanetCombust[6] != 4)
      {
        if ((int) this.mmPlanetCombust[0] != 4)
        {
          byte weekday = this.MuhurtaArray[0].Vaar;
          byte extraDays = 1;
          int boundaryCount = 0;
          int startIndex = 0;
          int forwardIndex = 0;
          int backwardIndex = 0;
          Hashtable boundaries = new Hashtable();
          // Collects alternating start and end indexes of each run of nonzero values: even keys
          // hold a start, odd keys hold an end.
          for (int index = 1; index <= this.Cntr; index++)
          {
            if (this.MuhurtaArray[index].CombustFromTable[5] != (sbyte) 0)
            {
              boundaries.Add(boundaryCount, index);
              boundaryCount++;
              // Advances through rows still holding 1, stopping at Cntr - 1 at most. The index
              // before the stopping row is the run's end, and the outer loop's increment then
              // steps past the stopping row.
              for (; this.MuhurtaArray[index].CombustFromTable[5] == (sbyte) 1 && index < this.Cntr - 1; index++)
                ;
              boundaries.Add(boundaryCount, index - 1);
              boundaryCount++;
            }
          }
          for (int dt = 0; dt < boundaryCount; dt++)
          {
            startIndex = Convert.ToInt32(boundaries[dt]);
            weekday = this.MuhurtaArray[startIndex].Vaar;
            // At a span start, rows from the start forward that share its weekday become 1, and
            // earlier rows on that weekday become 2.
            if (dt % 2 == 0)
            {
              for (int index = startIndex; index <= this.Cntr; index++)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[5] = (byte) 1;
                }
                else
                {
                  forwardIndex = index;
                  break;
                }
              }
              // backwardIndex ends on the first earlier row of another weekday, where the
              // extra-day loop below begins.
              for (int index = startIndex - 1; index >= 0; index--)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[5] = (byte) 2;
                }
                else
                {
                  backwardIndex = index;
                  break;
                }
              }
              // Slot 1 counts the weekdays marked before the span, including the span's own day. A
              // value of 3 marks the two preceding weekdays with 2.
              extraDays = (byte) ((int) this.mmPlanetCombust[1] - 1);
              for (int day = 0; day < (int) extraDays; day++)
              {
                // (weekday + 6) % 7 steps back one day with wraparound, so 0 becomes 6.
                weekday = (byte) (((int) weekday + 6) % 7);
                for (int index = backwardIndex; index >= 0; index--)
                {
                  if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                  {
                    this.MuhurtaArray[index].CombustFromTable[5] = (byte) 2;
                  }
                  else
                  {
                    backwardIndex = index;
                    break;
                  }
                }
              }
            }
            else if (dt % 2 != 0)
            {
              // At a span end, later rows sharing its weekday become 3, and the end row and
              // earlier rows on its weekday become 1.
              for (int index = startIndex + 1; index <= this.Cntr; index++)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[5] = (byte) 3;
                }
                else
                {
                  forwardIndex = index;
                  break;
                }
              }
              for (int index = startIndex; index >= 0; index--)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[5] = (byte) 1;
                }
                else
                {
                  backwardIndex = index;
                  break;
                }
              }
              // Slot 2 plays the same role for weekdays after the span, each marked 3.
              extraDays = (byte) ((int) this.mmPlanetCombust[2] - 1);
              for (int day = 0; day < (int) extraDays; day++)
              {
                // Steps forward one weekday, wrapping 6 to 0.
                weekday = (byte) (((int) weekday + 1) % 7);
                for (int index = forwardIndex; index <= this.Cntr; index++)
                {
                  if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                  {
                    this.MuhurtaArray[index].CombustFromTable[5] = (byte) 3;
                  }
                  else
                  {
                    forwardIndex = index;
                    break;
                  }
                }
              }
            }
          }
        }
        // Column 6 goes through the same steps, with slots 4 and 5 giving the extra weekdays
        // before and after.
        if ((int) this.mmPlanetCombust[3] != 4)
        {
          byte weekday = this.MuhurtaArray[0].Vaar;
          byte extraDays = 1;
          int boundaryCount = 0;
          int startIndex = 0;
          int forwardIndex = 0;
          int backwardIndex = 0;
          Hashtable boundaries = new Hashtable();
          for (int index = 1; index <= this.Cntr; index++)
          {
            if (this.MuhurtaArray[index].CombustFromTable[6] != (sbyte) 0)
            {
              boundaries.Add(boundaryCount, index);
              boundaryCount++;
              for (; this.MuhurtaArray[index].CombustFromTable[6] == (sbyte) 1 && index < this.Cntr - 1; index++)
                ;
              boundaries.Add(boundaryCount, index - 1);
              boundaryCount++;
            }
          }
          for (int dt = 0; dt < boundaryCount; dt++)
          {
            startIndex = Convert.ToInt32(boundaries[dt]);
            weekday = this.MuhurtaArray[startIndex].Vaar;
            if (dt % 2 == 0)
            {
              for (int index = startIndex; index <= this.Cntr; index++)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[6] = (byte) 1;
                }
                else
                {
                  forwardIndex = index;
                  break;
                }
              }
              for (int index = startIndex - 1; index >= 0; index--)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[6] = (byte) 2;
                }
                else
                {
                  backwardIndex = index;
                  break;
                }
              }
              extraDays = (byte) ((int) this.mmPlanetCombust[4] - 1);
              for (int day = 0; day < (int) extraDays; day++)
              {
                weekday = (byte) (((int) weekday + 6) % 7);
                for (int index = backwardIndex; index >= 0; index--)
                {
                  if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                  {
                    this.MuhurtaArray[index].CombustFromTable[6] = (byte) 2;
                  }
                  else
                  {
                    backwardIndex = index;
                    break;
                  }
                }
              }
            }
            else if (dt % 2 != 0)
            {
              for (int index = startIndex + 1; index <= this.Cntr; index++)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[6] = (byte) 3;
                }
                else
                {
                  forwardIndex = index;
                  break;
                }
              }
              for (int index = startIndex; index >= 0; index--)
              {
                if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                {
                  this.MuhurtaArray[index].CombustFromTable[6] = (byte) 1;
                }
                else
                {
                  backwardIndex = index;
                  break;
                }
              }
              extraDays = (byte) ((int) this.mmPlanetCombust[5] - 1);
              for (int day = 0; day < (int) extraDays; day++)
              {
                weekday = (byte) (((int) weekday + 1) % 7);
                for (int index = forwardIndex; index <= this.Cntr; index++)
                {
                  if ((int) weekday == (int) this.MuhurtaArray[index].Vaar)
                  {
                    this.MuhurtaArray[index].CombustFromTable[6] = (byte) 3;
                  }
                  else
                  {
                    forwardIndex = index;
                    break;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Reads Jupiter-in-Leo periods lying within MuFromDate..MuToDate and sets JupInLeo to 1 on
    /// rows inside each period. Rows are split so that one sits at each period's start and end.
    /// </summary>
    private void MarkJupiterInLeo()
    {
      // Either slot 20 or slot 17 of mmSpecialCheck set to 4 skips this marking.
      if ((int) this.mmSpecialCheck[20] == 4 || (int) this.mmSpecialCheck[17] == 4)
        return;
      // Dates use the invariant culture so the SQL text is formatted the same on every machine.
      string str = "Select * from TransitJupiterInLeoSign  where StartDate>=" + this.MuFromDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + "  and EndDate<=" + this.MuToDate.ToString(System.Globalization.CultureInfo.InvariantCulture) + " Order By StartDate";
      DataTable dataTable = DBModule.GetDataTable(str, "LeoMaster", true);
      int rowIndex = 0;
      while (rowIndex < dataTable.Rows.Count)
      {
        double startDate = Convert.ToDouble(dataTable.Rows[rowIndex]["StartDate"]);
        double endDate = Convert.ToDouble(dataTable.Rows[rowIndex]["EndDate"]);
        // Every row at or past startDate enters the block. Rows already past endDate change
        // nothing, because the cursor cannot advance.
        for (int index = 0; index <= this.Cntr; index++)
        {
          int skip = 0;
          if (this.MuhurtaArray[index].MuDayNum >= startDate)
          {
            this.rowIndex = index;
            // A row is split off at startDate only when the start lies strictly between the
            // previous and current rows, is over 0.0001 of a day before the current row, and the
            // period extends past that row.
            if (endDate > this.MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex < this.Cntr && (startDate < this.MuhurtaArray[this.rowIndex].MuDayNum && startDate > this.MuhurtaArray[this.rowIndex - 1].MuDayNum) && this.MuhurtaArray[this.rowIndex].MuDayNum - startDate > 0.0001)
            {
              this.MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(this.MuhurtaArray[this.rowIndex]));
              this.MuhurtaArray[this.rowIndex].MuDayNum = startDate;
              this.Cntr++;
              this.rowIndex++;
            }
            // Moves the cursor to the first row at or past endDate. Reaching Cntr stops the scan
            // and sets index to Cntr, so the row loop ends after this period.
            while (endDate > this.MuhurtaArray[this.rowIndex].MuDayNum)
            {
              if (this.rowIndex == this.Cntr)
              {
                index = this.Cntr;
                break;
              }
              this.rowIndex++;
              // skip counts how far the cursor moved, so the row loop can jump over the rows this
              // period covers.
              skip = this.rowIndex - index;
            }
            // If that row lies more than 0.0001 of a day beyond endDate, a copy is inserted and
            // moved to endDate, so the flagged range ends exactly there.
            if (endDate != this.MuhurtaArray[this.rowIndex].MuDayNum && this.rowIndex > index && this.MuhurtaArray[this.rowIndex].MuDayNum - endDate > 0.0001)
            {
              this.MuhurtaArray.Insert(this.rowIndex, AccessingBinaryFile.CopyMuhurtaArrayObject(this.MuhurtaArray[this.rowIndex]));
              this.MuhurtaArray[this.rowIndex].MuDayNum = endDate;
              this.Cntr++;
            }
            // Flags rows from the cursor back down to index + 1; the row at index itself stays
            // unflagged.
            while (this.rowIndex > index)
            {
              this.MuhurtaArray[this.rowIndex].JupInLeo = (byte) 1;
              this.rowIndex = this.rowIndex - 1;
            }
            index = index + skip;
          }
        }
        rowIndex++;
      }
    }

    /// <summary>
    /// Members take implicit values 0 through 8 in declaration order, so reordering them changes
    /// their numbers.
    /// </summary>
    public enum Planets
    {
      Sun,
      Mon,
      Mar,
      Mer,
      Jup,
      Ven,
      Sat,
      Rah,
      Ket,
    }
  }
}
