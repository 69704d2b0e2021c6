namespace ERP.Core.UserControls.ClosingCodes
{
  // System
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for Selector.xaml
  /// </summary>
  public partial class Selector : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Selector"/> class.
    /// </summary>
    public Selector()
    {
      // This sets no DataContext, so bindings resolve against the parent's.
      this.InitializeComponent();
    }
  }
}
