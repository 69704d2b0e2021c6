using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database.Context.DapperContext.Procedures;
using System.Windows.Controls;
using ERP.Core.Themes;
using ERP.Core.ViewModels.BaseViewModelClasses;

namespace ERP.Core.UserControls.ProjectRows
{
    public partial class ProjectRowsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Unlike the other list controls, no view model is created here, so DataContext must be
        /// supplied by whoever hosts it.
        /// </summary>
        public ProjectRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
