// Stands in for: DallaRa.CallWebDegPaidNew.Service, the SOAP proxy of the maker's web service
// (planet positions, the ayanamsa table, SQL on its LeoMaster database, prediction/shloka/yoga/
// horary/note texts). That server cannot be had, so this class does the same work locally and
// never contacts a host: only the members the library calls are here.
//
//  - CalDegreeweb computes the 13 positions (0 lagna .. 12 Pluto; 8 Rahu = mean node, 9 Ketu =
//    Rahu + 180) in Lahiri sidereal longitude through the Swiss Ephemeris stand-in.
//  - Everything else reads and writes the SQLite database "LeoMaster" (or the database a call
//    names) in the folder of environment variable DALLARA_DATA (see LocalDb.cs). The tables are
//    created by src/Data/Schema.sql; their rows are the user's data.
//  - Every text answer carries the language name and font code of the texts, taken from the one
//    row of table LanguageSetting (the vendor kept one text database per language).
//  - The account numbers, web address and PredictionKey that the library sends are taken as given
//    and not checked (the server's entitlement check cannot be rebuilt here).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using DallaRa.Stubs;
using Microsoft.Data.Sqlite;

namespace DallaRa.CallWebDegPaidNew
{
    public class Service
    {
        const string Master = "LeoMaster";
        const double JdEpoch = 2451544.5;   // JD of DayNum 0 (2000-01-01 00:00 UT)

        #region Planet positions

        /// <summary>
        /// Planet positions for a day number (UT) and place. lat/lon come in LatLongType.LatLongToStrFull
        /// form "DD:MM:SS:D". Returns four comma lists, each ending in a comma, of 13 values
        /// (0 lagna .. 12 Pluto): sidereal (Lahiri) longitudes, latitudes, distances, daily speeds.
        /// </summary>
        public string[] CalDegreeweb(int account1, double dayNum, string lat, string lon, string webUrl, int account2)
        {
            var pd = new PlanetDegreeCalc.pdStructure();
            ParsePlace(lat, out pd.lat_deg, out pd.lat_min, out pd.lat_sec, out pd.lat_n_s);
            ParsePlace(lon, out pd.lon_deg, out pd.lon_min, out pd.lon_sec, out pd.lon_e_w);
            pd.hsysname = "Placidus";
            pd.ctr = "sidereal Lahiri";
            pd.etut = "UT";

            var calc = new PlanetDegreeCalc.PlanetDegreeCalc();
            double jd = dayNum + JdEpoch;
            double[][] v = new double[13][];
            double[] cusps = new double[13], ascmc = new double[10];
            calc.swe_houses_ex(ref pd, jd, "P", ref cusps, ref ascmc, 3);
            v[0] = new double[] { ascmc[0], 0, 0, 0 };
            for (byte p = 1; p < 13; p++)
                v[p] = calc.swissephOther(jd, p == 8 ? (byte)9 : p, 3, ref pd);   // Rahu: mean node
            v[9] = new double[] { (v[8][0] + 180.0) % 360.0, -v[8][1], v[8][2], v[8][3] };   // Ketu opposite Rahu

            string[] q = new string[4];
            for (int k = 0; k < 4; k++)
            {
                var sb = new System.Text.StringBuilder();
                for (int p = 0; p < 13; p++)
                    sb.Append(v[p][k].ToString("R", CultureInfo.InvariantCulture)).Append(',');
                q[k] = sb.ToString();
            }
            return q;
        }

        /// <summary>"DD:MM:SS:D" (or "DD:MM:SSD", "DD:MMD") -> degrees, minutes, seconds, direction letter.</summary>
        static void ParsePlace(string s, out int deg, out int min, out int sec, out string dir)
        {
            s = (s ?? "").Trim();
            if (s.Length == 0) throw new FormatException("empty latitude/longitude");
            dir = s.Substring(s.Length - 1).ToUpperInvariant();
            string[] p = s.Substring(0, s.Length - 1).TrimEnd(':').Split(':');
            deg = Convert.ToInt32(p[0]);
            min = p.Length > 1 ? Convert.ToInt32(p[1]) : 0;
            sec = p.Length > 2 ? Convert.ToInt32(p[2]) : 0;
        }

        #endregion

        #region Ayanamsa table

