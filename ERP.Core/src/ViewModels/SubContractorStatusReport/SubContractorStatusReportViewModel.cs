/*
 * Runs the subcontractor status query with the filter values held here and wraps each result row
 * in an item that also receives a movement loader. The six filter properties are plain bindable
 * values, except that the two dates refuse to form an inverted range. Results are read with a
 * short-lived database context that is disposed as soon as the items are built. Movements are read
 * later through the static loader, which opens its own context, so they never depend on the
 * context used for the main query. The export view model works on the same Items collection that
 * the query fills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.SubContractorStatusReport;
using ERP.Core.ViewModels.ProductTransactionStatusManagement;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.SubContractorStatusReport;

/// <summary>
/// The subcontractors' status report: the state of each subcontracted purchase order row in a
/// period (sent, returned, wasted, pending), for a supplier, product, order or row, with each
/// row's movements loaded when its details are opened, and their export.
/// </summary>
public class SubContractorStatusReportViewModel : BaseUtilityDynaReportViewModel<SubContractorPurchaseOrderRowStatusItem>
{
    private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
    private DateTime? _startDate;
    private DateTime? _endDate;
    private int? _supplierId;
    private int? _productId;
    private int? _purchaseOrderId;
    private int? _purchaseOrderRowId;
    private SubContractorPurchaseOrderRowStatusItem _selectedModel;

    public SubContractorStatusReportViewModel()
    {
        // The export view model is handed the same Items collection that the query results are
        // loaded into, so it works on whatever rows the list currently shows.
        BaseViewExportViewModel = new SubContractorPurchaseOrderRowStatusExportViewModel(Items);
    }

    /// <summary>
    /// The supplier search list is created the first time it is read and then reused, and it is
    /// built with the current Window.
    /// </summary>
    public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel => _suppliersSearchListViewModel ??= new SuppliersDynaSearchListViewModel(Window);

    public DateTime? StartDate
    {
        get => _startDate;
        set
        {
            // A start date later than EndDate is not kept: the field becomes null instead of
            // holding the old value. For example, with EndDate at 10 March, setting 15 March
            // leaves StartDate null.
            _startDate = value is not null && (EndDate is null || value <= EndDate) ? value : null;
            NotifyPropertyChanged(nameof(StartDate));
        }
    }

    public DateTime? EndDate
    {
        get => _endDate;
        set
        {
            // This mirrors StartDate: an end date earlier than StartDate clears the field to null,
            // and null is always accepted.
            _endDate = value is not null && (StartDate is null || value >= StartDate) ? value : null;
            NotifyPropertyChanged(nameof(EndDate));
        }
    }

    public int? SupplierId
    {
        get => _supplierId;
        set
        {
            _supplierId = value;
            NotifyPropertyChanged(nameof(SupplierId));
        }
    }

    public int? ProductId
    {
        get => _productId;
        set
        {
            _productId = value;
            NotifyPropertyChanged(nameof(ProductId));
        }
    }

    public int? PurchaseOrderId
    {
        get => _purchaseOrderId;
        set
        {
            _purchaseOrderId = value;
            NotifyPropertyChanged(nameof(PurchaseOrderId));
        }
    }

    public int? PurchaseOrderRowId
    {
        get => _purchaseOrderRowId;
        set
        {
            _purchaseOrderRowId = value;
            NotifyPropertyChanged(nameof(PurchaseOrderRowId));
        }
    }

    /// <summary>
    /// The list's rows and the one picked in it, under the names the list binds.
    /// </summary>
    public ObservableCollection<SubContractorPurchaseOrderRowStatusItem> ModelsList => Items;

    public SubContractorPurchaseOrderRowStatusItem SelectedModel
    {
        get => _selectedModel;
        set
        {
            _selectedModel = value;
            NotifyPropertyChanged(nameof(SelectedModel));
        }
    }

    public override UserControl GetDynamicList() => new SubContractorStatusReportList { DataContext = this };

    public override async Task<List<SubContractorPurchaseOrderRowStatusItem>> GetQueryResults(CancellationToken cancellationToken)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            // All six filter values are passed as they are, nulls included, in the order that the
            // context method declares them.
            var results = await dbContext.GetSubContractorPurchaseOrderRowsStatusAsync(StartDate, EndDate, SupplierId, ProductId, PurchaseOrderId, PurchaseOrderRowId);
            // Select and ToList run inside the using block, so every item is built before the
            // context is disposed. Each item gets the static LoadMovements rather than this
            // context.
            return results.Select(x => new SubContractorPurchaseOrderRowStatusItem(x, LoadMovements)).ToList();
        }
    }

    /// <summary>
    /// The movements of one purchase order row, read when its details are opened.
    /// </summary>
    private static ObservableCollection<GetSubContractorPurchaseOrderRowStatusRowDetailResult> LoadMovements(int purchaseOrderRowId)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            // Task.Run starts the async detail query on a pool thread, and .Result blocks until it
            // ends. The method therefore returns a filled collection synchronously, and the
            // context stays open for the whole read.
            return new ObservableCollection<GetSubContractorPurchaseOrderRowStatusRowDetailResult>(Task.Run(() => dbContext.GetSubContractorPurchaseOrderRowStatusRowDetailAsync(purchaseOrderRowId)).Result);
        }
    }

    /// <summary>
    /// No setup is needed here, so all filters start out null.
    /// </summary>
    public override async Task InitializeViewModel()
    {
    }

    /// <summary>
    /// Every filter combination is accepted, including the one where all filters are empty.
    /// </summary>
    public override bool ValidateFilter() => true;
}
