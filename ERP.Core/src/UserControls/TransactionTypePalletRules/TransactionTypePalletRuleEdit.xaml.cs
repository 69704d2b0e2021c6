/*
 * Shows the form for editing a pallet rule of a transaction type: the two-argument constructor
 * passes the inner list's view model and the existing rule model to a
 * TransactionTypePalletRuleEditViewModel, which becomes DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypePalletRules
{
    public partial class TransactionTypePalletRuleEdit : UserControl, DynaUserControl
    {
        public TransactionTypePalletRuleEdit()
        {
            InitializeComponent();
        }

        public TransactionTypePalletRuleEdit(TransactionTypePalletRulesInnerEditableListViewModel innerEditableListViewModel, TransactionTypePalletRuleModel model)
        {
            // Set before InitializeComponent so bindings see this view model from the start.
            DataContext = new TransactionTypePalletRuleEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
