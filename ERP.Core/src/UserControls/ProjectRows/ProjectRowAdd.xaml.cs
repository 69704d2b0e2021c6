/*
 * User control for adding a project row; its second constructor builds a ProjectRowAddViewModel
 * from the list view model and row model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectRows
{
    public partial class ProjectRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext to the XAML or a parent element.
        /// </summary>
        public ProjectRowAdd()
        {
            InitializeComponent();
        }

        public ProjectRowAdd(ProjectRowsEditableListViewModel editableListViewModel, ProjectRowModel model)
        {
            // Set before InitializeComponent so loaded elements inherit it immediately.
            DataContext = new ProjectRowAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
