/*
 * Third-party customer management section that only loads its XAML and sets no DataContext, so its
 * parent or the caller supplies one.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per ThirdPartyCustomerManagement.xaml
    /// </summary>
    public partial class ThirdPartyCustomerManagement : UserControl
    {
        public ThirdPartyCustomerManagement()
        {
            InitializeComponent();
        }
    }
}
