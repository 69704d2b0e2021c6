/*
 * Builds the set of toggleable filters for a grid of lite order rows and holds the criteria those
 * filters read. The FilterableFields getter creates an ordered list of predicate entries over
 * LiteOrderRowItem once. Most entries capture this view model, so they read the current property
 * values each time they are evaluated. Extra entries are added by installation type and by
 * configured series. Entries whose branch is fixed when built (closed state, dimensions, shipping
 * dates, delivery timing) are replaced by position in UpdateFilterableFields, so the list order is
 * part of the contract. Two handlers keep pairs of entries mutually exclusive, and
 * CleanUpProperties returns the criteria to their defaults.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.LiteOrders;
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.SalesAgents;
using ERP.Database.Views;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels
{
  /// <summary>
  /// The refresh callback goes to the base class. The advanced filter control is constructed with
  /// this instance, and the selection view models below feed the flute, sales agent and commercial
  /// entries.
  /// </summary>
  public class LiteOrderRowsViewFilterViewModel : BaseViewFilterViewModel<LiteOrderRowItem>
  {
    /// <summary>
    /// Cache for FilterableFields. It is null until the first read. After that, the same list
    /// instance is returned and UpdateFilterableFields edits its entries in place.
    /// </summary>
    private List<FilterableViewField<LiteOrderRowItem>> _filterableFields = null;
    /// <summary>
    /// Entries that test an optional criterion by equality, such as PalletTypeId, ColorId, VatId,
    /// BusinessUnitId and ProductionOrderRowRoutingsModeId, match every row while that criterion is
    /// null. The flute, sales agent and commercial entries match every row while nothing is
    /// selected; otherwise a row passes if any of its agent or commercial ids is selected. Both
    /// should-sync entries treat a null ProductionOrderRowShouldSync as false, so such rows pass
    /// neither of them.
    /// </summary>
    public override List<FilterableViewField<LiteOrderRowItem>> FilterableFields
    {
      get
      {
        // The list is built only on the first read. Predicates that name a property of this view
        // model, such as MixedFilterString or CustomerId, read it at evaluation, so a new value
        // needs no rebuild. The closed-state, shipping-date and delivery-timing helpers choose
        // their branch from the values present when they are called.
        if(_filterableFields is null)
        {
          int sheetsOrderTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Sheets");
          int boxesOrderTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");

          // Positions in this literal matter. UpdateFilterableFields uses indexes 8, 18, 19, 20,
          // 21 and 25, and the exclusivity handlers use 18, 19, 36 and 37. Inserting, removing or
          // reordering any entry up to index 37 means updating those numbers. Some entries take a
          // condition delegate in addition to the row predicate; others are built from a single
          // expression.
          _filterableFields = new List<FilterableViewField<LiteOrderRowItem>>
          {
            new FilterableViewField<LiteOrderRowItem>(() => !string.IsNullOrEmpty(MixedFilterString), OrderRow => OrderRow.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), true),
            new FilterableViewField<LiteOrderRowItem>(() => !string.IsNullOrEmpty(MixedFilterString), OrderRow => OrderRow.CustomerName1.Contains(MixedFilterString) || OrderRow.CustomerName2.Contains(MixedFilterString) || OrderRow.CustomerName3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), true),
            new FilterableViewField<LiteOrderRowItem>(() => !string.IsNullOrEmpty(MixedFilterString), OrderRow => OrderRow.ProductCode.Contains(MixedFilterString) || OrderRow.ProductDescription1.Contains(MixedFilterString) || OrderRow.ProductDescription2.Contains(MixedFilterString) || OrderRow.ProductDescription3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Bom.ProductFilter.Label"), true),
            new FilterableViewField<LiteOrderRowItem>(() => !string.IsNullOrEmpty(ProductCustomerReference), OrderRow => OrderRow.ProductCustomerReference.Contains(ProductCustomerReference), Resources.Entities_Order_Properties_ProductCustomerReference_Label),
            new FilterableViewField<LiteOrderRowItem>(() => !CustomerId.IsNullOrZero(), OrderRow => OrderRow.CustomerId == CustomerId && CustomerId != null,  Resources.Entities_Default_Properties_Customer_Label),
            new FilterableViewField<LiteOrderRowItem>(() => StartDate.HasValue, OrderRow => OrderRow.OrderDate >= StartDate,  Resources.Entities_Default_Properties_From_Label),
            new FilterableViewField<LiteOrderRowItem>(() => EndDate.HasValue, OrderRow => OrderRow.OrderDate <= EndDate, Resources.Entities_Default_Properties_To_Label),
            new FilterableViewField<LiteOrderRowItem>(() => !ProductId.IsNullOrZero(), OrderRow => OrderRow.ProductId == ProductId, Resources.Entities_ProductionOrderRow_Properties_Product_Label),
            new FilterableViewField<LiteOrderRowItem>(_getIsClosedExpression(), Resources.Entities_Order_Properties_OnlyShow_Label, isActive: true),
            new FilterableViewField<LiteOrderRowItem>(() => !UserId.IsNullOrZero(), OrderRow => OrderRow.OrderUserId == UserId,  Resources.Entities_Lock_Properties_User_Label),
            new FilterableViewField<LiteOrderRowItem>(() => !string.IsNullOrEmpty(MixedFilterString), OrderRow => OrderRow.ConfirmationNumber.Contains(MixedFilterString), Resources.Orders_ConfirmationNumber_Properties_Label, true),
            new FilterableViewField<LiteOrderRowItem>(() => !OrdersTypeId.IsNullOrZero(), OrderRow => OrderRow.TypeId == OrdersTypeId,  Resources.Entities_CheckList_Properties_CheckListType_Label),
            new FilterableViewField<LiteOrderRowItem>(() => !DestinationId.IsNullOrZero(), OrderRow => OrderRow.DestinationId != null && OrderRow.DestinationId == DestinationId,  App.Resources.GetByKey("Entities.Customer.Properties.Destinations.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.BomIsGeneric, Resources.Entities_Bom_Properties_ShowOnlyGeneric_Label),
            new FilterableViewField<LiteOrderRowItem>(() => !string.IsNullOrEmpty(MixedFilterString), OrderRow => OrderRow.FormattedCustomerReference.Contains(MixedFilterString), Resources.Entities_Order_Properties_CustomerReference_Label, true),
            new FilterableViewField<LiteOrderRowItem>(() => !RequestQualityId.IsNullOrZero(), OrderRow => OrderRow.RequestQualityId == RequestQualityId,  App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label")),
            new FilterableViewField<LiteOrderRowItem>(() => !ProductionQualityId.IsNullOrZero(), OrderRow => OrderRow.ProductionQualityId == ProductionQualityId,  App.Resources.GetByKey("Entities.Quality.Properties.IsProductionQuality.Label")),
            new FilterableViewField<LiteOrderRowItem>(LiteOrderRowItem => FluteDefinitionSelectionViewModel.SelectedIds.Contains(LiteOrderRowItem.FluteDefinitionId.Value) || FluteDefinitionSelectionViewModel.SelectedIds.Count == 0, App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label")),
            new FilterableViewField<LiteOrderRowItem>(GetDimensionsExpression(), isActive: false, fieldDisplayName: App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label")),
            new FilterableViewField<LiteOrderRowItem>(GetDimensionsExpressionMinMax(), isActive: false, fieldDisplayName: App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensionsMinMax.Label")),
            new FilterableViewField<LiteOrderRowItem>(GetStartShippingDateExpression(), isActive: false, fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.DeliveryFrom.Label")),
            new FilterableViewField<LiteOrderRowItem>(GetEndShippingDateExpression(), isActive: false, fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.DeliveryTo.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.QualityStock > 0, fieldDisplayName: App.Resources.GetByKey("Entities.OrderRows.Filter.ShowOnlyInQualityStock.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.CurrentStock > 0, fieldDisplayName: App.Resources.GetByKey("Entities.OrderRows.Filter.ShowOnlyInStock.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => PalletTypeId == null || PalletTypeId != null && OrderRow.PalletTypeId == PalletTypeId, fieldDisplayName: App.Resources.GetByKey("Entities.Product.Properties.PalletType.Label")),
            new FilterableViewField<LiteOrderRowItem>(_getShowDeliveryOnTimeOrNotTypePredicate(), isActive: false, fieldDisplayName: App.Resources.GetByKey("AvailableDeliveriesChecks.Filters.ShowDeliveries.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.ProductionQualityOuterlinerColorId == ColorId && ColorId != null || ColorId == null, fieldDisplayName: App.Resources.GetByKey("Entities.PurchaseQuality.Properties.OuterlinerColor.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.VatId == VatId && VatId != null || VatId == null, fieldDisplayName: App.Resources.GetByKey("Entities.Costs.Properties.VAT.Label")),
            new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.BusinessUnitId == BusinessUnitId && BusinessUnitId != null || BusinessUnitId == null, fieldDisplayName: App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"), group: "BusinessUnit"),
            new FilterableViewField<LiteOrderRowItem>(()=> !ProductCategoryId.IsNullOrZero(), OrderRow => OrderRow.ProductCategoryId == ProductCategoryId, fieldDisplayName: App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label")),
            new FilterableViewField<LiteOrderRowItem>(LiteOrderRowItem =>
              SalesAgentSelectionViewModel.SelectedIds.Contains(LiteOrderRowItem.SalesAgentId) ||
              SalesAgentSelectionViewModel.SelectedIds.Contains(LiteOrderRowItem.SalesAgent2Id) ||
              SalesAgentSelectionViewModel.SelectedIds.Count == 0, fieldDisplayName: App.Resources.GetByKey("EntityTypes.SalesAgent.Label")),
            new FilterableViewField<LiteOrderRowItem>(LiteOrderRowItem =>
              CommercialSelectionViewModel.SelectedIds.Contains(LiteOrderRowItem.CommercialId) ||
              CommercialSelectionViewModel.SelectedIds.Contains(LiteOrderRowItem.Commercial2Id) ||
              CommercialSelectionViewModel.SelectedIds.Contains(LiteOrderRowItem.Commercial3Id) ||
              CommercialSelectionViewModel.SelectedIds.Count == 0, fieldDisplayName: App.Resources.GetByKey("EntityTypes.Commercial.Label")),
            new FilterableViewField<LiteOrderRowItem>(LiteOrderRowItem => LiteOrderRowItem.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingsModeId && ProductionOrderRowRoutingsModeId != null ||
              ProductionOrderRowRoutingsModeId == null, fieldDisplayName: Resources.Entities_OrderRowsFilter_ProductionOrderRowRoutingsMode_Label),
            new FilterableViewField<LiteOrderRowItem>(()=>!SupplierSubContractorId.IsNullOrZero(), OrderRow => OrderRow.SupplierSubContractorId != null && OrderRow.SupplierSubContractorId == SupplierSubContractorId, fieldDisplayName:  App.Resources.GetByKey("Views.MainWindow.Menu.Items.TrayAssemblyReport.Text")),
            new FilterableViewField<LiteOrderRowItem>(item => item.ProductionOrderRowShouldSync ?? false, fieldDisplayName: App.Resources.GetByKey("Entities.Orders.Properties.ShowOnlyShouldSync.Label"), group: "ShouldSync"),
            new FilterableViewField<LiteOrderRowItem>(item => !item.ProductionOrderRowShouldSync ?? false, fieldDisplayName: App.Resources.GetByKey("Entities.Orders.Properties.ShowOnlyShouldNotSync.Label"), group: "ShouldSync"),
            new FilterableViewField<LiteOrderRowItem>(orderRow => orderRow.HasConfirmationBeenSent, fieldDisplayName: App.Resources.GetByKey("OrderRowsViewFilter.HasConfirmationBeenSent.Label"), isActive: true),
            new FilterableViewField<LiteOrderRowItem>(orderRow => !orderRow.HasConfirmationBeenSent, fieldDisplayName: App.Resources.GetByKey("OrderRowsViewFilter.NotHasConfirmationBeenSent.Label"), isActive: true),
          };

          // Order-kind entries are appended after the fixed list, so their indexes start at 38 and
          // depend on the installation. Nothing in this class reaches them by position.
          if(ERP.Domain.Utilities.InstallationUtils.IsIntegratedFactory())
          {
            // All order-kind entries share the group "BomType". The entries for BomType 0, 2 and 5
            // start active, and the entry for BomType 1 does not.
            _filterableFields.Add(new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.BomType == 0, App.Resources.GetByKey("Entities.Order.Properties.ShowBoxOrders.Label"), isActive: true, group: "BomType"));
            _filterableFields.Add(new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.BomType == 1, App.Resources.GetByKey("Entities.Order.Properties.ShowSheetsOrders.Label"), group: "BomType"));
          }

          // The bag entry is added only when the installation is a bags factory that is also at
          // least one of folding carton, box, integrated or sheets.
          if(ERP.Domain.Utilities.InstallationUtils.IsBagsFactory() && 
            (ERP.Domain.Utilities.InstallationUtils.IsFoldingCartonFactory() || 
            ERP.Domain.Utilities.InstallationUtils.IsBoxFactory() ||
            ERP.Domain.Utilities.InstallationUtils.IsIntegratedFactory() ||
            ERP.Domain.Utilities.InstallationUtils.IsSheetsFactory()))
          {
            _filterableFields.Add(new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.BomType == 2, App.Resources.GetByKey("Entities.Order.Properties.ShowBagOrders.Label"), isActive: true, group: "BomType"));
          }

          if(ERP.Domain.Utilities.InstallationUtils.IsRollsFactory())
          {
            _filterableFields.Add(new FilterableViewField<LiteOrderRowItem>(OrderRow => OrderRow.BomType == 5, App.Resources.GetByKey("Entities.Order.Properties.ShowRollCutOrders.Label"), isActive: true, group: "BomType"));
          }

          // Handlers are attached only after every entry exists. The MixedFilterString entries are
          // found through the text of their predicate expression, which contains the captured
          // member name, so renaming that property would leave them without the handler. The match
          // covers the document number, customer name, product, confirmation number and customer
          // reference entries.
          _filterableFields.Where(x => x.Predicate.ToString().Contains("MixedFilterString")).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);
          // The two dimension entries are found by their localized display names. Each of these
          // labels has to differ from every other entry's label, or the handler would also attach
          // to the wrong entry.
          _filterableFields.Where(x => x.FieldDisplayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label") || x.FieldDisplayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensionsMinMax.Label")).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldDimensionsIsActiveChanged);
          // The same label lookup applies to the confirmation-sent pair, indexes 36 and 37.
          _filterableFields.Where(x => x.FieldDisplayName == App.Resources.GetByKey("OrderRowsViewFilter.HasConfirmationBeenSent.Label") || x.FieldDisplayName == App.Resources.GetByKey("OrderRowsViewFilter.NotHasConfirmationBeenSent.Label")).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldNotHasConfirmationBeenSentIsActiveChanged);

          // One entry per configured series is appended last, after the order-kind entries. It
          // matches rows whose SeriesId equals that series' id, so rows with no series never match
          // it.
          if(SeriesHelpers.HasSeries)
          {
            SeriesHelpers.IterateSeries(series =>
            {
              // series is the callback parameter, so each entry compares against its own series id
              // and not against the last one iterated.
              _filterableFields.Add(new FilterableViewField<LiteOrderRowItem>(item => item.SeriesId != null && item.SeriesId == series.Id, series.Description, group: "Series"));
            });
          }
        }

        return _filterableFields;
      }
    }

    /// <summary>
    /// Keeps the exact-dimension entry (18) and the min/max entry (19) from being active together.
    /// When called with the label of one, it switches the other off if that one is active.
    /// </summary>
    public void OnFilterableFieldDimensionsIsActiveChanged(string displayName)
    {
      // Example: with entry 19 on, activating the exact-dimension entry calls this method with its
      // label, and entry 19 is turned off.
      if(displayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label") && FilterableFields[19].IsActive)
      {
        FilterableFields[19].IsActive = false;
      }

      if(displayName == App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensionsMinMax.Label") && FilterableFields[18].IsActive)
      {
        FilterableFields[18].IsActive = false;
      }
    }

    /// <summary>
    /// Same exclusivity for the confirmation-sent entry (36) and its negation (37). Both are
    /// created active.
    /// </summary>
    public void OnFilterableFieldNotHasConfirmationBeenSentIsActiveChanged(string displayName)
    {
      if(displayName == App.Resources.GetByKey("OrderRowsViewFilter.HasConfirmationBeenSent.Label") && FilterableFields[37].IsActive)
      {
        FilterableFields[37].IsActive = false;
      }

      if(displayName == App.Resources.GetByKey("OrderRowsViewFilter.NotHasConfirmationBeenSent.Label") && FilterableFields[36].IsActive)
      {
        FilterableFields[36].IsActive = false;
      }
    }

    /// <summary>
    /// The control is created on first read with this instance and cached in _advancedFilter, so
    /// every read returns the same control.
    /// </summary>
    public override UserControl AdvancedFilter
    {
      get
      {
        if(_advancedFilter == null)
        {
          _advancedFilter = new LiteOrderRowsViewAdvancedFilter(this);
        }

        return _advancedFilter;
      }
    }

    private UserControl _advancedFilter = null;

    /// <summary>
    /// Created on first read and kept. The commercial entry in FilterableFields reads SelectedIds
    /// through this property at evaluation, so the selection held by this instance drives that
    /// filter.
    /// </summary>
    public CommercialSelectionViewModel CommercialSelectionViewModel
    {
      get
      {
        if (_commercialSelectionViewModel == null)
        {
          _commercialSelectionViewModel = new CommercialSelectionViewModel(Resources.EntityTypes_Commercial_Label);
        }

        return _commercialSelectionViewModel;
      }
    }

    private CommercialSelectionViewModel _commercialSelectionViewModel = null;

    /// <summary>
    /// Created on first read and kept. The sales agent entry checks both SalesAgentId and
    /// SalesAgent2Id against its SelectedIds.
    /// </summary>
    public SalesAgentSelectionViewModel SalesAgentSelectionViewModel
    {
      get
      {
        if (_salesAgentSelectionViewModel == null)
        {
          _salesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Resources.EntityTypes_SalesAgent_Label);
        }

        return _salesAgentSelectionViewModel;
      }
    }

    private SalesAgentSelectionViewModel _salesAgentSelectionViewModel = null;

    /// <summary>
    /// Created on first read and kept. The flute entry reads its SelectedIds at evaluation.
    /// </summary>
    public FluteDefinitionSelectionViewModel FluteDefinitionSelectionViewModel
    {
      get
      {
        if (_fluteDefinitionSelectionViewModel == null)
        {
          _fluteDefinitionSelectionViewModel = new FluteDefinitionSelectionViewModel(Resources.Views_MainWindow_Menu_Items_FluteDefinitions_Text);
        }

        return _fluteDefinitionSelectionViewModel;
      }
    }

    private FluteDefinitionSelectionViewModel _fluteDefinitionSelectionViewModel = null;

    /// <summary>
    /// Keeps the order-date range ordered: a start later than the current EndDate is stored as null
    /// rather than rejected. Example: with EndDate on day 10, a value of day 12 gives null, while
    /// day 5 is stored. Setting null always stores null, because a lifted comparison with null is
    /// false.
    /// </summary>
    public DateTime? StartDate
    {
      get => _startDate;
      set
      {
        if (EndDate == null || EndDate != null && value <= EndDate)
          _startDate = value; //Se non c'è una data di fine inserita allora posso inserire qualsiasi data di inizio
        else
          _startDate = null;
        NotifyPropertyChanged(nameof(StartDate));
      }
    }
    private DateTime? _startDate = null;

    /// <summary>
    /// Mirror of StartDate: an end earlier than the current StartDate is stored as null.
    /// </summary>
    public DateTime? EndDate
    {
      get => _endDate;
      set
      {
        if (StartDate == null || StartDate != null && value >= StartDate)
          _endDate = value; //Se non c'è una data di inizio inserita allora posso inserire qualsiasi data di fine
        else
          _endDate = null;
        NotifyPropertyChanged(nameof(EndDate));
      }
    }
    private DateTime? _endDate = null;

    /// <summary>
    /// Same ordering rule for shipping dates. Entry 20 only sees a change between null and a value
    /// after UpdateFilterableFields rebuilds it, because its branch is chosen when built.
    /// </summary>
    public DateTime? StartShippingDate
    {
      get => _startShippingDate;
      set
      {
        if (EndShippingDate == null || EndShippingDate != null && value <= EndShippingDate)
          _startShippingDate = value; //Se non c'è una data di fine inserita allora posso inserire qualsiasi data di inizio
        else
          _startShippingDate = null;
        NotifyPropertyChanged(nameof(StartShippingDate));
      }
    }
    private DateTime? _startShippingDate = null;

    /// <summary>
    /// Mirror of StartShippingDate. Entry 21 needs the same rebuild after a change.
    /// </summary>
    public DateTime? EndShippingDate
    {
      get => _endShippingDate;
      set
      {
        if (StartShippingDate == null || StartShippingDate != null && value >= StartShippingDate)
          _endShippingDate = value; //Se non c'è una data di inizio inserita allora posso inserire qualsiasi data di fine
        else
          _endShippingDate = null;
        NotifyPropertyChanged(nameof(EndShippingDate));
      }
    }
    private DateTime? _endShippingDate = null;

    public int? ProductId
    {
      get => _productId;
      set
      {
        _productId = value;
        NotifyPropertyChanged(nameof(ProductId));
      }
    }
    private int? _productId;

    public int? CustomerId
    {
      get => _customerId;
      set
      {
        _customerId = value;
        NotifyPropertyChanged(nameof(CustomerId));
      }
    }
    private int? _customerId;

    public int? PalletTypeId
    {
      get => _palletTypeId;
      set
      {
        _palletTypeId = value;
        NotifyPropertyChanged(nameof(PalletTypeId));
      }
    }
    private int? _palletTypeId;

    public int? DestinationId
    {
      get => _destinationId;
      set
      {
        _destinationId = value;
        NotifyPropertyChanged(nameof(DestinationId));
      }
    }
    private int? _destinationId;

    /// <summary>
    /// Chooses the closed-state predicate in _getIsClosedExpression; null or zero disables that
    /// filter. A change takes effect only after UpdateFilterableFields rebuilds entry 8.
    /// </summary>
    public int? OrdersFilterId
    {
      get => _ordersFilterId;
      set
      {
        _ordersFilterId = value;
        NotifyPropertyChanged(nameof(OrdersFilterId));
      }
    }
    private int? _ordersFilterId;

    public int? OrdersTypeId
    {
      get => _ordersTypeId;
      set
      {
        _ordersTypeId = value;
        NotifyPropertyChanged(nameof(OrdersTypeId));
      }
    }
    private int? _ordersTypeId;

    public string ConfirmationNumber
    {
      get => _confirmationNumber;
      set
      {
        _confirmationNumber = value;
        NotifyPropertyChanged(nameof(ConfirmationNumber));
      }
    }
    private string _confirmationNumber;

    public bool OnlyNotPrinted
    {
      get => _onlyNotPrinted;
      set
      {
        _onlyNotPrinted = value;
        NotifyPropertyChanged(nameof(OnlyNotPrinted));
      }
    }
    private bool _onlyNotPrinted;

    public int? UserId
    {
      get => _userId;
      set
      {
        _userId = value;
        NotifyPropertyChanged(nameof(UserId));
      }
    }
    private int? _userId;

    public int? ProductionQualityId
    {
      get => _productionQualityId;
      set
      {
        _productionQualityId = value;
        NotifyPropertyChanged(nameof(ProductionQualityId));
      }
    }
    private int? _productionQualityId;

    public int? RequestQualityId
    {
      get => _requestQualityId;
      set
      {
        _requestQualityId = value;
        NotifyPropertyChanged(nameof(RequestQualityId));
      }
    }
    private int? _requestQualityId;

    public int? FluteDefinitionId
    {
      get => _fluteDefinitionId;
      set
      {
        _fluteDefinitionId = value;
        NotifyPropertyChanged(nameof(FluteDefinitionId));
      }
    }
    private int? _fluteDefinitionId;

    /// <summary>
    /// Target for the length test of the exact-dimension entry; null drops that test.
    /// </summary>
    public int? SheetLength
    {
      get => _sheetLength;
      set
      {
        _sheetLength = value;
        NotifyPropertyChanged(nameof(SheetLength));
      }
    }
    private int? _sheetLength;

    /// <summary>
    /// Target for the width test of the exact-dimension entry; null drops that test.
    /// </summary>
    public int? SheetWidth
    {
      get => _sheetWidth;
      set
      {
        _sheetWidth = value;
        NotifyPropertyChanged(nameof(SheetWidth));
      }
    }
    private int? _sheetWidth;


    /// <summary>
    /// Exclusive lower bound on OrderRow.SheetWidth for the min/max entry; null drops that side.
    /// </summary>
    public int? SheetWidthMin
    {
      get => _sheetWidthMin;
      set
      {
        _sheetWidthMin = value;
        NotifyPropertyChanged(nameof(SheetWidthMin));
      }
    }
    private int? _sheetWidthMin;


    /// <summary>
    /// Exclusive upper bound on OrderRow.SheetWidth for the min/max entry; null drops that side.
    /// </summary>
    public int? SheetWidthMax
    {
      get => _sheetWidthMax;
      set
      {
        _sheetWidthMax = value;
        NotifyPropertyChanged(nameof(SheetWidthMax));
      }
    }
    private int? _sheetWidthMax;


    public int? VatId
    {
      get => _vatId;
      set
      {
        _vatId = value;
        NotifyPropertyChanged(nameof(VatId));
      }
    }
    private int? _vatId;

    /// <summary>
    /// Percentage used by the exact-dimension test. It is never null on read, because null is
    /// replaced by 0 both when stored and when read. With 0 the test needs an exact match.
    /// </summary>
    public int? Tollerance
    {
      get
      {
        if (_tollerance == null)
          _tollerance = 0;
        return _tollerance;
      }
      set
      {
        _tollerance = value ?? 0;
        NotifyPropertyChanged(nameof(Tollerance));
      }
    }
    private int? _tollerance;

    public int? ColorId
    {
      get => _colorId;
      set
      {
        _colorId = value;
        NotifyPropertyChanged(nameof(ColorId));
      }
    }
    private int? _colorId;


    public string ProductCustomerReference
    {
      get => _productCustomerReference;
      set
      {
        _productCustomerReference = value;
        NotifyPropertyChanged(nameof(ProductCustomerReference));
      }
    }
    private string _productCustomerReference;

    /// <summary>
    /// 1 keeps rows shipping after today, 2 keeps rows shipping today or earlier, and any other
    /// value keeps all rows. It is read only when entry 25 is rebuilt.
    /// </summary>
    public int SelectedShowDeliveryOnTimeOrNotType
    {
      get => _selectedShowDeliveryOnTimeOrNotType;
      set
      {
        _selectedShowDeliveryOnTimeOrNotType = value;
        NotifyPropertyChanged(nameof(SelectedShowDeliveryOnTimeOrNotType));
      }
    }
    private int _selectedShowDeliveryOnTimeOrNotType = 0;


    /// <summary>
    /// 0 tests ShippingDate, 1 tests FirstOutboundDate and 2 tests LastOutboundDate in the
    /// shipping-date entries. Any other value leaves them accepting every row.
    /// </summary>
    public int SelectedShippingType
    {
      get => _selectedShippingType;
      set
      {
        _selectedShippingType = value;
        NotifyPropertyChanged(nameof(SelectedShippingType));
      }
    }
    private int _selectedShippingType = 0;

    public int? BusinessUnitId
    {
      get => _businessUnitId;
      set
      {
        _businessUnitId = value;
        NotifyPropertyChanged(nameof(BusinessUnitId));
      }
    }
    private int? _businessUnitId;

    public int? ProductCategoryId
    {
      get => _productCategoryId;
      set
      {
        _productCategoryId = value;
        NotifyPropertyChanged(nameof(ProductCategoryId));
      }
    }
    private int? _productCategoryId;

    public int? ProductionOrderRowRoutingsModeId
    {
      get => _productionOrderRowRoutingsModeId;
      set
      {
        _productionOrderRowRoutingsModeId = value;
        NotifyPropertyChanged(nameof(ProductionOrderRowRoutingsModeId));
      }
    }
    private int? _productionOrderRowRoutingsModeId;

    public int? SupplierSubContractorId
    {
      get => _supplierSubContractorId;
      set
      {
        _supplierSubContractorId = value;
        NotifyPropertyChanged(nameof(SupplierSubContractorId));
      }
    }
    private int? _supplierSubContractorId;

    /// <summary>
    /// Seeds an always-true expression and combines it with the sheet test through LinqKit's And.
    /// SheetWidth, SheetLength and Tollerance are read when the expression runs, not here.
    /// </summary>
    public Expression<Func<LiteOrderRowItem, bool>> GetDimensionsExpression()
    {
      Expression<Func<LiteOrderRowItem, bool>> dimensionsExpression = x => true;
      dimensionsExpression = dimensionsExpression.And(_getSheetDimensionsExpression());

      return dimensionsExpression;
    }

    /// <summary>
    /// Each dimension passes when its target is null, or when the row value lies within target plus
    /// or minus Tollerance percent, inclusive. The bound uses integer arithmetic with the
    /// multiplication first. Example: SheetWidth 1000 and Tollerance 5 give 1000*5/100 = 50, so
    /// widths 950 to 1050 pass. SheetWidth 250 and Tollerance 3 give 750/100 = 7 after truncation,
    /// so 243 to 257 pass.
    /// </summary>
    private Expression<Func<LiteOrderRowItem, bool>> _getSheetDimensionsExpression()
    {
      Expression<Func<LiteOrderRowItem, bool>> sheetWidthExpression = OrderRow => SheetWidth == null || (OrderRow.SheetWidth >= (SheetWidth - (SheetWidth * Tollerance / 100)) && OrderRow.SheetWidth <= (SheetWidth + (SheetWidth * Tollerance / 100)));
      Expression<Func<LiteOrderRowItem, bool>> sheetLenghtExpression = OrderRow => SheetLength == null || (OrderRow.SheetLength >= (SheetLength - (SheetLength * Tollerance / 100)) && OrderRow.SheetLength <= (SheetLength + (SheetLength * Tollerance / 100)));
      return sheetWidthExpression.And(sheetLenghtExpression);
    }

    /// <summary>
    /// Same always-true seed pattern, combined with the min/max width test.
    /// </summary>
    public Expression<Func<LiteOrderRowItem, bool>> GetDimensionsExpressionMinMax()
    {
      Expression<Func<LiteOrderRowItem, bool>> dimensionsExpression = x => true;
      dimensionsExpression = dimensionsExpression.And(_getSheetDimensionsExpressionMinMax());

      return dimensionsExpression;
    }

    /// <summary>
    /// Both bounds apply to OrderRow.SheetWidth, and both are exclusive. Example: min 500 and max
    /// 800 pass widths 501 to 799. A null bound drops that side.
    /// </summary>
    private Expression<Func<LiteOrderRowItem, bool>> _getSheetDimensionsExpressionMinMax()
    {
      Expression<Func<LiteOrderRowItem, bool>> sheetWidthExpression = OrderRow => SheetWidthMin == null || (OrderRow.SheetWidth > SheetWidthMin);
      Expression<Func<LiteOrderRowItem, bool>> sheetLenghtExpression = OrderRow => SheetWidthMax == null || (OrderRow.SheetWidth < SheetWidthMax);
      return sheetWidthExpression.And(sheetLenghtExpression);
    }

    /// <summary>
    /// The comparison is chosen from StartShippingDate.HasValue and SelectedShippingType at call
    /// time, so the result goes stale once either changes, until UpdateFilterableFields calls this
    /// again. Types 1 and 2 also require Id3 to be non-zero. A row with no value in the chosen date
    /// column never passes.
    /// </summary>
    public Expression<Func<LiteOrderRowItem, bool>> GetStartShippingDateExpression()
    {
      Expression<Func<LiteOrderRowItem, bool>> expr = x => true;

      if(StartShippingDate.HasValue)
      {
        if(SelectedShippingType == 0)
        {
          expr = x => x.ShippingDate.HasValue && StartShippingDate <= x.ShippingDate.Value;
        }

        if (SelectedShippingType == 1)
        {
          expr = x => x.Id3 != 0 && x.FirstOutboundDate.HasValue && StartShippingDate <= x.FirstOutboundDate.Value;
        }

        if (SelectedShippingType == 2)
        {
          expr = x => x.Id3 != 0 && x.LastOutboundDate.HasValue && StartShippingDate <= x.LastOutboundDate.Value;
        }
      }

      return expr;
    }

    /// <summary>
    /// Mirror of GetStartShippingDateExpression with an inclusive upper bound: a row whose chosen
    /// date equals EndShippingDate passes. The branch is again frozen at call time.
    /// </summary>
    public Expression<Func<LiteOrderRowItem, bool>> GetEndShippingDateExpression()
    {
      Expression<Func<LiteOrderRowItem, bool>> expr = x => true;

      if (EndShippingDate.HasValue)
      {
        if (SelectedShippingType == 0)
        {
          expr = x => x.ShippingDate.HasValue && EndShippingDate >= x.ShippingDate.Value;
        }

        if (SelectedShippingType == 1)
        {
          expr = x => x.Id3 != 0 && x.FirstOutboundDate.HasValue && EndShippingDate >= x.FirstOutboundDate.Value;
        }

        if (SelectedShippingType == 2)
        {
          expr = x => x.Id3 != 0 && x.LastOutboundDate.HasValue && EndShippingDate >= x.LastOutboundDate.Value;
        }
      }

      return expr;
    }

    /// <summary>
    /// OrdersFilterId starts at OpenProductionsOrSales. Entry 8, built when FilterableFields is
    /// first read, therefore begins by keeping rows that have an open production or sales side.
    /// </summary>
    public LiteOrderRowsViewFilterViewModel(Func<Task> filter) : base(filter)
    {

      OrdersFilterId = OrderFilterModel.OpenProductionsOrSales;
    }

    /// <summary>
    /// No setup is needed beyond the constructor and the lazily created properties.
    /// </summary>
    public override void InitializeViewModel() { }

    /// <summary>
    /// Replaces by position the predicates whose branch is fixed when built: 8 closed state, 18 and
    /// 19 dimensions, 20 and 21 shipping dates, 25 delivery timing. Call it after changing
    /// OrdersFilterId, shipping dates, SelectedShippingType or SelectedShowDeliveryOnTimeOrNotType,
    /// before filtering runs.
    /// </summary>
    public override void UpdateFilterableFields()
    {
      FilterableFields[8].Predicate = _getIsClosedExpression();
      FilterableFields[18].Predicate = GetDimensionsExpression();
      FilterableFields[19].Predicate = GetDimensionsExpressionMinMax();
      FilterableFields[20].Predicate = GetStartShippingDateExpression();
      FilterableFields[21].Predicate = GetEndShippingDateExpression();
      FilterableFields[25].Predicate = _getShowDeliveryOnTimeOrNotTypePredicate();
    }

    /// <summary>
    /// Maps OrdersFilterId to a test on the two nullable closed flags; a null flag counts as
    /// neither open nor closed. Null, zero or an id that matches no case returns a pass-all
    /// predicate.
    /// </summary>
    private Expression<Func<LiteOrderRowItem, bool>> _getIsClosedExpression()
    {
      if (!OrdersFilterId.IsNullOrZero())
      {
        // OrSales: either side open. AndSales: both sides present and open. OpenProductions:
        // production open and sales missing or closed; OpenSales is the reverse. Closed: one side
        // closed with the other missing, or both closed. A row with both flags null passes none of
        // these.
        if (OrdersFilterId == OrderFilterModel.OpenProductionsOrSales)
          return x => x.ProductionOrderRowIsClosed != null && !x.ProductionOrderRowIsClosed.Value || x.SalesOrderRowIsClosed != null && !x.SalesOrderRowIsClosed.Value;
        else if (OrdersFilterId == OrderFilterModel.OpenProductionsAndSales)
          return x => x.ProductionOrderRowIsClosed != null && !x.ProductionOrderRowIsClosed.Value && x.SalesOrderRowIsClosed != null && !x.SalesOrderRowIsClosed.Value;
        else if (OrdersFilterId == OrderFilterModel.OpenProductions)
          return x => x.ProductionOrderRowIsClosed != null && !x.ProductionOrderRowIsClosed.Value && (x.SalesOrderRowIsClosed == null || x.SalesOrderRowIsClosed != null && x.SalesOrderRowIsClosed.Value);
        else if (OrdersFilterId == OrderFilterModel.OpenSales)
          return x => x.SalesOrderRowIsClosed != null && !x.SalesOrderRowIsClosed.Value && (x.ProductionOrderRowIsClosed == null || x.ProductionOrderRowIsClosed != null && x.ProductionOrderRowIsClosed.Value);
        else if (OrdersFilterId == OrderFilterModel.Closed)
          return x => x.ProductionOrderRowIsClosed != null && x.SalesOrderRowIsClosed == null && x.ProductionOrderRowIsClosed.Value ||
            x.SalesOrderRowIsClosed != null && x.ProductionOrderRowIsClosed == null && x.SalesOrderRowIsClosed.Value ||
            x.ProductionOrderRowIsClosed != null && x.ProductionOrderRowIsClosed.Value
            && x.SalesOrderRowIsClosed != null && x.SalesOrderRowIsClosed.Value;
      }

      return x => true;
    }

    /// <summary>
    /// The branch is fixed when this is called, while DateTime.Today inside the expression is read
    /// at evaluation. Rows with a null ShippingDate fail both comparisons, so they appear only when
    /// the value is neither 1 nor 2.
    /// </summary>
    private Expression<Func<LiteOrderRowItem, bool>> _getShowDeliveryOnTimeOrNotTypePredicate()
    {
      if (SelectedShowDeliveryOnTimeOrNotType == 1)
        return x => x.ShippingDate > DateTime.Today;
      else if (SelectedShowDeliveryOnTimeOrNotType == 2)
        return x => x.ShippingDate <= DateTime.Today;
      return x => true;
    }

    /// <summary>
    /// Each date setter accepts null regardless of the other bound, so the order of these resets
    /// does not matter. OrdersFilterId returns to the constructor default rather than null, and
    /// Tollerance becomes 0 through its setter. PalletTypeId, OrdersTypeId, VatId, ColorId,
    /// ProductCategoryId, SheetWidthMin, SheetWidthMax, OnlyNotPrinted and the selection view
    /// models are not touched. Frozen predicates stay as they are until UpdateFilterableFields
    /// runs.
    /// </summary>
    public override void CleanUpProperties()
    {
      base.CleanUpProperties();
      StartDate = null;
      StartShippingDate = null;
      EndDate = null;
      EndShippingDate = null;
      ProductId = null;
      CustomerId = null;
      DestinationId = null;
      ConfirmationNumber = null;
      OrdersFilterId = OrderFilterModel.OpenProductionsOrSales;
      UserId = null;
      ProductionQualityId = null;
      RequestQualityId = null;
      FluteDefinitionId = null;
      SheetLength = null;
      SheetWidth = null;
      ProductCustomerReference = null;
      Tollerance = null;
      BusinessUnitId = null;
      ProductionOrderRowRoutingsModeId = null;
      SupplierSubContractorId = null;
      SelectedShowDeliveryOnTimeOrNotType = 0;
      SelectedShippingType = 0;
    }
  }
}
