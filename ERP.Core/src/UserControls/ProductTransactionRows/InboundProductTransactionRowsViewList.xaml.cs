/*
 * Read-only list of inbound product transaction rows; the code-behind only loads its XAML and
 * leaves the DataContext to the XAML or parent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionRowsViewList.xaml
    /// </summary>
    public partial class InboundProductTransactionRowsViewList : UserControl, DynaUserControl
    {
        public InboundProductTransactionRowsViewList()
        {
            InitializeComponent();
        }
    }
}
