/*
 * Code-behind that creates its own QuoteStatusesViewListViewModel and sets it as DataContext
 * before InitializeComponent, so bindings resolve against it from the start.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.ViewModels.QuoteStatuses;

#endregion

namespace ERP.Core.UserControls.QuoteStatuses
{
    /// <summary>
    /// Interaction logic for QuoteStatusesViewList.xaml
    /// </summary>
    public partial class QuoteStatusesViewList : UserControl
    {
        #region Constructors
        public QuoteStatusesViewList()
        {
            DataContext = new QuoteStatusesViewListViewModel();
            InitializeComponent();
        }

        #endregion
    }
}
