/*
 * Hosts the purchase validation rule add form; the model-taking constructor binds it to a
 * PurchaseValidationRuleAddViewModel built from that model, the parameterless one leaves
 * DataContext unset.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseValidationRules
{
    public partial class PurchaseValidationRuleAdd : UserControl, DynaUserControl
    {
        public PurchaseValidationRuleAdd()
        {
            InitializeComponent();
        }

        public PurchaseValidationRuleAdd(PurchaseValidationRuleModel model)
        {
            DataContext = new PurchaseValidationRuleAddViewModel(null, model);
            InitializeComponent();
        }
    }
}
