/*
 * User control for the project status list; each instance creates its own list view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProjectStatus
{
    public partial class ProjectStatusEditableList : UserControl, DynaUserControl
    {
        public ProjectStatusEditableList()
        {
            // What true selects is decided in the view model's constructor.
            DataContext = new ProjectStatusEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
