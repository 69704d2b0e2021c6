/*
 * Code-behind that creates its own SalesOrderRowsAdvanceInvoicesEditableListViewModel, constructed
 * with true, as DataContext before loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SalesOrderRows
{
    public partial class SalesOrderRowsAdvanceInvoicesEditableList : UserControl, DynaUserControl
    {
        public SalesOrderRowsAdvanceInvoicesEditableList()
        {
            DataContext = new SalesOrderRowsAdvanceInvoicesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
