/*
 * A persistence model and validator for transport-cost rows, each tying a supplier and tool family
 * to either a destination or a distance, plus a static cost lookup. Reads open their own database
 * context and return detached entities, while Save works on a caller's context and Delete can use
 * either. Validate attaches the nested validator on first use before the base validation runs.
 * GetCost tries an exact destination match first and falls back to the shortest distance band that
 * covers the requested distance.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity.Core.Objects;
using System.Linq;
using FluentValidation;
using System.Data.Common;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class TrayAssemblyDistanceTransportCostModel : BaseModel<TrayAssemblyDistanceTransportCost, IGenericTable<ITableField>>
    {
        #region Default settings

        /// <summary>
        /// Read from application settings on every access, so a changed setting takes effect
        /// without rebuilding the model.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        /// <summary>
        /// A new list is built on each get, so a caller can add or remove paths without changing
        /// what other callers receive.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>()
        {
            "Supplier",
            "ToolFamily",
            "Destination",
        };

        #endregion

        #region // Constructors //

        public TrayAssemblyDistanceTransportCostModel()
        {
        }

        public TrayAssemblyDistanceTransportCostModel(int TrayAssemblyDistanceTransportCostId, ErpDatabaseContainer dbContext)
            : base(TrayAssemblyDistanceTransportCostId, dbContext)
        {
        }

        public TrayAssemblyDistanceTransportCostModel(int TrayAssemblyDistanceTransportCostId, ErpDatabaseContainer dbContext, List<string> defaultIncludes)
            : base(TrayAssemblyDistanceTransportCostId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null argument is replaced by a fresh entity, so the model always wraps a non-null
        /// Entity.
        /// </summary>
        public TrayAssemblyDistanceTransportCostModel(TrayAssemblyDistanceTransportCost entity = null)
            : base(entity ?? new TrayAssemblyDistanceTransportCost())
        {
        }

        #endregion

        #region // Base methods overrides //

        public override TrayAssemblyDistanceTransportCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // The context is created and disposed here, so the returned entity is detached and its
            // navigation properties hold only what the include paths loaded.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TrayAssemblyDistanceTransportCost> set = dbContext.TrayAssemblyDistanceTransportCosts;
                if (defaultIncludes != null)
                {
                    // Each string is an Entity Framework include path, such as the names in
                    // DefaultIncludes.
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }

                // Returns null when no row has this id.
                return set.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<TrayAssemblyDistanceTransportCost> GetEntities(Expression<Func<TrayAssemblyDistanceTransportCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TrayAssemblyDistanceTransportCost> set = dbContext.TrayAssemblyDistanceTransportCosts;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context; a lazy
                // sequence returned from here would fail when enumerated later.
                return set.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override TrayAssemblyDistanceTransportCost Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.TrayAssemblyDistanceTransportCosts.Add(Entity);
            }

            // SaveChanges commits every pending change in the caller's context, not only this
            // entity.
            int result = dbContext.SaveChanges();

            // The entity is returned only when exactly one state entry was written; any other
            // count yields null.
            if (result == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Uses the wrapped entity's id, so an entity that was never saved has no row to
            // remove.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var dbContextLocal = false;

            // With no context supplied, a temporary one is created here and disposed after saving.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextLocal = true;
            }

            // First throws when no row has this id, so a missing row surfaces as an exception
            // rather than a false result.
            var tmp = dbContext.TrayAssemblyDistanceTransportCosts.Where(x => x.Id == id).First();
            dbContext.TrayAssemblyDistanceTransportCosts.Remove(tmp);
            int result = dbContext.SaveChanges();
            if (dbContextLocal)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was removed.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// All three Duplicate overloads throw, so these cost rows cannot be copied through the
        /// model.
        /// </summary>
        public override TrayAssemblyDistanceTransportCost Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotSupportedException();
        }

        public override TrayAssemblyDistanceTransportCost Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override TrayAssemblyDistanceTransportCost Duplicate(TrayAssemblyDistanceTransportCost entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override bool Validate()
        {
            // The validator is created on first use and reused by later calls.
            if (Validator == null)
            {
                Validator = new TrayAssemblyDistanceTransportCostValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Возвращает стоимость, в зависимости от пришедших параметров
        /// </summary>
        public static decimal GetCost(int supplierId, int toolFamilyId, int? destinationId, decimal? distance, ErpDatabaseContainer dbContext)
        {
            TrayAssemblyDistanceTransportCost trayTransportCoast;
            // A null or zero destination skips the exact lookup and goes straight to the distance
            // search.
            if (!destinationId.IsNullOrZero())
            {
                trayTransportCoast = dbContext.TrayAssemblyDistanceTransportCosts
                    .Where(x => x.SupplierId == supplierId
                        && x.ToolFamilyId == toolFamilyId
                        && x.DestinationId == destinationId
                        && !x.IsDeleted)
                    .AsNoTracking()
                    .FirstOrDefault();

                // With no matching destination row, the search falls through to the distance
                // bands.
                if (trayTransportCoast != null)
                {
                    return trayTransportCoast.Cost;
                }
            }

            // Picks the smallest stored distance at or above the requested one: with rows at 50,
            // 100 and 200 and a distance of 80, the 50 row is excluded and the 100 row's cost is
            // returned.
            trayTransportCoast = dbContext.TrayAssemblyDistanceTransportCosts
                .Where(x => x.SupplierId == supplierId
                    && x.ToolFamilyId == toolFamilyId
                    && x.Distance >= distance
                    && !x.IsDeleted)
                .AsNoTracking()
                .OrderBy(x => x.Distance)
                .FirstOrDefault();
            
            if (trayTransportCoast != null)
            {
                return trayTransportCoast.Cost;
            }

            // Zero means neither lookup found a row, for example when the distance is above every
            // stored band.
            return 0;
        }

        #endregion

        #region // Validator //

        public class TrayAssemblyDistanceTransportCostValidator : AbstractValidator<BaseModel<TrayAssemblyDistanceTransportCost, IGenericTable<ITableField>>>
        {
            #region // Constructors //

            public TrayAssemblyDistanceTransportCostValidator()
            {
                // Supplier and tool family must both be set to a non-zero id.
                RuleFor(TrayAssemblyDistanceTransportCostModel => TrayAssemblyDistanceTransportCostModel.Entity.SupplierId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"));
                RuleFor(TrayAssemblyDistanceTransportCostModel => TrayAssemblyDistanceTransportCostModel.Entity.ToolFamilyId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ToolFamilies.Properties.ToolFamily.Label"));
                
                // A row needs at least one way to be matched by GetCost: a distance or a
                // destination; both null or zero fails validation.
                RuleFor(TrayAssemblyDistanceTransportCostModel => TrayAssemblyDistanceTransportCostModel.Entity).Custom((TrayAssemblyDistanceTransportCost, context) =>
                {
                    if (TrayAssemblyDistanceTransportCost.Distance.IsNullOrZero() && TrayAssemblyDistanceTransportCost.DestinationId.IsNullOrZero())
                    {
                        // Falls back to an empty message when the resource string is null.
                        context.AddFailure(Core.Properties.Resources.Entities_TrayAssemblyDistanceTransportCost_Properties_DistanceOrDestination_Label ?? "");
                    }
                });
            }

            #endregion
        }

        #endregion
    }
}
