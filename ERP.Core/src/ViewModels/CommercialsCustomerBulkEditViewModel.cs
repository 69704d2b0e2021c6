/*
 * Lets the user filter active, non-deleted customers by up to three commercial slots and reassign
 * all three slots of the checked customers in one operation. Changing any filter id calls
 * LoadCustomers, which cancels a pending load, clears the list, waits briefly and runs
 * GetQueryResults on a thread-pool thread. Results from a superseded load are discarded. Save asks
 * for confirmation, writes NewCommercialId, NewCommercial2Id and NewCommercial3Id to every
 * selected customer, reports any error and reloads. The validation tick refreshes whether each
 * command can run, and SelectAll pushes one selection state onto every loaded row.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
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

namespace ERP.Core.ViewModels
{
    public class CommercialsCustomerBulkEditViewModel : Base.BaseViewModel
    {
        private ObservableCollection<CommercialCustomerBulkEditItem> _customers;
        /// <summary>
        /// Cached lookup of non-deleted commercials, filled on the first read of
        /// CommercialComboItems and kept for the lifetime of the view model.
        /// </summary>
        private Dictionary<int, string> _commercialComboItems = null;
        private int? _commercialId = null;
        private int? _commercial2Id = null;
        private int? _commercial3Id = null;
        private DelegateCommand _loadCustomersCommand;
        private DelegateCommand _saveCommand;
        private CancellationTokenSource _cancellationTokenSource = null;
        private bool _isLoading = false;
        private bool _selectAll = false;

        #region PUBLIC PROPERTIES

        public ObservableCollection<CommercialCustomerBulkEditItem> Customers
        {
            get
            {
                if(_customers == null)
                {
                    _customers = new ObservableCollection<CommercialCustomerBulkEditItem>();
                }
                return _customers;
            }
            set
            {
                _customers = value;
                NotifyPropertyChanged();
            }
        }
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if(_commercialComboItems == null)
                {
                    using (var commercialModel = new CommercialModel())
                    {
                        // Each entry maps an Id to "Code - Description", so code "C01" with
                        // description "North" gives "C01 - North". ToDictionary throws if two rows
                        // share an Id.
                        _commercialComboItems = commercialModel.GetEntities(predicate: x => !x.IsDeleted)
                                                               .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _commercialComboItems;
            }
        }

        public int? CommercialId 
        { 
            get => _commercialId;
            set
            {
                // Each filter setter starts a reload without awaiting it. The cancel, the clearing
                // of the list and IsLoading = true happen before the setter returns, and the query
                // finishes later.
                _commercialId = value;
                LoadCustomers();
                NotifyPropertyChanged();
            }
        }
        public int? Commercial2Id 
        {
            get => _commercial2Id;
            set
            {
                _commercial2Id = value;
                LoadCustomers();
                NotifyPropertyChanged();
            }
        }
        public int? Commercial3Id 
        {
            get => _commercial3Id;
            set
            {
                _commercial3Id = value;
                LoadCustomers();
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Target values that Save writes to every selected customer. A null value clears that
        /// slot.
        /// </summary>
        public int? NewCommercialId { get; set; }
        public int? NewCommercial2Id { get; set; }
        public int? NewCommercial3Id { get; set; }

        /// <summary>
        /// When false, the matching filter is ignored. Changing these flags does not reload by
        /// itself, so a change takes effect on the next load.
        /// </summary>
        public bool CommercialIdIsEnabled { get; set; }
        public bool Commercial2IdIsEnabled { get; set; }
        public bool Commercial3IdIsEnabled { get; set; }
        
        public DelegateCommand LoadCustomersCommand
        {
            get
            {
                if (_loadCustomersCommand == null)
                {
                    _loadCustomersCommand = new DelegateCommand(param =>
                        LoadCustomers(),
                        param => CanLoadCustomers()
                    );
                }
                return _loadCustomersCommand;
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(param =>
                        Save(),
                        param => CanSave()
                    );
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// Created lazily. LoadCustomers disposes the old source and nulls the field, so the next
        /// read here returns a fresh source that has not been cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if(_cancellationTokenSource == null)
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
        public bool IsLoading { 
            get => _isLoading; 
            set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        public CommercialsCustomerBulkEditViewModel() : base(true)
        {
            // The first load runs with all three enabled flags at their default false, so every
            // active, non-deleted customer is listed.
            _ = LoadCustomers();
        }

        #region COMMANDS
        public bool CanLoadCustomers()
        {
            return true;
        }

        /// <summary>
        /// Holds the token of the load still in progress, or CancellationToken.None when no load is
        /// pending. LoadCustomers checks it to decide whether an earlier load must be cancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public async Task LoadCustomers()
        {
            // A token other than None means an earlier load has not finished, so its source is
            // cancelled and discarded. That earlier call then drops its results when it resumes.
            if(_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            this.Customers.Clear();
            // The list is already empty at this point, so only the flag itself is reset here.
            SelectAll = false;
            
            Application.Current?.MainWindow?.Dispatcher.Invoke(() => { IsLoading = true; });
            
            // The token is recorded only after this 200 ms pause, so a call made during the pause
            // does not see this load as pending.
            await Task.Delay(200);
            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;

            try
            {
                var customers = await _loadCustomers(token);
                // The query does not watch the token once it has started, so a superseded load
                // still completes and its results are dropped here.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                foreach (var customer in customers)
                {
                    this.Customers.Add(customer);
                }
                // Marks that no load is pending, so the next call skips the cancel step.
                _currentCancellationToken = CancellationToken.None;
                Application.Current?.MainWindow?.Dispatcher.Invoke(() => {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(Customers));
                });
            }
            catch (Exception)
            {
                // A cancelled load leaves IsLoading alone, because the newer load that cancelled
                // it now controls the indicator. Only a real query failure clears it here, and the
                // list stays empty.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                Application.Current?.MainWindow?.Dispatcher.Invoke(() => { IsLoading = false; });
            }
        }

        private async Task<List<CommercialCustomerBulkEditItem>> _loadCustomers(CancellationToken _currentCancellationToken)
        {
            // The token only stops the work from starting if it is already cancelled.
            // GetQueryResults never checks it.
            var newCustomers = await Task.Run(() => GetQueryResults(), _currentCancellationToken);
            return newCustomers;
        }

        public List<CommercialCustomerBulkEditItem> GetQueryResults()
        {
            // Opens its own context on the selected connection string because it runs on a
            // thread-pool thread. The context is disposed when the method returns.
            using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each filter applies only while its enabled flag is set. The flags and ids are
                // read when this query runs, so they reflect the values at that moment rather than
                // when the load began.
                var customerQuery = ctx.Customers
                                       .Where(x => 
                                       !x.IsDeleted && 
                                       x.IsActive)
                                       .Where(x => CommercialIdIsEnabled ? x.CommercialId == CommercialId : true)
                                       .Where(x => Commercial2IdIsEnabled ? x.Commercial2Id == Commercial2Id : true)
                                       .Where(x => Commercial3IdIsEnabled ? x.Commercial3Id == Commercial3Id : true);

                // The full names are joined inside the database query. ToList then loads the rows,
                // so the ordering below runs in memory.
                var selectQuery = customerQuery.Select(x => new
                                    {
                                        CustomerId = x.Id,
                                        CustomerCode = x.Code,
                                        CustomerName1 = x.Name1,
                                        CommercialFullName = x.Commercial.Code + " - " + x.Commercial.Description,
                                        Commercial2FullName = x.Commercial2.Code + " - " + x.Commercial2.Description,
                                        Commercial3FullName = x.Commercial3.Code + " - " + x.Commercial3.Description,
                                        IsSelected = false,
                                    }).ToList();

                // Rows are sorted by customer code with the default string comparer, and every row
                // starts unselected.
                ICollection<CommercialCustomerBulkEditItem> results = selectQuery.OrderBy(x => x.CustomerCode)
                                               .Select(x => new CommercialCustomerBulkEditItem(
                                    customerId: x.CustomerId,
                                    customerCode: x.CustomerCode,
                                    customerName1: x.CustomerName1,
                                    commercialFullName: x.CommercialFullName,
                                    commercial2FullName: x.Commercial2FullName,
                                    commercial3FullName: x.Commercial3FullName,
                                    isSelected: x.IsSelected)
                               ).ToList();

                return results.ToList();

            }
        }

        public bool CanSave()
        {
            // Save is available only once at least one row is checked. OnValidationTickElapsed
            // asks this again on every tick.
            return this.Customers.Any(x => x.IsSelected);
        }

        public async void Save()
        {
            var metroSettings = new MetroDialogSettings { AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text};

            // Nothing is written unless the user confirms the warning dialog.
            MessageDialogResult messageResult = await DialogManager.ShowMessageAsync((MetroWindow)Window, Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_WarningContinue_Label, MessageDialogStyle.AffirmativeAndNegative, metroSettings);

            if (messageResult == MessageDialogResult.Affirmative)
            {
                ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow)this.Window, string.Empty, string.Empty);
                loader.SetIndeterminate();
                Exception saveError = null;
                await Task.Run(() =>
                {
                    try
                    {
                        using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // One context is used for the whole batch, and each selected customer
                            // is reloaded from the database by its id.
                            foreach (var customerChecked in this.Customers.Where(x => x.IsSelected))
                            {
                                // First throws if the customer no longer exists. The catch below
                                // records that exception and shows its message to the user.
                                var customer = ctx.Customers.Where(x => x.Id == customerChecked.CustomerId).First();
                                customer.CommercialId = this.NewCommercialId;
                                customer.Commercial2Id = this.NewCommercial2Id;
                                customer.Commercial3Id = this.NewCommercial3Id;
                                // SaveChanges runs once per customer, so customers updated before
                                // a failure stay saved and the remaining ones are left unchanged.
                                ctx.SaveChanges();

                            }
                            // The targets are reset only when the whole loop finishes without an
                            // exception.
                            NewCommercialId = null;
                            NewCommercial2Id = null;
                            NewCommercial3Id = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        saveError = ex;
                    }
                });
                await loader.CloseAsync();
                if (saveError != null)
                {
                    await DialogManager.ShowMessageAsync((MetroWindow)Window, Properties.Resources.Default_Messages_Warning_Label, saveError.Message);
                }
                // Reloads without awaiting. The reload rebuilds the list, which clears every
                // selection and shows the new assignments.
                LoadCustomers();
            }
        }
        #endregion

        #region EVENTS
        public bool SelectAll 
        { 
            get => _selectAll; 
            set
            {
                _selectAll = value;
                // Setting the flag copies it to every row currently in the list. Checking rows one
                // by one does not change it.
                _setIsSelectedToAll();
                NotifyPropertyChanged();
            }
        }

        private void _setIsSelectedToAll()
        {
            foreach (var cust in this.Customers)
            {
                cust.IsSelected = this.SelectAll;
            }
        }
        #endregion

        #region OVERRIDES
        public override Task OnValidationTickElapsed()
        {
            // Raising CanExecuteChanged on each tick enables or disables Save as rows are checked,
            // because row selection does not notify the commands itself.
            LoadCustomersCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        #endregion
    }

    /// <summary>
    /// One row of the customer query, holding the commercial names ready for display and a bindable
    /// selection flag.
    /// </summary>
    public class CommercialCustomerBulkEditItem : BaseViewItem
    {
        #region PRIVATE MEMBERS
        private bool _isSelected;
        #endregion

        #region PUBLIC PROPERTIES
        public int CustomerId { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName1 { get; set; }
        public string CommercialFullName { get; set; }
        public string Commercial2FullName { get; set; }
        public string Commercial3FullName { get; set; }
        public bool IsSelected 
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // The notification lets selection changes pushed by _setIsSelectedToAll appear in
                // the view.
                NotifyPropertyChanged();
            }
        }
        #endregion

        public CommercialCustomerBulkEditItem(
            int customerId,
            string customerCode,
            string customerName1,
            string commercialFullName,
            string commercial2FullName,
            string commercial3FullName,
            bool isSelected
        ){
            CustomerId = customerId;
            CustomerCode = customerCode;
            CustomerName1 = customerName1;
            CommercialFullName = commercialFullName;
            Commercial2FullName = commercial2FullName;
            Commercial3FullName = commercial3FullName;
            IsSelected = isSelected;
        }
    }

}
