/*
 * Hosts an editable sales catalog rows list with its own view model, and flips a grid row's
 * details whenever an expander inside it opens or closes.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SalesCatalogRows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowsEditableList : UserControl, DynaUserControl
    {
        public SalesCatalogRowsEditableList()
        {
            DataContext = new SalesCatalogRowsEditableListViewModel(true);
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up from the expander to the nearest DataGridRow; if sender isn't a Visual or
            // no row is found, nothing changes.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow row)
                {
                    // Toggles, e.g. Visible to Collapsed; break spares outer rows.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Same walk and toggle as on expand, so each open or close flips the details once.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow row)
                {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
