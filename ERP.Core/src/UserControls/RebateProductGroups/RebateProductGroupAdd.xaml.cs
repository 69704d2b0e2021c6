/*
 * Code-behind for the rebate product group add form, binding its markup to an add view model built
 * from the parent list and the entity model.
 */
namespace ERP.Core.UserControls.RebateProductGroups;

using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

/// <summary>
/// Interaction logic for RebateProductGroupAdd.xaml
/// </summary>
public partial class RebateProductGroupAdd : UserControl, DynaUserControl
{
    public RebateProductGroupAdd()
    {
        this.InitializeComponent();
    }

    public RebateProductGroupAdd(
            BaseInnerEditableListViewModel<RebateProductGroupModel, RebateProductGroup> innerEditableListViewModel,
            RebateProductGroupModel entityModel
        )
    {
        // Set before InitializeComponent so the bindings created while the markup loads already
        // find this view model.
        this.DataContext = new RebateProductGroupAddViewModel(innerEditableListViewModel, entityModel);

        this.InitializeComponent();
    }
}
