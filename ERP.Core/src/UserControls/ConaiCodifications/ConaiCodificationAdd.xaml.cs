namespace ERP.Core.UserControls.ConaiCodifications
{
  // System
  using System.Windows.Controls;

  // Application
  using ViewModels;

  /// <summary>
  /// Interaction logic for ConaiCodificationAdd.xaml
  /// </summary>
  public partial class ConaiCodificationAdd : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConaiCodificationAdd"/> class.
    /// </summary>
    public ConaiCodificationAdd()
    {
      // This constructor leaves DataContext unset, so bindings use whatever the parent supplies.
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConaiCodificationAdd"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    public ConaiCodificationAdd(ConaiCodificationsEditableListViewModel editableListViewModel, Models.ConaiCodificationModel model)
    {
      // The view model is set before InitializeComponent so the bindings parsed from XAML resolve
      // against it from the start. The new item and the list it joins are passed together.
      this.DataContext = new ConaiCodificationAddViewModel(editableListViewModel, model);
      this.InitializeComponent();
    }
  }
}
