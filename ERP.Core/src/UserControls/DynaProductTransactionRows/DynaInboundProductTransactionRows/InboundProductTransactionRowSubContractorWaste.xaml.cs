/*
 * Code-behind for a control that shows subcontractor waste for one purchase order row status
 * result.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class InboundProductTransactionRowSubContractorWaste : UserControl
    {
        public InboundProductTransactionRowSubContractorWaste(GetSubContractorPurchaseOrderRowStatusResult item,
            ProductTransactionRow returnProductTransactionRow = null)
        {
            // When no returnProductTransactionRow is passed, the default null goes to the view
            // model unchanged.
            DataContext = new SubContractorPurchaseOrderRowWasteViewModel(item,returnProductTransactionRow);
            InitializeComponent();
        }


    }
}
