/*
 * Date and time value types that store each part as a char or int with a fixed offset and convert
 * to and from slash- and colon-separated strings. AstroGraph fills them from the clock through
 * StrToDtType and StrToTmType and reads the parts back through the properties.
 */
namespace DallaRa
{
	using System;

	using System.Data.Sql;
	using System.Data.SqlClient;

	public struct DtType
	{
		private char dayCode;
		private char monthCode;
		private int yearValue;
		private char reservedChar1;
		private System.DateTime reservedDate;
		private char reservedChar2;
		private long reservedLong;
		/// <summary>
		/// The arguments are day, month and year. They are parsed as M/d/yyyy before being
		/// assigned, so if DateTime.Parse throws, the exception is swallowed and the date stays
		/// unchanged.
		/// </summary>
		public void AssignDate(int a, int c, int e)
		{
			try
			{
				string Mo, Yr, Date1;
				System.DateTime Time1, Date2;
				Mo = c.ToString();
				Yr = e.ToString();
				Date1 = Mo + "/" + a + "/" + Yr;
				Date2 = System.DateTime.Parse(Date1);
				Time1 = System.DateTime.Now;
				Day = a;
				Month = c;
				Year = e;
			} //End Try

			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Day and month are padded to two digits. A year under 1000 with one or two digits gets a
		/// "200" or "20" prefix, so 5 gives 2005 and 12 gives 2012.
		/// </summary>
		public string DateToStr()
		{
			string DateToStrRet = null;
			string strDay, strMonth, strYear;
			try
			{
				strDay = Day.ToString().Trim();
				if (Day < 10)
					strDay = "0" + Day;
				strMonth = Month.ToString().Trim();
				if (Month < 10)
					strMonth = "0" + Month;
				strYear = Year.ToString().Trim();
				if (Year < 1000)
				{
					if (strYear.Length == 2)
						strYear = "20" + strYear;
					if (strYear.Length == 1)
						strYear = "200" + strYear;
				}
				DateToStrRet = strDay + "/" + strMonth + "/" + strYear;
				return DateToStrRet;
			} //end try

			catch (Exception)
			{
			}

			return DateToStrRet;
		}
		/// <summary>
		/// Day and month are read at fixed positions 0 and 3, so they must be two characters each.
		/// For other lengths the year is the text after position 6, with a later slash dropped, so
		/// "05/03/24" gives year 24. Errors are rethrown as "Invalid Date Format".
		/// </summary>
		public void StrToDtType(string str)
		{
			int Pos = 3;
			string S1, S2;
			try
			{
				if (str == "")
					return;
				Day = int.Parse(str.Substring(0, 2).Trim());
				Month = int.Parse(str.Substring(3, 2).Trim());
				if (str.Length == 10)
				{
					Year = int.Parse(str.Substring((str.Length - 4), 4));
				}
				else
				{
					Pos = str.IndexOf('/', 6);
					if (Pos < 0)
						Pos = str.Length;
					S1 = str.Substring(6, (Pos - 6));
					S2 = (Pos < str.Length) ? str.Substring((Pos + 1), (str.Length - Pos - 1)) : "";
					Year = int.Parse(S1 + S2);
				}
			}
			catch (Exception err)
			{
				throw new Exception("Invalid Date Format " + err.Message);
			}
		}

		/// <summary>
		/// Day is stored as a char offset by 65, so a default struct reads -65 until it is set; a
		/// negative value is stored as 0.
		/// </summary>
		public int Day
		{
			get
			{
				return (dayCode - 65);
			}
			set
			{
				if (value < 0)
					this.dayCode = Convert.ToChar(65);
				else
					dayCode = Convert.ToChar(value + 65);
			}
		}
		public int Month
		{
			get
			{
				return (monthCode - 65);
			}
			set
			{
				if (value < 0)
					this.monthCode = Convert.ToChar(65);
				else
					this.monthCode = Convert.ToChar(value + 65);
			}
		}
		/// <summary>
		/// Year is stored plus 1700 in every branch, so a default struct reads -1700.
		/// </summary>
		public int Year
		{
			get
			{
				return (yearValue - 1700);
			}
			set
			{
				if (value >= 2000)
					this.yearValue = value + 1700;
				else if (value >= 100)
					this.yearValue = value + 1700;
				else
					this.yearValue = value + 1700;
			}
		}
	}

	public struct TmType
	{
		private char hourCode;
		private char minuteCode;
		private char secondCode;
		public string TMToStr()
		{
			string TMToStrRet = null;
			string SS, HH, MM;
			try
			{
				SS = Second.ToString().Trim();
				MM = Minute.ToString().Trim();
				HH = Hour.ToString().Trim();
				if (Second < 10)
					SS = "0" + Second.ToString().Trim();
				if (Minute < 10)
					MM = "0" + Minute.ToString().Trim();
				if (Hour < 10)
					HH = "0" + Hour.ToString().Trim();
				TMToStrRet = HH + ":" + MM + ":" + SS;
				return TMToStrRet;
			}
			catch (Exception)
			{
				return TMToStrRet; //error
			}
		}
		/// <summary>
		/// Splits at the first two colons, so "9:5:7" gives 9, 5 and 7. If the second colon is
		/// missing, Substring throws before any part is assigned, and the exception is swallowed.
		/// </summary>
		public void StrToTmType(string str)
		{
			int Pos;
			int L;
			string S1, S2, S3;
			try
			{
				if (str == "")
					return;
				L = str.Length;
				Pos = str.IndexOf(':');
				S1 = str.Substring(0, Pos);
				S2 = str.Substring((Pos + 1), (L - Pos - 1));
				Pos = S2.IndexOf(':');
				S3 = S2.Substring(0, Pos);
				S2 = S2.Substring((Pos + 1), (S2.Length - Pos - 1));
				Hour = int.Parse(S1);
				Minute = int.Parse(S3);
				Second = int.Parse(S2);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Hour, minute and second use the same char encoding as DtType, offset by 65, with
		/// negatives stored as 0.
		/// </summary>
		public int Hour
		{
			get
			{
				return (hourCode - 65);
			}
			set
			{
				if (value < 0)
					this.hourCode = Convert.ToChar(65);
				else
					this.hourCode = Convert.ToChar(value + 65);
			}
		}
		public int Minute
		{
			get
			{
				return (minuteCode - 65);
			}
			set
			{
				if (value < 0)
					this.minuteCode = Convert.ToChar(65);
				else
					this.minuteCode = Convert.ToChar(value + 65);
			}
		}
		public int Second
		{
			get
			{
				return (secondCode - 65);
			}
			set
			{
				if (value < 0)
					this.secondCode = Convert.ToChar(65);
				else
					this.secondCode = Convert.ToChar(value + 65);
			}
		}
	}

}
