/*
 * Edit form for a pallet type palletization rule, whose second constructor builds a
 * PalletTypePalletizationRulesEditViewModel from the parent list view model and the rule model.
 */
namespace ERP.Core.UserControls.PalletTypePalletizationRules
{
    using ERP.Core.ViewModels.PalletTypePallettizationRules;
    using System.Windows.Controls;
    using ERP.Core.Models;

    public partial class PalletTypePalletizationRuleEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public PalletTypePalletizationRuleEdit()
        {
            this.InitializeComponent();
        }

        public PalletTypePalletizationRuleEdit(PalletTypePalletizationRulesInnerEditableListViewModel innerEditableListViewModel, PalletTypePalletizationRuleModel model)
        {
            // Set before InitializeComponent, so bindings created while loading the XAML see the
            // edit view model immediately.
            this.DataContext = new PalletTypePalletizationRulesEditViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
