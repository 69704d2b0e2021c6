/*
 * A country-editing form that either inherits its data context or builds one from a list view
 * model and a country id.
 */
namespace ERP.Core.UserControls.Geographics.Countries;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for CountryEdit.xaml.
/// </summary>
public partial class CountryEdit : UserControl, DynaUserControl
{
    /// <summary>
    /// With no DataContext set, the bindings use the one inherited from the parent element.
    /// </summary>
    public CountryEdit()
    {
        this.InitializeComponent();
    }

    public CountryEdit(CountriesEditableListViewModel editableListViewModel, int countryId)
    {
        // The edit view model gets the country id rather than a model.
        this.DataContext = new CountryEditViewModel(editableListViewModel, countryId);
        this.InitializeComponent();
    }
}
