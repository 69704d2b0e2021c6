/*
 * Builds the report view by creating its view model from a fixed string key, and only then loading
 * the markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.DynaReports;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.CorrugatedSheetPurchaseOrderRowsReport
{
    /// <summary>
    /// Lógica de interacción para CorrugatedSheetPurchaseOrderRowsReport.xaml
    /// </summary>
    public partial class CorrugatedSheetPurchaseOrderRowsReport : UserControl, DynaUserControl
    {
        public CorrugatedSheetPurchaseOrderRowsReport()
        {
            // The string is passed as it stands to the view model's constructor, and that
            // constructor decides how it is used.
            DataContext = new CorrugatedSheetPurchaseOrderRowsReportViewModel("CSPOR");
            InitializeComponent();
        }
    }
}
