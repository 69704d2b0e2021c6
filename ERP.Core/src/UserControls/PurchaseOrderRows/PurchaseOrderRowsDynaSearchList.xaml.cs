/*
 * Code-behind for a search list of purchase order rows that only loads its XAML and never sets a
 * DataContext itself.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    /// <summary>
    /// Interaction logic for PurchaseOrderRowsDynaSearchList.xaml
    /// </summary>
    public partial class PurchaseOrderRowsDynaSearchList : UserControl
    {
        public PurchaseOrderRowsDynaSearchList()
        {
            this.InitializeComponent();
        }
    }
}
