/*
 * Code-behind for the shipped-per-production-quality report control. The constructor passes the
 * control's own name to a new view model as a string and makes that view model the data context
 * before InitializeComponent builds the layout.
 */
using ERP.Core.ViewModels.DynaReports.ShippedPerProductionQualityReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ShippedPerProductionQualityReport
{
    /// <summary>
    /// Logica di interazione per ShippedPerProductionQualityReport.xaml
    /// </summary>
    public partial class ShippedPerProductionQualityReport : UserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public ShippedPerProductionQualityReport()
        {
            this.DataContext = new ShippedPerProductionQualityReportViewModel("ShippedPerProductionQualityReport");
            InitializeComponent();
        }
        #endregion
    }
}
