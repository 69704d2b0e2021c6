/*
 * Shows the countries as an editable list, with a view model built with true as DataContext.
 */
namespace ERP.Core.UserControls.Geographics.Countries;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// The countries' list.
/// </summary>
public partial class CountriesEditableList : UserControl, DynaUserControl
{
    public CountriesEditableList()
    {
        this.DataContext = new CountriesEditableListViewModel(true);
        this.InitializeComponent();
    }
}
