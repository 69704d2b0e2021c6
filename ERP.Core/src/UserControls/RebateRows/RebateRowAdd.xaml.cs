/*
 * Code-behind for the rebate row add form, whose DataContext is an add view model tied to the
 * owning inner list and the row's model.
 */
namespace ERP.Core.UserControls.RebateRows;

using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;

/// <summary>
/// Interaction logic for RebateRowAdd.xaml
/// </summary>
public partial class RebateRowAdd : UserControl, DynaUserControl
{
    /// <summary>
    /// Without arguments no view model is created, so DataContext comes from the parent element or
    /// the markup.
    /// </summary>
    public RebateRowAdd() { this.InitializeComponent(); }

    public RebateRowAdd(BaseInnerEditableListViewModel<RebateRowModel, RebateRow> innerEditableListViewModel, RebateRowModel entityModel)
    {
        this.DataContext = new RebateRowAddViewModel(innerEditableListViewModel, entityModel);

        this.InitializeComponent();
    }
}
