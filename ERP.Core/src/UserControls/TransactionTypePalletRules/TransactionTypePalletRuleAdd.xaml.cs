/*
 * Shows the form for adding a pallet rule to a transaction type: the two-argument constructor
 * builds a TransactionTypePalletRuleAddViewModel from the inner list's view model and the rule
 * model and sets it as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypePalletRules
{
    public partial class TransactionTypePalletRuleAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset; bindings use whatever the control inherits from its parent.
        /// </summary>
        public TransactionTypePalletRuleAdd()
        {
            InitializeComponent();
        }

        public TransactionTypePalletRuleAdd(TransactionTypePalletRulesInnerEditableListViewModel innerEditableListViewModel, TransactionTypePalletRuleModel model)
        {
            DataContext = new TransactionTypePalletRuleAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
