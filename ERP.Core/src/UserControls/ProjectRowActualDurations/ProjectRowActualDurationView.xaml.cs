/*
 * User control that shows a project row's actual duration, loading only its XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProjectRowActualDurations
{
    public partial class ProjectRowActualDurationView : UserControl, DynaUserControl
    {
        public ProjectRowActualDurationView()
        {
            // Bindings depend on a DataContext from the XAML or a parent.
            InitializeComponent();
        }
    }
}
