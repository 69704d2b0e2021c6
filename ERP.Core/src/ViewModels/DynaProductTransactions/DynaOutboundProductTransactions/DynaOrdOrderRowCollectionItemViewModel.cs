/*
 * View model for one outbound order row. It wraps a DynaOrdOrder and one of its DynaOrdOrderRow
 * objects and exposes the row's fields for binding. Search lists and combo dictionaries are built
 * on first read, filtered by the row's quality and flute or by the order's customer, and then
 * cached. Setters for quality, sheet size and quantity write to the row and then recompute price
 * and measure unit through _setPrice. DestinationId fills a missing destination from the
 * customer's destinations when it is read, and CustomerDestinationId converts between
 * customer-destination link ids and destination ids.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using DynaConnect.WebOrd.Requests.Orders;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions {
  public class DynaOrdOrderRowCollectionItemViewModel : BaseViewModel {
    #region Private Properties

    /// <summary>
    /// Search list caches; each stays null until its property is first read.
    /// </summary>
    private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
    private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
    private PalletTypesDynaSearchListViewModel _palletTypesDynaSearchListViewModel;
    /// <summary>
    /// Combo caches, each loaded from the database on its first read and reused afterwards.
    /// </summary>
    private Dictionary<int, string> _certificationComboItems;
    private Dictionary<int, string> _declarationsComboItems;
    private Dictionary<int, string> _measureUnitsComboItems;
    private Dictionary<int, string> _scoreTypeComboItems;
    private Dictionary<int, DeliveryMode> _deliveryModesComboItems;
    private Dictionary<string, string> _standardLabelTypesComboItems;
    private Dictionary<string, string> _customLabelTypesComboItems;
    
    #endregion
    
    #region SearchLists

    public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel {
      get {
        if (_productionQualitiesSearchListViewModel == null) {
          // The flute filter is decided only on this first read. If FluteId is zero then, the list
          // gets no flute filter, even if the flute is set later.
          _productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Row.ProductionQualityId, Window);
          _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
          // The cast to int? lets IsNullOrZero treat both null and 0 as "no flute".
          if (!((int?)Row.FluteId).IsNullOrZero())
            _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == Row.FluteId);
        }

        return _productionQualitiesSearchListViewModel;
      }
    }

    public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel {
      get {
        if (_customersDestinationsSearchListViewModel == null) {
          _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window);
          // The lambda reads Order.CustomerId each time the filter is evaluated, so the list
          // follows the order's current customer.
          _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Order.CustomerId);
        }

        return _customersDestinationsSearchListViewModel;
      }
    }

    public PalletTypesDynaSearchListViewModel PalletTypesDynaSearchListViewModel {
      get {
        if (_palletTypesDynaSearchListViewModel == null) _palletTypesDynaSearchListViewModel = new PalletTypesDynaSearchListViewModel(Window);
        return _palletTypesDynaSearchListViewModel;
      }
    }
    #endregion SearchLists

    #region ComboBoxes

    public Dictionary<int, string> CertificationComboItems {
      get {
        // Loads the non-deleted certifications once, keyed by Id and shown as "Code -
        // Description". The model is disposed as soon as the dictionary is built.
        if (_certificationComboItems == null!) using (var model = new CertificationModel()) _certificationComboItems = model
               .GetEntities(x => !x.IsDeleted)
               .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
               .ToDictionary(x => x.Key, x => x.Value);
        return _certificationComboItems;
      }
      set {
        // CurrentDispatcher is the calling thread's dispatcher, so Invoke runs the assignment and
        // notification on that same thread.
        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => {
          _certificationComboItems = value;
          NotifyPropertyChanged();
        });
      }
    }
    
    public Dictionary<int, string> DeclarationsComboItems {
      get {
        if (_declarationsComboItems == null!) using (var model = new DeclarationModel()) _declarationsComboItems = model
               .GetEntities(x => !x.IsDeleted)
               .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description))
               .ToDictionary(x => x.Key, x => x.Value);
        return _declarationsComboItems;
      }
      set {
        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => {
          _declarationsComboItems = value;
          NotifyPropertyChanged();
        });
      }
    }

    public Dictionary<int, string> MeasureUnitsComboItems {
      get {
        // A measure unit with a null Code is shown as an empty string.
        if (_measureUnitsComboItems == null!) using (var model = new MeasureUnitModel()) _measureUnitsComboItems = model
               .GetEntities(x => !x.IsDeleted)
               .Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? ""))
               .ToDictionary(x => x.Key, x => x.Value);
        return _measureUnitsComboItems;
      }
      set {
        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => {
          _measureUnitsComboItems = value;
          NotifyPropertyChanged();
        });
      }
    }

    public Dictionary<int, string> ScoreTypeComboItems {
      get {
        // Keeps only score types that are not deleted, not tied to a product, and have an empty
        // colour or ScoreTypeModel.NoColor.
        if (_scoreTypeComboItems == null!) using (var model = new ScoreTypeModel()) _scoreTypeComboItems = model
               .GetEntities(x => !x.IsDeleted && x.ProductId == null! && (x.Color == string.Empty || x.Color == ScoreTypeModel.NoColor))
               .Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? ""))
               .ToDictionary(x => x.Key, x => x.Value);
        return _scoreTypeComboItems;
      }
    }


    public Dictionary<int, DeliveryMode> DeliveryModesComboItems {
      get {
        // Values are the DeliveryMode entities themselves, read through a model that is disposed
        // right after the query.
        if (_deliveryModesComboItems == null!) using (var model = new DeliveryModeModel()) _deliveryModesComboItems = model
               .GetEntities(x => !x.IsDeleted)
               .Select(x => new KeyValuePair<int, DeliveryMode>(x.Id, x))
               .ToDictionary(x => x.Key, x => x.Value);
        return _deliveryModesComboItems;
      }
    }

    public Dictionary<string, string> StandardLabelTypesComboItems {
      get {
        // Items come from the combo box whose Description is "StandardLabelTypes" and use Name as
        // both key and text. ToDictionary throws if two non-deleted items share a name.
        if (_standardLabelTypesComboItems == null!) using (var model = new ComboBoxItemModel()) _standardLabelTypesComboItems = model
               .GetEntities(x => (x.IsDeleted == false) && x.ComboBox.Description == "StandardLabelTypes")
               .Select(x => new KeyValuePair<string, string>(x.Name, x.Name))
               .ToDictionary(x => x.Key, x => x.Value);
        return _standardLabelTypesComboItems;
      }
    }

    public Dictionary<string, string> CustomLabelTypesComboItems {
      get {
        // Same as the standard label list, but for the combo box described as "CustomLabelTypes".
        if (_customLabelTypesComboItems == null!) using (var model = new ComboBoxItemModel()) _customLabelTypesComboItems = model
               .GetEntities(x => (x.IsDeleted == false) && x.ComboBox.Description == "CustomLabelTypes")
               .Select(x => new KeyValuePair<string, string>(x.Name, x.Name))
               .ToDictionary(x => x.Key, x => x.Value);
        return _customLabelTypesComboItems;
      }
    }

    #endregion ComboBoxes

    #region Public Properties

    public DynaOrdOrder Order { get; set; }
    public DynaOrdOrderRow Row { get; set; }

    /// <summary>
    /// With a null Row, the getter returns 0 and the setter does nothing: no pricing and no
    /// notification.
    /// </summary>
    public int ProductionQualityId {
      get { return Row?.ProductionQualityId ?? 0; }
      set {
        if (Row != null) {
          Row.ProductionQualityId = value;
          // The price is recomputed before the notification, so listeners already see the new
          // Row.Price and measure unit.
          _setPrice();
          NotifyPropertyChanged();
        }
      }
    }

    public int SheetWidth {
      get { return Row?.SheetWidth ?? 0; }
      set {
        if (Row != null) {
          Row.SheetWidth = value;
          _setPrice();
          NotifyPropertyChanged();
        }
      }
    }

    public int SheetLength {
      get { return Row?.SheetLength ?? 0; }
      set {
        if (Row != null) {
          Row.SheetLength = value;
          _setPrice();
          NotifyPropertyChanged();
        }
      }
    }

    public decimal Quantity {
      get { return Row?.Quantity ?? 0; }
      set {
        if (Row != null) {
          Row.Quantity = value;
          _setPrice();
          NotifyPropertyChanged();
        }
      }
    }

    public int DestinationId {
      get {
        if (Row == null) return 0;

        // The lookup runs only when DestinationId is null. A stored 0 skips it and the getter
        // returns 0.
        if (!Row.DestinationId.HasValue) {
          using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
            if (Row.DestinationId.IsNullOrZero()) {
              // Takes the customer's non-deleted default destination. When nothing matches,
              // FirstOrDefault yields the default value, which the next check treats as missing.
              Row.DestinationId = database.CustomersDestinations
                  .Where(x => x.CustomerId == Order.CustomerId && (x.IsDefault && !x.IsDeleted))
                  .Select(x => x.DestinationId)
                  .FirstOrDefault();
            }
          
            // Fallback: any non-deleted destination of the customer. This getter writes the result
            // into Row without raising a notification.
            if (Row.DestinationId.IsNullOrZero()) {
              Row.DestinationId = database.CustomersDestinations
                  .Where(x => x.CustomerId == Order.CustomerId && !x.IsDeleted)
                  .Select(x => x.DestinationId)
                  .FirstOrDefault();
            }
          }
        }

        // Example: a customer with destinations 7 (default) and 9 gives 7. If neither is marked
        // default, a non-deleted one is taken.
        return Row.DestinationId.GetValueOrDefault(0);
      }
      set {
        if (Row != null) {
          Row.DestinationId = value;
          NotifyPropertyChanged();
        }
      }
    }

    public int? CustomerDestinationId {
      get {
        // Reading DestinationId here can trigger the default-destination lookup above.
        if (((int?)DestinationId).IsNullOrZero()) return null;

        using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
          // Returns the Id of the customer–destination link, not the destination id. First throws
          // if no non-deleted link exists for this customer and destination.
          if (!((int?)Order.CustomerId).IsNullOrZero())
            return database.CustomersDestinations
                .Where(x => x.CustomerId == Order.CustomerId && x.DestinationId == DestinationId && !x.IsDeleted)
                .AsNoTracking()
                .First().Id;
        }

        // Reached when there is no destination or the order's customer id is zero.
        return null;
      }
      set {
        if (!value.IsNullOrZero()) {
          using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
            // Resolves a link id to its Destination entity. First throws if the id is not found.
            var customerDestination = database.CustomersDestinations
                .Where(x => x.Id == value)
                .AsNoTracking()
                .Select(x => x.Destination)
                .First();
            // Goes through the DestinationId setter, so Row is updated and DestinationId is
            // notified before CustomerDestinationId.
            DestinationId = customerDestination.Id;
          }
        }
        else {
          // Null or 0 clears the row's destination to 0.
          DestinationId = 0;
        }

        NotifyPropertyChanged();
      }
    }


    #endregion

    #region Constructor

    /// <summary>
    /// Passes false to the base constructor. The initial price calculation runs only for the
    /// Calrafen setup, yet the setters below recalculate the price for every setup.
    /// </summary>
    public DynaOrdOrderRowCollectionItemViewModel(DynaOrdOrder dynaOrdOrder, DynaOrdOrderRow dynaOrdOrderRow) : base(false) {
      Order = dynaOrdOrder;
      Row = dynaOrdOrderRow;
      
      if(CustomizedCode.IsCalrafen())
        _setPrice();
    }

    #endregion

    #region Methods

    private void _setPrice() {
      using (var database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
        // If the order's customer is not found, the method returns and leaves price and measure
        // unit unchanged.
        var customer = database.Customers.FirstOrDefault(x => x.Id == Order.CustomerId);
        if (customer == null) return;
        // Prices with the customer's currency, carriage type and distance (0 when null). The out
        // value is the measure unit the price is expressed in.
        var price = SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(Order.CustomerId, customer.CurrencyId, Row.ProductionQualityId, Row.Quantity, Row.SheetWidth, Row.SheetLength, customer.Distance.GetValueOrDefault(), customer.CarriageTypeId, out int sheetsCatalogRowFormatPriceMeasureUnitId);
        Row.Price = price;
        // The row's measure unit is replaced only when the helper returns a non-zero unit that
        // differs from the current one.
        if (!((int?)sheetsCatalogRowFormatPriceMeasureUnitId).IsNullOrZero() && sheetsCatalogRowFormatPriceMeasureUnitId != Row.MeasureUnitId)
          Row.MeasureUnitId = sheetsCatalogRowFormatPriceMeasureUnitId;
        
        // Both notifications are raised on Row even when the unit did not change, so bindings to
        // the row refresh.
        Row.NotifyPropertyChanged(nameof(Row.Price));
        Row.NotifyPropertyChanged(nameof(Row.MeasureUnitId));
      }
    }
    #endregion Methods
  }
}
