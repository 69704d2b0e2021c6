/*
 * Code-behind for a purchase order row search list. It builds its view model from a row id and an
 * optional window and sets it as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    /// <summary>
    /// Interaction logic for PurchaseOrderRowsSearchList.xaml
    /// </summary>
    public partial class PurchaseOrderRowsSearchList : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsSearchList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// When no window is passed, dynaWindow reaches the view model as null.
        /// </summary>
        public PurchaseOrderRowsSearchList(int purchaseOrderRowId, DynaWindow dynaWindow = null)
        {
            this.DataContext = new PurchaseOrderRowsSearchListViewModel(purchaseOrderRowId, dynaWindow);
            this.InitializeComponent();
        }
    }
}
