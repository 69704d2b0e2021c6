/*
 * WPF code-behind for a list control whose content is defined entirely in its XAML markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para AvailableBilledStockReportDynamicList.xaml
    /// </summary>
    public partial class AvailableBilledStockReportDynamicList : UserControl, DynaUserControl
    {
        public AvailableBilledStockReportDynamicList()
        {
            // Builds the element tree declared in XAML.
            InitializeComponent();
        }
    }
}
