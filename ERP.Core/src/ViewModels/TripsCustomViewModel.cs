
/*
 * Runs a trips screen that pairs a deliveries report panel with a trip list panel and an add or
 * edit trip panel, and turns chosen deliveries into trip rows of the trip being edited. The report
 * and list panels are built on first read, while the add and edit panels are assigned from
 * outside; TripAddEditViewModel reads whichever of those two is open. AddTripRow moves the data
 * along. It gathers deliveries, then drops those of blocked customers the user chooses to skip and
 * those whose destinations are closed at the trip's transport time. Next it asks how to handle
 * quantities that differ from closed production orders, and finally appends the rows and refreshes
 * the trip's totals. Dispose releases the view models of all four panels.
 */
namespace ERP.Core.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DeliveriesReports.Filters;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.TripsView;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Core.ViewModels.TripRows;
using ERP.Core.ViewModels.TripViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

/// <summary>
/// Trip screen view model that adds deliveries to the open trip through AddTripRowCommand, whose
/// can-execute state is rechecked on every validation tick.
/// </summary>
public class TripsCustomViewModel : BaseCustomViewModel<TripModel, Trip>
{
    /// <summary>
    /// Built on first read of DeliveriesDynamicContent; after a null is assigned, the next read
    /// builds a new panel.
    /// </summary>
    private UserControl _deliveriesDynamicContent;

    private UserControl _tripsDynamicContent;
    private UserControl _tripAddDynamicContent;
    private UserControl _tripEditDynamicContent;

    private bool _isFilterAlwaysVisible;
    private DelegateCommand _addTripRowCommand;
    /// <summary>
    /// Makes the panel clean-up in Dispose run at most once, even if Dispose is called repeatedly.
    /// </summary>
    private bool disposedValue;

