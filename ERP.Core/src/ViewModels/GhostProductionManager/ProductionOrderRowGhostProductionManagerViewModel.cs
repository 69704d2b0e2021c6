/*
 * Drives a screen that lists the pallets of one production order row and runs the ghost-production
 * actions on them. Pallets flagged as ghost-produced go into GhostPallets and the rest into
 * Pallets. Both lists are reloaded from fresh database contexts on a worker thread. Five commands
 * call Manage, Unload, UnloadAll, MaterializeGhost and MaterializeAllGhost. Each action follows
 * the same sequence: cancel any in-flight token, set IsLoading on the main window's dispatcher,
 * wait 200 ms, take a new token, do the work on a worker thread, then clear IsLoading. The
 * can-execute checks read IsLoading and both lists, and they block unloading and materializing
 * against each other.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.ViewModels.Settings;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.GhostProductionManager
{
    /// <summary>
    /// Holds the two pallet lists for the row given to the constructor, plus the token and loading
    /// flag shared by every action.
    /// </summary>
    public class ProductionOrderRowGhostProductionManagerViewModel : BaseViewModel
    {
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Creates its source on first read, so setting it to null after cancelling lets the next
        /// read supply a fresh, uncancelled source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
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
        private bool _isLoading;
        /// <summary>
        /// Every can-execute check returns false while this is true. The actions set it only
        /// through the main window's dispatcher, so when there is no main window it keeps its
        /// previous value.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private int _productionOrderRowId;
        /// <summary>
        /// Used as the filter in both database queries, so it must be set before LoadPallets runs,
        /// as the constructor does.
        /// </summary>
        public int ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        private ObservableCollection<GhostPalletItem> _ghostPallets;
        /// <summary>
        /// Holds only pallets with IsGhostProduced true; LoadPallets clears and refills it in place
        /// rather than replacing the instance.
        /// </summary>
        public ObservableCollection<GhostPalletItem> GhostPallets
        {
            get
            {
                if (_ghostPallets == null)
                {
                    _ghostPallets = new ObservableCollection<GhostPalletItem>();
                }

                return _ghostPallets;
            }
        }

        private ObservableCollection<PalletItem> _pallets;
        /// <summary>
        /// Holds the row's non-ghost pallets; CanMaterializeGhost and CanUnloadAll scan it on every
        /// evaluation.
        /// </summary>
        public ObservableCollection<PalletItem> Pallets
        {
            get
            {
                if (_pallets == null)
                {
                    _pallets = new ObservableCollection<PalletItem>();
                }

                return _pallets;

            }
        }

        #region COMMANDS
        private DelegateCommand _manageCommand;
        /// <summary>
        /// Built without a can-execute delegate, unlike the other four commands.
        /// </summary>
        public DelegateCommand ManageCommand
        {
            get
            {
                if (_manageCommand == null)
                {
                    _manageCommand = new DelegateCommand((param) =>
                    {
                        Manage();
                    });
                }

                return _manageCommand;
            }
        }

        private DelegateCommand _unloadAllCommand;
        /// <summary>
        /// Enabled when at least one pallet in Pallets passes CanUnload.
        /// </summary>
        public DelegateCommand UnloadAllCommand
        {
            get
            {
                if(_unloadAllCommand == null)
                {
                    _unloadAllCommand = new DelegateCommand((param) =>
                    {
                        UnloadAll();
                    },
                    (param) =>
                    {
                        return CanUnloadAll();
                    });
                }

                return _unloadAllCommand;
            }
        }

        private DelegateCommand _materializeAllGhostCommand;
        public DelegateCommand MaterializeAllGhostCommand
        {
            get
            {
                if (_materializeAllGhostCommand == null)
                {
                    _materializeAllGhostCommand = new DelegateCommand((param) =>
                    {
                        MaterializeAllGhost();
                    },
                    (param) =>
                    {
                        return CanMaterializeAllGhost();
                    });
                }

                return _materializeAllGhostCommand;
            }
        }

        private DelegateCommand _unloadCommand;
        /// <summary>
        /// Casts the command parameter to Pallet, so a null parameter reaches CanUnload as null and
        /// is refused, while a parameter of another type throws in the cast.
        /// </summary>
        public DelegateCommand UnloadCommand
        {
            get
            {
                if (_unloadCommand == null)
                {
                    _unloadCommand = new DelegateCommand((param) =>
                    {
                        Unload((Pallet)param);
                    },
                    (param) =>
                    {
                        return CanUnload((Pallet)param);
                    });
                }

                return _unloadCommand;
            }
        }
        private DelegateCommand _materializeGhostCommand;
        /// <summary>
        /// Casts the parameter to GhostPalletItem; a null parameter is refused by
        /// CanMaterializeGhost.
        /// </summary>
        public DelegateCommand MaterializeGhostCommand
        {
            get
            {
                if (_materializeGhostCommand == null)
                {
                    _materializeGhostCommand = new DelegateCommand((param) =>
                    {
                        MaterializeGhost((GhostPalletItem)param);
                    },
                    (param) =>
                    {
                        return CanMaterializeGhost((GhostPalletItem)param);
                    });
                }

                return _materializeGhostCommand;
            }
        }
        #endregion

        /// <summary>
        /// Equals CancellationToken.None when no action is between taking its token and finishing.
        /// A later action uses any other value as the sign that the source must be cancelled and
        /// replaced.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// LoadPallets is started but not awaited, so the constructor returns before either list is
        /// filled.
        /// </summary>
        public ProductionOrderRowGhostProductionManagerViewModel(int productionOrderRowId) : base(true)
        {
            ProductionOrderRowId = productionOrderRowId;
            LoadPallets();
        }

        /// <summary>
        /// Re-raises can-execute on all four guarded commands whenever the base class calls this
        /// hook. This is what refreshes buttons after Unload and UnloadAll, which do not reload the
        /// lists themselves.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            MaterializeGhostCommand.RaiseCanExecuteChanged();
            MaterializeAllGhostCommand.RaiseCanExecuteChanged();
            UnloadCommand.RaiseCanExecuteChanged();
            UnloadAllCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }


        /// <summary>
        /// Clears both lists, then fills them in order: ghost pallets first, then ordinary pallets.
        /// Any exception, including cancellation of the worker task, ends in the catch, which only
        /// resets IsLoading. The lists are then left as far as they were filled.
        /// </summary>
        public async Task LoadPallets()
        {
            // A token other than None means another action has not finished. Its source is
            // cancelled, disposed and nulled so that the getter builds a new one below.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            // Clearing before the delay empties the view at once, so can-execute checks see no
            // pallets during the reload.
            Pallets.Clear();
            GhostPallets.Clear();
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            // Reading the property here creates the new source if it was nulled above; otherwise
            // it reuses the existing one.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Passing the token to Task.Run only prevents the query from starting if it is
                // already cancelled. A running query is not interrupted, because GetGhostPallets
                // does not receive the token.
                var loadedGhostPallets = await _loadGhostPallets(_currentCancellationToken);
                foreach (var pallet in loadedGhostPallets)
                {
                    GhostPallets.Add(pallet);
                }

                var loadedPallets = await _loadPallets(_currentCancellationToken);
                foreach (var pallet in loadedPallets)
                {
                    Pallets.Add(pallet);
                }

                // Reset before the UI update so a later action does not cancel a source whose work
                // has already finished.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    // All four commands are re-evaluated here because their checks depend on the
                    // freshly loaded lists and on IsLoading having just become false.
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;

                        MaterializeGhostCommand.RaiseCanExecuteChanged();
                        MaterializeAllGhostCommand.RaiseCanExecuteChanged();
                        UnloadCommand.RaiseCanExecuteChanged();
                        UnloadAllCommand.RaiseCanExecuteChanged();

                        NotifyPropertyChanged("GhostPallets");
                        NotifyPropertyChanged("Pallets");
                    });
                }
            }
            catch (Exception)
            {
                // Any failure is swallowed here and only IsLoading is reset; no error reaches the
                // caller.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }
        /// <summary>
        /// The parameter shadows the field of the same name and is used only as the Task.Run start
        /// token.
        /// </summary>
        private async Task<List<GhostPalletItem>> _loadGhostPallets(CancellationToken _currentCancellationToken)
        {
            var task = await Task.Run(() => GetGhostPallets(), _currentCancellationToken);

            return task;
        }
        /// <summary>
        /// Opens a context of its own on the selected connection string and disposes it before
        /// returning. The wrapped Pallet entities are therefore detached from any context once this
        /// returns.
        /// </summary>
        public List<GhostPalletItem> GetGhostPallets()
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // GhostChildrenPallets is loaded eagerly because GhostPalletItem reads it after
                // the context is disposed, so lazy loading could not supply it then.
                var pallets = db.Pallets
                    .Where(x => x.IsDeleted == false)
                    .Where(x => x.ProductionOrderRowId == ProductionOrderRowId)
                    .Where(x => x.IsGhostProduced == true)
                    .Include(x => x.GhostChildrenPallets)
                    .ToList();

                var items = pallets
                    .Select(x => new GhostPalletItem(x))
                    .ToList();

                return items;
            }

            
        }
        private async Task<List<PalletItem>> _loadPallets(CancellationToken _currentCancellationToken)
        {
            var task = await Task.Run(() => GetPallets(), _currentCancellationToken);

            return task;
        }
        /// <summary>
        /// Runs the same query as GetGhostPallets with IsGhostProduced false, and wraps each result
        /// in a PalletItem instead.
        /// </summary>
        public List<PalletItem> GetPallets()
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var pallets = db.Pallets
                    .Where(x => x.IsDeleted == false)
                    .Where(x => x.ProductionOrderRowId == ProductionOrderRowId)
                    .Where(x => x.IsGhostProduced == false)
                    .Include(x => x.GhostChildrenPallets)
                    .ToList();

                var items = pallets
                    .Select(x => new PalletItem(x))
                    .ToList();

                return items;
            }


        }

        /// <summary>
        /// Runs GhostProductionUtils.FeedGhostPallets for the row on a worker thread and then
        /// reloads both lists, with IsLoading set around the work.
        /// </summary>
        public async Task Manage()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                await Task.Run(() =>
                {
                    GhostProductionUtils.FeedGhostPallets(ProductionOrderRowId);
                });

                // Reset to None before calling LoadPallets, so LoadPallets sees no action in
                // flight and reuses the current source instead of cancelling it.
                _currentCancellationToken = CancellationToken.None;

                await LoadPallets();

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }






        /// <summary>
        /// Refuses while loading, for null, for a pallet already downloaded, and whenever any ghost
        /// pallet is not full. Unloading is therefore possible only after every ghost pallet's
        /// children add up to its quantity.
        /// </summary>
        private bool CanUnload(Pallet pallet)
        {
            if (IsLoading == true)
                return false;

            if (pallet == null)
                return false;

            if (pallet.HasBeenDownloaded == true)
                return false;

            // If GhostPallets is empty, Any returns false, so this check does not block.
            if (GhostPallets.Any(x=>x.IsGhostPalletFull == false) == true)
                return false;

            return true;
        }
        /// <summary>
        /// Calls DownloadManually on the pallet with the base class's DbContext on a worker thread.
        /// No reload follows, so the lists keep the same pallet objects.
        /// </summary>
        private async Task Unload(Pallet pallet)
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                await Task.Run(() =>
                {
                    pallet.DownloadManually(DbContext);
                });

                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Refuses while loading, for null, for a full ghost pallet, and for one without an
        /// outbound transaction row. It also refuses while any ordinary pallet is not yet
        /// downloaded, which makes it the counterpart of CanUnload.
        /// </summary>
        private bool CanMaterializeGhost(GhostPalletItem ghostPalletItem)
        {
            if (IsLoading == true)
                return false;

            if (ghostPalletItem == null)
                return false;

            if (ghostPalletItem.IsGhostPalletFull == true)
                return false;

            if (ghostPalletItem.IsUnused == true)
                return false;

            // With an empty Pallets list this check passes, so materializing is not blocked when
            // the row has no ordinary pallets.
            if (Pallets.Any(x => x.Pallet.HasBeenDownloaded == false) == true)
                return false;

            return true;
        }
        /// <summary>
        /// Materializes one ghost pallet through GhostProductionUtils with the inherited DbContext,
        /// then reloads both lists so the new pallets and updated fill state appear.
        /// </summary>
        private async Task MaterializeGhost(GhostPalletItem ghostPalletItem)
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                await Task.Run(() =>
                {
                    // The entity passed here was loaded by GetGhostPallets in a disposed context;
                    // it is handed to GhostProductionUtils together with the view model's own
                    // DbContext.
                    GhostProductionUtils.MaterializeGhost(ghostPalletItem.Pallet, DbContext);
                });

                _currentCancellationToken = CancellationToken.None;

                await LoadPallets();

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Evaluates CanUnload once per pallet, so each call also rescans GhostPallets for any
        /// ghost pallet that is not full.
        /// </summary>
        private bool CanUnloadAll()
        {
            return Pallets.Any(x => CanUnload(x.Pallet)) == true;
        }
        public async Task UnloadAll()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            // The candidates are captured before IsLoading is set true. After that point CanUnload
            // returns false for every pallet, and the filter would select nothing.
            var pallets = Pallets
                .Where(x => CanUnload(x.Pallet))
                .ToList();

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // All pallets are downloaded in one worker task, in list order. An exception on
                // one pallet skips the rest and lands in the catch.
                await Task.Run(() =>
                {
                    foreach(var item in pallets)
                    {
                        item.Pallet.DownloadManually(DbContext);
                    }
                });

                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// True when at least one ghost pallet passes CanMaterializeGhost. For example, two ghost
        /// pallets, one full and one partly filled with an outbound row, give true once every
        /// ordinary pallet is downloaded.
        /// </summary>
        private bool CanMaterializeAllGhost()
        {
            return GhostPallets.Any(x => CanMaterializeGhost(x)) == true;
        }
        public async Task MaterializeAllGhost()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            // The snapshot is taken before IsLoading becomes true, for the same reason as in
            // UnloadAll: later, CanMaterializeGhost would refuse every item.
            var ghostPalletItems = GhostPallets
                .Where(x => CanMaterializeGhost(x))
                .ToList();

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                await Task.Run(() =>
                {
                    foreach (var item in ghostPalletItems)
                    {
                        GhostProductionUtils.MaterializeGhost(item.Pallet, DbContext);
                    }
                });

                _currentCancellationToken = CancellationToken.None;

                await LoadPallets();

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }


    }

    /// <summary>
    /// Wraps a ghost-produced pallet and derives its fill state from the children loaded with it.
    /// </summary>
    public class GhostPalletItem
    {
        private Pallet _pallet;
        public Pallet Pallet
        {
            get
            {
                return _pallet;
            }
            set
            {
                _pallet = value;
            }
        }

        /// <summary>
        /// Rebuilds a filtered list on every read and excludes deleted children. It requires Pallet
        /// and its GhostChildrenPallets to be non-null.
        /// </summary>
        public List<Pallet> GhostChildrenPallets
        {
            get
            {
                return Pallet.GhostChildrenPallets
                    .Where(x => x.IsDeleted == false)
                    .ToList();
            }
        }

        /// <summary>
        /// Compares exact equality, not at-least. For example, quantity 100 with live children of
        /// 60 and 40 is full. Children of 60 and 50 sum to 110, which is not full, and a deleted
        /// child of 20 is ignored.
        /// </summary>
        public bool IsGhostPalletFull
        {
            get
            {
                return Pallet.Quantity
                    ==
                    GhostChildrenPallets
                    .Select(x => x.Quantity)
                    .Sum();
            }
        }

        /// <summary>
        /// True when the pallet has no OutboundProductTransactionRowId. CanMaterializeGhost refuses
        /// such pallets.
        /// </summary>
        public bool IsUnused
        {
            get
            {
                return Pallet.OutboundProductTransactionRowId.HasValue == false;
            }
        }

        public GhostPalletItem(Pallet pallet)
        {
            Pallet = pallet;
        }
    }

    /// <summary>
    /// Wraps a non-ghost pallet so the view binds to the same item shape as GhostPalletItem.
    /// </summary>
    public class PalletItem
    {
        private Pallet _pallet;
        public Pallet Pallet
        {
            get
            {
                return _pallet;
            }
            set
            {
                _pallet = value;
            }
        }

        public PalletItem(Pallet pallet)
        {
            Pallet = pallet;
        }
    }
}
