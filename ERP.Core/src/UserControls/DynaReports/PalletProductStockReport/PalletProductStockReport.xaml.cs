/*
 * Code-behind for the pallet product stock report control. The constructor passes the control's
 * own name to a new view model as a string and sets that view model as the data context before
 * loading the layout.
 */
using ERP.Core.ViewModels.DynaReports.PalletProductStockReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.PalletProductStockReport
{
    /// <summary>
    /// Logica di interazione per PalletProductStockReport.xaml
    /// </summary>
    public partial class PalletProductStockReport : UserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public PalletProductStockReport()
        {
            this.DataContext = new PalletProductStockReportViewModel("PalletProductStockReport");
            InitializeComponent();
        }
        #endregion
    }
}
