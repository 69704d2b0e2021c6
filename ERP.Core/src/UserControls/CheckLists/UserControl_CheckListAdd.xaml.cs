/*
 * Code-behind for the check list add form. The two-argument constructor wraps the owning list view
 * model and the new check list model in an add view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;


namespace ERP.Core.UserControls.CheckLists
{
    /// <summary>
    /// Lógica de interacción para CheckListAdd.xaml
    /// </summary>
    public partial class CheckListAdd : UserControl, DynaUserControl
    {
        public CheckListAdd()
        {
            InitializeComponent();

        }

        public CheckListAdd(CheckListsEditableListViewModel editableListViewModel, CheckListModel model)
        {
            DataContext = new CheckListAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
