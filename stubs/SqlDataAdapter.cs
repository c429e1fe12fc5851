// Stands in for: System.Data.SqlClient.SqlDataAdapter (SQL Server). Only Fill, which DBModule uses:
// runs the select on the SQLite database of the connection, opening (and then closing again) a
// closed connection the way the real adapter does.
using System;
using System.Data;
using DallaRa.Stubs;

namespace System.Data.SqlClient
{
    public class SqlDataAdapter
    {
        public SqlDataAdapter() { }

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = new SqlCommand(selectCommandText, selectConnection);
        }

        public SqlDataAdapter(string selectCommandText, string selectConnectionString)
            : this(selectCommandText, new SqlConnection(selectConnectionString)) { }

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlCommand SelectCommand { get; set; }

        DataTable Run()
        {
            // A null SelectCommand throws NullReferenceException here; the real adapter throws
            // InvalidOperationException instead.
            SqlConnection con = SelectCommand.Connection;
            bool opened = false;
            if (con != null && con.State == ConnectionState.Closed)
            {
                con.Open();
                opened = true;
            }
            try
            {
                using (var cmd = SelectCommand.Build())
                    return LocalDb.Query(cmd);
            }
            finally
            {
                if (opened) con.Close();
            }
        }

        /// <summary>Adds the rows (and any missing columns) to the table; returns the row count.</summary>
        public int Fill(DataTable dataTable)
        {
            DataTable rows = Run();
            dataTable.Merge(rows, false, MissingSchemaAction.Add);
            return rows.Rows.Count;
        }

        /// <summary>Fills the set's table "Table" (created when missing); returns the row count.</summary>
        public int Fill(DataSet dataSet)
        {
            DataTable rows = Run();
            rows.TableName = "Table";
            if (dataSet.Tables.Contains("Table"))
                dataSet.Tables["Table"].Merge(rows, false, MissingSchemaAction.Add);
            else
                dataSet.Tables.Add(rows);
            return rows.Rows.Count;
        }
    }
}
