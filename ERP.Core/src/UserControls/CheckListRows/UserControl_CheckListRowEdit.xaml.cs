/*
 * Code-behind for the check list row edit form. Unlike the carriage type and check list edit
 * forms, it receives the row model itself rather than an id.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;


namespace ERP.Core.UserControls.CheckListRows
{
    /// <summary>
    /// Lógica de interacción para CheckListRowEdit.xaml
    /// </summary>
    public partial class CheckListRowEdit : UserControl, DynaUserControl
    {
        public CheckListRowEdit()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The row model is passed straight to the edit view model, so nothing here looks the row
        /// up by id.
        /// </summary>
        public CheckListRowEdit(BaseInnerEditableListViewModel<CheckListRowModel, CheckListRow> innerEditableListViewModel, CheckListRowModel model)
        {
            DataContext = new CheckListRowEditViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
