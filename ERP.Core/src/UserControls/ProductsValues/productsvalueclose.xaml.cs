/*
 * Close view for products values, built on a ProductsValueCloseViewModel that receives the
 * database context passed in. A preview wheel handler passes scrolling on to the parent element.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ProductsValues
{
    /// <summary>
    /// Interaction logic for ProductsValueClose.xaml
    /// </summary>
    public partial class ProductsValueClose : UserControl
    {
        public ProductsValueClose()
        {
            InitializeComponent();
        }
        public ProductsValueClose(ErpDatabaseContainer dbContext)
        {
            DataContext = new ProductsValueCloseViewModel(dbContext);
            InitializeComponent();
        }

        /// <summary>
        /// Re-raises the wheel as a MouseWheel event on the sender's parent, copying the device,
        /// timestamp and delta, so a delta of 120 stays 120. It marks the original handled so the
        /// control under the pointer does not consume it.
        /// </summary>
        private void HandlePreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Events that are already handled are skipped, so the same turn is not forwarded
            // twice.
            if (!e.Handled)
            {
                e.Handled = true;
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                UIElement parent = (sender as Control).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
