/*
 * Builds a report view by assigning its view model first and then loading its markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.DynaReports;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.DeclarationsReport
{
    /// <summary>
    /// Lógica de interacción para DeclarationsReport.xaml
    /// </summary>
    public partial class DeclarationsReport : UserControl
    {
        public DeclarationsReport()
        {
            // Because this comes before InitializeComponent, the bindings in the markup resolve
            // against this instance from the start.
            DataContext = new DeclarationsReportViewModel("DCLRP");
            InitializeComponent();
        }
    }
}
