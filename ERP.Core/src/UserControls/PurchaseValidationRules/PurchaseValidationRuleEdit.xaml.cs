/*
 * Hosts the purchase validation rule edit form, binding it to a
 * PurchaseValidationRuleEditViewModel for the given id or, without an id, leaving DataContext to
 * inheritance.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseValidationRules
{
    public partial class PurchaseValidationRuleEdit : UserControl, DynaUserControl
    {
        public PurchaseValidationRuleEdit()
        {
            InitializeComponent();
        }

        public PurchaseValidationRuleEdit(int PurchaseValidationRuleId)
        {
            DataContext = new PurchaseValidationRuleEditViewModel(null, PurchaseValidationRuleId);

            InitializeComponent();
        }
    }
}
