/*
 * Code-behind for a XAML-defined user control; the constructor only builds the markup-declared
 * content by calling InitializeComponent and adds no behaviour.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.StockCorrugatedSheets
{
    /// <summary>
    /// Interaction logic for PurchaseOrdersRecapView.xaml
    /// </summary>
    public partial class PurchaseOrdersRecapView : UserControl
    {
        public PurchaseOrdersRecapView()
        {
            InitializeComponent();
        }
    }
}
