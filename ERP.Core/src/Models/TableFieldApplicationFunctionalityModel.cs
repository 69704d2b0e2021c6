/*
 * Wraps TableFieldApplicationFunctionality rows. The two query methods read with a short-lived
 * context, add the given Include paths and return untracked results. SqlInsertQueryTemplate builds
 * INSERT statement text for the table named by the inherited Table metadata. That text keeps two
 * placeholders for a later string.Format and fixes IsDeleted and SortIndex to 'false' and 0.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace ERP.Core.Models
{
    public class TableFieldApplicationFunctionalityModel : BaseModel<TableFieldApplicationFunctionality, IGenericTable<ITableField>>
    {
        public TableFieldApplicationFunctionalityModel()
        {
        }

        public TableFieldApplicationFunctionalityModel(TableFieldApplicationFunctionality entity = default(TableFieldApplicationFunctionality)) : base(entity ?? new TableFieldApplicationFunctionality())
        {
        }

        /// <summary>
        /// The first formatting pass pairs each of the four listed column names, written as
        /// "[Name]", with a sequential placeholder "{n}". When all four are kept this gives
        /// VALUES({0},{1},{2},{3}).
        /// </summary>
        public string SqlInsertQueryTemplate
        {
            get
            {
                var query = new StringBuilder();
                var fieldNameTemplate = "[{0}]";
                List<string> fieldNames = new List<string>();
                var paramNameTemplate = "{{{0}}}";
                List<string> paramNames = new List<string>();
                int parameterIndex = 0;
                string[] tableFieldsNames = { "ApplicationFunctionalityId", "IsDeleted", "SortIndex", "TableFieldId" };

                foreach (var tableFieldName in tableFieldsNames)
                {
                    var tableField = Table.TableFields.FirstOrDefault(x => x.Name == tableFieldName);
                    // If the name is not found, the left side is null and ?? true keeps the
                    // column. Only a column that Table marks as a primary key is skipped, and a
                    // skipped column uses up no placeholder index.
                    if (!tableField?.IsPrimaryKey ?? true)
                    {
                        fieldNames.Add(string.Format(fieldNameTemplate, tableFieldName));
                        paramNames.Add(string.Format(paramNameTemplate, parameterIndex));
                        parameterIndex++;
                    }
                }

                query.AppendLine($"INSERT INTO {Table.Name} ({string.Join(",", fieldNames)}) VALUES({string.Join(",", paramNames)})");

                string result = query.ToString();
                // In the second pass {0} is rewritten as {0}, {1} becomes 'false', {2} becomes 0
                // and {3} becomes {1}. With all four columns kept, the VALUES part reads
                // ({0},'false',0,{1}), leaving the functionality id and the table field id to be
                // filled. The text ends in a newline added by AppendLine.
                return string.Format(result, "{0}", "'false'", "0", "{1}");
            }
        }

        public override TableFieldApplicationFunctionality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TableFieldApplicationFunctionality> result = dbContext.TableFieldsApplicationFunctionalities;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                // FirstOrDefault returns null when no row has this id.
                return result.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<TableFieldApplicationFunctionality> GetEntities(Expression<Func<TableFieldApplicationFunctionality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TableFieldApplicationFunctionality> result = dbContext.TableFieldsApplicationFunctionalities;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                // ToList materializes the results before the context is disposed, so the caller
                // gets a list rather than a deferred query.
                return result.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }
    }
}
