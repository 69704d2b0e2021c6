namespace ERP.Core.UserControls.WasteReasons
{
  // System
  using System.Windows.Controls;

  using ViewModels;

  /// <summary>
  /// Interaction logic for WasteReasonAdd.xaml
  /// </summary>
  public partial class WasteReasonAdd : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WasteReasonAdd"/> class.
    /// </summary>
    public WasteReasonAdd()
    {
      // DataContext is not set, so the parent's applies.
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WasteReasonAdd"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    public WasteReasonAdd(WasteReasonsEditableListViewModel editableListViewModel, Models.WasteReasonModel model)
    {
      // The view model is set before InitializeComponent so XAML bindings resolve against it. It
      // ties the new reason to its list.
      this.DataContext = new WasteReasonAddViewModel(editableListViewModel, model);
      this.InitializeComponent();
    }
  }
}
