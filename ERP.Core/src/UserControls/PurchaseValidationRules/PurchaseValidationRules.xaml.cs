/*
 * Hosts the purchase validation rules screen, creating its own PurchaseValidationRulesViewModel as
 * DataContext before the markup loads.
 */
using ERP.Core.ViewModels.PurchaseValidationRules;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseValidationRules
{
    public partial class PurchaseValidationRules : UserControl
    {
        public PurchaseValidationRules()
        {
            DataContext = new PurchaseValidationRulesViewModel();
            InitializeComponent();
        }
    }
}
