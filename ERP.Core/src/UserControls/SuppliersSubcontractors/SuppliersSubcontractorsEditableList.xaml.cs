/*
 * Editable list of suppliers or subcontractors that builds its own view model, with true as its
 * only argument. Two handlers attached in the markup each walk up the visual tree from the sender
 * to the enclosing DataGridRow and flip that row's DetailsVisibility.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.Core.UserControls.SuppliersSubcontractors
{
    public partial class SuppliersSubcontractorsEditableList : UserControl, DynaUserControl
    {
        public SuppliersSubcontractorsEditableList()
        {
            DataContext = new SuppliersSubcontractorsEditableListViewModel(true);
            InitializeComponent();
        }

        /// <summary>
        /// If the sender is not a Visual, or no DataGridRow lies above it, the loop ends without
        /// changing anything.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var visual = sender as Visual;
            while (visual != null)
            {
                if (visual is DataGridRow row)
                {
                    // This toggles rather than forcing Visible, e.g. Collapsed becomes Visible and
                    // a second call returns it to Collapsed. The break stops at the nearest row,
                    // so an outer row is never touched.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
                // GetParent returns null at the root of the tree, which ends the loop.
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }

        /// <summary>
        /// Same walk and toggle as exp_Expanded. The row's details therefore follow the sender only
        /// while expand and collapse events alternate.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var visual = sender as Visual;
            while (visual != null)
            {
                if (visual is DataGridRow row)
                {
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
                visual = VisualTreeHelper.GetParent(visual) as Visual;
            }
        }
    }
}
