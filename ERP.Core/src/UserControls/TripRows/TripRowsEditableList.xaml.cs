namespace ERP.Core.UserControls.TripRows;

using System.Windows.Controls;

using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for TripRowsEditableList.xaml
/// </summary>
public partial class TripRowsEditableList : UserControl, DynaUserControl
{
    /// <summary>
    /// No view model is created here; the list gets its DataContext from a parent or from the
    /// caller.
    /// </summary>
    public TripRowsEditableList() { this.InitializeComponent(); }
}
