/*
 * Lists product-transaction rows together with the trip that carries them. It lets the user fix
 * trip transport costs, record customer issue dates, create the carrier's invoice row and export
 * the list. GetQueryResults turns the filter properties into one query call that fills the base
 * class's Items. The row commands then write changes through the shared DbContext and push the new
 * values back into the loaded rows, so the grid updates without a reload. InitializeViewModel must
 * run before the first query, because it sets the search lists, combo sources, default
 * current-month dates and CurrencyCode. Invoice creation and attachments instead open short-lived
 * ErpDatabaseContainer instances of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.TripsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TripProductTransactionRowChecks;
using ERP.Core.UserControls.UtilityDynaReport.TripProductTransactionRowChecks;
using ERP.Core.ViewModels.UtilityDynaReport.TripProductTransactionRowChecks;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using TomsToolbox.Essentials;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The generic argument is the row type of Items. Every command below casts its parameter to
    /// that type, so a command bound to any other non-null object throws InvalidCastException when
    /// run or queried.
    /// </summary>
    public class TripProductTransactionRowChecksViewModel : BaseUtilityDynaReportViewModel<GetTripProductTransactionRowChecksResult>
    {
        #region Commands
        /// <summary>
        /// Each command field is created lazily by its property getter and then reused. Callers
        /// that raise CanExecuteChanged, such as OnCompleted, therefore act on the same instance
        /// the view is bound to.
        /// </summary>
        private DelegateCommand _calculateTranportCostCommand;

        /// <summary>
        /// A null parameter is allowed and means "all loaded rows". CalculateTransportCost then
        /// recomputes every trip in Items, and CanCalculateTransportCost only fails when Items is
        /// also empty.
        /// </summary>
        public DelegateCommand CalculateTranportCostCommand
        {
            get
            {
                if (_calculateTranportCostCommand == null)
                {
                    _calculateTranportCostCommand = new DelegateCommand(param =>
                          CalculateTransportCost((GetTripProductTransactionRowChecksResult)param),
                        param => CanCalculateTransportCost((GetTripProductTransactionRowChecksResult)param));
                }

                return _calculateTranportCostCommand;
            }
        }

        private DelegateCommand _editTranportCostCommand;
        /// <summary>
        /// Its can-execute predicate always returns true, so the guards against a null row and
        /// negative new costs live inside EditTranportCost itself.
        /// </summary>
        public DelegateCommand EditTranportCostCommand
        {
            get
            {
                if (_editTranportCostCommand == null)
                {
                    _editTranportCostCommand = new DelegateCommand(param =>
                            EditTranportCost((GetTripProductTransactionRowChecksResult)param), param => CanEditTranportCost((GetTripProductTransactionRowChecksResult)param));
                }

                return _editTranportCostCommand;
            }
        }

        private DelegateCommand _generateInvoiceDocumentCommand;
        /// <summary>
        /// This command is enabled for any non-null row. Missing carrier, supplier, invoice data or
        /// settings are reported by GenerateInvoiceDocument as notifications rather than by
        /// disabling the button.
        /// </summary>
        public DelegateCommand GenerateInvoiceDocumentCommand
        {
            get
            {
                if (_generateInvoiceDocumentCommand == null)
                {
                    _generateInvoiceDocumentCommand = new DelegateCommand(param =>
                            GenerateInvoiceDocument((GetTripProductTransactionRowChecksResult)param), param => CanGenerateInvoiceDocument((GetTripProductTransactionRowChecksResult)param));
                }

                return _generateInvoiceDocumentCommand;
            }
        }

        private DelegateCommand _openAttachmentsCommand;
        /// <summary>
        /// This command is enabled only when a row is passed, since attachments are opened for that
        /// row's trip.
        /// </summary>
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                {
                    _openAttachmentsCommand = new DelegateCommand(param =>
                            OpenAttachments((GetTripProductTransactionRowChecksResult)param), param => CanOpenAttachments((GetTripProductTransactionRowChecksResult)param));
                }

                return _openAttachmentsCommand;
            }
        }

        private DelegateCommand _assignCustomerIssueDateCommand;
        /// <summary>
        /// Assigning and resetting the customer issue date both act on the row's own product
        /// transaction, found by the row's Id, not on the trip.
        /// </summary>
        public DelegateCommand AssignCustomerIssueDateCommand
        {
            get
            {
                if (_assignCustomerIssueDateCommand == null)
                {
                    _assignCustomerIssueDateCommand = new DelegateCommand(param =>
                            AssignCustomerIssueDateAsync((GetTripProductTransactionRowChecksResult)param), param => CanAssignCustomerIssueDate((GetTripProductTransactionRowChecksResult)param));
                }

                return _assignCustomerIssueDateCommand;
            }
        }

        private DelegateCommand _resetCustomerIssueDateCommand;
        public DelegateCommand ResetCustomerIssueDateCommand
        {
            get
            {
                if (_resetCustomerIssueDateCommand == null)
                {
                    _resetCustomerIssueDateCommand = new DelegateCommand(param =>
                            ResetCustomerIssueDateAsync((GetTripProductTransactionRowChecksResult)param), param => CanResetCustomerIssueDate((GetTripProductTransactionRowChecksResult)param));
                }

                return _resetCustomerIssueDateCommand;
            }
        }

        private DelegateCommand _openTripCommand;
        /// <summary>
        /// This command has no can-execute predicate, so it stays enabled. OpenTrip ignores a null
        /// row.
        /// </summary>
        public DelegateCommand OpenTripCommand
        {
            get
            {
                if (_openTripCommand == null)
                {
                    _openTripCommand = new DelegateCommand(param =>
                            OpenTrip((GetTripProductTransactionRowChecksResult)param));
                }

                return _openTripCommand;
            }
        }

        private DelegateCommand _openCommand;
        /// <summary>
        /// The field name is shorter than the property's name. The command opens the row's product
        /// transaction in the editor that matches its treatment.
        /// </summary>
        public DelegateCommand OpenProductTransactionCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    _openCommand = new DelegateCommand(param =>
                            OpenProductTransaction((GetTripProductTransactionRowChecksResult)param));
                }

                return _openCommand;
            }
        }
        #endregion

        #region Generic _notifiedProperties

        #region SearchListViewModels

        /// <summary>
        /// Each search-list setter runs on Dispatcher.CurrentDispatcher and hands the new list this
        /// view model's Window. A null value is not accepted, because setting Window on it throws
        /// NullReferenceException.
        /// </summary>
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get => _carriersSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _carriersSearchListViewModel = value;
                    _carriersSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("CarriersSearchListViewModel");
                });
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get => _suppliersSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _suppliersSearchListViewModel = value;
                    _suppliersSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("SuppliersSearchListViewModel");
                });
            }
        }
        #endregion

        #region ItemsSources

        /// <summary>
        /// The dictionary is built on the first get and cached for the lifetime of this view model,
        /// so series added later need a new instance. Deleted series are left out, and entries keep
        /// the query's order with labels of the form "Code - Description".
        /// </summary>
        private Dictionary<int, string> _seriesComboItems;
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (SeriesModel seriesModel = new SeriesModel())
                    {
                        _seriesComboItems = seriesModel
                            .GetEntities(x =>
                                x.IsDeleted == false)
                            .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _seriesComboItems;
            }
        }
        #endregion

        #region Generic SearchListViewModel
        private ProductTransactionsSearchListViewModel _productTransactionsSearchListViewModel;
        public ProductTransactionsSearchListViewModel ProductTransactionsSearchListViewModel
        {
            get => _productTransactionsSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productTransactionsSearchListViewModel = value;
                    _productTransactionsSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("ProductTransactionsSearchListViewModel");
                });
            }
        }

        private TripsSearchListViewModel _tripsSearchListViewModel;
        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get => _tripsSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _tripsSearchListViewModel = value;
                    _tripsSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("TripsSearchListViewModel");
                });
            }
        }
        #endregion

        /// <summary>
        /// This is re-read from SeriesHelpers on every binding evaluation and raises no change
        /// notification of its own.
        /// </summary>
        public bool IsSeriesComboItemsVisible
        {
            get { return SeriesHelpers.HasSeries; }
        }

        private int _seriesId;
        /// <summary>
        /// SeriesId goes unchanged into the query call. Until the user picks a series it keeps its
        /// default of 0.
        /// </summary>
        public int SeriesId
        {
            get { return _seriesId; }
            set
            {
                _seriesId = value;
                NotifyPropertyChanged("SeriesId");
            }
        }

        /// <summary>
        /// VehicleTypeComboItems and DepositComboItems are filled once in InitializeViewModel,
        /// sorted by description, with deleted entries skipped.
        /// </summary>
        private Dictionary<int, string> _vehicleTypeComboItems;
        public Dictionary<int, string> VehicleTypeComboItems
        {
            get => _vehicleTypeComboItems;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _vehicleTypeComboItems = value;
                    NotifyPropertyChanged("VehicleTypeComboItems");
                });
            }
        }

        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get => _depositComboItems;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _depositComboItems = value;
                    NotifyPropertyChanged("DepositComboItems");
                });
            }
        }

        private Dictionary<GroupType, string> _groupTypeComboItems;
        /// <summary>
        /// Three fixed entries are built once, labelled from resources. The selected GroupType is
        /// used only by the Crystal export, not by GetQueryResults.
        /// </summary>
        public Dictionary<GroupType, string> GroupTypeComboItems
        {
            get
            {
                if (_groupTypeComboItems == null)
                {
                    _groupTypeComboItems = new Dictionary<GroupType, string>();
                    _groupTypeComboItems.Add(GroupType.Trip, Resources.Entities_Delivery_Properties_Trip_Label);
                    _groupTypeComboItems.Add(GroupType.Customer, Resources.Entities_Default_Properties_Customer_Label);
                    _groupTypeComboItems.Add(GroupType.Carrier, Resources.Entities_ProductTransaction_Properties_Carrier_Label);
                }
                return _groupTypeComboItems;
            }
        }
        #endregion

        #region Properties Dictionary

        private GroupType _groupType;
        public GroupType GroupType
        {
            get => _groupType;
            set
            {
                _groupType = value;
                NotifyPropertyChanged("GroupType");
            }
        }

        private DateTime? _startDate;
        /// <summary>
        /// The start date must not pass EndDate. A value later than a set EndDate is not rejected;
        /// StartDate becomes null instead. For example, with EndDate on the 10th, setting StartDate
        /// to the 12th leaves it empty.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A null value also ends up stored as null. When EndDate is set, the lifted
                // comparison with null is false and the else branch runs.
                if (value <= EndDate || EndDate == null)
                    _startDate = value;
                else
                    _startDate = null;

                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;
        /// <summary>
        /// This mirrors StartDate. An end date earlier than a set StartDate clears EndDate to null
        /// rather than keeping the old value.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (value >= StartDate || StartDate == null)
                    _endDate = value;
                else
                    _endDate = null;

                NotifyPropertyChanged("EndDate");
            }
        }

        private int? _carrierId;
        /// <summary>
        /// CarrierId, SupplierId, VehicleTypeId, ProductTransactionId, TripId and DepositId all
        /// pass straight into the query call. Only TripId, SupplierId, CarrierId and VehicleTypeId
        /// are also forwarded to the Crystal report.
        /// </summary>
        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged("CarrierId");
            }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        private int? _vehicleTypeId;
        public int? VehicleTypeId
        {
            get => _vehicleTypeId;
            set
            {
                _vehicleTypeId = value;
                NotifyPropertyChanged("VehicleTypeId");
            }
        }

        private int? _productTransactionId;
        public int? ProductTransactionId
        {
            get => _productTransactionId;
            set
            {
                _productTransactionId = value;
                NotifyPropertyChanged("ProductTransactionId");
            }
        }

        private int? _tripId;
        public int? TripId
        {
            get => _tripId;
            set
            {
                _tripId = value;
                NotifyPropertyChanged("TripId");
            }
        }

        private int? _depositId;
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        private bool _showOnlyWithCustomerIssueDate;
        /// <summary>
        /// The two customer-issue-date flags exclude each other. Setting either one, even to false,
        /// clears the other and notifies it, so the setters never leave both true.
        /// </summary>
        public bool ShowOnlyWithCustomerIssueDate
        {
            get => _showOnlyWithCustomerIssueDate;
            set
            {
                _showOnlyWithCustomerIssueDate = value;

                // Example: Without is true and the user ticks With. Without becomes false and is
                // notified first, then With is notified as true.
                if (ShowOnlyWithoutCustomerIssueDate)
                {
                    _showOnlyWithoutCustomerIssueDate = false;
                    NotifyPropertyChanged("ShowOnlyWithoutCustomerIssueDate");
                }

                NotifyPropertyChanged("ShowOnlyWithCustomerIssueDate");
            }
        }

        private bool _showOnlyWithoutCustomerIssueDate;
        public bool ShowOnlyWithoutCustomerIssueDate
        {
            get => _showOnlyWithoutCustomerIssueDate;
            set
            {
                _showOnlyWithoutCustomerIssueDate = value;

                if (ShowOnlyWithCustomerIssueDate)
                {
                    _showOnlyWithCustomerIssueDate = false;
                    NotifyPropertyChanged("ShowOnlyWithCustomerIssueDate");
                }

                NotifyPropertyChanged("ShowOnlyWithoutCustomerIssueDate");
            }
        }

        private string _currencyCode;
        /// <summary>
        /// This holds the default currency's symbol, or its code when the symbol is empty, as
        /// loaded in InitializeViewModel. It is appended to amounts in exports and in
        /// ExtraCostItemString.
        /// </summary>
        public string CurrencyCode
        {
            get => _currencyCode;
            set
            {
                _currencyCode = value;
                NotifyPropertyChanged("CurrencyCode");
            }
        }

        #endregion

        #region CustomerFunctions
        private UserControl _actions;
        /// <summary>
        /// The actions control is created once on first access and reused afterwards.
        /// </summary>
        public override UserControl Actions
        {
            get
            {
                if (_actions == null)
                    _actions = new TripProductTransactionRowChecksActions();
                return _actions;
            }
        }

        /// <summary>
        /// The setting is read again on every get, so a changed value shows the next time the
        /// binding evaluates.
        /// </summary>
        public bool ShouldSeeCustomerIssueDateFlagOnList
        {
            get { return AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSeeCustomerIssueDateFlagOnList"); }
        }
        /// <summary>
        /// This caches the template list built by the CrystalTemplates getter. It stays null until
        /// that getter first runs.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;
        #endregion

        #region Constructor
        public TripProductTransactionRowChecksViewModel()
        { }
        #endregion

        #region Dynamic List Definition

        public override UserControl GetDynamicList()
        {
            return new TripProductTransactionRowChecksList();
        }

        /// <summary>
        /// Each call uses its own ErpDatabaseContainer, which is disposed after the results are
        /// materialized. The shared DbContext used by the edit commands is not touched. Rows come
        /// back sorted by trip transport time and then by document date, both newest first, so the
        /// rows of one trip sit together.
        /// </summary>
        public override async Task<List<GetTripProductTransactionRowChecksResult>> GetQueryResults(CancellationToken cancellationToken)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                return (await dbContext.GetTripProductTransactionRowChecksAsync(StartDate, EndDate, CarrierId, SupplierId, VehicleTypeId, DepositId, TripId, ProductTransactionId, ShowOnlyWithCustomerIssueDate, ShowOnlyWithoutCustomerIssueDate, SeriesId, cancellationToken)).OrderByDescending(x => x.TripTransportDateTime).ThenByDescending(x => x.DocumentDate).ToList();
            }
        }

        /// <summary>
        /// The search lists are built first because their setters pass on Window. The combo
        /// sources, date range and currency follow.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            CarriersSearchListViewModel = new CarriersSearchListViewModel(Window);
            SuppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

            TripsSearchListViewModel = new TripsSearchListViewModel(Window);
            ProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Window);

            using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
            {
                VehicleTypeComboItems = vehicleTypeModel
                    .GetEntities(x =>
                        x.IsDeleted == false)
                    .OrderBy(x => x.Description)
                    .Select(x => new { Id = x.Id, Description = x.Description })
                    .ToDictionary(x => x.Id, x => x.Description);
            }

            using (DepositModel depositModel = new DepositModel())
            {
                DepositComboItems = depositModel
                    .GetEntities(x =>
                        x.IsDeleted == false)
                    .OrderBy(x => x.Description)
                    .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description })
                    .ToDictionary(x => x.Id, x => x.Description);
            }

            // The default range is the whole current calendar month. StartDate is the 1st, and
            // EndDate is one month later minus a day. In a 30-day month that gives the 1st through
            // the 30th.
            DateTime date = DateTime.Now;
            // StartDate is set before EndDate. At this point EndDate is still null, so StartDate's
            // check passes, and the new EndDate is then compared against it.
            StartDate = new DateTime(date.Year, date.Month, 1);
            EndDate = StartDate.Value.AddMonths(1).AddDays(-1);

            // FirstAsync throws InvalidOperationException when no non-deleted currency is marked
            // as default, and initialization stops here.
            string currencyCode = await DbContext.Currencies
                .Where(x => x.IsDefault && !x.IsDeleted)
                .Select(x => x.Symbol == null || x.Symbol == "" ? x.Code : x.Symbol)
                .FirstAsync();

            CurrencyCode = currencyCode;


            // The options control gets this view model as its DataContext, so it binds to the same
            // filter properties as the list.
            _setCrystalOptions();
        }
        #endregion

        #region List functions
        private async Task _setCrystalOptions()
        {
            CrystalOptions = new TripProductTransactionRowChecksCrystalOptions
            {
                DataContext = this
            };
        }
        /// <summary>
        /// The can-execute state is re-evaluated once a load finishes, because
        /// CanCalculateTransportCost and CanExportCrystal depend on the loaded Items and the
        /// current filter.
        /// </summary>
        public override Task OnCompleted()
        {
            Dispatcher.CurrentDispatcher.Invoke(() => 
            {
                CalculateTranportCostCommand.RaiseCanExecuteChanged();
                AssignCustomerIssueDateCommand.RaiseCanExecuteChanged();
                OpenAttachmentsCommand.RaiseCanExecuteChanged();
                ExportCrystalCommand.RaiseCanExecuteChanged();
                ResetCustomerIssueDateCommand.RaiseCanExecuteChanged();
                EditTranportCostCommand.RaiseCanExecuteChanged();
            });

            return base.OnCompleted();
        }

        /// <summary>
        /// A null row does nothing. Otherwise the trip editor opens, and the action handed to
        /// OpenWindow re-reads the trip in a fresh context and copies its costs and invoice data
        /// back into this one row.
        /// </summary>
        public void OpenTrip(GetTripProductTransactionRowChecksResult param)
        {
            if (param != null)
            {
                EditWindow window = new EditWindow(new UserControls.Trips.TripEdit(param.TripId), false);

                WindowsManager.OpenWindow(
                    window,
                    "Trips.TripEdit.Title.Label",
                    new Action(() =>
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws InvalidOperationException if the trip no longer exists
                            // when the action runs.
                            Trip trip = dbContext.Trips.Where(x => x.Id == param.TripId).First();

                            // Costs are copied back only when at least one of TransportCost and
                            // ExtraCost is non-null and non-zero. If both are zero or null, the
                            // row keeps the costs it already showed. Invoice number and date are
                            // always copied.
                            if (!MathExtensions.IsNullOrZero(trip.TransportCost) || !MathExtensions.IsNullOrZero(trip.ExtraCost))
                            {
                                param.TripCost = trip.TransportCost;
                                param.TripExtraCost = trip.ExtraCost;
                            }

                            param.TripInvoiceNumber = trip.InvoiceNumber;
                            param.TripInvoiceDate = trip.InvoiceDate;

                            Dispatcher.CurrentDispatcher.Invoke(() =>
                            {
                                param.NotifyPropertyChanged("TripCost");
                                param.NotifyPropertyChanged("TripExtraCost");
                                param.NotifyPropertyChanged("TripInvoiceDate");
                                param.NotifyPropertyChanged("TripInvoiceNumber");
                                // The computed flags CanGenerateInvoice and
                                // CanCalculateTransportCost are notified as well, since they
                                // follow from the cost and invoice values just changed.
                                param.NotifyPropertyChanged("CanGenerateInvoice");
                                param.NotifyPropertyChanged("CanCalculateTransportCost");
                            });
                        }
                    }));
            }
        }

        private bool CanAssignCustomerIssueDate(GetTripProductTransactionRowChecksResult item)
        {
            return true;
        }

        /// <summary>
        /// A null date from the prompt means the user cancelled, and nothing changes. Otherwise the
        /// date is written both to the tracked ProductTransaction and to the row, and the shared
        /// DbContext is saved.
        /// </summary>
        private async Task AssignCustomerIssueDateAsync(GetTripProductTransactionRowChecksResult item)
        {
            DateTime? date = await DialogsManager.PromptSelectDate();

            if (date != null)
            {
                ProductTransaction productTransaction = await DbContext.ProductTransactions.Where(x => x.Id == item.Id).FirstOrDefaultAsync();
                // If no transaction matches the row's Id, neither the database nor the row is
                // changed.
                if (productTransaction != null)
                {
                    productTransaction.CustomerIssueDate = date;
                    item.CustomerIssueDate = date;
                    await DbContext.SaveChangesAsync();

                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        item.NotifyPropertyChanged("CustomerIssueDate");
                    });
                }
            }
        }

        private bool CanResetCustomerIssueDate(GetTripProductTransactionRowChecksResult item)
        {
            return true;
        }

        /// <summary>
        /// The date is cleared without any prompt. The entity and the row are both set to null
        /// before the shared DbContext is saved.
        /// </summary>
        private async Task ResetCustomerIssueDateAsync(GetTripProductTransactionRowChecksResult item)
        {
            ProductTransaction productTransaction = await DbContext.ProductTransactions.Where(x => x.Id == item.Id).FirstOrDefaultAsync();
            if (productTransaction != null)
            {
                productTransaction.CustomerIssueDate = null;
                item.CustomerIssueDate = null;
                await DbContext.SaveChangesAsync();

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    item.NotifyPropertyChanged("CustomerIssueDate");
                });
            }
        }


        private bool CanEditTranportCost(GetTripProductTransactionRowChecksResult item)
        {
            return true;
        }

        /// <summary>
        /// A null row, or a negative new cost or extra cost, returns without any change or message.
        /// </summary>
        private async Task EditTranportCost(GetTripProductTransactionRowChecksResult item)
        {
            if (item == null || item.NewExtraCost < 0 || item.NewCost < 0)
                return;

            // Filtering to the item's trip always yields a single group holding every loaded row
            // of that trip, so all of them show the new values.
            IEnumerable<IGrouping<int, GetTripProductTransactionRowChecksResult>> filteredTripGroup = Items
                .Where(x => x.TripId == item.TripId)
                .GroupBy(x => x.TripId);

            // There are no groups when the row is no longer in Items, for example after a reload.
            // The method then returns without saving.
            if (filteredTripGroup == null || filteredTripGroup.Any() == false)
                return;

            foreach (var tripGroup in filteredTripGroup)
            {
                int tripId = tripGroup.First().TripId;
                // FirstAsync throws InvalidOperationException if the trip has been deleted. The
                // entity is tracked by the shared DbContext, so the later save writes these two
                // costs.
                Trip trip = await DbContext.Trips
                    .Where(x => x.Id == tripId)
                    .FirstAsync();

                trip.TransportCost = item.NewCost;
                trip.ExtraCost = item.NewExtraCost;

                foreach (var groupItem in tripGroup)
                {
                    // Every loaded row of the trip gets the values typed into the edited row, so
                    // all rows of one trip show the same costs.
                    groupItem.TripCost = item.NewCost;
                    groupItem.TripExtraCost = item.NewExtraCost;

                    Dispatcher.CurrentDispatcher.Invoke(() =>
                   {
                       groupItem.NotifyPropertyChanged("TripCost");
                       groupItem.NotifyPropertyChanged("TripExtraCost");
                       groupItem.NotifyPropertyChanged("HasManualExtraCost");
                       groupItem.NotifyPropertyChanged("CanGenerateInvoice");
                   });
                }
            }

            // The new-cost inputs are cleared only after all rows are updated. The shared
            // DbContext is then saved, and the edit panel is closed.
            item.ClearNewCosts();
            await DbContext.SaveChangesAsync();
            item.IsEditOpen = false;
            item.NotifyPropertyChanged("IsEditOpen");
        }

        /// <summary>
        /// This returns false only when no row is passed and Items is empty. With any row it
        /// returns true.
        /// </summary>
        private bool CanCalculateTransportCost(GetTripProductTransactionRowChecksResult item)
        {
            if (item == null && Items.Any() == false)
                return false;
            return true;
        }

        /// <summary>
        /// A row restricts the recalculation to that row's trip. A null parameter, from a toolbar
        /// binding, recalculates every trip in Items.
        /// </summary>
        private async Task CalculateTransportCost(GetTripProductTransactionRowChecksResult item)
        {
            if (item != null)
            {
                await _calculateTransportCost(x => x.TripId == item.TripId);
            }
            else
            {
                await _calculateTransportCost(x => true);
            }
        }

        /// <summary>
        /// The predicate picks the rows. Only rows whose CanCalculateTransportCost is true take
        /// part, and the rows are grouped per trip. Each trip's old adjustments are soft-deleted,
        /// new costs come from TripCostsHelper.GetCosts, and every row of the trip is updated.
        /// </summary>
        private async Task _calculateTransportCost(Func<GetTripProductTransactionRowChecksResult, bool> expression)
        {
            // When no selected row already has a positive cost, there is nothing to overwrite and
            // no question is asked.
            bool overrideCosts = true;

            if (Items
                .Where(expression)
                .Where(x => x.CanCalculateTransportCost)
                .Where(x => x.TripCost > 0 || x.TripExtraCost > 0)
                .Any())
            {
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };

                MessageDialogResult result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow,
                Resources.Default_Messages_Warning_Label, Resources.Entities_FinishedPalletQualityControl_Properties_OverwritePallets_Label, MessageDialogStyle.AffirmativeAndNegative, mySettings);

                // Example: trips A, B and C are selected, and only A has TransportCost 120.
                // Answering No recomputes just B and C, whose costs are both zero. Answering Yes
                // recomputes all three.
                overrideCosts = result == MessageDialogResult.Affirmative;
            }

            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false);

            // ToList fixes the grouping, so Count below is stable and the query is not re-run for
            // each row.
            IEnumerable<IGrouping<int, GetTripProductTransactionRowChecksResult>> tripGroups = Items
                .Where(expression)
                .Where(x => x.CanCalculateTransportCost)
                .Where(x =>
                {
                    // With overrideCosts false, a row is kept only if both its trip cost and extra
                    // cost are exactly zero.
                    return overrideCosts == true ||
                       (x.TripCost == 0 && x.TripExtraCost == 0);
                })
                .GroupBy(x => x.TripId)
                .ToList();

            // The index counts trips from 1 and is shared by every row of a trip. With four trips,
            // the rows of the second trip all report progress 0.5.
            int index = 1;
            foreach (var tripGroup in tripGroups)
            {
                int tripId = tripGroup.First().TripId;

                // The adjustments are included so the existing ones can be soft-deleted below on
                // the same tracked entity. FirstAsync throws if the trip is gone.
                Trip trip = await DbContext.Trips
                    .Include("TripExtraCostAdjustments")
                    .Where(x => x.Id == tripId)
                    .FirstAsync();

                if (trip.TripExtraCostAdjustments != null)
                {
                    if (trip.TripExtraCostAdjustments.Any(x => !x.IsDeleted))
                    {                                            
                        // Every adjustment of the trip is marked deleted, including ones already
                        // deleted. This only happens when at least one live adjustment exists.
                        foreach (TripExtraCostAdjustment item in trip.TripExtraCostAdjustments.ToList())
                        {                            
                            item.IsDeleted = true;
                        }

                        // This synchronous save commits the soft deletes before GetCosts runs on
                        // the same DbContext.
                        DbContext.SaveChanges();
                    }
                }

                (decimal TransportCost, decimal ExtraCost, ObservableCollection<TripExtraCostAdjustment> TripExtraCostAdjustments) costs =
                    await TripCostsHelper.GetCosts(tripGroup.ToList(), DbContext);

                // The new costs and adjustments are only tracked here. They reach the database
                // with the single SaveChangesAsync after the loop.
                trip.TransportCost = costs.TransportCost;
                trip.ExtraCost = costs.ExtraCost;

                if (costs.TripExtraCostAdjustments != null)
                {
                    if (costs.TripExtraCostAdjustments.Count > 0)
                    {
                        trip.TripExtraCostAdjustments.AddRange(costs.TripExtraCostAdjustments);
                    }
                }

                foreach (var item in tripGroup)
                {
                    item.TripCost = costs.TransportCost;
                    item.TripExtraCost = costs.ExtraCost;

                    // ExtraCostItems is replaced only when GetCosts returned adjustments. When it
                    // returned none, the rows keep whatever ExtraCostItems and
                    // HasTripExtraCostAdjustments they had before.
                    if (costs.TripExtraCostAdjustments != null && costs.TripExtraCostAdjustments.Any())
                    {
                        item.HasTripExtraCostAdjustments = true;
                        // The wrappers are sorted by Sequence and point at the shared DbContext,
                        // the same context that tracks the new adjustments.
                        item.ExtraCostItems = costs.TripExtraCostAdjustments
                            .Select(x => new TripExtraCostAdjustmentWrapper
                            {
                                SourceDbContext = DbContext, TripExtraCostAdjustment = x
                            })
                            .OrderBy(x => x.TripExtraCostAdjustment.Sequence)
                            .ToList();
                    }

                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        loader.SetProgress(index / (double)tripGroups.Count());
                        item.NotifyPropertyChanged("TripCost");                        
                        item.NotifyPropertyChanged("HasTripExtraCostAdjustments");
                        item.NotifyPropertyChanged("TripExtraCost");
                        item.NotifyPropertyChanged("ExtraCostItems");
                        item.NotifyPropertyChanged("CanGenerateInvoice");
                        item.NotifyPropertyChanged("HasManualExtraCost");
                    });
                }

                index++;
            }

            // One save writes every trip's costs and added adjustments. The progress dialog is
            // closed after it completes.
            await DbContext.SaveChangesAsync();
            await loader.CloseAsync();
        }

        public bool CanOpenAttachments(GetTripProductTransactionRowChecksResult param)
        {
            return param != null;
        }

        /// <summary>
        /// The TripModel and the AttachmentsViewModel share one context. The callback saves that
        /// context, so attachment changes are written through the same container that loaded them.
        /// The method is virtual, so derived view models can open attachments differently.
        /// </summary>
        public virtual void OpenAttachments(GetTripProductTransactionRowChecksResult param)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            using (TripModel tripModel = new TripModel(param.TripId, dbContext))
            {
                AttachmentsViewModel<Trip, TripModel> vm =
                    new AttachmentsViewModel<Trip, TripModel>(dbContext.AttachmentTypes, dbContext.Attachments, tripModel, false, null);

                AttachmentsWindow windows = new AttachmentsWindow(vm);
                WindowsManager.OpenWindowDialog(windows, Window, Resources.Default_Tooltips_Attachments_Text, (() =>
                {
                    dbContext.SaveChanges();
                }));
            }
        }

        /// <summary>
        /// Check if the command can be executed
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool CanGenerateInvoiceDocument(GetTripProductTransactionRowChecksResult param)
        {
            // Only the row's presence is checked here. Which field is missing is reported by
            // GenerateInvoiceDocument, one notification per failed check.
            return param != null;
        }

        /// <summary>
        /// A row whose trip already has an invoice row opens the inbound document holding that row
        /// instead of creating another. Otherwise the row data and four settings are validated, and
        /// _createInvoice runs under an indeterminate progress dialog.
        /// </summary>
        private async Task GenerateInvoiceDocument(GetTripProductTransactionRowChecksResult param)
        {
            if (!param.TripInvoiceProductTransactionRowId.IsNullOrZero())
            {
                // FirstAsync throws InvalidOperationException if the linked invoice row has since
                // been deleted, because deleted rows are filtered out.
                int id = await DbContext
                    .ProductTransactionRows
                    .Where(x => x.Id == param.TripInvoiceProductTransactionRowId.Value && !x.IsDeleted)
                    .Select(x => x.ProductTransactionId)
                    .FirstAsync();

                DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(id, false);
                return;
            }

            // The checks run in a fixed order: carrier, then the carrier's supplier, then invoice
            // date and number. Only the first failure is reported, using the resource label of the
            // missing field as the message.
            if (param.TripCarrierId.IsNullOrZero())
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.ComboBoxes_SubjectTypes_Items_Carrier, NotificationType.Error);
                return;
            }

            if (param.TripCarrierSupplierId.IsNullOrZero())
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.Entities_Default_Properties_Supplier_Label, NotificationType.Error);
                return;
            }

            if (param.TripInvoiceDate == null || string.IsNullOrEmpty(param.TripInvoiceNumber))
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.Entities_ProductTransaction_Properties_InvoiceNumber_Label, NotificationType.Error);
                return;
            }

            // The four setting keys are checked here so that empty values are reported by name.
            // _createInvoice reads the same keys again inside its own context.
            string transactionTypeCode = AppSettings.GetValue("Trips.InvoiceTransactionTypeCode");
            string invoiceProductCode = AppSettings.GetValue("Trips.InvoiceProductCode");
            string depositCode = AppSettings.GetValue("Trips.InvoiceDepositCode");
            string ffCode = AppSettings.GetValue("DepositInformations.OnlyInvoice");


            if (string.IsNullOrEmpty(transactionTypeCode))
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, "Setting: Trips.InvoiceTransactionTypeCode", NotificationType.Error);
                return;
            }

            if (string.IsNullOrEmpty(invoiceProductCode))
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, "Setting: Trips.InvoiceProductCode", NotificationType.Error);
                return;
            }

            if (string.IsNullOrEmpty(depositCode))
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, "Setting: Trips.InvoiceDepositCode", NotificationType.Error);
                return;
            }


            if (string.IsNullOrEmpty(ffCode))
            {
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, "Setting: DepositInformations.OnlyInvoice", NotificationType.Error);
                return;
            }

            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            try
            {
                // A returned 0 means the save reported -1. The row is then left unlinked, so
                // running the command again tries to create the invoice row once more.
                int invoiceId = await _createInvoice(param);
                if (!MathExtensions.IsNullOrZero(invoiceId))
                {
                    // Storing the new row's id makes the next run of this command take the
                    // open-existing branch. It also affects the row's CanCalculateTransportCost,
                    // which is notified below.
                    param.TripInvoiceProductTransactionRowId = invoiceId;
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        param.NotifyPropertyChanged("TripInvoiceProductTransactionRowId");
                        param.NotifyPropertyChanged("CanCalculateTransportCost");
                    });

                }
            }
            catch (Exception ex)
            {
                // Any exception from _createInvoice, such as a missing transaction type, deposit,
                // supplier or product, is shown as a notification. The finally block then closes
                // the progress dialog.
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, ex.Message, NotificationType.Error);
            }
            finally
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// The method works in its own ErpDatabaseContainer. It finds or creates one inbound
        /// document per carrier supplier, transaction type, deposit and invoice day. It then
        /// appends one row worth the trip's cost plus extra cost, links the trip to that row, and
        /// saves once.
        /// </summary>
        private async Task<int> _createInvoice(GetTripProductTransactionRowChecksResult param)
        {
            // The value is used only as the row's InvoiceQuantity, so each trip is invoiced as one
            // unit.
            int job = 1;


            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                Trip trip = await dbContext.Trips
                    .Where(x => x.Id == param.TripId)
                    .FirstAsync();

                string transactionTypeCode = AppSettings.GetValue("Trips.InvoiceTransactionTypeCode");
                string invoiceProductCode = AppSettings.GetValue("Trips.InvoiceProductCode");
                string depositCode = AppSettings.GetValue("Trips.InvoiceDepositCode");
                string ffCode = AppSettings.GetValue("DepositInformations.OnlyInvoice");

                // FirstAsync throws if no non-deleted transaction type or deposit has the
                // configured code. GenerateInvoiceDocument turns that into an error notification.
                TransactionType transactionType = await dbContext.TransactionTypes
                    .Where(x => x.Code == transactionTypeCode && !x.IsDeleted)
                    .FirstAsync();

                Deposit deposit = await dbContext.Deposits
                    .Where(x => x.Code == depositCode && !x.IsDeleted)
                    .FirstAsync();

                // The document date is matched by day, month and year, so time of day is ignored.
                // Several trips with the same carrier supplier and the same invoice day add rows
                // to one existing document instead of creating new ones.
                ProductTransaction productTransaction = await dbContext.ProductTransactions
                    .Include("ProductTransactionRows")
                    .Where(x => x.SupplierId == param.TripCarrierSupplierId.Value)
                    .Where(x => x.TransactionTypeId == transactionType.Id)
                    .Where(x => x.DepositId == deposit.Id)
                    .Where(x => x.DocumentDate.Day == param.TripInvoiceDate.Value.Day && x.DocumentDate.Month == param.TripInvoiceDate.Value.Month && x.DocumentDate.Year == param.TripInvoiceDate.Value.Year)
                    .Where(x => !x.IsDeleted)
                    .FirstOrDefaultAsync();

                if (productTransaction == null)
                {
                    Supplier supplier = await dbContext.Suppliers
                        .Where(x => x.Id == param.TripCarrierSupplierId.Value)
                        .FirstAsync();

                    // The transaction type's counter is preferred. The deposit's counter is used
                    // only when the type has no counter.
                    Counter counter = await dbContext.Counters
                        .Where(x => x.Id == transactionType.CounterId)
                        .FirstOrDefaultAsync();

                    if (counter == null)
                    {
                        counter = await dbContext.Deposits
                            .Where(x => x.Id == deposit.Id)
                            .Select(x => x.Counter)
                            .FirstAsync();
                    }

                    // Example: with NextAvailableNumber 42, Padding 5, an empty PaddingChar and
                    // prefix "A", the number is "A00042", and the counter moves to 43. A null
                    // Padding gives no padding, and only the first character of PaddingChar is
                    // used.
                    string paddedNumber = counter.NextAvailableNumber.ToString().PadLeft(counter.Padding ?? 0, string.IsNullOrEmpty(counter.PaddingChar) ? '0' : counter.PaddingChar[0]);
                    string TransactionNumber = counter.Prefix + paddedNumber + counter.Suffix;
                    // The counter is tracked by this context, so its increment is saved together
                    // with the new document.
                    counter.NextAvailableNumber++;

                    // A new document takes its payment, deadline, carriage, transport, discounts
                    // and currency from the supplier. It starts in the printed state with
                    // ExchangeRateValue 0.
                    productTransaction = new ProductTransaction()
                    {
                        TransactionTypeId = transactionType.Id,
                        DocumentNumber = TransactionNumber,
                        DocumentDate = param.TripInvoiceDate.Value,
                        IssueDate = param.TripInvoiceDate.Value,
                        IssueDateTime = param.TripInvoiceDate,
                        DepositId = deposit.Id,
                        SupplierId = supplier.Id,
                        StateId = DynaOutboundProductTransactionModel.PrintedStateId,
                        PaymentMethodId = supplier.PaymentMethodId,
                        DeadlineId = supplier.DeadlineId,
                        CarriageTypeId = supplier.CarriageTypeId,
                        TransportTypeId = supplier.TransportTypeId,
                        Discount1 = supplier.Discount1,
                        Discount2 = supplier.Discount2,
                        CurrencyId = supplier.CurrencyId,
                        ExchangeRateValue = 0,
                    };
                }

                // The invoice product must match both the configured product code and the product
                // group whose code comes from the OnlyInvoice setting. FirstAsync throws
                // otherwise.
                Product invoiceProduct = await dbContext.Products
                    .Where(x => x.Code == invoiceProductCode && x.ProductGroup.Code == ffCode)
                    .FirstAsync();

                ProductTransactionRow productTransactionRow = new ProductTransactionRow()
                {
                    RowNumber = productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Count() + 1,

                    ProductId = invoiceProduct.Id,
                    Description1 = string.Format("{0} - {1:dd/MM/yyyy}", param.TripDocumentNumber, param.TripTransportDateTime),
                    Description2 = string.Format("{0} - {1:dd/MM/yyyy}", param.TripInvoiceNumber, param.TripInvoiceDate.Value),
                    Description3 = null,
                    Dimension1 = 0,
                    Dimension2 = 0,
                    Dimension3 = 0,
                    ProductCategoryId = invoiceProduct.ProductCategoryId,
                    MainMeasureUnitId = invoiceProduct.MainMeasureUnitId,
                    AlternativeMeasureUnitId = invoiceProduct.MainMeasureUnitId,
                    InvoiceMeasureUnitId = invoiceProduct.MainMeasureUnitId,
                    MainQuantity = 1,
                    AlternativeQuantity = 1,
                    InvoiceQuantity = job,
                    ValuePerUnit = param.TripCost + param.TripExtraCost,
                    InvoiceValuePerUnit = param.TripCost + param.TripExtraCost,
                    Grammage = 0,
                    UdcNumber = 0,
                    IsClosed = false,
                };

                // Linking the trip to the new row means the same save stores the row and the
                // trip's reference to it.
                trip.InvoiceProductTransactionRow = productTransactionRow;

                productTransaction.ProductTransactionRows.Add(productTransactionRow);

                // Only a newly built document is added to the set. An existing one is already
                // tracked, and its new row is saved through the navigation collection.
                if (productTransaction.IsNew)
                {
                    dbContext.ProductTransactions.Add(productTransaction);
                }

                var result = await dbContext.SaveChangesAsync();

                // A save result of -1 is passed on as 0, which the caller treats as "no row
                // created".
                if (result == -1)
                {
                    return 0;
                }

                // After SaveChangesAsync the entity carries its generated key, which becomes the
                // row's TripInvoiceProductTransactionRowId.
                return productTransactionRow.Id;
            }
        }

        /// <summary>
        /// A zero Id does nothing. Otherwise the transaction's treatment decides which editor
        /// opens. Inbound, outbound and transformation each have their own editor, and any other
        /// treatment opens nothing.
        /// </summary>
        public async Task OpenProductTransaction(GetTripProductTransactionRowChecksResult item)
        {
            if (!MathExtensions.IsNullOrZero(item.Id))
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstAsync throws InvalidOperationException if the transaction no longer
                    // exists.
                    var treatmentId = await dbContext.ProductTransactions
                        .Where(x => x.Id == item.Id)
                        .Select(x => x.TransactionType.TreatmentId)
                        .FirstAsync();

                    if (treatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(item.Id, true);
                        return;
                    }

                    if (treatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(item.Id);
                        return;
                    }

                    if (treatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                    {
                        DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(item.Id);
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Templates are added only if their .rpt file exists when the list is first built. The
        /// list is then cached, so files added later appear only in a new view model. The ids are 1
        /// and 2.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    string templateCrystalFilePath =
                        DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\TripsReport\TripsCrystal.rpt";

                    if (ZlpIOHelper.FileExists(templateCrystalFilePath))
                        _crystalTemplates.Add(new CrystalTemplate(1, "Template 1",
                            Resources.Crystals_TripsRecapReportCrystal_Label, @"TripsReport\TripsCrystal.rpt"));

                    string templateCrystalFilePathWithExtraCostDetail =
                        DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\TripsReport\TripsWithExtraCostDetailCrystal.rpt";

                    if (ZlpIOHelper.FileExists(templateCrystalFilePathWithExtraCostDetail))
                        _crystalTemplates.Add(new CrystalTemplate(2, "Template 2",
                            Resources.Crystals_TripsWithExtraCostDetailCrystal_Text, @"TripsReport\TripsWithExtraCostDetailCrystal.rpt"));
                }

                return _crystalTemplates;
            }
        }

        /// <summary>
        /// Crystal export requires only the first template file. ValidateFilter always returns true
        /// here, so the export does not depend on the filter values.
        /// </summary>
        public override bool CanExportCrystal()
        {
            string templateCrystalFilePath =
                DynaAssetsManager
                .GetClientCrystalTemplatesPath() + @"\TripsReport\TripsCrystal.rpt";

            if (!ZlpIOHelper.FileExists(templateCrystalFilePath))
                return false;

            return ValidateFilter();
        }

        /// <summary>
        /// An empty template path, as returned by GetCrystalTemplatePath, opens nothing. The report
        /// gets the date range, trip, supplier, carrier, vehicle type and grouping. Deposit, series
        /// and transaction filters are not passed.
        /// </summary>
        public override async void ExportCrystal()
        {
            string templatePath = await GetCrystalTemplatePath();

            if (!string.IsNullOrEmpty(templatePath))
            {
                TripsReportCrystalViewerViewModel vm = new TripsReportCrystalViewerViewModel(StartDate, EndDate, TripId, SupplierId, CarrierId, VehicleTypeId, GroupType, templatePath);
                WindowsManager.OpenWindow(new CrystalViewerWindow(vm)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.TripsReport.Text");
            }
        }

        /// <summary>
        /// Excel export is enabled only when at least one row is loaded.
        /// </summary>
        public override bool CanExportExcel()
        {
            return Items.Any();
        }

        /// <summary>
        /// The dialog picks the export shape. Affirmative gives one line per trip, and any other
        /// answer gives one line per loaded row, with extra-cost details loaded for each row first.
        /// </summary>
        public override async Task ExportExcel()
        {
            MetroDialogSettings mySettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Entities.Trip.Properties.Trips.Label"),
                NegativeButtonText = App.Resources.GetByKey("Entities.Trip.Properties.TripsAndDocuments.Label")
            };

            MessageDialogResult result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, App.Resources.GetByKey("Entities.TabItem.Properties.Type.Label"), "", MessageDialogStyle.AffirmativeAndNegative, mySettings);

            if (result != MessageDialogResult.Affirmative)
            {
                foreach (var item in Items)
                {
                    // With isFromList false, each row's adjustments are read through the shared
                    // DbContext and formatted into ExtraCostItemString. Rows that already hold
                    // adjustments are skipped.
                    await LoadExtraCostItems(item, false);
                }

                BaseViewExportViewModel = new TripProductTransactionRowCheckExportViewModel(Items);
                BaseViewExportWindow windows = new BaseViewExportWindow(BaseViewExportViewModel);
                WindowsManager.OpenWindowDialog(windows, Window, "EXPORT EXCEL");
            }
            else
            {
                ObservableCollection<TripProductTransactionsExportItem> items = new ObservableCollection<TripProductTransactionsExportItem>();

                // Each group is one trip. Single-valued trip fields come from the group's first
                // row, quantities and amounts are summed, and per-row texts are joined with ";".
                foreach (var Group in Items.GroupBy(x => x.TripId))
                {
                    var exportItem = new TripProductTransactionsExportItem
                    {
                        Id = Group.First().TripId,
                        TripDocumentNumber = Group.First().TripDocumentNumber,
                        TripTransportDateTime = Group.First().TripTransportDateTime,
                        TripCarrierDescription = Group.First().TripCarrierDescription,
                        TripTotalDeposits = Group.First().TripTotalDeposits,
                        TripTotalDestinations = Group.First().TripTotalDestinations,
                        TripTotalReturnJourneys = Group.First().TripTotalReturnJourneys,
                        TripTotalCost = Group.First().TripTotalCost,


                        MainQuantity = Group.Select(x => x.MainQuantity).DefaultIfEmpty().Sum(),
                        TotalAmount = Group.Select(x => x.RowAmount).DefaultIfEmpty().Sum(),
                        TotalWeightKg = Group.Select(x => x.WeightKg).DefaultIfEmpty().Sum(),
                        TotalM2 = Group.Select(x => x.M2).DefaultIfEmpty().Sum(),
                        TotalM3 = Group.Select(x => x.M3).DefaultIfEmpty().Sum(),
                        TripInvoiceNumber = Group.First().TripInvoiceNumber,
                        TripInvoiceDate = Group.First().TripInvoiceDate,
                        DocumentNumbers = string.Join(";", Group.Select(x => x.DocumentNumber)),
                        HolderCodes = string.Join(";", Group.Select(x => x.HolderCode)),
                        HolderNames = string.Join(";", Group.Select(x => x.HolderName1)),
                        TripDriverName = Group.First().TripDriverName,
                        TripDriverPlate = Group.First().TripLicensePlate,
                        TripSecondaryDriverPlate = Group.First().TripTrailerLicensePlate,
                        TripSupplierCode = Group.First().TripSupplierCode,
                        TripSupplierName1 = Group.First().TripSupplierName1,
                        ProductTransactionInvoiceNumber = Group.First().ProductTransactionInvoiceNumber,
                        TripCost = Group.First().TripCost,
                        TripExtraCost = Group.First().TripExtraCost,
                        Destination = string.Join(";", new[] { Group.First().HolderDestinationName1, Group.First().HolderDestinationName2, Group.First().HolderDestinationName3 }),
                        CurrencyCode = CurrencyCode
                    };


                    await LoadExtraCostItems(exportItem, true);

                    items.Add(exportItem);
                }

                TripProductTransactionExportViewModel baseViewExportViewModel = new TripProductTransactionExportViewModel(items);

                BaseViewExportWindow windows = new BaseViewExportWindow(baseViewExportViewModel);
                WindowsManager.OpenWindowDialog(windows, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// The argument's runtime type decides the path: a grid row or a trip export line. Any
        /// other object does nothing. A non-empty ExtraCostItems is never reloaded, while null or
        /// empty triggers a new query each time.
        /// </summary>
        public async Task LoadExtraCostItems(object mainItem, bool isFromList = true)
        {
            if (mainItem is GetTripProductTransactionRowChecksResult item)
            {
                if (item.ExtraCostItems != null && item.ExtraCostItems.Any())
                    return;
                
                // The export path uses the shared DbContext, builds the readable
                // ExtraCostItemString and sends no notifications.
                if (!isFromList)
                {
                    var tripExtraCostAdjustments = await DbContext
                        .TripExtraCostAdjustments
                        .Include(x => x.TransportCostAdjustment)
                        .Where(x => !x.IsDeleted && x.TripId == item.TripId)
                        .ToListAsync();

                    item.ExtraCostItems = tripExtraCostAdjustments
                        .Select(x => new TripExtraCostAdjustmentWrapper
                        {
                            SourceDbContext = DbContext,
                            TripExtraCostAdjustment = x
                        })
                        .OrderBy(x => x.TripExtraCostAdjustment.Sequence)
                        .ToList();

                    if (item.ExtraCostItems.Any())
                    {
                        // Each adjustment becomes text made of its sequence, the localized
                        // condition, relation and value, the localized type and value, and then
                        // the resulting amount with two decimals followed by CurrencyCode. The
                        // parts are joined with "; ".
                        List<string> ss = item.ExtraCostItems
                            .Select(x => $"{x.TripExtraCostAdjustment.Sequence}){App.Resources.GetByKey(x.AdjustmentConditionResx)} {x.AdjustmentRelation} {x.AdjustmentRelationValue} {App.Resources.GetByKey(x.AdjustmentType)} {x.AdjustmentValue} -> {x.TripExtraCostAdjustment.Value:N2}{CurrencyCode}")
                            .ToList();

                        item.ExtraCostItemString = string.Join("; ", ss);
                    }

                    return;
                }

                // The list path queries a short-lived context. Each wrapper is still given the
                // shared DbContext as its SourceDbContext, the same one the recalculation uses.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var tripExtraCostAdjustments = await dbContext
                        .TripExtraCostAdjustments
                        .Include(x => x.TransportCostAdjustment)
                        .Where(x => !x.IsDeleted && x.TripId == item.TripId)
                        .ToListAsync();

                    item.ExtraCostItems = tripExtraCostAdjustments
                        .Select(x => new TripExtraCostAdjustmentWrapper
                        {
                            SourceDbContext = DbContext,
                            TripExtraCostAdjustment = x
                        })
                        .OrderBy(x => x.TripExtraCostAdjustment.Sequence)
                        .ToList();
                }
                // Only the list path notifies, so grid bindings for the adjustment flags and items
                // refresh after a lazy load.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    item.NotifyPropertyChanged("HasTripExtraCostAdjustments");
                    item.NotifyPropertyChanged("ExtraCostItems");
                    item.NotifyPropertyChanged("HasManualExtraCost");
                });
                return;
            }

            // Export lines carry the trip id in Id, so the adjustments are looked up by that value
            // through the shared DbContext, without building a summary string.
            if (mainItem is TripProductTransactionsExportItem exportItem)
            {
                if (exportItem.ExtraCostItems != null && exportItem.ExtraCostItems.Any())
                    return;

                List<TripExtraCostAdjustment> tripExtraCostAdjustments = await DbContext
                    .TripExtraCostAdjustments
                    .Include(x => x.TransportCostAdjustment)
                    .Where(x => !x.IsDeleted && x.TripId == exportItem.Id)
                    .ToListAsync();

                exportItem.ExtraCostItems = tripExtraCostAdjustments
                    .Select(x => new TripExtraCostAdjustmentWrapper
                    {
                        SourceDbContext = DbContext,
                        TripExtraCostAdjustment = x
                    })
                    .OrderBy(x => x.TripExtraCostAdjustment.Sequence)
                    .ToList();
            }
        }

        /// <summary>
        /// No filter combination is rejected, so CanExportCrystal depends only on the template file
        /// being present.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        #endregion
    }
}
