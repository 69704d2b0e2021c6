/*
 * Grid list of finished-good alarm stock rows. The expand and collapse handlers climb the visual
 * tree from the sender to its DataGridRow. They then flip both the row model's IsExpanded flag and
 * the row's details visibility, so the two stay in step. The wheel handler re-raises mouse-wheel
 * events on the sender's parent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductsReports.DynamicList
{
    public partial class FinishedGoodAlarmStocksReportDynamicList : UserControl, DynaUserControl
    {
        public FinishedGoodAlarmStocksReportDynamicList()
        {
            InitializeComponent();
        }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var dep = (DependencyObject)sender;
            // Walks up parent by parent until a DataGridRow is found. Reaching the root yields
            // null, and the handler then returns without changing anything.
            while ((dep != null) && !(dep is DataGridRow))
                dep = VisualTreeHelper.GetParent(dep);

            if (dep == null)
                return;

            if (dep is DataGridRow row)
            {
                (row.DataContext as FinishedGoodAlarmStockModel).IsExpanded = !(row.DataContext as FinishedGoodAlarmStockModel).IsExpanded;
                // Flips between Visible and Collapsed, so a row with hidden details shows them and
                // vice versa.
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var dep = (DependencyObject)sender;
            while ((dep != null) && !(dep is DataGridRow))
                dep = VisualTreeHelper.GetParent(dep);

            if (dep == null)
                return;

            if (dep is DataGridRow row)
            {
                (row.DataContext as FinishedGoodAlarmStockModel).IsExpanded = !(row.DataContext as FinishedGoodAlarmStockModel).IsExpanded;
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void HandlePreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // Marking the original event handled keeps the inner control from consuming the
                // wheel. The copy, raised on the parent as MouseWheelEvent with the same delta,
                // lets outer elements scroll instead.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = MouseWheelEvent,
                    Source = sender
                };
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
