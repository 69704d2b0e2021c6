/*
 * Drives a two-scan inbound of paper rolls into an inbound product transaction. A scan arrives
 * through ScannedSscc, either bound directly or, in manual mode, typed and confirmed by a command,
 * and its setter runs BeforeScan and then OnScannedSscc. ParseScanAndLoad holds an 18-character
 * scan in CurrentProductInformations and a 14-character scan in CurrentSscc. Once both are held,
 * it builds a pallet, checks it against the transaction and an optional purchase order row, and
 * saves it through _saveData. On success the header callback receives the saved row id and the
 * pallet counter is refreshed.
 */
using Notification.Wpf;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions
{
    using global::DynaConnect.UniversalRollInformations;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Database;
    using ERP.Database.DynaSearchs;
    using ERP.Domain;
    using ERP.Domain.ComboBoxItems;
    using ERP.Domain.Components;
    using ERP.Domain.Components.NotificationAlert;
    using static ERP.Domain.DatabaseContextManager;
    using ERP.Domain.Extensions;
    using ERP.Domain.Utilities.MathExtensions;
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    public class DynaInboundProductTransactionUniversalRollInboundViewModel : Base.BaseViewModel
    {
        #region Properties

        #region Search Lists

        /// <summary>
        /// Built on first read only, so the filters below use the supplier, transaction type and
        /// product groups as they stand at that moment.
        /// </summary>
        private ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        public ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    // The id is wrapped in commas so it matches one whole entry of the
                    // comma-separated OrderReasonTransactionTypeIds, e.g. ",5," matches ",3,5,"
                    // but not ",15,".
                    var transactionTypeId = "," + this.ProductTransactionModel.Entity.TransactionTypeId + ",";
                    _purchaseOrderRowsSearchListViewModel = new ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel(this.Window);

                    // The supplier filter is added only when the transaction already has a
                    // supplier; otherwise rows of every supplier are offered.
                    if (this.ProductTransactionModel.Entity.SupplierId.IsNullOrZero() == false)
                    {
                        _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId == this.ProductTransactionModel.Entity.SupplierId);
                    }

                    // A null type list means the purchase order row accepts any transaction type.
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.OrderReasonTransactionTypeIds.Contains(transactionTypeId) || x.OrderReasonTransactionTypeIds == null);

                    var paperRolls = new[] { ProductGroupProductTypes.PaperRoll, ProductGroupProductTypes.CutPaperRoll, ProductGroupProductTypes.PrintedPaperRoll }.ToList();
                    // Descriptions of non-deleted product groups whose material is a paper, cut or
                    // printed roll; purchase order rows are matched on this description, not on an
                    // id.
                    var productGroups = this.DbContext.ProductGroups.Where(x => paperRolls.Contains(x.Material.ProductTypeId) && x.IsDeleted == false).Select(x => x.Description).ToList();
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => productGroups.Contains(x.ProductGroupDescription));
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsClosed == false);
                }

                return _purchaseOrderRowsSearchListViewModel;
            }
        }


        #endregion Search Lists

        #region Commands

        private DelegateCommand _confirmTemporaryScannedSsccCommand;
        public DelegateCommand ConfirmTemporaryScannedSsccCommand
        {
            get
            {
                if (_confirmTemporaryScannedSsccCommand == null)
                {
                    // Manual mode only. The typed text is copied into ScannedSscc, which starts
                    // the same processing as a scanner read, and the input box is then emptied for
                    // the next entry.
                    _confirmTemporaryScannedSsccCommand = new DelegateCommand(param =>
                    {
                        if (this.IsManualMode == false)
                        {
                            return;
                        }

                        if (string.IsNullOrEmpty(this.TemporaryScannedSscc))
                        {
                            return;
                        }

                        this.ScannedSscc = this.TemporaryScannedSscc;
                        this.TemporaryScannedSscc = string.Empty;
                    });
                }

                return _confirmTemporaryScannedSsccCommand;
            }
        }

        #endregion Commands

        private bool _isManualMode;
        public bool IsManualMode
        {
            get => this._isManualMode;
            set
            {
                this._isManualMode = value;
                // Every switch of mode discards any half-typed manual entry.
                this.TemporaryScannedSscc = null;
                NotifyPropertyChanged(nameof(IsManualMode));
            }
        }

        private string _scannedSscc;
        public string ScannedSscc
        {
            get => _scannedSscc;
            set
            {
                this._scannedSscc = value;

                // Only a non-empty value starts processing, so resetting the property to empty
                // after a scan does not trigger another pass.
                if (string.IsNullOrEmpty(this.ScannedSscc) == false)
                {
                    this.BeforeScan.Invoke();
                    this.OnScannedSscc();
                }
                NotifyPropertyChanged(nameof(ScannedSscc));
            }
        }

        private string _temporaryScannedSscc;
        public string TemporaryScannedSscc
        {
            get => this._temporaryScannedSscc;
            set
            {
                this._temporaryScannedSscc = value;
                NotifyPropertyChanged(nameof(TemporaryScannedSscc));
            }
        }

        private int? _purchaseOrderRowId;
        public int? PurchaseOrderRowId
        {
            get => this._purchaseOrderRowId;
            set
            {
                this._purchaseOrderRowId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowId));
            }
        }

        private string _currentProductInformations;
        public string CurrentProductInformations
        {
            get => this._currentProductInformations;
            set
            {
                this._currentProductInformations = value;
                NotifyPropertyChanged(nameof(CurrentProductInformations));
            }
        }

        private string _currentSscc;
        public string CurrentSscc
        {
            get => this._currentSscc;
            set
            {
                this._currentSscc = value;
                NotifyPropertyChanged(nameof(CurrentSscc));
            }
        }

        /// <summary>
        /// Runs as async void from the ScannedSscc setter, so callers neither wait for it nor see
        /// its exceptions.
        /// </summary>
        public async void OnScannedSscc()
        {
            var (parseSucess, rowId) = await ParseScanAndLoad(this._scannedSscc);

            if (parseSucess)
            {
                // The callback and the counter refresh run on the UI thread. The task from
                // TryCallHeaderCallback is not awaited inside Invoke.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    this.TryCallHeaderCallback(rowId);
                    this.NotifyPropertyChanged(nameof(CounterRowPallet));
                });
            }

            // Empties the scan field after every attempt, whether it succeeded or not.
            this.ScannedSscc = string.Empty;

            // Both values are still set only when a paired attempt failed after both scans were
            // stored (duplicate pallet, parse error, wrong purchase order). They are then dropped
            // so the next pair starts fresh. A single pending scan is kept to wait for its
            // partner.
            if(string.IsNullOrEmpty(this.CurrentSscc) == false && string.IsNullOrEmpty(this.CurrentProductInformations) == false)
            {
                this.CurrentSscc = string.Empty;
                this.CurrentProductInformations = string.Empty;
            }
        }

        public int CounterRowPallet
        {
            // Sums UdcNumber over non-deleted rows whose model is in load mode; DefaultIfEmpty(0)
            // yields 0 when no row qualifies.
            get => ProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.IsDeleted == false).Select(x => new DynaTransformationProductTransactionRowModel(x)).Where(x => x.IsModeLoad.Value).Select(x => x.Entity.UdcNumber).DefaultIfEmpty(0).Sum();
        }

        public DynaInboundProductTransactionModel ProductTransactionModel { get; set; }
        public Action BeforeScan { get; set; }
        #endregion Properties

        /// <summary>
        /// Receives the id of the saved product transaction row after a successful scan pair.
        /// </summary>
        public Func<int, Task> HeaderCallback { get; set; }

        public DynaInboundProductTransactionUniversalRollInboundViewModel(ErpDatabaseContainer dbContext, DynaInboundProductTransactionModel productTransactionModel, Func<int, Task> headerCallback, Action beforeScan) : base(true)
        {
            this.DbContext = dbContext;
            this.HeaderCallback = headerCallback;
            this.ProductTransactionModel = productTransactionModel;
            this.BeforeScan = beforeScan;
        }

        public async Task TryCallHeaderCallback(int productTransactionRowId)
        {
            // Skipped when no callback is set or the save produced row id 0.
            if (this.HeaderCallback != null && productTransactionRowId != 0)
            {
                await this.HeaderCallback(productTransactionRowId);
            }
        }

        /// <summary>
        /// Returns (success, row id). A lone first scan returns (false, 0) and stays stored until
        /// the second scan arrives. For example, an 18-character scan followed by a 14-character
        /// scan saves on the second call.
        /// </summary>
        public async Task<(bool, int)> ParseScanAndLoad(string sscc)
        {
            // A second 18-character scan while one is already held is rejected with an error
            // notification, and the held value is kept.
            if (sscc.Length == 18)
            {
                if (string.IsNullOrEmpty(this.CurrentProductInformations))
                {
                    this.CurrentProductInformations = sscc;
                }
                else
                {
                    NotificationAlertManager.Send(string.Empty, "SSCC", NotificationType.Error);
                    return (false, 0);
                }
            }
            // A second 14-character scan while one is held is rejected without a notification.
            // Scans of any other length store nothing and end in (false, 0).
            if (sscc.Length == 14)
            {
                if (string.IsNullOrEmpty(this.CurrentSscc))
                {
                    this.CurrentSscc = sscc;
                }
                else
                {
                    return (false, 0);
                }
            }

            // 1 + 2 SCAN
            if (string.IsNullOrEmpty(this.CurrentSscc) == false && string.IsNullOrEmpty(this.CurrentProductInformations) == false)
            {
                // BUILD UNIVERSAL ROOL
                var pallet = UniversalRollInformations.Parse(this.DbContext, this.CurrentSscc, this.CurrentProductInformations, out var _, out var _, out var _, out var _, out var _, out var _, out var ex);

                // The pallet's SSCC is compared with pallets already linked, through non-deleted
                // link records, to non-deleted rows of this transaction, so the same pallet is not
                // received twice.
                if (pallet != null)
                {
                    var palletSscc = pallet.Sscc;
                    var any = this.ProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.IsDeleted == false).SelectMany(x => x.ProductTransactionRowPallets).Where(x => x.IsDeleted == false).Select(x => x.Pallet).Where(x => x.Sscc == palletSscc).Any();

                    if (any)
                    {
                        NotificationAlertManager.Send(string.Empty, "Sscc -> " + palletSscc, 10, NotificationType.Information);
                        return (false, 0);
                    }
                }

                // Parse reports failure through ex. That check comes after the duplicate check, so
                // a found duplicate is reported first.
                if (string.IsNullOrEmpty(ex) == false)
                {
                    NotificationAlertManager.Send(string.Empty, ex, 10, NotificationType.Error);
                    return (false, 0);

                }

                // Stays 0 when no purchase order row is selected or the row is not found in the
                // search database.
                var pendingQuantity = 0M;

                if (PurchaseOrderRowId.IsNullOrZero() == false)
                {
                    using (var context = new DynaSearchsDbContext(ConnectionStringsManager.SelectedDynaSearchsConnectionString))
                    {
                        var purchaseOrderRowDynaSearchItemModel = context.Set<ERP.Database.DynaSearchs.PurchaseOrderRowDynaSearchItem>().Where(x => x.Id == this.PurchaseOrderRowId).FirstOrDefault();
                        if (purchaseOrderRowDynaSearchItemModel != null)
                        {
                            // A pallet whose product differs from the selected purchase order row
                            // is refused. The selection is cleared so the user must pick a row
                            // again.
                            if (purchaseOrderRowDynaSearchItemModel.ProductId != pallet.ProductId)
                            {
                                NotificationAlertManager.Send(string.Empty, "Wrong PurchaseOrder -> " + purchaseOrderRowDynaSearchItemModel.PurchaseOrderDocumentNumber + " Product " + purchaseOrderRowDynaSearchItemModel.ProductCode, 10, NotificationType.Error);
                                this.PurchaseOrderRowId = null;
                                return (false, 0);
                            }
                            // Quantity still open on the order, e.g. MainQuantity 1000 minus
                            // Delivered 600 gives 400.
                            pendingQuantity = purchaseOrderRowDynaSearchItemModel.MainQuantity - purchaseOrderRowDynaSearchItemModel.Delivered;
                        }
                    }
                }

                var (dataIsSaved, productTransactionRowId) = await this._saveData(this.DbContext, pallet, this.PurchaseOrderRowId, pendingQuantity);

                if (dataIsSaved == false)
                {
                    NotificationAlertManager.Send(string.Empty, "Error", NotificationType.Error);
                }

                // Cleared after every save attempt, even a failed one, so the next pair of scans
                // starts empty.
                this.CurrentProductInformations = null;
                this.CurrentSscc = null;

                return (dataIsSaved, productTransactionRowId);
            }

            return (false, 0);
        }

        private async Task<(bool, int)> _saveData(ErpDatabaseContainer dbContext, Pallet pallet, int? purchaseOrderRowId, decimal unevadedQuantity)
        {
            // Uses the deposit's default inbound location. A missing deposit or a null default
            // becomes 0 through GetValueOrDefault.
            var defaultLocationId = dbContext.Deposits.Where(x => x.Id == this.ProductTransactionModel.Entity.DepositId).Select(x => x.DefaultInboundLocationId).FirstOrDefault().GetValueOrDefault();
            
            if(((int?)defaultLocationId).IsNullOrZero())
            {
                // Fallback is the first non-deleted location of the deposit in query order, or 0
                // if the deposit has none.
                defaultLocationId = dbContext.DepositLocations.Where(x => x.DepositId == this.ProductTransactionModel.Entity.DepositId && x.IsDeleted == false).Select(x => x.Id).FirstOrDefault();
            }

            var productTransactionRow = await UniversalRollInformations.GetProductTransactionRow(this.ProductTransactionModel.Entity, pallet.ProductId, dbContext, purchaseOrderRowId);

            // With no current session the location change is recorded with user id 0.
            pallet.ChangeLocation(defaultLocationId, SessionHandler.CurrentSession?.UserId ?? 0);
            pallet.AddToTransformation(productTransactionRow, dbContext);
            // Set after AddToTransformation, so they take whatever MainQuantity and ValuePerUnit
            // hold once the pallet is added.
            productTransactionRow.InvoiceQuantity = productTransactionRow.MainQuantity;
            productTransactionRow.InvoiceValuePerUnit = productTransactionRow.ValuePerUnit;

            pallet.InboundProductTransactionRow = productTransactionRow;

            if (purchaseOrderRowId.IsNullOrZero() == false)
            {
                productTransactionRow.PurchaseOrderRowId = purchaseOrderRowId;

                // Closes the row once this pallet covers the open quantity. For example, with 400
                // pending, a 450 pallet closes it and a 300 pallet does not.
                if (pallet.Quantity >= unevadedQuantity)
                {
                    productTransactionRow.IsClosed = true;
                }
            }

            using (var productTransactionRowModel = new DynaInboundProductTransactionRowModel(productTransactionRow))
            {
                var productTransactionRowId = productTransactionRowModel.Save(dbContext);
                // Success means Save returned a non-null value; the row id comes from the entity
                // itself after the save.
                return (productTransactionRowId != null, productTransactionRow.Id);
            }
        }
    }

}
