/*
 * The constructor creates its own SalesOrderRowsAdvanceInvoicesViewModel as DataContext, so
 * callers pass nothing in.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.SalesOrderRows;

namespace ERP.Core.UserControls.SalesOrderRows
{
    public partial class SalesOrderRowsAdvanceInvoices : UserControl
    {
        public SalesOrderRowsAdvanceInvoices()
        {
            DataContext = new SalesOrderRowsAdvanceInvoicesViewModel();
            InitializeComponent();
        }
    }
}
