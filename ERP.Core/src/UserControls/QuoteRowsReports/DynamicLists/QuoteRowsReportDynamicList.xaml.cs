/*
 * Quote rows report list that shows or hides a data grid row's details panel when an expander
 * inside that row is expanded or collapsed. Both handlers climb the visual tree to the enclosing
 * DataGridRow and flip its DetailsVisibility.
 */
namespace ERP.Core.UserControls.QuoteRowsReports.DynamicLists
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for QuoteRowsReportDynamicList.xaml
    /// </summary>
    public partial class QuoteRowsReportDynamicList : UserControl, DynaUserControl
    {
        public QuoteRowsReportDynamicList()
        {
            this.InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Climbs parent by parent from the expander; the loop ends with no change if no
            // DataGridRow is found or a parent is not a Visual.
            for (Visual obj = sender as Visual; obj != null; obj = VisualTreeHelper.GetParent(obj) as Visual)
            {
                if (obj is DataGridRow)
                {
                    ((DataGridRow)obj).DetailsVisibility = ((DataGridRow)obj).DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    // Stopping at the first row found means only the nearest enclosing row is
                    // touched.
                    break;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Toggles rather than forcing Collapsed: from Collapsed, expanding gives Visible and
            // collapsing then gives Collapsed again.
            for (Visual obj = sender as Visual; obj != null; obj = VisualTreeHelper.GetParent(obj) as Visual)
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
