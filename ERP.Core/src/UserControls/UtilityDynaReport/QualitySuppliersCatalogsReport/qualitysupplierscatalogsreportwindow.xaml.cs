/*
 * Hosts the quality suppliers catalogs report and declares DynaUserControl; the constructor gives
 * each instance a new QualitySuppliersCatalogsReportViewModel as DataContext before
 * InitializeComponent, so markup bindings resolve against it.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ERP.Core.UserControls.UtilityDynaReport.QualitySuppliersCatalogsReport
{
    /// <summary>
    /// Interaction logic for QualitySuppliersCatalogsReport.xaml
    /// </summary>
    public partial class QualitySuppliersCatalogsReport : UserControl, DynaUserControl
    {
        public QualitySuppliersCatalogsReport()
        {
            DataContext = new QualitySuppliersCatalogsReportViewModel();

            InitializeComponent();
        }
    }
}
