namespace ERP.Core.UserControls.VehicleTypeFluteCapacities
{
  using ERP.Core.ViewModels;
  
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for VehicleTypeFluteCapacityAdd.xaml
  /// </summary>
  public partial class VehicleTypeFluteCapacityAdd : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleTypeFluteCapacityAdd"/> class.
    /// </summary>
    public VehicleTypeFluteCapacityAdd()
    {
      // DataContext is not set here, so the parent supplies it.
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleTypeFluteCapacityAdd"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    public VehicleTypeFluteCapacityAdd(VehicleTypeFluteCapacitiesInnerEditableListViewModel editableListViewModel, Models.VehicleTypeFluteCapacityModel model)
    {
      // This form works on the inner list view model rather than the top-level one. The view model
      // is set before InitializeComponent so bindings resolve at once.
      this.DataContext = new VehicleTypeFluteCapacityAddViewModel(editableListViewModel, model);
      this.InitializeComponent();
    }
  }
}
