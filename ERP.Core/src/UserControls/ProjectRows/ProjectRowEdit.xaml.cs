/*
 * User control for editing a project row, bound to a ProjectRowEditViewModel made from the list
 * view model and row model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectRows
{
    public partial class ProjectRowEdit : UserControl, DynaUserControl
    {
        public ProjectRowEdit()
        {
            // No DataContext here; the XAML or parent supplies it.
            InitializeComponent();
        }

        public ProjectRowEdit(ProjectRowsEditableListViewModel editableListViewModel, ProjectRowModel model)
        {
            // Assigned before the XAML loads, so its elements inherit it on creation.
            DataContext = new ProjectRowEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
