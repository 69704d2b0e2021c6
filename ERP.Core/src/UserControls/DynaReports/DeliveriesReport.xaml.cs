/*
 * DynaUserControl report control that sets a view model built from a fixed code, then loads its
 * XAML.
 */
using ERP.Core.ViewModels.DynaReports;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports
{
    public partial class DeliveriesReport : UserControl, DynaUserControl
    {
        public DeliveriesReport()
        {
            DataContext = new DeliveriesReportViewModel("DR01");
            InitializeComponent();
        }
    }
}
