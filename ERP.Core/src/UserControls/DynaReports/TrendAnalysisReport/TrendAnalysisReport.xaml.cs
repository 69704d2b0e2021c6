/*
 * Code-behind for the trend analysis report control. The constructor creates its view model with
 * the string "TrendAnalysisReport" and sets it as the data context before the XAML layout loads.
 */
using ERP.Core.ViewModels.DynaReports.TrendAnalysisReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.TrendAnalysisReport
{
    /// <summary>
    /// Logica di interazione per TrendAnalysisReport.xaml
    /// </summary>
    public partial class TrendAnalysisReport : UserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public TrendAnalysisReport()
        {
            this.DataContext = new TrendAnalysisReportViewModel("TrendAnalysisReport");
            InitializeComponent();
        }
        #endregion
    }
}
