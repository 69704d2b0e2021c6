namespace ERP.Core.UserControls.ClosingCodes
{
  // System
  using System.Windows.Controls;
  using ViewModels;

  /// <summary>
  /// Interaction logic for ClosingCodeEdit.xaml
  /// </summary>
  public partial class ClosingCodeEdit : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ClosingCodeEdit"/> class.
    /// </summary>
    public ClosingCodeEdit()
    {
      // DataContext is not set, so the parent's DataContext is inherited.
      this.InitializeComponent();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ClosingCodeEdit"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    /// <param name="closingCodeId">ClosingCode identificator</param>
    public ClosingCodeEdit(ClosingCodesEditableListViewModel editableListViewModel, int closingCodeId)
    {
      // The edit view model receives the owning list and the closing code id. It is set before the
      // XAML loads so bindings see it.
      this.DataContext = new ClosingCodeEditViewModel(editableListViewModel, closingCodeId);
      this.InitializeComponent();
    }
  }
}
