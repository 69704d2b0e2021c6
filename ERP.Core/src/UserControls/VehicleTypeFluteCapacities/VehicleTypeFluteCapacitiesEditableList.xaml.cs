namespace ERP.Core.UserControls.VehicleTypeFluteCapacities
{
  // System
  using System.Windows.Controls;

  using ERP.Core.ViewModels;
  /// <summary>
  /// Interaction logic for VehicleTypeFluteCapacitiesEditableList.xaml
  /// </summary>
  public partial class VehicleTypeFluteCapacitiesEditableList : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleTypeFluteCapacitiesEditableList"/> class.
    /// </summary>
    public VehicleTypeFluteCapacitiesEditableList()
    {
      // Each instance builds its own top-level list view model before the XAML loads.
      this.DataContext = new VehicleTypeFluteCapacitiesEditableListViewModel(true);
      this.InitializeComponent();
    }
  }
}
