/*
 * Code-behind for a WPF user control typed as DynaUserControl, so it can be handled through that
 * interface; its visuals are loaded from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para InvoiceCheckProductTransactionRowLorvotecReportDynamicList.xaml
    /// </summary>
    public partial class InvoiceCheckProductTransactionRowLorvotecReportDynamicList : UserControl, DynaUserControl
    {
        public InvoiceCheckProductTransactionRowLorvotecReportDynamicList()
        {
            // Generated method that parses the paired XAML.
            InitializeComponent();
        }
    }
}
