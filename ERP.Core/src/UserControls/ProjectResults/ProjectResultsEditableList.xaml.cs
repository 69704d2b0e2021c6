/*
 * User control for the project results list; each instance creates its own list view model rather
 * than sharing one.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProjectResults
{
    public partial class ProjectResultsEditableList : UserControl, DynaUserControl
    {
        public ProjectResultsEditableList()
        {
            // The true argument's meaning lies in the view model's constructor.
            DataContext = new ProjectResultsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
