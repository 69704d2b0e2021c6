/*
 * Code-behind that creates a LiteOrderRowsViewListViewModel for the list control and then loads
 * its XAML markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.LiteOrders
{
    /// <summary>
    /// Interaction logic for LiteOrderRowsViewList.xaml
    /// </summary>
    public partial class LiteOrderRowsViewList : UserControl
    {
        #region Constructors

        public LiteOrderRowsViewList()
        {
            // Set before InitializeComponent so the markup's bindings resolve against this view
            // model from their first evaluation.
            DataContext = new LiteOrderRowsViewListViewModel(true);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