        /// <summary>
        /// The ayanamsa table, one row per ayanamsa index (table Ayanamsa ordered by AyanamsaIndex):
        /// column 0 = "name;dd/mm/yyyy;base degrees;degrees per day".
        /// </summary>
        public DataSet GetDBAyanamsaValue()
        {
            DataTable src = LocalDb.Query(Master, "select Name, EpochDate, Degree, Rate from Ayanamsa order by AyanamsaIndex");
            var dt = new DataTable("Table");
            dt.Columns.Add("Value", typeof(string));
            foreach (DataRow r in src.Rows)
                dt.Rows.Add(r["Name"] + ";" + r["EpochDate"] + ";"
                    + Convert.ToDouble(r["Degree"]).ToString("R", CultureInfo.InvariantCulture) + ";"
                    + Convert.ToDouble(r["Rate"]).ToString("R", CultureInfo.InvariantCulture));
            return Set(dt);
        }

        #endregion

        #region SQL on a named database

        public DataSet GetDataSet(string sql, string dbName)
        {
            DataTable dt = LocalDb.Query(dbName, sql);
            dt.TableName = "Table";
            return Set(dt);
        }

        public object GetExecuteScalar(string sql, string dbName)
        {
            using (var con = LocalDb.Open(dbName))
                return LocalDb.Command(con, sql).ExecuteScalar();
        }

        public int GetExecuteNonQuery(string sql, string dbName)
        {
            using (var con = LocalDb.Open(dbName))
                return LocalDb.Command(con, sql).ExecuteNonQuery();
        }

        #endregion

        #region Texts

        /// <summary>Prediction text of table Predictions for tag and keys; a row with Sex NULL serves both sexes.</summary>
        public DataSet GetPredictionText(string tableName, ushort s1, ushort s2, ushort z1, ushort z2, ushort z3, ushort z4, ushort z5, ushort z6, ushort z7, byte sex, string key)
        {
            return Text("select Text from Predictions where TableName=$t and S1=$a and S2=$b and Z1=$c and Z2=$d and Z3=$e and Z4=$f and Z5=$g and Z6=$h and Z7=$i and (Sex is null or Sex=$s) order by Sex is null",
                "$t", tableName, "$a", s1, "$b", s2, "$c", z1, "$d", z2, "$e", z3, "$f", z4, "$g", z5, "$h", z6, "$i", z7, "$s", sex);
        }

        /// <summary>Shloka (table Shlokas, column Shloka) for table, value and shloka number.</summary>
        public DataSet GetShlokas(string tableName, ushort val1, ushort shlokaNo, string key)
        {
            return Text("select Shloka from Shlokas where TableName=$t and Val1=$a and ShlokaNo=$b", "$t", tableName, "$a", val1, "$b", shlokaNo);
        }

        /// <summary>Meaning of a shloka (table Shlokas, column Meaning).</summary>
        public DataSet GetShlokasMeaning(string tableName, ushort val1, ushort shlokaNo, string key)
        {
            return Text("select Meaning from Shlokas where TableName=$t and Val1=$a and ShlokaNo=$b", "$t", tableName, "$a", val1, "$b", shlokaNo);
        }

        /// <summary>Names of the yogas whose codes are listed (comma list), in list order: Tables[0] column Text; Tables[1] = language, font.</summary>
        public DataSet GetYogaNameFromDb(string yogaCodes, string key)
        {
            var names = new DataTable("Table");
            names.Columns.Add("Text", typeof(string));
            using (var con = LocalDb.Open(Master))
            {
                foreach (string code in yogaCodes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var cmd = LocalDb.Command(con, "select Text from YogaName where YogaNo=$n");
                    cmd.Parameters.AddWithValue("$n", Convert.ToInt32(code.Trim()));
                    object name = cmd.ExecuteScalar();
                    names.Rows.Add(name == null ? DBNull.Value : name);
                }
                return Set(names, Language(con));
            }
        }

        /// <summary>Prediction and probability of a yoga on a screen (table YogaDetails): prediction, probability, language, font.</summary>
        public DataSet GetDetailsForYoga(byte scrNo, ushort yogaNo, short serialNo, string key)
        {
            return Text("select Prediction, Probability from YogaDetails where ScrNo=$s and YogaNo=$n", "$s", scrNo, "$n", yogaNo);
        }

