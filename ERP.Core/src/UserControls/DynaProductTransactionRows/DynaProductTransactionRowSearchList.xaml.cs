/*
 * Search list of product transaction rows, with two ways to create it: a parameterless form for
 * XAML or a host that supplies its own DataContext, and a form that builds the view model itself.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaProductTransactionRowSearchList : UserControl, DynaUserControl
    {
        public DynaProductTransactionRowSearchList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The transaction id and the optional window go straight to the view model; a null window
        /// is passed on unchanged.
        /// </summary>
        public DynaProductTransactionRowSearchList(int productTransactionId, DynaWindow dynaWindow = null)
        {
            this.DataContext = new DynaProductTransactionRowsSearchListViewModel(productTransactionId, dynaWindow);

            this.InitializeComponent();
        }
    }
}
