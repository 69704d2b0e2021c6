/*
 * Code-behind for the control that adds a pallet movement custom rule: the constructor wraps the
 * owning inner editable list view model and the new rule model in an add view model, which becomes
 * the data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Core.ViewModels.PalletMovementCustomRules;
using ERP.Database;
using System.Runtime.CompilerServices;

namespace ERP.Core.UserControls.PalletMovementCustomRules
{
    public partial class PalletMovementCustomRuleAdd : UserControl
    {
        #region Constructors

        public PalletMovementCustomRuleAdd(BaseInnerEditableListViewModel<PalletMovementCustomRuleModel, PalletMovementCustomRule> innerEditableListViewModel, PalletMovementCustomRuleModel entityModel)
        {
            // Setting the data context before InitializeComponent lets bindings created from the
            // markup see this view model immediately.
            DataContext = new PalletMovementCustomRuleAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

        #endregion
    }
}
