/*
 * Code-behind for a WPF form that adds a flute definition palletization rule. The parameterless
 * constructor only loads the XAML, while the other binds the control to a new add view model tied
 * to the inner list view model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.FluteDefinitionPalletizationRules;

namespace ERP.Core.UserControls.FluteDefinitionPalletizationRules
{
    /// <summary>
    /// Interaction logic for FluteDefinitionPalletizationRuleAdd.xaml
    /// </summary>
    public partial class FluteDefinitionPalletizationRuleAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is assigned here, so this overload relies on one inherited from the
        /// element tree or set by the caller.
        /// </summary>
        public FluteDefinitionPalletizationRuleAdd()
        {            
            InitializeComponent();
        }

        public FluteDefinitionPalletizationRuleAdd(FluteDefinitionPalletizationRulesInnerEditableListViewModel innerEditableListViewModel, FluteDefinitionPalletizationRuleModel model)
        {
            // Assigned before InitializeComponent, so bindings created while the XAML loads see
            // this view model.
            this.DataContext = new FluteDefinitionPalletizationRuleAddViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
