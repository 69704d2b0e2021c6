/*
 * Code-behind for the rebate list control. Each instance creates a new list view model and uses it
 * as its data context.
 */
using ERP.Core.ViewModels.Rebates;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rebates
{
    /// <summary>
    ///     Interaction logic for RebatesViewList.xaml
    /// </summary>
    public partial class RebatesViewList : UserControl
    {
        public RebatesViewList()
        {
            DataContext = new RebatesViewListViewModel();
            InitializeComponent();
        }
    }
}
