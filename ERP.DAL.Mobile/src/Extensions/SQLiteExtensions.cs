/*
 * Deletes SQLite rows in bulk through sqlite-net. It can clear a whole table, delete the rows
 * matching a set of entity objects, or delete the rows matching a list of primary key values.
 * Object deletes and key deletes both end in the private DeleteAllIds. That method resolves table
 * and key column names by reflection over the Table, Column and PrimaryKey attributes and issues
 * parameterised "in (...)" deletes of at most 999 keys each. The async variants run the
 * synchronous ones on a task, reaching the underlying SQLiteConnection and its lock through
 * reflection. Every method returns the summed row counts reported by Execute.
 */
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Extensions
{
    public static class SQLiteExtensions
    {
        public static bool EnableRuntimeAssertions = true;
        /// <summary>
        /// Largest number of "?" placeholders put into one delete statement; longer key lists are
        /// cut into slices of this size.
        /// </summary>
        private const int limitForDeleteBlock = 999;
        /// <summary>
        /// Both lookups run once, when the class is first used. GetMethod without binding flags
        /// finds only public instance methods, so GetConnection must be public on
        /// SQLiteAsyncConnection and Lock must be public on the type GetConnection returns.
        /// </summary>
        private static readonly MethodInfo GetConnectionMethodInfo = typeof(SQLiteAsyncConnection).GetMethod("GetConnection");
        private static readonly MethodInfo LockMethodInfo = GetConnectionMethodInfo.ReturnType.GetMethod("Lock");

        /// <summary>
        /// Clears the table mapped for the given type with one unconditional statement; the table
        /// name comes from the connection's mapping, not from the reflection helpers below.
        /// </summary>
        public static int DeleteAll(this SQLiteConnection conn, Type T)
        {
            var map = conn.GetMapping(T);

            var sql = string.Format("delete from [{0}]", map.TableName);

            var count = conn.Execute(sql);

            return count;
        }

        /// <summary>
        /// A null sequence returns 0, and an empty one forms no groups and also returns 0.
        /// </summary>
        public static int DeleteAll(this SQLiteConnection conn, IEnumerable elements)
        {
            if (elements == null) return 0;

            int count = 0;

            var typedElements = elements.Cast<object>();

            // Grouping by runtime type lets one call delete a mix of entity types, each against
            // its own table and key column.
            var typeGroup = typedElements.GroupBy(o => o.GetType());

            foreach (var items in typeGroup)
            {
                var type = items.Key;

                var primaryKey = GetPrimaryKey(type);

                // A type without a readable and writable public PrimaryKey property cannot be
                // matched to rows, so the call throws here; rows of groups handled earlier have
                // already been deleted by then.
                if (primaryKey == null)
                {
                    throw new Exception("Attempt to remove an object without primary key. Entity: " + type.Name);
                }

                // Reads each object's key by reflection: three objects keyed 4, 7 and 9 give {4,
                // 7, 9}.
                var keyValues = items.Select(element => primaryKey.GetValue(element, null)).ToArray();

                count += DeleteAllIds(conn, keyValues, GetTableName(type), GetColumnName(primaryKey));
            }

            return count;
        }

        /// <summary>
        /// Deletes rows of T's table by key value without needing entity objects; the table and key
        /// column come from T's Table, PrimaryKey and Column attributes.
        /// </summary>
        public static int DeleteAllIds<T>(this SQLiteConnection conn, IEnumerable<object> primaryKeyValues)
        {
            var type = typeof(T);

            var primaryKey = GetPrimaryKey(type);

            return DeleteAllIds(conn, primaryKeyValues.ToArray(), GetTableName(type), GetColumnName(primaryKey));
        }

        private static int DeleteAllIds(this SQLiteConnection conn, object[] primaryKeyValues, string entityName, string primaryKeyName)
        {
            // Null or empty key arrays return 0 without touching the database.
            if (primaryKeyValues == null || primaryKeyValues.Length == 0) return 0;

            if (primaryKeyValues.Length <= limitForDeleteBlock)
            {
                // For three keys this builds "?,?,?", so the statement is delete from [table]
                // where [key] in (?,?,?) with the values bound in order.
                string parameters = string.Join(",", Enumerable.Repeat("?", primaryKeyValues.Length));

                var sql = string.Format("delete from [{0}] where [{1}] in ({2})", entityName, primaryKeyName, parameters);

                var count = conn.Execute(sql, primaryKeyValues);

                return count;
            }
            else
            {
                int count = 0;

                // Each slice goes back into this method with at most 999 keys and takes the
                // single-statement branch: 2500 keys give slices of 999, 999 and 502, three
                // statements whose counts are summed.
                var blocksToDelete = Split(primaryKeyValues.ToList(), limitForDeleteBlock);

                foreach (var block in blocksToDelete)
                {
                    count += DeleteAllIds(conn, block.ToArray(), entityName, primaryKeyName);
                }

                return count;
            }
        }

        /// <summary>
        /// Cuts the list into consecutive ranges of sliceSize with the remainder last, each copied
        /// by GetRange into its own list; an empty list gives an empty result.
        /// </summary>
        private static List<List<T>> Split<T>(List<T> items, int sliceSize = 30)
        {
            List<List<T>> list = new();
            for (int i = 0; i < items.Count; i += sliceSize)
                list.Add(items.GetRange(i, Math.Min(sliceSize, items.Count - i)));

            return list;
        }

        /// <summary>
        /// Runs sqlite-net's own DeleteAll&lt;T&gt; on a task against the underlying synchronous
        /// connection.
        /// </summary>
        public static Task<int> DeleteAllAsync<T>(this SQLiteAsyncConnection conn)
        {
            return Task.Factory.StartNew(() =>
            {
                var connection = (SQLiteConnection)GetConnectionMethodInfo.Invoke(conn, null);
                // The object returned by Lock is disposed when the delete returns or throws, so
                // the lock is held only for the delete.
                using ((IDisposable)LockMethodInfo.Invoke(connection, null))
                {
                    return connection.DeleteAll<T>();
                }

            });
        }

        /// <summary>
        /// Same pattern for a mixed set of objects, delegating to DeleteAll(IEnumerable).
        /// </summary>
        public static Task<int> DeleteAllAsync(this SQLiteAsyncConnection conn, IEnumerable objects)
        {
            return Task.Factory.StartNew(() =>
            {
                var connection = (SQLiteConnection)GetConnectionMethodInfo.Invoke(conn, null);
                using ((IDisposable)LockMethodInfo.Invoke(connection, null))
                {
                    return connection.DeleteAll(objects);
                }
            });
        }

        /// <summary>
        /// Same pattern for key values; the sequence is first enumerated inside the task, not when
        /// this method is called.
        /// </summary>
        public static Task<int> DeleteAllIdsAsync<T>(this SQLiteAsyncConnection conn, IEnumerable<object> primaryKeyValues)
        {
            return Task.Factory.StartNew(() =>
            {
                var connection = (SQLiteConnection)GetConnectionMethodInfo.Invoke(conn, null);
                using ((IDisposable)LockMethodInfo.Invoke(connection, null))
                {
                    return connection.DeleteAllIds<T>(primaryKeyValues);
                }
            });
        }

        /// <summary>
        /// Returns the first T found on the type, searching base types too because inherit is true,
        /// or null when there is none.
        /// </summary>
        public static T GetAttribute<T>(this Type type) where T : Attribute
        {
            T attr = null;

            var attrlist = (T[])type.GetCustomAttributes(typeof(T), true);

            if (attrlist.Length > 0)
            {
                attr = attrlist[0];
            }

            return attr;
        }

        public static T GetAttribute<T>(this PropertyInfo property) where T : Attribute
        {
            T attr = default;

            var attrlist = (T[])property.GetCustomAttributes(typeof(T), true);

            if (attrlist.Length > 0)
            {
                attr = attrlist[0];
            }

            return attr;
        }

        /// <summary>
        /// Uses the Column attribute's Name when one is set, otherwise the property name: a
        /// property Code marked [Column("cod")] maps to "cod", and an unmarked one maps to "Code".
        /// </summary>
        public static string GetColumnName(this PropertyInfo property)
        {
            var columnName = property.Name;

            var columnAttr = property.GetAttribute<ColumnAttribute>();

            if (columnAttr != null && columnAttr.Name != null)
            {
                columnName = columnAttr.Name;
            }

            return columnName;
        }

        /// <summary>
        /// Same rule for tables: the Table attribute's Name when set, otherwise the type name.
        /// </summary>
        public static string GetTableName(this Type type)
        {
            var tableName = type.Name;

            var tableAttr = type.GetAttribute<TableAttribute>();

            if (tableAttr is not null && tableAttr.Name is not null)
            {
                tableName = tableAttr.Name;
            }

            return tableName;
        }

        /// <summary>
        /// Picks the first public instance property that is readable, writable and marked
        /// PrimaryKey, or null when none qualifies; DeleteAll relies on that null to reject the
        /// type.
        /// </summary>
        public static PropertyInfo GetPrimaryKey(this Type type)
        {
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.CanRead && p.CanWrite && p.GetAttribute<PrimaryKeyAttribute>() != null)
                    .FirstOrDefault();
        }
    }
}
