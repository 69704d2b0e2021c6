/*
 * Adds a users search list view model to the base advanced filter for lock rows. It is created on
 * first read from the base's Window and then reused. The constructor only forwards the owning
 * filter view model to the base.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Users;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.LocksView
{
    public class LocksViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<LockItem>
    {
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }
                return _usersDynaSearchListViewModel;
            }
        }
        public LocksViewAdvancedFilterViewModel(BaseViewFilterViewModel<LockItem> filterViewModel) : base(filterViewModel)
        {
        }
    }
}
