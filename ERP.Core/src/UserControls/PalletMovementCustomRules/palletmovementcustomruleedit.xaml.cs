/*
 * Code-behind for the control that edits a pallet movement custom rule: the constructor wraps the
 * owning inner editable list view model and the rule model in an edit view model used as data
 * context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Core.ViewModels.PalletMovementCustomRules;
using ERP.Database;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovementCustomRules
{
    public partial class PalletMovementCustomRuleEdit : UserControl
    {
        #region Constructors

        public PalletMovementCustomRuleEdit(BaseInnerEditableListViewModel<PalletMovementCustomRuleModel, PalletMovementCustomRule> innerEditableListViewModel, PalletMovementCustomRuleModel model)
        {
            // Assigned before InitializeComponent so bindings built from the markup find this view
            // model at once.
            DataContext = new PalletMovementCustomRuleEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
