/*
 * Manages transport cost records per flute and computes the transport cost for an order area.
 * CalculateFluteTransportCost first looks for a record tied to the customer and flute, then for
 * the general record with no customer. It then charges the cheapest matching distance tier per
 * square metre, or the record's base cost when no tier applies. The loading, saving, deleting and
 * validation members follow the same per-call context pattern as the other models.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class FluteTransportCostModel : BaseModel<FluteTransportCost, IGenericTable<ITableField>>
    {
        #region default properties
        /// <summary>
        /// Holds the table metadata once it has been loaded, so later reads of Table skip the
        /// database.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First() throws if no table row is named "FluteTransportCost".
                        this._table = dbContext.Tables.Where(x => x.EntityName == "FluteTransportCost").First();
                    }
                }

                return this._table;
            }
        }
        
        /// <summary>
        /// The setting is read again on every access, not cached.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        public string FluteDefinitionCode => this.Entity.FluteDefinition != null ? this.Entity.FluteDefinition.Code : "";

        public TableModel TableModel => new TableModel(this.Table as Table);
        #endregion

        public FluteTransportCostModel() {}
        public FluteTransportCostModel(int fluteTransportCostId, ErpDatabaseContainer dbContext) : base(fluteTransportCostId, dbContext) { }
        public FluteTransportCostModel(int fluteTransportCostId, ErpDatabaseContainer dbContext, List<string> includes) : base(fluteTransportCostId, dbContext, includes) { }
        public FluteTransportCostModel(FluteTransportCost entity = null) : base(entity != null ? entity :  new FluteTransportCost()) { }

        /// <summary>
        /// The distance comes from DistanceTransportCostModel for the customer, or for the given
        /// destination. The pricing is then done by the overload below on the same context.
        /// </summary>
        public static decimal CalculateFluteTransportCost(int customerId, int fluteId, decimal totalM2, ErpDatabaseContainer dbContext, out bool hasErrors, int? destinationId = null)
        {
            var distance = DistanceTransportCostModel.GetDistance(customerId, dbContext, destinationId);
            return CalculateFluteTransportCost(distance, customerId, fluteId, totalM2, dbContext, out hasErrors);
        }
        public static decimal CalculateFluteTransportCost(decimal distance, int customerId, int fluteId, decimal totalM2, ErpDatabaseContainer dbContext, out bool hasErrors)
        {
            // hasErrors becomes true only when no record is found at all. In that case the result
            // is 0, which the caller must not take as a real free cost.
            hasErrors = false;
            
            // The distance tiers are included so they can be read after the lookup.
            var fluteTransportCost = dbContext.FluteTransportCosts.Include("FluteTransportCostDistances").FirstOrDefault(x => x.CustomerId == customerId && x.FluteId == fluteId && x.IsDeleted == false);
            if (fluteTransportCost == null)
            {
                // The fallback takes the general record for this flute, which has no customer.
                fluteTransportCost = dbContext.FluteTransportCosts.Include("FluteTransportCostDistances").FirstOrDefault(x => x.CustomerId == null && x.FluteId == fluteId && x.IsDeleted == false);
            }

            if (fluteTransportCost == null)
            {
                hasErrors = true;

                return 0;
            }
            
            // Tiers are sorted by ascending Distance, and the first one whose Distance is at least
            // the trip distance is used. The smallest covering band wins. With tiers 50 → 0.10 and
            // 100 → 0.15, a distance of 70 picks 100, so 1000 m² costs 0.15 × 1000 = 150.
            if (fluteTransportCost.FluteTransportCostDistances.Any(x => x.IsDeleted == false))
            {
                var orderedFluteTransportCostDistances = fluteTransportCost.FluteTransportCostDistances.Where(x => x.IsDeleted == false).ToList().OrderBy(x => x.Distance);
                
                var calculateFluteTransportCostDistance = orderedFluteTransportCostDistances.FirstOrDefault(x => x.Distance >= distance);
                // A distance beyond every tier, such as 150 in the example above, finds no tier
                // and falls through to the base cost.
                if (calculateFluteTransportCostDistance != null)
                {
                    return calculateFluteTransportCostDistance.Cost * totalM2;
                }
            }

            // This is reached when there are no live tiers or no tier is far enough. It is the
            // record's base cost per m² times the area.
            return fluteTransportCost.Cost * totalM2;
        }
        #region PUBLIC METHODS
        /// <summary>
        /// Each include path is chained onto the query. AsNoTracking returns a detached entity, and
        /// the method returns null when no record has the id.
        /// </summary>
        public override FluteTransportCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteTransportCost> entities = dbContext.FluteTransportCosts;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        /// <summary>
        /// ToList runs the query while the context is still open, and the results are not tracked.
        /// </summary>
        public override IEnumerable<FluteTransportCost> GetEntities(System.Linq.Expressions.Expression<Func<FluteTransportCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteTransportCost> entities = dbContext.FluteTransportCosts;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                return entities.Where(predicate).AsNoTracking().ToList();
            }
        }
        public override FluteTransportCost Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added so SaveChanges writes it, while one already tracked is
            // saved by its state. The method returns null when SaveChanges reports no written
            // rows.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.FluteTransportCosts.Add(this.Entity);
            }

            var result = dbContext.SaveChanges();

            return result > 0 ? this.Entity : null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext) { return this.Delete(this.Entity.Id, dbContext); }
        /// <summary>
        /// When no context is passed in, the method creates one and disposes it after saving. A
        /// context from the caller stays open. First() throws if the id does not exist.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var autoDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                autoDispose = true;
            }

            // The distance tiers are included so that the context tracks them when the record is
            // removed.
            var entity = dbContext.FluteTransportCosts.Where(x => x.Id == id).Include("FluteTransportCostDistances").First();
            
            dbContext.FluteTransportCosts.Remove(entity);
            
            var result = dbContext.SaveChanges();

            if (autoDispose)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return result > 0 ? true : false;
        }
        
        /// <summary>
        /// The validator is created on first use, and one set earlier is kept.
        /// </summary>
        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new FluteTransportCostValidator();
            }

            return base.Validate();
        }
        #endregion

        /// <summary>
        /// Rules for a record: a flute must be chosen, and Cost must have at most 4 decimals and 15
        /// digits in total.
        /// </summary>
        public class FluteTransportCostValidator : AbstractValidator<BaseModel<FluteTransportCost, IGenericTable<ITableField>>>
        {
            public FluteTransportCostValidator()
            {
                this.RuleFor(fluteTransportCostModel => fluteTransportCostModel.Entity.FluteId).NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));

                this.RuleFor(fluteTransportCostModel => fluteTransportCostModel.Entity.Cost)
                    .ScalePrecision(4, 15)
                    .WithName(App.Resources.GetByKey("Entities.FluteTransportCost.Properties.CostPerM2.Label"));

                // A null CustomerId passes, because that marks the general record used as the
                // fallback in CalculateFluteTransportCost. Only 0 is rejected.
                this.RuleFor(fluteTransportCostModel => fluteTransportCostModel.Entity.CustomerId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));
            }
        }
    }
}
