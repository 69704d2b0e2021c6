/*
 * Shows the form for editing a transaction type, built from the owning list's view model and the
 * type's id rather than a loaded model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypes
{
    public partial class TransactionTypeEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// This is the only constructor, so every instance needs a list view model and an id to
        /// hand on to TransactionTypeEditViewModel.
        /// </summary>
        public TransactionTypeEdit(TransactionTypesEditableListViewModel editableListViewModel, int transactionTypeId)
        {
            DataContext = new TransactionTypeEditViewModel(editableListViewModel, transactionTypeId);
            InitializeComponent();
        }
    }
}
