/*
 * User control for the list of project row actual durations; code-behind only loads the XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProjectRowActualDurations
{
    public partial class ProjectRowActualDurationsEditableList : UserControl, DynaUserControl
    {
        public ProjectRowActualDurationsEditableList()
        {
            // Unlike the other list controls, no view model is created here.
            InitializeComponent();
        }
    }
}
