using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Resources;

namespace DallaRa
{
    public partial class Panchang
    {
        public void GetTimeDetails()
        {
            Astronomy oAstronomy = new Astronomy();
            try
            {
                byte Eclipse, Karan, Tithi, Yog;
                byte SunRas, MoonRas;
                double tstart, tsrise;
                Eclipse = asq;
                Karan = asp;
                Tithi = asm;
                Yog = aso;
                SunRas = asr;
                MoonRas = ass;
                asx = atf = ath = (byte)(atd = atb = asz = 0);
                tstart = atm;
                tsrise = oAstronomy.SunRise(atm + 1.5);
                asv = new double[12];
                asw = new double[12];
                asy = new double[12];
                ata = new double[12];
                atc = new double[12];
                ate = new double[12];
                atg = new double[12];

                while (tsrise > tstart)
                {
                    atl++;
                    if (atl >= this.DTBinaryFile.Rows.Count)
                        break;
                    
                    if (Tithi != Convert.ToByte(DTBinaryFile.Rows[atl]["Tithi"]))
                    {
                        atc[atd] = Convert.ToDouble(DTBinaryFile.Rows[atl-1]["SRDays"]);
                        atd++;
                        Tithi = Convert.ToByte(DTBinaryFile.Rows[atl]["Tithi"]);
                        
                    }
                    if (Yog != Convert.ToByte(DTBinaryFile.Rows[atl]["Yoga"]))
                    {
                        ata[atb] = Convert.ToDouble(DTBinaryFile.Rows[atl-1]["SRDays"]);
                        atb++;
                        Yog = Convert.ToByte(DTBinaryFile.Rows[atl]["Yoga"]);
                        
                    }
                    if (Karan != Convert.ToByte(DTBinaryFile.Rows[atl]["Karan"]))
                    {
                        asy[asz] = Convert.ToDouble(DTBinaryFile.Rows[atl-1]["SRDays"]);
                        asz++;
                        if (GKaran(Karan)==6 || GKaran(Karan)==5)
                        {
                            atg[ath] = Convert.ToDouble(DTBinaryFile.Rows[atl - 1]["SRDays"]);
                            ath++;
                        }
                        Karan = Convert.ToByte(DTBinaryFile.Rows[atl]["Karan"]);             
                       
                    }
                    if (Eclipse != Convert.ToByte(DTBinaryFile.Rows[atl]["Eclipse"]))
                    {
                        ate[atf] = Convert.ToDouble(DTBinaryFile.Rows[atl-1]["SRDays"]);
                        atf++;
                        Eclipse = Convert.ToByte(DTBinaryFile.Rows[atl]["Eclipse"]);
                    }
                    if (SunRas != Convert.ToByte(DTBinaryFile.Rows[atl]["SunRasiNx"]))
                    {
                        asv[0] = Convert.ToDouble(DTBinaryFile.Rows[atl - 1]["SRDays"]);
                        SunRas = Convert.ToByte(DTBinaryFile.Rows[atl]["SunRasiNx"]);
                    }
                    if (MoonRas != Convert.ToByte(DTBinaryFile.Rows[atl]["MoonRasiNx"]))
                    {
                        asw[asx] = Convert.ToDouble(DTBinaryFile.Rows[atl - 1]["SRDays"]);
                        asx++;
                        MoonRas = Convert.ToByte(DTBinaryFile.Rows[atl]["MoonRasiNx"]);
                    }
                    tstart = Convert.ToDouble(DTBinaryFile.Rows[atl]["SRDays"]);
                }
            }
            catch (Exception excL)
            { }
        }
        public string[] SetKaranNm
        {
            set { atp = value; }
        }
        public string[] SetYogaNm
        {
            set { atq = value; }
        }
        public string[] SetRasiNm3
        {
            set { atr = value; }
        }
        public string[] SetRasiNm
        {
            set { ats = value; }
        }
        public string[] SetNakshatraNm
        {
            set { att = value; }
        }
        public string PrintVal(byte FVal, double[] FDays, byte FIndex, int eventId, byte langcode)
        {
            string strEvent = string.Empty;
            string tempEvent = "";
            string strDisp = string.Empty;
            try
            {
                if (langcode == 1)
                {
                    strEvent = "Select EventTextH from EventMaster where EventID=" + eventId;
                    
                }
                else
                {
                    strEvent = "Select EventText from EventMaster where EventID=" + eventId;
                    
                }

                string FText = DBModule.GetExecuteScalar(strEvent, "LeoMaster", true).ToString();
                string strDate = string.Empty;

                strDisp = string.Empty;
                if (eventId == 1002)
                {
                    tempEvent = atp[GKaran((byte)((FVal + 1) % 60))];
                    strDate = TimeStr(FDays[0]);


                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate);
                    }
                    else
                    {
                        string ikey2 = atp[GKaran((byte)((FVal + 2) % 60))];
                        string strdtime2 = TimeStr(FDays[1]);
                        if (FIndex == 2)
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));//2nd Var 
                            strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                                  .Replace("<V2>", ikey2).Replace("<T2>", strdtime2);
                        }
                        else
                        {
                            string ikey3 = atp[GKaran((byte)((FVal + 3) % 60))];
                            string strdtime3 = TimeStr(FDays[2]);
                            strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);//3rd Var 
                            strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                                   .Replace("<V2>", ikey2).Replace("<T2>", strdtime2)
                                                   .Replace("<V3>", ikey3).Replace("<T3>", strdtime3);
                        }
                    }
                }
                else if (eventId == 1003)
                {
                    tempEvent = atq[(FVal + 1) % 27];
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate);
                    }
                    else if (FIndex == 2)
                    {
                        string ikey2 = atq[(FVal + 2) % 27];
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                              .Replace("<V2>", ikey2).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 1001)
                {
                    tempEvent = System.Convert.ToString(FVal % 15 + 1);
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate);
                    }
                    else if (FIndex == 2)
                    {
                        string ikey2 = "";
                        if (FVal == 14)
                            ikey2 = System.Convert.ToString(FVal % 15 + 1);
                        else
                            ikey2 = Convert.ToString((FVal + 1) % 15 + 1);
                        string strdtime2 = TimeStr(FDays[FIndex - 1]);
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<V1>", tempEvent).Replace("<T1>", strDate)
                                              .Replace("<V2>", ikey2).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 2001)
                {
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        if (GKaran(asp) != 6)
                        {
                            strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                            strDisp = strDisp.Replace("<T1>", strDate);
                        }
                        else
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));
                            strDisp = strDisp.Replace("<T1>", strDate);
                        }
                    }
                    else if (FIndex == 2)
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 2002)
                {
                    strDate = TimeStr(FDays[FIndex]);
                    if (FVal == 0)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                }
                else if (eventId == 2003)
                {
                    strDate = TimeStr(FDays[FIndex]);
                    if (FVal == 0)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = strDisp.Replace("<T1>", strDate);
                    }
                }
                else if (eventId == 2004)
                {
                    strDate = TimeStr(FDays[0]);
                    if (FVal == 0)
                        tempEvent = "Solar ";
                    else
                        tempEvent = "Lunar ";

                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        if (FIndex == 2)
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));
                            strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2);
                        }
                        else
                        {
                            string strdtime3 = TimeStr(FDays[2]);
                            strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);
                            strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2).Replace("<T3>", strdtime3);
                        }
                    }
                }
                else if (eventId == 2005)
                {
                    strDate = TimeStr(FDays[0]);
                    if (FVal == 0)
                        tempEvent = "Solar ";
                    else
                        tempEvent = "Lunar ";

                    if (FIndex == 1)
                    {
                        strDisp = FText.Substring(0, FText.IndexOf("<,>"));
                        strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate);
                    }
                    else
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                        strDisp = (tempEvent) + strDisp.Replace("<T1>", strDate).Replace("<T2>", strdtime2);
                    }
                }
                else if (eventId == 3011 || eventId == 3012 || eventId == 3013)
                {
                    strDisp = "";
                    strDate = TimeStr(FDays[0]);
                    byte count = (byte)((FVal + 1) % 36);
                    byte mod = (byte)(count / 3);
                    if (eventId == 3011 || eventId == 3012)
                    {
                        if (mod * 3 == count)
                        {
                            strDisp = FText.Replace("<V>", atr[mod]).Replace("<T>", strDate) + ", ";
                        }
                    }
                    if (eventId == 3011 || eventId == 3013)
                    {
                        mod = (byte)(count + ((Convert.ToInt32(count / 12)) - (Convert.ToInt32(count / 3))));
                        if (count % 3 != 0 || count % 12 == 0)
                        {
                            strDisp = strDisp + FText.Replace("<V>", att[mod]).Replace("<T>", strDate) + ", ";
                        }
                    }
                }
                else if (eventId == 4021 || eventId == 4022 || eventId == 4023)
                {
                    strDisp = "";
                    byte count = 0;
                    byte mod;
                    for (int j = 0; j < FIndex; j++)
                    {
                        count = (byte)((FVal + j + 1) % 36);
                        strDate = TimeStr(FDays[j]);
                        mod = (byte)(count / 3);
                        if (eventId == 4021 || eventId == 4022)
                        {
                            if (mod * 3 == count)
                            {
                                strDisp = strDisp + FText.Replace("<V>", ats[mod]).Replace("<T>", strDate) + ", ";
                            }
                        }
                        if (eventId == 4021 || eventId == 4023)
                        {
                            mod = (byte)(count + ((Convert.ToInt32(count / 12)) - (Convert.ToInt32(count / 3))));
                            if (count % 3 != 0 || count % 12 == 0)
                            {
                                strDisp = strDisp + FText.Replace("<V>", att[mod]).Replace("<T>", strDate) + ", ";
                            }
                        }
                    }
                }
                else if (eventId == 5034 || eventId == 5035 || eventId == 5036 || eventId == 5037
                             || eventId == 5044 || eventId == 5045 || eventId == 5046 || eventId == 5047
                             || eventId == 5054 || eventId == 5055 || eventId == 5056 || eventId == 5057
                              || eventId == 5064 || eventId == 5065 || eventId == 5066 || eventId == 5067
                          || eventId == 5074 || eventId == 5075 || eventId == 5076 || eventId == 5077)
                {
                    strDate = TimeStr(FDays[FIndex]);
                    strDisp = FText.Replace("<T>", strDate);
                }
                else if (eventId == 5032 || eventId == 5042 || eventId == 5052 || eventId == 5062 || eventId == 5072)
                {
                    strDisp = "";
                    strDate = TimeStr(FDays[0]);
                    strDisp = FText.Replace("<V>", atr[FVal]).Replace("<T>", strDate) + ", ";
                }
                else if (eventId == 5033 || eventId == 5043 || eventId == 5053 || eventId == 5063 || eventId == 5073) //Nakshtra
                {
                    strDisp = "";
                    strDate = TimeStr(FDays[0]);
                    strDisp = FText.Replace("<V>", att[FVal]).Replace("<T>", strDate) + ", ";
                }
                else if (eventId == 5031 || eventId == 5041 || eventId == 5051 || eventId == 5061 || eventId == 5071)
                {
                    if (FIndex == 0)
                    {
                        strDisp = "";

                        strDate = TimeStr(FDays[0]);
                        strDisp = FText.Replace("<V>", atr[FVal]).Replace("<T>", strDate) + ", ";
                    }
                    if (FIndex == 1)
                    {
                        strDisp = "";

                        strDate = TimeStr(FDays[0]);
                        strDisp = FText.Replace("<V>", att[FVal]).Replace("<T>", strDate) + ", ";
                    }
                }
                else if (eventId > 7000 && eventId < 8000)
                {
                    strDate = TimeStr(FDays[0]);
                    if (FIndex == 1)
                    {
                        if (FVal == 1)
                        {
                            strDisp = FText.Substring(0, FText.IndexOf("<,>"));//1st Var in Main Var String
                            strDisp = strDisp.Replace("<T>", strDate);
                        }
                        else
                        {
                            strDisp = FText.Substring(FText.IndexOf("<,>") + 3);
                            strDisp = strDisp.Substring(0, strDisp.IndexOf("<,>"));//2nd Var 
                            strDisp = strDisp.Replace("<T>", strDate);
                        }
                    }
                    else if (FIndex == 2)
                    {
                        string strdtime2 = TimeStr(FDays[1]);
                        strDisp = FText.Substring(FText.LastIndexOf("<,>") + 3);//3rd Var 
                        strDisp = strDisp.Replace("<T>", strDate).Replace("<T1>", strdtime2);
                    }
                }
            }
            catch (Exception excL)
            { }
            strDisp = strDisp.Trim();
            if (strDisp.EndsWith(","))
                strDisp = strDisp.Substring(0, strDisp.Length - 1);
            if (strDisp.Contains(","))
                strDisp = strDisp.Replace(",", "*#*");
            
            return strDisp;
           
        }
        public string TimeStr(double Days)
        {
            string strDate = string.Empty;
            try
            {
                Astronomy oAstronomy = new Astronomy();
                double dDays = ToLocalDays(ref Days);
                double t = oAstronomy.SunRise(Days);
                aqt = oAstronomy.SunRise(t + 1.5);
                double t1 = dDays;
                ToLocalHours(ref t1);
                double Hra;
                double Mins;
                double Sec;
                Hra = Math.Floor(t1);
                Mins = t1 - Hra;
                Mins = Mins * 60;
                Sec = Math.Round(Mins);
                if (Sec > 59)
                {
                    Hra++;
                    Sec = Sec - 60;
                }


                strDate = string.Format("{0:D2}:{1:D2}", (int)Hra, (int)Sec);
            }
            catch (Exception excL)
            { }
            return strDate;
        }
        public void GetDateDetails()
        {
            double dRet;
            Astronomy oAstronomy = new Astronomy();
            if (atu == null)
            {
                atu = new AccessingBinaryFile();
                atu.ReadFileHeader();
            }
            try
            {
                atu.ReadForward(1, atm, atm + 1);

                if (atm > atu.N1TD.Date)
                    atu.ReadForward(1);
                asu = atu.N1TD.Date;
                dRet = asu;
                asm = (byte)((atu.N1TD.Karan / 2) + 1);
                aso = atu.N1TD.Yoga;
                asp = atu.N1TD.Karan;
                if (atu.N1TD.Mah < 12)
                    asn = atu.N1TD.Mah;
                else if (atu.N1TD.Mah < 24)
                    asn = (byte)(atu.N1TD.Mah - 12);
                else
                    asn = (byte)(atu.N1TD.Mah - 24);
                asq = atu.N1TD.Eclipse;
                asr = atu.N1TD.SunRasiNx;
                ass = atu.N1TD.MonRasiNx;

                int recno = atu.CurrRec;
                double t2;
                t2 = oAstronomy.SunRise(atm - 0.5);
                atu.ReadForward(1, t2, dRet);
                dRet = atu.N1TD.Date;
                t2 = oAstronomy.SunRise(atm + 1.5);
                atu.ReadForward(1, t2, t2 + 1);
                dRet = atu.N1TD.Date;
            }
            catch (Exception excL)
            {

            }

        }
        public int PanchangMonthWise(DtType piday, string PanchangFestivals, byte pMonthYearFlag, out Hashtable strFestival, out Hashtable strDate, out Hashtable strFestivalEventVal, out Hashtable strFestivalType, out Hashtable strFestivalVaar, byte langcode)
        {
             strFestival = new Hashtable();
            strDate = new Hashtable();
            strFestivalEventVal = new Hashtable();
            strFestivalType = new Hashtable();
            strFestivalVaar = new Hashtable();
            atv = new DataTable();
            DataColumnCollection columns = atv.Columns;
            DataColumn[] dataColumn = new DataColumn[9];
            dataColumn[0] = new DataColumn("GroupID", typeof(int));
            dataColumn[1] = new DataColumn("GroupName", typeof(string));
            dataColumn[2] = new DataColumn("Day", typeof(int));
            dataColumn[3] = new DataColumn("Month", typeof(int));
            dataColumn[4] = new DataColumn("Year", typeof(int));
            dataColumn[5] = new DataColumn("Vaar", typeof(int));
            dataColumn[6] = new DataColumn("FestName", typeof(string));
            dataColumn[7] = new DataColumn("Rule", typeof(string));
            dataColumn[8] = new DataColumn("Type", typeof(string));
            columns.AddRange(dataColumn);

            int i = 0;
            try
            {
                TmType piTime;
                piTime = new TmType();
                piTime.StrToTmType("12:00:00");
                Astronomy oAstronomy = new Astronomy();


                double SnRise = oAstronomy.SunRise(oAstronomy.Days(piday, piTime));
                string QryStr;
                QryStr = "Select StartDate from TransitHeader";
                double StartDate = Convert.ToDouble(DBModule.GetExecuteScalar(QryStr, "LeoMaster", true));
                double StartDateSn = oAstronomy.SunRise(StartDate);
                if (SnRise < StartDateSn)
                    return i;
                else
                {
                    QryStr = "Select EndDate from TransitHeader";
                    double EndDate = Convert.ToDouble(DBModule.GetExecuteScalar(QryStr, "LeoMaster", true));
                    EndDate = oAstronomy.SunRise(EndDate);
                    if (SnRise > EndDate)
                        return i;
                }
                FillSubEvents(PanchangFestivals, langcode);
                DtType FromDate;
                DateTime StartDateLocalUTC;
                DateTime EndItrDate;
                DateTime ApplyFrom;
                DateTime ApplyTo;
                DateTime LocalUTCDt;
                FromDate = new DtType();

                GlobalFunction.Lmt = 12964;
                GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
                
                FromDate.Day = piday.Day;
                if (pMonthYearFlag >= 1)
                    FromDate.Day = 1;

                FromDate.Month = piday.Month;
                FromDate.Year = piday.Year;
                LocalUTCDt = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                StartDateLocalUTC = LocalUTCDt.AddDays(-2);
                LocalUTCDt = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                atw = pMonthYearFlag;
                if (pMonthYearFlag == 1)//month
                    LocalUTCDt = LocalUTCDt.AddMonths(1);
                else if (pMonthYearFlag == 2)//Year
                    LocalUTCDt = LocalUTCDt.AddYears(1);
                else if (pMonthYearFlag == 3)
                    LocalUTCDt = LocalUTCDt.AddMonths(16);

                EndItrDate = LocalUTCDt.AddDays(2);

                ApplyFrom = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);

                LocalUTCDt = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                if (pMonthYearFlag == 1)//month
                    LocalUTCDt = LocalUTCDt.AddMonths(1).AddDays(-1);
                else if (pMonthYearFlag == 2)//Year
                    LocalUTCDt = LocalUTCDt.AddYears(1).AddDays(-1);
                else if (pMonthYearFlag == 3)
                    LocalUTCDt = LocalUTCDt.AddMonths(16).AddDays(-1);
                ApplyTo = LocalUTCDt;

                FromDate.Day = StartDateLocalUTC.Day;
                FromDate.Month = StartDateLocalUTC.Month;
                FromDate.Year = StartDateLocalUTC.Year;

                DtType xDate;

                 xDate = new DtType();
                xDate.Day = EndItrDate.Day;
                xDate.Month = EndItrDate.Month;
                xDate.Year = EndItrDate.Year;
          

            FillBinaryData(FromDate, xDate);

            i = FillBuffMonthWise(ref piday, out strFestival, out strDate, out strFestivalEventVal, out strFestivalType, out strFestivalVaar, langcode, ref FromDate, StartDateLocalUTC, EndItrDate, ApplyFrom, ApplyTo);
            }
            catch (Exception excL)
            { }
            return i;
        }
    }
}
