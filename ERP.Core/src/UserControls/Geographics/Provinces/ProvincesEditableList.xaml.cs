/*
 * Hosts the editable province list and creates a fresh list view model each time it is
 * constructed.
 */
namespace ERP.Core.UserControls.Geographics.Provinces;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Lógica de interacción para ProvincesEditableList.xaml.
/// </summary>
public partial class ProvincesEditableList : UserControl, DynaUserControl
{
    public ProvincesEditableList()
    {
        // Set before the markup loads, so the elements built by InitializeComponent inherit this
        // view model.
        this.DataContext = new ProvincesEditableListViewModel(true);
        this.InitializeComponent();
    }
}
