/*
 * Holds a coordinate as whole degrees, minutes and seconds plus a direction letter.
 * StrToLatLongType fills the fields from a colon-separated string, and the other methods read them
 * back, either as signed decimal degrees or as text in several layouts.
 */
using System;

namespace DallaRa
{
    public struct LatLongType
    {
        public int Deg;
        public int Min;
        public int Sec;
        public char Direction;

        /// <summary>
        /// The last character becomes Direction, and the rest is split on ':'. Missing minutes or
        /// seconds become 0, and a fourth part is ignored. For example, "77:12:30E" gives 77, 12,
        /// 30 and 'E'. Bad input, such as an empty string or non-digits, is swallowed, and fields
        /// already assigned keep their new values.
        /// </summary>
        public void StrToLatLongType(string str)
        {
            try
            {

                Direction = Convert.ToChar(str.Substring(str.Length - 1, 1));
                string[] ls_Vals = str.Substring(0, str.Length - 1).Split(':');

                switch (ls_Vals.Length)
                {
                    case 1:
                        Deg = Convert.ToInt32(ls_Vals[0]);
                        Min = 0;
                        Sec = 0;
                        break;
                    case 2:
                        Deg = Convert.ToInt32(ls_Vals[0]);
                        Min = Convert.ToInt32(ls_Vals[1]);
                        Sec = 0;
                        break;
                    case 3:
                        Deg = Convert.ToInt32(ls_Vals[0]);
                        Min = Convert.ToInt32(ls_Vals[1]);
                        Sec = Convert.ToInt32(ls_Vals[2]);
                        break;
                    case 4:
                        Deg = Convert.ToInt32(ls_Vals[0]);
                        Min = Convert.ToInt32(ls_Vals[1]);
                        Sec = Convert.ToInt32(ls_Vals[2]);
                        break;

                }
            }
            catch (Exception )
            { }

        }

        public void StrToLatLong(string str, int len)
        {
        }

        public double StrDeg()
        {
            // Only 'N' and 'E' give a positive sign. For example, 77:12:30E gives 77 + 0.2 +
            // 0.008333 = 77.208333.
            return (Direction == 'N' || Direction == 'E' ? +1 : -1) * (Deg + Min / 60.0 + Sec / 3600.0);
        }

        /// <summary>
        /// D2 pads to two digits. The Full form puts a colon before the direction ("05:03:09:N"),
        /// while the Muhurat form appends it directly ("05:03:09N").
        /// </summary>
        public string LatLongToStrFull()
            { return string.Format("{0:D2}:{1:D2}:{2:D2}:{3}", Deg, Min, Sec, Direction); }
        public string LatLongToStrMuhurat()
            { return string.Format("{0:D2}:{1:D2}:{2:D2}{3}", Deg, Min, Sec, Direction); }
        public string LatLongToStrShort()
            { return string.Format("{0:D2}:{1:D2}:{2:D2}", Deg, Min, Sec); }
        public string LatLongToStr1()
        { return string.Format("{0:D2}:{1:D2}", Deg, Min); }
        public string LatLongToStr2()
        { return string.Format("{0:D2}:{1:D2}{2}", Deg, Min, Direction); }  

    }
}
