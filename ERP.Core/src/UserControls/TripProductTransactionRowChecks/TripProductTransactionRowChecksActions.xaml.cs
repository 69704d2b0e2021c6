namespace ERP.Core.UserControls.TripProductTransactionRowChecks
{
  using ERP.Core.ViewModels;

  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for TripProductTransactionRowChecksActions.xaml
  /// </summary>
  public partial class TripProductTransactionRowChecksActions : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TripProductTransactionRowChecksActions"/> class.
    /// </summary>
    public TripProductTransactionRowChecksActions()
    {
      // DataContext is never set here, so the action bar binds to the parent's view model.
      this.InitializeComponent();
    }
  }
}
