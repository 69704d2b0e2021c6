/*
 * Code-behind for the add form of a row in a check list's inner editable list. The row view model
 * works with the generic inner list view model, typed by CheckListRowModel and the CheckListRow
 * entity.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;


namespace ERP.Core.UserControls.CheckListRows
{
    /// <summary>
    /// Lógica de interacción para CheckListRowAdd.xaml
    /// </summary>
    public partial class CheckListRowAdd : UserControl, DynaUserControl
    {
        public CheckListRowAdd()
        {
            InitializeComponent();

        }

        public CheckListRowAdd(BaseInnerEditableListViewModel<CheckListRowModel, CheckListRow> innerEditableListViewModel, CheckListRowModel entityModel)
        {
            DataContext = new CheckListRowAddViewModel(innerEditableListViewModel, entityModel);

            InitializeComponent();
        }
    }
}
