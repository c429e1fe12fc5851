using System;
using System.IO;
using DallaRa;
using Microsoft.Data.Sqlite;
using Xunit;

// GlobalFunction is static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DallaRa.Tests
{
    /// <summary>A fresh database folder built from the shipped schema; tests seed their own rows.</summary>
    public static class TestDb
    {
        /// <summary>
        /// Set by Create and read by Exec. Exec before any Create passes a null folder to
        /// Path.Combine, which throws.
        /// </summary>
        public static string Folder;

        public static string Create()
        {
            // A new GUID folder per call gives every test an empty database. Folders are left
            // behind in the temp directory.
            Folder = Path.Combine(Path.GetTempPath(), "dallara-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // This is set for the whole process, so anything reading DALLARA_DATA is pointed at
            // this folder.
            Environment.SetEnvironmentVariable("DALLARA_DATA", Folder);
            // If no Schema.sql is found, SchemaFile returns null and ReadAllText throws.
            string schema = File.ReadAllText(SchemaFile(AppContext.BaseDirectory));
            // The whole schema runs as one command text. Microsoft.Data.Sqlite runs several
            // statements in one command.
            Exec(schema);
            return Folder;
        }

        // src/Data/Schema.sql above a folder
        static string SchemaFile(string dir)
        {
            // Walks up from the test output folder. GetDirectoryName of a root gives null, which
            // ends the loop.
            for (; dir != null; dir = Path.GetDirectoryName(dir))
                if (File.Exists(Path.Combine(dir, "src", "Data", "Schema.sql")))
                    return Path.Combine(dir, "src", "Data", "Schema.sql");
            return null;
        }

        public static void Exec(string sql, string db = "LeoMaster")
        {
            // A new connection per call. SQLite creates the .db file on first open, and the
            // default name matches SetDBPath.
            using (var con = new SqliteConnection("Data Source=" + Path.Combine(Folder, db + ".db")))
            {
                con.Open();
                var cmd = con.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>Sets up GlobalFunction and ActiveSet the way a host program does.</summary>
    public static class Chart
    {
        public static SetClass Make(string dob, string tob, string lat, string lon, string zone, double tcor = 0)
        {
            var s = new SetClass();
            s.DOB.StrToDtType(dob);
            s.TOB.StrToTmType(tob);
            s.Latitude.StrToLatLongType(lat);
            s.Longitude.StrToLatLongType(lon);
            s.Zone.StrToLatLongType(zone);
            s.TCor = tcor;
            return s;
        }

        /// <summary>New database, key sentinel, and ActiveSet = New Delhi, 15/08/1990 10:30 IST; the chart is calculated.</summary>
        public static SetClass Delhi()
        {
            // This sets no ayanamsa or calendar options, so those keep whatever values the
            // previous test left.
            TestDb.Create();
            GlobalFunction.SetDBPath = "LeoMaster";
            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
            var s = Make("15/08/1990", "10:30:00", "28:38N", "77:12E", "82:30E");
            GlobalFunction.ActiveSet = s;
            new Astronomy().SetAstroData();
            return s;
        }
    }
}
