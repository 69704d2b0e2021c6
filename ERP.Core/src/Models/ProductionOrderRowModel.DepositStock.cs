/*
 * Adds display properties to the production order row model, and most of them open a new database
 * context on every get to query pallets, routings, tools, deposits or requirements for the row's
 * entity. The stock figures all go through GetStock, which sums pallet quantities for one deposit
 * type. When ProductionOrderRowsUntilDate is set, it works out stock as of that cutoff; otherwise
 * it counts pallets on hand now. The settable properties keep their values in private fields and
 * raise change notifications, and setting DepositId also fills DepositTypeId from the database.
 * StocksReportOnStockMatch checks produced minus shipped quantity against stock held in all
 * deposits, and builds a tooltip when the two differ.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
	public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
	{
        /// <summary>
        /// Formats OrderedQuantity with group separators and no decimals under the current culture;
        /// for example, 12500 becomes "12,500" under en-US.
        /// </summary>
        public string Quantity => string.Format("{0:N0}", OrderedQuantity);
        /// <summary>
        /// Returns the localized Yes or No button text for the isOverProduced flag, so it can be
        /// shown as a label.
        /// </summary>
        public string isOverProducedString
        {
            get
            {
                if (isOverProduced)
                {
                    return App.Resources.GetByKey("Default.Actions.Yes.Button.Text");
                }
                else
                {
                    return App.Resources.GetByKey("Default.Actions.No.Button.Text");
                }
            }
        }
        public Product Product
		{
			get { return Entity.Product; }
		}

        /// <summary>
        /// Each get runs a new query for the row's non-deleted routings. Machine is included and
        /// the list is built before the context is disposed, so Machine can still be read
        /// afterwards.
        /// </summary>
        public List<ProductionOrderRowRouting> ProductionOrderRowRoutings
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductionOrderRowRoutings
                        .Include(x => x.Machine)
                        .Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id).ToList();
                }
            }
        }
        public int DaysInStock
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The reference date is SituationAtDate only when it falls before today; a
                    // missing or future date becomes today.
                    var situationAtDate = SituationAtDate.HasValue && SituationAtDate.Value < DateTime.Today ? SituationAtDate.Value : DateTime.Today;
                    // Picks the pallet of this row and product that is not deleted or downloaded
                    // and has the earliest inbound document date. Its date is used as the start of
                    // the stock period.
                    var firstPallet = dbContext.Pallets.Include(x => x.InboundProductTransactionRow.ProductTransaction).Where(x => x.ProductionOrderRowId == this.Entity.Id && x.ProductId == this.Entity.ProductId && !x.IsDeleted && !x.HasBeenDownloaded).OrderBy(x => x.InboundProductTransactionRow.ProductTransaction.DocumentDate).FirstOrDefault();
                    if (firstPallet != null)
                    {
                        // TimeSpan.Days keeps whole days only. For example, a reference date 10
                        // days ago and a first pallet 30 days ago give 20.
                        var days = situationAtDate - firstPallet.InboundProductTransactionRow.ProductTransaction.DocumentDate;
                        return days.Days;
                    }
                    return 0;
                }
            }
        }
        public string ToolCode
        {
            get
            {
                // A null or zero ToolId means the row has no tool, so no query runs and an empty
                // code is returned.
                if (!Entity.ToolId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var tool = dbContext.Tools.Where(x => x.Id == Entity.ToolId).FirstOrDefault();
                        return tool.Code;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string SheetRequirementDimensions
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The status and product type ids come from application settings, not from
                    // constants, so the filter follows whatever those settings hold.
                    var acceptedRequest = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                    var foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                    var corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
                    // Looks for a non-deleted requirement of this row that is accepted and whose
                    // product material is folding carton or corrugated sheet. There is no
                    // ordering, so if several match, any one of them may be returned.
                    var requirement = dbContext.Requirements.Include(x => x.Product).Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id && x.StatusId == acceptedRequest && (x.Product.ProductGroup.Material.ProductTypeId == foldingCarton || x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet)).FirstOrDefault();
                    if (requirement != null)
                    {
                        // Builds the text from the two dimensions; for example, 700 and 500 give
                        // "700 x 500".
                        return $"{requirement.Product.Dimension1} x {requirement.Product.Dimension2}";
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
        }
        public decimal InternalDepositsStock
        {
            get
            {
                // The internal, external and quality stock properties differ only in which
                // settings key supplies the deposit type id for GetStock.
                var internalDepositTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");
                return GetStock(internalDepositTypeId);
            }
        }
        public decimal ExternalDepositsStock
        {
            get
            {
                var externalDepositTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");
                return GetStock(externalDepositTypeId);
            }
        }
        public decimal QualityDepositsStock
        {
            get
            {
                var qualityDepositTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
                return GetStock(qualityDepositTypeId);
            }
        }

        public decimal GetStock(int depositTypeId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading off, only the navigation properties named in Include are
                // filled. The deposit checks below read only included paths.
                dbContext.Configuration.LazyLoadingEnabled = false;
                if (ProductionOrderRowsUntilDate.HasValue)
                {
                    // Dated mode selects pallets of this row and product that had arrived by the
                    // cutoff and had not yet left. Arrival uses the issue date if there is one,
                    // else the document date. A pallet counts as still present if it has no
                    // outbound row or its outbound document is dated after the cutoff.
                    var pallets = dbContext.Pallets.Include(x => x.DepositLocation).Include(x => x.DepositLocation.Deposit).Include(x => x.InboundProductTransactionRow).Include(x => x.OutboundProductTransactionRow).Where(x => x.ProductionOrderRowId == Entity.Id && x.InboundProductTransactionRowId != null && !x.IsDeleted && x.ProductId == this.Entity.ProductId && ((x.InboundProductTransactionRow.ProductTransaction.IssueDate != null && x.InboundProductTransactionRow.ProductTransaction.IssueDate <= ProductionOrderRowsUntilDate) || (x.InboundProductTransactionRow.ProductTransaction.IssueDate == null && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= ProductionOrderRowsUntilDate)) && (x.OutboundProductTransactionRowId == null || (x.OutboundProductTransactionRowId != null && x.OutboundProductTransactionRow.ProductTransaction.DocumentDate > ProductionOrderRowsUntilDate))).AsNoTracking().ToList();
                    // Loops over a copy of the list so that pallets.Remove inside the loop does
                    // not break enumeration.
                    foreach (var pallet in pallets.ToList())
                    {
                        // Finds where the pallet was at the cutoff. Its inbound row always counts,
                        // its outbound row never counts, and other rows count only if dated on or
                        // before the cutoff. The row with the highest Id among these is taken as
                        // the pallet's latest transaction.
                        var productTransactionRow = dbContext.ProductTransactionRowPallets.Include(x => x.ProductTransactionRow).Include(x => x.ProductTransactionRow.ProductTransaction).Include(x => x.ProductTransactionRow.ProductTransaction.HolderDeposit).Include(x => x.ProductTransactionRow.ProductTransaction.Deposit).Where(x => x.PalletId == pallet.Id && !x.IsDeleted && !x.ProductTransactionRow.IsDeleted && ((pallet.OutboundProductTransactionRowId == null) || (pallet.OutboundProductTransactionRowId != null && x.ProductTransactionRowId != pallet.OutboundProductTransactionRowId)) && (x.ProductTransactionRowId == pallet.InboundProductTransactionRowId || (x.ProductTransactionRowId != pallet.InboundProductTransactionRowId && x.ProductTransactionRow.ProductTransaction.DocumentDate <= ProductionOrderRowsUntilDate))).AsNoTracking().OrderBy(x => x.Id).ToList().Last().ProductTransactionRow;
                        // The pallet's deposit is the holder deposit when there is one, else the
                        // transaction's deposit. For example, with an external holder deposit and
                        // an internal deposit, a query for the internal type removes the pallet.
                        if ((productTransactionRow.ProductTransaction.HolderDeposit != null && productTransactionRow.ProductTransaction.HolderDeposit.DepositTypeId != depositTypeId) || (productTransactionRow.ProductTransaction.HolderDeposit == null && productTransactionRow.ProductTransaction.Deposit.DepositTypeId != depositTypeId))
                        {
                            pallets.Remove(pallet);
                        }
                    }
                    if (pallets.Any())
                    {
                        return pallets.Sum(x => x.Quantity);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    // Current mode counts pallets that have an inbound row, no outbound row, and
                    // sit in a deposit location of the requested type. Here the deposit comes from
                    // the pallet's location, not from transactions.
                    var query = dbContext.Pallets.Include(x => x.DepositLocation).Include(x => x.DepositLocation.Deposit).Include(x => x.InboundProductTransactionRow).Where(x => x.ProductionOrderRowId == Entity.Id && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.IsDeleted && x.ProductId == this.Entity.ProductId && x.DepositLocation.Deposit.DepositTypeId == depositTypeId).AsNoTracking().Select(x => x.Quantity);
                    // The Any check comes first because an Entity Framework Sum over no rows gets
                    // null from the database and throws when it converts that to decimal.
                    if (query.Any())
                    {
                        return query.Sum();
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }
        public decimal? StocksReportOnStockQuantity
        {
            get
            {
                // Computed once and then cached. A null shipped quantity counts as 0, so produced
                // 1000 with no shipping gives 1000. A null produced quantity gives null, which is
                // not cached, so it is recomputed on the next get.
                if (_stocksReportOnStockQuantity == null)
                {
                    _stocksReportOnStockQuantity = StocksReportProducedQuantity - (StocksReportShippingQuantity ?? 0);
                }
                return _stocksReportOnStockQuantity;
            }
            set
            {
                // An assigned value replaces the cached or computed one until it is set again, and
                // listeners are notified.
                _stocksReportOnStockQuantity = value;
                NotifyPropertyChanged(nameof(StocksReportOnStockQuantity));
            }
        }
        public bool isOverProduced
        {
            get
            {
                // Uses a strict comparison, so producing exactly the ordered quantity does not
                // count as over-produced.
                return ProducedQuantity > OrderedQuantity;
            }
        }
        public bool IsSituationAtDateNull
        {
            get
            {
                return !this.SituationAtDate.HasValue;
            }
        }

        public int ProductId
        {
            get { return Entity.ProductId; }
            set { Entity.ProductId = value; }
        }

        public ProductGroup ProductGroup
        {
            get { return Entity.Product.ProductGroup; }
        }

        public string FirstMachineFullName
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Takes the non-deleted routing with the lowest Sequence and joins its machine
                    // code and description with a space.
                    var firstProductionOrderRowRouting = dbContext.ProductionOrderRowRoutings.Include(x => x.Machine).Where(x => !x.IsDeleted && x.ProductionOrderRowId == this.Entity.Id).OrderBy(x => x.Sequence).FirstOrDefault();
                    if (firstProductionOrderRowRouting != null)
                    {
                        return firstProductionOrderRowRouting.Machine.Code + " " + firstProductionOrderRowRouting.Machine.Description;
                    }
                    return string.Empty;
                }
            }
        }

        private int? _depositId;
        public int? DepositId
        {
            get
            {
                return _depositId;
            }

            // A null or zero value only stores the field and notifies, leaving DepositTypeId
            // unchanged.
            set
            {
                _depositId = value;
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var deposits = dbContext.Deposits.Where(x => x.Id == value).FirstOrDefault();
                        // Assigns through the DepositTypeId setter, so its change notification is
                        // raised before the one for DepositId.
                        DepositTypeId = deposits.DepositTypeId;
                    }
                }
                NotifyPropertyChanged(nameof(DepositId));
            }
        }
        private int? _depositTypeId;
        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }

            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }
        private int? _depositTypeComboBoxItemId;
        public int? DepositTypeComboBoxItemId
        {
            get
            {
                return _depositTypeComboBoxItemId;
            }

            set
            {
                _depositTypeComboBoxItemId = value;
                NotifyPropertyChanged(nameof(DepositTypeComboBoxItemId));
            }
        }
        /// <summary>
        /// A non-null value switches GetStock from on-hand stock to stock as of this cutoff date.
        /// </summary>
        private DateTime? _productionOrderRowsUntilDate;
        public DateTime? ProductionOrderRowsUntilDate
        {
            get
            {
                return _productionOrderRowsUntilDate;
            }

            set
            {
                _productionOrderRowsUntilDate = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsUntilDate));
            }
        }
        private decimal? _stocksReportOnStockQuantity;

        public bool? StocksReportOnStockMatch
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Null produced or shipped quantities count as 0. For example, produced 1000,
                    // shipped 400 and deposits holding 550 give an on-stock figure of 600, so the
                    // result is false.
                    var stocksReportProducedQuantity = StocksReportProducedQuantity ?? 0;
                    var stocksReportShippingQuantity = StocksReportShippingQuantity ?? 0;
                    var stocksReportAllDepositsStock = StocksReportAllDepositsStock;
                    var onStock = stocksReportProducedQuantity - stocksReportShippingQuantity;
                    if (onStock != stocksReportAllDepositsStock)
                    {
                        var onStockQuantityLabel = App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OnStockQuantity.Label");
                        var palletsLabel = App.Resources.GetByKey("Entities.Default.Properties.Pallets.Label");
                        // The tooltip is written only on a mismatch and shows both figures
                        // formatted without decimals, for example "label : 600 | label : 550".
                        StocksReportOnStockMatchTooltip = onStockQuantityLabel+ " : " + string.Format("{0:N0}", onStock) + " | " + palletsLabel + " : " + string.Format("{0:N0}", stocksReportAllDepositsStock);
                    }
                    return onStock == stocksReportAllDepositsStock;
                }
            }
        }
    }
}
