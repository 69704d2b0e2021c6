/*
 * Drives the form that edits an existing cash register. The constructor reloads the model by id
 * through DbContext and brings its CashRegisterUsers with it. The lazily built users sub-list then
 * edits that collection in place. Saving works as in the add form: a non-null result from Save
 * counts as success, and a success or error message goes to the main window's snackbar.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
	public class CashRegisterEditViewModel : BaseEditViewModel<CashRegisterModel, CashRegister>		
	{
		#region Private Members
		CashRegisterUsersInnerEditableListViewModel _cashRegisterUsersInnerEditableListViewModel;
		#endregion
		#region Public Getters And Setters
		public CashRegisterUsersInnerEditableListViewModel CashRegisterUsersInnerEditableListViewModel
		{
			get
			{
				if (_cashRegisterUsersInnerEditableListViewModel == null)
				{
					_cashRegisterUsersInnerEditableListViewModel = new CashRegisterUsersInnerEditableListViewModel(Model.Entity.CashRegisterUsers, DbContext, Model.Entity);
				}
				return _cashRegisterUsersInnerEditableListViewModel;
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// The base receives a null model and the constructor body replaces it. Model must be set
		/// before the users sub-list is first read, because that getter dereferences Model.Entity.
		/// </summary>
		public CashRegisterEditViewModel(int cashRegisterid) : base(cashRegisterid, null)
		{
			// The include list loads the register's users together with it, so the sub-list starts
			// filled.
			Model = new CashRegisterModel(cashRegisterid, DbContext, new List<string> { "CashRegisterUsers" });
		}
		#endregion
		#region Public Methods
		public override async System.Threading.Tasks.Task<bool> SaveAsync()
		{
			var returnedStockMovement = Model.Save(DbContext);

			if (returnedStockMovement != null)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", ""));
				});
				return true;
			}

			Application.Current.Dispatcher.Invoke(() =>
			{
				MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
			});
			return false;
		}
		#endregion

		#region Commands

		#endregion

		#region Command Methods

		#endregion

		#region Private Methods

		#endregion
	}
}
