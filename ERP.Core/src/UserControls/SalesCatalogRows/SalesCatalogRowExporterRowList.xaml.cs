/*
 * Shows a list of grouped sales catalog rows for export and forwards mouse-wheel input from the
 * grid to an outer scroll viewer.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SalesCatalogRows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowExporterRowList : UserControl, DynaUserControl
    {
        public SalesCatalogRowExporterRowList(ObservableCollection<GroupedSalesCatalogRowModel> items)
        {
            // The view model wraps the same collection instance it is given.
            DataContext = new SalesCatalogRowExporterRowListViewModel(items);
            InitializeComponent();
        }

        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive Delta, from rolling the wheel away from the user, lowers the offset: with
            // VerticalOffset 300 and Delta 120 the new offset is 180, which moves the view up.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
        }
    }
}
