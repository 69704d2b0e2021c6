/*
 * A city-adding form that either takes its data context from its parent or builds one from a list
 * view model and a city model.
 */
namespace ERP.Core.UserControls.Geographics.Cities;

using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for CityAdd.xaml.
/// </summary>
public partial class CityAdd : UserControl, DynaUserControl
{
    /// <summary>
    /// DataContext stays unset here, so the bindings resolve against whatever the parent element
    /// passes down.
    /// </summary>
    public CityAdd()
    {
        this.InitializeComponent();
    }

    public CityAdd(CitiesEditableListViewModel editableListViewModel, CityModel model)
    {
        // Both arguments go to CityAddViewModel, and it is assigned before InitializeComponent
        // builds the bound elements.
        this.DataContext = new CityAddViewModel(editableListViewModel, model);
        this.InitializeComponent();
    }
}
