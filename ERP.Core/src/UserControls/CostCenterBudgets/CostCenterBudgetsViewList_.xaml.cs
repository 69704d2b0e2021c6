/*
 * List view of cost center budgets that creates its own view model and binds to it, taking no
 * input from its host.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.CostCenterBudgets;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CostCenterBudgets
{
    /// <summary>
    /// Interaction logic for CostCenterBudgetsViewList.xaml
    /// </summary>
    public partial class CostCenterBudgetsViewList : System.Windows.Controls.UserControl
    {
        public CostCenterBudgetsViewList()
        {
            // Set ahead of InitializeComponent, so the markup's bindings resolve against this view
            // model from the start.
            DataContext = new CostCenterBudgetsViewListViewModel();
            InitializeComponent();
        }
    }
}
