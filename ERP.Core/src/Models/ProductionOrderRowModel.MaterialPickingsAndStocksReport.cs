/*
 * Turns material picking selections into product transactions, works out how much a production
 * order row has produced, and supplies the stock report figures for a row.
 * CreateProductTransactions resolves a deposit from settings and loads the open reservation rows
 * of each picked order row. It then splits them into an internal and a third-party transaction and
 * saves the whole batch once at the end. GetProducedQuantity and the StocksReport getters each
 * open their own database context and filter transaction rows by type, date and the
 * IsManagement/IsFiscal flags. The totals and MQ properties combine those figures with the
 * nullable per-deposit stocks.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {

        /// <summary>
        /// Read by the stock report getters to narrow rows to managed transaction types; when both
        /// this and IsFiscal are true, only this filter applies because the getters test it first
        /// with else-if.
        /// </summary>
        public bool IsManagement
        {
            get { return _isManagement; }
            set { _isManagement = value; NotifyPropertyChanged("IsManagement"); }
        }

        /// <summary>
        /// Read by the stock report getters to narrow rows to fiscal transaction types, but only
        /// when IsManagement is false.
        /// </summary>
        public bool IsFiscal
        {
            get { return _isFiscal; }
            set { _isFiscal = value; NotifyPropertyChanged("IsFiscal"); }
        }

        public int? ProductionOrderRowsStocksValueTypeId
        {
            get { return _productionOrderRowsStocksValueTypeId; }
            set { _productionOrderRowsStocksValueTypeId = value; NotifyPropertyChanged("ProductionOrderRowsStocksValueTypeId"); }
        }

        #region Material Pickings Methods

        /// <summary>
        /// Returns null as soon as a deposit, product category or transaction type is missing, with
        /// Error entries in notification explaining why. Otherwise it returns every transaction
        /// built, possibly an empty list, plus one Information entry per distinct document number.
        /// The notification dictionary is always non-null. Example: one item with two internal and
        /// one third-party reservation row gives two transactions with the same DocumentNumber and
        /// a single Information entry.
        /// </summary>
        public static List<ProductTransaction> CreateProductTransactions(IEnumerable<MaterialPickingItem> selectedMaterialPickingItems, out Dictionary<string, NotificationType> notification)
        {   
            var createdProductTransactions = new List<ProductTransaction>();
            notification = new Dictionary<string, NotificationType>();
            // One context serves the whole batch and nothing is written until SaveChanges. So a
            // null return part way through also drops the transactions already added for earlier
            // items.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The deposit is resolved once and shared by every transaction created below.
                if (!_tryGetDepositId(dbContext, out var depositId))
                {
                    notification.Add(App.Resources.GetByKey("Settings.Items.DepositInformations.MaterialPickingsDepositCode", null) + " " + App.Resources.GetByKey("Default.Messages.Missing.Label", null), NotificationType.Error);
                    return null;
                }

                // Read once before the loop; the reservation query compares material product types
                // against these three locals.
                var productTypeFoldingCarton = ProductGroupProductTypes.FoldingCarton;
                var productTypeCorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                var productTypeFinishedGood = ProductGroupProductTypes.FinishedGood;

                foreach (var materialPickingItem in selectedMaterialPickingItems)
                {
                    // Only rows that are neither deleted nor closed, whose material is a
                    // corrugated sheet, folding carton or finished good, are picked. Product,
                    // category and material are eager-loaded because the checks below and
                    // _createProductTransaction read them.
                    var reservationRows = dbContext.ReservationRows.Include(nameof(Database.ReservationRow.Product))
                                                                   .Include(nameof(Database.ReservationRow.Product) + "." + nameof(Database.ReservationRow.Product.ProductCategory))
                                                                   .Include(nameof(Database.ReservationRow.Product) + "." + nameof(Database.ReservationRow.Product.ProductGroup) + "." + nameof(Database.ReservationRow.Product.ProductGroup.Material))
                                                                   .Where(x => x.ProductionOrderRowId == materialPickingItem.ProductionOrderRowId
                                                                            && (x.Product.ProductGroup.Material.ProductTypeId == productTypeCorrugatedSheet
                                                                             || x.Product.ProductGroup.Material.ProductTypeId == productTypeFoldingCarton
                                                                             || x.Product.ProductGroup.Material.ProductTypeId == productTypeFinishedGood)
                                                                            && !x.IsDeleted
                                                                            && !x.IsClosed)
                                                                   .ToList();

                    // A single product without a category aborts the whole batch. Each such
                    // product is reported once, because entities loaded in one context share
                    // instances and Distinct collapses repeats.
                    if (reservationRows.Any(x => x.Product.ProductCategoryId == null))
                    {
                        var products = reservationRows.Where(x => x.Product.ProductCategoryId == null).ToList().Select(x => x.Product).Distinct().ToList();
                        foreach (var product in products)
                        {
                            notification.Add(App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box", null) + " " + product.Code + " - " + product.ProductGroup.Description + " : " + App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label", null) + " " + App.Resources.GetByKey("Default.Messages.Missing.Label", null), NotificationType.Error);
                        }
                        return null;
                    }

                    // Rows whose category is not third-party go into one internal transaction for
                    // this item.
                    if (reservationRows.Any(x => x.Product.ProductCategory.IsThirdParty == false))
                    {
                        // The internal transaction type must be configured; otherwise the batch is
                        // abandoned with an error.
                        if (!_tryGetTransactionTypeId(dbContext, false, out var transactionTypeId))
                        {
                            notification.Add(App.Resources.GetByKey("Settings.Items.DepositInformations.MaterialPickingsInternalTransactionType", null) + " " + App.Resources.GetByKey("Default.Messages.Missing.Label", null), NotificationType.Error);
                            return null;
                        }

                        // The transaction is added to the context now and inserted together with
                        // its rows at the final SaveChanges.
                        var productTransaction = _createProductTransaction(reservationRows.Where(x => x.Product.ProductCategory.IsThirdParty == false).ToList(), transactionTypeId, depositId, materialPickingItem);
                        dbContext.ProductTransactions.Add(productTransaction);
                        createdProductTransactions.Add(productTransaction);
                    }

                    // Rows whose category is third-party get their own transaction with the
                    // third-party type, so an item can produce up to two transactions.
                    if (reservationRows.Any(x => x.Product.ProductCategory.IsThirdParty == true))
                    {
                        if (!_tryGetTransactionTypeId(dbContext, true, out var transactionTypeId))
                        {
                            notification.Add(App.Resources.GetByKey("Settings.Items.DepositInformations.MaterialPickingsThirdPartyTransactionType", null) + " " + App.Resources.GetByKey("Default.Messages.Missing.Label", null), NotificationType.Error);
                            return null;
                        }

                        var productTransaction = _createProductTransaction(reservationRows.Where(x => x.Product.ProductCategory.IsThirdParty == true).ToList(), transactionTypeId, depositId, materialPickingItem);
                        dbContext.ProductTransactions.Add(productTransaction);
                        createdProductTransactions.Add(productTransaction);
                    }
                }
                
                // The single save point for all items; reached only if no item triggered an early
                // return.
                dbContext.SaveChanges();

                // DocumentNumber comes from OrderJobNumber, so the internal and third-party
                // transactions of one item share it and are announced once.
                foreach (var x in createdProductTransactions.Select(x => x.DocumentNumber).Distinct())
                {
                    notification.Add(x, NotificationType.Information);
                }
            }

            return createdProductTransactions;
        }

        /// <summary>
        /// Reads the deposit code from settings and looks up the first non-deleted deposit with
        /// that code. A null or empty code returns false without querying. A code with no matching
        /// deposit yields id 0, which the IsNullOrZero check turns into false.
        /// </summary>
        private static bool _tryGetDepositId(ErpDatabaseContainer dbContext, out int depositId)
        {
            depositId = 0;
            var depositCode = AppSettings.GetValue("DepositInformations.MaterialPickingsDepositCode");
            if (depositCode != null && depositCode != "")
            {
                depositId = dbContext.Deposits.FirstOrDefault(x => x.Code == depositCode && !x.IsDeleted)?.Id ?? 0;
                return !((int?)depositId).IsNullOrZero();
            }
            return false;
        }

        /// <summary>
        /// Takes the suspended raw-material-usage type id from ProductTransactionHelpers,
        /// third-party or internal according to the flag. It reports false when that id is zero.
        /// </summary>
        private static bool _tryGetTransactionTypeId(ErpDatabaseContainer dbContext, bool isThirdParty, out int transactionTypeId)
        {
            transactionTypeId = 0;
            if (isThirdParty == true)
            {
                transactionTypeId = ProductTransactionHelpers.RawMaterialUsagesSuspendedThirdPartyTransactionTypeId;
            }
            else
            {
                transactionTypeId = ProductTransactionHelpers.RawMaterialUsagesSuspendedInternalTransactionTypeId;
            }
            return !((int?)transactionTypeId).IsNullOrZero();
        }

        /// <summary>
        /// Builds an unsaved transaction whose header comes from the picking item: job number as
        /// document number, start time as date, first machine and the resolved deposit. StartTime
        /// must have a value, since .Value is read directly. Each reservation row becomes a
        /// transaction row that copies the product's descriptions, dimensions, grammage and units.
        /// Quantities and UdcNumber start at zero, and missing dimensions or grammage become 0
        /// through GetValueOrDefault.
        /// </summary>
        private static ProductTransaction _createProductTransaction(List<ReservationRow> reservationRows, int transactionTypeId, int depositId, MaterialPickingItem materialPickingItem)
        {
            var productTransaction = new ProductTransaction
            {
                TransactionTypeId = transactionTypeId,
                DocumentNumber = materialPickingItem.OrderJobNumber,
                DocumentDate = materialPickingItem.StartTime.Value,
                MachineId = materialPickingItem.FirstMachineId,
                DepositId = depositId
            };

            // Rows are numbered from 1 in list order; three reservation rows give RowNumbers 1, 2
            // and 3.
            int rowNumber = 1;
            foreach (var reservationRow in reservationRows)
            {
                var productTransactionRow = new ProductTransactionRow
                {
                    ProductTransaction = productTransaction,
                    RowNumber = rowNumber,
                    ProductionOrderRowId = materialPickingItem.ProductionOrderRowId,
                    ProductId = reservationRow.ProductId,
                    Description1 = reservationRow.Product.Description1,
                    Description2 = reservationRow.Product.Description2,
                    Description3 = reservationRow.Product.Description3,
                    Dimension1 = reservationRow.Product.Dimension1.GetValueOrDefault(),
                    Dimension2 = reservationRow.Product.Dimension2.GetValueOrDefault(),
                    Dimension3 = reservationRow.Product.Dimension3.GetValueOrDefault(),
                    Grammage = reservationRow.Product.Grammage.GetValueOrDefault(),
                    MainQuantity = 0,
                    MainMeasureUnitId = reservationRow.Product.MainMeasureUnitId,
                    AlternativeQuantity = 0,
                    AlternativeMeasureUnitId = reservationRow.Product.AlternativeMeasureUnitId,
                    UdcNumber = 0
                };

                rowNumber++;
                // Each row also points back to the header through ProductTransaction, so adding
                // the header to the context carries its rows with it.
                productTransaction.ProductTransactionRows.Add(productTransactionRow);
            }
            return productTransaction;
        }

        #endregion

        /// <summary>
        /// Sums MainQuantity of the transformation transaction rows for the order row's own
        /// product, skipping deleted rows, rows of deleted transactions and suspended rows.
        /// Example: matching rows of 100 and 50 plus a suspended row of 30 give 150. It returns 0
        /// when the argument is null, when the row no longer exists, or when it has no non-deleted
        /// routing.
        /// </summary>
        public static decimal GetProducedQuantity(ProductionOrderRow productionOrderRow, int? productTypeId = null)
        {
            // The transformation treatment id comes from application settings rather than from
            // DynaTransactionTypeModel as in the report getters.
            var transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
            if (productTypeId == null)
            {
                productTypeId = ProductGroupProductTypes.FinishedGood;
            }

            decimal producedQuantity = 0;
            if (productionOrderRow != null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The row is reloaded by id in a fresh context, so only the Id of the passed
                    // instance matters; routings, their machines and transaction rows are
                    // eager-loaded.
                    productionOrderRow = dbContext.ProductionOrderRows.Include(nameof(Database.ProductionOrderRow.ProductionOrderRowRoutings))
                                                                      .Include(nameof(Database.ProductionOrderRow.ProductionOrderRowRoutings) + "." + nameof(Database.ProductionOrderRowRouting.Machine))
                                                                      .Include(nameof(Database.ProductionOrderRow.ProductTransactionRows))
                                                                      .Where(x => x.Id == productionOrderRow.Id)
                                                                      .FirstOrDefault();
                    if (productionOrderRow == null)
                    {
                        return 0;
                    }

                    // Routings are ordered by Sequence, but here only the presence of a
                    // non-deleted routing decides whether anything is summed.
                    var lastRouting = productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence).ToList().LastOrDefault();
                    if (lastRouting != null)
                    {
                        // Each row's transaction, with its type and machine, and its product, with
                        // group and material, are fetched one query at a time without tracking.
                        // They are attached so the filter below can read TreatmentId and IsDeleted
                        // in memory.
                        foreach (var productTransactionRow in productionOrderRow.ProductTransactionRows)
                        {
                            productTransactionRow.ProductTransaction = dbContext.ProductTransactions.Include(nameof(Database.ProductTransaction.TransactionType))
                                                                                                    .Include(nameof(Database.ProductTransaction.Machine))
                                                                                                    .Where(x => x.Id == productTransactionRow.ProductTransactionId)
                                                                                                    .AsNoTracking()
                                                                                                    .FirstOrDefault();
                            productTransactionRow.Product = dbContext.Products.Include(nameof(Database.Product.ProductGroup))
                                                                              .Include(nameof(Database.Product.ProductGroup) + "." + nameof(Database.ProductGroup.Material))
                                                                              .Where(x => x.Id == productTransactionRow.ProductId)
                                                                              .AsNoTracking()
                                                                              .FirstOrDefault();
                        }

                        // The filter runs in memory over the rows loaded above, matching on the
                        // settings-based transformation treatment and the order row's ProductId.
                        var producedRows = productionOrderRow.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == transformationId &&
                                                                                                !x.IsDeleted &&
                                                                                                !x.ProductTransaction.IsDeleted &&
                                                                                                x.ProductId == productionOrderRow.ProductId &&
                                                                                                !x.IsSuspended);
                        if (producedRows.Count() > 0)
                        {
                            producedQuantity += producedRows.Sum(x => x.MainQuantity);
                        }
                    }
                }
            }
            return producedQuantity;
        }

        #region StocksReport

        /// <summary>
        /// UnitMQ times the total of the four nullable deposit stocks; for example UnitMQ 0.5 and a
        /// total of 200 give 100.
        /// </summary>
        public decimal StocksReportTotalDepositsStockMQ
        {
            get { return UnitMQ * StocksReportTotalDepositsStock; }
        }

        /// <summary>
        /// The same UnitMQ scaling applied to a single deposit group, with a null stock counted as
        /// 0; the next three properties follow the same pattern.
        /// </summary>
        public decimal StocksReportInternalDepositsStockMQ
        {
            get { return UnitMQ * (StocksReportInternalDepositsStock ?? 0); }
        }

        public decimal StocksReportExternalDepositsStockMQ
        {
            get { return UnitMQ * (StocksReportExternalDepositsStock ?? 0); }
        }

        public decimal StocksReportQualityDepositsStockMQ
        {
            get { return UnitMQ * (StocksReportQualityDepositsStock ?? 0); }
        }

        public decimal StocksReportSubContractorDepositsStockMQ
        {
            get { return UnitMQ * (StocksReportSubContractorDepositsStock ?? 0); }
        }

        /// <summary>
        /// Every read opens a new context and queries the database again, and the result is stored
        /// in _stocksReportProducedQuantity before being returned. It counts rows of this order row
        /// and product whose transaction type is inbound or transformation and not of the deposit
        /// account type. Quantities are summed with their sign. The value is 0, never null, when no
        /// row matches.
        /// </summary>
        public decimal? StocksReportProducedQuantity
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var currentLines = dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.ProductTransaction))
                                                                       .Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransactionRow.ProductTransaction.TransactionType))
                                                                       .Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransactionRow.ProductTransaction.Deposit))
                                                                       .Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransactionRow.ProductTransaction.HolderDeposit))
                                                                       .Where(x => !x.IsDeleted &&
                                                                                   !x.ProductTransaction.IsDeleted &&
                                                                                   x.ProductionOrderRowId == Entity.Id &&
                                                                                   x.ProductId == Entity.ProductId &&
                                                                                   x.ProductTransaction.TransactionType.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId &&
                                                                                   (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId || 
                                                                                   x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId));
                    
                    // A row is dated by the transaction's IssueDate when present and by
                    // DocumentDate otherwise; rows dated after SituationAtDate are left out, and
                    // rows on that date are kept.
                    if (SituationAtDate != null)
                    {
                        currentLines = currentLines.Where(x => (x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate)
                                                                || (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate));
                    }
                    
                    // Management wins over fiscal; with neither flag set, rows of every management
                    // and fiscal kind are counted.
                    if (IsManagement)
                    {
                        currentLines = currentLines.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    }
                    else if (IsFiscal)
                    {
                        currentLines = currentLines.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal);
                    }

                    _stocksReportProducedQuantity = 0;

                    if (currentLines.Any())
                    {
                        // Sum is only called after Any, so the stored value stays at the 0 set
                        // just above when nothing matches.
                        _stocksReportProducedQuantity = currentLines.Sum(x => x.MainQuantity);
                    }
                }

                return _stocksReportProducedQuantity;
            }
        }

        /// <summary>
        /// Unlike the sum above, this returns the matching rows themselves with their transaction
        /// included, re-queried on every read. It keeps transformation rows, and inbound rows whose
        /// type uses the supplier account type. Types with a third-party treatment or the deposit
        /// account type are excluded, and only rows with positive MainQuantity are kept.
        /// </summary>
        public List<ProductTransactionRow> StocksProducedQuantity
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var currentLines = dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.ProductTransaction))
                                                                       .Where(x => !x.IsDeleted &&
                                                                                   !x.ProductTransaction.IsDeleted &&
                                                                                   x.ProductionOrderRowId == Entity.Id &&
                                                                                   x.ProductId == Entity.ProductId)
                                                                       .Where(x => x.ProductTransaction.TransactionType.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId)
                                                                       .Where(x => x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == null)
                                                                       .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId ||
                                                                                   (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId));

                    if (SituationAtDate != null)
                    {
                        currentLines = currentLines.Where(x => (x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate)
                                                                || (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate));
                    }

                    if (IsManagement)
                    {
                        // Under management, subcontractor-production types are kept whatever their
                        // management id. Other types are kept only when they are managed and have
                        // no subcontractor treatment.
                        currentLines = currentLines.Where(x => x.ProductTransaction.TransactionType.SubcontractorTreatmentId == DynaTransactionTypeModel.SubcontractorProductionId ||
                                                              (x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId && x.ProductTransaction.TransactionType.SubcontractorTreatmentId == null));
                    }
                    else if (IsFiscal)
                    {
                        currentLines = currentLines.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != DynaTransactionTypeModel.NotFiscalIsFiscalId);
                    }

                    _stocksProducedQuantity = currentLines.Where(x => x.MainQuantity > 0).ToList();
                }

                return _stocksProducedQuantity;
            }
        }

        /// <summary>
        /// Sums shipped quantity for this row's product from outbound transactions that are not of
        /// the deposit account type. A row counts when it is tied directly to this order row. It
        /// also counts when its delivery's sales order is locked and that order has this production
        /// order row at the same row number as the delivered sales order row.
        /// </summary>
        public decimal? StocksReportShippingQuantity
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var currentLines = dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.ProductTransaction))
                                                                       .Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransactionRow.ProductTransaction.TransactionType))
                                                                       .Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransactionRow.ProductTransaction.Deposit))
                                                                       .Include(nameof(ProductTransactionRow.ProductTransaction) + "." + nameof(ProductTransactionRow.ProductTransaction.HolderDeposit))
                                                                       .Where(x => !x.IsDeleted &&
                                                                                   !x.ProductTransaction.IsDeleted &&
                                                                                   x.ProductId == Entity.ProductId &&
                                                                                   (x.ProductionOrderRowId == Entity.Id || (x.DeliveryId != null && x.Delivery.SalesOrderRow.Order.IsLocked && x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == Entity.Id))) &&
                                                                                   x.ProductTransaction.TransactionType.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId &&
                                                                                   x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);

                    // Same date rule as the produced quantity: IssueDate when present, otherwise
                    // DocumentDate, inclusive of SituationAtDate.
                    if (SituationAtDate != null)
                    {
                        currentLines = currentLines.Where(x => (x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate)
                                                                || (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate));
                    }

                    if (IsManagement)
                    {
                        currentLines = currentLines.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    }
                    else if (IsFiscal)
                    {
                        currentLines = currentLines.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal);
                    }

                    _stocksReportShippingQuantity = 0;

                    if (currentLines.Any())
                    {
                        // Outbound quantities are summed as absolute values, so rows of -40 and
                        // -60 give 100.
                        _stocksReportShippingQuantity = currentLines.Sum(x => Math.Abs(x.MainQuantity));
                    }
                }

                return _stocksReportShippingQuantity;
            }
        }

        #region Grid Stocks

        /// <summary>
        /// Adds the four nullable deposit stocks with null counted as 0; for example 10, null, 5
        /// and null give 15.
        /// </summary>
        public decimal StocksReportTotalDepositsStock
        {
            get { return ((StocksReportInternalDepositsStock ?? 0) + 
                         (StocksReportExternalDepositsStock ?? 0) + 
                         (StocksReportQualityDepositsStock ?? 0) + 
                         (StocksReportSubContractorDepositsStock ?? 0)); }
        }

        /// <summary>
        /// Calls StocksReportGetStock once per deposit type field with a null second argument and
        /// sums the four results, instead of reading the nullable stock properties that the total
        /// above uses.
        /// </summary>
        public decimal StocksReportAllDepositsStock
        {
            get { return StocksReportGetStock(depositInternalTypeId, null) + 
                         StocksReportGetStock(depositExternalTypeId, null) + 
                         StocksReportGetStock(depositQualityTypeId, null) + 
                         StocksReportGetStock(depositSubcontractorWorkTypeId, null); }
        }

        #endregion

        #endregion
    }
}
