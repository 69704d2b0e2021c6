/*
 * Code-behind for the transformation product transactions editable list. It installs its list view
 * model as DataContext before the XAML tree is built. The expander handlers search upward from the
 * expander for the DataGridRow that contains it and flip that row's DetailsVisibility, tying the
 * row's detail area to the expander.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionsEditableList.xaml
    /// </summary>
    public partial class TransformationProductTransactionsEditableList : UserControl, DynaUserControl
    {
        public TransformationProductTransactionsEditableList()
        {
            // Assigning DataContext first lets the elements created by InitializeComponent inherit
            // the view model immediately.
            DataContext = new TransformationProductTransactionsEditableListViewModel(true);

            InitializeComponent();
        }

        /// <summary>
        /// Stops at the closest DataGridRow above the sender and toggles its details; if the sender
        /// is not a Visual or no row contains it, nothing happens.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual targetVisual = sender as Visual;

            for (Visual visual = targetVisual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;

                    // Visible turns into Collapsed, and any other value turns into Visible.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Performs the same toggle as the Expanded handler, so collapsing reverses an earlier
        /// expand.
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
