/*
 * Code-behind for the control showing one production order row delivery item. It only loads its
 * markup, so its data context is supplied by the hosting list.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.DeliveryItems
{
    /// <summary>
    /// Interaction logic for ProductionOrderRowDeliveryCollectionItem.xaml
    /// </summary>
    public partial class ProductionOrderRowDeliveryCollectionItem : UserControl
    {
        public ProductionOrderRowDeliveryCollectionItem()
        {
            InitializeComponent();
        }
    }
}
