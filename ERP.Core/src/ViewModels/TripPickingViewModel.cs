/*
 * Drives the trip picking editor. It loads one trip by id into a locked TripModel and wraps each
 * non-deleted trip row in a child view model that shares this DbContext and calls back
 * UpdatePropertiesData. The summary totals are derived from those rows. Creating product
 * transactions runs validation helpers, a save that inherits the _isSaving guard, several yes/no
 * prompts, and then builds grouped transactions and opens an editor window. Once that editor
 * closes and the trip has transactions, this window closes and the trip leaves the caller's list.
 * Dispose releases the children and unlocks the model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TripPickings;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TripRows;
using ERP.Core.ViewModels.TripRowPallets;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using LinqKit;
using Microsoft.CSharp.RuntimeBinder;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Window, DbContext, IsOpenedInView and the validation tick are inherited from BaseViewModel,
    /// which is constructed with true.
    /// </summary>
    public class TripPickingViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Command backing fields are built lazily by their getters. Dispose nulls the four
        /// non-save commands, so a later get would build a fresh command.
        /// </summary>
        private DelegateCommand _saveAsyncCommand;
        private DelegateCommand _saveAndCloseAsyncCommand;
        private DelegateCommand _createProductTransactionsCommand;
        private DelegateCommand _quickPalletSelectionCommand;
        private DelegateCommand _loadAllPalletsCommand;
        private DelegateCommand _exportCommand;
        /// <summary>
        /// Null means not built yet. The TripRowCollectionItemViewModels getter rebuilds the list
        /// from Model.Entity.TripRows, so QuickPalletSelection and Dispose reset it to null to
        /// force or drop a rebuild.
        /// </summary>
        private ObservableCollection<TripRowCollectionItemViewModel> _tripRowCollectionItemViewModels = null;
        /// <summary>
        /// Backing field for SelectedTripRow. CanLoadPallets, LoadPallets and
        /// _getLoadedAvailablePallets all read the row through that property.
        /// </summary>
        private TripRowCollectionItemViewModel _selectedTripRow;
        /// <summary>
        /// Loaded once in the constructor and locked there. Dispose unlocks it.
        /// </summary>
        private TripModel _model;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private DriversSearchListViewModel _driversSearchListViewModel;
        /// <summary>
        /// Re-entry guard shared by SaveAsync, SaveAndCloseAsync and CreateProductTransactions.
        /// Whichever method sets it clears it again before returning. When
        /// CreateProductTransactions calls SaveAsync, SaveAsync leaves the flag to its caller.
        /// </summary>
        private bool _isSaving;
        /// <summary>
        /// Ensures the disposing branch of Dispose runs only once, even if Dispose is called again.
        /// </summary>
        private bool disposedValue;

        #endregion Fields

        #region Properties

        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                if (_saveAsyncCommand == null)
                {
                    // Runs with the default argument, so SaveAsync takes and releases the
                    // _isSaving guard itself.
                    _saveAsyncCommand = new DelegateCommand(param =>
                    {
                        SaveAsync();
                    });
                }
                return _saveAsyncCommand;
            }
        }

        public DelegateCommand SaveAndCloseAsyncCommand
        {
            get
            {
                if (_saveAndCloseAsyncCommand == null)
                {
                    _saveAndCloseAsyncCommand = new DelegateCommand(param =>
                    {
                        // The window is closed only if the save produced a result. See
                        // SaveAndCloseAsync.
                        SaveAndCloseAsync();
                    });
                }
                return _saveAndCloseAsyncCommand;
            }
        }

        public DelegateCommand CreateProductTransactionsCommand
        {
            get
            {
                if (_createProductTransactionsCommand == null)
                {
                    // The can-execute predicate only checks IsOpenedInView. The heavier
                    // asynchronous checks in CanCreateProductTransactions run after the command
                    // fires, and OnValidationTickElapsed re-raises the can-execute state on each
                    // tick.
                    _createProductTransactionsCommand = new DelegateCommand(
                    async param => await CreateProductTransactions(),
                       param => _canCreateProductTransactions());
                }
                return _createProductTransactionsCommand;
            }
        }

        public DelegateCommand QuickPalletSelectionCommand
        {
            get
            {
                if (_quickPalletSelectionCommand == null)
                {
                    // Has no can-execute predicate, so it is always enabled.
                    _quickPalletSelectionCommand = new DelegateCommand(
                   param => QuickPalletSelection());
                }
                return _quickPalletSelectionCommand;
            }
        }

        public DelegateCommand LoadAllPalletsCommand
        {
            get
            {
                if (_loadAllPalletsCommand == null)
                {
                    // Enabled through CanLoadPallets, which queries the database for available
                    // pallets. The SelectedTripRow setter and LoadPallets both re-raise its state
                    // so that the button follows the selection and each load.
                    _loadAllPalletsCommand = new DelegateCommand(
                        param => LoadPallets(),
                        param => CanLoadPallets());
                }
                return _loadAllPalletsCommand;
            }
        }

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    // Enabled only after the trip has a document number different from
                    // TripModel.EmptyDocumentNumber. OnValidationTickElapsed re-evaluates this
                    // periodically.
                    _exportCommand = new DelegateCommand(
                       param => Export(),
                       param => CanExport());
                }
                return _exportCommand;
            }
        }

        public ObservableCollection<TripRowCollectionItemViewModel> TripRowCollectionItemViewModels
        {
            get
            {
                if (_tripRowCollectionItemViewModels == null)
                {
                    _tripRowCollectionItemViewModels = new ObservableCollection<TripRowCollectionItemViewModel>();
                    // Rows flagged IsDeleted at build time never enter the collection. Each child
                    // gets the window, the shared DbContext, the trip model and a callback to
                    // UpdatePropertiesData, which refreshes the two totals the child rows drive.
                    foreach (var tripRow in Model.Entity.TripRows.Where(x => !x.IsDeleted))
                    {
                        _tripRowCollectionItemViewModels.Add(new TripRowCollectionItemViewModel(new TripRowModel(tripRow), Window, DbContext, Model, delegate { UpdatePropertiesData(); }));
                    }
                }

                return _tripRowCollectionItemViewModels;
            }
        }

        public TripRowCollectionItemViewModel SelectedTripRow
        {
            get
            {
                return _selectedTripRow;
            }
            set
            {
                _selectedTripRow = value;
                // LoadAllPalletsCommand is re-raised after the change notification because
                // CanLoadPallets returns false with no selected row and otherwise filters pallets
                // by this row.
                NotifyPropertyChanged("SelectedTripRow");

                LoadAllPalletsCommand.RaiseCanExecuteChanged();
            }
        }

        public TripModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
            }
        }

        /// <summary>
        /// The caller's trip list. It may be null. After product transactions are confirmed in the
        /// editor window, the trip with the matching Id is removed from it.
        /// </summary>
        private ObservableCollection<TripItem> _sourceObservableCollection { get; set; }

        #region Resume Tab Properties

        public string StatusTranslated
        {
            get
            {
                // Wraps the trip's StatusIdComboBoxItem in a ComboBoxItemModel and returns that
                // entity's Name.
                var _keyValuePair = Model.Entity.StatusIdComboBoxItem;
                return new ComboBoxItemModel(_keyValuePair).Entity.Name;
            }
        }

        public decimal TotalM3
        {
            get
            {
                // The trip's own TruckloadM3 wins when it is set and non-zero, otherwise the rows'
                // values are summed. Example: trip value null with rows 12.5 and 7.5 gives 20,
                // while a trip value of 30 gives 30 whatever the rows hold. DefaultIfEmpty makes
                // an empty row list yield 0.
                if (Model.Entity.TruckloadM3.IsNullOrZero())
                {
                    return TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted).Select(x => x.Model.Entity.TruckloadM3).DefaultIfEmpty(decimal.Zero).Sum();
                }
                return Model.Entity.TruckloadM3.Value;
            }
        }

        public decimal RealM3
        {
            get
            {
                // Sums each child's CurrentM3 without an IsDeleted filter. Rows that
                // CanCreateProductTransactions flags deleted are also removed from this collection
                // there. Refreshed through UpdatePropertiesData.
                return TripRowCollectionItemViewModels.Sum(x => x.CurrentM3);
            }
        }

        public int TotalUdc
        {
            get
            {
                // Adds up the UdcNumber of each row's delivery, counting 0 for a row without a
                // DeliveryModel. An empty list also gives 0.
                return TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted).ToList().Select(x => x.Model.DeliveryModel?.UdcNumber ?? 0).DefaultIfEmpty(0).Sum();
            }
        }

        public int TotalUdcMatch
        {
            get
            {
                // Sums CurrentUdcNumber across the child rows, for comparison with TotalUdc.
                // Refreshed through UpdatePropertiesData.
                return TripRowCollectionItemViewModels.Sum(x => x.CurrentUdcNumber);
            }
        }

        public int TotalDestinations
        {
            get
            {
                // Counts distinct non-null, non-zero DestinationIds and, separately, distinct
                // PlantIds, then adds the two. Example: destinations 5, 5, 8 and one plant 3 give
                // 2 + 1 = 3. A row with both ids counts in each set.
                var cSupplier = TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.Model.Entity.DestinationId != null && x.Model.Entity.DestinationId != 0)
                                       .Select(x => x.Model.Entity.DestinationId)
                                       .Distinct()
                                       .Count();

                var cPlant = TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.Model.Entity.PlantId != null && x.Model.Entity.PlantId != 0)
                                       .Select(x => x.Model.Entity.PlantId)
                                       .Distinct()
                                       .Count();
                return cSupplier + cPlant;

            }
        }

        public int TotalDeposits
        {
            get
            {
                // Counts distinct DepositIds of non-deleted rows, leaving out 0.
                return TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.Model.Entity.DepositId != 0)
                                       .Select(x => x.Model.Entity.DepositId)
                                       .Distinct()
                                       .Count();
            }
        }

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    // Created on first read, preselecting the trip's CarrierId, or 0 when it has
                    // none.
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Model.Entity.CarrierId.GetValueOrDefault(), Window);
                    _carriersSearchListViewModel.isAddEnabled = true;
                    // After a carrier is added from the list, it is re-read from the shared
                    // context together with its CarrierDrivers. If it has any, the trip's driver
                    // becomes the last one linked and the driver list preselects that driver.
                    _carriersSearchListViewModel.AfterAdd = new Action<int>((insertedId) =>
                    {
                        if (!insertedId.IsNullOrZero())
                        {
                            var res = DbContext.Carriers.Include("CarrierDrivers").Where(x => x.Id == insertedId && x.IsDeleted == false).FirstOrDefault();
                            if (res.CarrierDrivers.LastOrDefault() != null)
                            {
                                Model.Entity.DriverId = res.CarrierDrivers.Last().DriverId;
                                DriversSearchListViewModel.SelectedModel = DbContext.Drivers.Where(x => x.Id == Model.Entity.DriverId.Value && x.IsDeleted == false).ToList().Select(x => new DriverModel(x)).FirstOrDefault();
                                NotifyPropertyChanged(nameof(DriversSearchListViewModel));
                            }
                        }
                    });
                }

                return _carriersSearchListViewModel;
            }
            set
            {
                _carriersSearchListViewModel = value;
            }
        }

        public DriversSearchListViewModel DriversSearchListViewModel
        {
            get
            {
                if (_driversSearchListViewModel == null)
                {

                    _driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId.GetValueOrDefault(), Window);
                    _driversSearchListViewModel.isAddEnabled = true;
                    // Restricts the driver list to drivers linked to the trip's carrier. The
                    // lambda captures this, so the CarrierId is read when the query runs, not when
                    // the filter is added.
                    _driversSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(expressionResult => expressionResult.CarrierDrivers.Any(x => x.CarrierId == this.Model.Entity.CarrierId && x.Driver.IsDeleted == false));

                    // A newly added driver is linked to the trip's current carrier through a
                    // CarrierDriver saved in the search list's own DbContext. That link lets the
                    // new driver pass the filter above. Nothing is linked when the trip has no
                    // carrier.
                    _driversSearchListViewModel.AfterAdd = new Action<int>((insertedId) =>
                    {
                        if (!insertedId.IsNullOrZero() && Model.Entity.CarrierId.HasValue)
                        {
                            if (Model.Entity.CarrierId.HasValue)
                            {
                                CarrierDriver result = new CarrierDriver() { CarrierId = Model.Entity.CarrierId.Value, DriverId = insertedId };
                                _driversSearchListViewModel.DbContext.CarriersDrivers.Add(result);
                                _driversSearchListViewModel.DbContext.SaveChanges();
                            }
                        }
                    });
                }

                return _driversSearchListViewModel;
            }
        }

        #endregion Resume Tab Properties

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Loads the trip with TripModel.DefaultIncludes in the given context and locks it. Dispose
        /// unlocks it. DbContext is assigned after the model is built, and the children read it
        /// lazily later.
        /// </summary>
        public TripPickingViewModel(ObservableCollection<TripItem> sourceObservableCollection, int tripId, ErpDatabaseContainer dbContext) : base(true)
        {
            _sourceObservableCollection = sourceObservableCollection;
            Model = new TripModel(tripId, dbContext, TripModel.DefaultIncludes);
            Model.Lock();
            DbContext = dbContext;

        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// On each tick, re-evaluates the create and export commands. It then lets every
        /// non-deleted row with a non-zero pallet quantity refresh its tolerance warning through
        /// one short-lived context before deferring to the base tick.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            CreateProductTransactionsCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            if (TripRowCollectionItemViewModels != null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var tripRow in TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.TotalPalletQuantity != 0))
                    {
                        await tripRow.SetToleranceWarning(dbContext);
                    }
                }
            }
            await base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Notifies only TotalUdcMatch and RealM3, the totals that depend on child row state. The
        /// other totals are not refreshed here.
        /// </summary>
        public void UpdatePropertiesData()
        {
            NotifyPropertyChanged(nameof(TotalUdcMatch));
            NotifyPropertyChanged(nameof(RealM3));
        }

        /// <summary>
        /// Runs the pre-conditions for creating transactions in order, stopping at the first
        /// failure. Most checks use a fresh context, and the last check uses the entity alone.
        /// Apart from the first check, which asks the user, each failure sends an error
        /// notification and returns false.
        /// </summary>
        private async Task<bool> CanCreateProductTransactions()
        {
            if (IsOpenedInView)
            {
                return false;
            }

            string _error = string.Empty;
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Item1 holds a message when deliveries of this trip are already referenced by
                // product transactions, and Item2 holds the referring rows.
                var errorTuple = await TripPickingHelper.CheckProductTransactionsReferringDeliveries(Model.Entity, dbContext);
                if (!string.IsNullOrWhiteSpace(errorTuple.Item1))
                {
                    var settings = new MetroDialogSettings() { AffirmativeButtonText = Resources.Default_Tooltips_Ok_Text, NegativeButtonText = Resources.Default_Actions_Back_Button_Text };
                    errorTuple.Item1 += "\n" + Resources.TripPickings_RemoveDeliveriesToContinue_Text;
                    var result = await DialogManager.ShowMessageAsync(
                        (MahApps.Metro.Controls.MetroWindow)Window,
                       Resources.Default_Messages_Warning_Label, errorTuple.Item1, MessageDialogStyle.AffirmativeAndNegative, settings);

                    // Choosing Back aborts. Choosing Ok continues after those rows are dropped
                    // from the trip below.
                    if (result == MessageDialogResult.Negative)
                    {
                        _isSaving = false;
                        return false;
                    }

                    // Rows whose DeliveryId appears in Item2 are flagged deleted on the entity and
                    // removed from the child list. ToList copies the list first so that it can be
                    // modified while looping.
                    var productTransactionRows = errorTuple.Item2.Where(x => x.DeliveryId.HasValue).Select(x => x.DeliveryId).ToList();
                    foreach (var tripRow in TripRowCollectionItemViewModels.ToList<TripRowCollectionItemViewModel>())
                    {
                        if (productTransactionRows.Contains(tripRow.Model.Entity.DeliveryId))
                        {
                            tripRow.Model.Entity.IsDeleted = true;
                            TripRowCollectionItemViewModels.Remove(tripRow);
                        }
                    }
                }

                // Check if a delivery's product doesn't require third party 
                _error = await TripPickingHelper.CheckThirdPartyDeliveryIds(Model.Entity, dbContext);
                if (!string.IsNullOrWhiteSpace(_error))
                {
                    NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, _error, NotificationType.Error);

                    return false;
                }

                // Checks if any pallet has more quantity than it's owner production order row, that is, demands a separate deposit to avoid overlapping
                _error = await TripPickingHelper.CheckPallets(Model.Entity, dbContext);
                if (!string.IsNullOrWhiteSpace(_error))
                {
                    NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, _error, NotificationType.Error);

                    return false;
                }

                // A non-empty result gives one notification for each message before the method
                // returns false.
                var checkDifferent = await TripPickingHelper.CheckBlockShippingIfVehicleTypeIsDifferentFromDestinationOrCustomer(Model.Entity);
                if (checkDifferent != null && checkDifferent.Any())
                {
                    foreach (var _errorAt in checkDifferent)
                    {
                        NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, _errorAt, NotificationType.Error);

                    }
                    return false;
                }

            }

            // Runs after the short-lived context is disposed. A non-empty result is reported with
            // a fixed resource text instead of the returned message.
            _error = await TripPickingHelper.CheckTripRowsPallets(Model.Entity);
            if (!string.IsNullOrWhiteSpace(_error))
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.Entities_TripRow_Properties_NoPalletsAlert_Label, NotificationType.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The synchronous predicate used by CreateProductTransactionsCommand. It shares only the
        /// IsOpenedInView test with CanCreateProductTransactions.
        /// </summary>
        private bool _canCreateProductTransactions()
        {
            return !IsOpenedInView;
        }

        /// <summary>
        /// The full shipping flow. It validates, optionally confirms multi-BOM quantities, saves,
        /// and confirms tolerances, empty rows, partial pallets and customer blocks. It then builds
        /// grouped transactions and opens the editor. Every user refusal or failed step clears
        /// _isSaving and returns.
        /// </summary>
        public async Task CreateProductTransactions()
        {
            // Sets the is busy layout.
            if (_isSaving)
            {
                return;
            }

            _isSaving = true;

            // Checks needed conditions to proceed
            bool checkCanCreateProductTransactions = await CanCreateProductTransactions();
            if (!checkCanCreateProductTransactions)
            {
                _isSaving = false;
                return;
            }

            // When the Trips.ShouldValidateMultiBomQuantitiesWhenShipping setting is on, each
            // message is shown in turn, and choosing Back on any of them aborts.
            if (AppSettings.GetValue<bool>("Trips.ShouldValidateMultiBomQuantitiesWhenShipping"))
            {
                var messageResults = await TripPickingHelper.ValidateMultiBomComponents(TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.TotalPalletQuantity != 0).Select(x => x.Model.Entity).ToList(), DbContext);
                foreach (var it in messageResults)
                {
                    MetroDialogSettings metroDialogSettings = new MetroDialogSettings() { AffirmativeButtonText = Resources.Default_Tooltips_Ok_Text, NegativeButtonText = Resources.Default_Actions_Back_Button_Text };
                    var messageResult = await DialogManager.ShowMessageAsync(
                        (MahApps.Metro.Controls.MetroWindow)Window,
                       Resources.Default_Messages_Warning_Label, it, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                    if (messageResult == MessageDialogResult.Negative)
                    {
                        _isSaving = false;
                        return;
                    }
                }
            }

            // Passes isCreatingMovements so that SaveAsync neither rejects the call because
            // _isSaving is already set nor clears the flag this method holds.
            var saved = await SaveAsync(isCreatingMovements: true);
            if (!saved)
            {
                _isSaving = false;
                return;
            }

            // Checks if there's any quantity/tolerance mismatch
            string errorMessages = await TripPickingHelper.HandleTolerances(DbContext, TripRowCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.TotalPalletQuantity != 0).Select(x => x.Model.Entity).ToList());
            // The tolerance check runs after the save, on the non-deleted rows that carry pallet
            // quantity.
            if (!string.IsNullOrWhiteSpace(errorMessages))
            {
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", null, null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null)
                };

                var messageResult = await DialogManager.ShowMessageAsync((MahApps.Metro.Controls.MetroWindow)Window,
                      App.Resources.GetByKey("Default.Messages.WarningContinue.Label", null, null), errorMessages, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (messageResult == MessageDialogResult.Negative)
                {
                    _isSaving = false;
                    return;
                }
            }

            // Checks for empty rows with no pallets or with pallets whose quantity is zero
            string rowsMessage = await TripPickingHelper.CheckForEmptyRows(DbContext, Model.Entity.TripRows);
            if (!string.IsNullOrWhiteSpace(rowsMessage))
            {
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };

                var messageResult = await DialogManager.ShowMessageAsync((MahApps.Metro.Controls.MetroWindow)Window,
                      Resources.Default_Messages_Warning_Label, rowsMessage + Environment.NewLine + Resources.Entities_TripPickings_Properties_RemoveEmptyRows, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (messageResult == MessageDialogResult.Negative)
                {
                    _isSaving = false;
                    return;
                }

                // Declining keeps the rows and aborts. Accepting flags every non-deleted row
                // without a non-deleted pallet on the entity list, which is not the child
                // collection, and saves before transactions are built from TripRows.
                foreach (TripRow emptyTripRow in Model.Entity.TripRows.Where(x => !x.TripRowPallets.Any(rowpallet => !rowpallet.IsDeleted) && !x.IsDeleted))
                {
                    emptyTripRow.IsDeleted = true;
                }

                await DbContext.SaveChangesAsync();
            }

            // Checks if there's a partial as an individual pallet
            string palletsMessage = await TripPickingHelper.CheckForWholePallets(DbContext, Model.Entity.TripRows);
            if (!string.IsNullOrWhiteSpace(palletsMessage))
            {
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", null, null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null)
                };

                var messageResult = await DialogManager.ShowMessageAsync((MahApps.Metro.Controls.MetroWindow)Window,
                      App.Resources.GetByKey("Default.Messages.WarningContinue.Label", null, null), palletsMessage, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (messageResult == MessageDialogResult.Negative)
                {
                    _isSaving = false;
                    return;
                }
            }

            // Items are built from all entity TripRows. They feed both the customer block check
            // and the grouping below.
            var newTransactionItems = await TripPickingHelper.BuildTripPickingCreateProductTransactionsItem(DbContext, Model.Entity.TripRows);

            var customerBlocksMessage = await TripPickingHelper.TriggeredBlockedCustomersCheck(DbContext, newTransactionItems);
            if (!string.IsNullOrWhiteSpace(customerBlocksMessage))
            {
                // With the Trips.CustomerBlocksMustStop setting on, the dialog has a single button
                // carrying the No label. Otherwise it offers Yes and No.
                MessageDialogStyle style = (AppSettings.GetValue<bool>("Trips.CustomerBlocksMustStop") ? MessageDialogStyle.Affirmative : MessageDialogStyle.AffirmativeAndNegative);
                MetroDialogSettings metroDialogSettings = AppSettings.GetValue<bool>("Trips.CustomerBlocksMustStop")
                ? new MetroDialogSettings() { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null) }
                : new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", null, null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null)
                };

                // Falls back to the application's main window cast as a MetroWindow when this view
                // model has no Window.
                var messageResult = await DialogManager.ShowMessageAsync(Window != null ? Window : Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow,
                      App.Resources.GetByKey("Default.Messages.Warning.Label", null, null), customerBlocksMessage + "\n" + App.Resources.GetByKey("Entities.ProductTransactionRows.Continue.Label", null, null), style, metroDialogSettings);

                // Only the two-button dialog can stop the flow here, and any result other than
                // Affirmative returns.
                if (style == MessageDialogStyle.AffirmativeAndNegative && messageResult != MessageDialogResult.Affirmative)
                {
                    _isSaving = false;
                    return;
                }
            }

            // Groups multiple movements of the same type with the same material description
            var itemsDistinct = await TripPickingHelper.GetGroupedItems(newTransactionItems);

            // The new transactions are stamped with the current session's user id.
            var transactions = await TripPickingHelper.GetNewProductTransaction(DbContext, Model.Entity, Domain.Components.SessionHandler.CurrentSession.UserId, itemsDistinct);

            ObservableCollection<DynaOutboundProductTransactionModel> ListModels = new ObservableCollection<DynaOutboundProductTransactionModel>();

            foreach (var item in transactions)
            {
                ListModels.Add(new DynaOutboundProductTransactionModel(item, false, true));
            }

            // Empties the source list once each item has been wrapped. ListModels keeps the items.
            transactions.Clear();

            // Opens the movements editor window
            var child = new Child(new TripPickingProductTransaction(ListModels, Model, itemsDistinct))
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };

            (child.DataContext as TripPickingProductTransactionsViewModel).SaveTrip = new Action(() => { DbContext.SaveChanges(); });

            (child.DataContext as BaseViewModel).Window = child;
            // When the editor closes, a fresh context checks for any non-deleted product
            // transaction with this trip's Id. Only then does this window close and the trip leave
            // the source list.
            WindowsManager.OpenWindow(child, Window, "Entities.Widget.Properties.ProductTransactionsBoard.Label", new Action(() =>
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    bool checkDone = dbContext.ProductTransactions.Any(x => !x.IsDeleted && x.TripId == Model.Entity.Id);
                    if (checkDone)
                    {
                        Window.Close();
                        if (_sourceObservableCollection != null)
                        {
                            var toRemoved = _sourceObservableCollection.FirstOrDefault(x => x.Id == Model.Entity.Id);

                            if (toRemoved != null)
                            {
                                _sourceObservableCollection.Remove(toRemoved);
                            }
                        }
                    }
                }
            }));
            // Cleared once OpenWindow returns, not from the close callback.
            _isSaving = false;
        }

        /// <summary>
        /// Opens a 1000x800 selection window on the trip id and the shared DbContext. When it
        /// closes, the row list is reset so that the getter rebuilds it from Model.Entity.TripRows,
        /// and the dependent bindings and totals are re-notified.
        /// </summary>
        public void QuickPalletSelection()
        {
            WindowsManager.OpenWindow(new Child(new TripPickingsQuickPalletSelection(Model.Entity.Id, DbContext))
            {
                Width = 1000,
                Height = 800
            }, "Views.MainWindow.Menu.Items.FiredProductTransactions.Text", new Action(() =>
            {
                _tripRowCollectionItemViewModels = null;
                NotifyPropertyChanged(nameof(TripRowCollectionItemViewModels));
                NotifyPropertyChanged(nameof(Model));
                UpdatePropertiesData();
            }));
        }

        /// <summary>
        /// Saves the model through the shared context and reports success as a non-null result from
        /// Model.Save. It contains no await, so the returned task has already completed.
        /// </summary>
        public async Task<bool> SaveAsync(bool isCreatingMovements = false)
        {
            if (!isCreatingMovements)
            {
                // Sets the is busy layout.
                if (_isSaving)
                {
                    return false;
                }

                _isSaving = true;
            }

            var result = Model.Save(DbContext);

            if (!isCreatingMovements)
            {
                _isSaving = false;
            }

            return result != null;
        }

        /// <summary>
        /// Uses the same guard and save as SaveAsync, but closes the window only when the save
        /// returned a result.
        /// </summary>
        public async Task<bool> SaveAndCloseAsync()
        {
            // Sets the is busy layout.
            if (_isSaving)
            {
                return false;
            }

            _isSaving = true;

            var result = Model.Save(DbContext);
            if (result != null)
            {
                Window.Close();
            }
            _isSaving = false;

            return result != null;
        }

        /// <summary>
        /// Enabled when at least one available pallet is not yet in use. Checked items already on
        /// any matching row are subtracted, and unchecked items are subtracted only if the selected
        /// row already holds their pallet. Example: available A, B and C, with A checked on another
        /// row and B unchecked on this row, leaves C, so the result is true.
        /// </summary>
        public bool CanLoadPallets()
        {
            if (SelectedTripRow == null)
            {
                return false;
            }

            var pallets = TripRowPalletModel.GetAvailablePallets(SelectedTripRow.Model, DbContext).ToList();

            List<TripRowPalletCollectionItemViewModel> quickSelected = _getLoadedAvailablePallets();
            foreach (var item in quickSelected)
            {
                var _rem = pallets.FirstOrDefault(x => x.Id == item.Model.Entity.PalletId);
                if (item.IsChecked && _rem != null)
                {
                    pallets.Remove(_rem);
                }
                if (!item.IsChecked && SelectedTripRow.TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.PalletId == item.Model.Pallet.Id))
                {
                    pallets.Remove(_rem);
                }
            }

            return pallets.Any();
        }

        public async Task LoadPallets()
        {
            // AsNoTracking loads the pallets without change tracking. Only their Id and Quantity
            // are copied into new TripRowPallets below.
            var pallets = TripRowPalletModel.GetAvailablePallets(SelectedTripRow.Model, DbContext).AsNoTracking().ToList();
            List<TripRowPalletCollectionItemViewModel> quickSelected = _getLoadedAvailablePallets();
            foreach (var item in quickSelected)
            {
                // Every pallet already listed on a matching row is dropped from the available
                // list, whether or not it is checked, so it is never added twice.
                var _rem = pallets.FirstOrDefault(x => x.Id == item.Model.Entity.PalletId);
                if (_rem != null)
                {
                    pallets.Remove(_rem);
                }
                // An unchecked item is moved from its current row list to the selected row, and
                // its SourceInnerEditableListViewModel is re-pointed there. An item already on the
                // selected row is removed and re-added to the same list.
                if (!item.IsChecked)
                {
                    (item.SourceInnerEditableListViewModel as TripRowPalletsInnerEditableListViewModel).TripRowPalletCollectionItemViewModels.Remove(item);
                    item.SourceInnerEditableListViewModel = SelectedTripRow.TripRowPalletsInnerEditableListViewModel;
                    SelectedTripRow.TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels.Add(item);
                }

            }

            foreach (var pallet in pallets)
            {
                if (!SelectedTripRow.TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.PalletId == pallet.Id))
                {
                    // The new row pallet takes the pallet's full Quantity.
                    var tripRowPallet = new TripRowPallet { PalletId = pallet.Id, Quantity = pallet.Quantity };
                    TripRowPalletModel targetModel = new TripRowPalletModel(tripRowPallet);
                    SelectedTripRow.TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels.Add(new TripRowPalletCollectionItemViewModel(
                        targetModel, this.Window,
                        DbContext, SelectedTripRow.TripRowPalletsInnerEditableListViewModel,
                        delegate { UpdatePropertiesData(); }));
                }
            }
            // Both commands are re-raised because this load changes whether any pallets remain and
            // which pallets the selected row holds.
            LoadAllPalletsCommand.RaiseCanExecuteChanged();
            SelectedTripRow.TripRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Collects the pallet items of all rows that could serve the selected row's delivery. It
        /// keeps the same product, then narrows by the delivery's production order row when it has
        /// one, or otherwise by its sales order row. The results in each narrowed branch are sorted
        /// by Sscc.
        /// </summary>
        private List<TripRowPalletCollectionItemViewModel> _getLoadedAvailablePallets()
        {
            var quickSelected = TripRowCollectionItemViewModels.SelectMany(x => x.TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels).ToList();
            quickSelected = quickSelected.Where(x => x.Model.Pallet.ProductId == SelectedTripRow.Model.ProductId).ToList();

            if (SelectedTripRow.Model.Entity.Delivery.ProductionOrderRowId.HasValue)
            {
                quickSelected = quickSelected.Where(x => x.Model.Pallet.ProductionOrderRowId == SelectedTripRow.Model.Entity.Delivery.ProductionOrderRowId).OrderBy(x => x.Model.Pallet.Sscc).ToList();
            }
            else
            {
                if (SelectedTripRow.Model.Entity.Delivery.SalesOrderRowId.HasValue)
                {
                    // Loads the sales order row and its order in one query on the shared context.
                    var salesItem = DbContext.SalesOrderRows.Where(x => x.Id == SelectedTripRow.Model.Entity.Delivery.SalesOrderRowId).Select(x => new { SalesOrderRow = x, Order = x.Order }).First();
                    if (salesItem.Order.IsLocked)
                    {

                        // For a locked order, a pallet qualifies only if its production order row
                        // has a ProductionOrderId equal to the SalesOrderId and the same RowNumber
                        // as the sales row.
                        quickSelected = quickSelected.Where(x => x.Model.Pallet.ProductionOrderRow != null && x.Model.Pallet.ProductionOrderRow.ProductionOrderId == salesItem.SalesOrderRow.SalesOrderId && x.Model.Pallet.ProductionOrderRow.RowNumber == salesItem.SalesOrderRow.RowNumber).OrderBy(x => x.Model.Pallet.Sscc).ToList();
                    }
                    else
                    {
                        // For an unlocked order, pallets qualify if they have no production order
                        // row or if that row's order is not locked.
                        quickSelected = quickSelected.Where(x => x.Model.Pallet.ProductionOrderRow == null || (x.Model.Pallet.ProductionOrderRow != null && !x.Model.Pallet.ProductionOrderRow.Order.IsLocked)).OrderBy(x => x.Model.Pallet.Sscc).ToList();
                    
                    }
                }
                else
                {
                    // A delivery without any order row gets the same filter as an unlocked sales
                    // order.
                    quickSelected = quickSelected.Where(x => x.Model.Pallet.ProductionOrderRow == null || (x.Model.Pallet.ProductionOrderRow != null && !x.Model.Pallet.ProductionOrderRow.Order.IsLocked)).OrderBy(x => x.Model.Pallet.Sscc).ToList();

                }

            }
            return quickSelected;

        }
        public bool CanExport()
        {
            // A trip still carrying TripModel.EmptyDocumentNumber cannot be exported.
            return Model.Entity.DocumentNumber != TripModel.EmptyDocumentNumber;
        }

        public async Task Export()
        {
            try
            {
                // Uses its own context, so the export reads the trip as stored in the database
                // rather than the unsaved edits in DbContext.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    #region Loader

                    var loader = await DialogManager.ShowProgressAsync((MahApps.Metro.Controls.MetroWindow)Window, string.Empty, string.Empty, false);
                    loader.SetIndeterminate();

                    // Lazy loading lets navigation properties beyond the Include load on demand
                    // while this context is alive.
                    dbContext.Configuration.LazyLoadingEnabled = true;

                    Trip receptionEntity = dbContext.Trips.Include("Carrier.Supplier").Where(x => x.Id == Model.Entity.Id).First();

                    TripModel receptionModel = new TripModel(receptionEntity);

                    PdfExporter<Trip> exporter = new PdfExporter<Database.Trip>()
                    {
                        DataSource = receptionModel
                    };

                    // Takes the first PDF template whose type name is "Trip".
                    PdfTemplate formatEntity = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "Trip");
                    PdfTemplateModel formatModel = new PdfTemplateModel(formatEntity);

                    var generatedFilePath = await Exporter.ExportTask(exporter, formatModel, null, null, new Progress<int>(), false, true);

                    await loader.CloseAsync();

                    // Opens the generated file with the application associated with its type.
                    Process.Start(generatedFilePath);

                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Methods

        #region Disposers

        /// <summary>
        /// The base class is disposed first, then this view model's own state is released once. The
        /// commands and selection are nulled, the search lists and row children are disposed, and
        /// the model is unlocked to pair with the constructor's Lock.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _createProductTransactionsCommand = null;
                    _quickPalletSelectionCommand = null;
                    _loadAllPalletsCommand = null;
                    _exportCommand = null;
                    _selectedTripRow = null;

                    if (_carriersSearchListViewModel != null)
                    {
                        // The field is non-null here, so the getter returns the existing instance
                        // instead of building a new one.
                        CarriersSearchListViewModel.Dispose();
                        _carriersSearchListViewModel = null;
                    }

                    if (_driversSearchListViewModel != null)
                    {
                        DriversSearchListViewModel.Dispose();
                        _driversSearchListViewModel = null;
                    }

                    if (_tripRowCollectionItemViewModels != null)
                    {
                        foreach (var child in TripRowCollectionItemViewModels)
                        {
                            child.Dispose();
                        }

                        _tripRowCollectionItemViewModels = null;
                    }

                    Model.Unlock();
                }
                disposedValue = true;
            }
        }

        #endregion Disposers
    }
}
