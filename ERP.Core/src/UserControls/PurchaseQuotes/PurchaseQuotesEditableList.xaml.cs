/*
 * Code-behind that creates a PurchaseQuotesEditableListViewModel for the list and then loads its
 * XAML markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseQuotes
{
    /// <summary>
    /// Interaction logic for PurchaseQuotesEditableList.xaml
    /// </summary>
    public partial class PurchaseQuotesEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public PurchaseQuotesEditableList()
        {
            // Set before InitializeComponent so the markup's bindings resolve against this view
            // model from their first evaluation.
            DataContext = new PurchaseQuotesEditableListViewModel(true);

            InitializeComponent();
        }

        #endregion Constructors
    }
}
