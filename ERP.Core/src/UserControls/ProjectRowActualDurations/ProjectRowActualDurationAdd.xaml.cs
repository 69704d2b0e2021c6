/*
 * User control for adding an actual duration to a project row, with only the XAML initialised.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectRowActualDurations
{
    public partial class ProjectRowActualDurationAdd : UserControl, DynaUserControl
    {
        public ProjectRowActualDurationAdd()
        {
            // No DataContext is assigned here, so bindings rely on the XAML or parent.
            InitializeComponent();
        }
    }
}
