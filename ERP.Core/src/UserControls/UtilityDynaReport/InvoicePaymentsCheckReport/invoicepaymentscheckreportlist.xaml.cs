/*
 * Code-behind for the invoice payments list: two expander handlers each climb the visual tree from
 * the expander to its enclosing DataGridRow and flip that row's details panel between shown and
 * hidden.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Diagnostics.Eventing.Reader;

namespace ERP.Core.UserControls.UtilityDynaReport.InvoicePaymentsCheckReport
{
    /// <summary>
    /// Interaction logic for InvoicePaymentsCheckReportList.xaml
    /// </summary>
    public partial class InvoicePaymentsCheckReportList : UserControl
    {
        public InvoicePaymentsCheckReportList()
        {
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Starts at the sender itself and stops at the first DataGridRow ancestor; if the
            // sender is not a Visual or no row encloses it, the loop ends without changing
            // anything.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)visual;
                    // Toggles rather than sets, so an expand flips whatever DetailsVisibility the
                    // row holds; for example, Collapsed becomes Visible.
                    dgr.DetailsVisibility = dgr.DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs the same climb and toggle as exp_Expanded, so a collapse flips the row's details
        /// once more.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)visual;
                    dgr.DetailsVisibility = dgr.DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    break;
                }
            }
        }        
    }
}
