/*
 * Code-behind for a cost center budget add control, which the model constructor binds to a new
 * view model.
 */
namespace ERP.Core.UserControls.CostCenterBudgets
{
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CostCenterBudgetAdd.xaml
    /// </summary>
    public partial class CostCenterBudgetAdd : UserControl, DynaUserControl
    {
        public CostCenterBudgetAdd()
        {
            this.InitializeComponent();
        }

        public CostCenterBudgetAdd(CostCenterBudgetModel model)
        {
            // The data context is set before InitializeComponent so bindings resolve as the XAML
            // loads, and the first argument is null.
            this.DataContext = new CostCenterBudgetAddViewModel(null, model);

            this.InitializeComponent();
        }
    }
}
