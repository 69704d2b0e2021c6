/*
 * User control whose XAML binds to a ProjectResultAddViewModel built from the list view model and
 * project result model handed to its second constructor.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectResults
{
    public partial class ProjectResultAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the XAML or a parent element supplies.
        /// </summary>
        public ProjectResultAdd()
        {
            InitializeComponent();
        }

        public ProjectResultAdd(ProjectResultsEditableListViewModel editableListViewModel, ProjectResultModel model)
        {
            // Assigned before InitializeComponent, so the elements loaded from XAML inherit it as
            // soon as they are created.
            DataContext = new ProjectResultAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