    public UserControl DeliveriesDynamicContent
    {
        get
        {
            // First read creates the report panel with a filter built with true and hands its view
            // model a reference back to this instance.
            if (_deliveriesDynamicContent == null)
            {
                _deliveriesDynamicContent = 
                    ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new DeliveriesReportFilter(true));

                (_deliveriesDynamicContent.DataContext as DeliveriesReportViewModel)
                    .TripsCustomViewModel = this;
            }

            return _deliveriesDynamicContent;
        }
        set
        {
            _deliveriesDynamicContent = value;

            NotifyPropertyChanged("DeliveriesDynamicContent");
        }
    }

    /// <summary>
    /// Reading this builds the deliveries panel if it does not exist yet, because it goes through
    /// the lazy getter.
    /// </summary>
    public DeliveriesReportViewModel DeliveriesReportViewModel => 
        DeliveriesDynamicContent.DataContext as DeliveriesReportViewModel;

    public UserControl TripsDynamicContent
    {
        get
        {
            // First read builds the trip list and presets its filter's StatusId to the id
            // configured under the TripStatus Editing setting.
            if (_tripsDynamicContent == null)
            {
                _tripsDynamicContent = ContentPresenterTemplate.BuildContentPresenterTemplate(new TripsViewList(this));

                var tripsViewListViewModel = (_tripsDynamicContent.DataContext as TripsViewListViewModel);
                
                (tripsViewListViewModel.FilterViewModel as TripsViewFilterViewModel).StatusId =
                    AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Editing");
            }

            return _tripsDynamicContent;
        }
        set
        {
            _tripsDynamicContent = value;

            NotifyPropertyChanged("TripsDynamicContent");
        }
    }

    public UserControl TripAddDynamicContent
    {
        get => _tripAddDynamicContent;
        set
        {
            _tripAddDynamicContent = value;

            NotifyPropertyChanged("TripAddDynamicContent");
        }
    }

    /// <summary>
    /// The add panel takes precedence when both are set; null when neither is, which makes
    /// CanAddTripRow return false for every input.
    /// </summary>
    public ITripAddEditViewModel TripAddEditViewModel
    {
        get
        {
            if (TripAddDynamicContent != null)
            {
                return TripAddDynamicContent.DataContext as ITripAddEditViewModel;
            }
            else if (TripEditDynamicContent != null)
            {
                return TripEditDynamicContent.DataContext as ITripAddEditViewModel;
            }

            return null;
        }
    }

    public UserControl TripEditDynamicContent
    {
        get => _tripEditDynamicContent;
        set
        {
            _tripEditDynamicContent = value;

            NotifyPropertyChanged("TripEditDynamicContent");
        }
    }

    public TripsViewListViewModel TripsViewListViewModel => 
        TripsDynamicContent.DataContext as TripsViewListViewModel;
    
    public bool IsFilterAlwaysVisible
    {
        get => _isFilterAlwaysVisible;
        set
        {
            // IsFilterVisible is derived from this flag, so both notifications are raised to keep
            // bindings on either property current.
            _isFilterAlwaysVisible = value;

            NotifyPropertyChanged("IsFilterAlwaysVisible");
            NotifyPropertyChanged("IsFilterVisible");
        }
    }

    /// <summary>
    /// True when the filter is pinned or the report's trip builder is hidden; reading it builds the
    /// deliveries panel if needed.
    /// </summary>
    public bool IsFilterVisible => IsFilterAlwaysVisible || !DeliveriesReportViewModel.IsTripBuilderVisible;

    public DelegateCommand AddTripRowCommand
    {
        get
        {
            // The command is created once, and only while CanDispose is false; otherwise the
            // getter returns whatever is stored, which may be null.
            if (_addTripRowCommand == null && !CanDispose)
            {
                _addTripRowCommand = new DelegateCommand(
                    param => AddTripRow(param),
                    param => CanAddTripRow(param));
            }

            return _addTripRowCommand;
        }
        set => _addTripRowCommand = value;
    }

    public override void SetPermissions(bool canEditPermission,
        bool canAddPermission, bool canViewPermission, bool canExportExcel,
        bool canExportCrystal, bool canDuplicate, bool canDelete)
    {
        // After the base class, the same flags are copied onto the trip list view model; reading
        // TripsViewListViewModel builds that panel if it was not built yet.
        base.SetPermissions(canEditPermission, canAddPermission, canViewPermission, 
            canExportExcel, canExportCrystal, canDuplicate, canDelete);

        TripsViewListViewModel.CanAddPermission = canAddPermission;
        TripsViewListViewModel.CanEditPermission = canEditPermission;
        TripsViewListViewModel.CanViewPermission = canViewPermission;
        TripsViewListViewModel.CanExportExcelPermission = canExportExcel;
        TripsViewListViewModel.CanExportCrystalPermission = canExportCrystal;
        TripsViewListViewModel.CanDuplicatePermission = canDuplicate;
        TripsViewListViewModel.CanDeletePermission = canDelete;
    }

    public override Task OnValidationTickElapsed()
    {
        // Add and edit panels and trip rows change without notifying the command, so its
        // can-execute state is re-queried on each tick.
        AddTripRowCommand.RaiseCanExecuteChanged();

        return base.OnValidationTickElapsed();
    }

    /// <summary>
    /// With no open add or edit panel the answer is false. A null param (bulk add) is then true. A
    /// delivery is refused if a non-deleted row of the trip already holds its id, or if its sales
    /// order row is BlockedBySales. Example: delivery 42 sits in a row marked IsDeleted, so it can
    /// be added again.
    /// </summary>
    private bool CanAddTripRow(object param)
    {
        if (TripAddEditViewModel != null)
        {
            if (param == null)
            {
                return true;
            }
            else
            {
                return
                    !TripAddEditViewModel.Model.Entity.TripRows
                        .Where(x => !x.IsDeleted)
                        .Select(x => x.DeliveryId)
                        .Contains((param as DeliveryModel).Entity.Id) &&
                    (!(param as DeliveryModel).Entity.SalesOrderRowId.HasValue
                        || !(param as DeliveryModel).Entity.SalesOrderRow.BlockedBySales);
            }
        }

        return false;
    }

     /// <summary>
     /// Builds trip rows for one delivery or for every eligible delivery in the report and appends
     /// them to the trip in TripAddEditViewModel; returning early at a cancelled adapt dialog adds
     /// nothing at all.
     /// </summary>
     private async Task AddTripRow(object param)
    {
        List<DeliveryModel> deliveryModels = new List<DeliveryModel>();
        List<TripRowModel> tripRowModels = new List<TripRowModel>();

        // A DeliveryModel param adds only that delivery; anything else takes every report delivery
        // that passes CanAddTripRow.
        if (param != null && param is DeliveryModel)
        {
            deliveryModels.Add(param as DeliveryModel);
        }
        else
        {
            foreach (DeliveryModel d in DeliveriesReportViewModel.DeliveryModels)
            {
                if (CanAddTripRow(d))
                {  
                    deliveryModels.Add(d);
                }
            }
        }

        // Only deliveries tied to a sales order row get a customer id; the others skip the blocked
        // customer check entirely.
        var deliveryModelsWithCustomersIds = deliveryModels
            .Where(x => x.Entity.SalesOrderRowId.HasValue)
            .Select(x => new KeyValuePair<DeliveryModel, int>(x, x.SalesOrderRowModel.OrderModel.CustomerId)).ToList();

        // Checked once per distinct customer, each with its own context. Customers with the risk
        // blocking bypass active match no row, so they yield the default block id and are never
        // prompted.
        foreach (int customerId in deliveryModelsWithCustomersIds.Select(x => x.Value).Distinct().ToList())
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var blockId = await dbContext.Customers.Where(
                        x => x.Id == customerId && !x.IsRiskBlockingsBypassActive)
                    .Select(x => x.BlockId).FirstOrDefaultAsync();

                // Prompts only when the customer has a non-zero block id equal to
                // CustomerModel.BlockedId.
                if (!blockId.IsNullOrZero() && blockId == CustomerModel.BlockedId)
                {
                    string customerName = await dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Name1).FirstAsync();

                    var settings = new MetroDialogSettings
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };

                    // The dialog is shown over this view model's Window, or over the application's
                    // main window when Window is null.
                    var addResult = await (
                        DialogManager.ShowMessageAsync(
                            Window != null
                                ? Window
                                : Application.Current.MainWindow as MetroWindow,
                            App.Resources.GetByKey("Default.Messages.Warning.Label"),
                            string.Format(App.Resources.GetByKey("Dialogs.BlockedCustomerAddDelivery.Message.Text"), customerName),
                            MessageDialogStyle.AffirmativeAndNegative,
                            settings)
                    );

                    // An affirmative answer removes every delivery of this customer from the
                    // batch; any other answer keeps them.
                    if (addResult == MessageDialogResult.Affirmative)
                    {
                        foreach (var deliveryWithCustomerId in deliveryModelsWithCustomersIds.Where(x => x.Value == customerId))
                        {
                            deliveryModels.Remove(deliveryWithCustomerId.Key);
                        }

                        continue;
                    }
                }
            }
        }
        
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                   DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            // Destinations closed at the trip's TransportDateTime come back as ids. Deliveries
            // going there are removed, while deliveries without a destination always stay.
            List<int> closedDestinationIds =
                await TripPlanningsViewModel.CheckDestinationTimetables(
                    deliveryModels.Select(x => x.Entity.DestinationId).ToList(),
                    TripAddEditViewModel.Model.Entity.TransportDateTime,
                    Window,
                    dbContext);

            deliveryModels.RemoveAll(x =>
                x.Entity.DestinationId.HasValue &&
                closedDestinationIds.Contains(x.Entity.DestinationId.Value));
        }

        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                   DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            // Each row paired here with an adapt item waits for the user's choice; rows without an
            // item go straight into tripRowModels.
            var toAdaptItems = new List<System.Collections.Generic.KeyValuePair<TripRowModel,
                TripRowAdaptQuantityToProductionItemViewModel>>();

            foreach (DeliveryModel d in deliveryModels)
            {
                var tripRowModel = DeliveryModel.GetTripRowModel(d);

                var gettedItem = await GetTripRowAdaptQuantityToProductionItem(d, tripRowModel, dbContext);
                
                if (gettedItem != null)
                {
                    toAdaptItems.Add(new System.Collections.Generic.KeyValuePair<TripRowModel, TripRowAdaptQuantityToProductionItemViewModel>(
                        tripRowModel,
                        gettedItem));
                }
                else
                {
                    tripRowModels.Add(tripRowModel);
                }
            }

            if (toAdaptItems.Any())
            {
                // A single candidate gets the one-item dialog and several get the bulk dialog. In
                // both cases a null result means cancel, and the method returns before any row,
                // including rows that needed no adapting, is added.
                if (toAdaptItems.Count == 1)
                {
                    var resultTripRowModel = await ShowAdaptToProductionBanner(
                        toAdaptItems.First().Value, toAdaptItems.First().Key,
                        Window);
                    
                    if (resultTripRowModel == null)
                    {
                        return;
                    }
                    
                    tripRowModels.Add(resultTripRowModel);
                }
                else
                {
                    var resultTripRowModels = await
                        ShowBulkAdaptToProductionBanner(
                            toAdaptItems.Select(x => x.Value).ToList(),
                            toAdaptItems.Select(x => x.Key).ToList(),
                            Window);
                    
                    if (resultTripRowModels == null)
                    {
                        tripRowModels.Clear();

                        return;
                    }
                    
                    tripRowModels.AddRange(resultTripRowModels);
                }
            }
        }

        foreach (TripRowModel tripRowModel in tripRowModels)
        {
            // Rows added to an existing trip that is already Scheduled are flagged HasBeenEdited;
            // new trips and other statuses leave the flag alone.
            if (!TripAddEditViewModel.Model.Entity.IsNew &&
                TripAddEditViewModel.Model.Entity.StatusId == TripModel.ScheduledStatusId)
            {
                tripRowModel.Entity.HasBeenEdited = true;
            }
            
            tripRowModel.Entity.TripId = TripAddEditViewModel.Model.Entity.Id;

            // Each row takes the current max Sequence plus one, counting deleted rows too. Because
            // each row is added before the next is numbered, existing sequences 0, 1, 4 give new
            // rows 5 and 6.
            if (TripAddEditViewModel.Model.Entity.TripRows.Count > 0)
            {
                tripRowModel.Entity.Sequence = TripAddEditViewModel.Model.Entity.TripRows.Max(x => x.Sequence) + 1;
            }
            else
            {
                tripRowModel.Entity.Sequence = 0;
            }

            TripAddEditViewModel.Model.Entity.TripRows.Add(tripRowModel.Entity);
            
            // Sends the ids of the notes the row inherits, for its entity name, to the WindowArea
            // target.
            NotificationAlertManager.SendMany(
                tripRowModel
                    .GetInheritedNotes(false)
                    .Select(x => x.Id)
                    .ToList(),
                tripRowModel.EntityName,
                null,
                "WindowArea");
        }
        
        if (tripRowModels.Any())
        {
            // Reloads the inner rows list and raises change notifications for each derived total
            // on the trip model so bound totals refresh.
            TripAddEditViewModel.TripRowsInnerEditableListViewModel.ReloadModelsList(null);
            
            var innerViewModel = TripAddEditViewModel.TripRowsInnerEditableListViewModel;

            innerViewModel.FatherModel.NotifyPropertyChanged("TotalM3");
            innerViewModel.FatherModel.NotifyPropertyChanged("TotalUdc");
            innerViewModel.FatherModel.NotifyPropertyChanged("TotalDeposits");
            innerViewModel.FatherModel.NotifyPropertyChanged("TotalDestinations");
            innerViewModel.FatherModel.NotifyPropertyChanged("HasTripRows");
            innerViewModel.FatherModel.NotifyPropertyChanged("TheoricUdc");
        }
    }

    /// <summary>
    /// Shows the adapt dialog for one row. It returns null when the dialog closes without a choice,
    /// recalculates the row when AdaptToReality is chosen, and returns the row unchanged for any
    /// other option.
    /// </summary>
    public static async Task<TripRowModel> ShowAdaptToProductionBanner(TripRowAdaptQuantityToProductionItemViewModel item, TripRowModel tripRowModel, DynaWindow dynaWindow)
    {
        var adaptDialog = await DialogsManager.PromptTripRowAdaptQuantityToProductionDialog(
            item,
            dynaWindow ?? Application.Current.MainWindow as MetroWindow);

        if (!adaptDialog.HasValue)
        {
            return null;
        }
        
        if (adaptDialog == TripRowAdaptQuantityToProductionDialogOptions.AdaptToReality)
        {
            await _adaptToProduction(item, tripRowModel);
        }

        return tripRowModel;
    }

    /// <summary>
    /// The three lists are matched by index: items, rows and dialog results must share the same
    /// order and length. Returns null only when no entry got a choice. Otherwise every row is
    /// returned, and only those answered AdaptToReality are recalculated.
    /// </summary>
    public static async Task<List<TripRowModel>> ShowBulkAdaptToProductionBanner(
        List<TripRowAdaptQuantityToProductionItemViewModel> items, List<TripRowModel> tripRowModel, DynaWindow dynaWindow)
    {
        var adaptDialog = await DialogsManager.PromptTripRowAdaptQuantityToProductionDialog(
            new ObservableCollection<TripRowAdaptQuantityToProductionItemViewModel>(items),
            dynaWindow ?? Application.Current.MainWindow as MetroWindow);

        if (!adaptDialog.Any(x => x.HasValue))
        {
            return null;
        }

        List<TripRowModel> result = new();

        var itemsCount = items.Count;
        
        for (int i = 0; i < itemsCount; i++)
        {
            if (adaptDialog[i] == TripRowAdaptQuantityToProductionDialogOptions.AdaptToReality)
            {
                await _adaptToProduction(items[i], tripRowModel[i]);
            }

            result.Add(tripRowModel[i]);
        }

        return result;
    }
    
    /// <summary>
    /// Recalculates one row from production using the item's own context. It finds the locked,
    /// non-deleted production order row whose order id and row number match the delivery's sales
    /// order row.
    /// </summary>
    private static async Task _adaptToProduction(TripRowAdaptQuantityToProductionItemViewModel item, TripRowModel tripRowModel)
    {
        var delivery = await item.DbContext.Deliveries
            .Include("SalesOrderRow")
            .Where(x => x.Id == item.DeliveryModel.Entity.Id)
            .FirstAsync();
                    
        var productionOrderRow = item.DbContext.ProductionOrderRows.Where(x =>
                x.Order.IsLocked &&
                x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId &&
                x.RowNumber == delivery.SalesOrderRow.RowNumber &&
                !x.IsDeleted)
            .AsNoTracking()
            .FirstOrDefault();

        // Stock minus quality stock, truncated toward zero by the int cast: 120 minus 15.5 gives
        // 104.
        tripRowModel.Entity.ShippingQuantity = (int)(item.DeliveryModel.StockQuantity - item.QualityStock);

        // Counts pallets of that production row that have not left in an outbound transaction and
        // are neither deleted nor downloaded.
        tripRowModel.Entity.UdcNumber = item.DbContext.Pallets.Count(x =>
            x.ProductId == productionOrderRow.ProductId &&
            x.ProductionOrderRowId == productionOrderRow.Id &&
            x.OutboundProductTransactionRowId == null &&
            !x.IsDeleted && !x.HasBeenDownloaded);
                
        // Total cubic metres of the delivery, rounded to four decimals.
        tripRowModel.Entity.TruckloadM3 = Math.Round(
            DeliveryModel.GetTotalM3(delivery, item.DbContext), 4);
    }

    /// <summary>
    /// Returns an adapt item only when several conditions all hold. The banner setting must be on,
    /// and the delivery must have a sales order row. Another non-deleted delivery must exist on
    /// that row with no live product transaction rows. Its locked production order row must be
    /// closed, and the stored shipping quantity must differ from the model's stock quantity;
    /// otherwise it returns null.
    /// </summary>
    public static async Task<TripRowAdaptQuantityToProductionItemViewModel> GetTripRowAdaptQuantityToProductionItem(DeliveryModel deliveryModel, TripRowModel tripRowModel, ErpDatabaseContainer dbContext)
    {
        var adaptToProductionBanner = AppSettings.GetValue<bool>("Trips.TripsShowAdaptToProductionBanner");
        if (!adaptToProductionBanner)
        {
            return null;
        }
        
        // FirstAsync needs the delivery to exist in the database; the included SalesOrderRow feeds
        // the production lookup below.
        var delivery = await dbContext.Deliveries
            .Include("SalesOrderRow")
            .Where(x => x.Id == deliveryModel.Entity.Id)
            .FirstAsync();

        if (delivery.SalesOrderRowId.IsNullOrZero())
        {
            return null;
        }

        // Looks at other non-deleted deliveries on the same sales order row that have no
        // non-deleted product transaction rows.
        bool hasOtherDeliveryInTrip = await dbContext.Deliveries.AnyAsync(x =>
            x.SalesOrderRowId == delivery.SalesOrderRowId &&
            x.Id != deliveryModel.Entity.Id &&
            !x.ProductTransactionRows.Any(productTransactionRow =>
                !productTransactionRow.IsDeleted) &&
            !x.IsDeleted);

        if (!hasOtherDeliveryInTrip)
        {
            return null;
        }

        var productionOrderRow = dbContext.ProductionOrderRows.Where(x =>
                x.Order.IsLocked &&
                x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId &&
                x.RowNumber == delivery.SalesOrderRow.RowNumber &&
                !x.IsDeleted)
            .AsNoTracking()
            .FirstOrDefault();

        var stockQuantity = deliveryModel.StockQuantity;

        // Example: the production row is closed, the stored shipping quantity is 100 and the stock
        // quantity is 95, so an item is returned and the user is asked.
        if (productionOrderRow != null && productionOrderRow.IsClosed && delivery.ShippingQuantity != stockQuantity)
        {
            return new TripRowAdaptQuantityToProductionItemViewModel(
                deliveryModel,
                productionOrderRow, dbContext);
        }

        return null;
    }

    protected override void Dispose(bool disposing)
    {
        // The base class is disposed first. Then, once only, each panel's view model is disposed
        // and its field cleared, so a later read of the report or list rebuilds them.
        base.Dispose(disposing);

        if (!disposedValue)
        {
            if (disposing)
            {
                if (_deliveriesDynamicContent != null)
                {
                    (_deliveriesDynamicContent.DataContext as DeliveriesReportViewModel).Dispose();
                    _deliveriesDynamicContent = null;  
                }

                if (_tripAddDynamicContent != null)
                {
                    (TripAddDynamicContent.DataContext as TripAddViewModel).Dispose();
                    _tripAddDynamicContent = null;
                }

                if (_tripEditDynamicContent != null)
                {
                    (TripEditDynamicContent.DataContext as TripEditViewModel).Dispose();
                    _tripEditDynamicContent = null;
                }
                
                if (_tripsDynamicContent != null)
                {
                    (_tripsDynamicContent.DataContext as TripsViewListViewModel).Dispose();
                    _tripsDynamicContent = null;
                }
            }

            disposedValue = true;
        }
    }
}
