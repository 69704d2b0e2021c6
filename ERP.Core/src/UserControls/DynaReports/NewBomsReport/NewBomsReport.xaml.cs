/*
 * A report control that implements DynaUserControl. Before InitializeComponent runs, it sets its
 * data context to a NewBomsReportViewModel constructed with "NBR".
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

using Microsoft.Maps.MapControl.WPF;

namespace ERP.Core.UserControls.DynaReports.NewBomsReport
{
    /// <summary>
    /// Interaction logic for NewBomsReport.xaml
    /// </summary>
    public partial class NewBomsReport : UserControl, DynaUserControl
    {
        public NewBomsReport()
        {
            DataContext = new NewBomsReportViewModel("NBR");
            InitializeComponent();
        }
    }
}
