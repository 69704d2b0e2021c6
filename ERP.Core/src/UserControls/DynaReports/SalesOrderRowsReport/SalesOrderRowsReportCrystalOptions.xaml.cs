/*
 * Loads only the options panel markup and sets no view model of its own.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.SalesOrderRowsReport
{
    /// <summary>
    /// Lógica de interacción para SalesOrderRowsReportCrystalOptions.xaml
    /// </summary>
    public partial class SalesOrderRowsReportCrystalOptions : UserControl
    {
        public SalesOrderRowsReportCrystalOptions()
        {
            // The panel inherits the DataContext of the element that hosts it.
            InitializeComponent();
        }
    }
}
