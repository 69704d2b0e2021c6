/*
 * Builds the advanced filter view model for user secure fields from the given search view model
 * and sets it as DataContext.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.UserSecureFields;
using ERP.Database;

namespace ERP.Core.UserControls.UserSecureFields
{
    /// <summary>
    /// Interaction logic for UserSecureFieldAdvancedFilter.xaml
    /// </summary>
    public partial class UserSecureFieldAdvancedFilter : UserControl
    {
        public UserSecureFieldAdvancedFilter()
        {
            InitializeComponent();
        }
        public UserSecureFieldAdvancedFilter(BaseFilterViewModel<UserSecureFieldModel, UserSecureField> searchViewModel)
        {
            // The cast through object lets the as operator convert from the generic base type; a
            // search view model of any other type yields null.
            DataContext = new UserSecureFieldsAdvancedFilterViewModel((object)searchViewModel as UserSecureFieldsFilterViewModel);
            InitializeComponent();
        }
    }
}
