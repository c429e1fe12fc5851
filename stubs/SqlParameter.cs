// Stands in for: System.Data.SqlClient.SqlParameter (SQL Server): a named value with its SqlDbType.
// The SQLite stand-in stores the value as given (byte[] for Binary, string for Text).
using System.Data;

namespace System.Data.SqlClient
{
    public class SqlParameter
    {
        public SqlParameter() { }

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public object Value { get; set; }
    }
}
