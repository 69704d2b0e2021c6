/*
 * Shows the form for adding a children rule to a transaction type: the two-argument constructor
 * builds a TransactionTypeChildrenRuleAddViewModel from the inner list's view model and the rule
 * model and binds it as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypeChildrenRules
{
    public partial class TransactionTypeChildrenRuleAdd : UserControl, DynaUserControl
    {
        public TransactionTypeChildrenRuleAdd()
        {
            InitializeComponent();
        }

        public TransactionTypeChildrenRuleAdd(TransactionTypeChildrenRulesInnerEditableListViewModel innerEditableListViewModel, TransactionTypeChildrenRuleModel model)
        {
            // DataContext is assigned before InitializeComponent, so bindings created while the
            // XAML loads already see this view model.
            DataContext = new TransactionTypeChildrenRuleAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
