/*
 * Code-behind for the check list edit form. Its edit view model receives the owning list view
 * model and the id of the check list to edit.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;


namespace ERP.Core.UserControls.CheckLists
{
    /// <summary>
    /// Lógica de interacción para CheckListEdit.xaml
    /// </summary>
    public partial class CheckListEdit : UserControl, DynaUserControl
    {
        public CheckListEdit()
        {
            InitializeComponent();

        }

        public CheckListEdit(CheckListsEditableListViewModel editableListViewModel, int checkListId)
        {
            DataContext = new CheckListEditViewModel(editableListViewModel, checkListId);

            InitializeComponent();
        }
    }
}
