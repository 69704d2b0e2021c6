/*
 * Code-behind for a price selection control that only loads its XAML and sets no data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class DynaInboundProductTransactionRowPriceSelection : UserControl
    {
        public DynaInboundProductTransactionRowPriceSelection()
        {
            InitializeComponent();
        }
    }
}
