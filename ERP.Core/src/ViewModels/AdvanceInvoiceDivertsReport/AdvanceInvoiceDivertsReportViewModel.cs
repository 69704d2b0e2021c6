/*
 * Loads advance-invoice movement rows from the database using the date, free-text, customer,
 * sales-order-row and balance filters, and groups them per advance invoice row into
 * AdvanceInvoiceItem objects that the list shows and the user can select. GetQueryResults opens a
 * database context, calls _getAdvanceInvoiceDivertsQueryResult and then groups the rows on a
 * worker thread. Each item calls back when its selection changes, so the credit-note command
 * re-evaluates whether it can run. GenerateCreditNotes sets IsLoading, shows a progress dialog and
 * creates one credit note per selected item with a positive balance, all through one shared
 * context, then rebuilds the report. ClearFilters resets the filters, the selection and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.UserControls.AdvanceInvoiceDivertsReport;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports.AdvanceInvoiceDivertsReport;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductTransactionStatusManagement;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Utilities.Dictionary;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.AdvanceInvoiceDivertsReport;

public class AdvanceInvoiceDivertsReportViewModel : BaseUtilityDynaReportViewModel<AdvanceInvoiceItem>
{
    #region Fields

    private DelegateCommand _generateCreditNotesCommand;
    private UserControl _actions;
    private CustomersDynaSearchListViewModel _customersSearchListViewModel;
    private SalesOrderRowsDynaSearchListViewModel _salesOrderRowsSearchListViewModel;
    /// <summary>
    /// Lazily built with two entries keyed by wrapped booleans: false maps to the show-only-open
    /// label and true to the show-all label.
    /// </summary>
    private Dictionary<KeyWrapper<bool>, string> _stateComboItems;

    private string _mixedFilterString;
    private DateTime? _startDate;
    private DateTime? _endDate;
    private int? _customerId;
    private int? _salesOrderRowId;
    private bool _isBalanceZero;

    #endregion

    #region Properties

    /// <summary>
    /// Created on first access; execution ignores the command parameter, and CanExecute is decided
    /// by CanGenerateCreditNotes.
    /// </summary>
    public DelegateCommand GenerateCreditNotesCommand =>
        _generateCreditNotesCommand ??= new DelegateCommand(param => GenerateCreditNotes(),
            param => CanGenerateCreditNotes());

    public override UserControl Actions
        => _actions ??= new AdvanceInvoiceDivertsReportSelectableActions();

    public CustomersDynaSearchListViewModel CustomersSearchListViewModel
    {
        get
        {
            if (_customersSearchListViewModel is null)
            {
                // Built once against the hosting Window, with adding new customers turned off so
                // the control is used only for picking.
                _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                _customersSearchListViewModel.CanAddPermission = false;
            }

            return _customersSearchListViewModel;
        }
    }

    public SalesOrderRowsDynaSearchListViewModel SalesOrderRowsSearchListViewModel
    {
        get
        {
            if (_salesOrderRowsSearchListViewModel is null)
            {
                // Built once like the customer search list, also with adding turned off.
                _salesOrderRowsSearchListViewModel = new SalesOrderRowsDynaSearchListViewModel(Window);
                _salesOrderRowsSearchListViewModel.CanAddPermission = false;
            }

            return _salesOrderRowsSearchListViewModel;
        }
    }

    public Dictionary<KeyWrapper<bool>, string> StateComboItems
    {
        get
        {
            if (_stateComboItems is null)
            {
                _stateComboItems = new Dictionary<KeyWrapper<bool>, string>();
                _stateComboItems.Add(new KeyWrapper<bool>(false),
                    Resources.Entities_ProductionOrderRow_Properties_ShowOnlyOpen_Label);
                _stateComboItems.Add(new KeyWrapper<bool>(true),
                    Resources.Entities_Drivers_Properties_ShowAll_Label);
            }

            return _stateComboItems;
        }
    }

    public string MixedFilterString
    {
        get => _mixedFilterString;

        set
        {
            _mixedFilterString = value;
            NotifyPropertyChanged(nameof(MixedFilterString));
        }
    }

    public DateTime? StartDate
    {
        get => _startDate;

        set
        {
            // A start date is kept only if it is not after EndDate; otherwise the field becomes
            // null instead of keeping its old value. For example, with EndDate on day 10, setting
            // day 12 leaves StartDate null.
            _startDate = value is not null && (EndDate is null || value <= EndDate) ? value : null;
            NotifyPropertyChanged(nameof(StartDate));
        }
    }

    public DateTime? EndDate
    {
        get => _endDate;

        set
        {
            // Mirror of StartDate: an end date earlier than StartDate is replaced by null.
            _endDate = value is not null && (StartDate is null || value >= StartDate) ? value : null;
            NotifyPropertyChanged(nameof(EndDate));
        }
    }

    public int? CustomerId
    {
        get => _customerId;

        set
        {
            _customerId = value;
            NotifyPropertyChanged(nameof(CustomerId));
        }
    }

    public int? SalesOrderRowId
    {
        get => _salesOrderRowId;

        set
        {
            _salesOrderRowId = value;
            NotifyPropertyChanged(nameof(SalesOrderRowId));
        }
    }

    public bool IsBalanceZero
    {
        get => _isBalanceZero;

        set
        {
            _isBalanceZero = value;
            NotifyPropertyChanged(nameof(IsBalanceZero));
        }
    }

    /// <summary>
    /// Tri-state header value: true when every item is selected (also when Items is empty), false
    /// when none is selected, and null for a mixed selection.
    /// </summary>
    public bool? AreAllItemsSelected
    {
        get
        {
            if (Items.All(x => x.IsSelected))
            {
                return true;
            }

            return Items.All(x => !x.IsSelected) ? false : null;
        }

        set
        {
            // A null value leaves every item unchanged but still raises the notification; true or
            // false sets every item, and each item's setter fires its own callback.
            if (value.HasValue)
            {
                foreach (AdvanceInvoiceItem item in Items)
                {
                    item.IsSelected = value.Value;
                }
            }

            NotifyPropertyChanged(nameof(AreAllItemsSelected));
        }
    }

    #endregion

    public AdvanceInvoiceDivertsReportViewModel()
    {
        // The export view model gets the same Items collection, so it exports whatever the report
        // currently holds.
        BaseViewExportViewModel = new AdvanceInvoiceDivertsExportViewModel(Items);
    }

    public override void Undock(object param)
    {
        // Hosts a new report control in a separate child window that opens maximized, with
        // content-driven sizing turned off.
        var dynaWindow = new Child(ContentPresenterTemplate
            .BuildContentPresenterTemplate(new ERP.Core.UserControls.AdvanceInvoiceDivertsReport.AdvanceInvoiceDivertsReport()))
        {
            WindowState = System.Windows.WindowState.Maximized,
            SizeToContent = System.Windows.SizeToContent.Manual
        };
        WindowsManager.OpenWindow(dynaWindow, "Views.MainWindow.Menu.Items.AdvanceInvoiceDivertsReport.Text");
    }

    public override UserControl GetDynamicList()
    {
        return new AdvanceInvoiceDivertsReportList();
    }

    public override async Task<List<AdvanceInvoiceItem>> GetQueryResults(CancellationToken cancellationToken)
    {
        List<AdvanceInvoiceItem> advanceInvoiceItems = new List<AdvanceInvoiceItem>();

        // The context is disposed only after both the query and the grouping have finished,
        // because both awaits sit inside the using block.
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager
            .ConnectionStringsManager.SelectedConnectionString))
        {
            List<GetAdvanceInvoiceDivertsStatusResult> getAdvanceInvoiceDivertsStatusResults =
                await _getAdvanceInvoiceDivertsQueryResult(dbContext, cancellationToken);

            await Task.Run(() =>
            {
                // One item per AdvanceInvoiceRowId. Each group must contain a row whose Type is
                // "AdvanceInvoice", because First throws when none matches. Movements keeps every
                // row of the group, the advance invoice row included, sorted by DocumentDate.
                foreach (var x in getAdvanceInvoiceDivertsStatusResults.GroupBy(x => x.AdvanceInvoiceRowId))
                {
                    AdvanceInvoiceItem advanceInvoiceItem = new AdvanceInvoiceItem
                    {
                        AdvanceInvoice = x.Where(x => x.Type == "AdvanceInvoice").First(),
                        Movements = x.OrderBy(x => x.DocumentDate).ToList(),
                        IsSelectedCallback = () => GenerateCreditNotesCommand.RaiseCanExecuteChanged()
                    };
                    advanceInvoiceItems.Add(advanceInvoiceItem);
                }
            });
        }
        // Refreshes the command once the new list exists, since the items it depends on have
        // changed.
        GenerateCreditNotesCommand.RaiseCanExecuteChanged();
        return advanceInvoiceItems;
    }

    public async Task<List<GetAdvanceInvoiceDivertsStatusResult>> _getAdvanceInvoiceDivertsQueryResult(
        ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
    {
        // The filter properties are read when the call is made, so values changed during a load
        // apply only to the next load.
        var getAdvanceInvoiceDivertsStatusResults = await dbContext.GetAdvanceInvoiceDivertsStatusAsync(StartDate,
            EndDate, MixedFilterString, CustomerId, SalesOrderRowId, IsBalanceZero);

        return getAdvanceInvoiceDivertsStatusResults;
    }

    public override async Task InitializeViewModel()
    {
    }

    public override Task OnCompleted()
    {
        // After a load completes, refreshes the header checkbox state and the command, which both
        // depend on the new Items.
        Dispatcher.CurrentDispatcher.Invoke(() =>
        {
            NotifyPropertyChanged(nameof(AreAllItemsSelected));
            GenerateCreditNotesCommand.RaiseCanExecuteChanged();
        });

        return base.OnCompleted();
    }

    public override bool ValidateFilter() => true;

    /// <summary>
    /// Returns false while loading. Otherwise it returns true only if some selected item has a
    /// balance above zero. For example, two selected items with balances 0 and -5 give false.
    /// </summary>
    private bool CanGenerateCreditNotes()
    {
        if (IsLoading)
        {
            return false;
        }

        if (Items.Any(x => x.IsSelected))
        {
            return Items.Any(x => x.IsSelected && x.Balance > 0);
        }

        return false;
    }

    private async Task GenerateCreditNotes()
    {
        // Setting IsLoading first makes CanGenerateCreditNotes return false, so the command cannot
        // start again while it is running.
        Dispatcher.CurrentDispatcher.Invoke(() =>
        {
            IsLoading = true;
            GenerateCreditNotesCommand.RaiseCanExecuteChanged();
        });

        var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow,
                string.Empty, string.Empty);

        try
        {
            loader.SetIndeterminate();

            await Task.Delay(200);

            // Same filter as CanGenerateCreditNotes: only selected items with a positive balance
            // are sent, each one by its advance invoice row.
            List<GetAdvanceInvoiceDivertsStatusResult> selectedItems = Items.Where(x => x.IsSelected && x.Balance > 0)
                                                                            .Select(x => x.AdvanceInvoice)
                                                                            .ToList();

            await _generateCreditNotes(selectedItems);
        }
        finally
        {
            // In the finally block, so the dialog closes and IsLoading is reset even if
            // credit-note creation throws.
            await loader.CloseAsync();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
                GenerateCreditNotesCommand.RaiseCanExecuteChanged();
            });
        }
    }

    /// <summary>
    /// One context is shared by every creation call, and each call runs on a worker thread. A
    /// result of -1 ends the method at once: the remaining items are skipped and the report is not
    /// rebuilt.
    /// </summary>
    private async Task _generateCreditNotes(List<GetAdvanceInvoiceDivertsStatusResult> selectedItems)
    {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

        foreach (var item in selectedItems)
        {
            var result = await Task.Run(() => Models.DynaOutboundProductTransactionRowModel
                .CreateOrUpdateAdvanceInvoiceCreditNote(null, false, dbContext, item.AdvanceInvoiceRowId));

            if (result == -1)
            {
                return;
            }
        }

        // Reloads the report so that balances reflect the credit notes just created.
        await BuildReport();
    }

    #region ClearFilters

    public async Task ClearFilters()
    {
        // Assigning null always stores null through the date setters' checks, so the order of the
        // two date resets does not matter. IsBalanceZero keeps its value.
        MixedFilterString = null;
        StartDate = null;
        EndDate = null;
        CustomerId = null;
        SalesOrderRowId = null;
        // Deselects every item before the list is cleared; each item's callback fires on the way.
        AreAllItemsSelected = false;

        Items.Clear();

        // Drops the displayed list control as well as the data, so the view shows no stale rows.
        DynamicList = null;

        if (IsLoading)
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
            });
        }

        ExportExcelCommand.RaiseCanExecuteChanged();
        GenerateCreditNotesCommand.RaiseCanExecuteChanged();
    }

    #endregion
}

/// <summary>
/// One advance invoice row together with all of its movements, as built by GetQueryResults.
/// </summary>
public class AdvanceInvoiceItem : BaseViewItem
{
    private bool _isSelected;

    public GetAdvanceInvoiceDivertsStatusResult AdvanceInvoice { get; set; }

    public List<GetAdvanceInvoiceDivertsStatusResult> Movements { get; set; }

    /// <summary>
    /// Sum of every movement amount, or 0 when there are none. For example, an advance of 1000 and
    /// a movement of -400 give 600.
    /// </summary>
    public decimal Balance => Movements.Select(x => x.Amount).DefaultIfEmpty(0).Sum();

    /// <summary>
    /// Percentage of the advance amount already used, with 100 returned when the amount is 0 to
    /// avoid dividing by zero. For example, (1000 - 600) * 100 / 1000 gives 40.
    /// </summary>
    public decimal CurrentProgress => AdvanceInvoice.Amount is 0 ? 100 : (AdvanceInvoice.Amount - Balance) * 100 / AdvanceInvoice.Amount;

    /// <summary>
    /// At or above 100 gives level 1, 80 up to 100 gives 2, 50 up to 80 gives 3, and anything lower
    /// gives 4, so 40 maps to 4.
    /// </summary>
    public int ProgressLevel => CurrentProgress >= 100 ? 1 : 
                                CurrentProgress >= 80  ? 2 : 
                                CurrentProgress >= 50  ? 3 : 4;
    public Action IsSelectedCallback { get; set; }

    public override bool IsSelected 
    { 
        get => _isSelected; 
        set 
        { 
            // The callback runs on every assignment, even when the value is unchanged, and before
            // the property notification.
            _isSelected = value;
            
            if(IsSelectedCallback is not null)
            {
                IsSelectedCallback();
            }

            NotifyPropertyChanged(nameof(IsSelected));
        } 
    }
}
