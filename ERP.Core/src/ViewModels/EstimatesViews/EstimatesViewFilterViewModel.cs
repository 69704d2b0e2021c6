/*
 * Filters the estimates list with a lazily built, cached list of FilterableViewField predicates
 * over EstimateItem. Text fields match MixedFilterString by substring, and each id field passes
 * every row while its nullable id is null. The state field is built from a combo box item name
 * read from the database, so it changes only when UpdateFilterableFields rebuilds it. When series
 * exist, one advanced field per series is added under the "Series" group. CleanUpProperties resets
 * all ids to null, which lifts every id filter.
 */
using ERP.Core.UserControls.DynaEstimates.Estimates;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Helpers;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.EstimatesViews
{
  public class EstimatesViewFilterViewModel : BaseViewFilterViewModel<EstimateItem>
  {
    #region Declarations
    /// <summary>
    /// Position 3 in this list is the state field that UpdateFilterableFields overwrites, so
    /// inserting a field before it would make that method replace the wrong entry.
    /// </summary>
    private List<FilterableViewField<EstimateItem>> _filterableFields;
    /// <summary>
    /// Created on first read of AdvancedFilter and reused after that.
    /// </summary>
    private UserControl _advancedFilter;

    /// <summary>
    /// A null id means no filter for that field. A value matches only rows whose matching id equals
    /// it.
    /// </summary>
    private int? _customerId;
    private int? _bomId;
    private int? _quoteManagementId;
    private int? _commercialId;
    private int? _salesAgentId;
    private int? _userId;
    #endregion
    #region Properties      
    public override List<FilterableViewField<EstimateItem>> FilterableFields
    {
      get
      {
        if (_filterableFields == null)
        {
          // The list is built once and cached; predicates read the filter properties when they
          // run, so changing a property needs no rebuild.
          _filterableFields = new List<FilterableViewField<EstimateItem>>() {
            new FilterableViewField<EstimateItem>(
              predicate: estimate => estimate.CustomerName1.Contains(MixedFilterString),
              fieldDisplayName: ERP.Core.Properties.Resources.Entities_Customer_Properties_Name1_Label),
                        new FilterableViewField<EstimateItem>(
              predicate: estimate => estimate.DestinationName1.Contains(MixedFilterString),
              fieldDisplayName: ERP.Core.Properties.Resources.ComboBoxes_SubjectTypes_Items_Destination),
                        new FilterableViewField<EstimateItem>(
              predicate: estimate => estimate.Quantity.ToString().Contains(MixedFilterString),
              fieldDisplayName: ERP.Core.Properties.Resources.Entities_Default_Properties_Quantity_Label),
              new FilterableViewField<EstimateItem>(
               predicate: _getQuoteWhereExpression(),
               fieldDisplayName: ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_State_Label),
            new FilterableViewField<EstimateItem>(
              predicate: estimate => SalesAgentId == null ||
              (SalesAgentId == null || (estimate.SalesAgentId == SalesAgentId || estimate.SalesAgent2Id == SalesAgentId)),
            fieldDisplayName: ERP.Core.Properties.Resources.Entities_Customer_Properties_SalesAgent_Label),
              new FilterableViewField<EstimateItem>(
                predicate: estimate => CommercialId == null ||
                 (CommercialId == null || (estimate.CommercialId == CommercialId || estimate.Commercial2Id == CommercialId || estimate.Commercial3Id == CommercialId)),
                fieldDisplayName: ERP.Core.Properties.Resources.Entities_Customer_Properties_Commercial_Label),
                  new FilterableViewField<EstimateItem>(
                predicate: estimate => BomId == null ||
                    (BomId != null && estimate.BomId == BomId),
                fieldDisplayName: ERP.Core.Properties.Resources.Boms_BomNotesSummary_Bom),
                    new FilterableViewField<EstimateItem>(
                predicate: estimate => CustomerId == null ||
                    (CustomerId != null && estimate.CustomerId == CustomerId),
                fieldDisplayName: ERP.Core.Properties.Resources.ComboBoxes_TransactionTypeAccountTypes_Items_Customer),
              new FilterableViewField<EstimateItem>(
                predicate: estimate => UserId == null ||
                    (UserId != null && estimate.UserId == UserId),
                fieldDisplayName: ERP.Core.Properties.Resources.Entities_Estimates_Properties_CreatorUser_Label)
          };
          // Añadimos los campos de entrada del filtro para las series
          if (SeriesHelpers.HasSeries)
          {
            // The callback runs once per series. Each series becomes one advanced field that shows
            // the series Description.
            SeriesHelpers.IterateSeries(series =>
            {
              // The series variable is captured, so each predicate compares against its own series
              // Id. Rows with a null SeriesId never match any series field.
              _filterableFields.Add(new FilterableViewField<EstimateItem>(
                predicate: item => item.SeriesId != null && item.SeriesId == series.Id,
                fieldDisplayName: series.Description,
                isAdvanced: true,
                group: "Series"
                ));
            });
          }
        }
        // Every read after the first returns the same cached list.
        return _filterableFields;
      }
    }
    public override UserControl AdvancedFilter
    {
      get
      {
        if (_advancedFilter == null)
        {
          // The control receives this instance.
          _advancedFilter = new EstimatesViewAdvancedFilter(this);
        }
        return _advancedFilter;
      }
    }

    /// <summary>
    /// The setter raises a change notification on every assignment, even when the value is
    /// unchanged. The same holds for the other id properties.
    /// </summary>
    public int? CustomerId
    {
      get { return _customerId; }
      set
      {
        _customerId = value;
        NotifyPropertyChanged("CustomerId");
      }
    }

    public int? BomId
    {
      get { return _bomId; }
      set
      {
        _bomId = value;
        NotifyPropertyChanged("BomId");
      }
    }
    public int? QuoteManagementId
    {
      get { return _quoteManagementId; }
      set
      {
        _quoteManagementId = value;
        NotifyPropertyChanged("QuoteManagementId");
      }
    }
    public int? CommercialId
    {
      get { return _commercialId; }
      set
      {
        _commercialId = value;
        NotifyPropertyChanged("CommercialId");
      }
    }
    public int? SalesAgentId
    {
      get { return _salesAgentId; }
      set
      {
        _salesAgentId = value;
        NotifyPropertyChanged("SalesAgentId");
      }
    }

    public int? UserId
    {
      get { return _userId; }
      set
      {
        _userId = value;
        NotifyPropertyChanged("UserId");
      }
    }
    #endregion
    #region Constructors
    /// <summary>
    /// The filter delegate goes unchanged to the base constructor.
    /// </summary>
    public EstimatesViewFilterViewModel(Func<Task> filter) : base(filter)
    {
    }
    #endregion
    #region Methods
    /// <summary>
    /// Nothing is set up here, because the filterable fields build themselves on first read.
    /// </summary>
    public override void InitializeViewModel()
    {
    }
    /// <summary>
    /// Call this after QuoteManagementId changes. Otherwise the state field keeps the predicate
    /// resolved the last time it was built.
    /// </summary>
    public override void UpdateFilterableFields()
    {
      // The state expression is rebuilt here because it is resolved from the database once, at the
      // time it is built.
      FilterableFields[3].Predicate = _getQuoteWhereExpression();
    }

    /// <summary>
    /// A single database query runs each time this method builds the predicate. The predicate
    /// itself does not query.
    /// </summary>
    private Expression<Func<EstimateItem, bool>> _getQuoteWhereExpression()
    {
      // QuoteManagementId points to a combo box item whose Name picks the filter; a null id, a
      // deleted item or any other name matches all estimates.
      switch (DbContext.ComboBoxItems.Where(x => x.Id == QuoteManagementId && !x.IsDeleted).Select(x => x.Name).FirstOrDefault())
      {
        // Names are compared exactly. For example, an item named "InQuotation" keeps only
        // estimates whose IsInQuote is true.
        case "InQuotation":
          return estimate => estimate.IsInQuote;
        case "NotInQuotation":
          return estimate => !estimate.IsInQuote;
        default:
          // A null name from FirstOrDefault also reaches this branch, so the state field then
          // passes every estimate.
          return estimate => true;
      }
    }

    public override void CleanUpProperties()
    {
      // The base reset runs first, then the estimate-specific ids are cleared.
      base.CleanUpProperties();
      // Every id filter goes back to null, which the predicates treat as no filter.
      CustomerId = null;
      BomId = null;
      // Clearing QuoteManagementId does not update the state predicate until
      // UpdateFilterableFields runs again.
      QuoteManagementId = null;
      CommercialId = null;
      SalesAgentId = null;
      UserId = null;
    }
    #endregion
  }
}
