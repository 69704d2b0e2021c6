/*
 * Filter state lives in six nullable fields and five selection or search view models created on
 * first use, and GetCustomQuery reads all of them at the moment it is called. Each filter that
 * holds a value becomes text substituted for a matching SET placeholder in the given query, while
 * a null, zero or empty filter leaves its placeholder as it stands. The query text must therefore
 * contain each placeholder exactly as written here, such as SET @CustomerId = NULL, or that filter
 * has no effect. Filters changed after a call only affect the next call.
 */
using System;
using System.Linq;
using ERP.Core.Properties;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.PaperTypes;
using ERP.Domain.Utilities.MathExtensions;
using System.Text;
using System.Globalization;

namespace ERP.Core.ViewModels.ProductionOrderRowsReports;

/// <summary>
/// Report filtered by customer, production order row, order and production dates, and theoretical
/// and DrCorr flute and paper types, applied by rewriting the report's query text.
/// </summary>
public class ProductionOrderRowsPaperFinalReportViewModel : BaseDynaReportViewModel
{
    #region Fields

    /// <summary>
    /// Each view model below is built on the first read of its property and then reused, so
    /// selections made in it persist between calls to GetCustomQuery.
    /// </summary>
    private CustomersDynaSearchListViewModel _customersSearchListViewModel;
    private FluteDefinitionSelectionViewModel _theoricalFluteDefinitionSelectionViewModel;
    private FluteDefinitionSelectionViewModel _drCorrFluteDefinitionSelectionViewModel;
    private PaperTypeSelectionViewModel _theoricalPaperTypeSelectionViewModel;
    private PaperTypeSelectionViewModel _drCorrPaperTypeSelectionViewModel;
    private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

    /// <summary>
    /// The production range is kept in _productionOrder* fields but exposed as the ProductionDate*
    /// properties.
    /// </summary>
    private DateTime? _orderStartDate;
    private DateTime? _orderEndDate;
    private DateTime? _productionOrderStartDate;
    private DateTime? _productionOrderEndDate;
    /// <summary>
    /// Null or zero in either id means the report is not filtered by it.
    /// </summary>
    private int? _customerId;
    private int? _productionOrderRowId;

    #endregion

    #region Properties

    public CustomersDynaSearchListViewModel CustomersSearchListViewModel
    {
        get
        {
            if (_customersSearchListViewModel is null)
            {
                _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                // Adding is disabled only for the customer search; the production order row search
                // keeps its default.
                _customersSearchListViewModel.CanAddPermission = false;
            }

            return _customersSearchListViewModel;
        }
    }

    public FluteDefinitionSelectionViewModel TheoricalFluteDefinitionSelectionViewModel
    {
        get
        {
            if (_theoricalFluteDefinitionSelectionViewModel is null)
            {
                _theoricalFluteDefinitionSelectionViewModel = new FluteDefinitionSelectionViewModel(
                    Resources.Views_MainWindow_Menu_Items_FluteDefinitions_Text);
            }

            return _theoricalFluteDefinitionSelectionViewModel;
        }
    }

    public FluteDefinitionSelectionViewModel DrCorrFluteDefinitionSelectionViewModel
    {
        get
        {
            if (_drCorrFluteDefinitionSelectionViewModel is null)
            {
                // Both flute selectors share one title resource, while the two paper type
                // selectors get different titles.
                _drCorrFluteDefinitionSelectionViewModel = new FluteDefinitionSelectionViewModel(
                    Resources.Views_MainWindow_Menu_Items_FluteDefinitions_Text);
            }

            return _drCorrFluteDefinitionSelectionViewModel;
        }
    }

    public PaperTypeSelectionViewModel TheoricalPaperTypeSelectionViewModel
    {
        get
        {
            if (_theoricalPaperTypeSelectionViewModel is null)
            {
                // The theoretical paper types use their own label, unlike the DrCorr paper types,
                // which reuse the menu title.
                _theoricalPaperTypeSelectionViewModel = new PaperTypeSelectionViewModel(
                    Resources.ProductionOrderRowFinals_TheoricalPaperTypes_Label);
            }

            return _theoricalPaperTypeSelectionViewModel;
        }
    }

