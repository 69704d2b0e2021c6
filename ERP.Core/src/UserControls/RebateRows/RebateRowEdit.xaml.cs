/*
 * Code-behind for the rebate row edit form, pairing it with an edit view model over the owning
 * inner list and the row model being changed.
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
/// Interaction logic for RebateRowEdit.xaml
/// </summary>
public partial class RebateRowEdit : UserControl, DynaUserControl
{
    public RebateRowEdit() { this.InitializeComponent(); }

    public RebateRowEdit(BaseInnerEditableListViewModel<RebateRowModel, RebateRow> innerEditableListViewModel, RebateRowModel entityModel)
    {
        // Assigned ahead of InitializeComponent so the XAML bindings resolve against this view
        // model as they are created.
        this.DataContext = new RebateRowEditViewModel(innerEditableListViewModel, entityModel);

        this.InitializeComponent();
    }
}
