/*
 * Code-behind that only loads the control's XAML content on construction.
 */
namespace ERP.Core.UserControls.ProductionOrderRowsSubcontractors
{
    public partial class ProductTransactionRowsUnloadSubcontractors
    {
        public ProductTransactionRowsUnloadSubcontractors()
        {
            InitializeComponent();
        }
    }
}
