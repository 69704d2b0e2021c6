/*
 * Lists the open rows of one purchase order and lets the user pick quantities to add to an inbound
 * product transaction in one go. The constructor starts an async load that reads matching order
 * rows from the views database, then works out each row's evaded and unevaded amounts from
 * existing transaction rows in a second context. Save turns every item with a nonzero quantity
 * into a new transaction row through the shared DbContext. It then reloads the source list's rows
 * and closes the window. Each validation tick re-checks whether Save is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.Properties;
using Notification.Wpf;

namespace ERP.Core.ViewModels
{
    internal class DynaInboundNoUDCPurchaseOrderRowsBulkAddViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;
        /// <summary>
        /// Created on first access; CanSave decides whether it is enabled, and
        /// OnValidationTickElapsed asks for that to be re-checked.
        /// </summary>
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand((param) => Save(),
            (param) => CanSave()));
        public int PurchaseOrderId { get; set; }
        public DynaInboundProductTransactionModel Model { get; set; }
        public DynaInboundProductTransactionRowsInnerEditableListViewModel SourceInnerEditableListViewModel { get; set; }

        public class InboundNoUDCPurchaseOrderRowsBulkAddItem : BaseViewModel
        {
            private DelegateCommand _copyQuantityCommand;
            public DelegateCommand CopyQuantityCommand => _copyQuantityCommand ?? (_copyQuantityCommand = new DelegateCommand((param) => CopyQuantity()));

            public int PurchaseOrderRowId { get; set; }
            public int ProductId { get; set; }
            public string PurchaseOrderFullName { get; set; }
            public DateTime DocumentDate { get; set; }
            public string ProductCode { get; set; }
            public string Description1 { get; set; }
            public decimal Ordered { get; set; }
            public int? ProductGroupDecimalsNumber { get; set; }
            public decimal Evaded { get; set; }

            private decimal _unevaded;
            public decimal Unevaded
            {
                get => _unevaded;
                set { _unevaded = value; NotifyPropertyChanged(nameof(Unevaded)); }
            }

            private decimal _mainQuantity;
            public decimal MainQuantity
            {
                get => _mainQuantity;
                // Negative input is clamped to 0, and IsClosed is set when the quantity covers
                // what is left: with Unevaded 5, entering 7 gives IsClosed true and 3 gives false.
                // IsClosed is computed only here, so Unevaded must already be set before
                // MainQuantity, as the loader does.
                set { _mainQuantity = value; if (_mainQuantity < 0) _mainQuantity = 0; IsClosed = (_mainQuantity >= Unevaded); NotifyPropertyChanged(nameof(MainQuantity)); }
            }

            private bool _isClosed;
            public bool IsClosed
            {
                get => _isClosed;
                set { _isClosed = value; NotifyPropertyChanged(nameof(IsClosed)); }
            }

            public InboundNoUDCPurchaseOrderRowsBulkAddItem() : base(true)
            {
                
            }

            public void CopyQuantity()
            {
                // Because MainQuantity then equals Unevaded, this also sets IsClosed to true.
                MainQuantity = Unevaded;
            }
        }
        
        /// <summary>
        /// Context passed in by the caller; Save uses it for row numbers, the system status lookup
        /// and saving rows.
        /// </summary>
        public ERP.Database.ErpDatabaseContainer DbContext { get; set; }

        private ObservableCollection<InboundNoUDCPurchaseOrderRowsBulkAddItem> _items;

        public ObservableCollection<InboundNoUDCPurchaseOrderRowsBulkAddItem> Items
        {
            get { return _items ?? (_items = new ObservableCollection<InboundNoUDCPurchaseOrderRowsBulkAddItem>()); }
        }

        
        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        
        public CancellationTokenSource CancellationTokenSource
        {
            get { return _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource()); }
            set { _cancellationTokenSource = value; }
        }
        
        /// <summary>
        /// Not None only while a load is in progress, or after a load failed; InitializeViewModel
        /// checks it to tell whether an earlier load must be cancelled.
        /// </summary>
        CancellationToken _cancellationToken = CancellationToken.None;


        public DynaInboundNoUDCPurchaseOrderRowsBulkAddViewModel(int purchaseOrderId, DynaInboundProductTransactionRowsInnerEditableListViewModel sourceInnerEditableListViewModel, ERP.Database.ErpDatabaseContainer dbContext) : base(true)
        {
            PurchaseOrderId = purchaseOrderId;
            Model = sourceInnerEditableListViewModel.InboundProductTransactionModel;
            DbContext = dbContext;
            SourceInnerEditableListViewModel = sourceInnerEditableListViewModel;
            InitializeViewModel();
        }

        public override Task OnValidationTickElapsed()
        {
            SaveCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        
        public async void InitializeViewModel()
        {
            // An earlier load has not reached its success path, so its source is cancelled and
            // disposed. The backing field is nulled so that the property getter creates a fresh
            // source.
            if (_cancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            await UpdateIsLoading(true);

            await Task.Delay(200);

            // The token is taken only after the delay, from the source that is current at that
            // moment.
            _cancellationToken = CancellationTokenSource.Token;

            try
            {
                var rows = await _getInboundNoUDCPurchaseOrderRowsBulkAddItems(_cancellationToken);

                foreach (var i in rows)
                {
                    Items.Add(i);
                }

                // Resetting to None marks the load as finished; on the failure path it stays set.
                _cancellationToken = CancellationToken.None;

                await UpdateIsLoading(false);

            }
            catch (Exception e)
            {
                await UpdateIsLoading(false);
            }

            await Task.Delay(100);
        }
        
        /// <summary>
        /// Sets IsLoading on the UI thread through Dispatcher.Invoke, which blocks until it is
        /// done. It does nothing when there is no main window and contains no await, so it
        /// completes synchronously.
        /// </summary>
        public async Task UpdateIsLoading(bool isLoading)
        {

            if (App.Current.MainWindow != null)
                App.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = isLoading; });
            
        }

        private async Task<List<InboundNoUDCPurchaseOrderRowsBulkAddItem>> _getInboundNoUDCPurchaseOrderRowsBulkAddItems(CancellationToken cancellationToken)
        {
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // The flags are read once into locals, so the query below uses them as fixed
                // values.
                var isDepositUDCHandled = Model.Deposit.IsUdcHandled;
                var isTransactionTypeUDCHandled = Model.TransactionTypeModel.Entity.IsUdcHandled;

                // Keeps rows that are not closed, that belong to this order and whose supplier
                // matches the transaction's supplier. Rows whose product group is UDC-handled are
                // dropped only when both the deposit and the transaction type are UDC-handled.
                var rows = await viewsDbContext.PurchaseOrderRowsEditableList
                    .Include(nameof(PurchaseOrderRowItem.PurchaseOrderItem))
                    .Where(x => !x.IsClosed && x.PurchaseOrderItem.SupplierId == Model.Entity.SupplierId)
                    .Where(x => x.PurchaseOrderId == PurchaseOrderId)
                    .Where(x => isDepositUDCHandled && isTransactionTypeUDCHandled ? !x.ProductGroupIsUdcHandled : true)
                    .ToListAsync();

                // The name joins the document number and row number, so DocumentNumber "A100" with
                // RowNumber 2 gives "A100.2". Sorting by date and then this string puts "A100.10"
                // before "A100.2".
                var rowsBulkViewItems = rows.Select(x =>
                    new InboundNoUDCPurchaseOrderRowsBulkAddItem()
                    {
                        PurchaseOrderRowId = x.Id,
                        ProductId = x.ProductId,
                        PurchaseOrderFullName = $"{x.PurchaseOrderItem.DocumentNumber}.{x.RowNumber}",
                        DocumentDate = x.PurchaseOrderItem.DocumentDate,
                        ProductCode = x.ProductCode,
                        Description1 = x.Description1,
                        Ordered = x.MainQuantity,
                        ProductGroupDecimalsNumber = x.ProductGroupDecimalsNumber
                    }).OrderBy(x => x.DocumentDate).ThenBy(x => x.PurchaseOrderFullName).ToList();
                
                // A separate context that lives only for this loop and runs one sum query per
                // item.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                
                    foreach (var item in rowsBulkViewItems)
                    {

                        // Signed total over non-deleted transaction rows that are linked to this
                        // order row and product. Rows with the inbound treatment add their
                        // quantity and every other row subtracts it. DefaultIfEmpty(0) gives an
                        // item with no such rows an Evaded of 0.
                        item.Evaded = await dbContext.ProductTransactionRows.Where(x =>
                                x.PurchaseOrderRowId == item.PurchaseOrderRowId
                                && x.ProductId == item.ProductId
                                && !x.IsDeleted
                            ).Select(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId ? x.MainQuantity : -x.MainQuantity)
                            .DefaultIfEmpty(0)
                            .SumAsync();
                    
                        // Ordered 10 with inbound rows of 4 and 3 and one other row of 2 gives
                        // Evaded 5 and Unevaded 5. Receiving more than was ordered clamps the
                        // result to 0 instead of going negative.
                        item.Unevaded = Math.Max(item.Ordered - item.Evaded, 0);
                        
                        // Defaults to the full remaining amount, so every item starts with
                        // IsClosed true.
                        item.MainQuantity = item.Unevaded;
                    }
                }
                
                return rowsBulkViewItems;
            }
        }

        public bool CanSave()
        {
            // Enabled while at least one item has a quantity to add; items left at 0 are skipped
            // by Save.
            return Items.Any(x => x.MainQuantity != 0);
        }
        
        /// <summary>
        /// Set at the start of Save so that repeated calls return at once; only the catch block
        /// clears it.
        /// </summary>
        private bool _isSaving;


        public async void Save()
        {
            if (_isSaving)
                return;

            _isSaving = true;

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                foreach (var item in Items.Where(x => x.MainQuantity != 0))
                {
                    // The new row points at the current transaction entity and its id and copies
                    // the model's suspended flag.
                    var row = new ProductTransactionRow()
                    {
                        ProductTransaction = Model.Entity,
                        ProductTransactionId = Model.Entity.Id,
                        IsSuspended = Model.IsSuspended
                    };

                    using (DynaInboundProductTransactionRowModel rowModel = new DynaInboundProductTransactionRowModel(row))
                    {
                        rowModel.PurchaseOrderRowId = item.PurchaseOrderRowId;

                        rowModel.MainQuantity = item.MainQuantity;
                        rowModel.Entity.IsClosed = item.IsClosed;

                        // The row number is taken from the shared DbContext before the row is
                        // saved.
                        rowModel.GetNextRowNumber(DbContext);

                        // For these products the row gets the id of the first available,
                        // non-deleted system status. FirstOrDefaultAsync yields 0 when there is
                        // none.
                        if (ProductModel.IsToolOrStereo(item.ProductId))
                        {
                            rowModel.Entity.SystemStatusId = await DbContext.SystemStatus.Where(x => x.IsAvailable && !x.IsDeleted)
                                .Select(x => x.Id).FirstOrDefaultAsync();
                        }

                        // A null id is treated as failure: the user is notified, the window
                        // closes, the cursor is restored and the loop stops. Rows handled in
                        // earlier iterations are not undone here.
                        var rowId = rowModel.Save(DbContext);

                        if (rowId == null)
                        {
                            NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error, "");
                            Window.Close();

                            Mouse.OverrideCursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                
                // Reloads the transaction's row collection in the source list's own context, then
                // clears ModelsList and raises change notification for it.
                SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).Collection(x => x.ProductTransactionRows).Load();
                SourceInnerEditableListViewModel.ModelsList = null;
                
                SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                
                Window.Close();
                

            }
            catch (Exception e)
            {
                // Any exception clears the guard, shows the save error and closes the window. The
                // cursor is then restored below.
                _isSaving = false;

                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error, "");
                Window.Close();
            }
            
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        
    }
}
