/*
 * Hosts the paper-per-supplier stock report; the constructor makes a new
 * PaperPerSupplierStockReportViewModel the DataContext before InitializeComponent, so the markup's
 * bindings resolve against it from the start and each instance has its own view model.
 */
using ERP.Core.ViewModels;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ERP.Core.UserControls.UtilityDynaReport.PaperPerSupplierStockReport
{
    /// <summary>
    /// Interaction logic for PaperPerSupplierStockReport.xaml
    /// </summary>
    public partial class PaperPerSupplierStockReport : UserControl
    {
        public PaperPerSupplierStockReport()
        {
            DataContext = new PaperPerSupplierStockReportViewModel();
            
            InitializeComponent();
        }
    }
}
