/*
 * WPF user control code-behind with no logic of its own; construction just instantiates the
 * XAML-declared elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para InvoiceCheckProductTransactionRowsReportDynamicList.xaml
    /// </summary>
    public partial class InvoiceCheckProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
    {
        public InvoiceCheckProductTransactionRowsReportDynamicList()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
