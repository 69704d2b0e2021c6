/*
 * Customer risks report list control that sets no view model, so its DataContext comes from the
 * markup or the hosting element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersReports.DynamicLists;

/// <summary>
///     Interaction logic for CustomerRisksReportDynamicList.xaml
/// </summary>
public partial class CustomerRisksReportDynamicList : DynaUserControl
{
    public CustomerRisksReportDynamicList()
    {
        InitializeComponent();
    }
}
