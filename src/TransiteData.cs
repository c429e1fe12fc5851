namespace DallaRa
{
    /// <summary>
    /// Header of the transit record sets N1..N5 (table TransitHeader): record count and first and last
    /// day number of each set. Day numbers are in the Astronomy.Days epoch.
    /// </summary>
    public class TransiteHeader
    {
        public int N1, N2, N3, N4, N5;
        public double StDateN1, StDateN2, StDateN3, StDateN4, StDateN5;
        public double EndDateN1, EndDateN2, EndDateN3, EndDateN4, EndDateN5;
    }

    /// <summary>
    /// Record of set N1 (TransitMasterRec1_2000): packed sun and moon rasi/nakshatra, karana, yoga, month and eclipse.
    /// </summary>
    public class N1TransiteData
    {
        public double Date;
        public byte SunRasiNx;
        public byte MonRasiNx;
        public byte Karan;
        public byte Yoga;
        public byte Mah;
        public byte Eclipse;
    }

    /// <summary>
    /// Record of set N2 (TransitMasterRec2_2000): sun degree.
    /// </summary>
    public class N2TransiteData
    {
        public double Date;
        public short SunDeg;
    }

    /// <summary>
    /// Record of set N3 (TransitMasterRec3_2000): planet positions in slots 3..9 of SRNP
    /// (values from 72 and from 36 carry flags, the remainder by 36 is the position).
    /// </summary>
    public class N3TransiteData
    {
        public double Date;
        public byte[] SRNP = new byte[10];
    }

    /// <summary>
    /// Record of set N4 (TransitMasterRec4_2000): sun degree.
    /// </summary>
    public class N4TransiteData
    {
        public double Date;
        public short SunDeg;
    }

    /// <summary>
    /// Record of set N5 (TransitMasterRec5_2000): only its header line is read, no record.
    /// </summary>
    public class N5TransiteData
    {
    }
}
