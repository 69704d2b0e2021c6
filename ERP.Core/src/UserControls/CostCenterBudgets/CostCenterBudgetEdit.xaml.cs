/*
 * Edit view for one cost center budget, built either bare or around a view model loaded by id,
 * which becomes the binding source for its XAML.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CostCenterBudgets
{
    /// <summary>
    /// Interaction logic for CostCenterBudgetEdit.xaml
    /// </summary>
    public partial class CostCenterBudgetEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public CostCenterBudgetEdit() => InitializeComponent();
        public CostCenterBudgetEdit(int CostCenterBudgetId)
        {
            // Assigned before InitializeComponent so bindings in the markup see the view model as
            // they are created; the parameterless constructor instead inherits DataContext from
            // its parent.
            DataContext = new CostCenterBudgetEditViewModel(null, CostCenterBudgetId);
            InitializeComponent();
        }
    }
}
