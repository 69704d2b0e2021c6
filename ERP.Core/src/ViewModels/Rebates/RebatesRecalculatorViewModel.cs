/*
 * A WPF view model that finds rebate agreements by customer, rebate type, threshold kind and date
 * range, then copies the ticked ones into new agreements with new start and end dates. GetRebates
 * fills Rebates in the background. RecalculateRebates turns the ticked Rebates into unsaved copies
 * in RecalcRebates and records their source ids in OldRebateIds. CreateRebates saves the ticked
 * copies and ends each matching source agreement the day before the new start. The steps share one
 * CancellationTokenSource, one DbContext and the IsRecalculated flag, so CreateRebates can only
 * run once a recalculation has succeeded.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database;
using ERP.Domain.Components;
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

namespace ERP.Core.ViewModels.Rebates
{
    public class RebatesRecalculatorViewModel : BaseViewModel
    {
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Keys are the numbers compared with the rebate's Type in GetQueryResults, so each label
        /// must stay paired with its stored number.
        /// </summary>
        private Dictionary<int, string> _rebateTypesComboItems;
        private Dictionary<ThresholdType, string> _thresholdTypesComboItems;
        private DelegateCommand _getRebatesCommand;
        private DelegateCommand _recalculateRebatesCommand;
        private DelegateCommand _createRebatesCommand;
        private int? _customerId;
        private DateTime? _effectiveDate = DateTime.Now;
        private DateTime? _expirationDate;
        /// <summary>
        /// Getter creates a new source whenever the field is null, so setting it to null after
        /// cancelling makes the next read hand out a fresh, uncancelled token.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return _cancellationTokenSource = _cancellationTokenSource ?? new CancellationTokenSource();
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        public int DecimalRound { get; set; } = AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel is null)
                {
                    // Created on first read with the current Window, and with adding customers
                    // turned off, so the picker only selects existing customers.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }

                return _customersSearchListViewModel;
            }
        }

        public Dictionary<int, string> RebateTypesComboItems
        {
            get
            {
                if (_rebateTypesComboItems is null)
                {
                    _rebateTypesComboItems = new Dictionary<int, string>();

                    _rebateTypesComboItems.Add(0, Resources.RebateTypEnum_Lots);
                    _rebateTypesComboItems.Add(2, Resources.RebateTypEnum_BestLots);
                    _rebateTypesComboItems.Add(1, Resources.RebateTypEnum_ProgressiveLots);
                }
                return _rebateTypesComboItems;
            }
        }

        public Dictionary<ThresholdType, string> ThresholdTypesComboItems
        {
            get
            {
                if (_thresholdTypesComboItems is null)
                {
                    _thresholdTypesComboItems = new Dictionary<ThresholdType, string>
                    {
                        { ThresholdType.Quantity, App.Resources.GetByKey("Entities.ThresholdType.Values.Quantity.Label") },
                        { ThresholdType.M2Quantity, App.Resources.GetByKey("Entities.ThresholdType.Values.SurfaceArea.Label") },
                        { ThresholdType.Amount, App.Resources.GetByKey("Entities.ThresholdType.Values.Monetary.Label") }
                    };
                }
                return _thresholdTypesComboItems;
            }
        }

        public DelegateCommand GetRebatesCommand
        {
            get
            {
                if (_getRebatesCommand is null)
                    _getRebatesCommand = new DelegateCommand((param) => GetRebates());
                return _getRebatesCommand;
            }
        }

        public DelegateCommand RecalculateRebatesCommand
        {
            get
            {
                if (_recalculateRebatesCommand is null)
                    _recalculateRebatesCommand = new DelegateCommand(
                        (param) => RecalculateRebates(),
                        (param) => CanRecalculateRebates()
                    );
                return _recalculateRebatesCommand;
            }
        }

        public DelegateCommand CreateRebatesCommand
        {
            get
            {
                if (_createRebatesCommand is null)
                    _createRebatesCommand = new DelegateCommand(
                        (param) => CreateRebates(),
                        (param) => CanCreateRebates()
                    );
                return _createRebatesCommand;
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                // && binds tighter than ||, so a value is kept if it lies between now and
                // ExpirationDate, or if there is no ExpirationDate at all. Otherwise it falls back
                // to now. With an ExpirationDate on the 10th, setting the 20th yields now. A null
                // value compares false, so it also yields now unless ExpirationDate is null.
                if (value <= ExpirationDate && value >= DateTime.Now || ExpirationDate is null)
                    _effectiveDate = value;
                else
                    _effectiveDate = DateTime.Now;

                NotifyPropertyChanged("EffectiveDate");
            }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                // Kept when it is on or after EffectiveDate, or when EffectiveDate is null. An
                // earlier value clears the field rather than rejecting it. A null value compares
                // false and so also ends up null.
                if (value >= EffectiveDate || EffectiveDate is null)
                    _expirationDate = value;
                else
                    _expirationDate = null;


                NotifyPropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// Start and end dates given to every copy built in _getRecalcResults. NewEffectiveDate
        /// also sets the end of the source agreements in CreateRebates.
        /// </summary>
        public DateTime NewEffectiveDate { get; set; } = DateTime.Now;
        public DateTime NewExpirationDate { get; set; } = DateTime.Now.AddYears(1);

        public ThresholdType? _currentThresholdType;
        public ThresholdType? CurrentThresholdType
        {
            get
            {
                return _currentThresholdType;
            }
            set
            {
                _currentThresholdType = value;
                NotifyPropertyChanged("CurrentThresholdType");
            }
        }

        public int? _currentRebateType;
        public int? CurrentRebateType
        {
            get
            {
                return _currentRebateType;
            }
            set
            {
                _currentRebateType = value;
                NotifyPropertyChanged("CurrentRebateType");
            }
        }
        private CancellationTokenSource _cancellationTokenSource;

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
                NotifyPropertyChanged("IsLoading");
            }
        }

        private bool _showActiveOnly;
        public bool ShowActiveOnly
        {
            get
            {
                return _showActiveOnly;
            }
            set
            {
                _showActiveOnly = value;
                NotifyPropertyChanged("ShowActiveOnly");
            }
        }

        public decimal IncrementPercentage { get; set; }
        public decimal IncrementM2 { get; set; }
        public decimal IncrementPrice { get; set; }
        public decimal PriceConversion = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");


        private bool _selectAll;
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                _setIsSelectedToAll();
                NotifyPropertyChanged("SelectAll");

            }
        }

        private bool _isRecalculated;
        public bool IsRecalculated
        {
            get
            {
                return _isRecalculated;
            }
            set
            {
                _isRecalculated = value;
                NotifyPropertyChanged("IsRecalculated");

            }
        }
        /// <summary>
        /// None means no load or recalculation is in flight. Any other value tells the next
        /// GetRebates or RecalculateRebates to cancel and replace the current source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// One permit, so only one GetQueryResults runs against the shared DbContext at a time even
        /// when searches overlap.
        /// </summary>
        private readonly SemaphoreSlim _queryLock = new SemaphoreSlim(1, 1);

        private ObservableCollection<RebateModel> _rebates;
        public ObservableCollection<RebateModel> Rebates
        {
            get
            {
                return _rebates = _rebates ?? new ObservableCollection<RebateModel>();
            }
        }
        private ObservableCollection<RebateModel> _recalcRebates;
        public ObservableCollection<RebateModel> RecalcRebates
        {
            get
            {
                return _recalcRebates = _recalcRebates ?? new ObservableCollection<RebateModel>();
            }
        }

        /// <summary>
        /// Set by _getRecalcResults to the ticked source ids, in the same order as the copies it
        /// builds. Read by position in CreateRebates.
        /// </summary>
        public List<int> OldRebateIds { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        public RebatesRecalculatorViewModel(ErpDatabaseContainer dbContext) : base(true)
        {
            DbContext = dbContext;
        }

        public async Task GetRebates()
        {
            // A token still held here belongs to an earlier search that has not finished.
            // Cancelling its source marks that run stale, and nulling it forces a new source for
            // this run.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            Rebates.Clear();
            // Guarded because MainWindow can be null, for example before the shell window exists.
            // In that case the loading flag is simply not touched.
            if (Application.Current.MainWindow is not null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }
            // The token is taken before the 200 ms delay, so a call made during the delay
            // cancels this one.
            _currentCancellationToken = CancellationTokenSource.Token;
            var token = _currentCancellationToken;
            await Task.Delay(200);

            try
            {
                // Cleared on every new search so CanCreateRebates turns false until the new
                // results are recalculated.
                IsRecalculated = false;
                var resultList = await _loadRebatesModels(token);
                // The token passed to Task.Run only stops the query if it has not yet started. A
                // query that finishes after a newer search began is discarded here instead.
                if (token.IsCancellationRequested)
                    return;
                foreach (var item in resultList)
                    Rebates.Add(item);
                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow is not null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("Rebates");
                    });
                }
            }
            catch (Exception)
            {
                // When this run was cancelled, a newer search owns IsLoading. Leaving the flag
                // alone keeps the spinner on until that search ends.
                if (Application.Current.MainWindow is not null && !token.IsCancellationRequested)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }


        /// <summary>
        /// The parameter shadows the field of the same name, so the token used is the one captured
        /// by the caller. The lock is released in finally, so a failed query cannot block later
        /// ones.
        /// </summary>
        private async Task<List<RebateModel>> _loadRebatesModels(CancellationToken _currentCancellationToken)
        {
            await _queryLock.WaitAsync();
            try
            {
                var resultList = await Task.Run(() =>
                {
                    return GetQueryResults();
                }, _currentCancellationToken);

                return resultList;
            }
            finally
            {
                _queryLock.Release();
            }
        }

        /// <summary>
        /// Runs on a pool thread and reads the filter properties at the moment the query is built.
        /// A null CustomerId, CurrentRebateType, EffectiveDate or ExpirationDate turns that filter
        /// off.
        /// </summary>
        public List<RebateModel> GetQueryResults()
        {
            var query = DbContext.Rebates.Include("Customer")
                   .Where(x => !x.IsDeleted)
                   .Where(x => x.CustomerId == CustomerId && CustomerId != null || CustomerId == null)
                   .Where(x => CurrentRebateType == null || x.Type == CurrentRebateType)
                   .Where(x =>
                        x.RebateRows.Any(y =>
                            (CurrentThresholdType == null && y.Amount != null && y.Quantity == null && y.M2Quantity == null)
                            ||
                            (CurrentThresholdType != null && CurrentThresholdType == ThresholdType.Amount
                                && y.Quantity == null && y.Amount != null && y.M2Quantity == null)
                            ||
                            (CurrentThresholdType != null && CurrentThresholdType == ThresholdType.Quantity
                                && y.Quantity != null && y.Amount == null && y.M2Quantity == null)
                            ||
                            (CurrentThresholdType != null && CurrentThresholdType == ThresholdType.M2Quantity
                                && y.M2Quantity != null && y.Amount == null && y.Quantity == null)
                        )
                    );
            // TruncateTime drops the stored time of day. With ShowActiveOnly on, an agreement
            // counts as active when its start is on or before today and its end is on or after
            // today.
            return query.Where(x => ShowActiveOnly ? DbFunctions.TruncateTime(x.ExpirationDate) >= DateTime.Today && DbFunctions.TruncateTime(x.EffectiveDate) <= DateTime.Today : true)
                                 .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) >= EffectiveDate && EffectiveDate != null || EffectiveDate == null)
                                 .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) <= ExpirationDate && ExpirationDate != null || ExpirationDate == null)
                                 .ToList()
                                 .Select(x => new RebateModel(x)).ToList();

        }

        /// <summary>
        /// Re-checked when OnValidationTickElapsed raises CanExecuteChanged, since ticking a row
        /// does not notify the command.
        /// </summary>
        public bool CanRecalculateRebates()
        {
            return Rebates.Any(x => x.IsSelected);
        }

        public async Task RecalculateRebates()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            if (Application.Current.MainWindow is not null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }
            // Here the delay comes before the token is taken, so a GetRebates started during the
            // delay takes its own token, but it does not cancel this recalculation.
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Cleared before the work runs and set again only once it succeeds, so
                // CanCreateRebates stays false if the recalculation fails.
                IsRecalculated = false;
                // RecalcRebates is only replaced after the copies are built. A failure, such as a
                // source id no longer in the database, leaves the previous copies in place and
                // only hides the spinner.
                var resultList = await _recalculateRebates(_currentCancellationToken);
                RecalcRebates.Clear();
                foreach (var item in resultList)
                {
                    // Copies start ticked, so CreateRebates saves all of them unless the user
                    // unticks some.
                    item.IsSelected = true;
                    RecalcRebates.Add(item);
                }
                IsRecalculated = true;
                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow is not null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("RecalcRebates");
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow is not null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Builds the copies on a pool thread. As with loading, the token only prevents the work
        /// from starting.
        /// </summary>
        private async Task<List<RebateModel>> _recalculateRebates(CancellationToken _currentCancellationToken)
        {
            var resultList = await Task.Run(() =>
            {
                return _getRecalcResults();
            }, _currentCancellationToken);

            return resultList;
        }

        /// <summary>
        /// Both checks are needed: RecalcRebates can still hold copies from an earlier run after a
        /// new search has cleared IsRecalculated.
        /// </summary>
        public bool CanCreateRebates()
        {
            if (!RecalcRebates.Any() || !IsRecalculated)
            {
                return false;
            }

            return true;
        }

        public RebateModel ModelBuilder(Rebate entity)
        {
            return new RebateModel(entity);
        }
        
        /// <summary>
        /// async void, so every failure inside the Task.Run must be caught here. The catch shows
        /// the message in a dialog and leaves both lists untouched so the user can retry.
        /// </summary>
        public async void CreateRebates()
        {
            // Shows a modal progress dialog that cannot be cancelled. It stays open until the save
            // ends or fails.
            var loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            try
            {
            await Task.Run(() =>
            {
                if (RecalcRebates.Any(x => x.IsSelected))
                {
                    foreach (var rebate in RecalcRebates.Where(x => x.IsSelected))
                    {
                        // The navigation is cleared before saving, leaving CustomerId, copied in
                        // _getRecalcResults, as the link to the customer.
                        rebate.Entity.Customer = null;
                        rebate.Save(DbContext);
                    }

                    // Only agreements whose copy stayed ticked in RecalcRebates get their end date
                    // moved; copies are in the same order as OldRebateIds.
                    var sourceIds = OldRebateIds.Where((id, i) => RecalcRebates[i].IsSelected).ToList();
                    var rebates = DbContext.Rebates.Where(x => sourceIds.Contains(x.Id)).ToList();
                    foreach (var rebate in rebates)
                    {
                        // AddDays keeps the time of day of NewEffectiveDate, so a new start on day
                        // N at 14:00 gives the old agreements an end on day N−1 at 14:00.
                        rebate.ExpirationDate = NewEffectiveDate.AddDays(-1);
                    }
                    // The source rows are loaded tracked here, unlike in _getRecalcResults, so
                    // SaveChanges writes their new end dates.
                    DbContext.SaveChanges();
                }
            });
            }
            catch (Exception ex)
            {
                await loader.CloseAsync();
                await DialogManager.ShowMessageAsync((MetroWindow)Window, string.Empty, ex.Message);
                return;
            }
            await loader.CloseAsync();
            // Runs only after a successful save. Emptying both lists forces a new search before
            // the next recalculation.
            _clearList();
        }

        private void _clearList()
        {
            RecalcRebates.Clear();
            Rebates.Clear();
        }

        /// <summary>
        /// Once copies exist, the tick-all box acts on them. Before that, it acts on the search
        /// results.
        /// </summary>
        private void _setIsSelectedToAll()
        {
            if (RecalcRebates.Any())
            {
                foreach (RebateModel item in RecalcRebates)
                {
                    item.IsSelected = SelectAll;
                }
            }
            else
            {
                foreach (RebateModel item in Rebates)
                {
                    item.IsSelected = SelectAll;
                }

            }
        }

        private List<RebateModel> _getRecalcResults()
        {
            List<RebateModel> newRebates = new List<RebateModel>();
            // Distinct keeps an agreement from being copied twice. With nothing ticked,
            // OldRebateIds keeps its earlier value and an empty list is returned.
            List<int> rebateIds = Rebates.Where(x => x.IsSelected).Select(x => x.Entity.Id).Distinct().ToList();
            if (rebateIds.Any())
            {
                OldRebateIds = rebateIds;
                foreach (int rebateId in rebateIds)
                {
                    Rebate rebate = DbContext.Rebates
                        .Include("Customer")
                        .Include("RebateRows")
                        .Include("RebateTransactionTypes")
                        .Include("RebateProductGroups")
                        .Where(x => x.Id == rebateId).AsNoTracking().First();

                    using (var newRebateModel = new RebateModel(rebate))
                    {
                        newRebateModel.Entity = rebate;
                        // The copy's Id is zeroed first, so the RebateId given to each row below
                        // is also 0. Child rows and link rows all lose their keys, which separates
                        // them from the source agreement.
                        newRebateModel.Entity.Id = 0;
                        newRebateModel.Entity.Customer = rebate.Customer;
                        newRebateModel.Entity.CustomerId = rebate.CustomerId;
                        newRebateModel.Entity.EffectiveDate = NewEffectiveDate;
                        newRebateModel.Entity.ExpirationDate = NewExpirationDate;
                        newRebateModel.Entity.IsDeleted = false;

                        // Only rows that still point at the source agreement are re-keyed. Rows
                        // are included through that same key, so in practice this is all of them.
                        foreach (RebateRow rebateRow in rebate.RebateRows.Where(x => x.RebateId == rebateId).ToList())
                        {
                            rebateRow.Id = 0;
                            rebateRow.RebateId = newRebateModel.Entity.Id;
                        }

                        foreach (RebateTransactionType item in rebate.RebateTransactionTypes)
                        {
                            item.Id = 0;
                            item.RebateId = 0;
                        }

                        foreach (RebateProductGroup item in rebate.RebateProductGroups)
                        {
                            item.Id = 0;
                            item.RebateId = 0;
                        }

                        newRebates.Add(newRebateModel);
                    }
                }
            }

            return newRebates;
        }

        /// <summary>
        /// Called on the base class's validation timer. Raising CanExecuteChanged here is what
        /// keeps both buttons' enabled state in step with row ticks and IsRecalculated.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateRebatesCommand.RaiseCanExecuteChanged();
            RecalculateRebatesCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Overridden with an empty body, so nothing in this view model reacts to culture changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
