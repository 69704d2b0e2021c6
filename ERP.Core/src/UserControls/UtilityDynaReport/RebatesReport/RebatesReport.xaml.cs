/*
 * RebatesReport sets a new RebatesReportViewModel as DataContext before InitializeComponent, so
 * its markup binds to it. RebatesList only loads its markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.UtilityDynaReport.RebatesReport
{
    public partial class RebatesReport
    {
        public RebatesReport()
        {
            DataContext = new RebatesReportViewModel();

            InitializeComponent();
        }
    }

    public partial class RebatesList : UserControl
    {
        public RebatesList()
        {
            InitializeComponent();
        }
    }
}
