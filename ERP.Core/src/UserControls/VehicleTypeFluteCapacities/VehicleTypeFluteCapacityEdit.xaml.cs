namespace ERP.Core.UserControls.VehicleTypeFluteCapacities
{
  using ERP.Core.ViewModels;
  
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for VehicleTypeFluteCapacityEdit.xaml
  /// </summary>
  public partial class VehicleTypeFluteCapacityEdit : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleTypeFluteCapacityEdit"/> class.
    /// </summary>
    public VehicleTypeFluteCapacityEdit()
    {
      // This sets no DataContext, so the inherited one is used.
      this.InitializeComponent();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleTypeFluteCapacityEdit"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    /// <param name="model">VehicleTypeFluteCapacity model</param>
    public VehicleTypeFluteCapacityEdit(VehicleTypeFluteCapacitiesInnerEditableListViewModel editableListViewModel, Models.VehicleTypeFluteCapacityModel model)
    {
      // Unlike the other edit forms, this one receives the model itself rather than an id. It
      // belongs to the inner list view model and is set before XAML loads.
      this.DataContext = new VehicleTypeFluteCapacityEditViewModel(editableListViewModel, model);
      this.InitializeComponent();
    }
  }
}
