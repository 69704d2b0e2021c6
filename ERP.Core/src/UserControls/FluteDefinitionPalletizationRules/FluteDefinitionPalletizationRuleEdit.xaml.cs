/*
 * Code-behind for a WPF form that edits a flute definition palletization rule. The parameterless
 * constructor only loads the XAML, while the other binds the control to an edit view model built
 * from the inner list view model and the model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.ViewModels.FluteDefinitionPalletizationRules;

namespace ERP.Core.UserControls.FluteDefinitionPalletizationRules
{
    /// <summary>
    /// Interaction logic for FluteDefinitionPalletizationRuleEdit.xaml
    /// </summary>
    public partial class FluteDefinitionPalletizationRuleEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is assigned here, so this overload relies on one inherited from the
        /// element tree or set by the caller.
        /// </summary>
        public FluteDefinitionPalletizationRuleEdit()
        {            
            InitializeComponent();
        }

        public FluteDefinitionPalletizationRuleEdit(FluteDefinitionPalletizationRulesInnerEditableListViewModel innerEditableListViewModel, FluteDefinitionPalletizationRuleModel model)
        {
            this.DataContext = new FluteDefinitionPalletizationRuleEditViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
