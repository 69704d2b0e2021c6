/*
 * Hosts the list of transaction types, and every instance creates its own
 * TransactionTypesEditableListViewModel as DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypes
{
    public partial class TransactionTypesEditableList : UserControl, DynaUserControl
    {
        public TransactionTypesEditableList()
        {
            // The argument is fixed at true, so callers cannot choose a different value.
            DataContext = new TransactionTypesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
