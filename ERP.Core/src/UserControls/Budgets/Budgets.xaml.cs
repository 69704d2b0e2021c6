/*
 * Budget view whose parameterless constructor creates its own view model, so callers pass nothing,
 * and then loads the XAML.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.Budgets;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Budgets
{
    /// <summary>
    /// Logica di interazione per Budgets.xaml
    /// </summary>
    public partial class Budgets : UserControl
    {
        public Budgets()
        {
            DataContext = new BudgetsViewModel();
            InitializeComponent();
        }
    }
}
