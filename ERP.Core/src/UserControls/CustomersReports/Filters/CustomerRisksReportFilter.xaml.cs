/*
 * Customer risks report filter control; each instance creates its own report view model and sets
 * it as DataContext before the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CustomersReports.Filters;

/// <summary>
///     Interaction logic for CustomerRisksReportFilter.xaml
/// </summary>
public partial class CustomerRisksReportFilter : DynaUserControl
{
    public CustomerRisksReportFilter()
    {
        DataContext = new CustomerRisksReportViewModel();
        InitializeComponent();
    }
}
