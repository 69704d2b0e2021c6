/*
 * Wraps one TripRowPallet entity for the trip-row screens. Most display properties open their own
 * short-lived database context, with lazy loading off, on every read, so repeated bindings
 * re-query. GetAvailablePallets builds the query of pallets that may be loaded onto a trip row.
 * RowPalletLoad and RowPalletUnload attach the entity to a TripRow, or detach it, inside a context
 * the caller supplies and later saves, and each records a new pallet location. The Pallet property
 * caches its loaded pallet per PalletId.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public class TripRowPalletModel : BaseModel<TripRowPallet, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A new TableModel is built on each read; the `as` cast passes null when Table is not a
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                NotifyPropertyChanged();
            }
        }

        bool _hasJustBeenSplitted;

        public bool HasJustBeenSplitted
        {
            get => _hasJustBeenSplitted;
            set
            {
                _hasJustBeenSplitted = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Each read queries the pallet again, and First throws if no pallet has Entity.PalletId. A
        /// border is drawn only for pallets with an external reference.
        /// </summary>
        public string ExternalCodeBorderBrush
        {
            get
            {
                Pallet pallet;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    pallet = dbContext.Pallets.AsNoTracking().First(x => x.Id == Entity.PalletId);
                }

                return pallet.ExternalReference != null ? "Black" : "Transparent";
            }
        }

        public string ExternalCodeBackground
        {
            get
            {
                Pallet pallet;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    pallet = dbContext.Pallets.AsNoTracking().First(x => x.Id == Entity.PalletId);
                }

                return pallet.ExternalReference != null ? "#FFFFD036" : "Transparent";
            }
        }

        /// <summary>
        /// Two queries per read: the pallet first, then its product with the product group and
        /// material included, because lazy loading is off and the context is disposed before the
        /// material is used.
        /// </summary>
        public bool IsPaperRoll
        {
            get
            {
                var productGroupProductType = ComboBoxItems.ProductGroupProductTypes.PaperRoll;
                Pallet pallet;
                Material material;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    pallet = dbContext.Pallets.AsNoTracking().First(x => x.Id == Entity.PalletId);
                    var product = dbContext.Products.Include(x => x.ProductGroup).Include(x => x.ProductGroup.Material).AsNoTracking().First(x => x.Id == pallet.ProductId);
                    material = product.ProductGroup.Material;
                }
                return material.ProductTypeId == productGroupProductType;
            }
        }

        /// <summary>
        /// Both image paths go through IsPaperRoll, so every read of them costs database round
        /// trips.
        /// </summary>
        public string UriSource => IsPaperRoll ? "/Resources/Images/roll.png" : "/Resources/Images/pallet.png";

        public string UnloadedUriSource => IsPaperRoll ? "/Resources/Images/unloadedRoll.png" : "/Resources/Images/unloadedPallet.png";

        decimal _alternativeQuantity;
        /// <summary>
        /// Lazily converts Entity.Quantity from the inbound row's main measure unit to its
        /// alternative one and caches the result. A cached 0 counts as not computed, so a
        /// conversion that yields 0 is redone on every read, and setting the value to 0 brings the
        /// conversion back. A null grammage is passed as 0.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get
            {
                if (_alternativeQuantity == 0 && Entity.Quantity != 0)
                {
                    Pallet pallet;
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        pallet = dbContext.Pallets.AsNoTracking().Include(x => x.InboundProductTransactionRow).First(x => x.Id == Entity.PalletId);
                    }
                    // Rounded to 2 decimals with the default banker's rounding, so 12.345 becomes
                    // 12.34.
                    _alternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(pallet.ProductId, pallet.InboundProductTransactionRow.MainMeasureUnitId, pallet.InboundProductTransactionRow.AlternativeMeasureUnitId, pallet.InboundProductTransactionRow.Dimension1, pallet.InboundProductTransactionRow.Dimension2, pallet.InboundProductTransactionRow.Grammage ?? 0, Entity.Quantity, 0), 2);
                }
                return _alternativeQuantity;
            }
            set
            {
                _alternativeQuantity = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Null both when the pallet has no father and when the father has no children, so 0 is
        /// never returned.
        /// </summary>
        public int? FatherPalletChildrenCount
        {
            get
            {
                Pallet pallet;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    pallet = dbContext.Pallets.AsNoTracking().Include(x => x.FatherPallet).Include(x => x.FatherPallet.ChildrenPallets).First(x => x.Id == Entity.PalletId);
                }
                if (pallet.FatherPallet != null && pallet.FatherPallet.ChildrenPallets.Any())
                {
                    return pallet.FatherPallet.ChildrenPallets.Count;
                }
                return null;
            }
        }

        /// <summary>
        /// A null entity is replaced by a new empty TripRowPallet, so Entity is never null.
        /// </summary>
        public TripRowPalletModel(TripRowPallet entity = null) : base(entity ?? new TripRowPallet())
        {
        }

        public static IQueryable<Pallet> GetAvailablePallets(TripRowModel tripRowModel, ErpDatabaseContainer dbContext)
        {
            // The cut-off date is the trip's transport date, or today in the customized branch;
            // the date comparisons below use only the day part.
            var dateTime = tripRowModel.Entity.Trip.TransportDateTime;

            if (CustomizedCode.IsProcarsa())
            {
                dateTime = DateTime.Today;
            }

            // A pallet is available when it matches the row's product, is not downloaded, deleted
            // or already outbound, came from an inbound row that is not suspended and whose
            // document is dated on or before the cut-off, and has no live transaction-row link
            // dated after it. Pallets whose product group needs a CQ must not still be in the
            // to-check CQ state, and the pallet must sit in the trip row's deposit.
            var output = dbContext.Pallets.Where(x => x.ProductId == tripRowModel.ProductId && !x.HasBeenDownloaded && !x.IsDeleted && x.OutboundProductTransactionRowId == null
                                                 && x.InboundProductTransactionRowId != null && !x.InboundProductTransactionRow.IsSuspended && DbFunctions.TruncateTime(x.InboundProductTransactionRow.ProductTransaction.DocumentDate) <=
                                                 DbFunctions.TruncateTime(dateTime) && !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted && DbFunctions.TruncateTime(xx.ProductTransactionRow.ProductTransaction.DocumentDate) > DbFunctions.TruncateTime(dateTime)))
                                                 .Where(x => !x.Product.ProductGroup.IsCQNeeded || (x.Product.ProductGroup.IsCQNeeded && x.CQControlId != PalletModel.ToCheckCQControlId))
                                                 .Where(x => x.DepositLocation.DepositId == tripRowModel.Entity.DepositId);

            // A delivery tied to a production order row takes only that row's pallets.
            if (tripRowModel.Entity.Delivery.ProductionOrderRowId != null)
            {
                return output.Where(x => x.ProductionOrderRowId == tripRowModel.Entity.Delivery.ProductionOrderRowId).OrderBy(x => x.Sscc);
            }
            if (tripRowModel.Entity.Delivery.SalesOrderRowId != null)
            {
                var salesItem = dbContext.SalesOrderRows.Where(x => x.Id == tripRowModel.Entity.Delivery.SalesOrderRowId).Select(x => new { SalesOrderRow = x, Order = x.Order }).First();
                if (salesItem.Order.IsLocked)
                {
                    // For a locked sales order, pallets are matched on production order id equal
                    // to the sales order id and on the same row number. Only this branch is
                    // untracked; an unlocked sales order falls through to the general case.
                    return output.Where(x => x.ProductionOrderRow != null && x.ProductionOrderRow.ProductionOrderId == salesItem.SalesOrderRow.SalesOrderId && x.ProductionOrderRow.RowNumber == salesItem.SalesOrderRow.RowNumber).OrderBy(x => x.Sscc).AsNoTracking();
                }
            }
            // Otherwise pallets linked to a locked production order are left out.
            return output.Where(x => x.ProductionOrderRow == null || (x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked)).OrderBy(x => x.Sscc);
        }

        public void RowPalletLoad(ErpDatabaseContainer dbContext, TripRow tripRow)
        {
            // A saved entity that is detached from this context is attached as Unchanged, its
            // original values are copied over its current ones, and then it is marked Modified, so
            // SaveChanges issues an update rather than an insert.
            if (!((int?)Entity.Id).IsNullOrZero() && dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Unchanged;
                dbContext.Entry(Entity).CurrentValues.SetValues(dbContext.Entry(Entity).OriginalValues);
                dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }
            // The contains check keeps a repeated load from adding the entity twice or writing a
            // second location record.
            if (!tripRow.TripRowPallets.Contains(Entity))
            {
                tripRow.TripRowPallets.Add(Entity);
                // The database copy is preferred; the navigation property covers a pallet that is
                // not saved yet. The location stays the pallet's current deposit location and is
                // tagged with this trip row.
                var pallet = dbContext.Pallets.FirstOrDefault(x => x.Id == Entity.PalletId) ?? Entity.Pallet;
                pallet.CreatePalletLocation(pallet.DepositLocationId, AuthenticationHelper.CurrentUser.Id, tripRow.Id, dbContext);
            }
        }

        public TripRowPallet RowPalletUnload(ErpDatabaseContainer dbContext, TripRow tripRow)
        {
            tripRow.TripRowPallets.Remove(Entity);

            var pallet = dbContext.Pallets.FirstOrDefault(x => x.Id == Entity.PalletId) ?? Entity.Pallet;
            // Unloading writes a location record with no trip row, at the same deposit location.
            pallet.CreatePalletLocation(pallet.DepositLocationId, AuthenticationHelper.CurrentUser.Id, null, dbContext);

            // An entity added in this context and not yet saved only leaves the collection, and
            // null is returned. A saved one is deleted, and a fresh detached TripRowPallet with
            // the same quantity is returned, holding the pallet id or, when there is none, the
            // pallet reference read before the removal.
            if (dbContext.Entry(Entity).State != System.Data.Entity.EntityState.Added)
            {
                var p = Entity.Pallet;
                dbContext.TripRowPallets.Remove(Entity);
                if (!((int?)Entity.PalletId).IsNullOrZero())
                {
                    return new TripRowPallet { PalletId = Entity.PalletId, Quantity = Entity.Quantity };
                }
                else
                {
                    return new TripRowPallet() { Pallet = p, Quantity = Entity.Quantity };
                }
            }
            return null;
        }

        Pallet _pallet;
        public Pallet Pallet
        {
            get
            {
                // Reloads only when PalletId changes. Only the included navigations can be used
                // afterwards, since the context is disposed. The result is null when no pallet is
                // set or none matches.
                if (!((int?)Entity.PalletId).IsNullOrZero())
                {
                    if (_pallet == null || Entity.PalletId != _pallet.Id)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            _pallet = dbContext.Pallets.Include("ProductionOrderRow.Order").Include("DepositLocation").Include("InboundProductTransactionRow").Include("InboundProductTransactionRow.ProductTransaction").Include("Product.ProductGroup").Where(x => x.Id == Entity.PalletId).FirstOrDefault();
                        }
                    }
                    return _pallet;
                }
                return null;
            }
        }
    }
}
