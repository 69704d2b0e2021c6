/*
 * Code-behind for a form that edits a user counter; its edit view model takes the same two
 * arguments as the add form's, the inner list's view model and the counter model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;


namespace ERP.Core.UserControls.UsersCounters
{
    /// <summary>
    /// Lógica de interacción para UserCounterEdit.xaml
    /// </summary>
    public partial class UserCounterEdit : UserControl, DynaUserControl
    {
        public UserCounterEdit()
        {
            InitializeComponent();
        }

        public UserCounterEdit(UsersCountersInnerEditableListViewModel innerEditableListViewModel, UserCounterModel model)
        {
            DataContext = new UserCounterEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
