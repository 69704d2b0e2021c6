/*
 * Project-add form; the two-argument constructor binds it to a view model built from the owning
 * list view model and a project model.
 */
namespace ERP.Core.UserControls.Projects
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;
    using ERP.Core.Models;

    /// <summary>
    /// Interaction logic for ProjectAdd.xaml
    /// </summary>
    public partial class ProjectAdd : UserControl, DynaUserControl
    {
        public ProjectAdd()
        {
            InitializeComponent();
        }

        public ProjectAdd(ProjectsEditableListViewModel editableListViewModel, ProjectModel model)
        {
            // Set before InitializeComponent so bindings built from the XAML find the view model
            // at once.
            DataContext = new ProjectAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
