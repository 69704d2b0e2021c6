using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Users
{
    /// <summary>
    /// The users search's advanced filter, editing the search's own filter.
    /// </summary>
    public class UsersDynaSearchAdvancedFilterViewModel : BaseDynaSearchAdvancedFilterViewModel<UserDynaSearchItem>
    {
        public UsersDynaSearchAdvancedFilterViewModel(BaseDynaSearchFilterViewModel<UserDynaSearchItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
