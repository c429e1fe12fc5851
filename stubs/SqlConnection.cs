// Stands in for: System.Data.SqlClient.SqlConnection (SQL Server). Only the members DBModule uses.
// No SQL Server runs here: the connection opens the SQLite file <DALLARA_DATA>/<Initial Catalog>.db
// (see LocalDb.cs); the server named in the connection string ("Data Source=..."), the user and
// the password are ignored, so no host is ever contacted.
// DBModule.GetDataTable(sql, db) renames "LeoMaster" to the vendor's dated copy "LeoMaster18032015"
// (18 March 2015) before it connects: that catalog is the same data, so it is read from LeoMaster.db.
using System;
using System.Data;
using DallaRa.Stubs;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal SqliteConnection Inner;

        public SqlConnection() { }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        /// <summary>The database ("Initial Catalog" or "Database" of the connection string).</summary>
        public string Database
        {
            get
            {
                foreach (string part in (ConnectionString ?? "").Split(';'))
                {
                    int eq = part.IndexOf('=');
                    if (eq < 0) continue;
                    string key = part.Substring(0, eq).Trim();
                    if (key.Equals("Initial Catalog", StringComparison.OrdinalIgnoreCase) || key.Equals("Database", StringComparison.OrdinalIgnoreCase))
                        return part.Substring(eq + 1).Trim();
                }
                return "";
            }
        }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            string db = Database;
            if (db == "")
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            if (db.Equals("LeoMaster18032015", StringComparison.OrdinalIgnoreCase))
                db = "LeoMaster";
            Inner = LocalDb.Open(db);
        }

        public void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
