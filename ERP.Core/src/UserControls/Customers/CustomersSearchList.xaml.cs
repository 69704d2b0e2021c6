/*
 * Hosts the customer search list, either without a DataContext or bound to a
 * CustomersSearchListViewModel built from a customer id and an optional DynaWindow.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Logica di interazione per CustomersSearchList.xaml
    /// </summary>
    public partial class CustomersSearchList : UserControl, DynaUserControl
    {
        public CustomersSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When no window is given, dynaWindow stays null and is passed on to the view model
        /// unchanged.
        /// </summary>
        public CustomersSearchList(int customerId, DynaWindow dynaWindow = null)
        {
            this.DataContext = new CustomersSearchListViewModel(customerId, dynaWindow);
            InitializeComponent();
        }
    }
}
