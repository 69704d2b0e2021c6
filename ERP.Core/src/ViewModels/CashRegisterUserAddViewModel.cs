/*
 * Drives the form that adds a user to a cash register's in-memory user list. The combo offers
 * non-deleted users outside the SystemAgents role. It leaves out users who already have a
 * non-deleted row in the parent list, except the one currently selected on this row. Saving only
 * adds the entity to the parent collection and raises ModelsList changed; nothing is written to
 * the database here. Disposal drops the cached combo.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
	public class CashRegisterUserAddViewModel : BaseAddViewModel<CashRegisterUserModel, CashRegisterUser>
	{
		#region Private Members

		private Dictionary<int, string> _userComboItems;
		private bool disposedValue;

		#endregion

		#region Public Getters And Setters

		public Dictionary<int, string> UserComboItems
		{
			get
			{
				if (_userComboItems == null)
				{
					// The combo is built once, so later changes to the parent list do not refresh
					// it.
					using (UserModel master = new UserModel())
					{
						var users = master.GetEntities(x => !x.isDeleted && x.Role.Name != "SystemAgents");

						// For example, if users 1, 2 and 3 qualify and the list holds a live row
						// for user 2, the combo shows 1 and 3. A deleted row for user 2 would not
						// hide that user.
						_userComboItems = users
							.Where(x => !SourceInnerEditableListViewModel.FatherCollection.Any(y => !y.IsDeleted && y.UserId == x.Id) || x.Id == Model.Entity.UserId)
							.ToDictionary(x => x.Id, y => y.Username);
					}
				}
				return _userComboItems;
			}
		}
		#endregion

		#region Constructor
		public CashRegisterUserAddViewModel(
			BaseInnerEditableListViewModel<CashRegisterUserModel, CashRegisterUser> baseInnerEditableListViewModel,
			CashRegisterUserModel cashRegisterModel) : 
			base(baseInnerEditableListViewModel, 
				 cashRegisterModel) 
		{
			
		}
		#endregion

		#region Commands

		#endregion

		#region Command Methods

		#endregion

		#region Public Methods
		public override async System.Threading.Tasks.Task<bool> SaveAsync()
		{
			SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			return true;
		}
		#endregion

		#region Private Methods

		#endregion

		#region Disposable Logic
		/// <summary>
		/// The base is disposed first, and disposedValue ensures the cache is cleared only once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposedValue)
			{
				if (disposing)
				{
					if (_userComboItems != null)
						_userComboItems = null;
				}

				disposedValue = true;
			}
		}
		#endregion
	}
}
