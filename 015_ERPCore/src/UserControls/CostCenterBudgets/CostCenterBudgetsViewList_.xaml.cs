using ERP.Core.Extentions;
using ERP.Core.Models;
using ERP.Core.Services.Interfaces;
using ERP.Core.Tools;
using ERP.Core.UserControls.Styles.Dialogs;
using ERP.Core.UserControls.Styles.Dialogs.ColumnSelect2;
using ERP.Core.ViewModels.CostCenterBudgets;
using ERP.Database;
using System.Linq.Dynamic.Core;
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
            // DataContext is assigned before InitializeComponent so the grid's bindings find the
            // view model on first load. This control takes no parameters and always builds its own
            // view model.
            DataContext = new CostCenterBudgetsViewListViewModel();
            InitializeComponent();
        }
    }
}
