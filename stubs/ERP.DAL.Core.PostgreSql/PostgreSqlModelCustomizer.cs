// Stand-in for SQL Server under ERPContext, which cannot run here: the model pass that SQL
// Server's mappings need to be created and saved on PostgreSQL.
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace ERP.DAL.Core.PostgreSql
{
    /// <summary>
    /// Runs the context's own OnModelCreating, then turns what is SQL Server's alone into what
    /// PostgreSQL takes: SQL Server column types and collations are cleared (dates become
    /// timestamps without time zone), T-SQL defaults are rewritten, rowversion columns become
    /// plain nullable columns (and so do columns SQL Server computes by an expression the model
    /// lacks), index and key names are made unique in their schema, and field-only keyless types
    /// get no table.
    /// </summary>
    public class PostgreSqlModelCustomizer : RelationalModelCustomizer
    {
        public PostgreSqlModelCustomizer(ModelCustomizerDependencies dependencies)
            : base(dependencies)
        {
        }

        public override void Customize(ModelBuilder modelBuilder, DbContext context)
        {
            base.Customize(modelBuilder, context);
            Apply(modelBuilder.Model);
        }

        public static void Apply(IMutableModel model)
        {
            model.SetCollation(null);
            var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var entityType in model.GetEntityTypes().ToList())
            {
                if (entityType.FindPrimaryKey() == null && !entityType.GetProperties().Any() && entityType.GetTableName() != null)
                    entityType.SetTableName(null);

                foreach (var property in entityType.GetDeclaredProperties())
                {
                    property.SetColumnType(null);
                    property.SetCollation(null);
                    var clrType = Nullable.GetUnderlyingType(property.ClrType) ?? property.ClrType;
                    if (clrType == typeof(DateTime))
                        property.SetColumnType("timestamp without time zone");
                    var defaultSql = property.GetDefaultValueSql();
                    if (defaultSql != null)
                        property.SetDefaultValueSql(ToPostgreSql(defaultSql));
                    if (property.IsConcurrencyToken && property.ClrType == typeof(byte[]))
                    {
                        property.IsConcurrencyToken = false;
                        property.ValueGenerated = ValueGenerated.Never;
                        property.IsNullable = true;
                    }
                    else if (property.ValueGenerated.HasFlag(ValueGenerated.OnUpdate) && defaultSql == null
                        && property.GetComputedColumnSql() == null && !property.IsKey())
                    {
                        // Columns SQL Server computes by an expression the model does not hold:
                        // here they are left for the database to fill, which it may leave empty.
                        if (clrType == property.ClrType && clrType.IsValueType)
                            property.SetDefaultValue(Activator.CreateInstance(clrType));
                        else
                            property.IsNullable = true;
                    }
                }

                var table = entityType.GetTableName();
                if (table == null)
                    continue;
                var schema = entityType.GetSchema() ?? "";
                foreach (var key in entityType.GetDeclaredKeys())
                {
                    var name = key.GetName();
                    if (name != null && !usedNames.Add(schema + "." + name))
                    {
                        key.SetName(name + "_" + table);
                        usedNames.Add(schema + "." + name + "_" + table);
                    }
                }
                foreach (var index in entityType.GetDeclaredIndexes())
                {
                    var name = index.GetDatabaseName();
                    if (name != null && !usedNames.Add(schema + "." + name))
                    {
                        index.SetDatabaseName(name + "_" + table);
                        usedNames.Add(schema + "." + name + "_" + table);
                    }
                }
            }
        }

        /// <summary>
        /// T-SQL in column defaults: NEXT VALUE FOR [s].[n] becomes nextval('s."n"'),
        /// CONVERT([t](n), x) becomes CAST(x AS t(n)). newid() and getdate() stay, since the
        /// stand-in database defines them.
        /// </summary>
        public static string ToPostgreSql(string sql)
        {
            sql = Regex.Replace(sql, @"NEXT VALUE FOR \[(\w+)\]\.\[(\w+)\]", "nextval('$1.\"$2\"')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"CONVERT\(\[(\w+)\]\((\d+)\),(.+)\)", "CAST($3 AS $1($2))", RegexOptions.IgnoreCase);
            return sql;
        }
    }
}
