/*
 * Code-behind that only loads the XAML; it sets no DataContext and implements no DynaUserControl.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaProductTransactionRowDynaSearchList : UserControl
    {
        public DynaProductTransactionRowDynaSearchList()
        {
            this.InitializeComponent();
        }
    }
}
