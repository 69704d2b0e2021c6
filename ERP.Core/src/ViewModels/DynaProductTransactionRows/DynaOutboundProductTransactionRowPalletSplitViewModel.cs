/*
 * Lets a user split one selected outbound pallet row into two pallets with chosen quantities and
 * writes the result back into the owning inner list. The source row is always read live from the
 * list's SelectedCollectionItem, so every quantity property depends on that selection staying set
 * while the dialog is open. FirstPalletQuantity is the only input: SecondPalletQuantity and
 * whether SplitCommand is enabled follow from it. Split replaces the source row in place with the
 * split rows, using the shared DbContext, then clears the selection and closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
	public class DynaOutboundProductTransactionRowPalletSplitViewModel : BaseViewModel
	{
		private UserControl _windowActions;

		public UserControl WindowActions => _windowActions ?? (_windowActions = new WindowActions());

		private DelegateCommand _splitCommand;

		/// <summary>
		/// Enabled only while CanSplit holds; FirstPalletQuantity's setter raises
		/// RaiseCanExecuteChanged so the button refreshes on every edit.
		/// </summary>
		public DelegateCommand SplitCommand => _splitCommand ?? (_splitCommand = new DelegateCommand(
												   param => Split(),
												   param => CanSplit()));

		public DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel OutboundProductTransactionRowPalletsInnerEditableListViewModel { get; set; }

		public DynaOutboundProductTransactionRowPalletCollectionItemViewModel SourceProductTransactionRowPalletCollectionItem =>
			OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem;

		private decimal _firstPalletQuantity;
		/// <summary>
		/// The setter clamps the value to the range from zero to the source quantity. For example,
		/// with a quantity of 10, setting 12 stores 10 and setting -1 stores 0.
		/// </summary>
		public decimal FirstPalletQuantity
		{
			get { return _firstPalletQuantity; }
			set
			{
				_firstPalletQuantity = value;
				if (_firstPalletQuantity > SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity)
				{
					_firstPalletQuantity = SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity;
				}
				if (_firstPalletQuantity < 0) { _firstPalletQuantity = 0; }

				// SecondPalletQuantity is derived from this value, so both names are raised.
				NotifyPropertyChanged("FirstPalletQuantity");
				NotifyPropertyChanged("SecondPalletQuantity");
				SplitCommand.RaiseCanExecuteChanged();
			}
		}
		/// <summary>
		/// The remainder of the source quantity, so the two parts always add up to the original.
		/// </summary>
		public decimal SecondPalletQuantity => SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity - FirstPalletQuantity;

		public DynaOutboundProductTransactionRowPalletSplitViewModel(DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel productTransactionRowPalletsInnerEditableList, ErpDatabaseContainer dbContext) : base(true)
		{
			OutboundProductTransactionRowPalletsInnerEditableListViewModel = productTransactionRowPalletsInnerEditableList;
			DbContext = dbContext;
			// Runs after the list is assigned, because the setter reads the source row through it.
			// Decimal division is exact here, so a quantity of 7 starts as 3.5 and 3.5.
			FirstPalletQuantity = SourceProductTransactionRowPalletCollectionItem.Model.Entity.Quantity / 2;
		}

		/// <summary>
		/// Returns 2 when the pallet has no product. Otherwise it reads the product group's
		/// DecimalsNumber through its own short-lived context, querying again on every get.
		/// </summary>
		public int DecimalsNumber
		{
			get
			{
				if (MathExtensions.IsNullOrZero(SourceProductTransactionRowPalletCollectionItem.Model.Pallet.ProductId)) { return 2; }
				using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
				{
					return db.Products.Include("ProductGroup").Where(x => x.Id == SourceProductTransactionRowPalletCollectionItem.Model.Pallet.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;
				}
			}
		}

		public bool CanSplit()
		{
			// With the setter's clamp, this means 0 < first < quantity, so neither resulting
			// pallet is empty.
			return FirstPalletQuantity != 0 && SecondPalletQuantity != 0;
		}

		public void Split()
		{
			if (SourceProductTransactionRowPalletCollectionItem.IsChecked) { SourceProductTransactionRowPalletCollectionItem.IsChecked = false; }
			// The index is captured before removal so the split rows take the source row's place
			// in the list order.
			var index = OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.IndexOf(SourceProductTransactionRowPalletCollectionItem);
			OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Remove(SourceProductTransactionRowPalletCollectionItem);

			var splittedModels = Models.DynaOutboundProductTransactionRowPalletModel.Split(SourceProductTransactionRowPalletCollectionItem.Model.Entity, OutboundProductTransactionRowPalletsInnerEditableListViewModel.ProductTransactionRow, new System.Collections.Generic.List<decimal>() { FirstPalletQuantity, SecondPalletQuantity }, DbContext);
			foreach (var splittedModel in splittedModels)
			{
				var model = new Models.DynaOutboundProductTransactionRowPalletModel(splittedModel);
				OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Insert(index, new DynaOutboundProductTransactionRowPalletCollectionItemViewModel(model, Window, DbContext, OutboundProductTransactionRowPalletsInnerEditableListViewModel));
				// Advancing the index keeps the split rows in the order returned by Split.
				index++;
			}

			// The source row is still reachable here because the selection is only cleared further
			// down. A persisted pallet is loaded from DbContext; otherwise the in-memory
			// navigation object is used.
			var pallet = SourceProductTransactionRowPalletCollectionItem.Model.Entity.Pallet;
			if (!MathExtensions.IsNullOrZero(SourceProductTransactionRowPalletCollectionItem.Model.Entity.PalletId))
			{
				pallet = DbContext.Pallets.Where(x => x.Id == SourceProductTransactionRowPalletCollectionItem.Model.Entity.PalletId).First();
			}
			pallet.OutboundProductTransactionRow = OutboundProductTransactionRowPalletsInnerEditableListViewModel.ProductTransactionRow;
			pallet.HasBeenDownloaded = true;

			// Clearing the selection must come last, since every use of the source row above reads
			// it.
			OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem = null;

			((System.Windows.Window)Window).Close();
		}

		private bool disposedValue = false;
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first; the lazily created members are dropped only once,
			// and only on explicit disposal.
			base.Dispose(disposing);
			if (!disposedValue)
			{
				if (disposing)
				{
					_windowActions = null;
					_splitCommand = null;
				}
				disposedValue = true;
			}
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
