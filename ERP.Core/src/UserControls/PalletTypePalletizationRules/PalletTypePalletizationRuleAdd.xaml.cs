/*
 * Add form for a pallet type palletization rule, whose second constructor builds a
 * PalletTypePalletizationRulesAddViewModel from the parent list view model and the rule model.
 */
namespace ERP.Core.UserControls.PalletTypePalletizationRules
{
    using ERP.Core.ViewModels.PalletTypePallettizationRules;
    using System.Windows.Controls;
    using ERP.Core.Models;

    public partial class PalletTypePalletizationRuleAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public PalletTypePalletizationRuleAdd()
        {
            this.InitializeComponent();
        }

        public PalletTypePalletizationRuleAdd(PalletTypePalletizationRulesInnerEditableListViewModel innerEditableListViewModel, PalletTypePalletizationRuleModel model)
        {
            // The view model becomes DataContext before InitializeComponent, so bindings resolve
            // from the start.
            this.DataContext = new PalletTypePalletizationRulesAddViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
