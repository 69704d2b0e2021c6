/*
 * Loads its XAML layout and leaves DataContext unset, so whatever hosts this control supplies its
 * view model.
 */
namespace ERP.Core.UserControls.CustomersStatisticalGroups
{
    using System.Windows.Controls;

    public partial class CustomersStatisticalGroupsSearchList : UserControl, DynaUserControl
    {
        public CustomersStatisticalGroupsSearchList()
        {
            this.InitializeComponent();
        }
    }
}
