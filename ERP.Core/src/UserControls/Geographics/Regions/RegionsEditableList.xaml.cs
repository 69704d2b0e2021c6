/*
 * Hosts the editable region list and creates a fresh list view model each time it is constructed.
 */
namespace ERP.Core.UserControls.Geographics.Regions;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Lógica de interacción para RegionsEditableList.xaml.
/// </summary>
public partial class RegionsEditableList : UserControl, DynaUserControl
{
    public RegionsEditableList()
    {
        // Set before the markup loads, so the elements built by InitializeComponent inherit this
        // view model.
        this.DataContext = new RegionsEditableListViewModel(true);
        this.InitializeComponent();
    }
}
