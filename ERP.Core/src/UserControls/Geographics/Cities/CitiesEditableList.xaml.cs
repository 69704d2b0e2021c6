/*
 * Hosts the editable city list and creates a fresh list view model each time it is constructed.
 */
namespace ERP.Core.UserControls.Geographics.Cities;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Lógica de interacción para CitiesEditableList.xaml.
/// </summary>
public partial class CitiesEditableList : UserControl, DynaUserControl
{
    public CitiesEditableList()
    {
        // Set before the markup loads, so the elements built by InitializeComponent inherit this
        // view model.
        this.DataContext = new CitiesEditableListViewModel(true);
        this.InitializeComponent();
    }
}
