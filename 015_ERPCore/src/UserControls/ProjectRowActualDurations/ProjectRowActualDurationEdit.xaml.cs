using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database.Context.DapperContext.Procedures;
using System.Windows.Controls;
using Notification.Wpf;
using ERP.Core.ViewModels.BaseViewModelClasses;

namespace ERP.Core.UserControls.ProjectRowActualDurations
{
    public partial class ProjectRowActualDurationEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Only a parameterless constructor exists, so the DataContext must come from the host.
        /// </summary>
        public ProjectRowActualDurationEdit()
        {
            InitializeComponent();
        }
    }
}
