/*
 * Drives editing of one row in a cash register's user list. The combo is built as in the add form
 * and keeps this row's own user listed. Save only raises ModelsList changed, because edits write
 * straight into the entity held in the parent collection. Delete takes the entity out of the
 * parent collection. If the context still tracks it, Delete also removes it from the
 * CashRegisterUsers set, then raises the list change so the grid updates.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
	public class CashRegisterUserEditViewModel : BaseEditViewModel<CashRegisterUserModel, CashRegisterUser>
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
					using (var master = new UserModel())
					{
						var users = master.GetEntities(x => !x.isDeleted && x.Role.Name != "SystemAgents");

						// The x.Id == Model.Entity.UserId test keeps the current user, whom the
						// first test would otherwise drop because this row already assigns them.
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

		public CashRegisterUserEditViewModel(
			BaseInnerEditableListViewModel<CashRegisterUserModel, CashRegisterUser> baseInnerEditableListViewModel,
			CashRegisterUserModel cashRegisterUserModel) : 
			base(baseInnerEditableListViewModel, 
				 cashRegisterUserModel)
		{
			// The same model the base received is assigned again, so Model is this row's entity
			// wrapper.
			Model = cashRegisterUserModel;
		}
		#endregion

		#region Commands

		#endregion

		#region Command Methods

		#endregion

		#region Public Methods
		public override async System.Threading.Tasks.Task<bool> SaveAsync()
		{
			// No copy is made. The entity is the one in FatherCollection, so only the list view
			// needs notifying.
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			return true;
		}
		public override void Delete()
		{
			SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
			// Remove detaches a row still in the Added state, so an unsaved row is not inserted
			// on save; a stored row is marked for deletion.
			if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
			{
				SourceInnerEditableListViewModel.DbContext.CashRegisterUsers.Remove(Model.Entity);
			}
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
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
