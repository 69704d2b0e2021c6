/*
 * Loads, saves, deletes and validates FluteMachineCatalogCost rows, each call opening its own
 * short-lived ErpDatabaseContainer on the selected connection string unless a context is passed
 * in. Reads use AsNoTracking, so returned entities are detached from the context that loaded them.
 * Save inserts the model's Entity when the given context does not yet track it. Table metadata is
 * looked up once by entity name and cached. Validate installs a FluentValidation validator on
 * first use, then defers to the base check.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Table = ERP.Database.Table;

namespace ERP.Core.Models
{
    public class FluteMachineCatalogCostModel : BaseModel<FluteMachineCatalogCost, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata; null until Table is first read, then kept for the model's
        /// lifetime.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Read from app settings on every access, not cached.
        /// </summary>
        public int PriceDecimalsNumber => Domain.Components.AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws when no Tables row has this EntityName, so a missing metadata row
                // surfaces here on first access.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed at the end of this block, so lazy loading is
                        // turned off; the cached table holds only what this query loaded.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "FluteMachineCatalogCost").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on each access; the as-cast yields null if the cached object
        /// is not a Database.Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public string Cost
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A new context is opened on every read of Cost; no item with Entity.CostId
                    // gives null.
                    var item = dbContext.ComboBoxItems.FirstOrDefault(x => x.Id == Entity.CostId);

                    if (item == null) return null;

                    // The localized text for the item's resource key is preferred; the raw Name is
                    // used when that lookup returns null.
                    return App.Resources.GetByKey(item.NameResourceKey) ?? item.Name;
                }
            }
        }

        public FluteMachineCatalogCostModel() : base() { }

        public FluteMachineCatalogCostModel(FluteMachineCatalogCost entity = null) : base(entity ?? new FluteMachineCatalogCost()) { }

        /// <summary>
        /// Each include is a navigation path string; returns null when no row has this id.
        /// </summary>
        public override FluteMachineCatalogCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteMachineCatalogCost> query = dbContext.FluteMachineCatalogCosts;

                if (defaultIncludes != null)
                {
                    foreach (var includeProperty in defaultIncludes)
                    {
                        query = query.Include(includeProperty);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FluteMachineCatalogCost> GetEntities(Expression<Func<FluteMachineCatalogCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteMachineCatalogCost> query = dbContext.FluteMachineCatalogCosts;

                if (defaultIncludes != null)
                {
                    foreach (var includeProperty in defaultIncludes)
                    {
                        query = query.Include(includeProperty);
                    }
                }

                // ToList runs the query before the context is disposed; handing back the bare
                // query would fail when enumerated later.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override FluteMachineCatalogCost Save(ErpDatabaseContainer dbContext)
        {
            // Detached means this context does not know the entity, so Add marks it for insert; an
            // entity the context already tracks is written by SaveChanges as whatever changes it
            // holds.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.FluteMachineCatalogCosts.Add(Entity);
            }

            var saved = dbContext.SaveChanges();

            // Entity is returned only when exactly one row was written; zero rows, or several (for
            // example, related rows added too), give null although the changes are already
            // committed.
            return saved == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Goes by Id, so the row is re-queried in dbContext rather than the Entity instance
            // being removed.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so only a context made here is
            // disposed.
            var bolCreateContext = false;

            if(dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                bolCreateContext = true;
            }

            // First throws when no row has this id.
            var entityToDelete = dbContext.FluteMachineCatalogCosts.Where(x => x.Id == id).First();

            dbContext.FluteMachineCatalogCosts.Remove(entityToDelete);
            var saved = dbContext.SaveChanges();

            if (bolCreateContext) dbContext.Dispose();

            // True only when exactly one row was deleted.
            return saved == 1 ? true : false;
        }

        public override bool Validate()
        {
            // A validator already set is kept; otherwise this one is created once and reused on
            // later calls.
            if (Validator == null)
            {
                Validator = new FluteMachineCatalogCostValidator();
            }

            return base.Validate();
        }

    }

    class FluteMachineCatalogCostValidator : AbstractValidator<BaseModel<FluteMachineCatalogCost, IGenericTable<ITableField>>>
    {
        public FluteMachineCatalogCostValidator()
        {
            // NotEqual(0) rejects an unset cost id; WithName puts the localized label in error
            // messages.
            RuleFor(model => model.Entity.CostId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("ComboBoxes.EstimateStructureDetailTypes.Items.Cost"));
            // ScalePrecision(7, 17, false) allows at most 7 decimals and 17 digits in all, so 10
            // before the point: 1234567890.1234567 passes, 12345678901.1 fails; false means
            // trailing zeros count toward the scale.
            RuleFor(model => model.Entity.VariableCost).NotNull().ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.MachineCatalog.Properties.VariableCost.Label"));
            RuleFor(model => model.Entity.FixCost).NotNull().ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.MachineCatalog.Properties.FixCost.Label"));
            RuleFor(model => model.Entity.AmortizationCost).NotNull().ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.MachineCatalog.Properties.AmortizationCost.Label"));
        }
    }
}
