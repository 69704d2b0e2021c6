/*
 * Code-behind for the inventory report control. The constructor builds its view model with the
 * string "InventoryReport" and sets it as the data context before the XAML layout loads.
 */
using ERP.Core.ViewModels.DynaReports.InventoryReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.InventoryReport
{
    /// <summary>
    /// Logica di interazione per InventoryReport.xaml
    /// </summary>
    public partial class InventoryReport : UserControl
    {
        #region Init
        /// <summary>
        /// StartView
        /// </summary>
        public InventoryReport()
        {
            this.DataContext = new InventoryReportViewModel("InventoryReport");
            InitializeComponent();
        }
        #endregion
    }
}
