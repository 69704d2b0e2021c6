/*
 * Shows the form for editing a children rule of a transaction type: the two-argument constructor
 * hands the inner list's view model and the existing rule model to a
 * TransactionTypeChildrenRuleEditViewModel, which becomes DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypeChildrenRules
{
    public partial class TransactionTypeChildrenRuleEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No view model is created here; the control relies on an inherited or later-assigned
        /// DataContext.
        /// </summary>
        public TransactionTypeChildrenRuleEdit()
        {
            InitializeComponent();
        }

        public TransactionTypeChildrenRuleEdit(TransactionTypeChildrenRulesInnerEditableListViewModel innerEditableListViewModel, TransactionTypeChildrenRuleModel model)
        {
            DataContext = new TransactionTypeChildrenRuleEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
