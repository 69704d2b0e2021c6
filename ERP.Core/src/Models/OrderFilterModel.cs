/*
 * Holds the orders list's filter criteria in private fields beside the wrapped Order, and exposes
 * the ids of the open/closed choices read from application settings. Each criterion setter stores
 * its value and raises change notification. The static choice properties read their setting anew
 * on every access, so a changed setting shows on the next read.
 */
using System;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
  /// <summary>
  /// Filter criteria for orders; each setter raises change notification so bound filter controls
  /// refresh. OrdersFilterId is the open/closed choice, one of the ids of the
  /// "OrdersEditableListFilters" combo.
  /// </summary>
  public class OrderFilterModel : BaseFilterModel<Order, IGenericTable<ITableField>>
  {
    private int? _customerId;
    private int? _destinationId;
    private int? _productId;
    private int? _productionQualityId;
    private int? _requestQualityId;
    private int? _userId;
    private DateTime? _startDate;
    private DateTime? _endDate;
    private string _productCustomerReference;
    private int? _ordersFilterId;

    #region Open/closed choices

    public static int OpenProductionsOrSales => _filterId(nameof(OpenProductionsOrSales));

    public static int OpenProductionsAndSales => _filterId(nameof(OpenProductionsAndSales));

    public static int OpenProductions => _filterId(nameof(OpenProductions));

    public static int OpenSales => _filterId(nameof(OpenSales));

    public static int Closed => _filterId(nameof(Closed));

    /// <summary>
    /// nameof ties each setting key to its property name: Closed reads
    /// "Advanced.ComboBoxItemsIds.OrdersEditableListFilters:Closed", so renaming a property changes
    /// the key it reads.
    /// </summary>
    private static int _filterId(string name) => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrdersEditableListFilters:" + name);

    #endregion

    #region Fields

    /// <summary>
    /// The notified names are string literals, not nameof, so renaming a property needs the
    /// matching string changed by hand or the notification carries the old name.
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

    public int? DestinationId
    {
      get { return _destinationId; }
      set
      {
        _destinationId = value;
        NotifyPropertyChanged("DestinationId");
      }
    }

    public int? ProductId
    {
      get { return _productId; }
      set
      {
        _productId = value;
        NotifyPropertyChanged("ProductId");
      }
    }

    public int? ProductionQualityId
    {
      get { return _productionQualityId; }
      set
      {
        _productionQualityId = value;
        NotifyPropertyChanged("ProductionQualityId");
      }
    }

    public int? RequestQualityId
    {
      get { return _requestQualityId; }
      set
      {
        _requestQualityId = value;
        NotifyPropertyChanged("RequestQualityId");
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

    /// <summary>
    /// StartDate and EndDate are stored independently; nothing here checks that the start comes
    /// before the end.
    /// </summary>
    public DateTime? StartDate
    {
      get { return _startDate; }
      set
      {
        _startDate = value;
        NotifyPropertyChanged("StartDate");
      }
    }

    public DateTime? EndDate
    {
      get { return _endDate; }
      set
      {
        _endDate = value;
        NotifyPropertyChanged("EndDate");
      }
    }

    /// <summary>
    /// Free text, stored as given; null and an empty string are both kept without change.
    /// </summary>
    public string ProductCustomerReference
    {
      get { return _productCustomerReference; }
      set
      {
        _productCustomerReference = value;
        NotifyPropertyChanged("ProductCustomerReference");
      }
    }

    /// <summary>
    /// Meant to hold one of the static ids above or null; the setter stores any value without
    /// checking it against them.
    /// </summary>
    public int? OrdersFilterId
    {
      get { return _ordersFilterId; }
      set
      {
        _ordersFilterId = value;
        NotifyPropertyChanged("OrdersFilterId");
      }
    }

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Null is replaced by a fresh Order so the base always has an entity; every criterion starts
    /// unset.
    /// </summary>
    public OrderFilterModel(Order entity = null)
      : base(entity ?? new Order())
    {
    }

    #endregion Constructors
  }
}
