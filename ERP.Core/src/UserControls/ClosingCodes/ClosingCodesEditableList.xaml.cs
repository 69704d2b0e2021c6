namespace ERP.Core.UserControls.ClosingCodes
{
  // System
  using System.Windows.Controls;

  using ViewModels;
  /// <summary>
  /// Interaction logic for ClosingCodesEditableList.xaml
  /// </summary>
  public partial class ClosingCodesEditableList : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ClosingCodesEditableList"/> class.
    /// </summary>
    public ClosingCodesEditableList()
    {
      // Each list instance creates its own view model before loading XAML, so bindings have it
      // from the start.
      this.DataContext = new ClosingCodesEditableListViewModel(true);
      this.InitializeComponent();
    }
  }
}
