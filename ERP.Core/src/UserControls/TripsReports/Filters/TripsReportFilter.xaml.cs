/*
 * Code-behind that gives each new filter control its own TripsReportViewModel as DataContext, set
 * before the XAML loads so its bindings resolve against it.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para TripsReportFilter.xaml
    /// </summary>
    public partial class TripsReportFilter : System.Windows.Controls.UserControl, DynaUserControl
    {
        public TripsReportFilter()
        {
            this.DataContext = new TripsReportViewModel();
            InitializeComponent();
        }
    }
}
