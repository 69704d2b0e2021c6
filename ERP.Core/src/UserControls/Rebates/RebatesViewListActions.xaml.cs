/*
 * Code-behind for the rebate list actions. It sets no data context, so its bindings use the one
 * inherited from the parent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rebates
{
    /// <summary>
    ///     Interaction logic for RebatesViewListActions.xaml
    /// </summary>
    public partial class RebatesViewListActions : UserControl
    {

        public RebatesViewListActions()
        {
            InitializeComponent();
        }
    }
}
