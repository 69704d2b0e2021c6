/*
 * Loads, saves, deletes and validates HourlyMachineCatalogCost rows, each call opening its own
 * short-lived ErpDatabaseContainer unless a context is passed in. Reads are untracked and
 * materialized before their context is disposed. Two display properties turn CostId and
 * MachineProcessingId into text through other models. They skip soft-deleted rows and give an
 * empty string for id 0 or no match. Table metadata is fetched once by entity name and cached.
 * Validate installs a validator on first use: the cost id is required, and the three amounts only
 * have digit limits.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using Table = ERP.Database.Table;

namespace ERP.Core.Models
{
    public class HourlyMachineCatalogCostModel : BaseModel<HourlyMachineCatalogCost, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata; null until Table is first read.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Read from app settings on every access, not cached.
        /// </summary>
        public int PriceDecimalsNumber => Domain.Components.AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        public string Cost
        {
            get
            {
                // Id 0 short-circuits to an empty string without creating a model or querying.
                if (Entity.CostId != 0)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The model is disposed by the using once the name is read; a soft-deleted
                        // or missing item gives an empty string, and Name is returned without
                        // resource lookup.
                        return comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.Id == Entity.CostId).FirstOrDefault()?.Name ?? "";
                    }
                }
                else
                    return "";
                
            }
        }

        public string MachineProcessing
        {
            get
            {
                // Same pattern as Cost: id 0 skips the query.
                if (Entity.MachineProcessingId != 0)
                {
                    using (var machineProcessingModel = new MachineProcessingModel())
                    {
                        // Only a non-deleted match counts; Description is returned, or an empty
                        // string when there is none.
                        return machineProcessingModel.GetEntities(x => !x.IsDeleted && x.Id == Entity.MachineProcessingId).FirstOrDefault()?.Description ?? string.Empty;
                    }
                }
                else
                    return string.Empty;
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The metadata row is queried only on first access; later reads return the cached
                // object.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed right after the query, so lazy loading is off;
                        // only directly loaded values are usable.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no Tables row has this EntityName.
                        _table = dbContext.Tables.Where(x => x.EntityName == "HourlyMachineCatalogCost").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);

        public HourlyMachineCatalogCostModel() : base() { }

        public HourlyMachineCatalogCostModel(HourlyMachineCatalogCost entity = null) : base(entity ?? new HourlyMachineCatalogCost()) { }

        public override HourlyMachineCatalogCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Typed as DbQuery because Include on a DbQuery returns a DbQuery, which lets the
                // loop reassign it.
                DbQuery<HourlyMachineCatalogCost> query = dbContext.HourlyMachineCatalogCosts;

                if (defaultIncludes != null)
                {
                    foreach (var includeProperty in defaultIncludes)
                    {
                        query = query.Include(includeProperty);
                    }
                }

                // Returns null when no row has this id; the result is untracked.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<HourlyMachineCatalogCost> GetEntities(Expression<Func<HourlyMachineCatalogCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DbQuery<HourlyMachineCatalogCost> query = dbContext.HourlyMachineCatalogCosts;

                if (defaultIncludes != null)
                {
                    foreach (var includeProperty in defaultIncludes)
                    {
                        query = query.Include(includeProperty);
                    }
                }

                // ToList runs the query while the context is still open; deferred enumeration
                // after the using would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override HourlyMachineCatalogCost Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context does not track is added for insert; a tracked one is saved
            // with whatever changes the context holds.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.HourlyMachineCatalogCosts.Add(Entity);
            }

            var saved = dbContext.SaveChanges();

            // Any count other than exactly one row gives null, even though SaveChanges has already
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
            // Marks whether the context is owned here, so only a context created here is disposed.
            var bolCreateContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                bolCreateContext = true;
            }

            // First throws when no row has this id.
            var entityToDelete = dbContext.HourlyMachineCatalogCosts.Where(x => x.Id == id).First();

            dbContext.HourlyMachineCatalogCosts.Remove(entityToDelete);
            var saved = dbContext.SaveChanges();

            if (bolCreateContext) dbContext.Dispose();

            // True only when exactly one row was deleted.
            return saved == 1 ? true : false;
        }

        public override bool Validate()
        {
            // A validator already assigned is kept; otherwise this one is created once and reused.
            if (Validator == null)
            {
                Validator = new HourlyMachineCatalogCostValidator();
            }

            return base.Validate();
        }

    }

    class HourlyMachineCatalogCostValidator : AbstractValidator<BaseModel<HourlyMachineCatalogCost, IGenericTable<ITableField>>>
    {
        public HourlyMachineCatalogCostValidator()
        {
            // NotEqual(0) rejects an unset cost id; the label from resources names the field in
            // messages.
            RuleFor(model => model.Entity.CostId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.EstimateStructureDetail.Properties.CostId.Label"));
            // Unlike CostId, these amounts carry no NotNull rule; only the digit limits apply: at
            // most 7 decimals and 17 digits in all, so 1234567890.1234567 passes and 12345678901.1
            // fails.
            RuleFor(model => model.Entity.VariableCost).ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.MachineCatalog.Properties.VariableCost.Label"));
            RuleFor(model => model.Entity.FixCost).ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.MachineCatalog.Properties.FixCost.Label"));
            RuleFor(model => model.Entity.AmortizationCost).ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.MachineCatalog.Properties.AmortizationCost.Label"));
        }
    }
}
