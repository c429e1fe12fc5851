// Stands in for: System.Data.SqlClient.SqlCommand (SQL Server). Only the members DBModule uses:
// runs its text (T-SQL forms translated by LocalDb) with its @parameters on the SQLite database
// of its SqlConnection.
using System;
using System.Data;
using DallaRa.Stubs;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlCommand
    {
        public SqlCommand() { Parameters = new SqlParameterCollection(); }

        public SqlCommand(string cmdText) : this() { CommandText = cmdText; }

        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText) { Connection = connection; }

        public string CommandText { get; set; }
        public SqlConnection Connection { get; set; }
        public SqlParameterCollection Parameters { get; private set; }

        internal SqliteCommand Build()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection.");
            SqliteCommand cmd = LocalDb.Command(Connection.Inner, CommandText);
            foreach (SqlParameter p in Parameters)
                cmd.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            return cmd;
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Build())
                return cmd.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Build())
                return cmd.ExecuteNonQuery();
        }
    }
}
