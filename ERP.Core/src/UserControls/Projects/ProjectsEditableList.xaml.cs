/*
 * User control for the projects list; each instance builds a separate list view model as its
 * binding source.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Projects
{
    public partial class ProjectsEditableList : UserControl, DynaUserControl
    {
        public ProjectsEditableList()
        {
            // The meaning of the true argument is set by the view model's constructor.
            DataContext = new ProjectsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
