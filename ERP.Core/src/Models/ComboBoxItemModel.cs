/*
 * Wraps a ComboBoxItem entity for binding in item lists. Translated picks a display text from a
 * resource lookup and falls back to the stored name, while IsChecked holds selection state and
 * raises change notification. GetEntity and GetEntities each open a new database context on the
 * currently selected connection string and apply any optional include paths. They return untracked
 * results that stay usable after that context is disposed.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class ComboBoxItemModel : BaseModel<Database.ComboBoxItem, IGenericTable<ITableField>>
    {
        private bool _isChecked;
        /// <summary>
        /// Another option to the name of the item.
        /// </summary>
        public string Translated
        {
            get
            {
                var tr = App.Resources.GetByKey(Entity.NameResourceKey);
                // Falls back to Entity.Name when the lookup returns null or just echoes the key.
                // For example, a missing key "K" that comes back as "K" shows the stored name
                // instead.
                return tr == null || tr == Entity.NameResourceKey ? Entity.Name : tr;
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // Raised after the field is stored, so bound views read the new value.
                NotifyPropertyChanged("IsChecked");
            }
        }

        public ComboBoxItemModel() { }
        /// <summary>
        /// A null argument gives the base a new empty ComboBoxItem instead of null.
        /// </summary>
        public ComboBoxItemModel(Database.ComboBoxItem entity = null) : base(entity ?? new Database.ComboBoxItem()) { }

        public override ComboBoxItem GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ComboBoxItem> dbVar = dbContext.ComboBoxItems;
                // Include paths are chained in the given order; a null list means no eager
                // loading.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        dbVar = dbVar.Include(include);
                // Yields null when no row has the id; AsNoTracking leaves the result detached from
                // the context.
                return dbVar.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<ComboBoxItem> GetEntities(Expression<Func<ComboBoxItem, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ComboBoxItem> dbVar = dbContext.ComboBoxItems;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        dbVar = dbVar.Include(include);
                // ToList runs the query while the context is still open; a lazy sequence returned
                // from inside the using would run only after disposal.
                return dbVar.Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }
    }
}
