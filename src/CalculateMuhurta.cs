/*
 * Holds per-day muhurta results and the lagna-level results built on them, as plain classes with
 * public fields and arrays sized at construction. _AfterLagnaShudhi nests one _MuhurtaArray and
 * one _VivahArray. CopyMuhurtaArray and CopyVivahArray overwrite the receiving object from a
 * source, copying arrays element by element into the receiver's existing arrays. As a result,
 * these methods never leave two objects sharing an array.
 */
using System;
using System.Collections.Generic;
using System.Web;


namespace DallaRa
{
    /// <summary>
    /// Marks, FlagRej and MaxMarks hold 65 entries here against 117 in _MuhurtaArray. Copying the
    /// larger arrays into these with CopyTo would throw ArgumentException.
    /// </summary>
    public class _AfterLagnaShudhi
    {
        public _MuhurtaArray MuArr = new _MuhurtaArray();
        public _VivahArray VivArr = new _VivahArray();
        public Byte[] DaanPlanet=new Byte[5];
        public Byte[] LagnaShuddhiFlag=new Byte[4];
        public Byte IshtaGrahNo;
        public int Vimshopakbala;
        public double ToTime;
        public double DayNum;
        public Int32 BestTime;
        public Int32 ValidMuhurta;
        public Byte Lagna;
        public Byte LagnaShuddhiRej;
        public Byte[] Marks = new Byte[65];
        public Byte[] FlagRej = new Byte[65];
        public Byte[] MaxMarks = new Byte[65];
        public Int16 Points;
    }

    public class _MuhurtaArray
    {
        public Byte[] Retro = new Byte[10];
        public Byte[] CombustFromTable = new Byte[10];
        public Byte[] Rasi = new Byte[10];
        public Byte[] Rasi_Sayan = new Byte[10];
        public Byte[] Nakshatra = new Byte[10];
        public Byte Tithi=0, Yoga=0,Karan=0, Mah=0, Vaar=0;
        public Byte Adhik = 0, Ayan_Gola = 0, Sankranti = 0, TithiAdhik_Kshay=0, TithiEnd=0, NakshatraEnd=0, NakshatraGandaant=0, TithiGandaant=0, JupInLeo=0, Paat=0,MarsYuti=0, SatYuti=0, RahuYuti=0, KetuYuti=0, SunVedh=0, MarsVedh=0, SatVedh=0, RahuVedh=0, KetuVedh=0, MrityuBaan=0, KrantiSamya = 0, AgniBaan = 0, NripBaan = 0, ChorBaan = 0, RogaBaan = 0, PanchShalaka_SunVedh = 0,PanchShalaka_MarsVedh = 0,PanchShalaka_SatVedh = 0,PanchShalaka_RahuVedh = 0,PanchShalaka_KetuVedh = 0,PaadVedh = 0,Full_PartialEclipse = 0,EclipseNakshatra = 0,LagnaShuddhi = 0, Paksh13Day = 0, Parigh_VishkumbhYoga = 0, MahPakshFlag = 0, RahuKaal = 0, GulikKaal = 0, YumghantakKaal = 0, Chaughariya = 0,Hora = 0;
        public Byte[] Marks = new Byte[117];
        public Byte[] FlagRej = new Byte[117];
        public Byte[] MaxMarks = new Byte[117];
        public Int16 Points;
        public Byte FlagReject;
        public double MuDayNum;

        /// <summary>
        /// Overwrites this object in place from src, field by field; CopyAlfArrayObject uses it on
        /// its nested MuArr. CopyTo requires each of this object's arrays to be at least as long as
        /// the matching array in src. With the sizes set at construction, they match exactly. A
        /// null src throws NullReferenceException at the first access, before anything is copied.
        /// </summary>
        public void CopyMuhurtaArray(_MuhurtaArray src)
        {
            src.Retro.CopyTo(Retro, 0);
            src.CombustFromTable.CopyTo(CombustFromTable, 0);
            src.Rasi.CopyTo(Rasi, 0);
            src.Rasi_Sayan.CopyTo(Rasi_Sayan, 0);
            src.Nakshatra.CopyTo(Nakshatra, 0);
            this.Tithi = src.Tithi;
            this.Yoga = src.Yoga;
            this.Karan = src.Karan;
            this.Mah = src.Mah;
            this.Vaar = src.Vaar;
            this.Adhik = src.Adhik;
            src.Marks.CopyTo(Marks, 0);
            src.MaxMarks.CopyTo(MaxMarks, 0);
            src.FlagRej.CopyTo(FlagRej, 0);
            this.Points = src.Points;
            this.FlagReject = src.FlagReject;
            this.MuDayNum = src.MuDayNum;

            // These flags are single bytes, so assignment copies the value and nothing is left
            // shared with src.
            Ayan_Gola = src.Ayan_Gola;
            Sankranti = src.Sankranti;
            TithiAdhik_Kshay = src.TithiAdhik_Kshay;
            TithiEnd = src.TithiEnd;
            JupInLeo = src.JupInLeo;
            TithiGandaant = src.TithiGandaant;
            NakshatraEnd = src.NakshatraEnd;
            NakshatraGandaant = src.NakshatraGandaant;
            Paat = src.Paat;
            MarsYuti = src.MarsYuti;
            SatYuti = src.SatYuti;
            RahuYuti = src.RahuYuti;
            KetuYuti = src.KetuYuti;
            SunVedh = src.SunVedh;
            MarsVedh = src.MarsVedh;
            SatVedh = src.SatVedh;
            RahuVedh = src.RahuVedh;
            KetuVedh = src.KetuVedh;
            PanchShalaka_SunVedh = src.PanchShalaka_SunVedh;
            PanchShalaka_MarsVedh = src.PanchShalaka_MarsVedh;
            PanchShalaka_SatVedh = src.PanchShalaka_SatVedh;
            PanchShalaka_RahuVedh = src.PanchShalaka_RahuVedh;
            PanchShalaka_KetuVedh = src.PanchShalaka_KetuVedh;
            PaadVedh = src.PaadVedh;
            MrityuBaan = src.MrityuBaan;
            AgniBaan = src.AgniBaan;
            NripBaan = src.NripBaan;
            ChorBaan = src.ChorBaan;
            RogaBaan = src.RogaBaan;
            KrantiSamya = src.KrantiSamya;
            Full_PartialEclipse = src.Full_PartialEclipse;
            EclipseNakshatra = src.EclipseNakshatra;
            LagnaShuddhi = src.LagnaShuddhi;
            Paksh13Day = src.Paksh13Day;
            Parigh_VishkumbhYoga = src.Parigh_VishkumbhYoga;
            MahPakshFlag = src.MahPakshFlag;
            RahuKaal = src.RahuKaal;
            GulikKaal = src.GulikKaal;
            YumghantakKaal = src.YumghantakKaal;
            Chaughariya = src.Chaughariya;
            Hora = src.Hora;
        }
    }

    public class _VivahArray
    {
        public Byte[] Rekhaye = new Byte[10];
        public Byte[] RekhaPlanet = new Byte[15];
        public Byte RekhaTotal = 0;

        /// <summary>
        /// The same in-place pattern applies: CopyTo succeeds only while this object's RekhaPlanet
        /// has at least 15 entries and Rekhaye at least 10, as set at construction.
        /// </summary>
        public void CopyVivahArray(_VivahArray src1)
        {
            src1.RekhaPlanet.CopyTo(RekhaPlanet,0);
            src1.Rekhaye.CopyTo(Rekhaye, 0);
            RekhaTotal = src1.RekhaTotal;
        }
    }
}
