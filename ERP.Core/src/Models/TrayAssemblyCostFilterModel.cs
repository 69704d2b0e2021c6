namespace ERP.Core.Models
{
  using ERP.Database;
  using ERP.Domain;

  /// <summary>
  /// Holds the selection criteria for filtering the Tray Assembly Cost list.
  /// </summary>
  public class TrayAssemblyCostFilterModel : BaseFilterModel<TrayAssemblyCost, IGenericTable<ITableField>>
  {
    /// <summary>The selected supplier id.</summary>
    private int? _supplierId;

    /// <summary>The selected customer id.</summary>
    private int? _customerId;

    /// <summary>The selected product id.</summary>
    private int? _productId;

    /// <summary>Initializes a new instance of the <see cref="TrayAssemblyCostFilterModel"/> class.</summary>
    /// <param name="entity">The filtered entity model.</param>
    public TrayAssemblyCostFilterModel(TrayAssemblyCost entity = null)
      : base(entity ?? new TrayAssemblyCost())
    {
      // Assigning through the setters rather than the fields raises a change notification for each
      // criterion, so a bound view starts with all three filters shown as cleared. Null means no
      // filter on that field.
      this.SupplierId = null;
      this.CustomerId = null;
      this.ProductId = null;
    }

    /// <summary>Gets or sets the selected supplier id.</summary>
    public int? SupplierId
    {
      get => this._supplierId;
      set
      {
        // The notification is raised on every assignment, even when the value is unchanged, so
        // each set can trigger a refresh in the view.
        this._supplierId = value;
        this.NotifyPropertyChanged(nameof(this.SupplierId));
      }
    }

    /// <summary>Gets or sets the selected customer id.</summary>
    public int? CustomerId
    {
      get => this._customerId;
      set
      {
        this._customerId = value;
        this.NotifyPropertyChanged(nameof(this.CustomerId));
      }
    }

    /// <summary>Gets or sets the selected product id.</summary>
    public int? ProductId
    {
      get => this._productId;
      set
      {
        this._productId = value;
        this.NotifyPropertyChanged(nameof(this.ProductId));
      }
    }
  }
}
