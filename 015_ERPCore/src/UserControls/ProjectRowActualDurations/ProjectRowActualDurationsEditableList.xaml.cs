using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database.Context.DapperContext.Procedures;
using System.Windows.Controls;
using ERP.Core.Themes;
using ERP.Core.ViewModels.BaseViewModelClasses;

namespace ERP.Core.UserControls.ProjectRowActualDurations
{
    public partial class ProjectRowActualDurationsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// No view model is created here, so the hosting code must set DataContext before bindings
        /// produce data.
        /// </summary>
        public ProjectRowActualDurationsEditableList()
        {
            InitializeComponent();
        }
    }
}
