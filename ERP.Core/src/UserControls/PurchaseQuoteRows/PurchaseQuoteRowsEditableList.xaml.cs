/*
 * Code-behind for an editable list control that only loads its XAML view.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseQuoteRows
{
    public partial class PurchaseQuoteRowsEditableList : UserControl, DynaUserControl
    {
        public PurchaseQuoteRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
