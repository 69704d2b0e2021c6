/*
 * Drives a WPF screen for a press interface. It loads a write record from IF_PRESSAManager,
 * repeatedly pulls reading rows for a date range and row limit, and lists stock-movement rows from
 * the ERP database that match the manager's article, machine and deposit codes. The constructor
 * starts loading the write record, starts a one-minute DispatcherTimer and runs a first tick at
 * once; each tick starts ReadDB and then GetMovementsList. Both loaders merge their results into
 * the bound ObservableCollections by key instead of replacing them, and they share one
 * cancellation-token source. A validation tick from the base class runs the FluentValidation
 * validator on the write record, and its result feeds CanReadOrWriteDB, which enables the read and
 * save commands.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using FluentValidation;
using FluentValidation.Results;
using System.Windows.Threading;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView;
using DynaConnect.IF_PRESSA;

#endregion

namespace ERP.Core.ViewModels.IF_PRESSA
{
    public class IF_PRESSAViewModel : BaseViewModel
    {
        #region Variables

        private DelegateCommand _readDBCommand;
        private DelegateCommand _saveToDbCommand;
        private DelegateCommand _selectDateCommand;
        private DelegateCommand _filterDataCommand;
        private DelegateCommand _clearFilterDataCommand;
        private DelegateCommand _openDocumentCommand;

        private IEnumerable _errors;
        private IEnumerable _baseErrors;
        private ObservableCollection<IF_PRESSA_LETTURA> _itemList;
        private ObservableCollection<ProductTransactionRow> _movementsList;
        private IF_PRESSA_LETTURA _iF_PRESSA_LETTURA;
        private IF_PRESSA_SCRITTURA _iF_PRESSA_SCRITTURA;
        private DateTime? _fromDate;
        private DateTime? _toDate;
        /// <summary>
        /// Default page size. _clearFilters resets Limit to this same value.
        /// </summary>
        int _limit = 100;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// CancellationToken.None means no load currently holds a token. ReadDB and
        /// GetMovementsList take a token after their 200 ms delay and set it back to None only
        /// after a successful merge.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        private bool _isMovementsLoading;
        /// <summary>
        /// Per-property validation messages. AddError keeps each list free of duplicate messages.
        /// </summary>
        readonly Dictionary<string, List<string>> _errorsByPropertyName = new Dictionary<string, List<string>>();
        private Dictionary<int, string> _pageLimitsComboItems;
        /// <summary>
        /// Written only by OnValidationTickElapsed. It stays false until the first validation tick,
        /// so both DB commands start disabled.
        /// </summary>
        private bool _isValid { get; set; }
        private Task _currentQueryTimerTick;
        private bool disposedValue;

        /// <summary>
        /// Created on first access. The command is enabled only while CanReadOrWriteDB holds, but
        /// the query timer calls ReadDB without checking it.
        /// </summary>
        public DelegateCommand ReadDBCommand
        {
            get
            {
                if (_readDBCommand == null)
                {
                    _readDBCommand = new DelegateCommand(param =>
                    {
                        ReadDB();
                    }, param => CanReadOrWriteDB());
                }
                return _readDBCommand;
            }
        }
        public DelegateCommand SaveToDbCommand
        {
            get
            {
                if (_saveToDbCommand == null)
                {
                    _saveToDbCommand = new DelegateCommand(param =>
                    {
                        SaveToDb();
                    }, param => CanReadOrWriteDB());
                }
                return _saveToDbCommand;
            }
        }
        /// <summary>
        /// The command parameter selects the target: "0" means FromDate and any other non-blank
        /// string means ToDate.
        /// </summary>
        public DelegateCommand SelectDateCommand
        {
            get
            {
                if (_selectDateCommand == null)
                {
                    _selectDateCommand = new DelegateCommand((param) => SelectDate(param as string));
                }
                return _selectDateCommand;
            }
        }
        /// <summary>
        /// Reloads with the current dates and limit. The returned task is not awaited.
        /// </summary>
        public DelegateCommand FilterDataCommand
        {
            get
            {
                if (_filterDataCommand == null)
                {
                    _filterDataCommand = new DelegateCommand(param =>
                    {
                        _reload();
                    });
                }
                return _filterDataCommand;
            }
        }
        /// <summary>
        /// The parameter "0" clears only FromDate, "1" clears only ToDate, and anything else,
        /// including null, resets both dates and the limit.
        /// </summary>
        public DelegateCommand ClearFilterDataCommand
        {
            get
            {
                if (_clearFilterDataCommand == null)
                {
                    _clearFilterDataCommand = new DelegateCommand(param => _clearFilters(param as string));
                }
                return _clearFilterDataCommand;
            }
        }
        /// <summary>
        /// The parameter is cast with "as int?", so a non-integer value becomes null and
        /// OpenDocument does nothing.
        /// </summary>
        public DelegateCommand OpenDocumentCommand
        {
            get
            {
                if (_openDocumentCommand == null)
                {
                    _openDocumentCommand = new DelegateCommand(param => OpenDocument(param as int?));
                }
                return _openDocumentCommand;
            }
        }

        public AbstractValidator<IF_PRESSA_SCRITTURA> Validator { get; set; }
        public DispatcherTimer QueryTimer { get; set; }
        /// <summary>
        /// HasErrors reads _errors, so setting Errors also notifies HasErrors.
        /// </summary>
        public IEnumerable Errors { get => _errors; set { _errors = value; NotifyPropertyChanged("Errors"); NotifyPropertyChanged("HasErrors"); } }
        public IEnumerable BaseErrors { get => _baseErrors; set { _baseErrors = value; NotifyPropertyChanged("BaseErrors"); NotifyPropertyChanged("HasErrors"); } }

        public ObservableCollection<IF_PRESSA_LETTURA> ItemList
        {
            get
            {
                if (_itemList == null)
                    _itemList = new ObservableCollection<IF_PRESSA_LETTURA>();
                return _itemList;
            }
            set { _itemList = value; NotifyPropertyChanged("ItemList"); }
        }
        public ObservableCollection<ProductTransactionRow> MovementsList
        {
            get
            {
                if (_movementsList == null)
                    _movementsList = new ObservableCollection<ProductTransactionRow>();
                return _movementsList;
            }
            set { _movementsList = value; NotifyPropertyChanged("MovementsList"); }
        }
        public IF_PRESSA_LETTURA IF_PRESSA_LETTURA
        {
            get
            {
                if (_iF_PRESSA_LETTURA == null)
                    _iF_PRESSA_LETTURA = new IF_PRESSA_LETTURA();
                return _iF_PRESSA_LETTURA;
            }
            set { _iF_PRESSA_LETTURA = value; NotifyPropertyChanged("IF_PRESSA_LETTURA"); }
        }
        public IF_PRESSA_SCRITTURA IF_PRESSA_SCRITTURA
        {
            get
            {
                if (_iF_PRESSA_SCRITTURA == null)
                    _iF_PRESSA_SCRITTURA = new IF_PRESSA_SCRITTURA();
                return _iF_PRESSA_SCRITTURA;
            }
            set { _iF_PRESSA_SCRITTURA = value; NotifyPropertyChanged("IF_PRESSA_SCRITTURA"); }
        }
        public DateTime? FromDate { get => _fromDate; set { _fromDate = value; NotifyPropertyChanged("FromDate"); } }
        public DateTime? ToDate { get => _toDate; set { _toDate = value; NotifyPropertyChanged("ToDate"); } }
        /// <summary>
        /// Every set calls _reload at once (not awaited), so picking a value from
        /// PageLimitsComboItems refreshes the list immediately. The value is passed unchanged as
        /// the limit argument of GetReadings.
        /// </summary>
        public int Limit { get => _limit; set { _limit = value; _reload(); NotifyPropertyChanged("Limit"); } }
        /// <summary>
        /// Created lazily. ReadDB and GetMovementsList null the field after cancelling, and the
        /// next read of this property builds a fresh source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }
        public bool IsLoading { get => _isLoading; set { _isLoading = value; NotifyPropertyChanged("IsLoading"); } }
        public bool IsMovementsLoading { get => _isMovementsLoading; set { _isMovementsLoading = value; NotifyPropertyChanged("IsMovementsLoading"); } }
        /// <summary>
        /// Keys are the values assigned to Limit and the strings are the combo labels. Entries are
        /// added in the order 50, 100, 200, 500, 0.
        /// </summary>
        public Dictionary<int, string> PageLimitsComboItems
        {
            get
            {
                if (_pageLimitsComboItems == null)
                {
                    _pageLimitsComboItems = new Dictionary<int, string>();
                    _pageLimitsComboItems.Add(50, "50");
                    _pageLimitsComboItems.Add(100, "100");
                    _pageLimitsComboItems.Add(200, "200");
                    _pageLimitsComboItems.Add(500, "500");
                    _pageLimitsComboItems.Add(0, "Tutti");
                }
                return _pageLimitsComboItems;
            }
        }
        /// <summary>
        /// The setter runs on Dispatcher.CurrentDispatcher, the dispatcher of the calling thread.
        /// The tick handler runs on the timer's dispatcher thread.
        /// </summary>
        public Task CurrentQueryTimerTick
        {
            get => _currentQueryTimerTick;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    _currentQueryTimerTick = value;
                    NotifyPropertyChanged("CurrentQueryTimerTick");
                }));
            }
        }

        #endregion
        #region Events
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Neither _getWriteInfo nor PerformFirstQueryTimerTick is awaited. Each runs until its
        /// first await and then completes later. The timer is started first so that
        /// PerformFirstQueryTimerTick can stop it during the first run and restart it afterwards.
        /// </summary>
        public IF_PRESSAViewModel() : base(true)
        {
            _getWriteInfo();
            InitializeAndStartQueryTimer();
            PerformFirstQueryTimerTick();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each tick is skipped while the task from the previous tick is still pending. Otherwise
        /// the timer is stopped for the run and restarted after it, so the next minute is counted
        /// from the end of the run. The ?. guards cover QueryTimer being set to null by Dispose
        /// while the run is awaited.
        /// </summary>
        public void InitializeAndStartQueryTimer()
        {
            /// Crea un QueryTimer senza valori
            QueryTimer = new DispatcherTimer();
            // 1 minuto
            QueryTimer.Interval = new TimeSpan(0, 1, 0);
            QueryTimer.Tick += async (sender, e) =>
            {
                if (CurrentQueryTimerTick == null || CurrentQueryTimerTick.IsCompleted)
                {
                    QueryTimer?.Stop();
                    CurrentQueryTimerTick = OnQueryTimerTickElapsed();
                    await CurrentQueryTimerTick;
                    CurrentQueryTimerTick = null;
                    QueryTimer?.Start();
                }
            };
            QueryTimer.Start();
        }

        /// <summary>
        /// Runs one refresh immediately so the screen does not stay empty for the first minute.
        /// </summary>
        public async Task PerformFirstQueryTimerTick()
        {
            QueryTimer?.Stop();
            await OnQueryTimerTickElapsed();
            QueryTimer?.Start();
        }

        /// <summary>
        /// Starts the readings refresh and then the movements refresh.
        /// </summary>
        public async Task OnQueryTimerTickElapsed()
        {
            ReadDB();
            /// Azione che verifica eventuali nuove scritture dopo da parte di macchina
            GetMovementsList();
        }
        /// <summary>
        /// Revalidates the write record, then asks the save command to re-query CanReadOrWriteDB so
        /// that the new _isValid value takes effect.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            // verifichiamo se ci sono modifiche sull'item che potrebbero renderlo valido
            _isValid = await Validate();
            // L'esecuzione del comando è legato a questo campo quindi lanciamo la verifica per attivarlo
            _saveToDbCommand?.RaiseCanExecuteChanged();
        }
        #endregion

        #region Validation
        /// <summary>
        /// Creates the list on first use. ErrorsChanged is raised only when the message is new, so
        /// repeating a message fires no event.
        /// </summary>
        public void AddError(string propertyName, string error)
        {
            if (!_errorsByPropertyName.ContainsKey(propertyName))
                _errorsByPropertyName[propertyName] = new List<string>();

            if (!_errorsByPropertyName[propertyName].Contains(error))
            {
                _errorsByPropertyName[propertyName].Add(error);
                RaiseError(propertyName, false);
            }
        }
        public void ClearErrors(string propertyName)
        {
            if (_errorsByPropertyName.ContainsKey(propertyName))
            {
                _errorsByPropertyName.Remove(propertyName);
                RaiseError(propertyName, false);
            }
        }
        /// <summary>
        /// Iterates over a ToList snapshot because removing keys from the dictionary while
        /// enumerating it would throw. ErrorsChanged is raised once per removed property.
        /// </summary>
        public void ClearErrors()
        {
            var kvPairs = _errorsByPropertyName.ToList();
            foreach (var kvp in kvPairs)
            {
                _errorsByPropertyName.Remove(kvp.Key);
                RaiseError(kvp.Key, false);
            }
        }
        /// <summary>
        /// Only forwards the property name to RaiseErrorsChanged.
        /// </summary>
        public void RaiseError(string propertyName, bool isEntity)
        {
            RaiseErrorsChanged(propertyName);
        }
        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns null both for a null property name and for a property with no recorded errors.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null)
                return null;

            if (!_errorsByPropertyName.ContainsKey(propertyName))
                return null;

            return _errorsByPropertyName[propertyName];
        }
        /// <summary>
        /// Based on the validator output in Errors, not on the per-property dictionary. It is true
        /// as soon as the enumerable yields one item.
        /// </summary>
        public bool HasErrors => _errors != null && _errors.GetEnumerator().MoveNext();

        /// <summary>
        /// The validator is created on first use. Errors receives the raw failures, then the
        /// dictionary is rebuilt from scratch: it is cleared and each failure is re-added. For
        /// example, two failures with the same property and message leave one dictionary entry but
        /// two items in Errors. The whole method runs synchronously and returns results.IsValid.
        /// </summary>
        public async Task<bool> Validate()
        {
            if (Validator == null)
                Validator = new IF_PRESSA_SCRITTURA_Validator();

            ValidationResult results = Validator.Validate(IF_PRESSA_SCRITTURA);

            Errors = results.Errors;
            ClearErrors();
            ObservableCollection<ValidationFailure> tmpErrors = new ObservableCollection<ValidationFailure>();
            foreach (ValidationFailure err in results.Errors)
            {
                tmpErrors.Add(err);
                AddError(err.PropertyName, err.ErrorMessage);
            }
            return results.IsValid;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Pauses the base class's ValidatorTimer during the reload. The list is cleared first, so
        /// the merge in ReadDB re-adds every returned row.
        /// </summary>
        private async Task _reload()
        {
            ValidatorTimer.Stop();
            ItemList.Clear();
            await ReadDB();
            ValidatorTimer.Start();
        }

        /// <summary>
        /// Clearing a single date does not reload. The reset branch reloads only because the Limit
        /// setter calls _reload.
        /// </summary>
        private async Task _clearFilters(string param)
        {
            if (param == "0")
            {
                FromDate = default;
            }
            else if (param == "1")
            {
                ToDate = default;
            }
            else
            {
                FromDate = default;
                ToDate = default;
                Limit = 100;
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Assigning through the property raises the change notification. The next validation tick
        /// then validates the newly loaded object.
        /// </summary>
        private async Task _getWriteInfo()
        {
            IF_PRESSA_SCRITTURA = await IF_PRESSAManager.GetWritings();
        }
        /// <summary>
        /// All three conditions must hold: the manager is connected, its connection string is not
        /// blank, and the last validation passed.
        /// </summary>
        public bool CanReadOrWriteDB()
        {
            return IF_PRESSAManager.IsConnected && !string.IsNullOrWhiteSpace(IF_PRESSAManager.DBConnectionString) && _isValid;
        }
        /// <summary>
        /// If another load still holds a token, its source is cancelled, disposed and the field set
        /// to null, so the CancellationTokenSource getter makes a new one. IsLoading is set through
        /// the main window's dispatcher; when there is no main window the flag is left unchanged.
        /// The 200 ms delay happens before the new token is taken.
        /// </summary>
        public async Task ReadDB()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                List<IF_PRESSA_LETTURA> items = await IF_PRESSAManager.GetReadings(FromDate, ToDate, Limit);
                // Rows are matched by Timestamp. This query is lazy, so the ToList on the next
                // line snapshots it before any removal; removing from ItemList while the query
                // enumerates it would throw.
                IEnumerable<IF_PRESSA_LETTURA> items_to_remove = ItemList.Where(x => !items.Select(y => y.Timestamp).Contains(x.Timestamp));
                // The 1 ms delays make each step await, so the caller's thread gets control
                // between single collection changes.
                foreach (IF_PRESSA_LETTURA item in items_to_remove.ToList())
                {
                    await Task.Delay(1);
                    ItemList.Remove(item);
                }
                // The condition rereads ItemList for every candidate, so rows added earlier in
                // this loop count. If two returned rows share a Timestamp, only the first is
                // added. Example: the list holds T1, T2, T3 and the query returns T2, T3, T4. T1
                // is removed and T4 is appended at the end, while the existing T2 and T3 objects
                // are kept as they were.
                foreach (IF_PRESSA_LETTURA item in items.Where(x => !ItemList.Select(y => y.Timestamp).Contains(x.Timestamp)))
                {
                    await Task.Delay(1);
                    ItemList.Add(item);
                }
                _currentCancellationToken = CancellationToken.None;
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("ItemList");
                    });
                }
            }catch(Exception ex)
            {
                // Any failure from the query or the merge is shown as an error notification, and
                // the loading flag is cleared.
                NotificationAlertManager.Send("Error", ex.Message, Notification.Wpf.NotificationType.Error);
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }
        /// <summary>
        /// A success notice appears only when Write returns true. A false result shows nothing, and
        /// an exception is shown as an error notification.
        /// </summary>
        public async Task SaveToDb()
        {
            try
            {
                if (IF_PRESSAManager.Write(IF_PRESSA_SCRITTURA))
                    NotificationAlertManager.Send("", "Salvataggio Riuscito", Notification.Wpf.NotificationType.Information);
            }
            catch (Exception ex)
            {
                NotificationAlertManager.Send("Error", ex.Message, Notification.Wpf.NotificationType.Error);
            }
        }
        /// <summary>
        /// A blank parameter or a dialog closed without a date leaves both dates unchanged. The new
        /// date is not applied to the list until the filter command runs or Limit changes.
        /// </summary>
        private async Task SelectDate(string param)
        {
            if (!string.IsNullOrWhiteSpace(param))
            {
                Nullable<DateTime> SelectedDate =  await DialogsManager.PromptSelectDate(true);
                if (SelectedDate.HasValue)
                {
                    if (param == "0") { FromDate = SelectedDate.Value; } else { ToDate = SelectedDate.Value; }
                }
            }
        }
        /// <summary>
        /// Uses the same cancellation, loading-flag and merge pattern as ReadDB, but drives
        /// IsMovementsLoading and matches rows by Id.
        /// </summary>
        private async Task GetMovementsList()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsMovementsLoading = true;
                });
            }
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                List<ProductTransactionRow> items = await _getProductTransactions(_currentCancellationToken);
                // ToList on the next line snapshots this lazy query before any removal.
                IEnumerable<ProductTransactionRow> items_to_remove = MovementsList.Where(x => !items.Select(y => y.Id).Contains(x.Id));
                foreach (ProductTransactionRow item in items_to_remove.ToList())
                {
                    await Task.Delay(1);
                    MovementsList.Remove(item);
                }
                // Only the new rows are sorted, by DocumentDate newest first, and they are
                // appended after the rows already present. Example: existing rows A and B and new
                // rows C (dated earlier) and D (dated later) give the order A, B, D, C.
                foreach (ProductTransactionRow item in items.Where(x => !MovementsList.Select(y => y.Id).Contains(x.Id)).OrderByDescending(x => x.ProductTransaction.DocumentDate))
                {
                    await Task.Delay(1);
                    MovementsList.Add(item);
                }
                _currentCancellationToken = CancellationToken.None;
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsMovementsLoading = false;
                        NotifyPropertyChanged("MovementsList");
                    });
                }
            }
            catch(Exception ex) 
            {
            NotificationAlertManager.Send("Error", ex.Message, Notification.Wpf.NotificationType.Error);
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsMovementsLoading = false;
                    });
                }
            }
        }
        /// <summary>
        /// The queries run on a thread-pool thread through Task.Run, with a context that is
        /// disposed when the lambda ends. The product, machine and deposit ids are looked up by
        /// code among non-deleted rows. FirstOrDefault yields 0 when a code has no match, and the
        /// filter then compares against 0. ProductTransaction is included because both the filter
        /// and the later DocumentDate sort read it. Rows with one specific DocumentNumber value are
        /// excluded.
        /// </summary>
        private async Task<List<ProductTransactionRow>> _getProductTransactions(CancellationToken _currentCancellationToken)
        {
            var items = await Task.Run(async () =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int productId = dbContext.Products.Where(x => x.IsDeleted == false && x.Code == IF_PRESSAManager.CodArticolo).Select(x => x.Id).FirstOrDefault();
                    int transactionTypeId = await TransformationHelpers.GetTransactionTypeId(dbContext);
                    int IdMacchina = dbContext.Machines.Where(x => x.IsDeleted == false && x.Code == IF_PRESSAManager.CodMacchina).Select(x => x.Id).FirstOrDefault();
                    int IdDeposito = dbContext.Deposits.Where(x => x.IsDeleted == false && x.Code == IF_PRESSAManager.CodDeposito).Select(x => x.Id).FirstOrDefault();
                    return dbContext.ProductTransactionRows.Include("ProductTransaction").Where(x => x.IsDeleted == false && x.ProductTransaction.TransactionTypeId == transactionTypeId && x.ProductTransaction.MachineId == IdMacchina && x.ProductTransaction.DepositId == IdDeposito && x.ProductTransaction.DocumentNumber != "#######" && x.ProductId == productId).ToList();
                }
            });
            return items;
        }
        /// <summary>
        /// Opens the edit window for the given id only when the parameter is an integer.
        /// </summary>
        private async Task OpenDocument(int? param)
        {
            if (param.HasValue)
            {
                TransformationProductTransactionsViewListViewModel.OpenDynaTransformationProductTransactionEditWindow(param.Value);
            }
        }

        #endregion
        #region IDisposable Support

        /// <summary>
        /// The base class is disposed first. disposedValue makes the timer teardown run once.
        /// Setting QueryTimer to null turns the ?. Stop and Start calls in a pending tick into
        /// no-ops.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    ValidatorTimer = null;
                    QueryTimer.Stop();
                    QueryTimer = null;
                }
                disposedValue = true;
            }
        }
        #endregion

    }
}
