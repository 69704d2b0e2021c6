/*
 * Builds this control from its markup and assigns no DataContext in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseLimits
{
    public partial class PurchaseLimitsViewListActions : UserControl
    {
        public PurchaseLimitsViewListActions()
        {
            InitializeComponent();
        }
    }
}
