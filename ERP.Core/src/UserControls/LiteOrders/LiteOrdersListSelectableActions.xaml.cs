/*
 * Code-behind for an actions control that creates no view model of its own and instead binds to a
 * LiteOrderRowsViewListViewModel instance handed in by the caller.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.LiteOrders
{
    /// <summary>
    /// Interaction logic for LiteOrdersViewListSelectableActions.xaml
    /// </summary>
    public partial class LiteOrdersViewListSelectableActions : UserControl
    {
        #region Constructors

        public LiteOrdersViewListSelectableActions(LiteOrderRowsViewListViewModel dataContext)
        {
            // The caller's instance is used as is, so this control acts on the same view model
            // state as anything else bound to that instance.
            DataContext = dataContext;

            InitializeComponent();
        }

        #endregion Constructors
    }
}
