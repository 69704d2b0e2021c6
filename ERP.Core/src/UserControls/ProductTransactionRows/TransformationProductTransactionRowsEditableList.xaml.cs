/*
 * Code-behind for a WPF user control that only loads its XAML and sets no data context itself.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    
    public partial class TransformationProductTransactionRowsEditableList : UserControl, DynaUserControl
    {
        public TransformationProductTransactionRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
