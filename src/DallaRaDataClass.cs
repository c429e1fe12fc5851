/*
 * Converts between a day count, the Year/Month/Day fields and text. NumToDateType fills the fields
 * from a day number using the shared GlobalFunction.ActiveSet.dZone, StrToDtType fills them from
 * text, and the two formatting methods read them back as strings.
 */
using System;
using static System.Math;


namespace DallaRa
{
    public struct DtType
    {
        public int Year;
        public int Month;
        public int Day;
        /// <summary>
        /// Mydaynum counts days from Julian Day 2451545, and dZone/360 of a day is added first.
        /// With Mydaynum 0 and dZone 0 the steps give Day 1, Month 1, Year 2000. Any exception
        /// leaves the fields as they were.
        /// </summary>
        public void NumToDateType(double Mydaynum)
        {
            try 
            { 
                double JDate, JDate0;

                // The 0.000001 lifts values that rounding left just under a whole day past it
                // before Floor.
                JDate = Mydaynum + GlobalFunction.ActiveSet.dZone / 360.0 + 2451545.0 + 0.000001;

                JDate0 = JDate - Floor(JDate);      // fractional part
                JDate = Floor(JDate);               // integer part

                double a, b, c, e, d, f;
                // Julian Days before 2299161 set a to zero, which skips the Gregorian century
                // correction.
                if ((JDate < 2299161.0)) { a = 0.0; } else { a = 1.0; }
                e = a * Floor(((JDate - 1867216.25) / 36524.25));
                d = a + JDate + e - Floor(e / 4.0);
                f = d + 1524.0;
                c = Floor(((f - 122.1) / 365.25));
                b = Floor(365.25 * c);
                e = Floor(((f - b) / 30.61));
                Day = (Int32)(Floor(f - b + JDate0 - Floor(30.61 * e)));
                if ((e > 13.5)) { d = e - 13.0; } else { d = e - 1.0; };
                Month = (Int32)(d);
                if (d < 2.5) { f = 1.0; } else { f = 0.0; };
                Year = (Int32)(c + f - 4716.0);
            }
            catch(Exception e)
            { }
            }

        public string DateToStr()
        {
            // Year is padded to at least two digits, so 2000 prints as 2000 and 5 as 05.
            return string.Format("{0:D2}/{1:D2}/{2:D2}", Day, Month, Year);

        }
        public string DateToStrForPanchang()
        {
            // Only the third and fourth digits of the year are kept. Negative years use dots
            // instead of slashes. A year with fewer than four digits makes Substring throw.
            if (Year > 0)
            {
                return string.Format("{0:D2}/{1:D2}/{2:D2}", Day, Month, Convert.ToInt32(Convert.ToString(Year).Substring(2, 2)));
            }
            else
            {
                return string.Format("{0:D2}.{1:D2}.{2:D2}", Day, Month, Convert.ToInt32(Convert.ToString(Abs(Year)).Substring(2, 2)));

            }
        }
        /// <summary>
        /// Tries '/', then '-', then '.' as separator. Three parts are read as day, month and year.
        /// Otherwise fixed-width DDMMYYYY is read, so 25122023 gives 25, 12, 2023. Failures leave
        /// the fields unchanged.
        /// </summary>
        public void StrToDtType(string DateStr)
        {
            string[] strval;

            try 
            { 
                strval = DateStr.Split(new char[] { '/' });
                if (strval.Length == 1)
                {
                    strval = DateStr.Split(new char[] { '-' });
                }
                if (strval.Length == 1)
                {
                    strval = DateStr.Split(new char[] { '.' });
                }

                if (strval.Length == 3)
                {
                    Day = Convert.ToInt32(strval[0]);
                    Month = Convert.ToInt32(strval[1]);
                    Year = Convert.ToInt32(strval[2]);
                }
                else
                {
                    Day = Convert.ToInt32(DateStr.Substring(0, 2));
                    Month = Convert.ToInt32(DateStr.Substring(2, 2));
                    Year = Convert.ToInt32(DateStr.Substring(4, 4));
                }
            }
            catch(Exception e)
            { }
            }




    }


}
