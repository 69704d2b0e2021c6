/*
 * Wraps a TrayAssemblyCost entity for loading, saving, deleting and validating, and offers static
 * lookups that resolve an assembly or transport cost for a supplier from the most specific
 * matching rate row. Property getters, GetEntity and GetEntities each open their own short-lived
 * ErpDatabaseContainer on the selected connection string, while Save and the cost lookups use a
 * context the caller passes in. The cost lookups try narrower customer and product matches before
 * broader ones, and within a tier take the lowest cost among non-deleted rows whose date range
 * contains the reference date. After a save that writes exactly one row, the row may also be
 * encoded with the MelsaNex parser and sent through the DynaConnect create request, depending on
 * TrayAssemblyHelper settings.
 */
using DynaConnect.CDM.Requests.TrayAssemblyCosts;
using ERP.Serialization.MelsaNex.Parsers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using ERP.Domain.Utilities.MathExtensions;
using DynaConnect.CDM.Requests.Authentication;

namespace ERP.Core.Models
{
    public class TrayAssemblyCostModel : BaseModel<TrayAssemblyCost, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata; stays null until Table is first read, then is reused for the life
        /// of this model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #region Public Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loaded once per instance; First throws InvalidOperationException if no table row
                // has EntityName "TrayAssemblyCost".
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, navigation properties of the cached table are not
                        // loaded on access after this context is disposed; they remain unloaded
                        // instead.
                        db.Configuration.LazyLoadingEnabled = false;
                        _table = db.Tables.Where(x => x.EntityName == "TrayAssemblyCost").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read; the as cast passes null if Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It's alright")]
        public string ProductCodeDescription
        {
            get
            {
                // Each read of this property runs a database query on a fresh context. For a
                // product with Code "P100" and Description1 "Tray" it yields "P100 - Tray"; with
                // no matching product it yields an empty string.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var product = db.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();

                    if (product != null)
                    {
                        return $"{product.Code} - {product.Description1}";
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It's alright")]
        public string ToolFamilyCodeDescription
        {
            get
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Looks up the tool family by ToolFamilyId and formats it with Description,
                    // not Description1; an unmatched id gives an empty string.
                    var product = db.ToolFamilies.Where(x => x.Id == Entity.ToolFamilyId).FirstOrDefault();

                    if (product != null)
                    {
                        return $"{product.Code} - {product.Description}";
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }

        #endregion
        #region Constructor

        public TrayAssemblyCostModel()
        {
        }

        public TrayAssemblyCostModel(int trayAssemblyCostId, ErpDatabaseContainer dbContext)
            : base(trayAssemblyCostId, dbContext)
        {
        }

        public TrayAssemblyCostModel(int trayAssemblyCostId, ErpDatabaseContainer dbContext, List<string> defaultIncludes)
            : base(trayAssemblyCostId, dbContext, defaultIncludes)
        {
        }

        public TrayAssemblyCostModel(TrayAssemblyCost entity = null)
            : base(entity ?? new TrayAssemblyCost())
        {
        }

        #endregion

        /// <summary>
        /// Resolves the assembly cost in up to six tiers, returning the first hit: customer plus
        /// product, customer plus tool family, default customer plus product, default customer plus
        /// tool family, rows with no customer plus product, then no customer plus tool family. For
        /// example supplierId 5, customerId null, toolFamilyId 3, productId 7 skips the first two
        /// tiers and starts at the default-customer product tier with product 7.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "What must be done, must be done")]
        public static decimal GetAssemblyCost(int supplierId, int? customerId, int? toolFamilyId, int? productId, ErpDatabaseContainer dbContext, DateTime? refDate = null)
        {
            // The cast lets the nullable IsNullOrZero helper apply; a zero supplier id returns 0
            // without touching the database.
            if (((int?)supplierId).IsNullOrZero())
            {
                return 0;
            }

            if (refDate is null)
            {
                refDate = DateTime.Today;
            }

            // Shared date filter; TruncateTime strips the time part of refDate on the database
            // side, so a call at 14:00 still matches a row whose ExpirationDate is that day at
            // midnight. Both ends of the range are inclusive.
            Expression<Func<TrayAssemblyCost, bool>> filter1 = (TrayAssemblyCost x) => DbFunctions.TruncateTime(refDate) >= x.EffectiveDate && DbFunctions.TruncateTime(refDate) <= x.ExpirationDate;

            // Ordering by AssemblyCost ascending means that when several valid rows overlap, the
            // cheapest wins. AsNoTracking keeps the rows out of the caller's change tracker.
            if (!customerId.IsNullOrZero() && !productId.IsNullOrZero())
            {
                var result1 = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == customerId.Value && x.ProductId == productId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.AssemblyCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result1 != null)
                {
                    return result1.AssemblyCost;
                }
            }

            // Also reached when the product tier found nothing, so a product-level rate always
            // takes precedence over a tool-family rate for the same customer.
            if (!customerId.IsNullOrZero() && !toolFamilyId.IsNullOrZero())
            {
                var result2 = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == customerId.Value && x.ToolFamilyId == toolFamilyId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.AssemblyCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result2 != null)
                {
                    return result2.AssemblyCost;
                }
            }

            // Falls back to the default customer's rates; if GetDefaultCustomerId returns 0, both
            // default-customer tiers are skipped.
            int defaultCustomerId = CustomerModel.GetDefaultCustomerId(dbContext);

            if (!((int?)defaultCustomerId).IsNullOrZero())
            {
                if (!productId.IsNullOrZero())
                {
                    var result3 = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == defaultCustomerId && x.ProductId == productId.Value && x.IsDeleted == false)
                                                                .Where(filter1)
                                                                .OrderBy(x => x.AssemblyCost)
                                                                .AsNoTracking()
                                                                .FirstOrDefault();

                    if (result3 != null)
                    {
                        return result3.AssemblyCost;
                    }
                }

                if (!toolFamilyId.IsNullOrZero())
                {
                    var result4 = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == defaultCustomerId && x.ToolFamilyId == toolFamilyId.Value && x.IsDeleted == false)
                                                                .Where(filter1)
                                                                .OrderBy(x => x.AssemblyCost)
                                                                .AsNoTracking()
                                                                .FirstOrDefault();

                    if (result4 != null)
                    {
                        return result4.AssemblyCost;
                    }
                }
            }

            // Last resort: generic rows with a null CustomerId, product first, then tool family.
            if (!productId.IsNullOrZero())
            {
                var result5 = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == null && x.ProductId == productId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.AssemblyCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result5 != null)
                {
                    return result5.AssemblyCost;
                }
            }

