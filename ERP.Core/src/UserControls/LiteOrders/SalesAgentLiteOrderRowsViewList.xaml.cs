/*
 * Code-behind that creates a LiteOrderRowsViewListViewModel for this list and then loads its XAML
 * markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.LiteOrders
{
    /// <summary>
    /// Interaction logic for SalesAgentLiteOrderRowsViewList.xaml
    /// </summary>
    public partial class SalesAgentLiteOrderRowsViewList : UserControl
    {
        #region Constructors

        public SalesAgentLiteOrderRowsViewList()
        {
            // Uses the same view model type and argument as LiteOrderRowsViewList, so both lists
            // start from identically built data contexts.
            DataContext = new LiteOrderRowsViewListViewModel(true);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
