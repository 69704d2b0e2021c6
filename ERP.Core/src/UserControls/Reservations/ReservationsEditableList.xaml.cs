/*
 * Editable reservations list that builds its own view model, passing true, and toggles a data grid
 * row's details panel whenever an expander inside that row is expanded or collapsed.
 */
namespace ERP.Core.UserControls.Reservations
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ERP.Core.Interfaces;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for ReservationsEditableList.xaml
    /// </summary>
    public partial class ReservationsEditableList : UserControl, DynaUserControl
    {
        public ReservationsEditableList()
        {
            // Set before InitializeComponent so the XAML's bindings find the view model when they
            // are created.
            DataContext = new ReservationsEditableListViewModel(true);
            InitializeComponent();            
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the expander to the nearest DataGridRow; if none is
            // found, or a parent is not a Visual, nothing changes.
            for (var obj = sender as Visual; obj != null; obj = VisualTreeHelper.GetParent(obj) as Visual)
            {
                if (obj is DataGridRow)
                {
                    ((DataGridRow)obj).DetailsVisibility = ((DataGridRow)obj).DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    break;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Also toggles instead of forcing Collapsed: with details Collapsed, expanding gives
            // Visible, then collapsing gives Collapsed.
            for (var obj = sender as Visual; obj != null; obj = VisualTreeHelper.GetParent(obj) as Visual)
            {
                if (obj is DataGridRow)
                {
                    ((DataGridRow)obj).DetailsVisibility = ((DataGridRow)obj).DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    break;
                }
            }
        }
    }
}
