/*
 * Code-behind for a purchase quote search list that implements DynaUserControl. The parameterless
 * constructor only loads the markup, while the other builds a PurchaseQuotesSearchListViewModel
 * from a quote id and an optional DynaWindow.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseQuotes
{
    /// <summary>
    /// Interaction logic for PurchaseQuotesSearchList.xaml
    /// </summary>
    public partial class PurchaseQuotesSearchList : UserControl, DynaUserControl
    {
        #region Constructors

        public PurchaseQuotesSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because dynaWindow defaults to null, callers may omit it, and both arguments are passed
        /// to the view model unchanged.
        /// </summary>
        public PurchaseQuotesSearchList(int quoteId, DynaWindow dynaWindow = null)
        {
            DataContext = new PurchaseQuotesSearchListViewModel(quoteId, dynaWindow);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
