/*
 * Wraps a MachineMaterial entity for loading, saving and deleting through Entity Framework, and
 * supplies display strings for its material and movement treatment. The reads open a short-lived
 * context of their own and hand back entities detached from it. Save writes through a context the
 * caller passes in, while Delete works through a given context or opens and disposes one of its
 * own. The MachineMaterial table metadata row is looked up once per instance and cached, and
 * Validate attaches the matching validator before deferring to the base class.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class MachineMaterialModel : BaseModel<MachineMaterial, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Each read opens a new context and looks up the combo box item whose id equals the
        /// entity's MovementTreatmentId. It returns the item's resource key, falls back to its
        /// plain name when the key is null, and gives an empty string when no item matches.
        /// </summary>
        public string MovementTreatmentResourceKey
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var movementTreatment = context.ComboBoxItems.Where(e => e.Id == Entity.MovementTreatmentId).FirstOrDefault();
                    if (movementTreatment != null)
                    {
                        return movementTreatment.NameResourceKey ?? movementTreatment.Name;
                    }
                    return "";
                }
            }
        }
        /// <summary>
        /// Each read queries the material by MaterialId and joins code and description, so code M01
        /// with description Steel reads as "M01 - Steel"; when no material matches it returns an
        /// empty string.
        /// </summary>
        public string Material
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var material = context.Materials.Where(e => e.Id == Entity.MaterialId).FirstOrDefault();
                    if (material != null)
                    {
                        return material.Code + " - " + material.Description;
                    }
                    return "";
                }
            }
        }

        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off so that navigation properties of the cached
                        // row do not reach back into this context after it is disposed. First
                        // throws when no table row is named MachineMaterial.
                        context.Configuration.LazyLoadingEnabled = false;
                        _table = context.Tables.Where(x => x.EntityName == "MachineMaterial").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read; the cast gives null when the cached table is not
        /// a Table.
        /// </summary>
        public TableModel TableModel
        {
            get { return new TableModel(Table as Table); }
        }

        #region Constructors

        public MachineMaterialModel() : base() { }
        public MachineMaterialModel(int machineMaterialId, ErpDatabaseContainer dbContext) : base(machineMaterialId, dbContext) { }
        /// <summary>
        /// A call with no arguments binds to the parameterless constructor above. Passing null here
        /// substitutes a fresh MachineMaterial, so Entity is set on this path.
        /// </summary>
        public MachineMaterialModel(MachineMaterial entity = null) : base(entity ?? new MachineMaterial()) { }
        #endregion

        #region Implementation of IBaseModel<T, U>

        public override MachineMaterial GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MachineMaterial> set = context.MachinesMaterials;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }
                // Include paths are applied as strings, one per entry. AsNoTracking returns an
                // entity detached from the disposed context, or null when no row has this id.
                return set.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<MachineMaterial> GetEntities(Expression<Func<MachineMaterial, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MachineMaterial> set = context.MachinesMaterials;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }
                // ToList runs the query while the context is still open; a deferred query returned
                // from here would only be enumerated after the using block had disposed the
                // context.
                var list = set.Where(predicate).AsNoTracking().ToList();
                return list;
            }
        }

        public override MachineMaterial Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity without an id is added as new, a detached one with an id is
            // attached as modified; a tracked one is saved with its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                {
                    dbContext.MachinesMaterials.Add(Entity);
                }
                else
                {
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
                }
            }
            var result = dbContext.SaveChanges();
            // Success means exactly one row was written. A tracked entity with no pending changes
            // saves zero rows, so that case returns null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed; a context passed in by the caller stays
            // open.
            var newContextCreated = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newContextCreated = true;
            }
            // First throws when no row has this id, so a missing row raises an exception instead
            // of returning false.
            var entity = dbContext.MachinesMaterials.Where(x => x.Id == id).First();
            dbContext.MachinesMaterials.Remove(entity);
            var result = dbContext.SaveChanges();
            if (newContextCreated)
            {
                dbContext.Dispose();
            }
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new MachineMaterialValidator();
            }
            return base.Validate();
        }
        #endregion
    }
}
