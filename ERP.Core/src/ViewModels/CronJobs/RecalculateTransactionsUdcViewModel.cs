/*
 * Lets the user load product transactions for one transaction type, an optional customer and an
 * inclusive day range, tick some of them, and rebuild their pallet movements through
 * PalletMovementHelper.Build. Loading and saving share one cancellation token field and a lazily
 * recreated CancellationTokenSource: each operation first cancels whatever token is still marked
 * as in use, then takes a fresh token. While each operation runs, IsLoading is raised through the
 * main window dispatcher. A validation tick from the base class re-evaluates both commands, so the
 * buttons follow the current selection and filters.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.CronJobs
{
    public class RecalculateTransactionsUdcViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// StartDate and EndDate both default to now, so the initial range covers only today once
        /// the query truncates them to whole days.
        /// </summary>
        public DateTime StartDate { get; set; } = DateTime.Now;
        public DateTime EndDate { get; set; } = DateTime.Now;

        /// <summary>
        /// CancellationToken.None here means no load or save is in progress; any other value is the
        /// token of the operation still running, which the next operation cancels before starting.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        #endregion

        #region Attributes
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created on first read, so after Save or GetProductTransactions cancels, disposes and
        /// clears the backing field, the next read hands out a new, uncancelled source.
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


        private DelegateCommand _getProductTransactionsCommand;
        /// <summary>
        /// The command is enabled only while CanGetProductTransactions holds, and is re-queried on
        /// each validation tick.
        /// </summary>
        public DelegateCommand GetProductTransactionsCommand
        {
            get
            {
                if (_getProductTransactionsCommand == null)
                {
                    _getProductTransactionsCommand = new DelegateCommand((param) =>
                    {
                        // Fire-and-forget; GetProductTransactions catches its own exceptions,
                        // and Save shows its own errors.
                        _ = GetProductTransactions();

                    }, param =>
                    {
                        return CanGetProductTransactions();
                    });
                }

                return _getProductTransactionsCommand;
            }
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Fire-and-forget, like the load command; the command is enabled only while at
                    // least one row is selected.
                    _saveCommand = new DelegateCommand((param) =>
                    {
                        _ = Save();

                    }, param =>
                    {
                        return CanSave();
                    });
                }

                return _saveCommand;
            }
        }
        #endregion

        #region ViewModels
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Created once on first access and bound to the window known at that moment.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                }

                return _customersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _transactionTypesComboItems;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (var typeModel = new TransactionTypeModel())
                    {
                        // Loaded once from the non-deleted transaction types, mapping id to
                        // description and inserting entries in description order; later reads
                        // reuse the cached dictionary until the setter replaces it.
                        _transactionTypesComboItems = typeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .OrderBy(x => x.Value)
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _transactionTypesComboItems;
            }
            set
            {
                _transactionTypesComboItems = value;
                NotifyPropertyChanged(nameof(TransactionTypesComboItems));
            }
        }
        #endregion

        #region Properties
        private bool _selectAll;
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                // Pushes the new value onto every row already loaded; rows loaded later keep the
                // selection state their model gives them.
                _setIsSelectedToAll();
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        private bool _showOnlyEmpty;
        public bool ShowOnlyEmpty
        {
            get { return _showOnlyEmpty; }
            set
            {
                _showOnlyEmpty = value;
                NotifyPropertyChanged(nameof(ShowOnlyEmpty));
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _transactionTypeId;
        public int? TransactionTypeId
        {
            get
            {
                return _transactionTypeId;
            }
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }

        /// <summary>
        /// Rows are wrapped in DynaOutboundProductTransactionModel so each carries its own
        /// IsSelected flag alongside the entity.
        /// </summary>
        private ObservableCollection<DynaOutboundProductTransactionModel> _productTransactions;
        public ObservableCollection<DynaOutboundProductTransactionModel> ProductTransactions
        {
            get
            {
                if (_productTransactions == null)
                {
                    _productTransactions = new ObservableCollection<DynaOutboundProductTransactionModel>();
                }

                return _productTransactions;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The flag is passed to the base class and controls whether its timer starts, which is
        /// what drives OnValidationTickElapsed.
        /// </summary>
        public RecalculateTransactionsUdcViewModel(bool shouldStartTimer = true) : base(shouldStartTimer)
        {
        }
        #endregion

        #region Methods
        public bool CanSave()
        {
            // Any single selected row is enough to enable saving; an empty list disables it.
            return this.ProductTransactions.Where(x => x.IsSelected).Any();
        }

        public async Task Save()
        {
            var canContinue = true;

            // A still-running operation's token is cancelled and its source disposed and dropped,
            // so the getter below yields a fresh source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(async () =>
                {
                    IsLoading = true;
                });
            }

            // Confirmation is asked only when a selected row already has pallet movements; if none
            // do, the rebuild starts without a prompt.
            if (this.ProductTransactions.Where(x => x.IsSelected && x.HasPalletMovements).Any())
            {
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                var result = await DialogManager.ShowMessageAsync((MetroWindow)this.Window,
                    App.Resources.GetByKey("Dialogs.AreYouSure.Message.Text"),
                    string.Empty,
                    MessageDialogStyle.AffirmativeAndNegative,
                    settings);

                // Choosing No ends the save here, after clearing the loading flag, so no row is
                // rebuilt.
                if (result == MessageDialogResult.Negative)
                {
                    canContinue = false;
                }
            }

            if (!canContinue)
            {
                IsLoading = false;
                return;
            }

            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // ToList takes a snapshot of the selected rows so the collection can change
                // without breaking the loop; rows are rebuilt one by one on the shared DbContext
                // by entity id.
                foreach (var item in this.ProductTransactions.Where(x => x.IsSelected).ToList())
                {
                    PalletMovementHelper.Build(item.Entity.Id, this.DbContext);
                }
            }
            catch (Exception ex)
            {
                // A failed rebuild stops the remaining ones, and the error is shown.
                await DialogManager.ShowMessageAsync((MetroWindow)this.Window, string.Empty, ex.Message);
            }
            finally
            {
                // The finally block clears the in-use marker and the loading flag whether the
                // rebuilds succeeded or an error was shown.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;

                        // Raised so the grid refreshes rows whose state may have changed during
                        // the rebuild.
                        NotifyPropertyChanged(nameof(ProductTransactions));
                    });
                }
            }
        }

        public bool CanGetProductTransactions()
        {
            _ = StartDate; _ = EndDate;
            // A transaction type is required; customer and dates never block loading.
            if (TransactionTypeId.IsNullOrZero()) return false;

            return true;
        }

        public async Task GetProductTransactions()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    this.IsLoading = true;
                });
            }

            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // A null CustomerId matches every customer, while a set one must match exactly;
                // the same pattern applies to TransactionTypeId. DbFunctions.TruncateTime compares
                // whole days on both ends, so for StartDate 10:30 and EndDate 09:00 on the same
                // day, every document dated that day, at any time, is included. Deleted
                // transactions are excluded, and the customer is loaded eagerly for display.
                var productTransactions = await DbContext.ProductTransactions
                    .Include(nameof(ProductTransaction.Customer))
                    .Where(x => ((x.CustomerId == CustomerId && CustomerId != null) || CustomerId == null)
                            && ((x.TransactionTypeId == TransactionTypeId && TransactionTypeId != null) || TransactionTypeId == null)
                            && (
                                DbFunctions.TruncateTime(x.DocumentDate) >= DbFunctions.TruncateTime(StartDate)
                                && DbFunctions.TruncateTime(x.DocumentDate) <= DbFunctions.TruncateTime(EndDate)
                                )
                            && !x.IsDeleted
                        )
                    .ToListAsync(_currentCancellationToken);

                // The list is cleared only after the query returns, so a failed or cancelled query
                // leaves the previous results on screen.
                this.ProductTransactions.Clear();
                foreach (var item in productTransactions)
                {
                    this.ProductTransactions.Add(new DynaOutboundProductTransactionModel(item));
                }

                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        this.IsLoading = false;

                        NotifyPropertyChanged(nameof(ProductTransactions));
                    });
                }
            }
            catch (Exception)
            {
                // Query errors, including cancellation by a newer load, are swallowed; only the
                // loading flag is reset.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        this.IsLoading = false;
                    });
                }
            }
        }

        private void _setIsSelectedToAll()
        {
            foreach (var item in ProductTransactions)
            {
                item.IsSelected = SelectAll;
            }

            NotifyPropertyChanged(nameof(ProductTransactions));
        }

        public override Task OnValidationTickElapsed()
        {
            // Called on each base-class tick so WPF re-checks CanGetProductTransactions and
            // CanSave after filter or selection changes that raise no command events themselves.
            this.GetProductTransactionsCommand.RaiseCanExecuteChanged();
            this.SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        #endregion 
    }
}
