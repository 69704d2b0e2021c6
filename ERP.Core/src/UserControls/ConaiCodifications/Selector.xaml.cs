namespace ERP.Core.UserControls.ConaiCodifications
{
  // Namespaces
  using UserControls.Selectors;

  /// <summary>
  /// Interaction logic for Selector.xaml
  /// </summary>
  public partial class Selector : BaseSelector
  {
    #region Methods

    /// <inheritdoc/>
    public override string GetDefaultBindingPath()
    {
      // This resolves to "Model.Entity.ConaiId". nameof keeps the path in step if that property is
      // renamed.
      return $"Model.Entity.{nameof(Database.Product.ConaiId)}";
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public Selector()
    {
      this.InitializeComponent();
    }

    #endregion
  }
}
