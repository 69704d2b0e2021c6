/*
 * Code-behind for a form that adds a user counter, binding to a view model built from the inner
 * list's view model and the counter model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;


namespace ERP.Core.UserControls.UsersCounters
{
    /// <summary>
    /// Lógica de interacción para UserCounterAdd.xaml
    /// </summary>
    public partial class UserCounterAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// No view model is made here, so the DataContext comes from the parent.
        /// </summary>
        public UserCounterAdd()
        {
            InitializeComponent();
        }

        public UserCounterAdd(UsersCountersInnerEditableListViewModel innerEditableListViewModel, UserCounterModel model)
        {
            DataContext = new UserCounterAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
