/*
 * Converts day numbers, decimal hours and text into hour, minute and second fields, and formats
 * them back. The day-number converters add an offset (zone or longitude divided by 360 as a
 * fraction of a day) and a tiny epsilon, then keep the fractional day and split it by truncation.
 * Most of them round to the nearest minute when GlobalFunction.OptCalculationMode is off. The
 * parsers read "H:M[:S]" text with or without an AM/PM suffix, and the converters swallow
 * exceptions, leaving the fields as they were.
 */
using System;

namespace DallaRa
{
	/// <summary>
	/// Time of day as hours, minutes and seconds.
	/// </summary>
	public struct TmType
	{
		public int Hour;
		public int Minute;
		public int Second;
		public void NumToTimeType(double mydaynum)
		{
			try
			{
        // The 0.000001-day epsilon stops the truncation below from losing a unit when floating
        // error leaves the value just under a whole second or minute.
        double rqnew = mydaynum + GlobalFunction.ActiveSet.dZone/360.0 + 0.000001;
				
				// A fraction of 0.5 of a day gives HourNum 12, so 12:00:00; a fraction of 0.75
				// gives 18:00:00.
				double HourNum = (rqnew - Math.Floor(rqnew))*24;
				double h = (int)HourNum;
				double MinNum = (HourNum-h)*60;
				double m = (int)MinNum;
				double s = (int)((MinNum-m)*60);
        // Outside calculation mode, more than 30 seconds rounds the minute up and carries into the
        // hour, so 10:59:45 becomes 11:00; Second keeps the truncated seconds.
        if (!GlobalFunction.OptCalculationMode && s > 30)
        {
          m += 1;
          if (m > 59)
          {
            m = 0;
            h += 1;
          }
        }
				
				Hour = (int)h; Minute = (int)m; Second = (int)s;
			}catch(Exception){}
		}
		/// <summary>
		/// Same split as NumToTimeType, but offset by longitude instead of zone and never rounded.
		/// </summary>
		public void NumToLMT(double mydaynum)
		{
			try
			{
				double rqnew = mydaynum + GlobalFunction.ActiveSet.dLongitude/360.0 + 0.000001;

        double HourNum = (rqnew - Math.Floor(rqnew))*24;
				double h = (int)HourNum;
				double MinNum = (HourNum-h)*60;
				double m = (int)MinNum;
				double s = (int)((MinNum-m)*60);

				Hour = (int)h; Minute = (int)m; Second = (int)s;
			}catch(Exception){}
		}

		/// <summary>
		/// Returns the zone-shifted fractional day as decimal hours in [0, 24), or 0 if anything
		/// throws.
		/// </summary>
		public double NumToHours(double mydaynum)
		{
			try
			{
				double rqnew = mydaynum + GlobalFunction.ActiveSet.dZone/360.0 + 0.000001;
        return (rqnew - Math.Floor(rqnew))*24;
			}
			catch(Exception){}

			return 0.0;
		}
		
		/// <summary>
		/// Splits decimal hours with Math.Floor and does no day wrap: 2.5 gives 2:30:00, and values
		/// of 24 or more keep Hour above 23.
		/// </summary>
		public void NumToTmType(double CDegree)
		{
			try
			{
				double h = Math.Floor(CDegree);
				double CTemp = CDegree-h;
				double m1 = CTemp * 60.0;
				double m = Math.Floor(m1);

				double s1 = m1 - m;
				s1 *= 60.0;
				double s = Math.Floor(s1);

        if (!GlobalFunction.OptCalculationMode && s > 30)
        {
          m += 1;
          if (m > 59)
          {
            m = 0;
            h += 1;
          }
        }
				
				Hour = (int)h; Minute = (int)m; Second = (int)s;
			}catch(Exception){}
		}
		/// <summary>
		/// Same conversion and rounding as NumToTimeType, then formats through TimeToStr.
		/// </summary>
		public string TimeStr(double mydaynum)
		{
			double rqnew = 0.0;

      rqnew = mydaynum + GlobalFunction.ActiveSet.dZone/360.0 + 0.000001;
		
			double HourNum = (rqnew - Math.Floor(rqnew))*24;
			double h = (int)HourNum;
			double MinNum = (HourNum-h)*60;
			double m = (int)MinNum;
			double s = (int)((MinNum-m)*60);
      if (!GlobalFunction.OptCalculationMode && s > 30)
      {
        m += 1;
        if (m > 59)
        {
          m = 0;
          h += 1;
        }
      }
			Hour = (int)h; Minute = (int)m; Second = (int)s;

			return this.TimeToStr();
		}
		
