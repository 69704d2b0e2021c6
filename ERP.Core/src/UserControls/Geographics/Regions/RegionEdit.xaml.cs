/*
 * A region-editing form that either inherits its data context or builds one from a list view model
 * and a region id.
 */
namespace ERP.Core.UserControls.Geographics.Regions;

using System.Windows.Controls;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for RegionEdit.xaml.
/// </summary>
public partial class RegionEdit : UserControl, DynaUserControl
{
    /// <summary>
    /// With no DataContext set, the bindings use the one inherited from the parent element.
    /// </summary>
    public RegionEdit()
    {
        this.InitializeComponent();
    }

    public RegionEdit(RegionsEditableListViewModel editableListViewModel, int regionId)
    {
        // The edit view model gets the region id rather than a model.
        this.DataContext = new RegionEditViewModel(editableListViewModel, regionId);
        this.InitializeComponent();
    }
}
