namespace ERP.Core.UserControls.ConaiCodifications
{
  // System
  using System.Windows.Controls;

  using ViewModels;
  /// <summary>
  /// Interaction logic for ConaiCodificationsEditableList.xaml
  /// </summary>
  public partial class ConaiCodificationsEditableList : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConaiCodificationsEditableList"/> class.
    /// </summary>
    public ConaiCodificationsEditableList()
    {
      // The list builds its own view model before the XAML loads, so every instance starts with a
      // fresh list.
      this.DataContext = new ConaiCodificationsEditableListViewModel(true);
      this.InitializeComponent();
    }
  }
}
