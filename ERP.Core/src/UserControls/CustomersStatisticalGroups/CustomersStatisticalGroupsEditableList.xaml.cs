/*
 * Shows the customers' statistical groups as an editable list, with a view model built with true
 * as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersStatisticalGroups
{
    /// <summary>
    /// Interaction logic for CustomersStatisticalGroupsEditableList.xaml
    /// </summary>
    public partial class CustomersStatisticalGroupsEditableList : UserControl, DynaUserControl
    {
        public CustomersStatisticalGroupsEditableList()
        {
            DataContext = new CustomersStatisticalGroupsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
