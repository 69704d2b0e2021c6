/*
 * Builds a pallet movements report from a set of filters and runs actions on the rows the user
 * selects. The filter properties and child selection view models are turned into arguments, and
 * _getPalletMovementsUtilityItems picks one of four database queries from ShouldSeeDetails and
 * GroupByCustomer. The loaded rows in Items drive three actions: reminder PDFs sent through mail
 * windows, invoicing through two dialogs, and consumption product transactions. The
 * _isPerformingAction flag stops these actions from overlapping, and _loader keeps at most one
 * progress dialog at a time. InitializeViewModel has to run before CustomerId, SupplierId or
 * GroupByCustomer are set, because those setters call into the child view models it creates.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletMovementsReports.DynamicLists;
using System.Data.Entity;
using ERP.Core.UserControls.PalletMovementsReports.Filters;
using ERP.Core.UserControls.UtilityDynaReport.PalletMovementsUtility;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.SolmelioReports.PalletMovementsReport;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Attachment = System.Net.Mail.Attachment;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.UtilityDynaReport.PalletMovements
{
    /// <summary>
    /// Report view model whose rows are GetPalletMovementsReportResult items; the base class
    /// supplies Items, Window, DynamicList, BuildReport and BuildReportCommand used below.
    /// </summary>
    public class PalletMovementsUtilityDynaReportViewModel : BaseUtilityDynaReportViewModel<GetPalletMovementsReportResult>
    {
        #region Fields
        private DelegateCommand _openConversionCommand;
        private DelegateCommand _changeRadioButtonSelectedIndexCommand;
        private DelegateCommand _printReminderCommand;
        private DelegateCommand _createInvoiceCommand;
        private DelegateCommand _createConsumptionCommand;
        /// <summary>
        /// Set to true at the start of PrintReminder, CreateInvoice and CreateConsumption; a second
        /// call made while it is true returns at once, so a double click cannot start the same
        /// action twice.
        /// </summary>
        private bool _isPerformingAction;
        
        #endregion

        #region Components
        /// <summary>
        /// Child search and selection view models, created in InitializeViewModel and assigned
        /// through the properties below, whose setters configure them before notifying.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private DestinationSelectionViewModel _destinationSelectionViewModel;
        private ComboBoxItemSelectionViewModel _palletMovementsFiltersSelectionViewModel;
        private ComboBoxItemSelectionViewModel _palletServiceSelectionViewModel;
        private PlantSelectionViewModel _plantSelectionViewModel;
        #endregion

        #region Dictionaries
        /// <summary>
        /// Lookup tables for the filter combo boxes, filled lazily from the database on the first
        /// read of each property and then cached.
        /// </summary>
        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _salesAgentsComboItems;
        private Dictionary<int, string> _commercialsComboItems;
        #endregion

        #region Properties
        #region Commands
        /// <summary>
        /// Can run only when the session user's Username is exactly "admin"; with no user, the
        /// null-conditional yields null, which does not equal "admin", so the command is disabled.
        /// </summary>
        public DelegateCommand OpenConversionCommand => _openConversionCommand ??= new DelegateCommand(param => OpenConversion(), param => SessionHandler.GetUser()?.Username == "admin");
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand => _changeRadioButtonSelectedIndexCommand ??= new DelegateCommand(ChangeRadioButtonSelectedIndex);
        /// <summary>
        /// The CanExecute checks of these three commands read row selection and balances, so
        /// OnValidationTickElapsed asks for them to be evaluated again on each tick.
        /// </summary>
        public DelegateCommand PrintReminderCommand => _printReminderCommand ??= new DelegateCommand(_ => PrintReminder(), _ => CanPrintReminder());
        public DelegateCommand CreateInvoiceCommand => _createInvoiceCommand ??= new DelegateCommand(_ => CreateInvoice(), _ => CanCreateInvoice());
        public DelegateCommand CreateConsumptionCommand => _createConsumptionCommand ??= new DelegateCommand(_ => CreateConsumption(), _ => CanCreateConsumption());
        #endregion Commands

        #region Components
        /// <summary>
        /// Each component setter dereferences the new value, so it must not be null; the view
        /// model's current Window is copied into the child and adding new customers from this list
        /// is turned off.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get => _customersDynaSearchListViewModel;
            set
            {
                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so Invoke
                // runs the block synchronously on that same thread before the setter returns.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _customersDynaSearchListViewModel = value;
                    _customersDynaSearchListViewModel.Window = Window;
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                    NotifyPropertyChanged();
                });
            }
        }
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get => _suppliersDynaSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _suppliersDynaSearchListViewModel = value;
                    _suppliersDynaSearchListViewModel.Window = Window;
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                    NotifyPropertyChanged();
                });
            }
        }
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get => _carriersSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _carriersSearchListViewModel = value;
                    _carriersSearchListViewModel.Window = Window;
                    _carriersSearchListViewModel.isAddEnabled = false;
                    NotifyPropertyChanged();
                });
            }
        }
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get => _productsDynaSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productsDynaSearchListViewModel = value;
                    _productsDynaSearchListViewModel.Window = Window;
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // Restricts the product search to pallet products; the condition is appended
                    // to the DefaultWhereExpressions list of the instance being assigned.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == ProductGroupProductTypes.Pallet);
                    NotifyPropertyChanged();
                });
            }
        }
        /// <summary>
        /// Turns off adding in all three nested lists; groups and products are limited to the
        /// pallet product type, while categories get no type condition.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get => _productGroupsProductCategoriesViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productGroupsProductCategoriesViewModel = value;
                    _productGroupsProductCategoriesViewModel.Window = Window;
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == ProductGroupProductTypes.Pallet);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == ProductGroupProductTypes.Pallet);
                    NotifyPropertyChanged();
                });
            }
        }
        /// <summary>
        /// These four setters only store the value and notify; unlike the search lists they do not
        /// receive Window or any extra conditions.
        /// </summary>
        public DestinationSelectionViewModel DestinationSelectionViewModel
        {
            get => _destinationSelectionViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _destinationSelectionViewModel = value;
                    NotifyPropertyChanged();
                });
            }
        }
        public ComboBoxItemSelectionViewModel PalletMovementsFiltersSelectionViewModel
        {
            get => _palletMovementsFiltersSelectionViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _palletMovementsFiltersSelectionViewModel = value;
                    NotifyPropertyChanged();
                });
            }
        }
        public ComboBoxItemSelectionViewModel PalletServiceSelectionViewModel
        {
            get => _palletServiceSelectionViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _palletServiceSelectionViewModel = value;
                    NotifyPropertyChanged();
                });
            }
        }
        public PlantSelectionViewModel PlantSelectionViewModel
        {
            get => _plantSelectionViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _plantSelectionViewModel = value;
                    NotifyPropertyChanged();
                });
            }
        }        
        /// <summary>
        /// Passed as delegates to the destination and plant selectors, so those selectors read the
        /// current CustomerId or SupplierId each time they rebuild; a null id is passed on as 0.
        /// </summary>
        private int _getCustomer()
            => CustomerId ?? 0;
        private int _getSupplier()
            => SupplierId ?? 0;
        #endregion

        #region Dictionaries
        /// <summary>
        /// Maps each non-deleted deposit's Id to its Description; the model is disposed once the
        /// dictionary is built.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                // Only the first read hits the database; setting the property to null through the
                // setter makes the next read load the data again.
                if (_depositComboItems == null)
                {
                    using (DepositModel depositModel = new())
                    {
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;

                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Builds labels as "Code - Description", so a sales agent with Code A1 and Description
        /// North shows as "A1 - North"; with no setter, the cached table lasts as long as this view
        /// model.
        /// </summary>
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (SalesAgentModel salesAgentsModel = new())
                    {
                        _salesAgentsComboItems = salesAgentsModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => ($"{x.Code} - {x.Description}"));
                    }
                }

                return _salesAgentsComboItems;
            }
        }
        /// <summary>
        /// Built the same way as the sales agents table, from non-deleted commercials.
        /// </summary>
        public Dictionary<int, string> CommercialsComboItems
        {
            get
            {
                if (_commercialsComboItems == null)
                {
                    using (CommercialModel commercialsModel = new())
                    {
                        _commercialsComboItems = commercialsModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => ($"{x.Code} - {x.Description}"));
                    }
                }

                return _commercialsComboItems;
            }
        }
        #endregion

        /// <summary>
        /// Read from AppSettings on each access; when true, CanCreateInvoice and
        /// CanCreateConsumption test InverseBalance instead of Balance.
        /// </summary>
        public bool ShouldInvertSign => AppSettings.GetValue<bool>("PalletMovements.ShouldInvertSign");

        #region Advanced Search
        private int? _customerId;
        /// <summary>
        /// The new id is stored before the destination list is rebuilt, because the selector reads
        /// it back through _getCustomer.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                // A null or zero id, as IsNullOrZero reports it, leaves the destination items as
                // they were.
                if (!_customerId.IsNullOrZero())
                {
                    DestinationSelectionViewModel.BuildItemsWrapper();
                }

                NotifyPropertyChanged();
            }
        }
        private int? _supplierId;
        /// <summary>
        /// Same pattern as CustomerId: the plant selector reads the stored id through _getSupplier
        /// when its items are rebuilt.
        /// </summary>
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                if (!_supplierId.IsNullOrZero())
                {
                    PlantSelectionViewModel.BuildItemsWrapper();
                }

                NotifyPropertyChanged();
            }
        }
        private DateTime? _startDate;
        /// <summary>
        /// Keeps the range ordered: the value is kept when either end is null or the value is not
        /// after EndDate; otherwise StartDate becomes null instead of being rejected.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Example: with EndDate on day 10 and a new StartDate on day 12 of the same month,
                // the test fails and StartDate is set to null.
                if (value is null || EndDate is null || (value <= EndDate && EndDate >= value))
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged();
            }
        }
        private DateTime? _endDate;
        /// <summary>
        /// Mirror of StartDate: a value before StartDate clears EndDate to null.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (value is null || StartDate is null || (value >= StartDate && StartDate <= value))
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged();
            }
        }
        private DateTime? _startTransportDateTime;
        /// <summary>
        /// Checked against the date part of EndTransportDateTime, that is, midnight at the start of
        /// the end day.
        /// </summary>
        public DateTime? StartTransportDateTime
        {
            get => _startTransportDateTime;
            set
            {
                // Example: with EndTransportDateTime at 23:59:59 on day 10, a start at 08:00 on
                // day 10 is later than day 10 at 00:00, so it fails the test and the start becomes
                // null; a start at 00:00 on day 10 passes.
                if (value is null || EndTransportDateTime is null || (value <= EndTransportDateTime.Value.Date && EndTransportDateTime.Value.Date >= value))
                {
                    _startTransportDateTime = value;
                    // A value at exactly 00:00:00, as a plain date pick gives, is kept at the
                    // start of that day. A time the user set explicitly is kept.
                    if (_startTransportDateTime.HasValue && _startTransportDateTime.Value.Hour == 0 && _startTransportDateTime.Value.Minute == 0 && _startTransportDateTime.Value.Second == 0)
                    {
                        _startTransportDateTime = _startTransportDateTime.Value.Date;
                    }
                }
                else
                {
                    _startTransportDateTime = null;
                }

                NotifyPropertyChanged();
            }
        }
        private DateTime? _endTransportDateTime;
        /// <summary>
        /// Checked against the date part of StartTransportDateTime, so any end on or after the
        /// start day's midnight is kept.
        /// </summary>
        public DateTime? EndTransportDateTime
        {
            get => _endTransportDateTime;
            set
            {
                if (value is null || StartTransportDateTime is null ||  (value >= StartTransportDateTime.Value.Date && StartTransportDateTime.Value.Date <= value))
                {
                    _endTransportDateTime = value;
                    // Only hours, minutes and seconds are tested; a value at midnight is taken as
                    // a whole-day pick.
                    if (_endTransportDateTime.HasValue && _endTransportDateTime.Value.Hour == 0 && _endTransportDateTime.Value.Minute == 0 && _endTransportDateTime.Value.Second == 0)
                    {
                        // Widens a plain date to the last second of that day so rows from the
                        // whole end day are included; picking day 10 stores day 10 at 23:59:59.
                        _endTransportDateTime = _endTransportDateTime.Value.Date + new TimeSpan(23, 59, 59);
                    }
                }
                else
                {
                    _endTransportDateTime = null;
                }

                NotifyPropertyChanged();
            }
        }
        private int? _depositId;
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;

                NotifyPropertyChanged();
            }
        }
        private int? _carrierId;
        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;

                NotifyPropertyChanged();
            }
        }
        private int? _productId;
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged();
            }
        }
        #endregion Advanced Search
        private bool _shouldSeeDetails = false;
        /// <summary>
        /// Chooses between the detailed and summary list and query; reminders, invoicing and
        /// consumption all require it to be false.
        /// </summary>
        public bool ShouldSeeDetails
        {
            get => _shouldSeeDetails;
            set
            {
                _shouldSeeDetails = value;
                // Leaving detail mode clears SelectAll, which in turn sets IsSelected to false on
                // every row when GroupBySubject is true.
                if (!_shouldSeeDetails)
                {
                    SelectAll = false;
                }

                NotifyPropertyChanged();
            }
        }
        private bool _selectAll = false;
        /// <summary>
        /// Checking or clearing this sets IsSelected on every row of Items, but only in subject
        /// mode; in customer mode the flag is forced back to false and rows are left alone.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _selectAll = value;
                    // Items is enumerated without a null check, so in subject mode it has to be
                    // loaded before this is set.
                    if (GroupBySubject)
                    {
                        foreach (var item in Items)
                        {
                            item.IsSelected = value;
                        }
                    }
                    else
                    {
                        _selectAll = false;
                    }

                    NotifyPropertyChanged();
                });
            }
        }
        private bool _groupBySubject = true;
        /// <summary>
        /// Defaults to true, so a new report groups by subject; ChangeRadioButtonSelectedIndex
        /// keeps it the opposite of GroupByCustomer.
        /// </summary>
        public bool GroupBySubject
        {
            get => _groupBySubject;
            set
            {
                _groupBySubject = value;

                NotifyPropertyChanged();
            }
        }
        private bool _groupByCustomer = false;
        /// <summary>
        /// Switching to customer grouping clears the pallet movement filters, because the
        /// by-customer queries take no filter ids.
        /// </summary>
        public bool GroupByCustomer
        {
            get => _groupByCustomer;
            set
            {
                _groupByCustomer = value;
                if (value)
                {
                    PalletMovementsFiltersSelectionViewModel.ClearSelection();
                }

                NotifyPropertyChanged();
            }
        }
        private int? _salesAgentId;
        public int? SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;

                NotifyPropertyChanged();
            }
        }
        private int? _commercialId;
        public int? CommercialId
        {
            get => _commercialId;
            set
            {
                _commercialId = value;

                NotifyPropertyChanged();
            }
        }
        private int? _minBalance;
        /// <summary>
        /// Passed unchanged to every report query and to the Crystal viewer.
        /// </summary>
        public int? MinBalance
        {
            get => _minBalance;
            set
            {
                _minBalance = value;

                NotifyPropertyChanged();
            }
        }


        private UserControl _actions;
        /// <summary>
        /// The actions control is created once, on first access, and bound to this view model.
        /// </summary>
        public override UserControl Actions => _actions ??= new PalletMovementsUtilityWindowActions()
        {
            DataContext = this
        };

        private List<string> _defaultIncludes;

        public List<string> DefaultIncludes => _defaultIncludes
             ??= new List<string>()
             {
                "ProductTransaction.Deposit",
                "ProductTransaction.TransactionType",
                "Subject"
             };
        private DateTime? _invoiceDate;
        /// <summary>
        /// Written by the invoice date dialog, which gets this view model as DataContext;
        /// CreateInvoice reads it after the dialog closes and resets it to null after invoicing.
        /// </summary>
        public DateTime? InvoiceDate
        {
            get => _invoiceDate;
            set
            {
                _invoiceDate = value;
                NotifyPropertyChanged();
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The initial export view model wraps Items with details turned off; ExportExcel builds a
        /// new one that carries the current ShouldSeeDetails.
        /// </summary>
        public PalletMovementsUtilityDynaReportViewModel()
        {
            BaseViewExportViewModel = new PalletMovementsUtilityExportViewModel(Items, false);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Opens a fresh report control in a maximized child window titled by a resource key; the
        /// new window does not share this instance's filters.
        /// </summary>
        public override void Undock(object param)
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PalletMovementsUtilityReport())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.PalletMovementsReport.Text");
        }
        /// <summary>
        /// The order matters: each setter copies Window into the child, and the selectors get
        /// delegates or lambdas that read this instance's ids later rather than values now. The
        /// method has no awaits, so it completes synchronously.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            CustomersDynaSearchListViewModel = new(Window);
            SuppliersDynaSearchListViewModel = new(Window);
            CarriersSearchListViewModel = new(Window);
            ProductsDynaSearchListViewModel = new(Window);
            // The second argument names a list of items to load; the destination and plant
            // selectors instead receive the id getters defined above.
            DestinationSelectionViewModel = new(Resources.Views_MainWindow_Menu_Items_Destination_Text, _getCustomer);
            PalletMovementsFiltersSelectionViewModel = new(Resources.Entities_Order_Properties_Show_Label, "PalletMovementsEditableListFilters");
            PalletServiceSelectionViewModel = new(Resources.Entities_Default_Properties_PalletService_Label, "PalletServices");
            PlantSelectionViewModel = new(Resources.EntityTypes_SupplierPlant_Label, _getSupplier);
            // Picking a product in the group and category tree writes ProductId through the setter
            // lambda, and the tree reads the current ProductId back through the getter.
            ProductGroupsProductCategoriesViewModel = new(null, null, null, null, value => ProductId = value, () => ProductId);
        }
        /// <summary>
        /// The detailed list is used only when ShouldSeeDetails is set, matching the detailed
        /// queries in _getPalletMovementsUtilityItems.
        /// </summary>
        public override UserControl GetDynamicList()
        {
            if (ShouldSeeDetails)
            {
                return new PalletMovementsUtilityDetailedList();
            }

            return new PalletMovementsUtilityList();
        }
        /// <summary>
        /// DynamicList is cleared before each query; GetDynamicList supplies the control that
        /// matches the current ShouldSeeDetails.
        /// </summary>
        public override async Task<List<GetPalletMovementsReportResult>> GetQueryResults(CancellationToken cancellationToken)
        {
            DynamicList = null;
            var results = await _getPalletMovementsUtilityItems(cancellationToken);
            return results;
        }
        /// <summary>
        /// Returns the selected ids joined by semicolons, for example ids 4 and 7 become "4;7", or
        /// an empty string when nothing applies. The method contains no await, so it completes
        /// synchronously.
        /// </summary>
        private async Task<string> _getDestinationsIds()
        {
            var destinationIdsList = string.Empty;
            if (!_customerId.IsNullOrZero() && DestinationSelectionViewModel.SelectedIds.Any())
            {
                destinationIdsList = string.Join(";", DestinationSelectionViewModel.SelectedIds);
            }
            // When both a customer and a supplier have selections, the plant ids replace the
            // destination ids, so only one of the two lists is sent.
            if (!_supplierId.IsNullOrZero() && PlantSelectionViewModel.SelectedIds.Any())
            {
                destinationIdsList = string.Join(";", PlantSelectionViewModel.SelectedIds);
            }

            return destinationIdsList;
        }
        /// <summary>
        /// Joins the selected filter ids with semicolons; an empty selection gives an empty string.
        /// </summary>
        private async Task<string> _getPalletMovementsFilterValues()
        {
            var palletMovementsFilterIds = string.Empty;
            if (PalletMovementsFiltersSelectionViewModel.SelectedIds.Any())
            {
                palletMovementsFilterIds = string.Join(";", PalletMovementsFiltersSelectionViewModel.SelectedIds);
            }

            return palletMovementsFilterIds;
        }
        /// <summary>
        /// Same joining rule for the pallet service selection.
        /// </summary>
        private async Task<string> _getPalletServicesValues()
        {
            var palletMovementsFilterIds = string.Empty;
            if (PalletServiceSelectionViewModel.SelectedIds.Any())
            {
                palletMovementsFilterIds = string.Join(";", PalletServiceSelectionViewModel.SelectedIds);
            }

            return palletMovementsFilterIds;
        }
        /// <summary>
        /// Four queries, chosen from two flags: details with customer grouping, details alone,
        /// customer grouping alone, or neither. The by-customer variants take no SupplierId,
        /// DepositId, CarrierId or filter ids, so those filters have no effect in customer mode.
        /// </summary>
        private async Task<List<GetPalletMovementsReportResult>> _getPalletMovementsUtilityItems(CancellationToken cancellationToken)
        {
            var destinationsIdsList = await _getDestinationsIds();
            var palletMovementsFilterIds = await _getPalletMovementsFilterValues();
            var palletServicesIdsList = await _getPalletServicesValues();

            // The detailed queries return one row per pallet movement; the summary queries return
            // rows whose PalletMovementId is empty, which the reminder methods check for.
            if (ShouldSeeDetails)
            {
                if (GroupByCustomer)
                {
                    var detailedByCustomerResults = await DbContext.GetPalletMovementsReportDetailedByCustomerAsync(StartDate, EndDate, CustomerId, destinationsIdsList, ProductId, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, palletServicesIdsList);
                    return detailedByCustomerResults;
                }
                var detailedResults = await DbContext.GetPalletMovementsReportDetailedAsync(StartDate, EndDate, CustomerId, SupplierId, DepositId, destinationsIdsList, CarrierId, ProductId, palletMovementsFilterIds, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, palletServicesIdsList);
                return detailedResults;
            }

            if (GroupByCustomer)
            {
                var resultsByCustomer = await DbContext.GetPalletMovementsReportByCustomerAsync(StartDate, EndDate, CustomerId, destinationsIdsList, ProductId, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, palletServicesIdsList);
                return resultsByCustomer;
            }

            var results = await DbContext.GetPalletMovementsReportAsync(StartDate, EndDate, CustomerId, SupplierId, DepositId, destinationsIdsList, CarrierId, ProductId, palletMovementsFilterIds, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, palletServicesIdsList);
            return results;
        }
        /// <summary>
        /// A report can be built only in one of the two grouping modes.
        /// </summary>
        public override bool ValidateFilter()
        {
            return GroupByCustomer || GroupBySubject;
        }
        /// <summary>
        /// Forces the three action commands to evaluate CanExecute again on each validation tick,
        /// so the buttons follow the user's selection changes.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            PrintReminderCommand.RaiseCanExecuteChanged();
            CreateInvoiceCommand.RaiseCanExecuteChanged();
            CreateConsumptionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        private void OpenConversion()
        {
            Child window = new Child(new PalletMovementsConverter());
            window.SetStaticDimensions(600, 600);
            WindowsManager.OpenWindow(window, "");
        }
        /// <summary>
        /// param must not be null because ToString is called on it; "0" selects subject grouping,
        /// "1" selects customer grouping, and any other value leaves both flags unchanged.
        /// </summary>
        private void ChangeRadioButtonSelectedIndex(object param)
        {
            if (param.ToString() == "0")
            {
                GroupBySubject = true;
                GroupByCustomer = false;
            }
            if (param.ToString() == "1")
            {
                GroupBySubject = false;
                GroupByCustomer = true;

            }
            // ValidateFilter reads the flags just set, so the build command's CanExecute is
            // evaluated again here.
            BuildReportCommand.RaiseCanExecuteChanged();
        }
        #region Exporters

        #region Excel
        /// <summary>
        /// Excel export is offered only when at least one row has been loaded.
        /// </summary>
        public override bool CanExportExcel()
        {
            bool canExportExcel = Items is not null && Items.Count > 0;
            return canExportExcel;
        }
        /// <summary>
        /// Opens a dialog with a new export view model built over the current rows and the current
        /// detail flag.
        /// </summary>
        public override async Task ExportExcel()
        {
            var window = new DynaExportWindow(new PalletMovementsUtilityExportViewModel(Items, ShouldSeeDetails));
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }
        #endregion

        #region Reports

        /// <summary>
        /// Crystal export is offered only when the template file exists under the client templates
        /// folder; ZetaLongPaths is used for the file check.
        /// </summary>
        public override bool CanExportCrystal()
        {
            var templatePath = DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PalletMovementsReport\PalletMovementsCrystal.rpt";
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(templatePath))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// As async void, this method is not awaited by its caller. It copies the current filters
        /// into locals and opens the viewer with the same filter set as the queries, but with null
        /// in the pallet services argument position.
        /// </summary>
        public override async void ExportCrystal()
        {
            var startDate = StartDate;
            var endDate = EndDate;
            var customerId = CustomerId;
            var supplierId = SupplierId;
            var depositId = DepositId;
            var destinationIdsList = await _getDestinationsIds();
            var carrierId = CarrierId;
            var productId = ProductId;
            var palletMovementsFilterIds = await _getPalletMovementsFilterValues();
            // GroupBySubject and ShouldSeeDetails are passed so the viewer can match the grouping
            // and detail level of the on-screen report.
            var viewModel = new PalletMovementsReportCrystalViewerViewModel(startDate, endDate, customerId, supplierId, depositId, destinationIdsList, carrierId, productId, palletMovementsFilterIds, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, null, groupBySubject: GroupBySubject, shouldSeeDetails: ShouldSeeDetails);

            var window = new CrystalViewerWindow(viewModel) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized };
            WindowsManager.OpenWindow(window, "Pallet Movements Report");
        }
        #endregion
        #endregion

        #region Loader
        /// <summary>
        /// Holds the single progress dialog shown on the main window; null means no dialog is open
        /// through this class.
        /// </summary>
        private ProgressDialogController _loader = null;
        /// <summary>
        /// Does nothing while a dialog is already held, so callers close the current one before
        /// showing a new message.
        /// </summary>
        private async Task _showLoader(string title, string message)
        {
            if (_loader == null)
            {
                // The main window has to be a MetroWindow, since the as cast gives null otherwise;
                // false makes the dialog non-cancellable, and SetIndeterminate shows no
                // percentage.
                _loader = await (Application.Current.MainWindow as MetroWindow).ShowProgressAsync(title, message, false, null);
                _loader.SetIndeterminate();
            }
        }
        /// <summary>
        /// Only an open dialog is closed; the field is then cleared so the next _showLoader creates
        /// a new dialog.
        /// </summary>
        private async Task _closeLoader()
        {
            if (_loader is not null && _loader.IsOpen)
            {
                await _loader.CloseAsync();
                _loader = null;
            }
        }

        #endregion

        #region Reminder

        /// <summary>
        /// Reminders need summary rows, at least one selected row, and no selected row marked
        /// IsInitialLoad.
        /// </summary>
        private bool CanPrintReminder()
        {
            if (Items is not null && !ShouldSeeDetails)
            {
                if (Items.Any(x => x.IsSelected))
                {
                    // A single selected initial-load row is enough to disable the command.
                    return Items.Where(x => x.IsSelected).All(x => !x.IsInitialLoad);
                }
                return false;
            }

            return false;
        }
        /// <summary>
        /// Collects the keys of the selected rows and hands them to a recursive method that handles
        /// one key per call, starting at index 0. The flag is cleared once that chain returns.
        /// </summary>
        private async Task PrintReminder()
        {
            if (_isPerformingAction)
            {
                return;
            }
            _isPerformingAction = true;

            if (GroupBySubject)
            {
                // Example: selected rows with subject Ids 12, 12 and 30 give the list [12, 30], so
                // two reminders are produced.
                var subjectsToRemind = Items.Where(x => x.IsSelected).Select(x => x.Id).Distinct().ToList();
                await _printReminder(subjectsToRemind, 0);
            }
            else if (GroupByCustomer)
            {
                // Rows without an OwnerCustomerId are skipped in customer mode.
                var customersToRemind = Items.Where(x => x.IsSelected && x.OwnerCustomerId.HasValue).Select(x => x.OwnerCustomerId.Value).Distinct().ToList();
                await _printReminderByCustomer(customersToRemind, 0);
            }
            _isPerformingAction = false;
        }
        /// <summary>
        /// Handles subjectIds[index], shows its mail window, then calls itself with index + 1. With
        /// [12, 30], index 0 handles 12, index 1 handles 30, and index 2 equals Count, so the else
        /// branch clears the flag. Each level opens its own database context.
        /// </summary>
        private async Task _printReminder(List<int> subjectIds, int index)
        {
            if (index < subjectIds.Count())
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Detailed queries can be slow, so the command timeout is raised to 180
                    // seconds for this context.
                    dbContext.Database.CommandTimeout = 180;

                    var palletMovementsToRemind = Items.Where(x => x.IsSelected && x.Id == subjectIds[index]).ToList();
                    if (palletMovementsToRemind.Any())
                    {
                        // Summary rows carry no PalletMovementId, so the detailed rows for this
                        // one subject are loaded again with the same filters plus the subject id.
                        if (!palletMovementsToRemind.First().PalletMovementId.HasValue)
                        {
                            await _showLoader(string.Empty, Resources.Default_Messages_CollectingAdditionalData_Label);
                            var destinationsIdsList = await _getDestinationsIds();
                            var palletMovementsFilterIds = await _getPalletMovementsFilterValues();
                            var palletServicesIdsList = await _getPalletServicesValues();

                            try
                            {
                                palletMovementsToRemind = await dbContext.GetPalletMovementsReportDetailedAsync(StartDate, EndDate, CustomerId, SupplierId, DepositId, destinationsIdsList, CarrierId, ProductId, palletMovementsFilterIds, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, palletServicesIdsList, subjectIds[index]);
                            }
                            catch (Exception ex)
                            {
                                // A failed query ends the whole chain: the remaining subjects are
                                // not processed and the user gets an error notification.
                                _isPerformingAction = false;
                                await _closeLoader();
                                NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, Notification.Wpf.NotificationType.Error);
                                return;
                            }
                        }
                    }

                    // Notes are attached before export, so the PDF template can print them.
                    await _setNotes(palletMovementsToRemind, dbContext);

                    // The PDF template is found by its type name "PalletMovement"; the first match
                    // is used.
                    PdfTemplate dbtemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "PalletMovement");

                    PdfTemplateModel template = new PdfTemplateModel(dbtemplate);

                    await _closeLoader();
                    await _showLoader(string.Empty, Resources.Default_Messages_GeneratingFile_Label);

                    try
                    {
                        var excelExporter = new PdfExporter<PalletMovement>
                        {
                            DataSource = palletMovementsToRemind
                        };

                        // An empty or whitespace path returned by the exporter is treated as a
                        // failed export and ends the chain.
                        var filePath = await Exporter.ExportTask(excelExporter, template, progress: new Progress<int>());

                        if (string.IsNullOrWhiteSpace(filePath))
                        {
                            await _closeLoader();
                            NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, Notification.Wpf.NotificationType.Error);
                            return;
                        }

                        // The recipient is taken from the first row only, so all rows for one
                        // subject go to a single address book entry.
                        var emailModel = _buildEmail(filePath, palletMovementsToRemind.First());
                        await _closeLoader();

                        // The next subject is handled after this call returns, so the reminders
                        // come up one after another.
                        WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, Resources.Emails_EmailSend_Title_Label);

                        index++;
                        await _printReminder(subjectIds, index);
                    }
                    catch (Exception ex)
                    {
                        _isPerformingAction = false;
                        await _closeLoader();
                        NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, Notification.Wpf.NotificationType.Error);
                    }
                }
            }
            else
            {
                // Reached when the index passes the end of the list, which ends the recursion.
                _isPerformingAction = false;
            }
        }
        /// <summary>
        /// Nothing happens on a null or empty list; rows with CanBeSelected false keep their Notes
        /// unchanged.
        /// </summary>
        private async Task _setNotes(List<GetPalletMovementsReportResult> results, ErpDatabaseContainer dbContext)
        {
            if (results != null && results.Any())
            {
                //notes
                foreach (var item in results.Where(x => x.CanBeSelected))
                {
                    // One query per row: it collects the texts of non-deleted notes attached to
                    // the pallet movement entity with this row's PalletMovementId.
                    var notes = dbContext.Notes
                        .Include("NoteUsage")
                        .Where(x =>
                            x.NoteUsage.EntityName == "PalletMovement" &&
                            x.TableRecordId == item.PalletMovementId.Value &&
                            !x.IsDeleted)
                        .Select(x => x.Text)
                        .ToList();

                    item.Notes = notes;
                }
            }
        }
        /// <summary>
        /// The subject comes from a resource key; the body comes from the mail setting, or from a
        /// fallback resource key when that setting is null or empty.
        /// </summary>
        private EmailModel _buildEmail(string attachmentPath, GetPalletMovementsReportResult firstItem)
        {
            string emailSubject = App.Resources.GetByKey("PalletMovements.PalletMovementsReport.Email.Subject");
            string defaultEmailBody = AppSettings.GetValue("MailSettings.PalletMovement:Body");
            string emailBody = string.IsNullOrEmpty(defaultEmailBody) ? App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Body") : defaultEmailBody;

            var attachments = new List<Attachment>() { new Attachment(attachmentPath) };

            // The first matching TypeId wins: destination rows mail the destination and customer
            // rows mail the customer, both through TableRecordId.
            if (firstItem.TypeId == PalletMovementModel.DestinationsTableId)
            {
                return new EmailModel(RecipientType.Destination, firstItem.TableRecordId, AddressBookModel.CustomerPalletRemindTypeId, new Email(emailSubject, emailBody, attachments), pdfTemplateName: "PalletMovement", fromEntityName: "PalletMovement", fromTableRecordId: firstItem.PalletMovementId ?? -1);
            }
            if (firstItem.TypeId == PalletMovementModel.CustomersTableId)
            {
                return new EmailModel(RecipientType.Customer, firstItem.TableRecordId, AddressBookModel.CustomerPalletRemindTypeId, new Email(emailSubject, emailBody, attachments), pdfTemplateName: "PalletMovement", fromEntityName: "PalletMovement", fromTableRecordId: firstItem.PalletMovementId ?? -1);
            }
            // Supplier and plant rows both mail the owning supplier through OwnerSupplierId, using
            // the supplier reminder type.
            if (firstItem.TypeId == PalletMovementModel.SuppliersTableId || firstItem.TypeId == PalletMovementModel.PlantsTableId)
            {
                return new EmailModel(RecipientType.Supplier, firstItem.OwnerSupplierId.Value, AddressBookModel.SupplierPalletRemindTypeId, new Email(emailSubject, emailBody, attachments), pdfTemplateName: "PalletMovement", fromEntityName: "PalletMovement", fromTableRecordId: firstItem.PalletMovementId ?? -1);
            }

            // Any other TypeId gives a mail with no preset recipient. In every case a missing
            // PalletMovementId is sent as -1.
            return new EmailModel(new Email(emailSubject, emailBody, attachments), pdfTemplateName: "PalletMovement", fromEntityName: "PalletMovement", fromTableRecordId: firstItem.PalletMovementId ?? -1);
        }
        /// <summary>
        /// Customer-mode counterpart of _printReminder, keyed by OwnerCustomerId. When the index
        /// reaches the end it changes nothing, and PrintReminder clears the flag after the chain
        /// returns.
        /// </summary>
        private async Task _printReminderByCustomer(List<int> customerIds, int index)
        {
            if (index < customerIds.Count())
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Database.CommandTimeout = 180;

                    // Rows are matched on OwnerCustomerId, so one customer's reminder collects
                    // rows from all of that customer's subjects.
                    var palletMovementsToRemind = Items.Where(x => x.IsSelected && x.OwnerCustomerId == customerIds[index]).ToList();
                    if (palletMovementsToRemind.Any())
                    {
                        // For summary rows the detailed by-customer query is run again for this
                        // customer id, which replaces the CustomerId filter.
                        if (!palletMovementsToRemind.First().PalletMovementId.HasValue)
                        {
                            await _showLoader(string.Empty, string.Empty);
                            try
                            {
                                var destinationsIdsList = await _getDestinationsIds();
                                var palletServicesIdsList = await _getPalletServicesValues();

                                // SupplierId, DepositId, CarrierId and the pallet movement filters
                                // are not arguments of this query, as in the report's own
                                // by-customer branch.
                                palletMovementsToRemind = await dbContext.GetPalletMovementsReportDetailedByCustomerAsync(StartDate, EndDate, customerIds[index], destinationsIdsList, ProductId, MinBalance, SalesAgentId, CommercialId, StartTransportDateTime, EndTransportDateTime, palletServicesIdsList);
                            }
                            catch (Exception ex)
                            {
                                await _closeLoader();
                                NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, Notification.Wpf.NotificationType.Error);
                                _isPerformingAction = false;
                                return;
                            }
                        }
                    }

                    await _setNotes(palletMovementsToRemind, dbContext);

                    // Marks the rows as customer-grouped and stores the configured city setting on
                    // each one, so the shared template can tell this layout apart from the subject
                    // layout.
                    foreach (GetPalletMovementsReportResult item in palletMovementsToRemind.Where(x => x.CanBeSelected))
                    {
                        item.CitySetting = AppSettings.GetValue("AdministrativeInformations.CityId");
                        item.IsCustomerGrouped = true;
                    }

                    PdfTemplate dbtemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "PalletMovement");

                    PdfTemplateModel template = new PdfTemplateModel(dbtemplate);

                    await _closeLoader();
                    await _showLoader(string.Empty, Resources.Default_Messages_GeneratingFile_Label);

                    try
                    {
                        var excelExporter = new PdfExporter<PalletMovement>
                        {
                            DataSource = palletMovementsToRemind
                        };

                        var filePath = await Exporter.ExportTask(excelExporter, template, progress: new Progress<int>());
                        
                        if (string.IsNullOrWhiteSpace(filePath))
                        {
                            NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, Notification.Wpf.NotificationType.Error);
                            await _closeLoader();
                            return;
                        }

                        var emailModel = _buildEmail(filePath, palletMovementsToRemind.First());

                        // Unlike the subject version, the mail window opens while the progress
                        // dialog is still showing; it is closed after the window call returns.
                        WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, Resources.Emails_EmailSend_Title_Label);

                        await _closeLoader();
                        // Moves on to the next customer only after this customer's mail window has
                        // been handled.
                        index++;
                        await _printReminderByCustomer(customerIds, index);
                    }
                    catch (Exception ex)
                    {
                        _isPerformingAction = false;
                        await _closeLoader();
                        NotificationAlertManager.Send("", Resources.Entities_ReturnManager_Properties_PrintingLabelsFail_Label, Notification.Wpf.NotificationType.Error);
                    }
                }
            }
        }
        #endregion

        #region Invoicing
        /// <summary>
        /// Invoicing needs subject mode and summary rows, with at least one row selected.
        /// </summary>
        private bool CanCreateInvoice()
        {
            // ShouldInvertSign decides which balance column is tested; both branches otherwise
            // apply the same rule.
            if (Items is not null && GroupBySubject && !ShouldSeeDetails)
            {
                if (ShouldInvertSign)
                {
                    if (Items.Any(x => x.IsSelected))
                    {
                        // Every selected row must have a positive balance and CanCreateInvoice
                        // set. Example: selected rows with balances 5 and 0 disable the command.
                        return Items.Where(x => x.IsSelected).All(x => x.InverseBalance > 0 && x.CanCreateInvoice);
                    }
                    return false;
                }
                else
                {
                    if (Items.Any(x => x.IsSelected))
                    {
                        return Items.Where(x => x.IsSelected).All(x => x.Balance > 0 && x.CanCreateInvoice);
                    }
                    return false;
                }
            }

            return false;
        }
        /// <summary>
        /// Two dialogs run in sequence: the first sets InvoiceDate through data binding, and the
        /// second creates the invoices for the selected rows with that date. The report is then
        /// rebuilt.
        /// </summary>
        private async Task CreateInvoice()
        {
            if (_isPerformingAction)
            {
                return;
            }
            _isPerformingAction = true;

            // The dialog binds to this view model, and InvoiceDate is read once it closes.
            Child window = new Child(new PalletMovementUtilityInvoiceDateSelector() { DataContext = this });
            WindowsManager.OpenWindowDialogNoDispose(window, App.Resources.GetByKey("Entities.Default.Properties.InvoiceDate.Label"));

            // A missing date or DateTime.MinValue means no date was chosen, and nothing is
            // invoiced.
            if (InvoiceDate.HasValue && InvoiceDate.Value != DateTime.MinValue)
            {
                try
                {
                    var itemsToInvoice = Items.Where(x => x.IsSelected).ToList();
                    // The selected rows and chosen date are passed to the quantity dialog, which
                    // handles the actual invoice creation.
                    Child secondWindow = new Child(new PalletMovementInvoiceQuantitySelect(itemsToInvoice, InvoiceDate));
                    secondWindow.SetStaticDimensions(1000, 550);
                    WindowsManager.OpenWindowDialogNoDispose(secondWindow, App.Resources.GetByKey("Entities.Pallet.Properties.ToInvoiceQuantity.Label"));
                    // The date is cleared, so the next invoice run starts with an empty date.
                    InvoiceDate = null;
                    await BuildReport();
                }
                catch (Exception ex)
                {
                    _isPerformingAction = false;
                }
            }

            _isPerformingAction = false;
        }

        #endregion

        #region Consumption
        /// <summary>
        /// Same gate as invoicing, except that selected rows must not be initial-load rows instead
        /// of having CanCreateInvoice.
        /// </summary>
        public bool CanCreateConsumption()
        {
            if (Items is not null && GroupBySubject && !ShouldSeeDetails)
            {
                if (ShouldInvertSign)
                {
                    if (Items.Any(x => x.IsSelected))
                    {
                        // Example: with inverted sign, selected rows with InverseBalance 3 and 2,
                        // none initial-load, enable the command.
                        return Items.Where(x => x.IsSelected).All(x => x.InverseBalance > 0 && !x.IsInitialLoad);
                    }
                    return false;
                }
                else
                {
                    if (Items.Any(x => x.IsSelected))
                    {
                        return Items.Where(x => x.IsSelected).All(x => x.Balance > 0 && !x.IsInitialLoad);
                    }
                    return false;
                }
            }

            return false;
        }
        /// <summary>
        /// For each selected subject, two product transactions are added: one of the
        /// returned-pallet type that carries the consumption pallet movements, and one of the
        /// throw-away type that carries the rows. Both are saved together by a single SaveChanges
        /// at the end.
        /// </summary>
        public async Task CreateConsumption()
        {
            // Guarded by the same flag as the other actions; the finally block always clears it.
            if (_isPerformingAction)
            {
                return;
            }
            _isPerformingAction = true;

            try
            {
            // Nothing is written until SaveChanges; disposing the context after an exception drops
            // any entities that were added.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                await _showLoader(string.Empty, Resources.Default_Messages_GeneratingConsumptions_Text);
                // One pair of transactions is created for each distinct subject Id among the
                // selected rows.
                var subjectsToConsume = Items.Where(x => x.IsSelected).Select(x => x.Id).Distinct().ToList();
                // Transaction types and the machine are looked up from codes in AppSettings; when
                // a code matches no record, the later .Id access throws, and the catch below
                // reports a save error.
                var returnedPalletTransactionTypeCode = AppSettings.GetValue<string>("DepositInformations.ReturnedPallet");
                var depositTransactionType = dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == returnedPalletTransactionTypeCode).AsNoTracking().FirstOrDefault();
                var transactionTypeToThrowAwayCode = AppSettings.GetValue<string>("DepositInformations.ReturnedPalletToThrowAway");
                var transactionTypeToThrowAway = dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.Code == transactionTypeToThrowAwayCode).AsNoTracking().FirstOrDefault();
                var machineCodeToThrowAway = AppSettings.GetValue<string>("DepositInformations.ReturnedPalletToThrowAwayMachineCode");
                var machineToThrowAway = dbContext.Machines.Where(x => !x.IsDeleted && x.Code == machineCodeToThrowAway).AsNoTracking().FirstOrDefault();

                // The counter is located by the table id of ProductTransactions and its
                // TransactionTypeId field, keyed by the throw-away type's id; First throws if
                // either record is missing.
                var tableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                var fieldId = dbContext.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == tableId).Select(x => x.Id).First();

                // The counter is fetched once and shared by all subjects in this run.
                var counterModel = CountersViewModel.GetCounter(tableId, fieldId, transactionTypeToThrowAway.Id.ToString(), dbContext);

                foreach (var subjectId in subjectsToConsume)
                {
                    var palletMovementsToConsume = Items.Where(x => x.IsSelected && x.Id == subjectId).ToList();
                    var firstSubjectId = palletMovementsToConsume.First().Id;
                    // Header values are copied from the product transaction of the subject's
                    // newest non-deleted pallet movement, the one with the highest Id.
                    var firstProductTransaction = dbContext.PalletMovements.Where(x => x.SubjectId == firstSubjectId && !x.IsDeleted).Include("ProductTransaction").OrderByDescending(x => x.Id).First().ProductTransaction;

                    // The exchange rate is the last non-deleted rate for the currency in the order
                    // the query returns it, or 0 when the currency has none.
                    ProductTransaction productTransaction = new ProductTransaction()
                    {
                        DocumentNumber = string.Empty,
                        DocumentDate = DateTime.Now,
                        IssueDate = DateTime.Today,
                        IssueDateTime = DateTime.Now,
                        TransactionTypeId = depositTransactionType.Id,
                        StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing"),
                        LinkedProductTransactionId = firstProductTransaction.LinkedProductTransactionId,
                        DepositId = firstProductTransaction.DepositId,
                        CustomerId = firstProductTransaction.CustomerId,
                        DestinationId = firstProductTransaction.DestinationId,
                        CarrierId = firstProductTransaction.CarrierId,
                        PaymentMethodId = firstProductTransaction.PaymentMethodId,
                        CarriageTypeId = firstProductTransaction.CarriageTypeId,
                        TransportTypeId = firstProductTransaction.TransportTypeId,
                        DeadlineId = firstProductTransaction.DeadlineId,
                        CurrencyId = firstProductTransaction.CurrencyId,
                        AppearanceId = firstProductTransaction.AppearanceId,
                        ExchangeRateValue = dbContext.ExchangeRates.Where(x => x.CurrencyId == firstProductTransaction.CurrencyId && !x.IsDeleted).Count() is not 0 ? dbContext.ExchangeRates.Where(x => x.CurrencyId == firstProductTransaction.CurrencyId && !x.IsDeleted).ToList().Last().ExchangeRateValue : 0,
                    };

                    // The pallet rules of the returned-pallet type, ordered by Sequence, drive how
                    // each consumption movement is created.
                    var transactionTypeRules = dbContext.TransactionTypePalletRules.Where(x => x.TransactionTypeId == productTransaction.TransactionTypeId && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                    // Each selected row of the subject gives consumption movements on the same
                    // returned-pallet transaction entity.
                    foreach (GetPalletMovementsReportResult palletMovement in palletMovementsToConsume.ToList())
                    {
                        PalletMovementModel.CreateConsumptionPalletMovements(new ProductTransactionModel(productTransaction), transactionTypeRules, palletMovement, dbContext);
                    }
                    
                    // The entity is added now; its DocumentNumber is filled in from the throw-away
                    // transaction further down.
                    dbContext.ProductTransactions.Add(productTransaction);

                    // The throw-away transaction copies the same header fields but uses the
                    // configured throw-away type and machine, and sets no exchange rate or linked
                    // transaction.
                    ProductTransaction newProductTransaction = new ProductTransaction()
                    {
                        DocumentNumber = string.Empty,
                        DocumentDate = DateTime.Now,
                        IssueDate = DateTime.Today,
                        IssueDateTime = DateTime.Now,
                        StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing"),
                        CustomerId = firstProductTransaction.CustomerId,
                        TransactionTypeId = transactionTypeToThrowAway.Id,
                        DepositId = firstProductTransaction.DepositId,
                        MachineId = machineToThrowAway.Id,
                        DestinationId = firstProductTransaction.DestinationId,
                        CarrierId = firstProductTransaction.CarrierId,
                        PaymentMethodId = firstProductTransaction.PaymentMethodId,
                        CarriageTypeId = firstProductTransaction.CarriageTypeId,
                        TransportTypeId = firstProductTransaction.TransportTypeId,
                        DeadlineId = firstProductTransaction.DeadlineId,
                        CurrencyId = firstProductTransaction.CurrencyId,
                        AppearanceId = firstProductTransaction.AppearanceId,
                    };
                    // The model wraps the new entity only to number it and is disposed afterwards;
                    // the entity stays tracked by dbContext.
                    using (ProductTransactionModel productTransactionModel = new(newProductTransaction))
                    {
                        var autoNumber = productTransactionModel.GetCounterModel(counterModel);
                        // With no counter model, DocumentNumber stays an empty string and no
                        // counter id is set.
                        if (autoNumber is not null)
                        {
                            productTransactionModel.Entity.DocumentNumber = autoNumber.GetNextAvailableCodeAndId(out var counterId);
                            productTransactionModel.Entity.DocumentNumberCounterId = counterId;
                        }

                        // Rows for the throw-away transaction are built from the selected report
                        // rows of this subject.
                        PalletMovementModel.CreateConsumptionProductTransactionRows(newProductTransaction, palletMovementsToConsume, dbContext);

                        dbContext.ProductTransactions.Add(newProductTransaction);
                    }

                    // Both transactions of a subject share one document number and counter id.
                    productTransaction.DocumentNumber = newProductTransaction.DocumentNumber;
                    productTransaction.DocumentNumberCounterId = newProductTransaction.DocumentNumberCounterId;
                }
                // A count above zero means rows were written, and the report is rebuilt to show
                // the new balances; zero is reported as a save error.
                if (dbContext.SaveChanges() > 0)
                {
                    await _closeLoader();
                    await BuildReport();
                }
                else
                {
                    await _closeLoader();
                    NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error);
                }

                _isPerformingAction = false;
            }
            }
            catch (Exception)
            {
                // Any exception, including a failed lookup or a failed SaveChanges, is reported as
                // a save error.
                NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error);
            }
            finally
            {
                // Runs on every path; closing is harmless here, because _closeLoader does nothing
                // once the dialog is gone.
                await _closeLoader();
                _isPerformingAction = false;
            }
        }
        #endregion

        #endregion
    }
}
