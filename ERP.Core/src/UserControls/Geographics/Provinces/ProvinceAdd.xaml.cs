/*
 * A province-adding form that either inherits its data context or builds one from a list view
 * model and a province model.
 */
namespace ERP.Core.UserControls.Geographics.Provinces;

using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

/// <summary>
/// Interaction logic for ProvinceAdd.xaml.
/// </summary>
public partial class ProvinceAdd : UserControl, DynaUserControl
{
    /// <summary>
    /// DataContext stays unset here, so the bindings resolve against whatever the parent element
    /// passes down.
    /// </summary>
    public ProvinceAdd()
    {
        this.InitializeComponent();
    }

    public ProvinceAdd(ProvincesEditableListViewModel editableListViewModel, ProvinceModel model)
    {
        // Assigned before InitializeComponent, so the elements it creates inherit this view model.
        this.DataContext = new ProvinceAddViewModel(editableListViewModel, model);
        this.InitializeComponent();
    }
}
