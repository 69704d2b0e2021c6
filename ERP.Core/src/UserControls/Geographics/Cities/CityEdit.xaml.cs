/*
 * A city-editing form that either inherits its data context or builds one from a list view model
 * and a city id.
 */
namespace ERP.Core.UserControls.Geographics.Cities;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for CityEdit.xaml.
/// </summary>
public partial class CityEdit : UserControl, DynaUserControl
{
    /// <summary>
    /// With no DataContext set, the bindings use the one inherited from the parent element.
    /// </summary>
    public CityEdit()
    {
        this.InitializeComponent();
    }

    public CityEdit(CitiesEditableListViewModel editableListViewModel, int cityId)
    {
        // The edit view model gets the city id rather than a model.
        this.DataContext = new CityEditViewModel(editableListViewModel, cityId);
        this.InitializeComponent();
    }
}
