/*
 * Code-behind for a list view that creates its own view model and shows or hides a DataGrid row's
 * details whenever an expander inside that row opens or closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels.BctCalculationParams;

namespace ERP.Core.UserControls.BctCalculationParams
{
    /// <summary>
    /// Lógica de interacción para BctCalculationParamsViewList.xaml
    /// </summary>
    public partial class BctCalculationParamsViewList : UserControl
    {
        public BctCalculationParamsViewList()
        {
            DataContext = new BctCalculationParamsViewListViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Flips the details of the row that holds the expander, so opening an expander whose row
        /// details are collapsed makes them Visible.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the sender until the nearest DataGridRow ancestor; if
            // none is found, the loop ends without changing anything.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Also flips rather than forces Collapsed, so a Visible row goes back to Collapsed when
        /// its expander closes.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }
            }
        }
    }
}
