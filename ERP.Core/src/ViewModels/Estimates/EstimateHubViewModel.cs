/*
 * Drives a WPF screen for pricing a BOM at several quantities and for turning the priced rows into
 * quotes. A hub (EstimateHub) owns the estimate items, and EstimateResultItemWrappers keeps one UI
 * row per item in the same order; adding, removing, refreshing and editing update both lists
 * together. Initialize runs once the window has loaded. With an estimate id it takes the edit
 * path; otherwise it calls _initializeHub, then _initializeInfos, then _initializeElements,
 * because each step reads state the one before it set (the hub, then EstimateParamsWrapper). Long
 * loads share one cancellation source, the _currentCancellationToken marker and the IsLoading
 * flag. Commands then save, export to PDF, add quotes or quote rows, and reopen params or margins
 * for a row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Models.Export;
using ERP.Core.Properties;
using Resources = ERP.Core.Properties.Resources;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Estimates;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.Quotes;
using ERP.Core.ViewModels.QuotesView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using PdfSharp.Pdf.Content;
using ZetaLongPaths;
using EstimateParams = ERP.Domain.Estimates.Classes.EstimateParams;
using EstimateHub = ERP.Domain.Estimates.EstimateHub;

namespace ERP.Core.ViewModels.Estimates;

public class EstimateHubViewModel : BaseViewModel
{
    /// <summary>
    /// Reads SeriesHelpers on every get; _initializeElements checks the same flag to decide whether
    /// to load the series combo.
    /// </summary>
    public bool HasSeries => SeriesHelpers.HasSeries;

    /// <summary>
    /// Each column flag below is read from AppSettings every time its getter runs, and no change
    /// notification is raised for it, so a binding sees a changed setting only when it reads the
    /// property again.
    /// </summary>
    public bool ShowAmountColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsPriceVisible"); }
    }

    public bool ShowTotalPercentageColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsTotalPercentageVisible"); }
    }

    public bool ShowLastTotalPercentageColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsLastTotalPercentageVisible"); }
    }

    public bool ShowPricePerUnitColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsPricePerUnitVisible"); }
    }

    public bool ShowAlternativePricePerUnitColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerUnitVisible"); }
    }

    public bool ShowPricePerM2Column
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsPricePerM2Visible"); }
    }

    public bool ShowAlternativePricePerM2Column
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerM2Visible"); }
    }

    public bool ShowPricePerKgColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsPricePerKgVisible"); }
    }

    public bool ShowAlternativePricePerKgColumn
    {
        get { return AppSettings.GetValue<bool>("Estimates.IsAlternativePricePerKgVisible"); }
    }

    private DelegateCommand _openEstimateParamsCommand;

    /// <summary>
    /// Like the other commands here, it is created on first access and then reused; the bound
    /// parameter is cast with as, so a parameter that is not a row wrapper reaches the method as
    /// null.
    /// </summary>
    public DelegateCommand OpenEstimateParamsCommand
    {
        get
        {
            if (_openEstimateParamsCommand == null)
            {
                _openEstimateParamsCommand = new DelegateCommand(param => OpenEstimateParms(param as EstimateResultItemWrapper));
            }

            return _openEstimateParamsCommand;
        }
    }

    private DelegateCommand _refreshHubInfosCommand;

    public DelegateCommand RefreshHubInfosCommand
    {
        get
        {
            if (_refreshHubInfosCommand == null)
            {
                // RefreshHubInfos is async void, so executing this command returns at the method's
                // first await rather than when the refresh ends.
                _refreshHubInfosCommand = new DelegateCommand(param => RefreshHubInfos());
            }

            return _refreshHubInfosCommand;
        }
    }

    private decimal? _newLotQuantity;

    public decimal? NewLotQuantity
    {
        get { return _newLotQuantity; }
        // Re-evaluating AddLotCommand's can-execute here enables or disables the add-lot action as
        // the quantity changes; AddLot sets this back to null when it finishes, which disables it
        // again.
        set
        {
            _newLotQuantity = value;
            AddLotCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(nameof(NewLotQuantity));
        }
    }

    private DelegateCommand _addLotCommand;

    public DelegateCommand AddLotCommand
    {
        get
        {
            if (_addLotCommand == null)
            {
                // Can-execute is false for null and for zero, so when AddLot is reached through
                // this command, NewLotQuantity!.Value has a non-zero value.
                _addLotCommand = new DelegateCommand(param => AddLot(), param => !NewLotQuantity.IsNullOrZero());
            }

            return _addLotCommand;
        }
    }

    private DelegateCommand _removeLotCommand;

    public DelegateCommand RemoveLotCommand
    {
        get
        {
            if (_removeLotCommand == null)
            {
                _removeLotCommand = new DelegateCommand(param => RemoveLot(param as EstimateResultItemWrapper));
            }

            return _removeLotCommand;
        }
    }

    private DelegateCommand _editMarginCommand;

    public DelegateCommand EditMarginCommand
    {
        get
        {
            if (_editMarginCommand == null)
            {
                // The parameter is a list read by position in EditMargin: index 0 the structure
                // item, index 1 the row wrapper, index 2 the control type as a string.
                _editMarginCommand = new DelegateCommand(param => EditMargin(param as List<object>));
            }

            return _editMarginCommand;
        }
    }

    private DelegateCommand _saveCommand;

    public DelegateCommand SaveCommand
    {
        get
        {
            if (_saveCommand == null)
            {
                // A null parameter makes Save, through IterateEstimateItemWrappers, ask the user
                // to choose rows instead of acting on one row.
                _saveCommand = new DelegateCommand(param => Save(param as EstimateResultItemWrapper));
            }

            return _saveCommand;
        }
    }

    private DelegateCommand _exportCommand;

    public DelegateCommand ExportCommand
    {
        get
        {
            if (_exportCommand == null)
            {
                _exportCommand = new DelegateCommand(param => Export(param as EstimateResultItemWrapper));
            }

            return _exportCommand;
        }
    }

    private DelegateCommand _addQuoteCommand;

    public DelegateCommand AddQuoteCommand
    {
        get
        {
            if (_addQuoteCommand == null)
            {
                _addQuoteCommand = new DelegateCommand(param => AddQuote(param as EstimateResultItemWrapper));
            }

            return _addQuoteCommand;
        }
    }

    private DelegateCommand _addQuoteRowCommand;

    public DelegateCommand AddQuoteRowCommand
    {
        get
        {
            if (_addQuoteRowCommand == null)
            {
                _addQuoteRowCommand = new DelegateCommand(param => AddQuoteRow(param as EstimateResultItemWrapper));
            }

            return _addQuoteRowCommand;
        }
    }

    private CancellationTokenSource _cancellationTokenSource;

    /// <summary>
    /// Created lazily on get. The loading routines cancel and dispose the current source and null
    /// the backing field, so the next get returns a fresh source.
    /// </summary>
    public CancellationTokenSource CancellationTokenSource
    {
        get { return _cancellationTokenSource ??= new CancellationTokenSource(); }
        set { _cancellationTokenSource = value; }
    }

    /// <summary>
    /// CancellationToken.None means no load is running. A load stores the source's token here at
    /// its start and resets it to None on success; the catch paths leave it set, so the next load
    /// cancels and replaces the source.
    /// </summary>
    private CancellationToken _currentCancellationToken = CancellationToken.None;


    private bool _isLoading;
    public bool IsLoading
    {
        get { return _isLoading; }
        set
        {
            _isLoading = value;
            NotifyPropertyChanged(nameof(IsLoading));
        }
    }

    /// <summary>
    /// Returns a new control instance on every get.
    /// </summary>
    public UserControl WindowActions => new EstimateHubWindowActions();

    private bool _isEditHub;
    public bool IsEditHub
    {
        get { return _isEditHub; }
        set
        {
            _isEditHub = value;
            NotifyPropertyChanged(nameof(IsEditHub));
        }
    }

    private EstimateParamsWrapper _estimateParamsWrapper;

    public EstimateParamsWrapper EstimateParamsWrapper
    {
        get { return _estimateParamsWrapper; }
        set
        {
            _estimateParamsWrapper = value;
            NotifyPropertyChanged(nameof(EstimateParamsWrapper));
        }
    }

    private Dictionary<int, string> _seriesComboItems;

    public Dictionary<int, string> SeriesComboItems
    {
        get
        {
            return _seriesComboItems;
        }
        set
        {
            // The assignment and notification go through Dispatcher.CurrentDispatcher.Invoke,
            // which is the dispatcher of whatever thread runs the setter; _initializeElements sets
            // these properties from inside Task.Run.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _seriesComboItems = value;
                NotifyPropertyChanged(nameof(SeriesComboItems));
            });
        }
    }

    private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;

    public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
    {
        get
        {
            return _customersDynaSearchListViewModel;
        }
        set
        {
            // The value must not be null, because the setter writes the view model's Window into
            // it before raising the notification.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _customersDynaSearchListViewModel = value;
                _customersDynaSearchListViewModel.Window = Window;
                NotifyPropertyChanged(nameof(CustomersDynaSearchListViewModel));
            });
        }
    }

    private CustomersDestinationsDynaSearchListViewModel _customersDestinationsDynaSearchListViewModel;

    public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsDynaSearchListViewModel
    {
        get
        {
            return _customersDestinationsDynaSearchListViewModel;
        }
        set
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _customersDestinationsDynaSearchListViewModel = value;
                _customersDestinationsDynaSearchListViewModel.Window = Window;
                // Limits destination search to the hub's customer. The lambda captures this view
                // model, so EstimateHub must already be set when this setter runs, which
                // _initializeHub guarantees before _initializeElements.
                _customersDestinationsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == EstimateHub.CustomerId);
                NotifyPropertyChanged(nameof(CustomersDestinationsDynaSearchListViewModel));
            });
        }
    }

    private Dictionary<int, string> _usersCostsComboItems;

    public Dictionary<int, string> UsersCostsComboItems
    {
        get
        {
            return _usersCostsComboItems;
        }
        set
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _usersCostsComboItems = value;
                NotifyPropertyChanged(nameof(UsersCostsComboItems));
            });
        }
    }


    private EstimateHub _estimateHub;

    public EstimateHub EstimateHub
    {
        get { return _estimateHub; }
        set
        {
            _estimateHub = value;
            NotifyPropertyChanged(nameof(EstimateHub));
        }
    }

    public List<EstimateStructureItemNode> _estimateStructureItemNodes;

    /// <summary>
    /// Tree built from EstimateHub.EstimateStructureItems; it is rebuilt after hub initialization,
    /// after a params edit that changed the structure, and after a refresh.
    /// </summary>
    public List<EstimateStructureItemNode> EstimateStructureItemNodes
    {
        get { return _estimateStructureItemNodes; }
        set
        {
            _estimateStructureItemNodes = value;
            NotifyPropertyChanged(nameof(EstimateStructureItemNodes));
        }
    }

    private EstimateHubHistoriesViewModel _estimateHubHistoriesViewModel;

    public EstimateHubHistoriesViewModel EstimateHubHistoriesViewModel
    {
        get { return _estimateHubHistoriesViewModel; }
        set
        {
            _estimateHubHistoriesViewModel = value;
            NotifyPropertyChanged(nameof(EstimateHubHistoriesViewModel));
        }
    }

    /// <summary>
    /// One wrapper per EstimateHub.EstimateItems entry, in the same order; OpenEstimateParms
    /// compares the two counts to detect an item added by the params window.
    /// </summary>
    public ObservableCollection<EstimateResultItemWrapper> EstimateResultItemWrappers { get; set; } = new();

    /// <summary>
    /// Optional callback set from outside. It is invoked for rows whose MultiBomEstimate is
    /// non-null, after a params edit (with that window's job-copy and structure-changed flags) and
    /// after a refresh (with both flags true).
    /// </summary>
    public Func<EstimateResultItem, bool, bool, EstimateHub, Task> UpdateMultiBomEstimate { get; set; }

    public Bom Bom { get; set; }

    public int CustomerId { get; set; }

    public int? SeriesId { get; set; }

    /// <summary>
    /// New-hub constructor. The customer falls back to the BOM's CustomerId when the argument is
    /// null or zero, and ends as 0 if both are missing; EstimateHub stays null until _initializeHub
    /// creates it.
    /// </summary>
    public EstimateHubViewModel(Bom bom, int? customerId = null, int? seriesId = null, Func<Task> prototypeCallBack = null) : base(false)
    {
        Bom = bom;
        CustomerId = customerId ?? 0;
        // The cast to int? is there only so the IsNullOrZero extension can be used on the int
        // property.
        if (((int?)CustomerId).IsNullOrZero())
        {
            CustomerId = Bom.CustomerId ?? 0;
        }

        SeriesId = seriesId;
        _prototypeCallBack = prototypeCallBack;
    }

    /// <summary>
    /// Wraps a hub that is already built and reuses its DbContext, BOM, customer and series;
    /// because EstimateHub is set, _initializeHub does not create a new one.
    /// </summary>
    public EstimateHubViewModel(EstimateHub estimateHub) : base(false)
    {
        DbContext = estimateHub.DbContext;
        EstimateHub = estimateHub;
        Bom = estimateHub.Bom;
        CustomerId = EstimateHub.CustomerId;
        SeriesId = EstimateHub.SeriesId;
    }

    /// <summary>
    /// Edit constructor. It stores only the id, mode and lite flag; the BOM, customer and params
    /// come from the saved estimate in _initializeEdit.
    /// </summary>
    public EstimateHubViewModel(int estimateId, EstimateEditMode estimateEditMode, bool isLiteLoad = false) : base(false)
    {
        _estimateId = estimateId;
        _estimateEditMode = estimateEditMode;
        _isLiteLoad = isLiteLoad;
    }

    public override void OnAfterWindowLoaded()
    {
        // Initialize's task is not awaited, so this method returns while loading continues in the
        // background.
        base.OnAfterWindowLoaded();
        Initialize();
    }

    private int? _estimateId;
    private EstimateEditMode? _estimateEditMode;
    /// <summary>
    /// Stays null for the first two constructors; _initializeHub treats null like false, so
    /// histories load unless lite load was requested as true.
    /// </summary>
    private bool? _isLiteLoad;
    private Func<Task> _prototypeCallBack;

    /// <summary>
    /// A passed context replaces DbContext before any step reads it. A non-null, non-zero
    /// _estimateId selects the edit path; every other case builds a new hub.
    /// </summary>
    public async Task Initialize(ErpDatabaseContainer? dbContext = null)
    {
        if (dbContext != null)
        {
            DbContext = dbContext;
        }

        if (!_estimateId.IsNullOrZero())
        {
            await _initializeEdit();
        }
        else
        {
            // Order matters: _initializeInfos reads EstimateHub.EstimateStructureItems, and
            // _initializeElements reads EstimateParamsWrapper, which _initializeInfos creates.
            await _initializeHub();
            await _initializeInfos();
            await _initializeElements();
        }
    }

    /// <summary>
    /// Loads the saved estimate with its details and rebuilds the hub around it. It deserializes
    /// the params if any, takes the BOM from them or else loads it by BomId, builds the hub for the
    /// structure of the first detail, and converts the estimate into a result item carrying the
    /// edit mode and the CanEdit check. It adds that item to the hub and to the rows, then seeds
    /// params and elements.
    /// </summary>
    private async Task _initializeEdit()
    {
        #region BEFORE IsLoading = true

        // If another load still holds a token, its source is cancelled and disposed and the field
        // cleared, so the getter below returns a new source.
        if (_currentCancellationToken != CancellationToken.None)
        {
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        Window.Dispatcher.Invoke(() =>
        {
            IsLoading = true;
        });
        _currentCancellationToken = CancellationTokenSource.Token;

        #endregion

        try
        {
            IsEditHub = true;
            EstimateParams estimateParams = null;
            // First throws when no estimate has this id; the catch below only clears IsLoading.
            var estimate = DbContext.Estimates.Include(x => x.EstimateDetails).Where(x => x.Id == _estimateId).First();
            CustomerId = estimate.CustomerId;
            if (!string.IsNullOrEmpty(estimate.Params))
            {
                // DbContext is assigned before the raw-material init runs, so the deserialized
                // params carry this view model's context into it.
                estimateParams = EstimateHelper.DeserializeParams(estimate);
                estimateParams.DbContext = DbContext;
                EstimateParamsHelper.InitRawMaterialParamsAfterDeserialize(estimateParams);
                Bom = estimateParams.Bom;
            }

            // Bom is still null here when the estimate had no Params text, or when the params
            // carried no Bom; the load runs on a pool thread with its own BomModel disposed
            // afterwards.
            if (Bom == null)
            {
                Bom = await Task.Run(() =>
                {
                    using var bomModel = new BomModel(estimate.BomId, DbContext, EstimateHelper.DefaultIncludes);
                    return bomModel.Entity;
                });
            }

            // First throws for an estimate without details; the hub is built for the structure
            // that the first detail belongs to.
            var firstStructureDetailId = estimate.EstimateDetails.First().EstimateStructureDetailId;
            var estimateStructureId = DbContext.EstimateStructureDetails!.Where(x => x.Id == firstStructureDetailId).First().EstimateStructureId;
            await _initializeHub(estimateStructureId, estimateParams);

            var estimateResultItem = EstimateHelper.ParseToDTO(estimate, EstimateHub.EstimateStructureItems, estimateParams);
            estimateResultItem.EstimateEditMode = _estimateEditMode;
            estimateResultItem.CanEdit = EstimateHelper.CanEdit(estimate.Id, out var message, _estimateEditMode!.Value);
            estimateResultItem.CanEditMessage = message;
            EstimateHub.EstimateItems.Add(estimateResultItem);
            // The quantity matters only when the item has no params: then _initializeInfos seeds
            // new params with it, and the item takes those defaults with a warning. Because this
            // method's token is still set, _initializeInfos cancels and replaces the source
            // created above, and clears IsLoading when it finishes.
            await _initializeInfos(estimateResultItem.Params, estimate.Quantity);
            if (estimateResultItem.Params == null)
            {
                estimateResultItem.Params = EstimateParamsWrapper.EstimateParams;
                NotificationAlertManager.Send("", "Default Params Loaded!", NotificationType.Warning);
            }

            // The wrapper is added by hand because _initializeHub rebuilt the rows before this
            // item was in the hub.
            EstimateResultItemWrappers.Add(new EstimateResultItemWrapper { EstimateResultItem = estimateResultItem });
            await _initializeElements();

            #region DO ON FINISH

            // Window.Dispatcher runs this on the window's UI thread, whichever thread the method
            // resumed on.
            Window.Dispatcher.Invoke(() =>
            {
                NotifyPropertyChanged(nameof(EstimateParamsWrapper));
                IsLoading = false;
            });
            _currentCancellationToken = CancellationToken.None;

            #endregion DO ON FINISH
        }
        catch (Exception)
        {
            Window.Dispatcher.Invoke(() =>
            {
                IsLoading = false;
            });
        }
    }

    /// <summary>
    /// Creates the hub only when none exists, stamping customer, series and current user on it
    /// before its Initialize call. The structure tree and the rows are rebuilt on every call, and
    /// histories load unless this is a lite load.
    /// </summary>
    private async Task _initializeHub(int? currentStructureId = null, EstimateParams estimateParams = null)
    {
        if (EstimateHub == null)
        {
            EstimateHub = new EstimateHub(Bom);
            EstimateHub.CustomerId = CustomerId;
            EstimateHub.SeriesId = SeriesId;
            EstimateHub.UserId = ERP.Core.Helpers.AuthenticationHelper.CurrentUser.Id;
            await EstimateHub.Initialize(null, currentStructureId, estimateParams);
        }

        EstimateStructureItemNodes = EstimateStructureItemNode.BuildTree(EstimateHub.EstimateStructureItems);

        // The expression is true when _isLiteLoad is null or false, and false only when it is
        // true.
        if (!_isLiteLoad ?? true)
        {
            this.EstimateHubHistoriesViewModel = new EstimateHubHistoriesViewModel(this);
            await this.EstimateHubHistoriesViewModel.LoadHistories();
        }

        await InitializeEstimateResultItemWrappers();
    }

    /// <summary>
    /// Rebuilds the rows from the hub's items in order. Each add is preceded by a 10 ms delay, so
    /// five items take at least 50 ms; the collection notification is raised once at the end as
    /// well.
    /// </summary>
    public async Task InitializeEstimateResultItemWrappers()
    {
        EstimateResultItemWrappers.Clear();
        if (EstimateHub.EstimateItems.Any())
        {
            foreach (var estimate in EstimateHub.EstimateItems)
            {
                await Task.Delay(10);
                EstimateResultItemWrappers.Add(new EstimateResultItemWrapper { EstimateResultItem = estimate });
            }
        }

        NotifyPropertyChanged(nameof(EstimateResultItemWrappers));
    }

    /// <summary>
    /// Null params are replaced by freshly seeded ones; given params are used as they are. Either
    /// way they are wrapped in a new EstimateParamsWrapper, whose Init is awaited before the UI is
    /// notified.
    /// </summary>
    private async Task _initializeInfos(EstimateParams? defaultEstimateParams = null, decimal defaultQuantity = 0)
    {
        #region BEFORE IsLoading = true

        if (_currentCancellationToken != CancellationToken.None)
        {
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        Window.Dispatcher.Invoke(() =>
        {
            IsLoading = true;
        });
        _currentCancellationToken = CancellationTokenSource.Token;

        #endregion

        try
        {
            if (defaultEstimateParams == null)
            {
                #region SEED params

                defaultEstimateParams = new EstimateParams();
                if (!SeriesId.IsNullOrZero())
                {
                    // Example: with SeriesId 3 the seed starts with series 3; with SeriesId null
                    // or 0 the seed chooses one, and that choice is copied back into SeriesId
                    // below.
                    defaultEstimateParams.SeriesId = SeriesId;
                }

                await Task.Run(() =>
                {
                    EstimateParamsHelper.Init(defaultEstimateParams, DbContext, Bom, defaultQuantity, CustomerId, EstimateHub.EstimateStructureItems);
                }).ConfigureAwait(false);

                if (SeriesId.IsNullOrZero())
                {
                    SeriesId = defaultEstimateParams.SeriesId;
                }

                #endregion SEED params
            }

            EstimateParamsWrapper = new EstimateParamsWrapper(defaultEstimateParams);
            await EstimateParamsWrapper.Init();

            #region DO ON FINISH

            Window.Dispatcher.Invoke(() =>
            {
                // SeriesId has no notifying setter, so its change is announced here explicitly.
                NotifyPropertyChanged(nameof(SeriesId));
                NotifyPropertyChanged(nameof(EstimateParamsWrapper));
                IsLoading = false;
            });
            _currentCancellationToken = CancellationToken.None;

            #endregion DO ON FINISH
        }
        catch (Exception)
        {
            Window.Dispatcher.Invoke(() =>
            {
                IsLoading = false;
            });
        }
    }

    /// <summary>
    /// Runs on a pool thread. It creates the customer and destination searches from the params'
    /// customer and destination (a null destination becomes 0), fills the series combo from
    /// non-deleted series (a null description becomes an empty string) or leaves it empty without
    /// series, then loads the cost combo.
    /// </summary>
    private async Task _initializeElements()
    {
        await Task.Run(async () =>
        {
            // Uses the params' customer, which can differ from this view model's CustomerId.
            CustomersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(EstimateParamsWrapper.EstimateParams.CustomerId);
            CustomersDestinationsDynaSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(EstimateParamsWrapper.EstimateParams.CustomerDestinationId.GetValueOrDefault());
            if (SeriesHelpers.HasSeries)
            {
                using var seriesModel = new SeriesModel();
                SeriesComboItems = seriesModel
                    .GetEntities(x => !x.IsDeleted)
                    .Select(x => new
                    {
                        Key = x.Id,
                        Value = x.Description ?? ""
                    })
                    .ToDictionary(x => x.Key, x => x.Value);
            }
            else
            {
                SeriesComboItems = new();
            }

            // With an empty cost dictionary the check below is skipped, and the params keep the
            // CostId they were loaded with.
            UsersCostsComboItems = await EstimateHelper._getAvailableCosts();

            // The first available cost is used only when the params hold no cost among the
            // available ones, so a cost loaded from saved params is kept.
            if (UsersCostsComboItems.Any() && !UsersCostsComboItems.Keys.Any(k => k == EstimateParamsWrapper.EstimateParams.CostId))
            {
                EstimateParamsWrapper.EstimateParams.CostId = UsersCostsComboItems.First().Key;
            }
        });
    }

    /// <summary>
    /// A given wrapper is the only target; a null one opens a selection through
    /// EstimateResultItemWrapperHelper, with shouldValidate passed on. An empty result returns
    /// without running the action. Otherwise the action is awaited for each wrapper in turn, and
    /// the list is returned; with a null action this only collects the selection.
    /// </summary>
    private async Task<List<EstimateResultItemWrapper>> IterateEstimateItemWrappers(EstimateResultItemWrapper estimateResultItemWrapper, Func<EstimateResultItemWrapper, Task> action, bool shouldValidate = true)
    {
        List<EstimateResultItemWrapper> estimateResultItemWrappers = new List<EstimateResultItemWrapper>();
        if (estimateResultItemWrapper != null)
        {
            estimateResultItemWrappers.Add(estimateResultItemWrapper);
        }

        if (!estimateResultItemWrappers.Any())
        {
            estimateResultItemWrappers = await EstimateResultItemWrapperHelper.SelectItems(EstimateResultItemWrappers, Window, shouldValidate, EstimateHub);
        }

        if (!estimateResultItemWrappers.Any())
        {
            return estimateResultItemWrappers;
        }

        if (action != null)
        {
            foreach (var estimateResultItemWrapper1 in estimateResultItemWrappers)
            {
                await action(estimateResultItemWrapper1);
            }
        }

        return estimateResultItemWrappers;
    }

    public bool CanSave(EstimateResultItem estimateResultItem)
    {
        // Warnings are sent first and never affect the result; only Validate decides, and its
        // messages go out as errors.
        EstimateManagementHelper.WarningValidate(estimateResultItem, EstimateHub,
            (msg) =>
            {
                NotificationAlertManager.Send(Resources.Default_Actions_CancelOperation_Button_Text, msg, 8, NotificationType.Warning);
            });

        return EstimateManagementHelper.Validate(estimateResultItem, EstimateHub, msg => { NotificationAlertManager.Send(Resources.Default_Actions_CancelOperation_Button_Text, msg, 8, NotificationType.Error); });
    }

    public bool CanSave(EstimateResultItemWrapper estimateResultItemWrapper)
    {
        return CanSave(estimateResultItemWrapper.EstimateResultItem);
    }

    /// <summary>
    /// The task returned by IterateEstimateItemWrappers is not awaited here. Each target row that
    /// passes CanSave is saved through a new context built from the selected connection string and
    /// disposed after that row.
    /// </summary>
    private async Task Save(EstimateResultItemWrapper paramEstimateResultItemWrapper)
    {
        var estimateResultItemWrappers = IterateEstimateItemWrappers(paramEstimateResultItemWrapper, async estimateResultItemWrapper =>
        {
            if (estimateResultItemWrapper == null)
            {
                return;
            }

            if (!CanSave(estimateResultItemWrapper))
            {
                return;
            }

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            var estimate = await _save(dbContext, estimateResultItemWrapper);
        });
    }

    /// <summary>
    /// Calls the prototype callback without awaiting its task, then saves. A null result and an
    /// exception both send the error notification and return null; success sends the success
    /// notification and returns the estimate.
    /// </summary>
    private async Task<Estimate?> _save(ErpDatabaseContainer dbContext, EstimateResultItemWrapper estimateResultItemWrapper)
    {
        try
        {
            _prototypeCallBack?.Invoke();
            var estimate = await EstimateManagementHelper.SaveAsync(dbContext, estimateResultItemWrapper.EstimateResultItem);
            if (estimate == null)
            {
                NotificationAlertManager.Send("", Resources.Default_Notifications_ErrorSaving_Text, NotificationType.Error);
                return null;
            }

            NotificationAlertManager.Send("", Resources.Default_Messages_SaveSuccess_Snackbar, NotificationType.Success);
            return estimate;
        }
        catch (Exception)
        {
            NotificationAlertManager.Send("", Resources.Default_Notifications_ErrorSaving_Text, NotificationType.Error);
            return null;
        }
    }

    /// <summary>
    /// Returns the helper's result; an exception sends a generic error notice and returns false.
    /// AddQuote and AddQuoteRow call this without awaiting it.
    /// </summary>
    private async Task<bool> _delete(int estimateId)
    {
        try
        {
            return await EstimateManagementHelper.DeleteAsync(estimateId);
        }
        catch (Exception)
        {
            NotificationAlertManager.Send("", "Error", NotificationType.Error);
            return false;
        }
    }

    private async Task Export(EstimateResultItemWrapper paramEstimateResultItemWrapper)
    {
        // Selection here skips validation (false is passed below). Each row is saved first if it
        // validates, then exported to PDF behind an indeterminate progress dialog.
        var estimateResultItemWrappers = IterateEstimateItemWrappers(paramEstimateResultItemWrapper, async estimateResultItemWrapper =>
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // Validate is called without a message callback, so nothing is shown for an invalid
            // row; such a row is not saved but is still exported.
            if (EstimateManagementHelper.Validate(estimateResultItemWrapper.EstimateResultItem, EstimateHub))
            {
                var estimate = await _save(dbContext, estimateResultItemWrapper);
            }

            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            using var bomModel = new BomModel(estimateResultItemWrapper.EstimateResultItem.Params.Bom);
            try
            {
                var generatedFiles = new List<string>();
                #region BOM ESTIMATE SUMMARY

                // The summary PDF is produced only when Body.xml exists in the client's
                // EstimateSummary template folder.
                if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\EstimateSummary\\Model\\Body.xml"))
                {
                    string generatedFile;

                    var formatExporter = new PdfExporter<Estimate>
                    {
                        DataSource = new EstimateExportModel(CustomerId, estimateResultItemWrapper.EstimateResultItem.Params.DestinationId,
                            estimateResultItemWrapper.EstimateResultItem.Params.CostId, estimateResultItemWrapper.EstimateResultItem.Params.Date, EstimateHub.EstimateStructureItems,
                            estimateResultItemWrapper.EstimateResultItem,
                            bomModel,
                            this.EstimateHubHistoriesViewModel.OrderRows.ToList())
                    };
                    // A null or empty path from the exporter means no file, so nothing is added.
                    if (!string.IsNullOrEmpty(generatedFile = await Exporter.ExportTask(formatExporter, "EstimateSummary")))
                    {
                        generatedFiles.Add(generatedFile);
                    }
                }
                #endregion

                #region BOM ESTIMATE

                {
                    var formatExporter = new PdfExporter<Estimate>
                    {
                        DataSource = new EstimateExportModel(CustomerId, estimateResultItemWrapper.EstimateResultItem.Params.DestinationId,
                            estimateResultItemWrapper.EstimateResultItem.Params.CostId, estimateResultItemWrapper.EstimateResultItem.Params.Date, EstimateHub.EstimateStructureItems,
                            estimateResultItemWrapper.EstimateResultItem,
                            bomModel,
                            this.EstimateHubHistoriesViewModel.OrderRows.ToList())
                    };

                    // Uses this view model's DbContext, not the per-row context, and takes the
                    // first PDF template whose type combo entry is named Estimate.
                    var pdfTemplate = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == nameof(PdfType.Estimate));
                    using var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);
                    if (await Exporter.ExportTask(formatExporter, pdfTemplateModel) is { Length: > 0 } generatedFile)
                    {
                        generatedFiles.Add(generatedFile);
                    }
                }

                #endregion

                if (generatedFiles.Any())
                {
                    // Whatever files were produced, one or two, are merged into one document and
                    // opened through ProcessExtensions.Start.
                    var outDocumentPath = PdfUtils.MergeDocuments(generatedFiles);
                    ProcessExtensions.Start(outDocumentPath);
                }
            }
            catch (Exception)
            {
                //ignored
            }

            // Closing after the try/catch means an export failure inside it still closes the
            // progress dialog.
            await loader.CloseAsync();
        }, false);
    }

    /// <summary>
    /// Saves every selected row that passes CanSave into one shared context, then builds quotes
    /// from the saved estimate ids and opens an add window for each quote. When a window closes, a
    /// quote with an id that is not deleted keeps its estimates and their rows leave the hub
    /// screen; otherwise the estimates of that quote's rows are deleted.
    /// </summary>
    private async Task AddQuote(EstimateResultItemWrapper paramEstimateResultItemWrapper)
    {
        var estimateResultItemWrappers = await IterateEstimateItemWrappers(paramEstimateResultItemWrapper, null, true);

        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        var estimates = new List<(EstimateResultItemWrapper estimateResultItemWrapper, Estimate estimate)>();
        foreach (var estimateResultItemWrapper in estimateResultItemWrappers)
        {
            if (!CanSave(estimateResultItemWrapper))
            {
                continue;
            }

            var estimate = await _save(dbContext, estimateResultItemWrapper);
            // A failed save gives a null estimate and so a null id; both null and 0 skip the row.
            if (!(estimate?.Id).IsNullOrZero())
            {
                estimates.Add((estimateResultItemWrapper, estimate));
            }
        }

        var quotes = QuoteHelper.BuildQuotesFromEstimates(dbContext, estimates.Select(x => x.estimate.Id).ToList());

        foreach (var quote in quotes)
        {
            var addWindow = QuotesViewListViewModel.GetAddWindow(quote);
            WindowsManager.OpenWindow(addWindow, "Quotes.QuoteAdd.Title.Label", () =>
            {
                // The callback reads the same quote object that was given to the add window, so
                // its Id and IsDeleted reflect what that window did.
                if (!((int?)quote.Id).IsNullOrZero() && !quote.IsDeleted)
                {
                    foreach (var estimateId in quote.QuoteRows.Select(x => x.EstimateId))
                    {
                        var estimateResultItemWrapper = estimates.Where(x => x.estimate.Id == estimateId).Select(x => x.estimateResultItemWrapper).FirstOrDefault();
                        if (estimateResultItemWrapper != null)
                        {
                            EstimateResultItemWrappers.Remove(estimateResultItemWrapper);
                        }
                    }

                    return;
                }

                foreach (var estimateId in quote.QuoteRows.Select(x => x.EstimateId))
                {
                    _delete(estimateId.Value);
                }
            });
        }
    }

    private async Task AddQuoteRow(EstimateResultItemWrapper paramEstimateResultItemWrapper)
    {
        var estimateResultItemWrappers = await IterateEstimateItemWrappers(paramEstimateResultItemWrapper, null, true);

        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        // Rows that pass CanSave are grouped by series and by the currency info derived from their
        // alternative currency and exchange rate. For example, two rows with series 2 and the same
        // currency and rate form one group, while a different rate makes a second group. GroupBy
        // is lazy, so CanSave and the currency lookup run when the loop below starts.
        var estimateResultItemWrappersBySeriesCurrency = estimateResultItemWrappers
            .Where(x => CanSave(x))
            .GroupBy(x => new
            {
                x.EstimateResultItem.Params.SeriesId,
                currencyInfo = QuoteHelper.GetQuoteCurrencyFrom(dbContext, x.EstimateResultItem.Params.AlternativeCurrencyId, x.EstimateResultItem.Params.AlternativeCurrencyExchangeRateValue),
            });

        foreach (var estimateResultItemWrappersBySeriesCurrency1 in estimateResultItemWrappersBySeriesCurrency)
        {
            // The customer comes from the group's first row, because the grouping key holds only
            // series and currency.
            var customerId = estimateResultItemWrappersBySeriesCurrency1.First().EstimateResultItem.Params.CustomerId;
            var seriesId = estimateResultItemWrappersBySeriesCurrency1.First().EstimateResultItem.Params.SeriesId;
            var currencyId = estimateResultItemWrappersBySeriesCurrency1.Key.currencyInfo.Item1;
            var exchangeRateValue = estimateResultItemWrappersBySeriesCurrency1.Key.currencyInfo.Item2;
            using var quotesDynaSearchListViewModel = new QuotesDynaSearchListViewModel(Window);
            var today = DateTime.Today;
            quotesDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == customerId);
            quotesDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.SeriesId == seriesId);
            quotesDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.CurrencyId == currencyId);
            quotesDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ExchangeRateValue == exchangeRateValue);
            // Offers only quotes whose expiration date, compared by date part, is after today.
            quotesDynaSearchListViewModel.DefaultWhereExpressions.Add(x => DbFunctions.TruncateTime(x.QuoteExpirationDate) > DbFunctions.TruncateTime(today));
            var quoteId = await quotesDynaSearchListViewModel.SelectItem();
            // Cancelling the selection yields null or 0, and that group is skipped before any of
            // its rows are saved.
            if (((int?)quoteId).IsNullOrZero())
            {
                continue;
            }

            var estimates = new List<(EstimateResultItemWrapper estimateResultItemWrapper, Estimate estimate)>();

            foreach (var estimateResultItemWrapper in estimateResultItemWrappersBySeriesCurrency1)
            {
                if (!CanSave(estimateResultItemWrapper))
                {
                    continue;
                }

                var estimate = await _save(dbContext, estimateResultItemWrapper);
                if (!(estimate?.Id).IsNullOrZero())
                {
                    estimates.Add((estimateResultItemWrapper, estimate));
                }
            }

            var quoteRows = new List<(EstimateResultItemWrapper estimateResultItemWrapper, QuoteRow quoteRow)>();

            foreach (var estimateTuple in estimates)
            {
                // Rows for which no quote row can be built are left out; if none remain, the group
                // is skipped without opening a window.
                var quoteRow = QuoteHelper.BuildQuoteRowFromEstimate(dbContext, estimateTuple.estimate.Id);
                if (quoteRow != null)
                {
                    quoteRows.Add((estimateTuple.estimateResultItemWrapper, quoteRow));
                }
            }

            if (!quoteRows.Any())
            {
                continue;
            }

            // Starts at 0 with a maximum of 1; the close callback releases it, so the WaitAsync
            // below holds the loop until that group's edit window is closed.
            var signal = new SemaphoreSlim(0, 1);
            await Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                var editWindow = QuotesViewListViewModel.GetEditWindow(quoteId, quoteRows.Select(x => x.quoteRow).ToList());
                WindowsManager.OpenWindow(editWindow, "Quotes.QuoteEdit.Title.Label", () =>
                {
                    foreach (var tuple in quoteRows)
                    {
                        // A quote row that has an id after the window closes counts as kept, and
                        // its screen row is removed; otherwise the saved estimate behind it is
                        // deleted.
                        if (!((int?)tuple.quoteRow.Id).IsNullOrZero())
                        {
                            EstimateResultItemWrappers.Remove(tuple.estimateResultItemWrapper);
                        }
                        else
                        {
                            _delete(tuple.quoteRow.EstimateId.Value);
                        }
                    }
                    signal.Release();
                });
            });

            await signal.WaitAsync();
        }
    }

    #region EXPORT Model

    private class EstimateHubExport
    {
        public EstimateHubHistoriesViewModel EstimateHubHistoriesViewModel { get; set; }
        public EstimateResultItem EstimateResultItem { get; set; }
        public EstimateParamsWrapper BomInfos { get; set; }
    }

    #endregion EXPORT Model

    /// <summary>
    /// Opens the params editor maximized for this row. When it closes, the structure tree is
    /// rebuilt if the structure changed. If the hub gained an item, that item becomes a new row and
    /// is validated, and the method returns without the multi-BOM update. Otherwise the row is
    /// refreshed in place, validated, and passed to UpdateMultiBomEstimate when it has a multi-BOM
    /// estimate.
    /// </summary>
    private void OpenEstimateParms(EstimateResultItemWrapper estimateResultItemWrapper)
    {
        var paramsWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new UserControls.Estimates.EstimateParams(EstimateHub, estimateResultItemWrapper.EstimateResultItem))
        {
            SizeToContent = SizeToContent.Manual,
            WindowState = WindowState.Maximized
        };
        WindowsManager.OpenWindow(paramsWindow, Resources.Views_MainWindow_Menu_Items_EstimateDetails_Text, async () =>
        {
            // The flags are read from the window's DataContext cast to EstimateParamsViewModel
            // once the window has closed.
            var applyMultiBomJobCopy = (paramsWindow.DataContext as EstimateParamsViewModel).ApplyMultiBomJobCopy;
            var hasChangedStructure = (paramsWindow.DataContext as EstimateParamsViewModel).HasChangedStructure;
            if (hasChangedStructure)
            {
                EstimateStructureItemNodes = EstimateStructureItemNode.BuildTree(EstimateHub.EstimateStructureItems);
            }

            // Example: 3 rows and 4 hub items means the params window added an item, and the last
            // one (the fourth) becomes the new row.
            if (EstimateHub.EstimateItems.Count > EstimateResultItemWrappers.Count)
            {
                var newEstimateResultItem = EstimateHub.EstimateItems.Last();
                EstimateResultItemWrappers.Add(new EstimateResultItemWrapper { EstimateResultItem = newEstimateResultItem });
                await _promptValidationMessages(newEstimateResultItem);
                return;
            }

            // Removing and reinserting at the same index raises Remove and Add notifications for
            // the row, so bound views rebuild it while the same wrapper object stays in place.
            var i = EstimateResultItemWrappers.IndexOf(estimateResultItemWrapper);
            EstimateResultItemWrappers.Remove(estimateResultItemWrapper);
            EstimateResultItemWrappers.Insert(i, estimateResultItemWrapper);
            await _promptValidationMessages(estimateResultItemWrapper.EstimateResultItem);
            if (UpdateMultiBomEstimate != null && estimateResultItemWrapper.EstimateResultItem.MultiBomEstimate != null)
            {
                await UpdateMultiBomEstimate(estimateResultItemWrapper.EstimateResultItem, applyMultiBomJobCopy, hasChangedStructure, EstimateHub).ConfigureAwait(true);
            }
        });
    }

    private bool _isAddingLot;

    public bool IsAddingLot
    {
        get { return _isAddingLot; }
        set
        {
            _isAddingLot = value;
            NotifyPropertyChanged(nameof(IsAddingLot));
        }
    }

    /// <summary>
    /// Needs EstimateParamsWrapper. It creates a lot from the entered quantity with the params'
    /// date, customer, destination and cost and this view model's SeriesId, appends its row, shows
    /// validation messages, and then clears the quantity, which disables the command again.
    /// </summary>
    private async Task AddLot()
    {
        if (EstimateParamsWrapper == null)
        {
            return;
        }

        IsAddingLot = true;
        var newEstimateResultItem = await EstimateHub.AddLotAsync(
            NewLotQuantity!.Value,
            EstimateParamsWrapper.EstimateParams.Date,
            EstimateParamsWrapper.EstimateParams.CustomerId,
            EstimateParamsWrapper.EstimateParams.DestinationId,
            EstimateParamsWrapper.EstimateParams.CostId,
            SeriesId);
        EstimateResultItemWrappers.Add(new EstimateResultItemWrapper
        {
            EstimateResultItem = newEstimateResultItem
        });

        await _promptValidationMessages(newEstimateResultItem);

        NewLotQuantity = null;
        IsAddingLot = false;
    }

    /// <summary>
    /// Runs CanSave only for its notifications and discards the result; nothing is awaited, so the
    /// task completes at once.
    /// </summary>
    private async Task _promptValidationMessages(EstimateResultItem estimateResultItem)
    {
        this.CanSave(estimateResultItem);
    }

    /// <summary>
    /// A row that fails CanSave is kept. Otherwise the item is removed from the hub first and then
    /// its wrapper, keeping the two lists in step.
    /// </summary>
    public void RemoveLot(EstimateResultItemWrapper estimateResultItemWrapper)
    {
        if (!CanSave(estimateResultItemWrapper))
        {
            return;
        }

        EstimateHub.EstimateItems.Remove(estimateResultItemWrapper.EstimateResultItem);
        EstimateResultItemWrappers.Remove(estimateResultItemWrapper);
    }

    /// <summary>
    /// Ignores rows that cannot be edited. It finds the first detail whose structure item Id
    /// matches, opens the margin window, and on close refreshes the row in place and validates it;
    /// any exception, including no matching detail or a malformed list, is swallowed.
    /// </summary>
    private void EditMargin(List<object> list)
    {
        try
        {
            var estimateStructureItem = list[0] as EstimateStructureItem;
            var estimateResultItemWrapper = list[1] as EstimateResultItemWrapper;
            var controlType = list[2].ToString();
            if (!estimateResultItemWrapper.EstimateResultItem.CanEdit)
            {
                return;
            }

            var estimateDetail = estimateResultItemWrapper.EstimateResultItem.EstimateDetails.Where(x => x.EstimateStructureItem != null && x.EstimateStructureItem.Id == estimateStructureItem.Id).First();

            WindowsManager.OpenWindow(new EstimateMarginEditWindow(estimateDetail, estimateResultItemWrapper.EstimateResultItem, controlType, EstimateHub), estimateDetail.EstimateStructureItem.ParsedDescription, async () =>
            {
                var i = EstimateResultItemWrappers.IndexOf(estimateResultItemWrapper);
                EstimateResultItemWrappers.Remove(estimateResultItemWrapper);
                EstimateResultItemWrappers.Insert(i, estimateResultItemWrapper);
                await _promptValidationMessages(estimateResultItemWrapper.EstimateResultItem);
            });
        }
        catch (Exception)
        {
            //ignored
        }
    }

    /// <summary>
    /// Returns without asking when there is no hub, no BOM, a new BOM, an item in Copy or
    /// NewVersionFromExisting mode, or any item that cannot be edited. After confirmation it
    /// reloads the BOM by Id, refreshes the hub, rebuilds the tree and rows, re-seeds params, and
    /// updates multi-BOM items.
    /// </summary>
    private async void RefreshHubInfos()
    {
        if (EstimateHub == null)
        {
            return;
        }

        if (EstimateHub.Bom == null)
        {
            return;
        }

        if (EstimateHub.Bom.IsNew)
        {
            return;
        }

        if (EstimateHub.EstimateItems.Any(x => x.EstimateEditMode != null))
        {
            if (EstimateHub.EstimateItems.Any(x => x.EstimateEditMode == EstimateEditMode.Copy || x.EstimateEditMode == EstimateEditMode.NewVersionFromExisting))
            {
                return;
            }
        }

        #region ASK

        if (EstimateHub.EstimateItems.Any(x => x.CanEdit == false))
        {
            return;
        }

        var dialogSettings = new MetroDialogSettings
        {
            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
        };
        var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Dialogs.AreYouSure.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
        if (result != MessageDialogResult.Affirmative)
        {
            return;
        }

        #endregion

        #region BEFORE IsLoading = true

        if (_currentCancellationToken != CancellationToken.None)
        {
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        Window.Dispatcher.Invoke(() =>
        {
            IsLoading = true;
        });
        _currentCancellationToken = CancellationTokenSource.Token;

        #endregion

        try
        {
            // Rows are cleared before the reload and rebuilt from the refreshed hub further down.
            EstimateResultItemWrappers.Clear();

            #region REFRESH BOM

            Bom = await Task.Run(() =>
            {
                using var bomModel = new BomModel(Bom.Id, DbContext, EstimateHelper.DefaultIncludes);
                return bomModel.Entity;
            });

            #endregion REFRESH BOM

            await EstimateHub.RefreshHubInfos(Bom);

            EstimateStructureItemNodes = EstimateStructureItemNode.BuildTree(EstimateHub.EstimateStructureItems);

            await InitializeEstimateResultItemWrappers();

            #region Params

            // With no rows, or a first row without params, new params are seeded with quantity 0.
            // _initializeInfos also replaces this method's cancellation source and clears
            // IsLoading when it finishes, before the multi-BOM updates run.
            await _initializeInfos(EstimateResultItemWrappers.FirstOrDefault()?.EstimateResultItem?.Params);

            #endregion Params

            #region MultiBomEstimates

            if (UpdateMultiBomEstimate != null)
            {
                foreach (var estimateResultItemWrapper in EstimateResultItemWrappers)
                {
                    if (estimateResultItemWrapper.EstimateResultItem.MultiBomEstimate != null)
                    {
                        // Both flags are passed as true, because a refresh is treated as a changed
                        // structure with job copy applied.
                        await UpdateMultiBomEstimate(estimateResultItemWrapper.EstimateResultItem, true, true, EstimateHub).ConfigureAwait(true);
                    }
                }
            }

            #endregion

            #region DO ON FINISH

            Window.Dispatcher.Invoke(() =>
            {
                NotifyPropertyChanged(nameof(EstimateParamsWrapper));
                IsLoading = false;
            });
            _currentCancellationToken = CancellationToken.None;

            #endregion DO ON FINISH
        }
        catch (Exception)
        {
            Window.Dispatcher.Invoke(() =>
            {
                IsLoading = false;
            });
        }
    }
}