            if (!toolFamilyId.IsNullOrZero())
            {
                var result6 = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == null && x.ToolFamilyId == toolFamilyId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.AssemblyCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result6 != null)
                {
                    return result6.AssemblyCost;
                }
            }


            // Zero is returned both when no row matched and when the matched row's cost is itself
            // zero.
            return 0;
        }

        /// <summary>
        /// Same idea as GetAssemblyCost but with four tiers and ordering by TransportCost. There is
        /// no early return for a zero supplier; each tier checks it instead, and there is no
        /// default-customer tier.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "What must be done, must be done")]
        public static decimal GetTransportCost(int supplierId, int? customerId, int? toolFamilyId, int? productId, ErpDatabaseContainer dbContext, DateTime? refDate = null)
        {
            if (refDate is null)
            {
                refDate = DateTime.Today;
            }

            // Same inclusive, time-truncated validity window as in GetAssemblyCost.
            Expression<Func<TrayAssemblyCost, bool>> filter1 = (TrayAssemblyCost x) => DbFunctions.TruncateTime(refDate) >= x.EffectiveDate && DbFunctions.TruncateTime(refDate) <= x.ExpirationDate;

            if (!((int?)supplierId).IsNullOrZero() && !customerId.IsNullOrZero() && !productId.IsNullOrZero())
            {
                var result = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == customerId.Value && x.ProductId == productId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.TransportCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result != null)
                {
                    return result.TransportCost;
                }
            }

            if (!((int?)supplierId).IsNullOrZero() && !customerId.IsNullOrZero() && !toolFamilyId.IsNullOrZero())
            {
                var result = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.CustomerId == customerId.Value && x.ToolFamilyId == toolFamilyId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.TransportCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result != null)
                {
                    return result.TransportCost;
                }
            }

            // These two tiers do not filter on CustomerId, so rows for any customer or none can
            // match, and the lowest TransportCost among them is returned.
            if (!((int?)supplierId).IsNullOrZero() && !productId.IsNullOrZero())
            {
                var result = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.ProductId == productId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.TransportCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result != null)
                {
                    return result.TransportCost;
                }
            }

            if (!((int?)supplierId).IsNullOrZero() && !toolFamilyId.IsNullOrZero())
            {
                var result = dbContext.TrayAssemblyCosts.Where(x => x.SupplierId == supplierId && x.ToolFamilyId == toolFamilyId.Value && x.IsDeleted == false)
                                                            .Where(filter1)
                                                            .OrderBy(x => x.TransportCost)
                                                            .AsNoTracking()
                                                            .FirstOrDefault();

                if (result != null)
                {
                    return result.TransportCost;
                }
            }

            // Reached when every tier was skipped or empty, including when supplierId is 0.
            return 0m;
        }

        /// <summary>
        /// Include paths are applied by name before filtering; the result is detached because of
        /// AsNoTracking and its context is disposed, so any navigation needed later must be listed
        /// in defaultIncludes. Returns null when no row has the id.
        /// </summary>
        public override TrayAssemblyCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TrayAssemblyCost> entityQuery = db.TrayAssemblyCosts;

                if (defaultIncludes != null)
                {
                    foreach (string t in defaultIncludes)
                    {
                        entityQuery = entityQuery.Include(t);
                    }
                }

                return entityQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed; returning the deferred query
        /// instead would fail when enumerated after disposal.
        /// </summary>
        public override IEnumerable<TrayAssemblyCost> GetEntities(Expression<Func<TrayAssemblyCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TrayAssemblyCost> entityQuery = db.TrayAssemblyCosts;

                if (defaultIncludes != null)
                {
                    foreach (string t in defaultIncludes)
                    {
                        entityQuery = entityQuery.Include(t);
                    }
                }

                return entityQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// A detached entity is attached as new and so inserted; an entity the context already
        /// tracks is saved with its recorded changes.
        /// </summary>
        public override TrayAssemblyCost Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.TrayAssemblyCosts.Add(Entity);
            }

            var res = dbContext.SaveChanges();

            // Success requires SaveChanges to report exactly one written entry; any other count,
            // including when other pending changes in the same context were written along with it,
            // returns null.
            if (res == 1)
            {
                if (TrayAssemblyHelper.IsActive && !TrayAssemblyHelper.IsTrayAssembly)
                {
                    // The push runs only when TrayAssemblyHelper reports IsActive and not
                    // IsTrayAssembly; the local save is already committed whether or not
                    // authentication yields a session.
                    var session = DynaConnect.CDM.Requests.Authentication.Helper.TryAuthenticateSync(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password, TrayAssemblyHelper.CompanyCode);

                    if (session != null)
                    {
                        // Re-reads the saved row with its Product, Customer, Supplier and
                        // ToolFamily navigations so the MelsaNex encoder has the related data.
                        var entities = dbContext.TrayAssemblyCosts.Where(x => x.Id == Entity.Id)
                                                                  .Include(nameof(TrayAssemblyCost.Product))
                                                                  .Include(nameof(TrayAssemblyCost.Customer))
                                                                  .Include(nameof(TrayAssemblyCost.Supplier))
                                                                  .Include(nameof(TrayAssemblyCost.ToolFamily))
                                                                  .ToList();

                        // The outcome of TryCreateManySync is not examined, so a failed push
                        // leaves Save returning the entity.
                        DynaConnect.CDM.Requests.TrayAssemblyCosts.Helper.TryCreateManySync(TrayAssemblyCostMelsaNexParser.EncodeMany(entities.AsQueryable()));
                    }
                }

                return Entity;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes through the id overload using the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Works with a caller's context or creates its own and disposes it after saving; the flag
        /// records which case applies.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposedContext = false;

            if (dbContext is null)
            {
                disposedContext = true;
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }

            // First throws InvalidOperationException when no row has the given id; Remove then
            // deletes the row physically rather than setting IsDeleted.
            var entity = dbContext.TrayAssemblyCosts.Where(x => x.Id == id).First();

            dbContext.TrayAssemblyCosts.Remove(entity);

            var res = dbContext.SaveChanges();

            if (disposedContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one entry was written by SaveChanges.
            if (res == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Assigns the type-specific validator on first use so the base Validate runs
        /// TrayAssemblyCostValidator rules.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new TrayAssemblyCostValidator();
            }

            return base.Validate();
        }
    }
}
