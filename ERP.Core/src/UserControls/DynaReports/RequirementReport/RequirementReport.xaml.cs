/*
 * Code-behind for a report control. Its constructor creates the view model with the string "RR" as
 * given and sets it as the data context before the XAML layout loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.RequirementReport
{
    /// <summary>
    /// Logica di interazione per RequirementReport.xaml
    /// </summary>
    public partial class RequirementReport : UserControl, DynaUserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public RequirementReport()
        {
            this.DataContext = new RequirementReportViewModel("RR");
            InitializeComponent();
        }
        #endregion
    }
}
