/*
 * Backs a screen with two grids, pendant purchase order rows and unavailable stereo definitions
 * and tools, and keeps each grid's filter state: a day range and order state for the pendant grid,
 * plus separate BOM status and system status selections for each grid. Commands are created lazily
 * and route UI actions to methods of this class, and the Mongo-related ones are gated by Can*
 * predicates. Changing the day range or order state reloads the pendant rows at once, while the
 * Filter commands reload a grid, toggle its filter popup and refresh its "has filter" flag. The
 * status selections can be saved per user and per grid into a MongoDB collection, where a save
 * replaces the earlier document and a delete removes it and clears the grid's selections.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
    {
        #region Commands

        /// <summary>
        /// Evaluated once, when the instance is created and before the constructor body runs. Every
        /// Mongo command's can-execute check reads this cached value, so availability is not
        /// re-checked for the life of this view model.
        /// </summary>
        private bool _hasMongo = MongoManager.IsThereAnyMongo();

        private bool disposedValue;

        private DelegateCommand _undockCommand;
        /// <summary>
        /// Each command getter follows the same pattern: the DelegateCommand is built on first
        /// access and the same instance is returned afterwards, so every binding shares one command
        /// object.
        /// </summary>
        public DelegateCommand UndockCommand
        {
            get
            {
                if (_undockCommand is null) _undockCommand = new DelegateCommand(param => Undock());
                return _undockCommand;
            }
        }

        private DelegateCommand _pendantSaveToMongoCommand;
        public DelegateCommand PendantSaveToMongoCommand
        {
            get
            {
                // The second lambda is the can-execute predicate, so the save button is enabled
                // only while CanPendantSaveToMongo returns true.
                if (_pendantSaveToMongoCommand is null) _pendantSaveToMongoCommand = new DelegateCommand(param => PendantSaveToMongo(), param => CanPendantSaveToMongo());
                return _pendantSaveToMongoCommand;
            }
        }

        private DelegateCommand _unavailableSaveToMongoCommand;
        public DelegateCommand UnavailableSaveToMongoCommand
        {
            get
            {
                if (_unavailableSaveToMongoCommand is null) _unavailableSaveToMongoCommand = new DelegateCommand(param => UnavailableSaveToMongo(), param => CanUnavailableSaveToMongo());
                return _unavailableSaveToMongoCommand;
            }
        }

        private DelegateCommand _pendantDeleteFromMongoCommand;
        public DelegateCommand PendantDeleteFromMongoCommand
        {
            get
            {
                // Both delete commands use CanDeleteFromMongo, which needs only Mongo availability
                // and no selected ids, so deleting stays possible with empty selections.
                if (_pendantDeleteFromMongoCommand is null) _pendantDeleteFromMongoCommand = new DelegateCommand(param => PendantDeleteFromMongo(), param => CanDeleteFromMongo());
                return _pendantDeleteFromMongoCommand;
            }
        }

        private DelegateCommand _unavailableDeleteFromMongoCommand;
        public DelegateCommand UnavailableDeleteFromMongoCommand
        {
            get
            {
                if (_unavailableDeleteFromMongoCommand is null) _unavailableDeleteFromMongoCommand = new DelegateCommand(param => UnavailableDeleteFromMongo(), param => CanDeleteFromMongo());
                return _unavailableDeleteFromMongoCommand;
            }
        }

        /// <summary>
        /// CancellationToken.None never signals cancellation, so any work given this token cannot
        /// be cancelled through it.
        /// </summary>
        private CancellationToken _pendantPurchaseOrderRowsCurrentCancellationToken = CancellationToken.None;
        private DelegateCommand _filterPendantPurchaseOrderRowsCommand;
        public DelegateCommand FilterPendantPurchaseOrderRowsCommand
        {
            get
            {
                if (_filterPendantPurchaseOrderRowsCommand is null) _filterPendantPurchaseOrderRowsCommand = new DelegateCommand(param => FilterPendantPurchaseOrderRows());
                return _filterPendantPurchaseOrderRowsCommand;
            }
        }

        private CancellationToken _unavailableStereoDefinitionsAndToolsCurrentCancellationToken = CancellationToken.None;

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                // The "as int?" cast yields null for any parameter that is not a boxed int. A
                // bound value of 42 arrives as 42, while the string "42" or a null parameter
                // arrives as null.
                if (_exportCommand is null) _exportCommand = new DelegateCommand(param => Export(param as int?));
                return _exportCommand;
            }
        }

        private DelegateCommand _lightInboundCommand;
        public DelegateCommand LightInboundCommand
        {
            get
            {
                // A parameter of any other type reaches LightInbound as null instead of throwing a
                // cast exception.
                if (_lightInboundCommand is null) _lightInboundCommand = new DelegateCommand(param => LightInbound(param as PendantPurchaseOrderRow));
                return _lightInboundCommand;
            }
        }

        private DelegateCommand _lightInboundEditCommand;
        public DelegateCommand LightInboundEditCommand
        {
            get
            {
                if (_lightInboundEditCommand is null) _lightInboundEditCommand = new DelegateCommand(param => LightInboundEdit(param as PendantPurchaseOrderRow));
                return _lightInboundEditCommand;
            }
        }

        private DelegateCommand _remindCommand;
        public DelegateCommand RemindCommand
        {
            get
            {
                if (_remindCommand is null) _remindCommand = new DelegateCommand(param => Remind(param as int?));
                return _remindCommand;
            }
        }

        private DelegateCommand _openPurchaseOrderCommand;
        public DelegateCommand OpenPurchaseOrderCommand
        {
            get
            {
                if (_openPurchaseOrderCommand is null) _openPurchaseOrderCommand = new DelegateCommand(param => OpenPurchaseOrder(param as int?));
                return _openPurchaseOrderCommand;
            }
        }

        private DelegateCommand _additionalFieldsCommand;
        public DelegateCommand AdditionalFieldsCommand
        {
            get
            {
                if (_additionalFieldsCommand is null) _additionalFieldsCommand = new DelegateCommand(param => OpenAdditionalFields(param as int?));
                return _additionalFieldsCommand;
            }
        }

        private bool _areBulkCommandsEnabled;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool AreBulkCommandsEnabled
        {
            get
            {
                return _areBulkCommandsEnabled;
            }
            set
            {
                _areBulkCommandsEnabled = value;
                NotifyPropertyChanged(nameof(AreBulkCommandsEnabled));
            }
        }

        private DelegateCommand _bulkLightInboundCommand;
        public DelegateCommand BulkLightInboundCommand
        {
            get
            {
                // The bulk commands pair their action with a Can* predicate, so their enabled
                // state follows those methods.
                if (_bulkLightInboundCommand is null) _bulkLightInboundCommand = new DelegateCommand(param => BulkLightInbound(), param => CanBulkLightInbound());
                return _bulkLightInboundCommand;
            }
        }

        private DelegateCommand _bulkRemindCommand;
        public DelegateCommand BulkRemindCommand
        {
            get
            {
                if (_bulkRemindCommand is null) _bulkRemindCommand = new DelegateCommand(param => BulkRemind(), param => CanBulkRemind());
                return _bulkRemindCommand;
            }
        }

        private DelegateCommand _openProductCommand;
        public DelegateCommand OpenProductCommand
        {
            get
            {
                if (_openProductCommand is null) _openProductCommand = new DelegateCommand(param => OpenProduct(param as int?));
                return _openProductCommand;
            }
        }

        private DelegateCommand _openBomCommand;
        public DelegateCommand OpenBomCommand
        {
            get
            {
                // Unlike the neighbouring commands, the parameter is passed through uncast, so
                // OpenBom receives whatever object the binding supplies.
                if (_openBomCommand is null) _openBomCommand = new DelegateCommand(param => OpenBom(param));
                return _openBomCommand;
            }
        }


        private DelegateCommand _filterUnavailableStereoDefinitionsAndToolsCommand;
        public DelegateCommand FilterUnavailableStereoDefinitionsAndToolsCommand
        {
            get
            {
                if (_filterUnavailableStereoDefinitionsAndToolsCommand is null) _filterUnavailableStereoDefinitionsAndToolsCommand = new DelegateCommand(param => FilterUnavailableStereoDefinitionsAndTools());
                return _filterUnavailableStereoDefinitionsAndToolsCommand;
            }
        }

        private DelegateCommand _lightPurchaseOrderCommand;
        public DelegateCommand LightPurchaseOrderCommand
        {
            get
            {
                // Expects an UnavailableStereoDefinitionAndTool from the binding. Any other
                // parameter type arrives as null.
                if (_lightPurchaseOrderCommand is null) _lightPurchaseOrderCommand = new DelegateCommand(param => LightPurchaseOrder(param as UnavailableStereoDefinitionAndTool));
                return _lightPurchaseOrderCommand;
            }
        }

        private DelegateCommand _enqueuePurchaseOrderCommand;
        public DelegateCommand EnqueuePurchaseOrderCommand
        {
            get
            {
                if (_enqueuePurchaseOrderCommand is null) _enqueuePurchaseOrderCommand = new DelegateCommand(param => EnqueuePurchaseOrder(param as UnavailableStereoDefinitionAndTool));
                return _enqueuePurchaseOrderCommand;
            }
        }

        private DelegateCommand _bulkLightPurchaseOrderCommand;
        public DelegateCommand BulkLightPurchaseOrderCommand
        {
            get
            {
                if (_bulkLightPurchaseOrderCommand is null) _bulkLightPurchaseOrderCommand = new DelegateCommand(param => BulkLightPurchaseOrder(), param => CanBulkLightPurchaseOrder());
                return _bulkLightPurchaseOrderCommand;
            }
        }

        private DelegateCommand _bulkEnqueuePurchaseOrderCommand;
        public DelegateCommand BulkEnqueuePurchaseOrderCommand
        {
            get
            {
                if (_bulkEnqueuePurchaseOrderCommand is null) _bulkEnqueuePurchaseOrderCommand = new DelegateCommand(param => BulkEnqueuePurchaseOrder(), param => CanBulkEnqueuePurchaseOrder());
                return _bulkEnqueuePurchaseOrderCommand;
            }
        }

        #endregion

        #region ObservableCollection

        private ObservableCollection<PendantPurchaseOrderRow> _pendantPurchaseOrderRows;
        /// <summary>
        /// Created on first read and never replaced afterwards, so the UI stays bound to one
        /// collection instance and updates come through its change events.
        /// </summary>
        public ObservableCollection<PendantPurchaseOrderRow> PendantPurchaseOrderRows
        {
            get
            {
                if (_pendantPurchaseOrderRows is null) _pendantPurchaseOrderRows = new ObservableCollection<PendantPurchaseOrderRow>();
                return _pendantPurchaseOrderRows;
            }
        }

        private ObservableCollection<UnavailableStereoDefinitionAndTool> _unavailableStereoDefinitionsAndTools;
        public ObservableCollection<UnavailableStereoDefinitionAndTool> UnavailableStereoDefinitionsAndTools
        {
            get
            {
                if (_unavailableStereoDefinitionsAndTools is null) _unavailableStereoDefinitionsAndTools = new ObservableCollection<UnavailableStereoDefinitionAndTool>();
                return _unavailableStereoDefinitionsAndTools;
            }
        }

        #endregion

        #region Properties

        private bool _isLoadingPendantPurchaseOrderRows;
        /// <summary>
        /// Raises PropertyChanged on each set so a bound loading indicator follows the value.
        /// </summary>
        public bool IsLoadingPendantPurchaseOrderRows
        {
            get { return _isLoadingPendantPurchaseOrderRows; }
            set
            {
                _isLoadingPendantPurchaseOrderRows = value;
                NotifyPropertyChanged(nameof(IsLoadingPendantPurchaseOrderRows));
            }
        }

        private CancellationTokenSource _pendantPurchaseOrderRowsCancellationTokenSource;
        /// <summary>
        /// The getter creates a new source whenever the field is null, so assigning null makes the
        /// next read return a fresh, uncancelled source.
        /// </summary>
        public CancellationTokenSource PendantPurchaseOrderRowsCancellationTokenSource
        {
            get
            {
                if (_pendantPurchaseOrderRowsCancellationTokenSource is null) _pendantPurchaseOrderRowsCancellationTokenSource = new CancellationTokenSource();
                return _pendantPurchaseOrderRowsCancellationTokenSource;
            }
            set
            {
                _pendantPurchaseOrderRowsCancellationTokenSource = value;
            }
        }

        private Dictionary<int, string> _pendantPurchaseOrderRowDaysComboItems;
        /// <summary>
        /// Built once on first access. The keys are day counts and the values are display labels,
        /// and the -1 entry is paired with the label "ALL".
        /// </summary>
        public Dictionary<int, string> PendantPurchaseOrderRowDaysComboItems
        {
            get
            {
                if (_pendantPurchaseOrderRowDaysComboItems is null)
                {
                    _pendantPurchaseOrderRowDaysComboItems = new Dictionary<int, string>();
                    _pendantPurchaseOrderRowDaysComboItems.Add(30, "30");
                    _pendantPurchaseOrderRowDaysComboItems.Add(60, "60");
                    _pendantPurchaseOrderRowDaysComboItems.Add(90, "90");
                    _pendantPurchaseOrderRowDaysComboItems.Add(120, "120");
                    _pendantPurchaseOrderRowDaysComboItems.Add(150, "150");
                    _pendantPurchaseOrderRowDaysComboItems.Add(-1, "ALL");
                }
                return _pendantPurchaseOrderRowDaysComboItems;
            }
        }

        /// <summary>
        /// Labels come from resources when the dictionary is first built and are cached after that,
        /// so later reads return those same strings.
        /// </summary>
        private Dictionary<StereoDefinitionsAndToolsOrderState, string> _pendantPurchaseOrderRowStatesComboItems;
        public Dictionary<StereoDefinitionsAndToolsOrderState, string> PendantPurchaseOrderRowStatesComboItems
        {
            get
            {
                if (_pendantPurchaseOrderRowStatesComboItems is null)
                {
                    _pendantPurchaseOrderRowStatesComboItems = new Dictionary<StereoDefinitionsAndToolsOrderState, string>();
                    _pendantPurchaseOrderRowStatesComboItems.Add(StereoDefinitionsAndToolsOrderState.Open, App.Resources.GetByKey("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.OnlyOpen"));
                    _pendantPurchaseOrderRowStatesComboItems.Add(StereoDefinitionsAndToolsOrderState.Closed, App.Resources.GetByKey("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.OnlyClosed"));
                    _pendantPurchaseOrderRowStatesComboItems.Add(StereoDefinitionsAndToolsOrderState.OpenAndClose, App.Resources.GetByKey("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.ClosedAndOpen"));
                }
                return _pendantPurchaseOrderRowStatesComboItems;
            }
        }


        /// <summary>
        /// Starts at 30, which matches one of the keys in PendantPurchaseOrderRowDaysComboItems.
        /// </summary>
        private int _pendantPurchaseOrderRowDays = 30;
        public int PendantPurchaseOrderRowDays
        {
            get
            {
                return _pendantPurchaseOrderRowDays;
            }
            set
            {
                // The field is written before LoadPendantPurchaseOrderRows runs, so the reload
                // sees the new day count. The reload also happens when the same value is assigned
                // again.
                _pendantPurchaseOrderRowDays = value;
                LoadPendantPurchaseOrderRows();
                NotifyPropertyChanged(nameof(PendantPurchaseOrderRowDays));
            }
        }

        /// <summary>
        /// Starts at the enum's default value until the combo box or code sets it.
        /// </summary>
        private StereoDefinitionsAndToolsOrderState _pendantPurchaseOrderRowState;
        public StereoDefinitionsAndToolsOrderState PendantPurchaseOrderRowState
        {
            get
            {

                return _pendantPurchaseOrderRowState;
            }
            set
            {
                 _pendantPurchaseOrderRowState = value;

                // As with the day range, the new state is stored first and then the rows reload
                // before the UI is notified.
                LoadPendantPurchaseOrderRows();
                NotifyPropertyChanged(nameof(PendantPurchaseOrderRowState));
            }
        }

        private bool _isLoadingUnavailableStereoDefinitionsAndTools;
        public bool IsLoadingUnavailableStereoDefinitionsAndTools
        {
            get { return _isLoadingUnavailableStereoDefinitionsAndTools; }
            set
            {
                _isLoadingUnavailableStereoDefinitionsAndTools = value;
                NotifyPropertyChanged(nameof(IsLoadingUnavailableStereoDefinitionsAndTools));
            }
        }

        private CancellationTokenSource _unavailableStereoDefinitionsAndToolsCancellationTokenSource;
        /// <summary>
        /// Lazily created like the pendant source. Assigning null causes a new source to be created
        /// on the next read.
        /// </summary>
        public CancellationTokenSource UnavailableStereoDefinitionsAndToolsCancellationTokenSource
        {
            get
            {
                if (_unavailableStereoDefinitionsAndToolsCancellationTokenSource is null) _unavailableStereoDefinitionsAndToolsCancellationTokenSource = new CancellationTokenSource();
                return _unavailableStereoDefinitionsAndToolsCancellationTokenSource;
            }
            set
            {
                _unavailableStereoDefinitionsAndToolsCancellationTokenSource = value;
            }
        }

        /// <summary>
        /// Reads through to the selection view model, creating it on first use, so each read
        /// reflects the current selection without its own change notification.
        /// </summary>
        public List<int> UnavailableBomStatusIds
        {
            get
            {
                return UnavailableBomStatusSelectionViewModel.SelectedIds;
            }
        }

        public List<int> PendantPurchaseOrderRowBomStatusIds
        {
            get
            {
                return PendantPurchaseOrderRowBomStatusSelectionViewModel.SelectedIds;
            }
        }

        public List<int> UnavailableSystemStatusIds
        {
            get
            {
                return UnavailableSystemStatusSelectionViewModel.SelectedIds;
            }
        }

        public List<int> PendantPurchaseOrderRowSystemStatusIds
        {
            get
            {
                return PendantPurchaseOrderRowSystemStatusSelectionViewModel.SelectedIds;
            }
        }

        /// <summary>
        /// Computed on each read and true when at least one BOM or system status is selected. It
        /// raises no notification when a selection changes, so the UI refreshes it only when
        /// FilterUnavailableStereoDefinitionsAndTools notifies.
        /// </summary>
        public bool HasUnavailableFilterValues
        {
            get
            {
                return UnavailableBomStatusIds.Any() || UnavailableSystemStatusIds.Any();
            }
        }

        public bool HasPendantFilterValues
        {
            get
            {
                return PendantPurchaseOrderRowSystemStatusIds.Any() || PendantPurchaseOrderRowBomStatusIds.Any();
            }
        }

        private bool _isUnavailablePopupOpen;
        /// <summary>
        /// Drives the unavailable grid's filter popup and is toggled by
        /// FilterUnavailableStereoDefinitionsAndTools.
        /// </summary>
        public bool IsUnavailablePopupOpen
        {
            get { return _isUnavailablePopupOpen; }
            set
            {
                _isUnavailablePopupOpen = value;
                NotifyPropertyChanged(nameof(IsUnavailablePopupOpen));
            }
        }

        private bool _isPendantPopupOpen;
        public bool IsPendantPopupOpen
        {
            get { return _isPendantPopupOpen; }
            set
            {
                _isPendantPopupOpen = value;
                NotifyPropertyChanged(nameof(IsPendantPopupOpen));
            }
        }

        private BomStatusSelectionViewModel _unavailablebomStatusSelectionViewModel;
        public BomStatusSelectionViewModel UnavailableBomStatusSelectionViewModel
        {
            get
            {
                // Each grid gets its own BOM and system status selection view models, so
                // selections in one grid never affect the other.
                if (_unavailablebomStatusSelectionViewModel is null) _unavailablebomStatusSelectionViewModel = new BomStatusSelectionViewModel(App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"), false);
                return _unavailablebomStatusSelectionViewModel;
            }
        }

        private BomStatusSelectionViewModel _pendantPurchaseOrderRowbomStatusSelectionViewModel;
        public BomStatusSelectionViewModel PendantPurchaseOrderRowBomStatusSelectionViewModel
        {
            get
            {
                if (_pendantPurchaseOrderRowbomStatusSelectionViewModel is null) _pendantPurchaseOrderRowbomStatusSelectionViewModel = new BomStatusSelectionViewModel(App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"), false);
                return _pendantPurchaseOrderRowbomStatusSelectionViewModel;
            }
        }

        private SystemStatusSelectionViewModel _unavailablesystemStatusSelectionViewModel;
        public SystemStatusSelectionViewModel UnavailableSystemStatusSelectionViewModel
        {
            get
            {
                if (_unavailablesystemStatusSelectionViewModel is null) _unavailablesystemStatusSelectionViewModel = new SystemStatusSelectionViewModel(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SystemStatus.Text"));
                return _unavailablesystemStatusSelectionViewModel;
            }
        }

        private SystemStatusSelectionViewModel _pendantPurchaseOrderRowsystemStatusSelectionViewModel;
        public SystemStatusSelectionViewModel PendantPurchaseOrderRowSystemStatusSelectionViewModel
        {
            get
            {
                if (_pendantPurchaseOrderRowsystemStatusSelectionViewModel is null) _pendantPurchaseOrderRowsystemStatusSelectionViewModel = new SystemStatusSelectionViewModel(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SystemStatus.Text"));
                return _pendantPurchaseOrderRowsystemStatusSelectionViewModel;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor gets true, and _fillFilters runs once after the base class is set
        /// up.
        /// </summary>
        public StereoDefinitionsAndToolsManagementViewModel() : base(true)
        {
            _fillFilters();
        }
        #endregion

        #region Command Methods

        /// <summary>
        /// Needs Mongo availability and at least one selected id in the pendant grid. With no
        /// selection, for example, it returns false and the save command stays disabled.
        /// </summary>
        public bool CanPendantSaveToMongo()
        {
            return _hasMongo && (PendantPurchaseOrderRowSystemStatusIds.Any() || PendantPurchaseOrderRowBomStatusIds.Any());
        }

        public bool CanUnavailableSaveToMongo()
        {
            return _hasMongo && (UnavailableSystemStatusIds.Any() || UnavailableBomStatusIds.Any());
        }

        public async Task PendantSaveToMongo()
        {
            await SaveToMongo(true);
        }

        public async Task UnavailableSaveToMongo()
        {
            await SaveToMongo(false);
        }

        public async Task SaveToMongo(bool isPendant)
        {
            // Current user id; together with the grid name it identifies the single saved filter
            // document to replace.
            int currentUserId = AuthenticationHelper.CurrentUser.Id;

            var listDocument = new StereoDefinitionAndToolsFilterDocument();

            listDocument.UserId = currentUserId;
            // The grid name separates the two grids' filters for the same user in one collection.
            listDocument.DynaGridName = isPendant ? "PendantPurchaseOrderRows" : "UnavailableStereoDefinitionsAndTools";
            if (isPendant)
            {
                // Each non-empty selection becomes one field, with system status at Index 1 and
                // BOM status at Index 0, and ids joined by semicolons. Selected ids 3, 7 and 12
                // are stored as "3;7;12". An empty list adds no field.
                if (PendantPurchaseOrderRowSystemStatusIds.Any()) listDocument.FilterableFields.Add(new StereoDefinitionAndToolsFilterableFieldDocument() { Index = 1, TableRecordIds = string.Join(";", PendantPurchaseOrderRowSystemStatusIds) });
                if (PendantPurchaseOrderRowBomStatusIds.Any()) listDocument.FilterableFields.Add(new StereoDefinitionAndToolsFilterableFieldDocument() { Index = 0, TableRecordIds = string.Join(";", PendantPurchaseOrderRowBomStatusIds) });
            }
            else
            {
                if (UnavailableSystemStatusIds.Any()) listDocument.FilterableFields.Add(new StereoDefinitionAndToolsFilterableFieldDocument() { Index = 1, TableRecordIds = string.Join(";", UnavailableSystemStatusIds) });
                if (UnavailableBomStatusIds.Any()) listDocument.FilterableFields.Add(new StereoDefinitionAndToolsFilterableFieldDocument() { Index = 0, TableRecordIds = string.Join(";", UnavailableBomStatusIds) });
            }

            // Reads the "Mongo" connection string from the application configuration and creates a
            // new client on every save.
            var mongoClient = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            IMongoDatabase database = mongoClient.GetDatabase("Jalvovik_Data");
            IMongoCollection<StereoDefinitionAndToolsFilterDocument> collection = database.GetCollection<StereoDefinitionAndToolsFilterDocument>("StereoDefinitionsAndToolsManagement");

            // Deleting the user's earlier document for this grid before inserting makes a save
            // replace the previous filter. If InsertOne throws, the delete has already happened
            // and the exception propagates, so no success notification is sent.
            collection.DeleteOne(x => x.UserId == currentUserId && x.DynaGridName == listDocument.DynaGridName);

            collection.InsertOne(listDocument);

            // Reached only after both database calls return without throwing.
            NotificationAlertManager.Send(string.Empty, Properties.Resources.Default_Messages_SaveSuccess_Snackbar, NotificationType.Success);
        }

        public bool CanDeleteFromMongo()
        {
            return _hasMongo;
        }
        public async Task PendantDeleteFromMongo()
        {
            await DeleteFromMongo(true);
        }

        public async Task UnavailableDeleteFromMongo()
        {
            await DeleteFromMongo(false);
        }

        /// <summary>
        /// The database work and the clearing of selections run inside Task.Run, and the
        /// notification is sent after the await resumes.
        /// </summary>
        public async Task DeleteFromMongo(bool isPendant)
        {
            await Task.Run(() =>
            {

                int currentUserId = AuthenticationHelper.CurrentUser.Id;

                string dynaGridName = isPendant ? "PendantPurchaseOrderRows" : "UnavailableStereoDefinitionsAndTools";
                var mongoClient = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
                IMongoDatabase database = mongoClient.GetDatabase("Jalvovik_Data");
                var collection = database.GetCollection<StereoDefinitionAndToolsFilterDocument>("StereoDefinitionsAndToolsManagement");

                // Removes the saved document for this user and grid. When none matches, nothing is
                // deleted and the method still continues.
                collection.DeleteOne(x => x.UserId == currentUserId && x.DynaGridName == dynaGridName);

                // Clears both selections of the affected grid, so the screen matches the now-empty
                // saved filter.
                if (isPendant)
                {
                    PendantPurchaseOrderRowBomStatusSelectionViewModel.ClearSelection();
                    PendantPurchaseOrderRowSystemStatusSelectionViewModel.ClearSelection();
                }
                else
                {
                    UnavailableBomStatusSelectionViewModel.ClearSelection();
                    UnavailableSystemStatusSelectionViewModel.ClearSelection();
                }
            });

            // Sends the same save-success message as SaveToMongo, including when no document
            // existed to delete.
            NotificationAlertManager.Send(string.Empty, Properties.Resources.Default_Messages_SaveSuccess_Snackbar, NotificationType.Success);
        }

        /// <summary>
        /// Reloads the grid, then flips the popup, so the reload runs both when the popup opens and
        /// when it closes.
        /// </summary>
        public async Task FilterUnavailableStereoDefinitionsAndTools()
        {
            LoadUnavailableStereoDefinitionsAndTools();
            IsUnavailablePopupOpen = !IsUnavailablePopupOpen;
            // Raised here because HasUnavailableFilterValues has no notification of its own, so a
            // bound filter indicator updates only at this point.
            NotifyPropertyChanged(nameof(HasUnavailableFilterValues));
        }

        /// <summary>
        /// Same steps as the unavailable variant, applied to the pendant grid's loader, popup flag
        /// and filter indicator.
        /// </summary>
        public async Task FilterPendantPurchaseOrderRows()
        {
            LoadPendantPurchaseOrderRows();
            IsPendantPopupOpen = !IsPendantPopupOpen;
            NotifyPropertyChanged(nameof(HasPendantFilterValues));
        }

        #endregion
    }
}
