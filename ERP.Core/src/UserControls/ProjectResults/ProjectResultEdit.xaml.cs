/*
 * User control for editing a project result; its second constructor wraps the given list view
 * model and model in a ProjectResultEditViewModel as binding source.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectResults
{
    public partial class ProjectResultEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset here, so the XAML or the parent element decides what the
        /// bindings read.
        /// </summary>
        public ProjectResultEdit()
        {
            InitializeComponent();
        }

        public ProjectResultEdit(ProjectResultsEditableListViewModel editableListViewModel, ProjectResultModel model)
        {
            // Set ahead of InitializeComponent so the loaded elements inherit this view model from
            // the start.
            DataContext = new ProjectResultEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
