/*
 * Code-behind for the control showing one sales order row. It only loads its markup, and its data
 * context comes from the hosting list.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows
{
    /// <summary>
    /// Interaction logic for SalesOrderRowCollectionItem.xaml
    /// </summary>
    public partial class SalesOrderRowCollectionItem : UserControl
    {
        public SalesOrderRowCollectionItem()
        {
            InitializeComponent();
        }
    }
}
