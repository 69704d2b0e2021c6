using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersView
{
    /// <summary>
    /// Logica di interazione per CustomersViewListActions.xaml
    /// </summary>
    public partial class CustomersViewListActions : UserControl
    {
        /// <summary>
        /// Sets no DataContext, so the action buttons bind to the context inherited from the
        /// hosting list.
        /// </summary>
        public CustomersViewListActions()
        {
            InitializeComponent();
        }
    }
}
