/*
 * A country-adding form that either inherits its data context or builds one from a list view model
 * and a country model.
 */
namespace ERP.Core.UserControls.Geographics.Countries;

using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for CountryAdd.xaml.
/// </summary>
public partial class CountryAdd : UserControl, DynaUserControl
{
    /// <summary>
    /// DataContext stays unset here, so the bindings resolve against whatever the parent element
    /// passes down.
    /// </summary>
    public CountryAdd()
    {
        this.InitializeComponent();
    }

    public CountryAdd(CountriesEditableListViewModel editableListViewModel, CountryModel model)
    {
        // Assigned before InitializeComponent, so the elements it creates inherit this view model.
        this.DataContext = new CountryAddViewModel(editableListViewModel, model);
        this.InitializeComponent();
    }
}
