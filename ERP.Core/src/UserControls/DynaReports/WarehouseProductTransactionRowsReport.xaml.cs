/*
 * DynaUserControl report control that creates its view model from a fixed code string and sets it
 * before loading XAML.
 */
using ERP.Core.DynaReports;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports
{
    public partial class WarehouseProductTransactionRowsReport : UserControl, DynaUserControl
    {
        public WarehouseProductTransactionRowsReport()
        {
            DataContext = new WarehouseProductTransactionRowsReportViewModel("WPTRR");
            InitializeComponent();
        }
    }
}
