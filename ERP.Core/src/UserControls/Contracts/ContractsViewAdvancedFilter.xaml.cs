/*
 * Filter panel for contract lists: one constructor wraps a given contract filter view model in its
 * own view model and binds to it, while the parameterless one leaves the data context to be
 * inherited from the parent.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Contracts;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Contracts
{
    /// <summary>
    /// Interaction logic for ContractsViewAdvancedFilter.xaml
    /// </summary>
    public partial class ContractsViewAdvancedFilter : UserControl, DynaUserControl
    {
        public ContractsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public ContractsViewAdvancedFilter(BaseViewFilterViewModel<ContractItem> filterViewModel)
        {
            DataContext = new ContractsViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
