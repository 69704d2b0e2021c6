/*
 * View form for a transformation product transaction that builds the same edit view model type as
 * the edit form, supplying a general product-transactions list view model and the model.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions.TransformationProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionView.xaml
    /// </summary>
    public partial class TransformationProductTransactionView : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without a view model assigned here, bindings rely on any DataContext inherited from the
        /// parent.
        /// </summary>
        public TransformationProductTransactionView()
        {
            InitializeComponent();
        }

        public TransformationProductTransactionView(ProductTransactionsEditableListViewModel editableListViewModel, Models.ProductTransactionModel model)
        {
            // The view model is assigned before the XAML tree is built.
            DataContext = new TransformationProductTransactionEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