		public string TimeToStr()
		{
      // Seconds appear only in calculation mode; otherwise the result is HH:mm.
      if (GlobalFunction.OptCalculationMode)
        return  string.Format("{0:D2}:{1:D2}:{2:D2}", Hour, Minute, Second);
      else
        return  string.Format("{0:D2}:{1:D2}", Hour, Minute);
		}

    //-- Time
    public string TimeStrFull(double mydaynum)
    {
      double rqnew = 0.0;

      rqnew = mydaynum + GlobalFunction.ActiveSet.dZone/360.0 + 0.000001;
		
      double HourNum = (rqnew - Math.Floor(rqnew))*24;
      double h = (int)HourNum;
      double MinNum = (HourNum-h)*60;
      double m = (int)MinNum;
      double s = (int)((MinNum-m)*60);
      // Rounding applies only for the PA package outside calculation mode, matching TimeToStrFull,
      // which shows seconds for every other package.
      if (GlobalFunction.gPackageType == (int)GlobalFunction.PackageType.PA && 
          !GlobalFunction.OptCalculationMode && s > 30)
      {
        m += 1;
        if (m > 59)
        {
          m = 0;
          h += 1;
        }
      }
      Hour = (int)h; Minute = (int)m; Second = (int)s;

      return this.TimeToStrFull();
    }
		
    public string TimeToStrFull()
    {
      if (GlobalFunction.gPackageType == (int)GlobalFunction.PackageType.PA)
      {
        if(GlobalFunction.OptCalculationMode)
          return  string.Format("{0:D2}:{1:D2}:{2:D2}", Hour, Minute, Second);
        else
          return  string.Format("{0:D2}:{1:D2}", Hour, Minute);
      }
      else
      {
        return  string.Format("{0:D2}:{1:D2}:{2:D2}", Hour, Minute, Second);
      }
    }
		
		public void StrToTmType(string TimeStr)
		{
			try
			{
				string[] temp = TimeStr.Split(new char[]{':'});
				Hour = Convert.ToInt32(temp[0]);
				Minute = Convert.ToInt32(temp[1]);
				// With only two parts, Second keeps its earlier value.
				if(temp.Length == 3)
					Second = Convert.ToInt32(temp[2]);
			}
			catch(Exception){}
		}
		public void StrToTmTypeAMPM(string TimeStr)
		{
			try
			{
        string[] temp = TimeStr.Split(new char[]{' '});
        string[] temp1 = temp[0].Split(new char[]{':'});
        Hour = Convert.ToInt32(temp1[0]);
        Minute = Convert.ToInt32(temp1[1]);
        if(temp1.Length == 3)
          Second = Convert.ToInt32(temp1[2]);
        
        // Hours below 12 with PM gain 12, and 12 AM becomes 0: "3:15 PM" gives 15:15, "12:05 AM"
        // gives 0:05, and "12:05 PM" stays 12:05.
        if(temp.Length>1)
          if(Hour<12)
            if(temp[1]=="PM")//for internationalization, Time is recorded as HH:mm PM
              Hour+=12;
        if(temp.Length>1 && Hour==12 && temp[1]=="AM")
          Hour=0;

      }catch(Exception){}
    }

    public double StrToDec()
    {
      // 1:30:36 gives 1 + 0.5 + 0.01 = 1.51 hours.
      return this.Hour + this.Minute/60.0 + this.Second/(60.0*60.0);
    }
  }
}
