/*
 * Hosts the list of children rules, and its one-argument constructor creates the list view model
 * with the given pagination flag.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypeChildrenRules
{
    public partial class TransactionTypeChildrenRulesEditableList : UserControl, DynaUserControl
    {
        public TransactionTypeChildrenRulesEditableList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A call written as new TransactionTypeChildrenRulesEditableList() binds to the
        /// parameterless constructor, not this one, so pass true explicitly to get the paginated
        /// view model.
        /// </summary>
        public TransactionTypeChildrenRulesEditableList(bool shouldPaginate = true)
        {
            DataContext = new TransactionTypeChildrenRulesEditableListViewModel(shouldPaginate);
            InitializeComponent();
        }
    }
}
