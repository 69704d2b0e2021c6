/*
 * Code-behind for the warehouse valuation report control. The constructor passes the control's own
 * name to a new view model as a string and sets that view model as the data context before loading
 * the layout.
 */
using ERP.Core.ViewModels.DynaReports.WarehouseValuationReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.WarehouseValuationReport
{
    /// <summary>
    /// Logica di interazione per WarehouseValuationReport.xaml
    /// </summary>
    public partial class WarehouseValuationReport : UserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public WarehouseValuationReport()
        {
            this.DataContext = new WarehouseValuationReportViewModel("WarehouseValuationReport");
            InitializeComponent();
        }
        #endregion
    }
}
