/*
 * Minimal WPF code-behind: the constructor only loads the markup, so any content or bindings come
 * from the XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para InboundProductTransactionRowsReportDynamicList.xaml
    /// </summary>
    public partial class InboundProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
    {
        public InboundProductTransactionRowsReportDynamicList()
        {
            // Must run before the named XAML elements are usable.
            InitializeComponent();
        }
    }
}
