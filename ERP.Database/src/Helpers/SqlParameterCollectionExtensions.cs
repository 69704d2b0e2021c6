/*
 * Extends SqlParameterCollection so that callers can pass null values as database NULL.
 */
using ERP.Database.Views;
using System;
using System.Data.SqlClient;

namespace ERP.Database.Helpers
{
    public static class SqlParameterCollectionExtensions
    {
        public static void AddWithNullableValue(this SqlParameterCollection sqlParameterCollection, string name, object value)
        {
            // SqlClient treats a parameter whose value is plain null as not supplied, so null is
            // swapped for DBNull.Value.
            sqlParameterCollection.AddWithValue(name, (value == null) ? DBNull.Value : value);
        }
    }
}
