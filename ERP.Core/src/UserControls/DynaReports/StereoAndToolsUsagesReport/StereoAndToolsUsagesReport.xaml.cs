/*
 * Builds the usages report view by creating its view model from a fixed string key before loading
 * the markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.StereoAndToolsUsagesReport
{
    /// <summary>
    /// Lógica de interacción para StereoAndToolsUsagesReport.xaml
    /// </summary>
    public partial class StereoAndToolsUsagesReport : UserControl, DynaUserControl
    {
        public StereoAndToolsUsagesReport()
        {
            // This comes before InitializeComponent so that the bindings in the markup resolve
            // against this model immediately.
            DataContext = new StereoAndToolsUsagesReportViewModel("SATUR");
            InitializeComponent();
        }
    }
}
