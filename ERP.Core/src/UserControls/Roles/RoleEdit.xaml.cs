/*
 * Code-behind for the edit-role form, which can run with an inherited data context or with a view
 * model built from the roles list and a role id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Roles
{
    /// <summary>
    /// Logica di interazione per RoleEdit.xaml
    /// </summary>
    public partial class RoleEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings fall back to the inherited context.
        /// </summary>
        public RoleEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the role id is passed, so loading the role is left to RoleEditViewModel.
        /// </summary>
        public RoleEdit(RolesEditableListViewModel editableListViewModel, int roleId)
        {
            DataContext = new RoleEditViewModel(editableListViewModel, roleId);

            InitializeComponent();
        }
    }
}
