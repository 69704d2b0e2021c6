/*
 * Builds the inventory report view by assigning its view model first and then loading its markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.PaperRollsInventoryReport
{
    /// <summary>
    /// Lógica de interacción para PaperRollsInventoryReport.xaml
    /// </summary>
    public partial class PaperRollsInventoryReport : UserControl, DynaUserControl
    {
        public PaperRollsInventoryReport()
        {
            // The fixed string goes unchanged to the view model constructor, and its meaning is
            // decided there.
            DataContext = new PaperRollsInventoryReportViewModel("BB20");
            InitializeComponent();
        }
    }
}
