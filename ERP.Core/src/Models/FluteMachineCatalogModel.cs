/*
 * Wraps a flute-machine catalog entity with its data access, validation and table metadata. Read
 * methods open a short-lived database context on the selected connection string and return
 * detached entities, while Save works on a context the caller passes in. The table metadata row is
 * fetched once and cached in _table. GetCatalogCost goes from a quality to its flute, finds the
 * catalog entry whose machine is in the corrugator group, and sums the three cost parts of the
 * requested cost line. Validate installs a validator that requires a flute id other than 0 and
 * then runs the base validation.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models {

    public class FluteMachineCatalogModel : BaseModel<FluteMachineCatalog, IGenericTable<ITableField>> {

        #region Members

        /// <summary>
        /// Cached table metadata, filled on the first read of Table and kept for the life of this
        /// model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        /// <summary>
        /// Lazy loading is turned off, so the cached object does not try to load related data after
        /// its context is disposed. First throws if no table row has EntityName
        /// "FluteMachineCatalog".
        /// </summary>
        public override IGenericTable<ITableField> Table {
            get {
                if (_table == null) {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        context.Configuration.LazyLoadingEnabled = false;
                        _table = context.Tables.Where(x => x.EntityName == "FluteMachineCatalog").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read, and the as-cast passes null if Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Queries the database on every read and returns null when no flute definition has the
        /// entity's FluteId.
        /// </summary>
        public string FluteDefinition {
            get {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    return context.FluteDefinitions.FirstOrDefault(x => x.Id == Entity.FluteId)?.Code;
                }
            }
        }


        #endregion

        #region Methods

        public FluteMachineCatalogModel() {
        }

        public FluteMachineCatalogModel(FluteMachineCatalog entity = null) : base(entity ?? new FluteMachineCatalog()) {
        }

        /// <summary>
        /// Returns 0 when the quality, the catalog entry or the cost line is not found. Example:
        /// FixCost 2.5, VariableCost 1.2 and AmortizationCost 0.3 give 4.0.
        /// </summary>
        public static decimal GetCatalogCost(int qualityId, int costId) {

            decimal value = default(decimal);
            // Id of the corrugator machine group, read from app settings. Only catalog entries
            // whose machine belongs to this group are matched.
            int corrugator = Domain.Components.AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                var quality = context.Qualities.FirstOrDefault(x => x.Id == qualityId);
                if (quality != null) {
                    // Include loads the cost lines in the same query, so they can be read below.
                    // If several live entries match the flute, FirstOrDefault takes one of them.
                    var fluteMachineCatalog = context.FluteMachineCatalogs
                                        .Include("FluteMachineCatalogCosts")
                                        .FirstOrDefault(x => x.MachineCatalog.Machine.MachineGroupId == corrugator
                                                            && x.FluteId == quality.FluteId
                                                            && !x.IsDeleted
                                                            && !x.MachineCatalog.IsDeleted);
                    if (fluteMachineCatalog != null) {
                        // Deleted cost lines are ignored, and the first live line with the
                        // requested cost id is used.
                        var cost = fluteMachineCatalog.FluteMachineCatalogCosts.FirstOrDefault(x => x.CostId == costId && !x.IsDeleted);
                        if (cost != null) {
                            value = cost.FixCost + cost.VariableCost + cost.AmortizationCost;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Each string in defaultIncludes is applied as an Include path. The result is null when no
        /// row has the id.
        /// </summary>
        public override FluteMachineCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null) {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                IQueryable<FluteMachineCatalog> dbSet = context.FluteMachineCatalogs;
                if (defaultIncludes != null) {
                    foreach (var prop in defaultIncludes) {
                        dbSet = dbSet.Include(prop);
                    }
                }
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FluteMachineCatalog> GetEntities(System.Linq.Expressions.Expression<Func<FluteMachineCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null) {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                IQueryable<FluteMachineCatalog> dbSet = context.FluteMachineCatalogs;
                if (defaultIncludes != null) {
                    foreach (var prop in defaultIncludes) {
                        dbSet = dbSet.Include(prop);
                    }
                }
                // ToList runs the query before the context is disposed, so the caller can
                // enumerate the result afterwards.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override FluteMachineCatalog Save(ErpDatabaseContainer dbContext) {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew) {
                dbContext.FluteMachineCatalogs.Add(Entity);
            }

            // The entity is returned only when exactly one row was written. Any other count,
            // including 0 when nothing changed, returns null.
            int affectedRowsNumber = dbContext.SaveChanges();
            if (affectedRowsNumber == 1) {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// A context is created and disposed here only when the caller passes none; a passed
        /// context is left open. First throws when no row has the id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null) {
            bool dbDispose = false;
            if (dbContext == null) {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbDispose = true;
            }
            var row = dbContext.FluteMachineCatalogs.Where(x => x.Id == id).First();
            dbContext.FluteMachineCatalogs.Remove(row);
            int affectedRowsNumber = dbContext.SaveChanges();
            if (dbDispose) {
                dbContext.Dispose();
            }

            return affectedRowsNumber == 1;
        }

        /// <summary>
        /// The validator is created on the first call and reused on later calls.
        /// </summary>
        public override bool Validate() {
            if (Validator == null) {
                Validator = new FluteMachineCatalogValidator();
            }
            return base.Validate();
        }

        #endregion
    }

    /// <summary>
    /// The flute rule rejects 0, and its message uses the localized flute label.
    /// </summary>
    internal class FluteMachineCatalogValidator : AbstractValidator<BaseModel<FluteMachineCatalog, IGenericTable<ITableField>>> {
        public FluteMachineCatalogValidator() {
            // Flute
            RuleFor(model => model.Entity.FluteId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));
        }
    }
}
