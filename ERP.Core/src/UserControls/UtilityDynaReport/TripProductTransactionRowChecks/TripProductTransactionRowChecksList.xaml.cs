/*
 * Lists trip product transaction row checks grouped in a collection view, loading a group's extra
 * cost items only when its popup opens.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Data;

namespace ERP.Core.UserControls.UtilityDynaReport.TripProductTransactionRowChecks
{
    public partial class TripProductTransactionRowChecksList : UserControl
    {
        public TripProductTransactionRowChecksList()
        {
            InitializeComponent();
        }

        private void PopupBox_Opened(object sender, RoutedEventArgs e)
        {
            // Runs only if the group's first row still has null ExtraCostItems, so reopening after
            // a load skips it; a DataContext that isn't the view model does nothing.
            if (sender is FrameworkElement element &&
                element.DataContext is CollectionViewGroup group &&
                group.Items[0] is GetTripProductTransactionRowChecksResult item &&
                item.ExtraCostItems == null)
            {
                (DataContext as TripProductTransactionRowChecksViewModel)?.LoadExtraCostItems(item, true);
            }
        }
    }
}
