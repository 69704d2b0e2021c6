/*
 * An advanced filter panel for user searches. The parameterless constructor only loads the layout,
 * while the other wraps the given user search filter view model in a
 * UsersDynaSearchAdvancedFilterViewModel and sets it as DataContext before InitializeComponent.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Users;
using ERP.Database.DynaSearchs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Users
{
    /// <summary>
    /// Interaction logic for UsersDynaSearchAdvancedFilter.xaml
    /// </summary>
    public partial class UsersDynaSearchAdvancedFilter : UserControl, DynaUserControl
    {
        public UsersDynaSearchAdvancedFilter()
        {
            InitializeComponent();
        }

        public UsersDynaSearchAdvancedFilter(BaseDynaSearchFilterViewModel<UserDynaSearchItem> filterViewModel)
        {
            DataContext = new UsersDynaSearchAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
