/*
 * Drives the editing window for a sheets order. It wraps an OrderModel whose entity is tracked by
 * the shared App.DatabaseContext, and it gives the view lazily created search lists, combo
 * dictionaries and commands. A new order is inserted with the placeholder EmptyDocumentNumber as
 * soon as CanSave first turns true. A leftover placeholder draft of the current user is resumed
 * instead of starting another. SaveAsync later replaces the placeholder with a counter-generated
 * number, locks the order and writes sync log entries, while Cancel either soft-deletes a
 * placeholder draft or reloads a numbered order. Row editing works through the model's sheets row
 * list view models and its currently selected production and sales row models. A validation timer
 * tick re-queries command states, recomputes the machine-load warning and refreshes the daily m²
 * figures.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components;
using ERP.Database.Authentication;
using System.Data.Entity;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows;
using ERP.Core.UserControls.SheetsOrders.Sections.RowDetails;
using System.Windows.Forms;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class SheetsOrderAddViewModel : BaseAddViewModel<OrderModel, Order>
    {
        #region Fields
        /// <summary>
        /// Backing fields for the search list view models; each getter creates its instance on
        /// first read, bound to the current Window.
        /// </summary>
        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;
        /// <summary>
        /// Cache for UserComboItems, filled from the database once per view model instance and
        /// never refreshed afterwards.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Nullable caches: null means the notes-support query has not run yet; once it has run,
        /// the stored result is reused and the database is not asked again.
        /// </summary>
        private bool? _productionOrderRowsNotesAreSupported;
        private bool? salesOrderRowsNotesAreSupported;
        /// <summary>
        /// Last value pushed in by CanSave; its setter inserts a new order into the database when
        /// it becomes true.
        /// </summary>
        private bool _canSaveOrder;
        private Dictionary<int, string> _certificationComboItems;
        /// <summary>
        /// Command backing fields, each created on the first read of its property and then reused
        /// for the lifetime of the view model.
        /// </summary>
        private DelegateCommand _openProductionDateEditorCommand;
        private DelegateCommand _rowOpenNotesCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _reBuildEstimateCommand;
        private DelegateCommand _addRowCommand;
        private DelegateCommand _cancelRowCommand;
        private DelegateCommand _deleteRowCommand;
        private DelegateCommand _openSalesConditionsCommand;
        private DelegateCommand _openDeliveriesCommand;
        private DelegateCommand _openScoresCommand;
        private DelegateCommand _saveAndNewCommand;
        private DelegateCommand _addScoreCommand;
        private DelegateCommand _sendCommand;
        private DelegateCommand _duplicateCommand;
        /// <summary>
        /// Machine-load state, reset and recomputed by WarnOrBlockMachineLoad on each validation
        /// tick; the validate flag blocks AddRow, the warn flag only informs.
        /// </summary>
        private bool _shouldValidateMachineLoad;
        private bool _shouldWarnMachineLoad;
        private string _machineLoadMessage;

        /// <summary>
        /// Guard for Export, so a second export request is ignored while one is still running.
        /// </summary>
        private bool _isExporting;
        #endregion

        #region Properties & Indexers
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                {
                    // The Window must already be set when this getter is first read, because the
                    // list keeps the window it was created with.
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(Window);
                }
                return _palletTypesSearchListViewModel;
            }
            set
            {
                _palletTypesSearchListViewModel = value;
                // Unlike the quality and customer list setters, this one raises a change
                // notification, so replacing the pallet list updates the bindings.
                NotifyPropertyChanged(nameof(PalletTypesSearchListViewModel));
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    // Loads non-deleted users with their Role included and maps each Id to its
                    // Username, with a null username shown as an empty string.
                    using (UserModel model = new UserModel())
                        _userComboItems = model.GetEntities(x => !x.isDeleted, new List<string> { nameof(User.Role) })
                            .Select(x => new { x.Id, Value = x.Username ?? "" })
                            .ToDictionary(x => x.Id, x => x.Value);
                }

                return _userComboItems;
            }
        }

        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // The two default filters keep only qualities flagged as requested and leave
                    // out the BagHandle type.
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (int)x.Type != (int)QualityType.BagHandle);
                    // Selecting a request quality hands it to the production list as
                    // CompareQualityModel; reading ProductionQualitiesSearchListViewModel here
                    // creates that list first if it does not exist yet.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = new Action<QualityModel>(qualityModel =>
                    {
                        ProductionQualitiesSearchListViewModel.CompareQualityModel = qualityModel;
                    });
                }
                return _requestQualitiesSearchListViewModel;
            }
            set
            {
                _requestQualitiesSearchListViewModel = value;
            }
        }

        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // Production filters mirror the request ones: only qualities flagged for
                    // production, with BagHandle excluded.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (int)x.Type != (int)QualityType.BagHandle);
                    // This filter captures Model and DbContext, so it reads the current
                    // RequestQualityId whenever the query is built. With no request quality every
                    // production quality passes. Otherwise only qualities sharing the request
                    // quality's FluteId remain; for example, a request quality with FluteId 3
                    // leaves only production qualities with FluteId 3.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        Model.RequestQualityId == null ||
                        (Model.RequestQualityId != null && x.FluteId == DbContext.Qualities.Where(y => y.Id == Model.RequestQualityId).FirstOrDefault().FluteId));
                }
                return _productionQualitiesSearchListViewModel;
            }
            set
            {
                _productionQualitiesSearchListViewModel = value;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // For a saved order whose Customer navigation is not loaded, the customer is
                    // fetched by CustomerId before the list is built; First throws if no such
                    // customer exists. A CustomerId of 0 skips the lookup.
                    if (!Model.Entity.IsNew && Model.Entity.Customer == null && Model.Entity.CustomerId != 0)
                    {
                        Model.Entity.Customer = App.DatabaseContext.Customers.First(x => x.Id == Model.Entity.CustomerId);
                    }

                    // The list is seeded with the order's current CustomerId so the existing
                    // customer appears selected.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId, Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Notes on production rows count as supported only if the ProductionOrderRow table is
        /// linked to the "Annotate" functionality and at least one non-deleted note usage exists
        /// for that entity. After the first read the result is cached, so later database changes
        /// are not picked up.
        /// </summary>
        public bool? ProductionOrderRowsNotesAreSupported
            => _productionOrderRowsNotesAreSupported ?? (_productionOrderRowsNotesAreSupported =
                App.DatabaseContext.TablesApplicationFunctionalities.Any(x =>
                        x.Table.EntityName == "ProductionOrderRow" && x.ApplicationFunctionality.Name == "Annotate") &&
                App.DatabaseContext.NoteUsages.Any(x =>
                        x.EntityName == "ProductionOrderRow" && !x.IsDeleted));

        /// <summary>
        /// Same check as ProductionOrderRowsNotesAreSupported, for the SalesOrderRow entity, with
        /// its own cache.
        /// </summary>
        public bool? SalesOrderRowsNotesAreSupported
            => salesOrderRowsNotesAreSupported ?? (salesOrderRowsNotesAreSupported =
                App.DatabaseContext.TablesApplicationFunctionalities.Any(x =>
                        x.Table.EntityName == "SalesOrderRow" && x.ApplicationFunctionality.Name == "Annotate") &&
                App.DatabaseContext.NoteUsages.Any(x =>
                        x.EntityName == "SalesOrderRow" && !x.IsDeleted));

        public bool CanSaveOrder
        {
            get => _canSaveOrder;
            // Setting true while the entity is still new adds it to the shared context and saves
            // at once, giving the order a database row with the placeholder number. CanSave
            // assigns this property only when its value changes, so the insert runs on a
            // false-to-true transition and not on every validation check.
            set
            {
                _canSaveOrder = value;
                if (value)
                {
                    if (Model.Entity.IsNew)
                    {
                        App.DatabaseContext.Orders.Add(Model.Entity);
                        App.DatabaseContext.SaveChanges();
                    }
                }

                NotifyPropertyChanged(nameof(CanSaveOrder));
            }
        }

        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        // Each non-deleted certification is shown as "Code - Description" and
                        // keyed by its Id.
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted)
                             .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" })
                             .ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _certificationComboItems;
            }
        }

        public DelegateCommand OpenProductionDateEditorCommand
        {
            get
            {
                if (_openProductionDateEditorCommand == null)
                {
                    // No CanExecute predicate is given, so the command stays enabled;
                    // OpenProductionDateEditor itself returns early when no machine is set.
                    _openProductionDateEditorCommand = new DelegateCommand(param =>
                    {
                        OpenProductionDateEditor();
                    });
                }

                return _openProductionDateEditorCommand;
            }
        }

        public DelegateCommand RowOpenNotesCommand
        {
            get
            {
                if (_rowOpenNotesCommand == null)
                {
                    _rowOpenNotesCommand = new DelegateCommand(param =>
                    {
                        RowOpenNotes(param);
                    },
                    param => CanRowOpenNotes(param));
                }
                return _rowOpenNotesCommand;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand(param =>
                    {
                        DeleteCommandAction();
                    },
                    param => CanDelete());
                }
                return _deleteCommand;
            }
        }

        public DelegateCommand ReBuildEstimateCommand
        {
            get
            {
                if (_reBuildEstimateCommand == null)
                {
                    _reBuildEstimateCommand = new DelegateCommand(param =>
                    {
                        ReBuildEstimate();
                    },
                    param => CanReBuildEstimate());
                }
                return _reBuildEstimateCommand;
            }
        }

        public DelegateCommand AddRowCommand
        {
            get
            {
                if (_addRowCommand == null)
                {
                    _addRowCommand = new DelegateCommand(param =>
                    {
                        AddRow(param);
                    },
                    param => CanAddRow(param));
                }
                return _addRowCommand;
            }
        }

        public DelegateCommand CancelRowCommand
        {
            get
            {
                if (_cancelRowCommand == null)
                {
                    _cancelRowCommand = new DelegateCommand(param =>
                    {
                        CancelRow(param);
                    },
                    param => CanCancelRow(param));
                }
                return _cancelRowCommand;
            }
        }

        public DelegateCommand DeleteRowCommand
        {
            get
            {
                if (_deleteRowCommand == null)
                {
                    _deleteRowCommand = new DelegateCommand(param =>
                    {
                        DeleteRow(param);
                    },
                    param => CanDeleteRow(param));
                }
                return _deleteRowCommand;
            }
        }

        public DelegateCommand OpenSalesConditionsCommand
        {
            get
            {
                if (_openSalesConditionsCommand == null)
                {
                    _openSalesConditionsCommand = new DelegateCommand(param =>
                    {
                        OpenSalesConditions(param);
                    });
                }
                return _openSalesConditionsCommand;
            }
        }

        public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                if (_openDeliveriesCommand == null)
                {
                    _openDeliveriesCommand = new DelegateCommand(param =>
                    {
                        OpenDeliveries(param);
                    });
                }
                return _openDeliveriesCommand;
            }
        }

        public DelegateCommand OpenScoresCommand
        {
            get
            {
                if (_openScoresCommand == null)
                {
                    _openScoresCommand = new DelegateCommand(param =>
                    {
                        OpenScores(param);
                    },
                    param => CanOpenScores(param));
                }
                return _openScoresCommand;
            }
        }

        public DelegateCommand SaveAndNewCommand
        {
            get
            {
                if (_saveAndNewCommand == null)
                {
                    _saveAndNewCommand = new DelegateCommand(param =>
                    {
                        SaveAndNew(param);
                    },
                    param => CanSaveAndNew(param));
                }
                return _saveAndNewCommand;
            }
        }

        public DelegateCommand AddScoreCommand
        {
            get
            {
                if (_addScoreCommand == null)
                {
                    _addScoreCommand = new DelegateCommand(param =>
                    {
                        AddScore(param);
                    },
                    param => CanAddScore(param));
                }
                return _addScoreCommand;
            }
        }

        public DelegateCommand SendCommand
        {
            get
            {
                if (_sendCommand == null)
                {
                    _sendCommand = new DelegateCommand(param =>
                    {
                        Send();
                    },
                    param => CanSend());
                }
                return _sendCommand;
            }
        }
        private bool CanSend()
        {
            return false;
        }
        private void Send()
        {
        }

        public DelegateCommand DuplicateCommand
        {
            get
            {
                if (_duplicateCommand == null)
                {
                    _duplicateCommand = new DelegateCommand(param =>
                    {
                        Duplicate();
                    },
                    param => CanDuplicate());
                }
                return _duplicateCommand;
            }
        }
        private bool CanDuplicate()
        {
            return false;
        }
        private void Duplicate()
        {
        }

        /// <summary>
        /// Read from the application settings as an int on every access and widened to decimal.
        /// </summary>
        public decimal DailyMaxM2
            => AppSettings.GetValue<int>(@"ManufacturingInformations.SheetsOrderDailyMaxM2");

        public decimal CurrentDailyM2
            => Model.SheetsOrdersCurrentDailyM2;

        /// <summary>
        /// Guards against a zero or missing maximum to avoid dividing by zero. For example, a
        /// current 1500 m² against a maximum of 2000 gives 1500 × 100 / 2000 = 75. Convert.ToInt32
        /// rounds a decimal to the nearest even integer on halves, so 74.5 becomes 74 and 75.5
        /// becomes 76.
        /// </summary>
        public int CurrentDailyM2Percentage
            => ((decimal?)DailyMaxM2).IsNullOrZero() ? 0 : Convert.ToInt32(CurrentDailyM2 * 100 / DailyMaxM2);

        /// <summary>
        /// Raises both properties together because the percentage is derived from CurrentDailyM2;
        /// it is called after each tick and after AddRow.
        /// </summary>
        public void NotifyCurrentDailyM2()
        {
            NotifyPropertyChanged(nameof(CurrentDailyM2));
            NotifyPropertyChanged(nameof(CurrentDailyM2Percentage));
        }
        #endregion

        #region Columns
        #endregion

        #region Constructors
        /// <summary>
        /// All setup is skipped unless Model.RespectInitialRequirement holds.
        /// </summary>
        public SheetsOrderAddViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, OrderModel entityModel) : base(editableListViewModel, entityModel)
        {
            if (Model.RespectInitialRequirement)
            {
                if (Model.Entity.IsNew)
                {
                    // For a new order, looks for a non-deleted draft of the current user that
                    // still has the placeholder document number. The draft is loaded with its
                    // customer, rows, deliveries, charges and routings, so an abandoned draft is
                    // resumed instead of a second one being inserted.
                    Order order = App.DatabaseContext.Orders
                        .Include(nameof(Order.Customer))
                        .Include(nameof(Order.ProductionOrderRows))
                        .Include(nameof(Order.SalesOrderRows))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Deliveries))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Charges))
                        .Include(nameof(Order.ProductionOrderRows) + "." + nameof(ProductionOrderRow.ProductionOrderRowRoutings))
                        .FirstOrDefault(x => x.DocumentNumber == Model.EmptyDocumentNumber &&
                            x.UserId == SessionHandler.CurrentSession.UserId &&
                            x.IsDeleted == false);

                    if (order != null)
                    {
                        // Replacing Model here has to happen before the handlers below are
                        // attached, so that they listen to the model that is actually shown.
                        Model = new OrderModel(order);
                    }
                }

                // These subscriptions are removed in Cancel, but only for orders that are not new.
                Model.Entity.PropertyChanged += OnEntityPropertyChanged;
                Model.PropertyChanged += OnModelPropertyChanged;

                if (Model.Entity.IsNew)
                {
                    // Still new (no draft found): type, placeholder number and user are stamped.
                    // SaveAsync, Cancel and CanDelete all rely on this placeholder number. A
                    // missing session gives UserId 0.
                    Model.Entity.TypeId = OrderModel.SheetsOrderId;
                    Model.Entity.DocumentNumber = Model.EmptyDocumentNumber;
                    Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                }
                else
                {
                    // For an existing order the first production row is selected so the row editor
                    // shows it; FirstOrDefault leaves the selection null when there are no rows.
                    Model.SheetsProductionOrderRowsEditableListViewModel.SelectedModel = Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.FirstOrDefault();
                }
            }
        }

        public SheetsOrderAddViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, int orderId) : base(editableListViewModel, null)
        {
            // Loads the order by Id together with customer, row products, routings, deliveries and
            // charges; if no order matches, Model stays as the base constructor left it with a
            // null model.
            Order order = App.DatabaseContext.Orders
                .Include(nameof(Order.Customer))
                .Include(nameof(Order.ProductionOrderRows))
                .Include(nameof(Order.ProductionOrderRows) + "." + nameof(ProductionOrderRow.Product))
                .Include(nameof(Order.ProductionOrderRows) + "." + nameof(ProductionOrderRow.ProductionOrderRowRoutings))
                .Include(nameof(Order.SalesOrderRows))
                .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Product))
                .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Deliveries))
                .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Charges))
                .FirstOrDefault(x => x.Id == orderId);

            if (order != null)
            {
                Model = new OrderModel(order);
            }

            if (Model.RespectInitialRequirement)
            {
                Model.Entity.PropertyChanged += OnEntityPropertyChanged;
                Model.PropertyChanged += OnModelPropertyChanged;

                // Unlike the other constructor, this path does not look for a placeholder draft;
                // it only stamps type and placeholder number on a new entity.
                if (Model.Entity.IsNew)
                {
                    Model.Entity.TypeId = OrderModel.SheetsOrderId;
                    Model.Entity.DocumentNumber = Model.EmptyDocumentNumber;
                }
                else
                {
                    Model.SheetsProductionOrderRowsEditableListViewModel.SelectedModel = Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.FirstOrDefault();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each tick re-queries the listed commands' enabled state, recomputes the machine-load
        /// flags (which open a fresh database context every time), refreshes the production-date
        /// editor visibility and the daily m² figures, and then runs the base tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            DeleteRowCommand.RaiseCanExecuteChanged();
            CancelRowCommand.RaiseCanExecuteChanged();
            AddRowCommand.RaiseCanExecuteChanged();
            OpenScoresCommand.RaiseCanExecuteChanged();
            OpenNotesCommand.RaiseCanExecuteChanged();
            RowOpenNotesCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            SaveAndNewCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();

            WarnOrBlockMachineLoad();

            NotifyPropertyChanged(nameof(ShouldSeeProductionDateEditor));
            NotifyCurrentDailyM2();

            return base.OnValidationTickElapsed();
        }

        public bool ShouldSeeProductionDateEditor
            => DRUtils.IsMachineLoadEnabled && Model.ProductionOrderRowModel?.Entity.IsClosed == false;

        public bool ShouldValidateMachineLoad
        {
            get => _shouldValidateMachineLoad;
            set
            {
                _shouldValidateMachineLoad = value;
                NotifyPropertyChanged(nameof(ShouldValidateMachineLoad));
            }
        }

        public bool ShouldWarnMachineLoad
        {
            get => _shouldWarnMachineLoad;
            set
            {
                _shouldWarnMachineLoad = value;
                NotifyPropertyChanged(nameof(ShouldWarnMachineLoad));
            }
        }

        public string MachineLoadMessage
        {
            get => _machineLoadMessage;
            set
            {
                _machineLoadMessage = value;
                NotifyPropertyChanged(nameof(MachineLoadMessage));
            }
        }

        public void WarnOrBlockMachineLoad()
        {
            // State is cleared first, so any return below leaves no warning and no block.
            ShouldWarnMachineLoad = false;
            ShouldValidateMachineLoad = false;
            MachineLoadMessage = null;

            if (DRUtils.IsMachineLoadEnabled)
            {
                // A separate, disposed context with no tracking reads the stored values; pending
                // edits in the shared App.DatabaseContext are neither seen nor changed by these
                // queries.
                using (ErpDatabaseContainer _databaseContext = new ErpDatabaseContainer(
                    DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Quality quality = _databaseContext.Qualities
                        .Include(x => x.FluteDefinition)
                        .Where(x => x.Id == Model.ProductionQualityId)
                        .AsNoTracking().FirstOrDefault();

                    if (quality != null)
                    {
                        // FirstOrDefault gives 0 when the secure field does not exist, and then no
                        // user matches the check below.
                        int secureFieldId = _databaseContext.SecureFields
                            .Where(x => x.Name == @"ShouldWarnOrBlockMachineLoad" && x.IsDeleted == false)
                            .Select(x => x.Id)
                            .FirstOrDefault();

                        int userId = SessionHandler.CurrentSession?.UserId ?? 0;
                        // A user who has this secure field both visible and read-only skips the
                        // machine-load check entirely.
                        bool allowWarningSkip = _databaseContext.UserSecureFields.Any(x => x.UserId == userId &&
                            x.SecureFieldId == secureFieldId &&
                            x.IsVisible == true && x.IsReadOnly == true);

                        if (allowWarningSkip)
                        {
                            return;
                        }

                        int corrugatorId = AppSettings.GetValue<int>(@"Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                        int singleCorrugatorId = AppSettings.GetValue<int>(@"Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                        int bagsCorrugatorId = AppSettings.GetValue<int>(@"Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                        // Ids of the three corrugator machine groups, taken from the settings;
                        // they are used only by the CustomizedCode.IsZALVIFEN() exemption below.
                        List<int> corrugatorIds = new List<int> { corrugatorId, singleCorrugatorId, bagsCorrugatorId };

                        List<DateTime> machineFreeDates = new List<DateTime>();

                        // The check applies only while the production row has no non-deleted
                        // routing status record.
                        if (!_databaseContext.ProductionOrderRowRoutingStatus
                            .Any(x => x.ProductionOrderRowId == Model.ProductionOrderRowModel.Entity.Id && x.IsDeleted == false))
                        {
                            if (!Model.ProductionOrderRowModel.Entity.IsNew)
                            {
                                // Because this context does not see unsaved edits, the date it
                                // returns is the stored one. If it equals the in-memory date, the
                                // user has not changed the production date and nothing is flagged.
                                DateTime date = _databaseContext.ProductionOrderRows
                                    .Where(x => x.Id == Model.ProductionOrderRowModel.Entity.Id)
                                    .Select(x => x.ProductionDate)
                                    .FirstOrDefault();

                                if (date == Model.ProductionOrderRowModel.Entity.ProductionDate)
                                    return;
                            }

                            // Without a matching machine no free dates are collected, so no
                            // warning is raised.
                            Machine machine = _databaseContext.Machines.Where(x => x.Id == Model.MachineId).AsNoTracking().FirstOrDefault();

                            if (machine != null)
                            {
                                // Under CustomizedCode.IsZALVIFEN(), machines in any corrugator
                                // group are exempt from the check.
                                if (CustomizedCode.IsZALVIFEN() && corrugatorIds.Contains(machine.MachineGroupId))
                                    return;

                                if (machine.FirstFreeDate.HasValue)
                                {
                                    machineFreeDates.Add(machine.FirstFreeDate.Value);
                                }

                                if (machine.SecondFreeDate.HasValue)
                                {
                                    machineFreeDates.Add(machine.SecondFreeDate.Value);
                                }
                            }

                            // Flags a production date that falls before the later of the machine's
                            // free dates. For example, with free dates on day 10 and day 14 and
                            // production on day 12, the maximum is day 14 and 12 < 14, so the
                            // message shows day 14 formatted dd/MM/yyyy.
                            if (machineFreeDates.Any() && Model.ProductionOrderRowModel.Entity.ProductionDate < machineFreeDates.Max())
                            {
                                MachineLoadMessage = $"{Properties.Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ProductionDate")} ({machineFreeDates.Max():dd/MM/yyyy})";
                                // Exactly one flag is set: the block when
                                // DRUtils.ShouldMachineLoadValidateOrderSave is true (which
                                // disables CanAddRow), the warning otherwise.
                                ShouldValidateMachineLoad = DRUtils.ShouldMachineLoadValidateOrderSave;
                                ShouldWarnMachineLoad = !DRUtils.ShouldMachineLoadValidateOrderSave;
                            }
                        }
                    }
                }
            }
        }

        private void OpenProductionDateEditor()
        {
            // A MachineId that is null or zero returns without opening anything.
            if (((int?)Model.MachineId).IsNullOrZero())
            {
                return;
            }

            // The editor gets the order, the machine and the selected production row entity, so
            // date changes are made on the tracked entities themselves.
            Child w = new Child(
                new ProductionDateEditor(
                    Model.Entity,
                    Model.MachineId,
                    Model.ProductionOrderRowModel.Entity,
                    null))
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = System.Windows.WindowState.Maximized
            };

            // After the dialog closes, the shipping date is recalculated from the production row
            // and the customer. It is written back only when it differs, which avoids a needless
            // change notification on the sales row.
            WindowsManager.OpenWindowDialog(w, Window, Model.Machine?.Code + " - " + Model.Machine?.Description, () =>
            {
                var shippingDate = SalesOrderRowModel.CalculateShippingDate(Model.ProductionOrderRowModel.Entity, Model.Entity.CustomerId);
                if (shippingDate != Model.SalesOrderRowModel.ShippingDate)
                {
                    Model.SalesOrderRowModel.ShippingDate = shippingDate;
                }
            });
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(OrderModel.ProductionOrderRowModel))
            {
                // For a saved production row, the search lists are re-pointed at that row's stored
                // qualities and pallet type. ResetDefaults runs before each SetSelectedModel so
                // the lookup starts from the default filters.
                if (Model.ProductionOrderRowModel != null && !Model.ProductionOrderRowModel.Entity.IsNew)
                {
                    if (!Model.RequestQualityId.IsNullOrZero())
                    {
                        RequestQualitiesSearchListViewModel.Paginator.QueryBuilder.ResetDefaults();
                        RequestQualitiesSearchListViewModel.SetSelectedModel(Model.RequestQualityId.Value);
                    }

                    if (!Model.ProductionQualityId.IsNullOrZero())
                    {
                        ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.ResetDefaults();
                        ProductionQualitiesSearchListViewModel.SetSelectedModel(Model.ProductionQualityId.Value);
                    }

                    PalletTypesSearchListViewModel.Paginator.QueryBuilder.ResetDefaults();
                    // GetValueOrDefault passes 0 when the row has no pallet type; PalletTypeId is
                    // then re-raised so its bindings refresh.
                    PalletTypesSearchListViewModel.SetSelectedModel(Model.PalletTypeId.GetValueOrDefault());
                    Model.NotifyPropertyChanged(nameof(Model.PalletTypeId));
                }
                else
                {
                    // A new or missing row clears both quality selections, so values from the
                    // previous row do not carry over.
                    RequestQualitiesSearchListViewModel.SelectedModel = null;
                    ProductionQualitiesSearchListViewModel.SelectedModel = null;
                }
            }

            if (e.PropertyName == nameof(OrderModel.ProductionQualityId))
            {
                // Selects the production quality in its list only when nothing is selected yet,
                // which avoids re-querying while the user is picking from the list itself.
                if (ProductionQualitiesSearchListViewModel.SelectedModel == null && !Model.ProductionQualityId.IsNullOrZero())
                {
                    ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.ResetDefaults();
                    ProductionQualitiesSearchListViewModel.SetSelectedModel(Model.ProductionQualityId.Value);
                }

                // The pallet type list is re-synced on every production quality change, even when
                // the quality list already had a selection.
                PalletTypesSearchListViewModel.Paginator.QueryBuilder.ResetDefaults();
                PalletTypesSearchListViewModel.SetSelectedModel(Model.PalletTypeId.GetValueOrDefault());
                Model.NotifyPropertyChanged(nameof(Model.PalletTypeId));
            }
        }

        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(OrderModel.CustomerId))
            {
                // A customer change first rebuilds the new-row templates, then updates
                // customer-derived values on each sales row. GetAndSetPriceFromSheetsCatalog takes
                // no row argument and runs once per loop pass.
                Model.LoadNewSheetsOrderRows();

                foreach (var salesOrderRow in Model.SheetsSalesOrderRowsEditableListViewModel.ModelsList)
                {
                    Model.UpdateCustomerRelatedPropertiesOnSalesOrderRow(salesOrderRow);
                    Model.GetAndSetPriceFromSheetsCatalog();
                }
            }

            if (e.PropertyName == nameof(OrderModel.CustomerReference) ||
                e.PropertyName == nameof(OrderModel.CustomerReferenceDate) ||
                e.PropertyName == nameof(OrderModel.CustomerReferenceRow))
            {
                // Any of the three customer reference fields triggers a single refresh of the
                // references through the model.
                Model.UpdateCustomerReferences();
            }
        }

        public override void Cancel()
        {
            // New orders were never inserted, so there is nothing to revert; for them the event
            // handlers also stay attached.
            if (!Model.Entity.IsNew)
            {
                Model.Entity.PropertyChanged -= OnEntityPropertyChanged;
                Model.PropertyChanged -= OnModelPropertyChanged;

                // A placeholder number means the draft was never numbered by SaveAsync: its
                // production rows are removed from the list and the order is soft-deleted and
                // saved. ToList copies the list so removing from it does not disturb the loop.
                if (Model.Entity.DocumentNumber == Model.EmptyDocumentNumber)
                {
                    foreach (ProductionOrderRowModel model in Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.ToList())
                    {
                        Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.Remove(model);
                    }

                    Model.Entity.IsDeleted = true;
                    App.DatabaseContext.SaveChanges();
                }
                else
                {
                    // A numbered order discards in-memory edits by reloading the order, then each
                    // production row, its non-deleted deliveries and its sales row from the
                    // database.
                    App.DatabaseContext.Entry(Model.Entity).Reload();

                    foreach (ProductionOrderRowModel productionOrderRow in Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.ToList())
                    {
                        App.DatabaseContext.Entry(productionOrderRow.Entity).Reload();
                        foreach (Delivery delivery in productionOrderRow.SalesOrderRowModel.Entity.Deliveries.Where(x => x.IsDeleted == false).ToList())
                        {
                            App.DatabaseContext.Entry(delivery).Reload();
                        }
                        App.DatabaseContext.Entry(productionOrderRow.SalesOrderRowModel.Entity).Reload();
                    }
                }
            }
        }

        public override bool CanSave()
        {
            // The base result is mirrored into CanSaveOrder only when it changes, so the insert in
            // that setter does not repeat on every check.
            var result = base.CanSave();

            if (CanSaveOrder != result)
            {
                CanSaveOrder = result;
            }

            return result;
        }

        public override async Task<bool> SaveAsync()
        {
            try
            {
                // Only a placeholder number is replaced, using the counter of the order's table;
                // GetNextAvailableCodeAndId discards its id output. Without a counter the
                // placeholder remains.
                if (Model.Entity.DocumentNumber == Model.EmptyDocumentNumber)
                {
                    CounterModel counterModel = CountersViewModel.GetCounter(Model.Table.Id);
                    if (counterModel != null)
                    {
                        Model.Entity.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out _);
                    }
                }

                // The order is marked locked before the save, so the lock is stored in the same
                // SaveChanges.
                Model.Entity.IsLocked = true;

                await App.DatabaseContext.SaveChangesAsync();

                // Sync log entries are written only for orders whose Id is above
                // DRUtils.LastImportedOrderId: one entry per production row, with the row Id and
                // its production order Id.
                if (Model.Entity.Id > DRUtils.LastImportedOrderId)
                {
                    foreach (ProductionOrderRowModel productionOrderRow in Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList)
                    {
                        SyncDataLog.Write(App.DatabaseContext, DrDataTransferClass.SheetPlanner, productionOrderRow.Entity.Id, productionOrderRow.Entity.ProductionOrderId);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure is written to the console and shown as a snackbar on the UI thread
                // through the dispatcher; false tells SaveAndNew to stop before AfterSave.
                Console.WriteLine(e.ToString());
                System.Windows.Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")); });
                return false;
            }
        }

        public override void OpenNotes()
        {
            // The notes dialog works directly on the shared context's NoteUsages and Notes sets,
            // for the order itself.
            NotesViewModel<Order, OrderModel> viewModel = new NotesViewModel<Order, OrderModel>(
                App.DatabaseContext.NoteUsages,
                App.DatabaseContext.Notes,
                Model);

            NotesWindow w = new NotesWindow(viewModel);
            WindowsManager.OpenWindowDialog(w, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        public override void OpenAttachments()
        {
            // The attachments dialog uses the shared context's attachment types and attachments,
            // for the order.
            AttachmentsViewModel<Order, OrderModel> viewModel = new AttachmentsViewModel<Order, OrderModel>(
                App.DatabaseContext.AttachmentTypes,
                App.DatabaseContext.Attachments,
                Model);

            AttachmentsWindow w = new AttachmentsWindow(viewModel);
            WindowsManager.OpenWindowDialog(w, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
        }

        private bool CanAddRow(object param)
        {
            // An active machine-load block disables adding or updating rows before anything else
            // is checked.
            if (ShouldValidateMachineLoad)
            {
                return false;
            }

            if (Model.SalesOrderRowModel != null && Model.ProductionOrderRowModel != null)
            {
                bool canExecute = true;

                // All four row fields are required: both qualities and a positive sheet length and
                // width.
                bool hasAllInformations = Model.ProductionQualityId != null &&
                    Model.RequestQualityId != null &&
                    Model.SheetLength > 0 &&
                    Model.SheetWidth > 0;

                // The vertical scores must add up to the sheet width, or there must be none. For
                // example, with width 1000, scores 300+400+300 = 1000 pass, 300+400 = 700 fail,
                // and no scores (sum 0) pass.
                bool sumOfScoresIsCorrectOrNoScoresExists =
                    Model.BomAddViewModel.BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScoreSum == Model.SheetWidth ||
                    Model.BomAddViewModel.BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScoreSum == 0;

                // A delivery whose DestinationId is null or 0 blocks the row.
                bool allDeliveriesHaveDestination = !Model.SalesOrderRowModel.Entity.Deliveries.Any(x => x.DestinationId == 0 || x.DestinationId == null);

                canExecute = hasAllInformations && sumOfScoresIsCorrectOrNoScoresExists && allDeliveriesHaveDestination;
                // The non-short-circuit & evaluates base.CanSave even when the row checks already
                // failed.
                return base.CanSave() & canExecute;
            }

            // With no current row models there is nothing to validate, so the command is enabled.
            return true;
        }

        private async void AddRow(object param)
        {
            if (Model.ProductionOrderRowModel.Entity.IsNew)
            {
                // A new row first goes through the duplicate check, which may ask the user to edit
                // the existing row instead.
                var canAddRow = await _checkExistanceOfSameRow();

                if (canAddRow)
                {
                    // The next row number is one above the highest used, or 0 for the first row
                    // through DefaultIfEmpty(-1). For example, rows numbered 0, 1 and 3 give 4.
                    int rowNumber = Model.Entity.ProductionOrderRows.Select(x => x.RowNumber).DefaultIfEmpty(-1).Max() + 1;
                    Model.BuildSheetsOrderRows(rowNumber);
                    // Clearing the selection after building ends editing of the row, so the editor
                    // returns to a fresh row.
                    Model.SheetsProductionOrderRowsEditableListViewModel.SelectedModel = null;
                }
            }
            else
            {
                // For a saved row, the routing of the BOM component for the row's product is
                // updated; First throws if no component exists for that product.
                BomRouting bomRouting = App.DatabaseContext.BomComponents
                    .Include(nameof(BomComponent.BomRouting))
                    .First(x => x.ProductId == Model.ProductionOrderRowModel.Entity.ProductId)
                    .BomRouting;
                bomRouting.QuantityPerBundle = Model.SheetsPerStack;
                bomRouting.LayersPerPallet = Model.StacksPerPallet;
                // Stacks are stored as layers with one bundle per layer, so QuantityPerBundle
                // carries the sheets per stack.
                bomRouting.BundlesPerLayer = 1;
                bomRouting.QuantityPerPallet = Model.QuantityPerPallet;
                bomRouting.PalletTypeId = Model.PalletTypeId;

                // The estimate is rebuilt before the single SaveChanges, so routing and estimate
                // changes are stored together.
                Model.BuildEstimate(App.DatabaseContext);

                App.DatabaseContext.SaveChanges();

                Model.SheetsProductionOrderRowsEditableListViewModel.SelectedModel = null;
            }

            // Daily m² is refreshed at once instead of waiting for the next validation tick.
            NotifyCurrentDailyM2();
        }

        /// <summary>
        /// Checks the existence of rows with same width and length and quality, asking the user if he wants to edit the already existing row
        /// </summary>
        /// <returns>
        /// True if the same row doesn't exist or the user wants to add the new row anyway.
        /// False if user wants to edit the already existing row.
        /// </returns>
        private async Task<bool> _checkExistanceOfSameRow()
        {
            // Get the iFEFCO strings of the add row, to easily compare
            IEnumerable<int> verticalOrientation = Model.BomAddViewModel.Model.Entity.BomScoreTypes.Select(x => x.OrientationId).Distinct();
            // The string is built by joining score values across orientations, in the order each
            // orientation first appears, separated by "-". For example, orientation A with 100 and
            // 200 plus orientation B with 50 gives "100-200-50".
            var description2 = string.Empty;

            // Reconstruct the iFEFCO description
            foreach (var scoreOrientation in verticalOrientation)
            {
                foreach (var bomScoreType in Model.BomAddViewModel.Model.Entity.BomScoreTypes.Where(x => x.OrientationId == scoreOrientation))
                {
                    description2 += $"{(string.IsNullOrEmpty(description2) ? string.Empty : "-")}{bomScoreType.Value}";
                }
            }

            // A row counts as the same only if production quality Id, Description2, sheet width
            // and sheet length all match.
            if (Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.Any(x => x.ProductionQualityModel.Entity.Id == Model.ProductionQualityId
            && x.Product.Description2.Equals(description2)
            && x.BomModel.SheetWidth == Model.SheetWidth
            && x.BomModel.SheetLength == Model.SheetLength))
            {
                MetroDialogSettings settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Properties.Resources.Default_Tooltips_Add_Text,
                    NegativeButtonText = Properties.Resources.Default_Tooltips_Edit_Text
                };

                // The affirmative button adds and the negative button edits; anything other than
                // an affirmative result, a dismissal included, returns false.
                MessageDialogResult result = await DialogManager.ShowMessageAsync(Window, Properties.Resources.Orders_SheetOrder_SameRow_Label, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

                switch (result)
                {
                    case MessageDialogResult.Affirmative:
                        // add same row anyway
                        return true;

                    default:
                        // edit the old row
                        return false;
                }
            }

            // When no matching row exists, the new row is added without asking.
            return true;
        }

        private bool CanReBuildEstimate()
        {
            // Both current row models must exist and be saved before an estimate can be rebuilt.
            if (Model.ProductionOrderRowModel == null || Model.SalesOrderRowModel == null)
            {
                return false;
            }
            else
            {
                return !Model.ProductionOrderRowModel.Entity.IsNew && !Model.SalesOrderRowModel.Entity.IsNew;
            }
        }

        private void ReBuildEstimate()
        {
            // Rebuilds on the shared context with the extra argument true; nothing is saved here.
            Model.BuildEstimate(App.DatabaseContext, true);
        }

        private bool CanCancelRow(object param)
        {
            // Same gating as CanReBuildEstimate: only saved rows have stored values to revert to.
            if (Model.ProductionOrderRowModel == null || Model.SalesOrderRowModel == null)
            {
                return false;
            }
            else
            {
                return !Model.ProductionOrderRowModel.Entity.IsNew && !Model.SalesOrderRowModel.Entity.IsNew;
            }
        }

        private void CancelRow(object param)
        {
            // The model reloads the selected row, discarding its edits.
            Model.ReloadSheetOrderRow();
        }

        private bool CanDeleteRow(object param)
        {
            // A null parameter is allowed; otherwise the row is deletable only when
            // HasNoRoutingStatus holds for its entity.
            return param == null || OrderModel.HasNoRoutingStatus((param as ProductionOrderRowModel).Entity);
        }

        private void DeleteRow(object param)
        {
            // DeleteRow works on Model.ProductionOrderRowModel, not on the command parameter. An
            // unsaved row is discarded by rebuilding the new-row templates.
            if (Model.ProductionOrderRowModel.Entity.IsNew)
            {
                Model.LoadNewSheetsOrderRows();
            }
            else
            {
                // A deletion sync entry (last argument true) is written only for orders that
                // already carry a real document number.
                if (Model.Entity.DocumentNumber != Model.EmptyDocumentNumber)
                {
                    SyncDataLog.Write(App.DatabaseContext, DrDataTransferClass.SheetPlanner,
                        Model.ProductionOrderRowModel.Entity.Id, Model.Entity.Id, true);
                }

                // Removing the model from the list is the delete step for a saved row; nothing is
                // saved here.
                Model.SheetsProductionOrderRowsEditableListViewModel.ModelsList.Remove(Model.ProductionOrderRowModel);
            }
        }

        private void OpenDeliveries(object param)
        {
            // The sales row is wrapped with the shared context, so delivery edits are tracked with
            // the rest of the order.
            SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel = new SalesOrderRowCollectionItemViewModel(
                param as SalesOrderRowModel,
                Window,
                App.DatabaseContext,
                null,
                false);

            // Customer and order date are passed to the deliveries list before it opens.
            salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.CustomerId = Model.Entity.CustomerId;
            salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.Date = Model.Entity.Date;

            Child w = new Child(new ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.Deliveries()
            {
                DataContext = salesOrderRowCollectionItemViewModel
            })
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = System.Windows.WindowState.Maximized
            };

            // OnWindowOpened runs before the dialog is shown and OnWindowClosed runs in the close
            // callback, so the two calls pair around the dialog's lifetime.
            salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowOpened();

            WindowsManager.OpenWindowDialog(w, Window, Properties.Resources.Views_MainWindow_Menu_Items_Deliveries_Text ?? "",
                () =>
                {
                    salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowClosed();
                });
        }

        private void OpenSalesConditions(object param)
        {
            // Same wrapping as OpenDeliveries, but without the customer or date setup.
            SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel = new SalesOrderRowCollectionItemViewModel(
                param as SalesOrderRowModel,
                Window,
                App.DatabaseContext,
                null,
                false);

            Child w = new Child(new UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.SalesConditions()
            {
                DataContext = salesOrderRowCollectionItemViewModel
            });

            // Fixed 450 × 600 size, with no maximise button and the normal window state.
            w.SetStaticDimensions(450, 600);

            w.ShowMaxRestoreButton = false;
            w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            w.WindowState = System.Windows.WindowState.Normal;
            WindowsManager.OpenWindowDialog(w, Window, Properties.Resources.Entities_SalesOrderRow_Properties_SalesConditions_Label);
        }

        private bool CanOpenScores(object param)
        {
            // Raising CanOpenScores on each CanExecute query keeps its own bindings in step with
            // the command state.
            Model.NotifyPropertyChanged(nameof(OrderModel.CanOpenScores));
            return Model.CanOpenScores;
        }

        private void OpenScores(object param)
        {
            // The scores view binds to the BOM's score types view model; the parameter must be a
            // BomAddViewModel.
            Child w = new Child(new ERP.Core.UserControls.SheetsOrders.Sections.RowDetails.Scores()
            {
                DataContext = (param as BomAddViewModel).BomScoreTypesInnerViewModel
            });

            w.SetStaticDimensions(800, 600);

            w.ShowMaxRestoreButton = false;
            w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            w.WindowState = System.Windows.WindowState.Normal;
            WindowsManager.OpenWindowDialog(w, Window, Properties.Resources.Boms_TabControls_Paper_Scores_Label, () =>
            {
                // VerticalScoresString is re-raised on close so the scores summary shows the
                // edits.
                Model.BomAddViewModel.Model.NotifyPropertyChanged(nameof(BomModel.VerticalScoresString));
            });
        }

        private bool CanAddScore(object param)
        {
            // Same gating and notification as CanOpenScores.
            Model.NotifyPropertyChanged(nameof(OrderModel.CanOpenScores));
            return Model.CanOpenScores;
        }

        private void AddScore(object param)
        {
            System.Windows.Controls.TextBox textBox = param as System.Windows.Controls.TextBox;

            // Only text that parses as an int is added as a vertical score, and the box is then
            // cleared; other text stays in the box.
            if (textBox.Text != string.Empty && int.TryParse(textBox.Text, out int value))
            {
                Model.BomAddViewModel
                    .BomScoreTypesInnerViewModel
                    .VerticalBomScoreTypesInnerEditableListViewModel
                    .Add(value);
                textBox.Text = string.Empty;
                // The summary string is re-raised because the score was added to the list, not set
                // on the BOM model's property.
                Model.BomAddViewModel.Model.NotifyPropertyChanged(nameof(BomModel.VerticalScoresString));
            }
        }

        private bool CanSaveAndNew(object param)
        {
            // Shares CanSave, including its side effect of inserting a new order through
            // CanSaveOrder.
            return CanSave();
        }

        private async void SaveAndNew(object param)
        {
            // The steps run in the order BeforeSave, SaveAsync, AfterSave, and the sequence stops
            // at the first step that fails.
            if (!BeforeSave())
            {
                return;
            }

            bool saved = await SaveAsync();
            if (!saved)
            {
                return;
            }
            AfterSave();
        }

        public override bool CanExport()
        {
            // Export is possible only for a saved order with at least one non-deleted sales row.
            if (!Model.Entity.IsNew)
            {
                return Model.Entity.SalesOrderRows
                    .Where(x => !x.IsDeleted)
                    .Any();
            }

            return false;
        }

        public override async Task Export()
        {
            if (_isExporting)
            {
                return;
            }

            // The validator timer is stopped so ticks do not run while the export dialog is in
            // progress.
            _isExporting = true;
            ValidatorTimer.Stop();

            try
            {
                var (filepath, type) = await OrderConfirmationHelper.ExportOrderConfirmationPDF(Model.Entity.Id, Window, DbContext);

                // The timer restarts before the email window opens. If the export throws, it is
                // restarted in the catch.
                ValidatorTimer.Start();

                // The email window opens only when an export actually produced a non-blank file
                // path.
                if (((filepath != string.Empty) || (type != string.Empty)))
                {
                    if (!string.IsNullOrWhiteSpace(filepath))
                    {
                        await _sendEmail(filepath, type);
                    }
                }

                _isExporting = false;

            }
            catch (Exception e)
            {
                // Errors are shown as a notification, and the timer and guard are reset so later
                // exports work.
                Domain.Components.NotificationAlert.NotificationAlertManager.Send("", e.Message, Notification.Wpf.NotificationType.Error, "");
                ValidatorTimer.Start();
                _isExporting = false;
            }
        }

        private async Task _sendEmail(string attachmentPath, string type)
        {
            // The order is reloaded before the email is built, so the email uses the stored
            // values.
            App.DatabaseContext.Entry(Model.Entity).Reload();
            EmailModel emailModel = Model.BuildEmail(attachmentPath, type);
            MailWindow mailWindow = new MailWindow(emailModel);

            WindowsManager.OpenWindowDialog(mailWindow, Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        private bool CanDelete()
        {
            // Deletion needs a saved order with a real document number and no routing status on
            // any non-deleted production row.
            return
                !Model.Entity.IsNew &&
                Model.Entity.DocumentNumber != Model.EmptyDocumentNumber &&
                OrderModel.HasNoRoutingStatus(Model.Entity.ProductionOrderRows.Where(x => x.IsDeleted == false).ToList());
        }

        public async void DeleteCommandAction()
        {
            // BeforeDelete returns true here, so the prompt always appears unless a subclass
            // overrides it.
            if (!BeforeDelete())
            {
                return;
            }

            if (await DialogsManager.PromptDeletionDialog(Window))
            {
                // The window closes only after a confirmed delete.
                Delete();
                Window.Close();
            }

            // AfterDelete runs whether or not the user confirmed the deletion.
            AfterDelete();
        }

        public virtual bool BeforeDelete() => true;

        public virtual void Delete()
        {
            // Deletion goes through the model on DbContext; the source list's FilterAsync is
            // started without being awaited.
            Model.Delete(DbContext);

            if (SourceEditableListViewModel != null)
            {
                SourceEditableListViewModel.FilterAsync();
            }
        }

        public virtual void AfterDelete()
        {
        }

        public bool CanRowOpenNotes(object param)
        {
            // Notes support is decided per row type; any other parameter disables the command.
            if (param is ProductionOrderRowModel)
            {
                return (param as ProductionOrderRowModel).AreNotesSupported;
            }
            else if (param is SalesOrderRowModel)
            {
                return (param as SalesOrderRowModel).AreNotesSupported;
            }

            return false;
        }

        public void RowOpenNotes(object param)
        {
            // Opens the notes dialog for whichever row type the parameter is; a production row and
            // a sales row each use their own notes view model on the shared context.
            if (param is ProductionOrderRowModel)
            {
                NotesViewModel<ProductionOrderRow, ProductionOrderRowModel> viewModel = new NotesViewModel<ProductionOrderRow, ProductionOrderRowModel>(
                    App.DatabaseContext.NoteUsages,
                    App.DatabaseContext.Notes,
                    param as ProductionOrderRowModel);

                NotesWindow w = new NotesWindow(viewModel);
                WindowsManager.OpenWindowDialog(w, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
            }

            if (param is SalesOrderRowModel)
            {
                NotesViewModel<SalesOrderRow, SalesOrderRowModel> viewModel = new NotesViewModel<SalesOrderRow, SalesOrderRowModel>(
                    App.DatabaseContext.NoteUsages,
                    App.DatabaseContext.Notes,
                    param as SalesOrderRowModel);

                NotesWindow w = new NotesWindow(viewModel);
                WindowsManager.OpenWindowDialog(w, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
            }
        }
        #endregion
    }
}
