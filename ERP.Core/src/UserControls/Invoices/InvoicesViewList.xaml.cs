/*
 * Invoice list control whose expander events toggle the details area of the DataGrid row that
 * contains the expander.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels.InvoicesViews;

namespace ERP.Core.UserControls.Invoices
{
    public partial class InvoicesViewList
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public InvoicesViewList()
        {
            DataContext = new InvoicesViewListViewModel();
            InitializeComponent();
        }
        
        //Action Events ═════════════════════════════════════════════════════════════
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the sender to its DataGridRow; if the sender is not a
            // Visual or no row is found, nothing changes.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual) {
                if (visual is DataGridRow row) {
                    // Toggles rather than sets Visible, so each event flips the row's current
                    // details state.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    return;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Same toggle as on expand, so an expand followed by a collapse returns the details to
            // their starting state.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual) {
                if (visual is DataGridRow row) {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    return;
                }
            }
        }
    }
}
