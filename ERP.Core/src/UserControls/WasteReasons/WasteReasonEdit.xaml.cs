namespace ERP.Core.UserControls.WasteReasons
{
  // System
  using System.Windows.Controls;
  using ViewModels;

  /// <summary>
  /// Interaction logic for WasteReasonEdit.xaml
  /// </summary>
  public partial class WasteReasonEdit : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WasteReasonEdit"/> class.
    /// </summary>
    public WasteReasonEdit()
    {
      // This constructor sets no DataContext, so the inherited one is used.
      this.InitializeComponent();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="WasteReasonEdit"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    /// <param name="wasteReasonId">WasteReason identificator</param>
    public WasteReasonEdit(WasteReasonsEditableListViewModel editableListViewModel, int wasteReasonId)
    {
      // The edit view model gets the list and the waste reason id. It is set before the XAML loads
      // so bindings resolve immediately.
      this.DataContext = new WasteReasonEditViewModel(editableListViewModel, wasteReasonId);
      this.InitializeComponent();
    }
  }
}
