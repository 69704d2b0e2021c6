namespace ERP.Core.UserControls.ClosingCodes
{
  // System
  using System.Windows.Controls;

  using ViewModels;

  /// <summary>
  /// Interaction logic for ClosingCodeAdd.xaml
  /// </summary>
  public partial class ClosingCodeAdd : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ClosingCodeAdd"/> class.
    /// </summary>
    public ClosingCodeAdd()
    {
      // DataContext is not set here, so it comes from the parent.
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClosingCodeAdd"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    public ClosingCodeAdd(ClosingCodesEditableListViewModel editableListViewModel, Models.ClosingCodeModel model)
    {
      // The view model is assigned before InitializeComponent so XAML bindings resolve against it
      // immediately. It links the new model to its owning list.
      this.DataContext = new ClosingCodeAddViewModel(editableListViewModel, model);
      this.InitializeComponent();
    }
  }
}
