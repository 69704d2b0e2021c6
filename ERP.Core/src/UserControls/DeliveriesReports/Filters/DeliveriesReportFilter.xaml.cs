/*
 * Code-behind for the deliveries report filter. Both constructors give it a
 * DeliveriesReportViewModel before the markup loads, either passing hasTrip through or using
 * false.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ERP.Core.ViewModels;
using MahApps.Metro.Controls;

namespace ERP.Core.UserControls.DeliveriesReports.Filters
{
    /// <summary>
    ///     Lógica de interacción para DeliveriesReportFilter.xaml
    /// </summary>
    public partial class DeliveriesReportFilter : UserControl ,DynaUserControl
    {
        public DeliveriesReportFilter(bool hasTrip)
        {
            DataContext = new DeliveriesReportViewModel(hasTrip);
            InitializeComponent();
        }

        /// <summary>
        /// Same result as calling the other constructor with hasTrip set to false.
        /// </summary>
        public DeliveriesReportFilter()
        {
            DataContext = new DeliveriesReportViewModel(false);
            InitializeComponent();
        }
    }
}
