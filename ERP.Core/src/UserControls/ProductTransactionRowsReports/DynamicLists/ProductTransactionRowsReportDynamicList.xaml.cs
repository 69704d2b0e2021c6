/*
 * Code-behind for a WPF user control implementing DynaUserControl; all of its appearance and data
 * bindings are declared in XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para ProductTransactionRowsReportDynamicList.xaml
    /// </summary>
    public partial class ProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
    {
        public ProductTransactionRowsReportDynamicList()
        {
            // Loads the markup into this control.
            InitializeComponent();
        }
    }
}
