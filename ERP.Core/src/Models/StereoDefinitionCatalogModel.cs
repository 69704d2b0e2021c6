/*
 * Wraps one StereoDefinitionCatalog in the shared BaseModel pattern and also prices a
 * StereoDefinition against a supplier's current catalog. Reads open their own short-lived contexts
 * and return untracked entities. Save and Delete use a caller's context; Delete can open and
 * dispose its own and loads both child collections first. GetPurchaseCost finds the supplier's
 * catalog valid today, adds a pre-assembly cost and per-component costs from its child rows, and
 * rounds the sum. When the sum is non-zero it builds an unsaved PurchaseCatalog carrying that cost
 * as a single row.
 */
using System.Linq;
using System;
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using FluentValidation;
using ERP.Core.Components;
using FluentValidation.Results;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class StereoDefinitionCatalogModel : BaseModel<StereoDefinitionCatalog, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Filled on first access and reused for the instance; First throws when no Tables
                // row carries this entity name.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "StereoDefinitionCatalog").First();
                    }
                }

                return _table;
            }
        }

        public StereoDefinitionCatalogModel()
        {
        }

        public StereoDefinitionCatalogModel(int StereoDefinitionCatalogId, ErpDatabaseContainer dbContext) : base(StereoDefinitionCatalogId, dbContext)
        {
        }

        public StereoDefinitionCatalogModel(int StereoDefinitionCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(StereoDefinitionCatalogId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument gives a fresh, empty StereoDefinitionCatalog, so Entity is set to a
        /// non-null value by this constructor.
        /// </summary>
        public StereoDefinitionCatalogModel(StereoDefinitionCatalog entity = null) : base(entity ?? new StereoDefinitionCatalog()) { }

        public override StereoDefinitionCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.StereoDefinitionCatalogs as IQueryable<StereoDefinitionCatalog>;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                // Untracked and read from a context disposed on return; null when no row has the
                // id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }

        }

        public override IEnumerable<StereoDefinitionCatalog> GetEntities(System.Linq.Expressions.Expression<Func<StereoDefinitionCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.StereoDefinitionCatalogs as IQueryable<StereoDefinitionCatalog>;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                // ToList materialises the results while the context is still open.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override StereoDefinitionCatalog Save(ErpDatabaseContainer dbContext)
        {
            // Only a Detached entity is added, so new catalogs are inserted and ones already
            // tracked by this context are saved as they stand.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.StereoDefinitionCatalogs.Add(Entity);

            int result = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            return result > 0 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // True only when this call created the context, so a caller's context is never
            // disposed here.
            bool selfDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                selfDbContext = true;
            }

            // Both child collections are loaded so the context tracks them when the parent is
            // removed; First throws when no row has the id.
            var entityToDelete = dbContext.StereoDefinitionCatalogs
                .Where(x => x.Id == id)
                .Include(x => x.StereoDefinitionPreAssemblyCatalogs)
                .Include(x => x.StereoDefinitionComponentCatalogs)
                .First();

            dbContext.StereoDefinitionCatalogs.Remove(entityToDelete);

            int result = dbContext.SaveChanges();

            if (selfDbContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return result > 0 ? true : false;
        }

        public static (decimal purchaseCost, PurchaseCatalog purchaseCatalogForSale) GetPurchaseCost(StereoDefinition stereoDefinition, int supplierId)
        {
            // Opens a context just for the calculation and disposes it afterwards; the returned
            // PurchaseCatalog is not attached to any context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetPurchaseCost(stereoDefinition, supplierId, dbContext);
            }
        }

        public static (decimal purchaseCost, PurchaseCatalog purchaseCatalogForSale) GetPurchaseCost(StereoDefinition stereoDefinition, int supplierId, ErpDatabaseContainer dbContext)
        {
            // Stays null unless a non-zero cost is found, so callers get null with a zero cost
            // both when no catalog matches and when nothing in it matches.
            PurchaseCatalog purchaseCatalogForSale = null;
            decimal purchaseCost = default(decimal);
            // TruncateTime compares dates only, so a catalog expiring today still counts; if
            // several match, the first one the database returns is used, since no order is given.
            var stereoDefinitionCatalog = dbContext.StereoDefinitionCatalogs
                    .Where(x => x.SupplierId == supplierId)
                    .Where(x => x.IsDeleted == false)
                    .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Today))
                    .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Today))
                    .Include(x => x.StereoDefinitionComponentCatalogs)
                    .Include(x => x.StereoDefinitionPreAssemblyCatalogs)
                    .FirstOrDefault();

            // With no matching catalog the cost stays zero; a null or zero pre-assembly type also
            // skips the pre-assembly part below.
            if (stereoDefinitionCatalog != null)
            {
                // Pre Assembly
                if (!stereoDefinition.PreAssemblyTypeId.IsNullOrZero())
                {
                    // Only the first non-deleted catalog row for the type is used; no row means no
                    // cost for this part.
                    var catalogPreAssembly = stereoDefinitionCatalog.StereoDefinitionPreAssemblyCatalogs.Where(x => !x.IsDeleted).Where(x => x.TypeId == stereoDefinition.PreAssemblyTypeId.Value).FirstOrDefault();

                    if (catalogPreAssembly != null)
                    {
                        // Example: width 500 and length 400 give 200000 / 1000000 = 0.2, and a
                        // ValuePerM2 of 10 adds 2 to the cost.
                        decimal totalAreaInM2 = (decimal)(stereoDefinition.PieceWidth * stereoDefinition.PieceLength) / 1000000;
                        purchaseCost += catalogPreAssembly.ValuePerM2 * totalAreaInM2;
                    }
                }

                // Deleted components are skipped, and each remaining one is priced separately even
                // if several share a type.
                foreach (var stereoDefinitionComponent in stereoDefinition.StereoDefinitionComponents.Where(x => !x.IsDeleted))
                {
                    var catalogComponent = stereoDefinitionCatalog.StereoDefinitionComponentCatalogs.Where(x => !x.IsDeleted).Where(x => x.TypeId == stereoDefinitionComponent.ComponentTypeId).FirstOrDefault();

                    if (catalogComponent != null)
                    {
                        decimal totalAreaInM2;

                        totalAreaInM2 = (decimal)(stereoDefinitionComponent.Width * stereoDefinitionComponent.Length) / 1000000;
                        // With this customization each side is widened by 60 before the area is
                        // taken: 500 by 400 becomes 560 by 460, giving 0.2576 instead of 0.2.
                        if (CustomizedCode.IsDrabeRia())
                            totalAreaInM2 = (decimal)((stereoDefinitionComponent.Width + 60) * (stereoDefinitionComponent.Length + 60)) / 1000000;
                        // Area times piece count: 0.2 with ComponentsNumber 3 gives 0.6, which at
                        // a ValuePerCm2 of 5 adds 3 to the cost.
                        decimal totalCost = totalAreaInM2 * stereoDefinitionComponent.ComponentsNumber;
                        purchaseCost += catalogComponent.ValuePerCm2 * totalCost;
                    }
                }
            }

            // Rounding to seven decimals happens before the zero check, so a sum that rounds to
            // zero at the seventh decimal counts as no cost.
            purchaseCost = Math.Round(purchaseCost, 7);

            // A non-zero cost can only come from a matched catalog, so stereoDefinitionCatalog is
            // non-null inside this block.
            if (purchaseCost != decimal.Zero)
            {
                var product = dbContext.Products.Where(x => x.Id == stereoDefinition.ProductId).FirstOrDefault();

                // The new catalog copies the source catalog's validity dates and uses the default
                // non-deleted currency at rate 1 and the product's main measure unit; with no
                // default currency, CurrencyId gets the default value of its type.
                purchaseCatalogForSale = new PurchaseCatalog()
                {
                    SupplierId = supplierId,
                    EffectiveDate = stereoDefinitionCatalog.EffectiveDate,
                    ExpirationDate = stereoDefinitionCatalog.ExpirationDate,
                    ProductId = stereoDefinition.ProductId,
                    CurrencyId = dbContext.Currencies.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault(),
                    ExchangeRateValue = 1,
                    StereoDefinitionCatalogId = stereoDefinitionCatalog.Id,
                    MeasureUnitId = product.MainMeasureUnitId,
                };

                // One row carries the whole computed cost as its unit value, with both discounts
                // at zero.
                purchaseCatalogForSale.PurchaseCatalogRows.Add(new PurchaseCatalogRow()
                {
                    Quantity = 999999,
                    Discount1 = 0,
                    Discount2 = 0,
                    ValuePerUnit = purchaseCost,
                });
            }

            return (purchaseCost, purchaseCatalogForSale);
        }

        public override bool Validate()
        {
            // Created on first use and reused; the rules below run against the wrapped entity.
            if (Validator == null) { Validator = new StereoDefinitionCatalogValidator(); }

            return base.Validate();
        }
    }

    public class StereoDefinitionCatalogValidator : AbstractValidator<BaseModel<StereoDefinitionCatalog, IGenericTable<ITableField>>>
    {
        public StereoDefinitionCatalogValidator()
        {
            // Each rule only checks for null, and WithName supplies the localized label used in
            // its error message.
            RuleFor(model => model.Entity.SupplierId).NotNull().WithName(Resources.Entities_Default_Properties_Supplier_Label);
            RuleFor(model => model.Entity.EffectiveDate).NotNull().WithName(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label);
            RuleFor(StereoDefinitionCatalog => StereoDefinitionCatalog.Entity.ExpirationDate).NotNull().WithName(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label);
        }
    }
}
