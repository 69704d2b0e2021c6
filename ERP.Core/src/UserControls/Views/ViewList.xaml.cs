namespace ERP.Core.UserControls.Views
{
  // System
  using System.Windows;
  using System.Windows.Controls;

  // Namespaces
  using ERP.Core.UserControls.Styles.Components.Grids;
   
  //TOMS toolbox

  /// <summary>
  /// Interaction logic for ViewList
  /// </summary>
  public partial class ViewList : UserControl
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewList"/> class.
    /// </summary>
    public ViewList()
    {
      this.InitializeComponent();
      // Focus waits for Loaded because the filter box cannot take focus before it is in the visual
      // tree.
      this.Loaded += OnLoadedEventHandler;
    }

    private void OnLoadedEventHandler(object sender, RoutedEventArgs e)
    {
      this.Filter.Focus();
      // Loaded can fire again whenever the control re-enters the visual tree. Unsubscribing here
      // moves focus to the filter only on the first load.
      this.Loaded -= OnLoadedEventHandler;
    }
    #endregion
  }
}
