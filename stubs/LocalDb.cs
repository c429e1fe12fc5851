// Not a stand-in itself: the small SQLite helper that the stand-ins for the maker's web service
// (Service.cs) and for System.Data.SqlClient (Sql*.cs) share.
//
// Database setting: environment variable DALLARA_DATA names a folder (default: the current
// directory); database "X" is the SQLite file <folder>/X.db. No host is ever contacted.
// The T-SQL forms the library sends are turned into SQLite: "select top N ..." becomes
// "select ... limit N" (bracketed names such as [Percent] are SQLite syntax already).
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace DallaRa.Stubs
{
    public static class LocalDb
    {
        /// <summary>The database folder (DALLARA_DATA, or the current directory).</summary>
        public static string Folder
        {
            get
            {
                string f = Environment.GetEnvironmentVariable("DALLARA_DATA");
                return string.IsNullOrEmpty(f) ? Directory.GetCurrentDirectory() : f;
            }
        }

        /// <summary>File of database <paramref name="db"/>: &lt;folder&gt;/&lt;db&gt;.db.</summary>
        public static string PathOf(string db)
        {
            return Path.Combine(Folder, db + ".db");
        }

        public static SqliteConnection Open(string db)
        {
            var con = new SqliteConnection("Data Source=" + PathOf(db));
            con.Open();
            return con;
        }

        static readonly Regex Top = new Regex(@"^\s*select\s+top\s+(\d+)\s+(.*?)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>T-SQL as the library sends it -> SQLite.</summary>
        public static string Translate(string sql)
        {
            Match m = Top.Match(sql);
            if (m.Success)
                sql = "select " + m.Groups[2].Value + " limit " + m.Groups[1].Value;
            return sql;
        }

        public static SqliteCommand Command(SqliteConnection con, string sql)
        {
            var cmd = con.CreateCommand();
            cmd.CommandText = Translate(sql);
            return cmd;
        }

        /// <summary>Runs a query and returns its rows; column types follow the declared SQLite types.</summary>
        public static DataTable Query(SqliteCommand cmd)
        {
            var dt = new DataTable();
            using (var r = cmd.ExecuteReader())
            {
                Type[] types = new Type[r.FieldCount];
                for (int i = 0; i < r.FieldCount; i++)
                {
                    types[i] = TypeOf(r.GetDataTypeName(i));
                    string name = r.GetName(i);
                    // a result may repeat a column name (select a.x, b.x): keep both
                    while (dt.Columns.Contains(name)) name += "1";
                    dt.Columns.Add(name, types[i]);
                }
                while (r.Read())
                {
                    DataRow row = dt.NewRow();
                    for (int i = 0; i < r.FieldCount; i++)
                        row[i] = r.IsDBNull(i) ? DBNull.Value : Value(r.GetValue(i), types[i]);
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }

        public static DataTable Query(string db, string sql)
        {
            using (var con = Open(db))
                return Query(Command(con, sql));
        }

        static Type TypeOf(string declared)
        {
            string d = (declared ?? "").ToUpperInvariant();
            if (d.Contains("INT")) return typeof(long);
            if (d.Contains("REAL") || d.Contains("FLOA") || d.Contains("DOUB") || d.Contains("NUMERIC") || d.Contains("DECIMAL")) return typeof(double);
            if (d.Contains("CHAR") || d.Contains("TEXT") || d.Contains("CLOB")) return typeof(string);
            if (d.Contains("BLOB") || d.Contains("BINARY")) return typeof(byte[]);
            return typeof(object);
        }

        static object Value(object v, Type t)
        {
            if (t == typeof(object) || t.IsInstanceOfType(v)) return v;
            try
            {
                if (t == typeof(string) && v is byte[] b) return System.Text.Encoding.UTF8.GetString(b);
                if (t == typeof(byte[]) && v is string s) return System.Text.Encoding.UTF8.GetBytes(s);
                return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new InvalidCastException("value '" + v + "' does not fit its column type " + t.Name);
            }
        }
    }
}
