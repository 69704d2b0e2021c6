/*
 * Extends the lock advanced filter with a users search list. The list is created from the base's
 * Window the first time it is read and then reused; the constructor also stores the given filter
 * in SearchViewModel.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.ViewModels.Users;

namespace ERP.Core.ViewModels.Locks
{
	public class LocksAdvancedFilterViewModel : BaseAdvancedFilterViewModel<LockModel, Lock>
	{
		private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
		public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
		{
			get
			{
				if (_usersDynaSearchListViewModel == null)
					_usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
				return _usersDynaSearchListViewModel;
			}
		}

		public LocksAdvancedFilterViewModel(LocksFilterViewModel searchViewModel) : base(searchViewModel)
		{
			SearchViewModel = searchViewModel;
		}
	}
}
