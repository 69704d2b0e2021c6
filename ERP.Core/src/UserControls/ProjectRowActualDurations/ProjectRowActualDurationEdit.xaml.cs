/*
 * User control for editing a project row's actual duration; code-behind just loads its XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Notification.Wpf;

namespace ERP.Core.UserControls.ProjectRowActualDurations
{
    public partial class ProjectRowActualDurationEdit : UserControl, DynaUserControl
    {
        public ProjectRowActualDurationEdit()
        {
            // Without a DataContext set here, the XAML or parent element must supply one.
            InitializeComponent();
        }
    }
}
