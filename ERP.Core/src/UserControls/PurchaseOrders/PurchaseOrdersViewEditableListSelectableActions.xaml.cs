/*
 * Code-behind for an actions panel that only loads its XAML and adds no view model or handlers of
 * its own.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrdersViewEditableListSelectableActions.xaml
    /// </summary>
    public partial class PurchaseOrdersViewEditableListSelectableActions : UserControl
    {
        public PurchaseOrdersViewEditableListSelectableActions()
        {
            InitializeComponent();
        }
    }
}
