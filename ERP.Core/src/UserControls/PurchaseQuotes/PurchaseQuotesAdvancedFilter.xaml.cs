/*
 * Code-behind for an advanced filter control over purchase quotes that implements DynaUserControl.
 * The parameterless constructor only loads the markup, while the other wraps a filter view model
 * supplied by the caller and sets it as the data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseQuotes
{
    /// <summary>
    /// Interaction logic for PurchaseQuotesAdvancedFilter.xaml
    /// </summary>
    public partial class PurchaseQuotesAdvancedFilter : UserControl, DynaUserControl
    {
        #region Constructors

        public PurchaseQuotesAdvancedFilter()
        {
            InitializeComponent();
        }

        public PurchaseQuotesAdvancedFilter(BaseFilterViewModel<Models.PurchaseQuoteModel, Database.PurchaseQuote> filterViewModel)
        {
            // The caller's filter view model is wrapped rather than bound directly, so the markup
            // binds to the wrapper and reaches the supplied filter through it.
            DataContext = new PurchaseQuotesAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
