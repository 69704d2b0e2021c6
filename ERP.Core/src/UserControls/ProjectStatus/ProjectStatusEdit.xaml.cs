/*
 * User control for editing a project status, identified by id rather than by a model object, and
 * bound to a ProjectStatusEditViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectStatus
{
    public partial class ProjectStatusEdit : UserControl, DynaUserControl
    {
        public ProjectStatusEdit()
        {
            // Without a DataContext here, bindings take one from the XAML or parent.
            InitializeComponent();
        }

        /// <summary>
        /// The this() call runs InitializeComponent first, so DataContext is assigned only after
        /// the XAML has loaded.
        /// </summary>
        public ProjectStatusEdit(ProjectStatusEditableListViewModel editableListViewModel, int projectStatusId) : this()
        {
            DataContext = new ProjectStatusEditViewModel(editableListViewModel, projectStatusId);
        }
    }
}
