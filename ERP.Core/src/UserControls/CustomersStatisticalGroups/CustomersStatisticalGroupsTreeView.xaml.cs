/*
 * Shows the customers' statistical groups as a tree, with a new tree view model as DataContext set
 * before the XAML loads.
 */
using ERP.Core.ViewModels.CustomersStatisticalGroups;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersStatisticalGroups
{
    /// <summary>
    /// Interaction logic for CustomersStatisticalGroupsTreeView.xaml
    /// </summary>
    public partial class CustomersStatisticalGroupsTreeView : UserControl, DynaUserControl
    {
        public CustomersStatisticalGroupsTreeView()
        {
            DataContext = new CustomersStatisticalGroupsTreeViewViewModel();
            InitializeComponent();
        }
    }
}
