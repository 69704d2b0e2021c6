/*
 * User control for editing a project, binding its XAML to a ProjectEditViewModel made from the
 * list view model and project model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.Projects
{
    public partial class ProjectEdit : UserControl, DynaUserControl
    {
        public ProjectEdit()
        {
            // Sets no DataContext; the XAML or a parent must supply it.
            InitializeComponent();
        }

        public ProjectEdit(ProjectsEditableListViewModel editableListViewModel, ProjectModel model)
        {
            // Set before InitializeComponent so the loaded elements inherit it right away.
            DataContext = new ProjectEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
