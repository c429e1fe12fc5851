/*
 * Reads date-keyed transit records from database tables and hands them out one at a time through
 * public holder objects. It also provides static helpers that deep-copy muhurta result objects.
 * ReadFileHeader loads per-file record counts into TH and resets the cursor CurrRec. The dated
 * ReadForward overload then loads a window of rows into recordTable and decodes its first row, and
 * the single-argument overload walks that table by serial number. Each successful read advances
 * CurrRec by one, and callers read the decoded values from N1TD to N4TD afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace DallaRa
{
    public class AccessingBinaryFile
    {
        /// <summary>
        /// Cursor shared by both ReadForward overloads: the Sno of the next record to read.
        /// GetCurrentRecordNo and SetPosToRecordNo read and set it directly.
        /// </summary>
        public long CurrRec = 0;

        /// <summary>
        /// Its per-file counts N1 to N4 are the upper bounds that ReadForward checks CurrRec
        /// against, so ReadFileHeader should run before any read.
        /// </summary>
        public TransiteHeader TH = new TransiteHeader();
        /// <summary>
        /// Each read overwrites the previous values held here.
        /// </summary>
        public N1TransiteData N1TD = new N1TransiteData();
        public N2TransiteData N2TD = new N2TransiteData();
        public N3TransiteData N3TD = new N3TransiteData();
        public N4TransiteData N4TD = new N4TransiteData();
        public N5TransiteData N5TD = new N5TransiteData();


        /// <summary>
        /// Window of rows loaded by the dated ReadForward overload. The single-argument overload
        /// only searches this table, so the dated overload must have run first.
        /// </summary>
        internal System.Data.DataTable recordTable;
       

        /// <summary>
        /// Each FileType from N1 to N5 needs a row in TransitHeader. Select returns an empty array
        /// for a missing type, and dr[0] then throws IndexOutOfRangeException. With duplicate rows,
        /// only the first match is used.
        /// </summary>
        public void ReadFileHeader()
        {
            string SQry="";

            GlobalFunction.GetConnectionForTransit();

            SQry = "Select * from TransitHeader";

            System.Data.DataTable dt = DBModule.GetDataTable(SQry, "LeoMaster",true);
            System.Data.DataRow[] dr;

            dr = dt.Select("FileType='N1'");
            TH.N1 = Convert.ToInt32(dr[0]["TotalRec"]);
            TH.StDateN1 = Convert.ToDouble(dr[0]["StartDate"]);
            TH.EndDateN1 = Convert.ToDouble(dr[0]["EndDate"]);

            dr = dt.Select("FileType='N2'");
            TH.N2 = Convert.ToInt32(dr[0]["TotalRec"]);
            TH.StDateN2 = Convert.ToDouble(dr[0]["StartDate"]);
            TH.EndDateN2 = Convert.ToDouble(dr[0]["EndDate"]);

            dr = dt.Select("FileType='N3'");
            TH.N3 = Convert.ToInt32(dr[0]["TotalRec"]);
            TH.StDateN3= Convert.ToDouble(dr[0]["StartDate"]);
            TH.EndDateN3 = Convert.ToDouble(dr[0]["EndDate"]);

            dr = dt.Select("FileType='N4'");
            TH.N4 = Convert.ToInt32(dr[0]["TotalRec"]);
            TH.StDateN4 = Convert.ToDouble(dr[0]["StartDate"]);
            TH.EndDateN4 = Convert.ToDouble(dr[0]["EndDate"]);

            dr = dt.Select("FileType='N5'");
            TH.N5 = Convert.ToInt32(dr[0]["TotalRec"]);
            TH.StDateN5 = Convert.ToDouble(dr[0]["StartDate"]);
            TH.EndDateN5 = Convert.ToDouble(dr[0]["EndDate"]);
            
            // Any earlier position is discarded here; the next dated ReadForward sets the cursor
            // again from the rows it loads.
            CurrRec = 0;
        }
        
        /// <summary>
        /// Finds the earliest row strictly after daysTo, widens daysTo to that row's date, then
        /// loads every row with Date from days through that date, ordered by Sno. Example: days =
        /// 100.0, daysTo = 100.5 and a next stored date of 100.75 give a window from 100.0 to
        /// 100.750000001. Returns false when no row follows daysTo, when the window is empty, when
        /// CurrRec is out of range, or when fileno is not 1 to 4.
        /// </summary>
        public bool ReadForward(System.Int16 fileno,double days,double daysTo)
        {
            string Sqry="";
            // InvariantCulture keeps the decimal separator a dot in the SQL text whatever the
            // thread culture. The table name comes from fileno, so fileno 3 queries
            // TransitMasterRec3_2000.
            Sqry = "Select top 1 * from TransitMasterRec" + fileno + "_2000  where Date>" + daysTo.ToString(System.Globalization.CultureInfo.InvariantCulture) + " Order By Date";
            System.Data.DataTable dt1 = DBModule.GetDataTable(Sqry, "LeoMaster",true);
            if (dt1.Rows.Count == 0)
                return false;
            // The 1e-9 margin keeps the row just found inside the Date<= bound after the double is
            // written back out as text.
            daysTo = Convert.ToDouble(dt1.Rows[0]["Date"])+0.000000001;
            Sqry = "Select * from TransitMasterRec" + fileno + "_2000  where Date>=" + days.ToString(System.Globalization.CultureInfo.InvariantCulture) + "  and Date<=" + daysTo.ToString(System.Globalization.CultureInfo.InvariantCulture)+ " Order By Sno";
            recordTable= DBModule.GetDataTable(Sqry, "LeoMaster",true);

            System.Int16 bool1=0;
            if (recordTable.Rows.Count > 0)
            {
                // CurrRec takes the lowest Sno in the window. After a successful decode it is
                // incremented, so the single-argument overload picks up the next Sno.
                CurrRec = Convert.ToInt64(recordTable.Rows[0]["SNO"]);
                // Value holds comma-separated numbers, and each file reads a fixed number of
                // leading fields: 6 for file 1, 7 for file 3, 1 for files 2 and 4. A missing field
                // throws IndexOutOfRangeException, and a non-numeric or out-of-range field makes
                // Convert throw.
                string[] result = recordTable.Rows[0]["Value"].ToString().Split(new Char[] { ',' });
                if (fileno == 1)
                {
                    // Records count from 0, so a Sno equal to the header total is past the end;
                    // the read then fails without moving CurrRec.
                    if (CurrRec < TH.N1 && CurrRec >= 0)
                    {
                        N1TD.Date = Convert.ToDouble(recordTable.Rows[0]["Date"]);
                        N1TD.SunRasiNx = Convert.ToByte(result[0]);
                        N1TD.MonRasiNx = Convert.ToByte(result[1]);
                        N1TD.Karan = Convert.ToByte(result[2]);
                        N1TD.Yoga = Convert.ToByte(result[3]);
                        N1TD.Mah = Convert.ToByte(result[4]);
                        N1TD.Eclipse = Convert.ToByte(result[5]);
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
                else if (fileno == 2 && CurrRec >= 0)
                {
                    if (CurrRec < TH.N2)
                    {
                        N2TD.Date = Convert.ToDouble(recordTable.Rows[0]["Date"]);
                        N2TD.SunDeg = Convert.ToInt16(result[0]);
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
                else if (fileno == 3 && CurrRec >= 0)
                {
                    // SRNP is replaced even when the range check fails, so the previous values are
                    // lost in either case.
                    N3TD.SRNP = new byte[10];
                    if (CurrRec < TH.N3)
                    {
                        int ab = 0;
                        N3TD.Date = Convert.ToDouble(recordTable.Rows[0]["Date"]);
                        // Fields 0 to 6 go to SRNP[3] to SRNP[9], and SRNP[0] to SRNP[2] stay
                        // zero. For example, a Value of "5,1,..." puts 5 in SRNP[3].
                        for (int aa = 3; aa <= 9; aa++)
                        {
                            N3TD.SRNP[aa] = Convert.ToByte(result[ab]);
                            ab++;
                        }
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
                else if (fileno == 4 && CurrRec >= 0)
                {
                    if (CurrRec < TH.N4)
                    {
                        N4TD.Date = Convert.ToDouble(recordTable.Rows[0]["Date"]);
                        N4TD.SunDeg = Convert.ToInt16(result[0]);
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
            }
            // bool1 becomes 1 only in a branch that decoded a record; fileno 5 or any other value
            // falls through with 0.
            if (bool1 == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Decodes the row whose Sno equals CurrRec from the already loaded recordTable, without a
        /// new query and in the same way as the dated overload. Repeated calls step through the
        /// window one Sno at a time. It returns false at the end of the window, at a gap in Sno
        /// values, or when the header count is reached.
        /// </summary>
        public bool ReadForward(short fileno)
        {
            // The filter embeds CurrRec as a number, and only the first matching row is used.
            System.Data.DataRow[] result1 = recordTable.Select("Sno="+CurrRec, "SNo ASC");
            System.Int16 bool1 = 0;

            if (result1.Length > 0)
            {
                CurrRec = Convert.ToInt64(result1[0]["SNO"]);
                string[] result = result1[0]["Value"].ToString().Split(new char[] { ',' });

                if (fileno == 1)
                {
                    if (CurrRec < TH.N1 && CurrRec >= 0)
                    {
                        N1TD.Date = Convert.ToDouble(result1[0]["Date"]);
                        N1TD.SunRasiNx = Convert.ToByte(result[0]);
                        N1TD.MonRasiNx = Convert.ToByte(result[1]);
                        N1TD.Karan = Convert.ToByte(result[2]);
                        N1TD.Yoga = Convert.ToByte(result[3]);
                        N1TD.Mah = Convert.ToByte(result[4]);
                        N1TD.Eclipse = Convert.ToByte(result[5]);
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
                else if (fileno == 2 && CurrRec >= 0)
                {
                    if (CurrRec < TH.N2)
                    {
                        N2TD.Date = Convert.ToDouble(result1[0]["Date"]);
                        N2TD.SunDeg = Convert.ToInt16(result[0]);
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
                else if (fileno == 3 && CurrRec >= 0)
                {
                    N3TD.SRNP = new byte[10];
                    if (CurrRec < TH.N3)
                    {
                        int ab = 0;
                        N3TD.Date = Convert.ToDouble(result1[0]["Date"]);
                        for (int aa = 3; aa <= 9; aa++)
                        {
                            N3TD.SRNP[aa] = Convert.ToByte(result[ab]);
                            ab++;
                        }
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }
                else if (fileno == 4 && CurrRec >= 0)
                {
                    if (CurrRec < TH.N4)
                    {
                        N4TD.Date = Convert.ToDouble(result1[0]["Date"]);
                        N4TD.SunDeg = Convert.ToInt16(result[0]);
                        CurrRec++;
                        bool1 = 1;
                    }
                    else
                        bool1 = 0;
                }

            }

            if (bool1 == 1)
                return true;
            else
                return false;
        }
        
        public long GetCurrentRecordNo()
        {
            return CurrRec;
        }

        /// <summary>
        /// Moves only the cursor: the next single-argument ReadForward reads the row with Sno n, if
        /// that row is in recordTable.
        /// </summary>
        public void SetPosToRecordNo(long n,short fileno)
        {
            CurrRec = n;
        }

        /// <summary>
        /// Returns a new _MuhurtaArray with every field of src copied. Arrays are copied element by
        /// element into the new object's own arrays, so later changes to the copy leave src
        /// untouched. CopyTo throws ArgumentException if a source array is longer than its
        /// counterpart, which can only happen if a public array field was replaced with a longer
        /// one.
        /// </summary>
        public static _MuhurtaArray CopyMuhurtaArrayObject(_MuhurtaArray src)
        {
            _MuhurtaArray dest = new _MuhurtaArray();
            src.Retro.CopyTo(dest.Retro,0);
            src.CombustFromTable.CopyTo(dest.CombustFromTable,0);
            src.Rasi.CopyTo(dest.Rasi,0);
            src.Rasi_Sayan.CopyTo(dest.Rasi_Sayan,0); 
            src.Nakshatra.CopyTo(dest.Nakshatra,0); 
            dest.Tithi = src.Tithi; 
            dest.Yoga = src.Yoga; 
            dest.Karan = src.Karan; 
            dest.Mah = src.Mah; 
            dest.Vaar = src.Vaar; 
            dest.Adhik = src.Adhik;
            src.Marks.CopyTo(dest.Marks,0);
            src.MaxMarks.CopyTo(dest.MaxMarks,0); 
            src.FlagRej.CopyTo(dest.FlagRej,0); 
            dest.Points = src.Points; 
            dest.FlagReject = src.FlagReject; 
            dest.MuDayNum = src.MuDayNum; 
            dest.Ayan_Gola = src.Ayan_Gola; 
            dest.Sankranti = src.Sankranti;
            dest.TithiAdhik_Kshay = src.TithiAdhik_Kshay;
            dest.TithiEnd = src.TithiEnd; 
            dest.JupInLeo = src.JupInLeo; 
            dest.TithiGandaant = src.TithiGandaant;
            dest.NakshatraEnd = src.NakshatraEnd;
            dest.NakshatraGandaant = src.NakshatraGandaant;
            dest.Paat = src.Paat; 
            dest.MarsYuti = src.MarsYuti;
            dest.SatYuti = src.SatYuti; 
            dest.RahuYuti = src.RahuYuti; 
            dest.KetuYuti = src.KetuYuti; 
            dest.SunVedh = src.SunVedh; 
            dest.MarsVedh = src.MarsVedh; 
            dest.SatVedh = src.SatVedh; 
            dest.RahuVedh = src.RahuVedh; 
            dest.KetuVedh = src.KetuVedh;
            dest.PanchShalaka_SunVedh = src.PanchShalaka_SunVedh;
            dest.PanchShalaka_MarsVedh = src.PanchShalaka_MarsVedh;
            dest.PanchShalaka_SatVedh = src.PanchShalaka_SatVedh; 
            dest.PanchShalaka_RahuVedh = src.PanchShalaka_RahuVedh; 
            dest.PanchShalaka_KetuVedh = src.PanchShalaka_KetuVedh; 
            dest.PaadVedh = src.PaadVedh; 
            dest.MrityuBaan = src.MrityuBaan; 
            dest.AgniBaan = src.AgniBaan; 
            dest.NripBaan = src.NripBaan; 
            dest.ChorBaan = src.ChorBaan; 
            dest.RogaBaan = src.RogaBaan;
            dest.KrantiSamya = src.KrantiSamya;
            dest.Full_PartialEclipse = src.Full_PartialEclipse; 
            dest.EclipseNakshatra = src.EclipseNakshatra; 
            dest.LagnaShuddhi = src.LagnaShuddhi; 
            dest.Paksh13Day = src.Paksh13Day; 
            dest.Parigh_VishkumbhYoga = src.Parigh_VishkumbhYoga; 
            dest.MahPakshFlag = src.MahPakshFlag; 
            dest.RahuKaal = src.RahuKaal; 
            dest.GulikKaal = src.GulikKaal;
            dest.YumghantakKaal = src.YumghantakKaal;
            dest.Chaughariya = src.Chaughariya; 
            dest.Hora = src.Hora;

            return dest;
        }

        /// <summary>
        /// Same pattern: the new object's 10- and 15-entry arrays receive Rekhaye and RekhaPlanet,
        /// and RekhaTotal is copied by value.
        /// </summary>
        public static _VivahArray CopyVivahArrayObject(_VivahArray src1)
        {
            _VivahArray dest = new _VivahArray();
            src1.RekhaPlanet.CopyTo(dest.RekhaPlanet,0);
            src1.Rekhaye.CopyTo(dest.Rekhaye,0);
            dest.RekhaTotal = src1.RekhaTotal;
            return dest;
        }

        /// <summary>
        /// MuArr and VivArr are filled in place through their instance copy methods, so the nested
        /// objects are not shared with src1.
        /// </summary>
        public static _AfterLagnaShudhi CopyAlfArrayObject(_AfterLagnaShudhi src1)
        {
            _AfterLagnaShudhi dest = new _AfterLagnaShudhi();            
            dest.MuArr.CopyMuhurtaArray(src1.MuArr);
            dest.VivArr.CopyVivahArray(src1.VivArr);
            src1.DaanPlanet.CopyTo(dest.DaanPlanet,0);
            src1.LagnaShuddhiFlag.CopyTo(dest.LagnaShuddhiFlag,0);
            dest.IshtaGrahNo = src1.IshtaGrahNo;
            dest.Vimshopakbala = src1.Vimshopakbala;
            dest.ToTime = src1.ToTime;
            dest.DayNum = src1.DayNum;
            dest.Lagna = src1.Lagna;
            dest.LagnaShuddhiRej = src1.LagnaShuddhiRej;
            src1.Marks.CopyTo(dest.Marks,0);
            src1.FlagRej.CopyTo(dest.FlagRej,0);

            return dest;
        }
    }
}
