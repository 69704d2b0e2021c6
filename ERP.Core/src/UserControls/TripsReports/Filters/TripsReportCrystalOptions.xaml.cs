/*
 * Code-behind that only loads the XAML and sets no DataContext, so the control inherits one from
 * its parent.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.TripsReports.Filters
{
    public partial class TripsReportCrystalOptions : System.Windows.Controls.UserControl
    {
        public TripsReportCrystalOptions()
        {
            InitializeComponent();
        }
    }
}