        /// <summary>Horary categories (table HoraryMaster, column Category, by Sno_Cat); Tables[1] = language, font.</summary>
        public DataSet GetCategoryFromHMaster(string key)
        {
            using (var con = LocalDb.Open(Master))
                return Set(LocalDb.Query(LocalDb.Command(con, "select Sno_Cat, Category from HoraryMaster group by Sno_Cat order by Sno_Cat")), Language(con));
        }

        /// <summary>Questions of a horary category: Sno_Cat, Sno_Ques, Category, Question, House, Planet; Tables[1] = language, font.</summary>
        public DataSet GetQuestionsFromHMaster(int category, string key)
        {
            using (var con = LocalDb.Open(Master))
            {
                var cmd = LocalDb.Command(con, "select Sno_Cat, Sno_Ques, Category, Question, House, Planet from HoraryMaster where Sno_Cat=$c and Question is not null order by Sno_Ques");
                cmd.Parameters.AddWithValue("$c", category);
                return Set(LocalDb.Query(cmd), Language(con));
            }
        }

        /// <summary>
        /// Saves (flag 0) or deletes (flag 1) a horary question. Saving into category number catNo
        /// (or, when catNo is 0, into the category named, which is created when new) gives the question
        /// the next Sno_Ques; deleting removes the question of that category. Returns the category number.
        /// </summary>
        public int SaveDataToHoraryMaster(ushort sdFlag, string category, string question, string house, string planet, int catNo, string key)
        {
            using (var con = LocalDb.Open(Master))
            {
                if (catNo == 0)
                {
                    var find = LocalDb.Command(con, "select Sno_Cat from HoraryMaster where Category=$n");
                    find.Parameters.AddWithValue("$n", category);
                    object found = find.ExecuteScalar();
                    catNo = found != null ? Convert.ToInt32(found)
                        : Convert.ToInt32(LocalDb.Command(con, "select coalesce(max(Sno_Cat),0)+1 from HoraryMaster").ExecuteScalar());
                }
                SqliteCommand cmd;
                if (sdFlag == 1)
                    cmd = LocalDb.Command(con, "delete from HoraryMaster where Sno_Cat=$c and Question=$q");
                else
                {
                    cmd = LocalDb.Command(con, "insert into HoraryMaster(Sno_Cat, Sno_Ques, Category, Question, House, Planet) values($c, (select coalesce(max(Sno_Ques),0)+1 from HoraryMaster), coalesce((select Category from HoraryMaster where Sno_Cat=$c limit 1), $n), $q, $h, $p)");
                    cmd.Parameters.AddWithValue("$n", category ?? "");
                    cmd.Parameters.AddWithValue("$h", house ?? "");
                    cmd.Parameters.AddWithValue("$p", planet ?? "");
                }
                cmd.Parameters.AddWithValue("$c", catNo);
                cmd.Parameters.AddWithValue("$q", question ?? "");
                cmd.ExecuteNonQuery();
                return catNo;
            }
        }

        /// <summary>Text of table Predictions named tablePart that meets the condition (an SQL condition on its columns).</summary>
        public DataSet GetUserPrediction(string condition, string tablePart, string key)
        {
            return Text("select Text from Predictions where TableName=$t and (" + condition + ")", "$t", tablePart);
        }

        /// <summary>Mundane text (table MundaneText) for table/column name, index and council number.</summary>
        public DataSet GetSamvatsarString(int indexVal, string tableName, string columnName, int councilNo, string key)
        {
            return Text("select Text from MundaneText where TableName=$t and ColumnName=$c and IndexVal=$i and CouncilNo=$n",
                "$t", tableName, "$c", columnName, "$i", indexVal, "$n", councilNo);
        }

        /// <summary>Mundane text (table MundaneText, council 0) for table/column name and index.</summary>
        public DataSet GetCloudSnakeString(string tableName, string columnName, int indexVal, string key)
        {
            return GetSamvatsarString(indexVal, tableName, columnName, 0, key);
        }

        /// <summary>Saptanadi text: MundaneText 'Saptnadi'/'Text', index = nadi, council = sub number.</summary>
        public DataSet GetSaptnadiPrediction(int indexVal, int subIndex, string key)
        {
            return GetSamvatsarString(indexVal, "Saptnadi", "Text", subIndex, key);
        }

