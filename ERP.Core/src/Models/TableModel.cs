using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a table description (<c>Tables</c>, with its fields): the screens built from it
    /// read its fields and its translated name.
    /// </summary>
    public class TableModel : BaseModel<Table, IGenericTable<ITableField>>
    {
        public TableModel()
        {
        }

        public TableModel(Table entity) : base(entity ?? new Table())
        {
        }

        /// <summary>
        /// The table read again from <paramref name="dbContext"/> with the given navigations.
        /// </summary>
        public TableModel(Table entity, ErpDatabaseContainer dbContext, List<string> includes) : base(entity?.Id ?? 0, dbContext, includes)
        {
        }

        /// <summary>
        /// The table's name in the UI language ("Entities.&lt;EntityName&gt;.Label"), else its name.
        /// </summary>
        public string Translated => App.Resources.GetByKey("Entities." + Entity.EntityName + ".Label", Entity.Name);

        /// <summary>
        /// The table's fields, as the export screens add them to their exported fields.
        /// </summary>
        public List<TableFieldModel> ExportableFields => Entity.TableFields.Select(x => new TableFieldModel(x)).ToList();
    }
}
