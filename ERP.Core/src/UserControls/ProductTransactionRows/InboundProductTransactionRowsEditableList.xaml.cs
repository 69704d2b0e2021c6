/*
 * Editable list of inbound product transaction rows; the code-behind only loads its XAML and
 * leaves the DataContext to the XAML or parent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionRowsEditableList.xaml
    /// </summary>
    public partial class InboundProductTransactionRowsEditableList : UserControl, DynaUserControl
    {
        public InboundProductTransactionRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
