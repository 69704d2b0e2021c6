/*
 * Advanced filter panel for inbound product transaction rows whose code-behind only loads its
 * XAML; no DataContext is set here, leaving it to the XAML or parent.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Database;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionRowsAdvancedFilter.xaml
    /// </summary>
    public partial class InboundProductTransactionRowsAdvancedFilter : UserControl, DynaUserControl
    {
        public InboundProductTransactionRowsAdvancedFilter()
        {
            InitializeComponent();
        }
    }
}
