/*
 * Manages the list of users assigned to a cash register inside the register's add or edit form. It
 * wraps the register's CashRegisterUsers collection and the shared DbContext, and keeps the parent
 * register for seeding new rows. Add opens an add window over a new row whose CashRegisterId is
 * the parent's Id. Edit opens an edit window over the selected model. Deleting at list level does
 * nothing; rows are removed through CashRegisterUserEditViewModel.Delete.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.ObjectModel;

using System.Windows.Controls;
using ERP.Core.UserControls.CashRegisterUsers;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels
{
	public class CashRegisterUsersInnerEditableListViewModel : BaseInnerEditableListViewModel<CashRegisterUserModel, CashRegisterUser>
	{
		#region Public Getters and Setters
		public CashRegister FatherEntity
		{
			get
			{
				return _fatherEntity;
			}
			set
			{
				_fatherEntity = value;
				NotifyPropertyChanged("FatherEntity");
			}
		}
		#endregion
		#region Private variables
		private CashRegister _fatherEntity;
		#endregion

		#region Constructor

		public CashRegisterUsersInnerEditableListViewModel(
			ObservableCollection<CashRegisterUser> fatherCollection, 
			ErpDatabaseContainer dbContext,
			CashRegister fatherEntity) : 
			base(fatherCollection, dbContext)
		{
			FatherEntity = fatherEntity;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Wraps each entity of the parent collection in its model for display.
		/// </summary>
		public override CashRegisterUserModel ModelBuilder(CashRegisterUser entity)
		{
			return new CashRegisterUserModel(entity);
		}

		public override void Add(object param)
		{
			// The add and edit views receive this list, so their Save and Delete act on
			// FatherCollection and raise ModelsList here.
			WindowsManager.OpenWindow(new AddWindow(
				new CashRegisterUserAdd(
					baseInnerEditableListViewModel: this,
					cashRegisterUserModel: new CashRegisterUserModel(new CashRegisterUser
					{
						CashRegisterId = FatherEntity.Id
					}))),
				nameResourceKey: "CashRegisterUsers.CashRegisterUserAdd.Title.Label");
		}

		public override void Edit(CashRegisterUserModel model)
		{
			WindowsManager.OpenWindow(new EditWindow(
				new CashRegisterUserEdit(
					baseInnerEditableListViewModel: this,
					cashRegisterUserModel: model)),
				nameResourceKey: "CashRegisterUsers.CashRegisterUserEdit.Title.Label");
		}

		/// <summary>
		/// Does nothing; row removal goes through the edit view model's Delete.
		/// </summary>
		public override void Delete(CashRegisterUserModel model)
		{
			
		}
		#endregion
	}
}
