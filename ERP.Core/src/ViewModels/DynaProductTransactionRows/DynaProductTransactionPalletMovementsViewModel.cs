/*
 * Backs a window that shows and edits the pallet movements of one product transaction. The inner
 * movement list is built lazily from the transaction's PalletMovements, the shared DbContext and a
 * callback, and it receives this view model's Window once loading is done. The pallet service
 * description is computed once and cached. Both rule checks query a fresh context on every read,
 * so they reflect the current database.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
	public class DynaProductTransactionPalletMovementsViewModel : BaseViewModel
	{
		public ProductTransaction ProductTransaction { get; set; }
		public ErpDatabaseContainer DbContext { get; set; }
		private PalletMovementsInnerEditableListViewModel _palletMovementsInnerEditableListViewModel;
		public PalletMovementsInnerEditableListViewModel PalletMovementsInnerEditableListViewModel
		{
			get
			{
				if (_palletMovementsInnerEditableListViewModel == null)
				{
					// ProductTransaction, DbContext and Action must be set before the first
					// access; the constructor sets all three.
					_palletMovementsInnerEditableListViewModel = new PalletMovementsInnerEditableListViewModel(ProductTransaction.PalletMovements, DbContext, Action, ProductTransaction);
				}
				return _palletMovementsInnerEditableListViewModel;
			}
		}
		private string _palletServiceDescription;

		public string PalletServiceDescription
		{
			get
			{
				// A null value means not yet computed, so a null description is fetched again on
				// each get.
				if (_palletServiceDescription == null)
				{
					using (var model = new Models.DynaOutboundProductTransactionModel(ProductTransaction))
					{
						_palletServiceDescription = model.PalletServiceDescription;
					}
				}
				return _palletServiceDescription;
			}
		}

		public bool TransactionTypeHasRules
		{
			get
			{
				using (var db = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// Only rules that are not deleted count.
					return db.TransactionTypePalletRules.Any(x => x.TransactionTypeId == ProductTransaction.TransactionTypeId && x.IsDeleted == false);
				}
			}
		}

		public bool IsDestinationRequiredAndMissing
		{
			get
			{
				using (var db = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// A destination is required when a live rule for this transaction type has the
					// destination as its from or to subject and the type's account type is
					// customer.
					var isRequired = db.TransactionTypePalletRules.Any(x => (x.FromSubjectTypeId == Models.PalletMovementModel.SubjectTypeDestination || x.ToSubjectTypeId == Models.PalletMovementModel.SubjectTypeDestination) &&
																						 x.TransactionType.AccountTypeId == Models.DynaTransactionTypeModel.CustomerAccountTypeId &&
																						 x.TransactionTypeId == ProductTransaction.TransactionTypeId &&
																						 x.IsDeleted == false);
					// True only when a destination is required and none is set.
					return isRequired && ProductTransaction.DestinationId == null;
				}
			}
		}

		/// <summary>
		/// Callback passed through to the inner movement list.
		/// </summary>
		private System.Action Action;
		public DynaProductTransactionPalletMovementsViewModel(ProductTransaction productTransaction, ErpDatabaseContainer dbContext, Action action) : base(true)
		{
			ProductTransaction = productTransaction;
			DbContext = dbContext;
			Action = action;
		}

		public override void OnAfterWindowLoaded()
		{
			base.OnAfterWindowLoaded();
			// Window is known only after loading, and this access also creates the inner list if
			// it does not exist yet.
			this.PalletMovementsInnerEditableListViewModel.Window = Window;
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