        /// <summary>Planet-in-sign text: MundaneText 'PlanetOnRasi'/'Text', index = planet, council = sign.</summary>
        public DataSet GetPlanetOnRasiPrediction(byte planet, byte rasi, string key)
        {
            return GetSamvatsarString(planet, "PlanetOnRasi", "Text", rasi, key);
        }

        /// <summary>Planet-in-nakshatra text: MundaneText 'PlanetOnNakshatra'/'Text', index = planet, council = nakshatra.</summary>
        public DataSet GetPlanetOnNakshatraPrediction(byte planet, byte nakshatra, string key)
        {
            return GetSamvatsarString(planet, "PlanetOnNakshatra", "Text", nakshatra, key);
        }

        /// <summary>Nakshatra chart text: MundaneText 'NakshatraData'/'Text', index = chart number.</summary>
        public DataSet GetNakshatraData(int indexVal, string key)
        {
            return GetSamvatsarString(indexVal, "NakshatraData", "Text", 0, key);
        }

        // Table headers and notes (table TableHeaders): TableInfo 'MainHead'/'MainNotes' followed by the
        // menu index when it is above 0, as GlobalFunction.GetTable_Edited* read them; the part forms
        // also match PartName (a column of the table). Empty string when there is none.
        public string GetTable_Header(string tableName, byte menuIndex, byte lang) { return Header(tableName, null, "MainHead", menuIndex, lang); }
        public string GetTable_Header1(string tableName, string partName, byte menuIndex, byte lang) { return Header(tableName, partName, "MainHead", menuIndex, lang); }
        public string GetTable_Notes(string tableName, byte menuIndex, byte lang) { return Header(tableName, null, "MainNotes", menuIndex, lang); }
        public string GetTable_Notes1(string tableName, string partName, byte menuIndex, byte lang) { return Header(tableName, partName, "MainNotes", menuIndex, lang); }

        static string Header(string tableName, string partName, string info, byte menuIndex, byte lang)
        {
            using (var con = LocalDb.Open(Master))
            {
                var cmd = LocalDb.Command(con, "select Text from TableHeaders where TableName=$t and TableInfo=$i and LangCode=$l and "
                    + (partName == null ? "PartName is null" : "PartName=$p"));
                cmd.Parameters.AddWithValue("$t", tableName);
                cmd.Parameters.AddWithValue("$i", info + (menuIndex > 0 ? menuIndex.ToString() : ""));
                cmd.Parameters.AddWithValue("$l", lang);
                if (partName != null) cmd.Parameters.AddWithValue("$p", partName);
                object v = cmd.ExecuteScalar();
                return v == null || v is DBNull ? string.Empty : v.ToString();
            }
        }

        #endregion

        #region Helpers

        /// <summary>One-row answer: Text, Language, FontCode (no row when the text is missing).</summary>
        static DataSet Text(string sql, params object[] args)
        {
            using (var con = LocalDb.Open(Master))
            {
                var cmd = LocalDb.Command(con, sql + " limit 1");
                for (int i = 0; i < args.Length; i += 2)
                    cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
                DataTable dt = LocalDb.Query(cmd);
                DataTable lang = Language(con);
                dt.Columns.Add("Language", typeof(string));
                dt.Columns.Add("FontCode", typeof(long));
                foreach (DataRow r in dt.Rows) { r["Language"] = lang.Rows[0][0]; r["FontCode"] = lang.Rows[0][1]; }
                return Set(dt);
            }
        }

        /// <summary>Language name and font code of the texts (table LanguageSetting; one row).</summary>
        static DataTable Language(SqliteConnection con)
        {
            DataTable dt = LocalDb.Query(LocalDb.Command(con, "select Language, FontCode from LanguageSetting limit 1"));
            if (dt.Rows.Count == 0) throw new InvalidOperationException("table LanguageSetting has no row");
            return dt;
        }

        static DataSet Set(params DataTable[] tables)
        {
            var ds = new DataSet("NewDataSet");
            for (int i = 0; i < tables.Length; i++)
            {
                tables[i].TableName = i == 0 ? "Table" : "Table" + i;
                ds.Tables.Add(tables[i]);
            }
            return ds;
        }

        #endregion
    }
}
