/*
 * Code-behind that binds a BOM-labels update view built for one customer, and passes mouse-wheel
 * scrolling from inner controls on to their parent.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using MaterialDesignThemes.Wpf;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Logica di interazione per UpdateBomLabels.xaml
    /// </summary>
    public partial class UpdateBomLabels : UserControl, DynaUserControl
    {
        /// <summary>
        /// The customer and the flag true go unchanged to UpdateBomLabelsViewModel, which becomes
        /// the DataContext before the markup loads.
        /// </summary>
        public UpdateBomLabels(Database.Customer customer)
        {
            DataContext = new UpdateBomLabelsViewModel (customer, true);
            InitializeComponent();
        }

        private void HandlePreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only events not yet handled are passed on; marking the original as handled keeps the
            // inner control's own wheel handling from running.
            if(!e.Handled)
            {
                e.Handled = true;
                // The copy keeps the device, timestamp and delta, so a notch of 120 reaches the
                // parent as 120, but it is raised as the bubbling MouseWheel event rather than the
                // preview one.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                // The event is raised on the sender's logical parent, so it continues from there.
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
