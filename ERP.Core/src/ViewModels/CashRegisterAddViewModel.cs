/*
 * Drives the form that adds a cash register. The users sub-list is created lazily over the
 * register entity's own CashRegisterUsers collection and the same DbContext. Saving goes through
 * the model, and a non-null result counts as success. Either way a localized message is posted to
 * the main window's snackbar through the application dispatcher.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
	public class CashRegisterAddViewModel : BaseAddViewModel<CashRegisterModel, CashRegister>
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
					// The sub-list edits the entity's collection directly, so its changes are part
					// of the entity this view model saves.
					_cashRegisterUsersInnerEditableListViewModel = new CashRegisterUsersInnerEditableListViewModel(Model.Entity.CashRegisterUsers, DbContext, Model.Entity);
				}
				return _cashRegisterUsersInnerEditableListViewModel;
			}
		}
		#endregion

		#region Constructor

		public CashRegisterAddViewModel(
			CashRegisterModel cashRegisterModel) : base(cashRegisterModel)
		{
		}
		#endregion

		#region Public Methods
		public override async System.Threading.Tasks.Task<bool> SaveAsync()
		{
			// Exceptions thrown by Save are not caught here.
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