    public PaperTypeSelectionViewModel DrCorrPaperTypeSelectionViewModel
    {
        get
        {
            if (_drCorrPaperTypeSelectionViewModel is null)
            {
                _drCorrPaperTypeSelectionViewModel = new PaperTypeSelectionViewModel(
                    Resources.Views_MainWindow_Menu_Items_PaperTypes_Text);
            }

            return _drCorrPaperTypeSelectionViewModel;
        }
    }

    public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
    {
        get
        {
            if (_productionOrderRowsSearchListViewModel is null)
            {
                _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
            }

            return _productionOrderRowsSearchListViewModel;
        }
    }

    public DateTime? OrderStartDate
    {
        get => _orderStartDate;

        set
        {
            // A start later than the current end is stored as null instead of being rejected. The
            // same holds for each of the other three date setters.
            _orderStartDate = value is not null && (OrderEndDate is null || value <= OrderEndDate) ? value : null;
            NotifyPropertyChanged(nameof(OrderStartDate));
        }
    }

    public DateTime? OrderEndDate
    {
        get => _orderEndDate;

        set
        {
            // With the start on day 10 and the end on day 20, setting the end to day 5 stores
            // null, leaving only the lower bound. To move a range earlier, set the start first; to
            // move it later, set the end first.
            _orderEndDate = value is not null && (OrderStartDate is null || value >= OrderStartDate) ? value : null;
            NotifyPropertyChanged(nameof(OrderEndDate));
        }
    }

    public DateTime? ProductionDateStartDate
    {
        get => _productionOrderStartDate;

        set
        {
            // These two setters check against each other through the properties, just as the order
            // date pair does.
            _productionOrderStartDate = value is not null && (ProductionDateEndDate is null || value <= ProductionDateEndDate) ? value : null;
            NotifyPropertyChanged(nameof(ProductionDateStartDate));
        }
    }

