/*
 * User control for adding a project status; its second constructor builds a
 * ProjectStatusAddViewModel from the list view model and status model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectStatus
{
    public partial class ProjectStatusAdd : UserControl, DynaUserControl
    {
        public ProjectStatusAdd()
        {
            // Sets no DataContext, leaving it to the XAML or a parent element.
            InitializeComponent();
        }

        public ProjectStatusAdd(ProjectStatusEditableListViewModel editableListViewModel, ProjectStatusModel model)
        {
            // Set before InitializeComponent so the loaded elements inherit it when created.
            DataContext = new ProjectStatusAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
