/*
 * Code-behind for an editable packing-list grid that loads its XAML layout; ParsedFilter has the
 * shape of a CollectionViewSource Filter handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.ProductTransactionRowPackingLists
{
    /// <summary>
    /// Interaction logic for ProductTransactionRowPackingListsInnerEditableList.xaml
    /// </summary>
    public partial class ProductTransactionRowPackingListsInnerEditableList : UserControl, DynaUserControl
    {
        public ProductTransactionRowPackingListsInnerEditableList()
        {
            InitializeComponent();
        }

        private void ParsedFilter(object sender, FilterEventArgs e)
        {
            var productTransactionRowPackingList = e.Item as Database.ProductTransactionRowPackingList;
            // Items with IsDeleted false are accepted and all others are rejected, so deleted rows
            // stay in the source but are hidden.
            if (productTransactionRowPackingList.IsDeleted == false)
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = false;
        }
    }
}
