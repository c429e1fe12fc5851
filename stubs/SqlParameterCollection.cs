// Stands in for: System.Data.SqlClient.SqlParameterCollection (SqlCommand.Parameters):
// Add by name and SqlDbType, Add/AddWithValue, and lookup by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Keeps parameters in a list in the order added; name lookup ignores case and throws when none
    /// matches.
    /// </summary>
    public class SqlParameterCollection : IEnumerable
    {
        readonly List<SqlParameter> items = new List<SqlParameter>();

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return Add(new SqlParameter(parameterName, sqlDbType));
        }

        public SqlParameter Add(SqlParameter value)
        {
            // Accepts null or an already added parameter, unlike SqlClient's collection, which
            // throws on both.
            items.Add(value);
            return value;
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }

        public int Count { get { return items.Count; } }

        public SqlParameter this[int index] { get { return items[index]; } }

        public SqlParameter this[string parameterName]
        {
            get
            {
                foreach (SqlParameter p in items)
                    if (string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)) return p;
                throw new IndexOutOfRangeException("An SqlParameter with ParameterName '" + parameterName + "' is not contained by this SqlParameterCollection.");
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
