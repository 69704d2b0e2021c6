/*
 * Code-behind for an advanced filter control over LiteOrderRowItem rows that implements
 * DynaUserControl. The parameterless constructor only loads the markup, while the other wraps a
 * filter view model supplied by the caller and sets it as the data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.LiteOrders
{
    /// <summary>
    /// Interaction logic for LiteOrderRowsViewAdvancedFilter.xaml
    /// </summary>
    public partial class LiteOrderRowsViewAdvancedFilter : UserControl, DynaUserControl
    {
        #region Constructors

        public LiteOrderRowsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public LiteOrderRowsViewAdvancedFilter(BaseViewFilterViewModel<Database.Views.LiteOrderRowItem> filterViewModel)
        {
            // The caller's filter view model is wrapped rather than bound directly, so the markup
            // binds to the wrapper and reaches the supplied filter through it.
            DataContext = new LiteOrderRowsViewAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
