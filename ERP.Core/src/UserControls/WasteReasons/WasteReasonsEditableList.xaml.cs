namespace ERP.Core.UserControls.WasteReasons
{
  // System
  using System.Windows.Controls;

  using ViewModels;
  /// <summary>
  /// Interaction logic for WasteReasonsEditableList.xaml
  /// </summary>
  public partial class WasteReasonsEditableList : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WasteReasonsEditableList"/> class.
    /// </summary>
    public WasteReasonsEditableList()
    {
      // A fresh list view model is created per instance before the XAML loads.
      this.DataContext = new WasteReasonsEditableListViewModel(true);
      this.InitializeComponent();
    }
  }
}
