/*
 * Code-behind for the add-role form, which can run with an inherited data context or with a view
 * model tied to the roles list and a role model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Roles
{
    /// <summary>
    /// Logica di interazione per RoleAdd.xaml
    /// </summary>
    public partial class RoleAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings use whatever the control inherits from its
        /// parent.
        /// </summary>
        public RoleAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list view model and the model both go to the add view model before
        /// InitializeComponent.
        /// </summary>
        public RoleAdd(RolesEditableListViewModel editableListViewModel, RoleModel model)
        {
            DataContext = new RoleAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
