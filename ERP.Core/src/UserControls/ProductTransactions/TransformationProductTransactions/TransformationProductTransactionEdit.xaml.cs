/*
 * Edit form for a transformation product transaction, whose view model is built from the owning
 * editable list's view model and the model to edit.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions.TransformationProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionEdit.xaml
    /// </summary>
    public partial class TransformationProductTransactionEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the control falls back on whatever its parent supplies.
        /// </summary>
        public TransformationProductTransactionEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is assigned before InitializeComponent so the XAML elements inherit it when
        /// created.
        /// </summary>
        public TransformationProductTransactionEdit(TransformationProductTransactionsEditableListViewModel editableListViewModel, Models.ProductTransactionModel model)
        {
            DataContext = new TransformationProductTransactionEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
