/*
 * List control that reports the selection of AlarmStocksListView, which is declared in its XAML,
 * as a flag, a count or a copied list.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.DynamicList
{
    public partial class AlarmStocksReportDynamicList : UserControl, DynaUserControl
    {
        public AlarmStocksReportDynamicList()
        {
            InitializeComponent();
        }

        public bool HasSelectedItems()
        {
            // Returns false instead of throwing when the list view has not been created yet.
            return AlarmStocksListView != null ? AlarmStocksListView.SelectedItems.Count > 0 : false;
        }

        public int SelectedItemsCount()
        {
            return AlarmStocksListView != null ? AlarmStocksListView.SelectedItems.Count : 0;
        }

        public List<object> SelectedItems()
        {
            // Copies the selection into a new list, so later selection changes do not alter the
            // returned list. An empty selection gives an empty list.
            var list = new List<object>();

            foreach (var item in AlarmStocksListView.SelectedItems)
            {
                list.Add(item);
            }

            return list;
        }
    }
}
