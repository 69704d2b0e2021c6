namespace ERP.Core.UserControls.ConaiCodifications
{
  // System
  using System.Windows.Controls;
  using ViewModels;

  /// <summary>
  /// Interaction logic for ConaiCodificationEdit.xaml
  /// </summary>
  public partial class ConaiCodificationEdit : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConaiCodificationEdit"/> class.
    /// </summary>
    public ConaiCodificationEdit()
    {
      // This constructor sets no DataContext, so the one inherited from the parent applies.
      this.InitializeComponent();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ConaiCodificationEdit"/> class.
    /// </summary>
    /// <param name="editableListViewModel">List of items</param>
    /// <param name="conaiCodificationId">ConaiCodification identificator</param>
    public ConaiCodificationEdit(ConaiCodificationsEditableListViewModel editableListViewModel, int conaiCodificationId)
    {
      // The edit view model gets the list and the id of the item. It is assigned before the XAML
      // loads so bindings find it at once.
      this.DataContext = new ConaiCodificationEditViewModel(editableListViewModel, conaiCodificationId);
      this.InitializeComponent();
    }
  }
}
