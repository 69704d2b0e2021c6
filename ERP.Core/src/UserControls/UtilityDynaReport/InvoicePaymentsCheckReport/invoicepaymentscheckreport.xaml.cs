/*
 * Hosts the invoice payments check report and gives each instance its own new
 * InvoicePaymentsCheckReportViewModel as DataContext.
 */
using ERP.Core.ViewModels;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ERP.Core.UserControls.UtilityDynaReport.InvoicePaymentsCheckReport
{
    /// <summary>
    /// Interaction logic for InvoicePaymentsCheckReport.xaml
    /// </summary>
    public partial class InvoicePaymentsCheckReport : UserControl
    {
        public InvoicePaymentsCheckReport()
        {
            // Set before InitializeComponent, so bindings created while the markup loads resolve
            // against this view model at once.
            DataContext = new InvoicePaymentsCheckReportViewModel();
            
            InitializeComponent();
        }
    }
}
