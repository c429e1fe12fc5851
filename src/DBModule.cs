using DallaRa.CallWebDegPaidNew;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace DallaRa
{
    //This module contains Database Handling Functions
    public class DBModule
    {
        static internal SqlDataAdapter dataAdapter;
        /// <summary>
        /// Shared across all instances and static methods. GetDBAyanamsaValue, GetYogaNameFromDb,
        /// GetCategory and both GetLanguageTable overloads replace it, so it holds only the result
        /// of whichever of these ran last.
        /// </summary>
        static internal DataTable resultTable;
        internal string resultText;

        #region "Get Ayanamsa Param from webservice"
        internal static void GetAyanamsaValue()
        {
        }

        /// <summary>
        /// Loads the epoch table from the service into three parallel GlobalFunction arrays: per
        /// row, three shorts in AyanamsaEpochDates and one double each in TDiff and TDiff1. Any
        /// exception, such as a row with too few fields or a non-numeric part, is swallowed,
        /// leaving the arrays as filled so far.
        /// </summary>
        public static void GetDBAyanamsaValue()
        {
            try
            {
                resultTable = new DataTable();
                Service service = new Service();
                resultTable = service.GetDBAyanamsaValue().Tables[0];

                string[] testarr1;
                string[] testarr2;
                int i = 0;

                // All three arrays are sized from the row count before the loop, so a row that
                // fails part-way leaves its own slots and every later slot at zero rather than
                // leaving an array too short.
                GlobalFunction.AyanamsaEpochDates = new short[resultTable.Rows.Count * 3];
                GlobalFunction.TDiff = new double[resultTable.Rows.Count];
                GlobalFunction.TDiff1 = new double[resultTable.Rows.Count];
                for (int j = 0; j < resultTable.Rows.Count; j++)
                {
                    string val = resultTable.Rows[j][0].ToString();

                    // Example: a first column of "x;15/04/2000;1.5;2.5" splits on ';' into four
                    // fields, and field 1 "15/04/2000" splits on '/' into "15", "04", "2000".
                    // Field 0 is never read.
                    testarr1 = val.Split(';');
                    string val1 = testarr1[1];
                    testarr2 = val1.Split('/');

                    // The date parts are stored in reverse of their order in the text, so the
                    // example row fills three consecutive slots with 2000, 4, 15; i advances by
                    // exactly three per row, so row j always owns slots 3j to 3j+2.
                    GlobalFunction.AyanamsaEpochDates[i] = Convert.ToInt16(testarr2[2]);
                    i++;
                    GlobalFunction.AyanamsaEpochDates[i] = Convert.ToInt16(testarr2[1]);
                    i++;
                    GlobalFunction.AyanamsaEpochDates[i] = Convert.ToInt16(testarr2[0]);
                    i++;

                    // Invariant culture makes "1.5" parse as 1.5 even where the machine's locale
                    // uses a comma as the decimal separator; fields 2 and 3 go to TDiff[j] and
                    // TDiff1[j] at the row's own index, not at i.
                    GlobalFunction.TDiff[j] = Convert.ToDouble(testarr1[2], System.Globalization.CultureInfo.InvariantCulture);
                    GlobalFunction.TDiff1[j] = Convert.ToDouble(testarr1[3], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Lowers each character's code by its 1-based position inside its 8-character block, so
        /// the shift cycles 1 to 8 and restarts at every ninth character. Example: "ABCDEFGHIJ"
        /// gives eight '@' characters (65-1 through 72-8 all equal 64), then "HH" (73-1 and 74-2).
        /// Null input ends in the catch and returns an empty string.
        /// </summary>
        public static string EncodeString(string InputStr)
        {
            int intLen;
            string ReturnStr = string.Empty;

            try
            {
                intLen = InputStr.Length;
                int i;
                // j counts the full 8-character blocks; for a length of 10, j is 1 and the tail
                // loop below handles the remaining 2 characters.
                int j = intLen / 8;
                for (i = 0; i < j; i++)
                {
                    for (int k = 1; k <= 8; k++)
                        ReturnStr = ReturnStr + Microsoft.VisualBasic.Strings.Chr(Microsoft.VisualBasic.Strings.Asc(InputStr.Substring(i * 8 + k - 1, 1)) - k);
                }
                // After the block loop i equals j, so i * 8 is the first index past the last full
                // block and the tail characters get shifts 1, 2, … as if they began a new block.
                for (int k = 1; k <= intLen % 8; k++)
                    ReturnStr = ReturnStr + Microsoft.VisualBasic.Strings.Chr(Microsoft.VisualBasic.Strings.Asc(InputStr.Substring(i * 8 + k - 1, 1)) - k);
            }
            catch (Exception) { }

            // If Chr rejects a shifted code, the catch returns only the characters built before
            // that point, so the result can be shorter than the input.
            return ReturnStr;
        }

        /// <summary>
        /// Delegates entirely to Compression.DecodeText; unlike EncodeString nothing is caught
        /// here, so a failure reaches the caller.
        /// </summary>
        public static string DecodeString(string InputStr)
        {
            string ReturnStr = Compression.DecodeText(InputStr);
            return ReturnStr;
        }

        #region "Functions copied from Unicode-Subbades.cs"

        /// <summary>
        /// Reads the Text column of Translate into GlobalFunction.FontText. The LIKE pattern has a
        /// leading wildcard only, so it matches Language values ending in the font code: code 2
        /// matches a value ending in "2", including one ending in "12".
        /// </summary>
        internal void ReadFontTextFromDB()
        {
            try
            {
                string sqlstr = "Select Text from Translate where Language like '%" + GlobalFunction.LanguageFontCode + "'";
                // GetExecuteScalar returns null when there is no row or the value is empty;
                // ToString on null then throws and the catch leaves FontText at its previous
                // value.
                GlobalFunction.FontText = GetExecuteScalar(sqlstr).ToString();
            }
            catch (Exception)
            {
            }
        }

        // get the innerword spacing [14,16,26,67,68,92,]
        internal void GetFontInnerWordSpace()
        {
            try
            {
                string[] spArr;
                string val;
                // Same Translate lookup as ReadFontTextFromDB but for the Pos column, which holds
                // a comma-separated list of spacing values.
                string sqlstr = "Select Pos from Translate where Language like '%" + GlobalFunction.LanguageFontCode + "'";
                val = GetExecuteScalar(sqlstr).ToString();
                // 
                spArr = val.Split(',');
                int i = 0;

                GlobalFunction.FontInnerWordSpace = new ushort[spArr.Length];
                for (i = 0; i < spArr.Length; i++)
                {
                    GlobalFunction.FontInnerWordSpace[i] = Convert.ToUInt16(spArr[i]);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Asks the service for prediction text keyed by the ten inputs plus the active chart's Sex
        /// and the global PredictionKey. Row 0 of table 0 carries the text, the language name and
        /// the font code. Nothing is caught, so a service failure or an empty result table throws
        /// to the caller.
        /// </summary>
        internal string Getprediction(string len, ushort s1, ushort s2, ushort z1, ushort z2, ushort z3, ushort z4, ushort z5, ushort z6, ushort z7)
        {
            DataSet netset = new DataSet();
            string key = "";

            Service www = new Service();
            netset = www.GetPredictionText(len, s1, s2, z1, z2, z3, z4, z5, z6, z7, GlobalFunction.ActiveSet.Sex, GlobalFunction.PredictionKey);
            key = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            // Find the fontcode languagetablelocation
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return key;
        }
        /// <summary>
        /// Same row 0 layout as Getprediction (text, language name, font code) from the service's
        /// shloka lookup; no exception handling, so failures propagate.
        /// </summary>
        internal string GetShlokasEnglish(string len, ushort s1, ushort s2)
        {
            //	The prediction string sent by the diskfile is already decoded UNICODE
            //	 so no need to decode
            DataSet netset = new DataSet();
            string key = string.Empty;
            Service Gslk = new Service();
            netset = Gslk.GetShlokas(len, s1, s2, GlobalFunction.PredictionKey);
            key = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return key;

        }
        /// <summary>
        /// Identical flow to GetShlokasEnglish but calls the service's meaning lookup, so it also
        /// rewrites the language and font globals on every call.
        /// </summary>
        internal string GetShlokasMeaning(string len, ushort s1, ushort s2)
        {
            //	The prediction string sent by the diskfile is already decoded UNICODE
            //	 so no need to decode
            DataSet netset = new DataSet();
            string key = string.Empty;
            Service Gslkm = new Service();
            netset = Gslkm.GetShlokasMeaning(len, s1, s2, GlobalFunction.PredictionKey);
            key = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return key;
        }
        /// <summary>
        /// Fills the caller's list with the Text column of table 0, one entry per row in service
        /// order. Language name and font code come from table 1 row 0 here, unlike the single-table
        /// lookups.
        /// </summary>
        internal void GetYogaNameFromDb(string len, ref List<string> YogaTableAL)
        {
            try
            {
                Service yogadb = new Service();
                DataSet netset = yogadb.GetYogaNameFromDb(len, GlobalFunction.PredictionKey);
                DataTable dt = netset.Tables[0];
                resultTable = dt;
                // If the service returns no second table or an empty one, this throws and the
                // method exits through the catch before YogaTableAL is cleared, so the caller's
                // list keeps its old contents.
                GlobalFunction.TableLangName = netset.Tables[1].Rows[0][0].ToString();
                GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[1].Rows[0][1]);
                SetPredictionFontFamily(); // Set Family
                string val = "";

                // Clearing happens only after the language data was read, so a successful call
                // always replaces the list and never appends to it.
                YogaTableAL.Clear();
                for (int i = 0; i < resultTable.Rows.Count; i++)
                {
                    val = resultTable.Rows[i]["Text"].ToString();
                    YogaTableAL.Add(val);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns the prediction text (column 0) and reports the days text (column 1) through the
        /// out parameter, with the language name and font code in columns 2 and 3. On any failure
        /// both come back as empty strings.
        /// </summary>
        internal string GetcategoryDetails(byte d, ushort dictnum, short num, out string days)
        {
            string[] details;
            string RetStr = string.Empty;
            days = string.Empty;
            try
            {
                details = new string[2];
                Service service = new Service();
                DataSet ds = service.GetDetailsForYoga(d, dictnum, num, GlobalFunction.PredictionKey);
                details[0] = ds.Tables[0].Rows[0][0].ToString(); //prediction
                details[1] = ds.Tables[0].Rows[0][1].ToString(); //days
                GlobalFunction.TableLangName = ds.Tables[0].Rows[0][2].ToString();
                GlobalFunction.LanguageFontCode = Convert.ToByte(ds.Tables[0].Rows[0][3]);
                days = details[1];
                RetStr = details[0];
                SetPredictionFontFamily(); // Set FontFamily
            }
            catch (Exception)
            {
            }
            return RetStr;
        }
        /// <summary>
        /// Same two-table pattern as GetYogaNameFromDb: the Category column of table 0 goes into
        /// the caller's ArrayList, and table 1 row 0 supplies the language name and font code.
        /// </summary>
        internal void GetCategory(ref ArrayList yogaCateg)
        {
            try
            {
                resultTable = new DataTable();
                Service t1 = new Service();
                DataSet netset = t1.GetCategoryFromHMaster(GlobalFunction.PredictionKey);
                resultTable = netset.Tables[0];

                GlobalFunction.TableLangName = netset.Tables[1].Rows[0][0].ToString();
                // Find the fontcode languagetablelocation
                GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[1].Rows[0][1]);
                SetPredictionFontFamily(); // Set FontFamily
                string val = "";

                yogaCateg.Clear();
                for (int i = 0; i < resultTable.Rows.Count; i++)
                {
                    val = resultTable.Rows[i]["Category"].ToString();
                    yogaCateg.Add(val);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Copies the six named columns of each returned row into the caller's table as strings.
        /// Q_No must already define Sno_Cat, Sno_Ques, category, Question, House and Planet,
        /// otherwise the first assignment throws and the catch leaves Q_No already emptied.
        /// </summary>
        internal void GetQuestionName(int Cat_No, ref DataTable Q_No)
        {
            try
            {
                Service Questions = new Service();
                DataSet netset = Questions.GetQuestionsFromHMaster(Cat_No, GlobalFunction.PredictionKey);
                DataTable dt = netset.Tables[0];
                GlobalFunction.TableLangName = netset.Tables[1].Rows[0][0].ToString();
                // Find the fontcode languagetablelocation
                GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[1].Rows[0][1]);
                SetPredictionFontFamily(); // Set FontFamily

                // Rows.Clear keeps the caller's column schema, so the table can be refilled on
                // each call without being rebuilt.
                Q_No.Rows.Clear();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = Q_No.NewRow();
                    dr["Sno_Cat"] = dt.Rows[i]["Sno_Cat"].ToString();
                    dr["Sno_Ques"] = dt.Rows[i]["Sno_Ques"].ToString();
                    dr["category"] = dt.Rows[i]["category"].ToString();
                    dr["Question"] = dt.Rows[i]["Question"].ToString();
                    dr["House"] = dt.Rows[i]["House"].ToString();
                    dr["Planet"] = dt.Rows[i]["Planet"].ToString();
                    Q_No.Rows.Add(dr);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Passes the horary entry to the service and returns the id it reports; 0 is returned when
        /// the call throws.
        /// </summary>
        internal int UpdateHoraryData(ushort horaryNo, string snamvat, string samvatDesc, string hourMin, string name1, int sex)
        {
            int horaryId = 0;
            // code for saving horary
            try
            {
                Service webcal = new Service();
                horaryId = webcal.SaveDataToHoraryMaster(horaryNo, snamvat, samvatDesc, hourMin, name1, sex, GlobalFunction.PredictionKey);
            }
            catch (Exception)
            {
            }
            return horaryId;
        }
        internal void Getyogavalues(short tithi, byte var, byte yoga, short nak)
        {
        }
        /// <summary>
        /// Sends a prediction key and part table name and returns the service's text, updating the
        /// language name and font code from columns 1 and 2. No catch, so failures propagate.
        /// </summary>
        internal string GetUserPrediction(string prediction, string strPartTable)
        {
            DataSet netset = new DataSet();
            Service userPrediction = new Service();
            netset = userPrediction.GetUserPrediction(prediction, strPartTable, GlobalFunction.PredictionKey);
            prediction = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return prediction;
        }
        #endregion

        #region "Predictions from webservice"
        /// <summary>
        /// Parameterised lookup of one text cell by index, table, column and council number; row 0
        /// supplies text, language name and font code, with no exception handling.
        /// </summary>
        public string GetSamvatsarString(int indexVal, string TableName, string ColumnName, int CouncilNo)
        {
            string result = "";
            Service service = new Service();
            DataSet netset = new DataSet();
            netset = service.GetSamvatsarString(indexVal, TableName, ColumnName, CouncilNo, GlobalFunction.PredictionKey);
            result = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return result;
        }
        /// <summary>
        /// Same result layout as GetSamvatsarString, but the argument order differs: table and
        /// column first, index last.
        /// </summary>
        public string GetCloudSnakeString(string TableName, string ColumnName, int indexVal)
        {
            string result = "";
            Service service = new Service();
            DataSet netset = new DataSet();
            netset = service.GetCloudSnakeString(TableName, ColumnName, indexVal, GlobalFunction.PredictionKey);
            result = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return result;
        }
        /// <summary>
        /// Two-index prediction lookup with the common row 0 layout; failures propagate to the
        /// caller.
        /// </summary>
        public string GetSaptnadiPrediction(int indexVal, int subIndex)
        {
            string result = "";
            Service service = new Service();
            DataSet netset = new DataSet();
            netset = service.GetSaptnadiPrediction(indexVal, subIndex, GlobalFunction.PredictionKey);
            result = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return result;
        }
        /// <summary>
        /// Looks up text by planet and sign number; column 0 is returned and columns 1 and 2 set
        /// the language and font globals before the font family is chosen.
        /// </summary>
        public string GetPlanetOnRasiPrediction(byte PlnNo, byte rasiNo)
        {
            string result = "";
            Service service = new Service();
            DataSet netset = new DataSet();
            netset = service.GetPlanetOnRasiPrediction(PlnNo, rasiNo, GlobalFunction.PredictionKey);
            result = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return result;
        }
        /// <summary>
        /// Same as GetPlanetOnRasiPrediction but against the service's nakshatra lookup; the second
        /// argument keeps the name rasiNo.
        /// </summary>
        public string GetPlanetOnNakshatraPrediction(byte PlnNo, byte rasiNo)
        {
            string result = "";
            Service service = new Service();
            DataSet netset = service.GetPlanetOnNakshatraPrediction(PlnNo, rasiNo, GlobalFunction.PredictionKey);
            result = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return result;
        }
        /// <summary>
        /// Single-index lookup with the common row 0 layout and no catch.
        /// </summary>
        public string GetNakshatraData(int indexVal)
        {
            string result = "";
            Service service = new Service();
            DataSet netset = service.GetNakshatraData(indexVal, GlobalFunction.PredictionKey);
            result = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily
            return result;
        }
        /// <summary>
        /// Maps a language code to a catalog name: codes 0, 4, 5, 6, 11 and 12 share the English
        /// catalog, 10 and 7 have their own, and every other code, including 1, 2 and 3, falls to
        /// the default Hindi catalog.
        /// </summary>
        public static string GetLangDBName(byte LangCode)
        {
            string dbName = "";
            switch (LangCode)
            {
                case 0:
                case 4:
                case 5:
                case 6:
                case 11:
                case 12:
                    dbName = "LeoEnglish";
                    break;
                case 10:
                    dbName = "LeoOriya";
                    break;
                case 7:
                    dbName = "LeoBengali";
                    break;
                default:
                    dbName = "LeoHindi";
                    break;
            }
            return dbName;
        }
        #endregion

        #region "Dasa Functions"
        internal DataTable GetEmptyTable()
        {
            DataTable dt = new DataTable();
            return dt;
        }
        /// <summary>
        /// Replaces the shared static resultTable with an empty table and returns a separate new
        /// empty table.
        /// </summary>
        internal DataTable GetLanguageTable(byte langCode)
        {
            DataTable dt = new DataTable();
            try
            {
                resultTable = new DataTable();
            }
            catch (Exception)
            {
            }
            return dt;
        }
        /// <summary>
        /// Behaves like the one-argument overload: resets resultTable and returns a new empty
        /// table.
        /// </summary>
        internal DataTable GetLanguageTable(byte langCode, byte menuIndex)
        {
            DataTable dt = new DataTable();
            try
            {
                resultTable = new DataTable();
            }
            catch (Exception)
            {
            }
            return dt;
        }
        /// <summary>
        /// Pass-through to the service's continuation notes for a table part; Lang is passed
        /// explicitly, so the language and font globals are left untouched. Returns an empty string
        /// if the call throws.
        /// </summary>
        internal string GetDBNotesContinuation(string tablename, string partName, byte menuIndex, byte Lang)
        {
            string notes = string.Empty;
            try
            {
                Service notesservice = new Service();
                notes = notesservice.GetTable_Notes1(tablename, partName, menuIndex, Lang);
            }
            catch (Exception)
            {
            }
            return notes;
        }
        /// <summary>
        /// Fetches a table header from the service for the given menu index and language; an empty
        /// string is returned on failure.
        /// </summary>
        internal string GetDBHeader(string tablename, byte menuIndex, byte Lang)
        {
            string header = string.Empty;
            try
            {
                Service hdrservice = new Service();
                header = hdrservice.GetTable_Header(tablename, menuIndex, Lang);
            }
            catch (Exception)
            {
            }
            return header;
        }
        /// <summary>
        /// Continuation variant of GetDBHeader that also takes a part name; the same empty-string
        /// result on failure.
        /// </summary>
        internal string GetDBHeaderContinuation(string tablename, string partName, byte menuIndex, byte Lang)
        {
            string header = string.Empty;
            try
            {
                Service hdrservice = new Service();
                header = hdrservice.GetTable_Header1(tablename, partName, menuIndex, Lang);
            }
            catch (Exception)
            {
            }
            return header;
        }
        /// <summary>
        /// Notes counterpart of GetDBHeader; it reads no globals and returns an empty string on
        /// failure.
        /// </summary>
        internal string GetDBNotes(string tablename, byte menuIndex, byte Lang)
        {
            string notes = string.Empty;
            try
            {
                Service notesservice = new Service();
                notes = notesservice.GetTable_Notes(tablename, menuIndex, Lang);
            }
            catch (Exception)
            {
            }
            return notes;
        }

        #endregion



        #region "Set FontFamily"
        /// <summary>
        /// Chooses GlobalFunction.PredictionFontFamily (1 or 2) from the pair TableLangName and
        /// LanguageFontCode. Any pair not listed, including an unknown language, leaves the
        /// previous value in place, so the result can depend on an earlier call.
        /// </summary>
        private void SetPredictionFontFamily()  //{Prediction Fontname rederntered 1=PMD Leo630,2=KD Arwind010 } 
        {
            switch (GlobalFunction.TableLangName)
            {
                case "English":
                    // English sets family 1 only for code 2; other English codes keep the prior
                    // family.
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 2: // krutidev010
                            GlobalFunction.PredictionFontFamily = 1;  // KD
                            break;
                    }

                    break;
                case "Hindi":
                case "Nepali":
                    // Hindi and Nepali share one branch: code 1 gives family 1, code 2 gives
                    // family 2. Example: "Nepali" with code 2 ends with PredictionFontFamily = 2.
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 1:   // pmd630
                            GlobalFunction.PredictionFontFamily = 1;  //PMD
                            break;
                        case 2:  // krutidev010
                            GlobalFunction.PredictionFontFamily = 2;  // KD
                            break;
                    }

                    break;
                case "Gujarati":
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 3:
                            GlobalFunction.PredictionFontFamily = 2;  // kd  // GURAJTI KRUTIDEV KADE KRUTIDEV  
                            break;
                        case 4:
                            GlobalFunction.PredictionFontFamily = 1; // GUJRATI P //GURAJTI KRUTI     KADE  PMD
                            break;
                    }
                    break;
                case "Marathi":  // same as Hindi
                    // Marathi repeats the Hindi mapping exactly, so the two branches must be
                    // changed together to stay in step.
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 1:   // pmd630
                            GlobalFunction.PredictionFontFamily = 1;  //PMD
                            break;
                        case 2:  // krutidev010
                            GlobalFunction.PredictionFontFamily = 2;  // KD
                            break;
                    }
                    break;
                case "Punjabi":
                    // Punjabi uses codes 1 and 8, and code 1 maps to family 2 here, the reverse of
                    // Hindi's code 1.
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 1:   //PUNJABI  type1        GURMUKHI KRUTIDEV KADE PMD
                            GlobalFunction.PredictionFontFamily = 2;  // GURJTI 2 KADE KRUTIDEV 
                            break;
                        case 8: // GURJTI 1                   GURMUKHI PRUTI PUNJBI  KADE PMD         
                            GlobalFunction.PredictionFontFamily = 1;
                            break;
                    }
                    break;
                case "Bengali":
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 1:
                            GlobalFunction.PredictionFontFamily = 1; // BENGALI FONT P ASCARDYIUSE010
                            break;
                        case 2:
                            GlobalFunction.PredictionFontFamily = 2; // KADE KRUTIDEV 
                            break;
                        case 7:
                            GlobalFunction.PredictionFontFamily = 1; // BENGALI PROTI BANGLAPRIBEY  010 KADE PMD 630
                            break;
                    }
                    break;
                case "Tamil":                    // all tamil fonts are prediction font 1as we are not using any other font
                    // Both Tamil codes, 2 and 5, select family 1, as both Telugu codes (2 and 6)
                    // and Oriya code 10 do below.
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 2:  // KRUTESRBY
                            GlobalFunction.PredictionFontFamily = 1;
                            break;
                        case 5: // tamil font is no where used    tsc.ttf    TSCu_Inai   //      C:\Windows\Fonts\tsc.ttf
                            GlobalFunction.PredictionFontFamily = 1;
                            break;
                    }
                    break;
                case "Telugu":
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 2:
                            GlobalFunction.PredictionFontFamily = 1; // KADE SRIRMERJA         C:\Windows\Fonts\SREE.ttf    //     TEL-SREE
                            break;
                        case 6:
                            GlobalFunction.PredictionFontFamily = 1; // PROTI SRIJAGANATH 630     KADE  SRIRMERJA      C:\Windows\Fonts\SREE.ttf                                                       
                            break;
                    }
                    break;
                case "Oriya":
                    switch (GlobalFunction.LanguageFontCode)
                    {
                        case 10:
                            GlobalFunction.PredictionFontFamily = 1; // alwaysUSING  SARALA ONLY with entrusting to dallara
                            break;
                    }
                    break;
            }
        }
        #endregion

        #region "Unicode Changed for 630 and KD"
        public static void CreateSqLiteDB(string filename)
        {
        }
        /// <summary>
        /// Runs a scalar query through the service and converts it to int. A null scalar gives 0
        /// through Convert.ToInt32, and any exception also returns 0, so a count of zero and a
        /// failure look the same.
        /// </summary>
        public static int CountRecord(string str, string DBName, bool HasPassword)
        {
            int retval = 0;
            try
            {
                Service serviceCount = new Service();
                retval = Convert.ToInt32(serviceCount.GetExecuteScalar(str, DBName));
            }
            catch (Exception)
            {
            }
            return retval;
        }

        public static void CreateTable(string TableName)
        {
        }
        /// <summary>
        /// Ensures an accounting table with eleven fixed columns exists in the local accounting
        /// database, creating the database file first when it is absent.
        /// </summary>
        public static void CreateTableAccount(string TableName)
        {
            string Columns;
            string FileName;
            //

            Columns = "[SrNo] NUMERIC,[Name1] TEXT,[Name2] TEXT,[PrintPages] TEXT,[OtherInfo] TEXT,[PrintDate] TEXT,[Astrologer] TEXT,[Model] TEXT,[Language] TEXT,[User] TEXT,[FileType] TEXT";

            FileName = "LeoAccounting";
            //
            if (!File.Exists(GlobalFunction.AccountDewstination + "\\" + FileName + ".db"))
                CreateSqLiteDB(GlobalFunction.AccountDewstination + "\\" + FileName + ".db");
            //
            string str = "Create Table if not exists [" + TableName + "](" + Columns + ")";
            //
            GetExecuteNonQuery(str, FileName, false);

        }
        internal void sam(string perVariPas)
        {
        }
        /// <summary>
        /// Runs str on GlobalFunction.sqlConn, opening it only when closed. Returns null when the
        /// scalar is null or its string form is empty, and null on any exception.
        /// </summary>
        internal object GetExecuteScalar(string str) //Needs extra Fn for Access and SqL
        {
            object retout = null;
            try
            {
                if (GlobalFunction.sqlConn.State == System.Data.ConnectionState.Closed)
                {
                    GlobalFunction.sqlConn.Open();
                }
                SqlCommand cmd = new SqlCommand(str, GlobalFunction.sqlConn);
                // The null check and the empty-string check must both pass before retout is set,
                // so an empty string in the database comes back as null rather than "".
                if (cmd.ExecuteScalar() != null)
                    if (cmd.ExecuteScalar().ToString() != "")
                        retout = cmd.ExecuteScalar();
                // The shared connection is always closed afterwards, even if it was open on entry;
                // on an exception this line is skipped and the connection can stay open.
                GlobalFunction.sqlConn.Close();
            }
            catch (Exception)
            {
            }
            return retout;
        }
        /// <summary>
        /// Same rules as the GlobalFunction.sqlConn overload but on the caller's connection, which
        /// this method closes on success whether or not it was open before.
        /// </summary>
        public static object GetExecuteScalar(string str, SqlConnection MyConn)
        {
            object retout = null;
            try
            {
                if (MyConn.State == System.Data.ConnectionState.Closed)
                {
                    MyConn.Open();
                }
                SqlCommand cmd = new SqlCommand(str, MyConn);
                if (cmd.ExecuteScalar() != null)
                    if (cmd.ExecuteScalar().ToString() != "")
                        retout = cmd.ExecuteScalar();
                MyConn.Close();
            }
            catch (Exception)
            {
            }
            return retout;
        }
        /// <summary>
        /// Service-side scalar: str and DBName go to the web service; HasPassword is not sent.
        /// Returns null on failure.
        /// </summary>
        public static object GetExecuteScalar(string str, string DBName, bool HasPassword) //Needs extra Fn for Access and SqL
        {
            object retout = null;
            try
            {
                Service serviceDBmodule = new Service();
                retout = serviceDBmodule.GetExecuteScalar(str, DBName);
            }
            catch (Exception)
            {
            }
            return retout;
        }

        //
        public static void GetExecuteNonQuery(string str, string DBName, bool HasPassword)
        {
            // Forwards the statement and database name to the service; failures are swallowed and
            // nothing is reported back.
            try
            {
                Service executeNonQuery = new Service();
                executeNonQuery.GetExecuteNonQuery(str, DBName);
            }
            catch (Exception)
            {
            }
        }
        public static void GetExecuteNonQuery(string str, string[] Param, object[] obj1, string DBName, bool HasPassword)
        {
            // Sends only str and DBName to the service, with the same swallow-on-failure behaviour
            // as the three-argument overload.
            try
            {
                Service executeNonQuery1 = new Service();
                executeNonQuery1.GetExecuteNonQuery(str, DBName);
            }
            catch (Exception)
            {
            }
        }


        // 
        public static DataTable GetDataTable(string CommandText, string DBName, bool HasPassword)
        {
            // Returns table 0 of the service's DataSet for the query, or an empty DataTable if the
            // call or the table lookup throws.
            DataTable retval = new DataTable();
            try
            {
                Service serviceGetDataTable = new Service();
                retval = serviceGetDataTable.GetDataSet(CommandText, DBName).Tables[0];
            }
            catch (Exception)
            {
            }
            return retval;
        }
        public static DataTable GetDataTable(string CommandText, string DBName)
        {
            // Queries SQL Server directly rather than through the service, building a connection
            // string for the named catalog on each call.
            DataTable dt = new DataTable();
            string ConnectionString = null;
            try
            {
                // The name "LeoMaster" is exchanged for a specific catalog name before connecting;
                // every other name is used as passed.
                if (DBName == "LeoMaster")
                    DBName = "LeoMaster18032015";
                ConnectionString = @"Data Source=" + "sqlhost.example" + ";Initial Catalog=" + DBName + ";User ID=sa;Password=<password>";
                // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards, so
                // this new connection is not left open; on failure the empty table is returned.
                SqlDataAdapter adp = new SqlDataAdapter(CommandText, new SqlConnection(ConnectionString));
                adp.Fill(dt);
            }
            catch (Exception)
            {
            }
            return dt;
        }

        internal static DataSet GetDataSet(string CommandText, string DBName, bool HasPassword)
        {
            // Service-side DataSet for the query; an empty DataSet is returned if the call throws.
            DataSet retset = new DataSet();
            try
            {
                Service servgetDataset = new Service();
                retset = servgetDataset.GetDataSet(CommandText, DBName);
            }
            catch (Exception)
            {
            }
            return retset;
        }
        //
        public static DataSet GetDataSet(string CommandText, SqlConnection connLocal)
        {
            // Fills a DataSet on the caller's connection; Fill restores the connection to the
            // state it had before, and failures return the empty DataSet.
            DataSet retdata = new DataSet();
            try
            {
                SqlDataAdapter dt = new SqlDataAdapter(CommandText, connLocal);
                dt.Fill(retdata);
            }
            catch (Exception)
            {
            }
            return retdata;
        }
        //
        public static DataTable GetDataTableSchema(string CollectionName, string DBName, bool HasPassword)
        {
            DataTable dt = new DataTable();
            return dt;
        }
        /// <summary>
        /// Prepares prediction text for storage as bytes: picks the Find/Replace table for the
        /// current language and font code, applies every row, encodes the result with EncodeString
        /// and stores one byte per character in GlobalFunction.CompressedText. Nothing is caught,
        /// so a failing query throws to the caller.
        /// </summary>
        public static byte[] GetCompressedBytes(string strText)
        {
            string strSQL = "";
            //depending on the Tablename and Prediction Fontname s
            if (GlobalFunction.TableLangName == "English")
            {
                // English uses the general table only for font code 2; the Hindi/Nepali and
                // Gujarati branches below each pick by two codes.
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 2:
                        strSQL = "FindRepCompress";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Hindi" || GlobalFunction.TableLangName == "Nepali")
            {
                //Hindi or Nepali Is in Leo98 or Pmd630 or KadeKrutiDev

                switch (GlobalFunction.LanguageFontCode)
                {
                    case 1:
                        strSQL = "FindRepCompressLeo98";
                        break;
                    case 2:
                        strSQL = "FindRepCompressKrutiDev010";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Gujarati")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 3:   //GujratiKrutidevThaveUsang
                        strSQL = "FindRepCompressLeoGuj1";
                        break;
                    case 4:  //GujratiPmd630
                        strSQL = "FindRepCompressLeoGuj";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Marathi")
            {
                if (GlobalFunction.LanguageFontCode == 1)
                    strSQL = "FindRepCompressLeo98";
                else if (GlobalFunction.LanguageFontCode == 2)
                    strSQL = "FindRepCompressKrutiDev010";
            }
            else if (GlobalFunction.TableLangName == "Punjabi")
            {
                // Punjabi selects the same table as Hindi code 1 regardless of font code in this
                // method.
                strSQL = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Bengali")
            {
                if (GlobalFunction.LanguageFontCode == 7)
                    strSQL = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Tamil")
            {
                if (GlobalFunction.LanguageFontCode == 5)
                    strSQL = "FindRepCompressTamil";
            }
            else if (GlobalFunction.TableLangName == "Telugu")
            {
                if (GlobalFunction.LanguageFontCode == 6)
                    strSQL = "FindRepCompressTelugu";
            }
            else if (GlobalFunction.TableLangName == "Oriya")
            {
                if (GlobalFunction.LanguageFontCode == 10)
                    strSQL = "FindRepCompressOriya";
            }

            // Sorting by Length descending applies longer Find strings first, so a longer entry is
            // not broken up by a shorter entry that is part of it.
            strSQL = "Select * from [" + strSQL + "] Order by Length Desc";


            SqlDataAdapter dt = new SqlDataAdapter(strSQL, GlobalFunction.sqlConn);
            DataTable dtComp = new DataTable();
            dt.Fill(dtComp);
            for (int i = 0; i < dtComp.Rows.Count; i++)
            {
                // Example: with rows "abc" to "X" and "ab" to "Y", "abcab" becomes "XY"; in
                // ascending order "ab" would be replaced first and leave "YcY".
                strText = strText.Replace(dtComp.Rows[i]["Find"].ToString(), dtComp.Rows[i]["Replace"].ToString());
            }

            //		This modified st is sent by the webservice to the program for 100% functionality
            //		So due to the dtbase modifications entry get stored as ASCII file has 160 to 168 chars
            //		and now decoded it as intended
            strText = EncodeString(strText);


            // CompressedText is a shared static, so each call replaces the array a previous caller
            // may still be reading.
            GlobalFunction.CompressedText = new byte[strText.Length];
            for (int i = 0; i < strText.Length; i++)
            {
                GlobalFunction.CompressedText[i] = (byte)Microsoft.VisualBasic.Strings.Asc(strText.Substring(i, 1));
            }
            // The returned array is the same object as GlobalFunction.CompressedText, not a copy.
            return GlobalFunction.CompressedText;
        }
        /// <summary>
        /// Same output format as GetCompressedBytes without the Find/Replace step: EncodeString,
        /// then one byte per character into the shared CompressedText, which is also returned.
        /// </summary>
        public static byte[] GetEncodedBytes(string strText)
        {
            //		This modified st is sent by the webservice to the program for 100% functionality
            //		So due to the dtbase modifications entry get stored as ASCII file has 160 to 168 chars
            //		and now decoded it as intended
            strText = EncodeString(strText);
            GlobalFunction.CompressedText = new byte[strText.Length];
            for (int i = 0; i < strText.Length; i++)
            {
                GlobalFunction.CompressedText[i] = (byte)Microsoft.VisualBasic.Strings.Asc(strText.Substring(i, 1));
            }
            return GlobalFunction.CompressedText;
        }
        internal void SaveCompressedBytesA(string strP)
        {
            string strSql = "";
            if (GlobalFunction.TableLangName == "English")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 2:
                        strSql = "FindRepCompress";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Hindi" || GlobalFunction.TableLangName == "Nepali")
            {
                //Hindi or Nepali Is in Leo98 or Pmd630 or KadeKrutiDev

                switch (GlobalFunction.LanguageFontCode)
                {
                    case 1:
                        strSql = "FindRepCompressLeo98";
                        break;
                    case 2:
                        strSql = "FindRepCompressKrutiDev010";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Gujarati")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 3:   //GujratiKrutidevThaveUsang
                        strSql = "FindRepCompressLeoGuj1";
                        break;
                    case 4:  //GujratiPmd630
                        strSql = "FindRepCompressLeoGuj";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Marathi")
            {
                if (GlobalFunction.LanguageFontCode == 1)
                    strSql = "FindRepCompressLeo98";
                else if (GlobalFunction.LanguageFontCode == 2)
                    strSql = "FindRepCompressKrutiDev010";
            }
            else if (GlobalFunction.TableLangName == "Punjabi")
            {
                strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Bengali")
            {
                if (GlobalFunction.LanguageFontCode == 7)
                    strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Tamil")
            {
                if (GlobalFunction.LanguageFontCode == 5)
                    strSql = "FindRepCompressTamil";
            }
            else if (GlobalFunction.TableLangName == "Telugu")
            {
                if (GlobalFunction.LanguageFontCode == 6)
                    strSql = "FindRepCompressTelugu";
            }
            else if (GlobalFunction.TableLangName == "Oriya")
            {
                if (GlobalFunction.LanguageFontCode == 10)
                    strSql = "FindRepCompressOriya";
            }

            strSql = "Select * from [" + strSql + "] Order by Length Desc";


            SqlDataAdapter dt = new SqlDataAdapter(strSql, GlobalFunction.sqlConn);
            // For Bengali the adapter is built but never filled, so Bengali text is only encoded,
            // not put through the Find/Replace table.
            if (GlobalFunction.TableLangName != "Bengali")
            {
                DataTable dtComp = new DataTable();
                dt.Fill(dtComp);
                for (int i = 0; i < dtComp.Rows.Count; i++)
                {
                    strP = strP.Replace(dtComp.Rows[i]["Find"].ToString(), dtComp.Rows[i]["Replace"].ToString());
                }
            }

            //		This modified st is sent by the webservice to the program for 100% functionality
            //		So due to the dtbase modifications entry get stored as ASCII file has 160 to 168 chars
            //		and now decoded it as intended
            strP = EncodeString(strP);
            GlobalFunction.CompressedText = new byte[strP.Length];
            for (int i = 0; i < strP.Length; i++)
            {
                GlobalFunction.CompressedText[i] = (byte)Microsoft.VisualBasic.Strings.Asc(strP.Substring(i, 1));
            }

            // The update query comes from GlobalFunction, and Connection.Open is called
            // unconditionally, so sqlConn must be closed on entry or Open throws; nothing closes
            // the connection if ExecuteNonQuery fails.
            SqlCommand cmdPrediction = new SqlCommand(GlobalFunction.PredictionUpdateQueryStr, GlobalFunction.sqlConn);
            // The bytes are bound as Binary, the same parameter type SaveCompressedBytesC,
            // SaveCompressedBytesD and SaveCompressedBytesE use.
            cmdPrediction.Parameters.Add("@p1", SqlDbType.Binary);
            cmdPrediction.Connection.Open();
            cmdPrediction.Parameters["@p1"].Value = GlobalFunction.CompressedText;
            cmdPrediction.ExecuteNonQuery();
            cmdPrediction.Connection.Close();
        }
        /// <summary>
        /// Same compress, encode and save sequence as SaveCompressedBytesA, with three differences
        /// in table choice and handling: Punjabi needs font code 8, Telugu code 6 selects the Hindi
        /// code 1 table, and Bengali text is also put through the replacement step.
        /// </summary>
        internal void SaveCompressedBytesC(string strP)
        {
            string strSql = "";
            //depending on the Tablename and Prediction Fontname s
            if (GlobalFunction.TableLangName == "English")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 2:
                        strSql = "FindRepCompress";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Hindi" || GlobalFunction.TableLangName == "Nepali")
            {
                //Hindi or Nepali Is in Leo98 or Pmd630 or KadeKrutiDev

                switch (GlobalFunction.LanguageFontCode)
                {
                    case 1:
                        strSql = "FindRepCompressLeo98";
                        break;
                    case 2:
                        strSql = "FindRepCompressKrutiDev010";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Gujarati")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 3:   //GujratiKrutidevThaveUsang
                        strSql = "FindRepCompressLeoGuj1";
                        break;
                    case 4:  //GujratiPmd630
                        strSql = "FindRepCompressLeoGuj";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Marathi")
            {
                if (GlobalFunction.LanguageFontCode == 1)
                    strSql = "FindRepCompressLeo98";
                else if (GlobalFunction.LanguageFontCode == 2)
                    strSql = "FindRepCompressKrutiDev010";
            }
            else if (GlobalFunction.TableLangName == "Punjabi")
            {
                // Only Punjabi code 8 selects a table here, while SaveCompressedBytesA and
                // SaveCompressedBytesE accept any Punjabi code.
                if (GlobalFunction.LanguageFontCode == 8)
                    strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Bengali")
            {
                if (GlobalFunction.LanguageFontCode == 7)
                    strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Tamil")
            {
                if (GlobalFunction.LanguageFontCode == 5)
                    strSql = "FindRepCompressTamil";
            }
            else if (GlobalFunction.TableLangName == "Telugu")
            {
                // Telugu code 6 selects the Hindi code 1 table in this method, not the Telugu
                // table that the other methods use.
                if (GlobalFunction.LanguageFontCode == 6)
                    strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Oriya")
            {
                if (GlobalFunction.LanguageFontCode == 10)
                    strSql = "FindRepCompressOriya";
            }


            strSql = "Select * from [" + strSql + "] Order by Length Desc";



            SqlDataAdapter dt = new SqlDataAdapter(strSql, GlobalFunction.sqlConn);
            DataTable dtComp = new DataTable();

            dt.Fill(dtComp);
            for (int i = 0; i < dtComp.Rows.Count; i++)
            {
                strP = strP.Replace(dtComp.Rows[i]["Find"].ToString(), dtComp.Rows[i]["Replace"].ToString());
            }

            //		This modified st is sent by the webservice to the program for 100% functionality
            //		So due to the dtbase modifications entry get stored as ASCII file has 160 to 168 chars
            //		and now decoded it as intended
            strP = EncodeString(strP);
            GlobalFunction.CompressedText = new byte[strP.Length];
            for (int i = 0; i < strP.Length; i++)
            {
                GlobalFunction.CompressedText[i] = (byte)Microsoft.VisualBasic.Strings.Asc(strP.Substring(i, 1));
            }

            SqlCommand cmdPrediction = new SqlCommand(GlobalFunction.PredictionUpdateQueryStr, GlobalFunction.sqlConn);
            cmdPrediction.Parameters.Add("@p1", SqlDbType.Binary);
            cmdPrediction.Connection.Open();
            cmdPrediction.Parameters["@p1"].Value = GlobalFunction.CompressedText;
            cmdPrediction.ExecuteNonQuery();
            cmdPrediction.Connection.Close();
        }

        internal void SaveCompressedBytesD(string strPredict)
        {

            GlobalFunction.CompressedText = new byte[strPredict.Length];
            for (int i = 0; i < strPredict.Length; i++)
            {
                GlobalFunction.CompressedText[i] = (byte)Microsoft.VisualBasic.Strings.Asc(strPredict.Substring(i, 1));
            }

            SqlCommand cmdPrediction = new SqlCommand(GlobalFunction.PredictionUpdateQueryStr, GlobalFunction.sqlConn);
            cmdPrediction.Parameters.Add("@p1", SqlDbType.Binary);
            cmdPrediction.Connection.Open();
            cmdPrediction.Parameters["@p1"].Value = GlobalFunction.CompressedText;
            cmdPrediction.ExecuteNonQuery();
            cmdPrediction.Connection.Close();
        }
        /// <summary>
        /// Writes the string itself, bound as a Text parameter rather than Binary, so no byte
        /// conversion or encoding takes place.
        /// </summary>
        internal void SavePredictionText(string compressedPrediction)
        {
            //
            SqlCommand cmdPrediction = new SqlCommand(GlobalFunction.PredictionUpdateQueryStr, GlobalFunction.sqlConn);
            cmdPrediction.Parameters.Add("@p1", SqlDbType.Text);
            cmdPrediction.Connection.Open();
            cmdPrediction.Parameters["@p1"].Value = compressedPrediction;
            cmdPrediction.ExecuteNonQuery();
            cmdPrediction.Connection.Close();
        }

        /// <summary>
        /// Save with a chosen level of processing: eval 1 encodes only, eval 2 applies the
        /// Find/Replace table and then encodes, and any other value stores the characters as they
        /// are. The byte conversion and the update are the same as in SaveCompressedBytesA.
        /// </summary>
        internal void SaveCompressedBytesE(string strP, byte eval)
        {
            string strSql = "";
            //depending on the Tablename and Prediction Fontname s
            if (GlobalFunction.TableLangName == "English")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 2:
                        strSql = "FindRepCompress";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Hindi" || GlobalFunction.TableLangName == "Nepali")
            {
                //Hindi or Nepali Is in Leo98 or Pmd630 or KadeKrutiDev

                switch (GlobalFunction.LanguageFontCode)
                {
                    case 1:
                        strSql = "FindRepCompressLeo98";
                        break;
                    case 2:
                        strSql = "FindRepCompressKrutiDev010";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Gujarati")
            {
                switch (GlobalFunction.LanguageFontCode)
                {
                    case 3:   //GujratiKrutidevThaveUsang
                        strSql = "FindRepCompressLeoGuj1";
                        break;
                    case 4:  //GujratiPmd630
                        strSql = "FindRepCompressLeoGuj";
                        break;
                }
            }
            else if (GlobalFunction.TableLangName == "Marathi")
            {
                if (GlobalFunction.LanguageFontCode == 1)
                    strSql = "FindRepCompressLeo98";
                else if (GlobalFunction.LanguageFontCode == 2)
                    strSql = "FindRepCompressKrutiDev010";
            }
            else if (GlobalFunction.TableLangName == "Punjabi")
            {
                strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Bengali")
            {
                if (GlobalFunction.LanguageFontCode == 7)
                    strSql = "FindRepCompressLeo98";
            }
            else if (GlobalFunction.TableLangName == "Tamil")
            {
                if (GlobalFunction.LanguageFontCode == 5)
                    strSql = "FindRepCompressTamil";
            }
            else if (GlobalFunction.TableLangName == "Telugu")
            {
                if (GlobalFunction.LanguageFontCode == 6)
                    strSql = "FindRepCompressTelugu";
            }
            else if (GlobalFunction.TableLangName == "Oriya")
            {
                if (GlobalFunction.LanguageFontCode == 10)
                    strSql = "FindRepCompressOriya";
            }

            strSql = "Select * from [" + strSql + "] Order by Length Desc";


            SqlDataAdapter dt = new SqlDataAdapter(strSql, GlobalFunction.sqlConn);
            DataTable dtComp;
            // The replacement table is queried only in the eval 2 branch; the adapter built above
            // is left unused for other values, so those paths do not touch the database until the
            // update.
            if (eval == 1)
            {
                //		This modified st is sent by the webservice to the program for 100% functionality
                //		So due to the dtbase modifications entry get stored as ASCII file has 160 to 168 chars
                //		and now decoded it as intended
                strP = EncodeString(strP);
            }
            else if (eval == 2)
            {
                dtComp = new DataTable();
                dt.Fill(dtComp);
                for (int i = 0; i < dtComp.Rows.Count; i++)
                {
                    strP = strP.Replace(dtComp.Rows[i]["Find"].ToString(), dtComp.Rows[i]["Replace"].ToString());
                }

                //		This modified st is sent by the webservice to the program for 100% functionality
                //		So due to the dtbase modifications entry get stored as ASCII file has 160 to 168 chars
                //		and now decoded it as intended
                strP = EncodeString(strP);
            }
            GlobalFunction.CompressedText = new byte[strP.Length];
            for (int i = 0; i < strP.Length; i++)
            {
                GlobalFunction.CompressedText[i] = (byte)Microsoft.VisualBasic.Strings.Asc(strP.Substring(i, 1));
            }

            SqlCommand cmdPrediction = new SqlCommand(GlobalFunction.PredictionUpdateQueryStr, GlobalFunction.sqlConn);
            cmdPrediction.Parameters.Add("@p1", SqlDbType.Binary);
            cmdPrediction.Connection.Open();
            cmdPrediction.Parameters["@p1"].Value = GlobalFunction.CompressedText;
            cmdPrediction.ExecuteNonQuery();
            cmdPrediction.Connection.Close();
        }

        #endregion
        #region "Code for Saving Prediction in Entry"
        /// <summary>
        /// Same service call and global updates as GetUserPrediction and returns the service text;
        /// the out parameter is set to empty before anything else and keeps that value.
        /// </summary>
        internal string GetPrediction(string prediction, string strPartTable, string predictionTable, out string preDiction)
        {
            preDiction = "";
            DataSet netset = new DataSet();

            // 
            Service RBGetPrediction = new Service();
            netset = RBGetPrediction.GetUserPrediction(prediction, strPartTable, GlobalFunction.PredictionKey);
            prediction = netset.Tables[0].Rows[0][0].ToString();
            GlobalFunction.TableLangName = netset.Tables[0].Rows[0][1].ToString();
            GlobalFunction.LanguageFontCode = Convert.ToByte(netset.Tables[0].Rows[0][2]);
            SetPredictionFontFamily(); // Set FontFamily 
            return prediction;
        }
        #endregion

        #region "Template tables, prediction editing and Muhurta categories (GlobalFunction's callers)"
        //	The template database (GlobalFunction.SetDBNameForTemplate, password SetDBPassword) is
        //	reached through GlobalFunction.sqlConn; the server name is not used by the stand-in.
        internal static void SetConStringForTable()
        {
            // Builds the template connection string from the template catalog name and the
            // configured password, then creates a new connection for it.
            GlobalFunction.m_SetConStringForTable = @"Data Source=" + "sqlhost.example" + ";Initial Catalog=" + GlobalFunction.m_SetConStringForTemplate + ";User ID=sa;Password=" + GlobalFunction.SetDBPassword;
            GlobalFunction.sqlConn = new SqlConnection(GlobalFunction.m_SetConStringForTable);
            // The table and template connection fields are set to the same object as sqlConn, so
            // opening or closing through any one of them affects all three.
            GlobalFunction.m_ConnectionForTable = GlobalFunction.sqlConn;
            GlobalFunction.connForTemplate = GlobalFunction.sqlConn;
        }

        // Readies a table of the template database for editing: its header/notes/body rows
        // (TableHeaders, TableInfo + Text, in the language chosen by SetLanguageChanges) go to
        // GlobalFunction.dtHeaderTable, and the font text and inner-word spacing of the loaded font are read.
        internal void GetConnectionForTable(string TableName)
        {
            try
            {
                // The connection is created only when sqlConn is null; an existing connection is
                // reused even if it points at another catalog.
                if (GlobalFunction.sqlConn == null)
                    SetConStringForTable();
                GlobalFunction.dtHeaderTable = new DataTable();
                // Single quotes in TableName are doubled so the name stays inside the SQL literal;
                // for example "Guru's" becomes "Guru''s". LanguageHeaderCode filters the header
                // rows by language.
                string sqlstr = "Select TableInfo,Text from TableHeaders where TableName='" + TableName.Replace("'", "''") + "' and LangCode=" + GlobalFunction.LanguageHeaderCode;
                SqlDataAdapter adp = new SqlDataAdapter(sqlstr, GlobalFunction.sqlConn);
                adp.Fill(GlobalFunction.dtHeaderTable);
                // The font reads come after the header load and use LanguageFontCode; if the
                // header query throws, the catch skips both of them.
                ReadFontTextFromDB();
                GetFontInnerWordSpace();
            }
            catch (Exception)
            {
            }
        }

        // The edited text is saved by the host's GlobalFunction.PredictionUpdateQueryStr (@p1 = the text).
        internal void UpdatePrediction(string strPrediction, byte EncodeCode)
        {
            SaveCompressedBytesE(strPrediction, EncodeCode);   // 1 = encoded, 2 = compressed and encoded, else as it is
        }
        internal void UpdateYogaPrediction(string strPrediction)
        {
            SaveCompressedBytesA(strPrediction);   // compressed and encoded like every prediction
        }
        internal void UpdateYogaShloka(string strPrediction)
        {
            SaveCompressedBytesD(strPrediction);   // shlokas are kept uncoded
        }
        internal void UpdateYogaName(string strPrediction)
        {
            SavePredictionText(strPrediction);     // yoga names are read back as plain text
        }

        // Text of column ColName of a template table for the rows meeting strsql (an SQL condition).
        internal string Get_GetUserPredictionWithColumnName(string strsql, string TableName, string ColName, out string fontFamilyName)
        {
            // Reads one cell of a template table and reports the matching font family name. strsql
            // is inserted after "where" as given, and the column and table names are wrapped in
            // brackets.
            string prediction = string.Empty;
            fontFamilyName = string.Empty;
            // The instance GetExecuteScalar is used, so an empty or missing value comes back as
            // null and the prediction stays empty.
            object val = GetExecuteScalar("Select [" + ColName + "] from [" + TableName + "] where " + strsql);
            // Binary cells are decompressed with Compression.DecompressEngString; any other
            // non-null value is used through ToString.
            if (val is byte[])
                prediction = Compression.DecompressEngString((byte[])val);
            else if (val != null)
                prediction = val.ToString();
            // The language is taken from GlobalFunction.LanguageName and the font code left as it
            // is, so the font family follows the current UI language rather than data from this
            // row.
            GlobalFunction.TableLangName = GlobalFunction.LanguageName;
            SetPredictionFontFamily(); // Set FontFamily
            // Family 1 maps to "PMD" and 2 to "KD"; because SetPredictionFontFamily leaves
            // unlisted pairs unchanged, the name can reflect the family set by an earlier call.
            if (GlobalFunction.PredictionFontFamily == 1)
                fontFamilyName = "PMD";
            else if (GlobalFunction.PredictionFontFamily == 2)
                fontFamilyName = "KD";
            return prediction;
        }

        // Muhurta categories (CategoryIndex), the sub-categories (SubIndex) of one, and the rule row of a pair.
        internal DataTable GetCategoryFromMuhurthaAccess()
        {
            // Goes through the service overload of GetDataTable for the "LeoMaster" database, so
            // the catalog substitution in the direct overload does not apply; an empty table comes
            // back on failure.
            return GetDataTable("select distinct CategoryIndex from MuhurthaAccess order by CategoryIndex", "LeoMaster", true);
        }
        internal DataTable GetSubCategoryFromMuhurthaAccess(byte category)
        {
            // The byte category is inserted as a number, so only digits enter the query; results
            // are ordered by SubIndex.
            return GetDataTable("select distinct SubIndex from MuhurthaAccess where CategoryIndex=" + category + " order by SubIndex", "LeoMaster", true);
        }
        internal DataTable GetCategorySubCategoryFromMuhurthaAccess(byte category, byte subcategory)
        {
            // Returns every column of the rows for one category and sub-category pair, normally
            // the single rule row for that pair.
            return GetDataTable("select * from MuhurthaAccess where CategoryIndex=" + category + " and SubIndex=" + subcategory, "LeoMaster", true);
        }
        #endregion

    }
}
