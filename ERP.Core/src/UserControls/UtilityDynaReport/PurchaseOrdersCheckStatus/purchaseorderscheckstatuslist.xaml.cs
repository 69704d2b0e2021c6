/*
 * Code-behind for the purchase-orders status list, also declared as a DynaUserControl: its two
 * expander handlers walk up from the expander to the enclosing DataGridRow and toggle that row's
 * details panel.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.UtilityDynaReport.PurchaseOrdersCheckStatus;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ERP.Core.UserControls.UtilityDynaReport.PurchaseOrdersCheckStatus
{
    /// <summary>
    /// Interaction logic for PurchaseOrdersCheckStatusList.xaml
    /// </summary>
    public partial class PurchaseOrdersCheckStatusList : UserControl, DynaUserControl
    {
        public PurchaseOrdersCheckStatusList()
        {
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            // Checks the sender first, then each visual parent; a non-Visual sender or a tree with
            // no DataGridRow leaves every row untouched.
            for (Visual visual = sender as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    DataGridRow dgr = (DataGridRow)visual;
                    // Inverts the current value, so Visible becomes Collapsed and Collapsed
                    // becomes Visible, whichever event fired.
                    dgr.DetailsVisibility = dgr.DetailsVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                    // Only the nearest row is changed; rows further up the tree stay as they are.
                    break;
                }
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            // Same walk and toggle as exp_Expanded; the collapse flips the row's details a second
            // time.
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
