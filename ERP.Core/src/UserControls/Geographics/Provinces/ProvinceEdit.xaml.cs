/*
 * A province-editing form that either inherits its data context or builds one from a list view
 * model and a province id.
 */
namespace ERP.Core.UserControls.Geographics.Provinces;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for ProvinceEdit.xaml.
/// </summary>
public partial class ProvinceEdit : UserControl, DynaUserControl
{
    /// <summary>
    /// With no DataContext set, the bindings use the one inherited from the parent element.
    /// </summary>
    public ProvinceEdit()
    {
        this.InitializeComponent();
    }

    public ProvinceEdit(ProvincesEditableListViewModel editableListViewModel, int provinceId)
    {
        // The edit view model gets the province id rather than a model.
        this.DataContext = new ProvinceEditViewModel(editableListViewModel, provinceId);
        this.InitializeComponent();
    }
}
