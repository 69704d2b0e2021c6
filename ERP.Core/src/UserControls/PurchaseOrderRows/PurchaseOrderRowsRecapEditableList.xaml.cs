/*
 * Code-behind for the recap list of purchase order rows that only loads its XAML.
 */
using ERP.Core.UserControls.Styles.Components;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    /// <summary>
    /// Interaction logic for PurchaseOrderRowsRecapEditableList.xaml
    /// </summary>
    public partial class PurchaseOrderRowsRecapEditableList : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsRecapEditableList()
        {
            this.InitializeComponent();
        }
    }
}
