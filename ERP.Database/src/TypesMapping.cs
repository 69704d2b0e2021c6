using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ERP.Database
{
    /// <summary>
    /// SQL Server column types by the names the table catalogue and the additional field
    /// definitions store ("int", "nvarchar"...), and the .NET types that hold their values.
    /// </summary>
    public static class TypesMapping
    {
        public static readonly Dictionary<SqlDbType, Type> Map = new Dictionary<SqlDbType, Type>
        {
            [SqlDbType.BigInt] = typeof(long),
            [SqlDbType.Binary] = typeof(byte[]),
            [SqlDbType.Bit] = typeof(bool),
            [SqlDbType.Char] = typeof(string),
            [SqlDbType.Date] = typeof(DateTime),
            [SqlDbType.DateTime] = typeof(DateTime),
            [SqlDbType.DateTime2] = typeof(DateTime),
            [SqlDbType.DateTimeOffset] = typeof(DateTimeOffset),
            [SqlDbType.Decimal] = typeof(decimal),
            [SqlDbType.Float] = typeof(double),
            [SqlDbType.Image] = typeof(byte[]),
            [SqlDbType.Int] = typeof(int),
            [SqlDbType.Money] = typeof(decimal),
            [SqlDbType.NChar] = typeof(string),
            [SqlDbType.NText] = typeof(string),
            [SqlDbType.NVarChar] = typeof(string),
            [SqlDbType.Real] = typeof(float),
            [SqlDbType.SmallDateTime] = typeof(DateTime),
            [SqlDbType.SmallInt] = typeof(short),
            [SqlDbType.SmallMoney] = typeof(decimal),
            [SqlDbType.Text] = typeof(string),
            [SqlDbType.Time] = typeof(TimeSpan),
            [SqlDbType.TinyInt] = typeof(byte),
            [SqlDbType.UniqueIdentifier] = typeof(Guid),
            [SqlDbType.VarBinary] = typeof(byte[]),
            [SqlDbType.VarChar] = typeof(string),
            [SqlDbType.Xml] = typeof(string)
        };

        /// <summary>
        /// The SQL type of its name; a name the mapping does not know throws.
        /// </summary>
        public static SqlDbType GetSqlDbType(string typeName) => (SqlDbType)Enum.Parse(typeof(SqlDbType), typeName, true);

        /// <summary>
        /// The .NET type of a .NET type's name (Int32...) or of a SQL type's name (int...); null for
        /// a name of neither.
        /// </summary>
        public static Type GetFrameworkType(string typeName) =>
            Map.Values.FirstOrDefault(x => x.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
            ?? (Enum.TryParse(typeName, true, out SqlDbType sqlDbType) && Map.TryGetValue(sqlDbType, out Type type) ? type : null);
    }
}
