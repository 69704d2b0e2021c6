/*
 * Loads the pallets of one production order row that are neither deleted nor ghost-produced, and
 * offers commands that call DownloadManually on all of them or on one of them. LoadPallets, Manage
 * and Unload share one pattern. If a previous operation's token is still recorded, they cancel and
 * drop its token source. They then set IsLoading through the main window's dispatcher, pause 200
 * ms, and run the database work with Task.Run. Manage can first offer to close the production
 * order row and its matching sales order row, and it reloads the list afterwards; Unload does not
 * reload.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Domain;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.GhostProductionManager
{
    /// <summary>
    /// ViewModel for ProductionOrderRow Production Manager functionality
    /// Handles loading pallets, managing ghost production and batch operations
    /// </summary>
    public class ProductionOrderRowProductionManagerViewModel : Base.BaseViewModel
    {
        #region private members ===============================================================================================================
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private int _productionOrderRowId;
        private ObservableCollection<PalletItem> _pallets;
        private DelegateCommand _manageCommand;
        private DelegateCommand _unloadCommand;

        #endregion

        #region public members ===============================================================================================================
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // LoadPallets, Manage and Unload cancel, dispose and null the field, so this check
                // hands the next reader a new, uncancelled source instead of the disposed one.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// Every assignment in this class goes through the main window's dispatcher and happens
        /// only when Application.Current.MainWindow exists; without a main window the value never
        /// changes.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public int ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }
        #endregion =====================================================================================================================================

        #region data collections =============================================================================================================================
        /// <summary>
        /// All pallets - used in forms and operations
        /// </summary>
        public ObservableCollection<PalletItem> Pallets
        {
            // Read-only and created once, so bindings keep the same instance; LoadPallets clears
            // and refills it rather than replacing it.
            get { if (_pallets == null) { _pallets = new ObservableCollection<PalletItem>(); } return _pallets; }
        }
        #endregion =====================================================================================================================================

        #region public Commands
        /// <summary>
        /// Command for managing pallets (ghost production and splitting)
        /// </summary>
        public DelegateCommand ManageCommand
        {
            get
            {
                if (_manageCommand == null)
                {
                    // Manage runs with showDialog true, and its returned task is not awaited, so
                    // failures surface only through Manage's own catch.
                    _manageCommand = new DelegateCommand(param => Manage());
                }
                return _manageCommand;
            }
        }

        /// <summary>
        /// Command for unloading a pallet
        /// </summary>
        public DelegateCommand UnloadCommand
        {
            get
            {
                if (_unloadCommand == null)
                {
                    // The parameter is cast to a database Pallet for both execute and can-execute.
                    // A null parameter makes CanUnload return false. Unload's task is not awaited.
                    _unloadCommand = new DelegateCommand(param => Unload((Pallet)param), param => CanUnload((Pallet)param));
                }
                return _unloadCommand;
            }
        }
        #endregion =====================================================================================================================================

        #region private members
        /// <summary>
        /// CancellationToken.None means no operation is recorded as running. The three operations
        /// cancel the current source only when this holds another token, and they reset it to None
        /// only after success, so after a failure the next call cancels and replaces the source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        #endregion

        #region overrides =======================================================================================================================================
        /// <summary>
        /// Constructor for ProductionManager ViewModel
        /// </summary>
        public ProductionOrderRowProductionManagerViewModel(int productionOrderRowId, bool loadPallets = true) : base(true)
        {
            // Set before loading so that GetPallets filters on this row.
            ProductionOrderRowId = productionOrderRowId;

            if (loadPallets)
            {
                // Not awaited: the constructor returns while the pause and query continue. With
                // loadPallets false, Pallets stays empty until LoadPallets is called.
                LoadPallets();
            }
        }

        /// <summary>
        /// Called on each validation tick to update canBeExecuted of commands
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            //Notify pallet commands
            UnloadCommand.RaiseCanExecuteChanged();

            // Raising CanExecuteChanged on each tick makes the unload button re-query CanUnload,
            // so a change in a pallet's HasBeenDownloaded is picked up on the next tick.
            return base.OnValidationTickElapsed();
        }
        #endregion =====================================================================================================================================

        #region loading =======================================================================================================================================
        /// <summary>
        /// Main async method to load all data for ghost production management
        /// </summary>
        public async Task LoadPallets()
        {
            // Cancel any existing loading operations
            if (_currentCancellationToken != CancellationToken.None)
            {
                // Example: a second LoadPallets arriving while the first awaits its query cancels
                // the first call's source here and gets a new one. When the first call resumes,
                // its captured token reports cancellation and it returns before adding anything,
                // so only the second call fills Pallets and resets IsLoading.
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }

            // Clear existing data
            this.Pallets.Clear();

            // Show loading state
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            // Set current cancellation token
            _currentCancellationToken = this.CancellationTokenSource.Token;
            // Copied to a local so the check after the await tests this call's token, not whatever
            // a later call has stored in the field.
            var token = _currentCancellationToken;

            // During this pause the field already holds this call's token, so a call arriving now
            // cancels this load.
            await Task.Delay(200);

            try
            {
                // Load data in background thread
                var pallets = await _loadPallets(token);
                // GetPallets never reads the token, so cancellation cannot stop a running query;
                // this check only throws away the stale results.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Add results to collections
                foreach (var pallet in pallets)
                {
                    // The collection was cleared before the pause, so it is filled only from this
                    // query's results.
                    this.Pallets.Add(pallet);
                }

                // Clear cancellation token since loading completed successfully
                _currentCancellationToken = CancellationToken.None;

                // Update UI on main thread
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        // Pallets is the same instance as before; this extra notification prompts
                        // bindings to re-read it after the items were added.
                        NotifyPropertyChanged("Pallets");
                    });
                }
            }
            catch (Exception)
            {
                // Handle loading errors
                if (Application.Current.MainWindow != null)
                {
                    // The error is swallowed here. Pallets stays empty from the earlier Clear, the
                    // token stays recorded, and no message is shown.
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Background task to load pallets data for a specific ProductionOrderRow
        /// </summary>
        private async Task<List<PalletItem>> _loadPallets(CancellationToken _currentCancellationToken)
        {
            // The token only keeps Task.Run from starting the query if it is already cancelled; in
            // that case the await throws and LoadPallets' catch handles it.
            var palletsResult = await Task.Run(() => this.GetPallets(), _currentCancellationToken);
            return palletsResult;
        }

        /// <summary>
        /// Synchronous method to get pallets for a specific ProductionOrderRow
        /// </summary>
        public List<PalletItem> GetPallets()
        {
            // Uses its own context, which is disposed when this block ends, so the returned Pallet
            // entities do not come from the shared DbContext that Manage and Unload later pass to
            // DownloadManually.
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Example: for a row with a deleted pallet, a ghost-produced pallet and one that
                // is neither, only the third is returned. The first ToList runs the query, so
                // PalletItem is constructed in memory.
                var list = db.Pallets
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.ProductionOrderRowId == ProductionOrderRowId)
                    .Where(x => !x.IsGhostProduced)
                    .ToList()
                    .Select(x => new PalletItem(x))
                    .ToList();

                return list;
            }
        }
        #endregion

        #region Manage data logic ===================================================================================================================================
        /// <summary>
        /// Validates and closes any open Rows linked to ProductionOrderRow
        /// </summary>
        /// <returns></returns>
        private async Task _closeOpenRows()
        {
            // Uses the view model's shared DbContext, so the later SaveChanges writes every
            // pending change tracked in that context, not only these rows.
            var productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.Id == ProductionOrderRowId && !x.IsDeleted).FirstOrDefault();

            if (productionOrderRow != null)
            {
                // The sales order row is matched by comparing SalesOrderId with the production
                // row's ProductionOrderId and by equal RowNumber. With no match, salesOrderRow is
                // null and only the production row decides whether to ask.
                var salesOrderRow = DbContext.SalesOrderRows.Where(x => x.SalesOrderId == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber && !x.IsDeleted).FirstOrDefault();

                // Example: a closed production row with an open sales row asks the question; a
                // closed production row with no matching sales row asks nothing.
                if (!productionOrderRow.IsClosed || (salesOrderRow != null && !salesOrderRow.IsClosed))
                {
                    var dialogSettings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    };
                    // Without a yes answer nothing is closed, and Manage still goes on to download
                    // the pallets.
                    var result = await DialogManager.ShowMessageAsync((MetroWindow)this.Window, App.Resources.GetByKey("Dialogs.ConfirmCloseProdSalesRows.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                    if (result == MessageDialogResult.Affirmative)
                    {
                        await Task.Run(() =>
                        {
                            // The production row is closed through ProductionOrderRowModel, while
                            // the sales row only gets its flag set; both changes are stored by the
                            // single SaveChanges below.
                            if(!productionOrderRow.IsClosed) { Models.ProductionOrderRowModel.SetProductionOrderRowIsClosed(DbContext, productionOrderRow, true); }

                            if(salesOrderRow != null && !salesOrderRow.IsClosed) { salesOrderRow.IsClosed = true; }

                            DbContext.SaveChanges();
                        });
                    }
                }
            }
        }
        #endregion

        #region manual downloading =======================================================================================================================
        /// <summary>
        /// Commands a ghost production for ProductionOrder
        /// </summary>
        /// <param name="showDialog"></param>
        /// <returns></returns>
        public async Task Manage(bool showDialog = true)
        {
            // Cancel any existing loading operations
            if (_currentCancellationToken != CancellationToken.None)
            {
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }

            // Show loading state
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            // Unlike LoadPallets, the token is recorded only after this pause, so a call arriving
            // during the pause still sees the previous value.
            await Task.Delay(200);

            // Set current cancellation token
            _currentCancellationToken = this.CancellationTokenSource.Token;

            try
            {
                // Passing false skips the close prompt and goes straight to the downloads.
                if (showDialog) { await _closeOpenRows(); }

                // Download pallets in background thread
                await Task.Run(() =>
                {
                    // Iterates the list as last loaded. If one pallet throws, the loop stops,
                    // later pallets are not processed, and the exception reaches the catch below.
                    foreach (var pallet in this.Pallets)
                    {
                        pallet.Pallet.DownloadManually(DbContext);
                    }
                });

                // Clear cancellation token since downloading completed successfully
                _currentCancellationToken = CancellationToken.None;

                // Reload data
                await LoadPallets();

                // Update UI on main thread
                if (Application.Current.MainWindow != null)
                {
                    // LoadPallets has already cleared IsLoading when a main window exists; this
                    // sets it to false once more after the reload.
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception ex)
            {
                // Handle loading errors
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }

                // Without a window (rows produced in bulk from the production manager) the error is
                // not shown here.
                if (this.Window != null)
                {
                    // Only the exception's message is shown, with an empty title. The reload below
                    // then re-queries the list, so it reflects the database after the partial run.
                    await DialogManager.ShowMessageAsync((MetroWindow)this.Window, ex.Message, string.Empty);
                }

                // Reload data
                await LoadPallets();
            }
        }
        #endregion

        #region Unloading pallet =====================================================================================================
        /// <summary>
        /// determines if pallet can be unloaded
        /// </summary>
        /// <param name="pallet"></param>
        /// <returns></returns>
        private bool CanUnload(ERP.Database.Pallet pallet)
        {
            if (pallet == null) { return false; }

            // Example: a pallet with HasBeenDownloaded true disables the command, and one with
            // false enables it.
            return !pallet.HasBeenDownloaded;
        }

        /// <summary>
        /// Unloads pallet
        /// </summary>
        /// <param name="pallet"></param>
        /// <returns></returns>
        private async Task Unload(ERP.Database.Pallet pallet)
        {
            // Cancel any existing loading operations
            if (_currentCancellationToken != CancellationToken.None)
            {
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }

            // Show loading state
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            // Set current cancellation token
            _currentCancellationToken = this.CancellationTokenSource.Token;

            try
            {
                // Download pallet in background thread
                await Task.Run(() =>
                {
                    // Unlike Manage, Unload does not reload Pallets afterwards. The button's
                    // enabled state changes only when the next validation tick re-evaluates
                    // CanUnload.
                    pallet.DownloadManually(DbContext);
                });

                // Clear cancellation token since downloading completed successfully
                _currentCancellationToken = CancellationToken.None;

                // Update UI on main thread
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception ex)
            {
                // Handle loading errors
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }

                // The message is shown in this.Window on each failure, and the list is not
                // reloaded.
                await DialogManager.ShowMessageAsync((MetroWindow)this.Window, ex.Message, string.Empty);
            }
        }
        #endregion



    }
}
