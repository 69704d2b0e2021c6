/*
 * Code-behind for the quote rows search list. The id-taking constructor builds its search view
 * model from a quote row id and an optional host window.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QuoteRows
{
    public partial class QuoteRowsSearchList : UserControl, DynaUserControl
    {
        public QuoteRowsSearchList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// dynaWindow defaults to null and is passed to the view model unchanged.
        /// </summary>
        public QuoteRowsSearchList(int quoteRowId, DynaWindow dynaWindow = null)
        {
            DataContext = new QuoteRowsSearchListViewModel(quoteRowId, dynaWindow);
            InitializeComponent();
        }
    }
}
