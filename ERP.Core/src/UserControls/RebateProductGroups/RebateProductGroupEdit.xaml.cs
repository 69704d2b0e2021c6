/*
 * Code-behind for the rebate product group edit form, wiring an edit view model built from the
 * parent list and the entity model into DataContext.
 */
namespace ERP.Core.UserControls.RebateProductGroups;

using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

/// <summary>
/// Interaction logic for RebateProductGroupEdit.xaml
/// </summary>
public partial class RebateProductGroupEdit : UserControl, DynaUserControl
{
    /// <summary>
    /// Creates no view model, so DataContext is inherited from the parent element unless the markup
    /// sets one.
    /// </summary>
    public RebateProductGroupEdit()
    {
        this.InitializeComponent();
    }

    public RebateProductGroupEdit(
            BaseInnerEditableListViewModel<RebateProductGroupModel, RebateProductGroup> innerEditableListViewModel,
            RebateProductGroupModel entityModel
        )
    {
        this.DataContext = new RebateProductGroupEditViewModel(innerEditableListViewModel, entityModel);

        this.InitializeComponent();
    }
}
