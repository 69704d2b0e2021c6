using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Splits a subcontractor's waste quantity over waste reasons; its view model is given by the
    /// screen that opens it.
    /// </summary>
    public partial class ProductTransactionRowWasteQuantities : UserControl, DynaUserControl
    {
        public ProductTransactionRowWasteQuantities()
        {
            InitializeComponent();
        }
    }
}
