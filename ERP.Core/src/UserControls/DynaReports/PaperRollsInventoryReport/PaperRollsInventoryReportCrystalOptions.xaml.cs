/*
 * Loads only the markup for the report options panel and sets no view model.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.PaperRollsInventoryReport
{
    /// <summary>
    /// Lógica de interacción para PaperRollsInventoryReportCrystalOptions.xaml
    /// </summary>
    public partial class PaperRollsInventoryReportCrystalOptions : UserControl
    {
        public PaperRollsInventoryReportCrystalOptions()
        {
            // With no DataContext set here, the panel inherits the one from whichever element
            // hosts it.
            InitializeComponent();
        }
    }
}
