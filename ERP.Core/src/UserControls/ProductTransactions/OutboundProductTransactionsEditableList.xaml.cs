/*
 * Code-behind for the outbound product transactions editable list. The constructor sets the list
 * view model as DataContext before building the XAML. Two expander handlers find the DataGridRow
 * that holds the expander and flip its DetailsVisibility, so a row's detail area follows the
 * expander's state.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Logica di interazione per OutboundProductTransactionsEditableList.xaml
    /// </summary>
    public partial class OutboundProductTransactionsEditableList : UserControl, DynaUserControl
    {
        public OutboundProductTransactionsEditableList()
        {
            // The view model is assigned before InitializeComponent so the controls from XAML bind
            // to it as soon as they are created.
            DataContext = new OutboundProductTransactionsEditableListViewModel(true);

            InitializeComponent();
        }

        /// <summary>
        /// Walks up from the sender to the nearest DataGridRow and toggles its details; with no row
        /// above it, or a sender that is not a Visual, the loop ends without effect.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual targetVisual = sender as Visual;

            for (Visual visual = targetVisual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;

                    // Visible becomes Collapsed, and any other value becomes Visible.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Applies the same toggle as the Expanded handler, which undoes an earlier expand.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            Visual targetVisual = sender as Visual;

            for (Visual visual = targetVisual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;

                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
