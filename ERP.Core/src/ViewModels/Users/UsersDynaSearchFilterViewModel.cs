using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.Users;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Users
{
    /// <summary>
    /// Filters of the users search: the users' search view holds no column to filter on besides
    /// the id, so the advanced filter is the only one.
    /// </summary>
    public class UsersDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<UserDynaSearchItem>
    {
        private readonly List<FilterableDynaSearchField<UserDynaSearchItem>> _filterableFields = new List<FilterableDynaSearchField<UserDynaSearchItem>>();
        public override List<FilterableDynaSearchField<UserDynaSearchItem>> FilterableFields => _filterableFields;

        private UserControl _advancedFilter;
        public override UserControl AdvancedFilter => _advancedFilter ?? (_advancedFilter = new UsersDynaSearchAdvancedFilter(this));

        public UsersDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
