/*
 * Wraps a StereoDefinitionComponent entity for editing and lookup. Each read opens a short-lived
 * database context on the selected connection string, loads rows without change tracking and
 * disposes the context before returning. ComponentType turns the entity's type id into a localized
 * label through the combo box items table. Validate installs a StereoDefinitionComponentValidator
 * on first use, so that class's rules decide whether the entity is valid.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;

    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public class StereoDefinitionComponentModel : BaseModel<StereoDefinitionComponent, IGenericTable<ITableField>>
    {
        public StereoDefinitionComponentModel()
        {
        }

        public StereoDefinitionComponentModel(StereoDefinitionComponent entity = null) : base(entity ?? new StereoDefinitionComponent())
        {
        }

        public string ComponentType
        {
            get
            {
                // A null or zero type id means none is chosen, and the getter returns an empty
                // string without touching the database; otherwise it queries again on every read.
                if (!((int?)this.Entity.ComponentTypeId).IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var select = db.ComboBoxItems.Where(x => x.Id == this.Entity.ComponentTypeId).FirstOrDefault();

                        if (@select != null)
                        {
                            // The item's resource key is resolved through the application
                            // resources; an id with no matching item falls through to the empty
                            // string.
                            return App.Resources.GetByKey(@select.NameResourceKey);
                        }
                    }
                }

                return string.Empty;
            }
        }

        public override IEnumerable<StereoDefinitionComponent> GetEntities(System.Linq.Expressions.Expression<System.Func<StereoDefinitionComponent, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionComponent> r;

                r = db.StereoDefinitionComponents;

                // Each include path names a navigation property to load eagerly; with null,
                // entities come back without related data.
                if (defaultIncludes != null)
                {
                    foreach (var incl in defaultIncludes)
                    {
                        r = r.Include(incl);
                    }
                }

                // ToList runs the query before the context is disposed, so callers receive fully
                // materialized, untracked entities.
                return r.AsNoTracking().Where(predicate).ToList();
            }
        }

        public override StereoDefinitionComponent GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionComponent> r;

                r = db.StereoDefinitionComponents;

                if (defaultIncludes != null)
                {
                    foreach (var incl in defaultIncludes)
                    {
                        r = r.Include(incl);
                    }
                }

                // Returns null when no row has this id.
                return r.AsNoTracking().FirstOrDefault(x => x.Id == id);
            }
        }

        public override void InitializeModel()
        {
            base.InitializeModel();
        }

        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new StereoDefinitionComponentValidator();
            }

            return base.Validate();
        }
    }
}
