/*
 * TrayAssemblyReport, a DynaUserControl, sets a new TrayAssemblyReportViewModel as DataContext
 * before InitializeComponent loads its markup. TrayAssemblyReportList only loads its markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyReport
{
    public partial class TrayAssemblyReportList : UserControl
    {
        public TrayAssemblyReportList()
        {
            InitializeComponent();
        }
    }

    public partial class TrayAssemblyReport : UserControl, DynaUserControl
    {
        public TrayAssemblyReport()
        {
            DataContext = new TrayAssemblyReportViewModel();

            InitializeComponent();
        }
    }
}
