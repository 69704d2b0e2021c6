/*
 * Code-behind that only loads this control's XAML layout and assigns no DataContext in code.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaTransformationProductTransactionRowsInnerEditableList : UserControl, DynaUserControl
    {
        public DynaTransformationProductTransactionRowsInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
