/*
 * Code-behind for a recap list control that loads its XAML and implements DynaUserControl. This
 * class sets no data context.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class DynaInboundProductTransactionRowsRecapEditableList : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionRowsRecapEditableList()
        {
            InitializeComponent();
        }
    }
}
