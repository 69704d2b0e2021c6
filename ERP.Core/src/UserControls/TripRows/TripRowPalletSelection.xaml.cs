namespace ERP.Core.UserControls.TripRows;

using System.Windows.Controls;

using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for TripRowPalletSelection.xaml
/// </summary>
public partial class TripRowPalletSelection : UserControl, DynaUserControl
{
    /// <summary>
    /// No DataContext is set here, so the bindings depend on one inherited from a parent or
    /// assigned by the caller.
    /// </summary>
    public TripRowPalletSelection() { this.InitializeComponent(); }
}