    public DateTime? ProductionDateEndDate
    {
        get => _productionOrderEndDate;

        set
        {
            _productionOrderEndDate = value is not null && (ProductionDateStartDate is null || value >= ProductionDateStartDate) ? value : null;
            NotifyPropertyChanged(nameof(ProductionDateEndDate));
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

    public int? ProductionOrderRowId
    {
        get => _productionOrderRowId;

        set
        {
            _productionOrderRowId = value;
            NotifyPropertyChanged(nameof(ProductionOrderRowId));
        }
    }

    #endregion

    public ProductionOrderRowsPaperFinalReportViewModel(string dynareportName) : base(dynareportName)
    {
    }

    /// <summary>
    /// Every Replace works on the whole text built so far, so the order of the filter blocks does
    /// not change the result.
    /// </summary>
    public override string GetCustomQuery(string query)
    {
        StringBuilder modifiedCustomQuery = new StringBuilder();
        // AppendLine adds a line terminator, so the returned text always ends with one more
        // newline than the input.
        modifiedCustomQuery.AppendLine(query);

        // Zero is treated like null, so id 0 never filters.
        if (!CustomerId.IsNullOrZero())
        {
            // For example, customer 42 turns the placeholder into SET @CustomerId = 42.
            modifiedCustomQuery.Replace("SET @CustomerId = NULL", string.Format("SET @CustomerId = {0}", CustomerId));
        }

        if (!ProductionOrderRowId.IsNullOrZero())
        {
            // Replace affects every occurrence of the placeholder, not only the first.
            modifiedCustomQuery.Replace("SET @ProductionOrderRowId = NULL", string.Format("SET @ProductionOrderRowId = {0}", ProductionOrderRowId));
        }

        if (ProductionDateStartDate != null)
        {
            // The date is written in invariant ISO 8601 form, time part included, so its text does
            // not depend on the current culture. SQL has to parse that form.
            modifiedCustomQuery.Replace("SET @EndDateFrom = NULL", string.Format(CultureInfo.InvariantCulture, "SET @EndDateFrom = '{0:yyyy-MM-ddTHH:mm:ss}'", ProductionDateStartDate));
        }

        // The production range fills @EndDateFrom and @EndDateTo, so production dates map to
        // variables named EndDate in the query.
        if (ProductionDateEndDate != null)
        {
            modifiedCustomQuery.Replace("SET @EndDateTo = NULL", string.Format(CultureInfo.InvariantCulture, "SET @EndDateTo = '{0:yyyy-MM-ddTHH:mm:ss}'", ProductionDateEndDate));
        }

        // Each bound is replaced independently, so setting only one bound gives an open-ended
        // range.
        if (OrderStartDate != null)
        {
            modifiedCustomQuery.Replace("SET @OrderDateFrom = NULL", string.Format(CultureInfo.InvariantCulture, "SET @OrderDateFrom = '{0:yyyy-MM-ddTHH:mm:ss}'", OrderStartDate));
        }

        if (OrderEndDate != null)
        {
            modifiedCustomQuery.Replace("SET @OrderDateTo = NULL", string.Format(CultureInfo.InvariantCulture, "SET @OrderDateTo = '{0:yyyy-MM-ddTHH:mm:ss}'", OrderEndDate));
        }

        // Ids are sent as one semicolon-separated string, for example ids 3, 7 and 12 give
        // '3;7;12'. The query must split on ";". An empty selection keeps the '' placeholder.
        if (TheoricalFluteDefinitionSelectionViewModel.SelectedIds.Any())
        {
            string fluteDefinitionIds = string.Join(";", TheoricalFluteDefinitionSelectionViewModel.SelectedIds);
            modifiedCustomQuery
                .Replace("SET @TheoricalFluteDefinitionIds = ''", "SET @TheoricalFluteDefinitionIds = '" + fluteDefinitionIds + "'");
        }

        // Replace looks for the exact '' form, so a placeholder that already holds a value in the
        // query is left as it is.
        if (DrCorrFluteDefinitionSelectionViewModel.SelectedIds.Any())
        {
            string fluteDefinitionIds = string.Join(";", DrCorrFluteDefinitionSelectionViewModel.SelectedIds);
            modifiedCustomQuery
                .Replace("SET @DrCorrFluteDefinitionIds = ''", "SET @DrCorrFluteDefinitionIds = '" + fluteDefinitionIds + "'");
        }

        // Paper type ids are joined the same way as the flute ids, with ";" between them.
        if (TheoricalPaperTypeSelectionViewModel.SelectedIds.Any())
        {
            string paperTypeIds = string.Join(";", TheoricalPaperTypeSelectionViewModel.SelectedIds);
            modifiedCustomQuery.Replace("SET @TheoricalPaperTypeIds = ''", "SET @TheoricalPaperTypeIds = '" + paperTypeIds + "'");
        }

        // The DrCorr selections fill separate variables from the theoretical ones, so both sets
        // can be filtered at the same time.
        if (DrCorrPaperTypeSelectionViewModel.SelectedIds.Any())
        {
            string paperTypeIds = string.Join(";", DrCorrPaperTypeSelectionViewModel.SelectedIds);
            modifiedCustomQuery.Replace("SET @DrCorrPaperTypeIds = ''", "SET @DrCorrPaperTypeIds = '" + paperTypeIds + "'");
        }

        // Placeholders that no filter matched stay in the returned text with their NULL or ''
        // defaults.
        return modifiedCustomQuery.ToString();
    }

    /// <summary>
    /// Any combination of filters is accepted, including none, since each unset filter simply
    /// leaves its placeholder unchanged.
    /// </summary>
    public override bool ValidateFilter() => true;
}
