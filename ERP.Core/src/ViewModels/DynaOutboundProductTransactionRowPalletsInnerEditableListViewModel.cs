using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRowPallets;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// View model for the pallet list of one outbound row: checking a pallet loads it onto the row,
	/// unchecking unloads it; it also supports select all, opening, copying, splitting and undoing
	/// a split, and keeps a recap of the pallets by quantity.
	/// </summary>
	public class DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaOutboundProductTransactionRowPalletModel, ProductTransactionRowPallet>
	{
		#region ICommands

		private DelegateCommand _selectAllPalletsCommand;
		public DelegateCommand SelectAllPalletsCommand
		{
			get
			{
				if(_selectAllPalletsCommand is null)
				{
					_selectAllPalletsCommand = new DelegateCommand(param => SelectAllPallets(), param => CanSelectAllPallets());
				}
				return _selectAllPalletsCommand;
			}
		}

		private DelegateCommand _openPalletCommand;
		public DelegateCommand OpenPalletCommand
		{
			get
			{
				if(_openPalletCommand is null)
				{
					_openPalletCommand = new DelegateCommand(param => OpenPallet(), param => CanOpenPallet());
				}
				return _openPalletCommand;
			}
		}

		private DelegateCommand _openSplitCommand;
		public DelegateCommand OpenSplitCommand
		{
			get
			{
				if(_openSplitCommand is null)
				{
					_openSplitCommand = new DelegateCommand(param => OpenSplit(), param => CanOpenSplit());
				}
				return _openSplitCommand;
			}
		}

		private DelegateCommand _undoSplitCommand;
		public DelegateCommand UndoSplitCommand
		{
			get
			{
				if(_undoSplitCommand is null)
				{
					_undoSplitCommand = new DelegateCommand(param => UndoSplit(), param => CanUndoSplit());
				}
				return _undoSplitCommand;
			}
		}

		private DelegateCommand _copyToClipboardCommand;
		public DelegateCommand CopyToClipboardCommand
		{
			get
			{
				if(_copyToClipboardCommand is null)
				{
					_copyToClipboardCommand = new DelegateCommand(param => CopyToClipboard(), param => CanCopyToClipboard());
				}
				return _copyToClipboardCommand;
			}
		}

		#endregion //ICommands

		private ObservableCollection<DynaOutboundProductTransactionRowPalletCollectionItemViewModel> _outboundProductTransactionRowPalletCollectionItemViewModels;
		/// <summary>
		/// Built from ModelsList the first time it is read; the split and undo paths then edit
		/// this collection directly.
		/// </summary>
		public ObservableCollection<DynaOutboundProductTransactionRowPalletCollectionItemViewModel> OutboundProductTransactionRowPalletCollectionItemViewModels => _outboundProductTransactionRowPalletCollectionItemViewModels ?? (_outboundProductTransactionRowPalletCollectionItemViewModels = new ObservableCollection<DynaOutboundProductTransactionRowPalletCollectionItemViewModel>(ModelsList.Select(x => new DynaOutboundProductTransactionRowPalletCollectionItemViewModel(x, Window, DbContext, this))));

		public ProductTransactionRow ProductTransactionRow;

		/// <summary>
		/// Called after the checked pallets change; the argument tells the owner whether to run
		/// its checks that follow a user's check (false when the owner itself unchecks them).
		/// </summary>
		public Action<bool> PalletSelectionChanged;

		private DynaOutboundProductTransactionRowPalletCollectionItemViewModel _selectedCollectionItem;
		public DynaOutboundProductTransactionRowPalletCollectionItemViewModel SelectedCollectionItem
		{
			get => _selectedCollectionItem;
			set
			{
				_selectedCollectionItem = value;

				if(SelectedCollectionItem is not null)
				{
					// Selecting a pallet toggles its check state (load or unload), so selecting the
					// same pallet twice undoes the first selection.
					SelectedCollectionItem.IsChecked = !SelectedCollectionItem.IsChecked;
				}

				PalletSelectionChanged?.Invoke(true);
				NotifyPropertyChanged();
			}
		}

		private ObservableCollection<PalletRecapItem> _palletRecapItems;
		public ObservableCollection<PalletRecapItem> PalletRecapItems => _palletRecapItems ??= _getPalletRecapItems();

		#region Constructor

		public DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel(
			ObservableCollection<ProductTransactionRowPallet> fatherCollection,
			ErpDatabaseContainer dbContext,
			ProductTransactionRow productTransactionRow = null,
			Action<bool> palletSelectionChanged = null) : base(fatherCollection, dbContext)
		{
			ProductTransactionRow = productTransactionRow;
			PalletSelectionChanged = palletSelectionChanged;
		}

		#endregion //Constructor

		/// <summary>
		/// The text shown for the result of a scan in a pallet list.
		/// </summary>
		public static string GetErrorResourceKey(InnerEditableListScanResult scanResult)
		{
			switch(scanResult)
			{
				case InnerEditableListScanResult.HasLaterMovements:
					return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.HasLaterMovements.Label");
				case InnerEditableListScanResult.PerfectMatch:
				case InnerEditableListScanResult.Match:
					return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label");
				case InnerEditableListScanResult.MultipleResults:
					return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.MutlipleSsccFound.Label");
				default:
					return App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccNotFound.Label");
			}
		}

		#region Pallet recap

		public void LoadPalletRecap()
		{
			// A new collection is built rather than refilled, so the change notification rebinds
			// the view.
			_palletRecapItems = _getPalletRecapItems();

			NotifyPropertyChanged(nameof(PalletRecapItems));
		}

		public void UpdatePalletRecapItem(decimal palletQuantity)
		{
			// Quantities with their own recap row are recounted directly.
			if(PalletRecapItems.Any(x => x.Quantity == palletQuantity))
			{
				PalletRecapItems.Where(x => x.Quantity == palletQuantity).First().SelectedUdc =
					OutboundProductTransactionRowPalletCollectionItemViewModels.Count(x => x.IsChecked && x.Model.Entity.Quantity == palletQuantity);
				return;
			}

			// Otherwise the pallet belongs to the grouped row, whose Quantity is null.
			var groupedRow = PalletRecapItems.FirstOrDefault(x => !x.Quantity.HasValue);
			if(groupedRow is null)
			{
				LoadPalletRecap();
				return;
			}

			var quantities = PalletRecapItems.Where(x => x.Quantity.HasValue).Select(x => x.Quantity.Value).ToList();
			groupedRow.SelectedUdc = OutboundProductTransactionRowPalletCollectionItemViewModels.Count(x => x.IsChecked && x.Model.Entity.Quantity != decimal.Zero && !quantities.Contains(x.Model.Entity.Quantity));
		}

		private ObservableCollection<PalletRecapItem> _getPalletRecapItems()
		{
			// Zero quantities get no recap row. Rows are ordered by pallet count, then quantity,
			// both descending; only six quantities get their own row, the rest are summed into
			// one row with no quantity.
			var items = OutboundProductTransactionRowPalletCollectionItemViewModels
				.Where(x => !x.Model.Entity.IsDeleted)
				.Select(x => x.Model.Entity.Quantity).Distinct().Where(x => x != decimal.Zero)
				.Select(x => new PalletRecapItem(
					x,
					OutboundProductTransactionRowPalletCollectionItemViewModels.Count(item => !item.Model.Entity.IsDeleted && item.Model.Entity.Quantity == x && item.IsChecked),
					OutboundProductTransactionRowPalletCollectionItemViewModels.Count(item => !item.Model.Entity.IsDeleted && item.Model.Entity.Quantity == x)))
				.OrderByDescending(x => x.Udc).ThenByDescending(x => x.Quantity).ToList();

			var palletRecapItems = new ObservableCollection<PalletRecapItem>(items.Take(6));

			var others = items.Skip(6).ToList();
			if(others.Any())
			{
				palletRecapItems.Add(new PalletRecapItem(null, others.Sum(x => x.SelectedUdc), others.Sum(x => x.Udc)));
			}

			return palletRecapItems;
		}

		#endregion //Pallet recap

		#region ICommands actions

		private bool CanCopyToClipboard()
		{
			return SelectedCollectionItem is not null;
		}

		public void CopyToClipboard()
		{
			// Retries up to 10 times, 100 ms apart, in case another process holds the clipboard.
			System.Windows.Forms.Clipboard.SetDataObject(SelectedCollectionItem.Model.Pallet.Sscc, true, 10, 100);
		}

		private bool CanOpenPallet()
		{
			return SelectedCollectionItem is not null;
		}

		public void OpenPallet()
		{
			WindowsManager.OpenWindow(new ViewWindow(new PalletView(new PalletModel(SelectedCollectionItem.Model.Pallet))), "Pallets.PalletView.Title.Label");
		}

		public bool CanSelectAllPallets()
		{
			return OutboundProductTransactionRowPalletCollectionItemViewModels.Any(x => !x.Model.Entity.IsDeleted && !x.IsChecked);
		}

		/// <summary>
		/// Checks (loads) every pallet of the row, or unchecks (unloads) them all with false.
		/// </summary>
		public void SelectAllPallets(bool isChecked = true)
		{
			foreach(var item in OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.IsChecked != isChecked).ToList())
			{
				item.IsChecked = isChecked;
			}

			SelectAllPalletsCommand.RaiseCanExecuteChanged();
			LoadPalletRecap();

			PalletSelectionChanged?.Invoke(isChecked);
		}

		public bool CanOpenSplit()
		{
			return SelectedCollectionItem is not null;
		}

		public void OpenSplit()
		{
			var splitWindow = new Child(new DynaOutboundProductTransactionRowPalletSplit(this, DbContext))
			{
				Width = 400,
				Height = 200,
				ShowMaxRestoreButton = false,
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				WindowState = WindowState.Normal
			};

			(splitWindow.DataContext as BaseViewModel).Window = splitWindow;

			WindowsManager.OpenWindowDialog(splitWindow, Window, "Entities.ProductTransactionRowPallet.Properties.Split.Label");

			LoadPalletRecap();
			PalletSelectionChanged?.Invoke(false);
		}

		public bool CanUndoSplit()
		{
			return SelectedCollectionItem is not null && SelectedCollectionItem.Model.HasJustBeenSplitted;
		}

		public void UndoSplit()
		{
			// The selection is cleared before the model undo so the toggle in the setter does not
			// fire on a row that is about to be removed.
			var fatherPallet = SelectedCollectionItem.Model.Entity.Pallet.FatherPallet;
			SelectedCollectionItem = null;

			var undoSplitPallets = DynaOutboundProductTransactionRowPalletModel.UndoSplit(fatherPallet, ProductTransactionRow, DbContext, UncheckCollectionItem);

			// The father pallet takes the place of the first of its children in the list.
			int? firstPosition = null;
			foreach(var pallet in undoSplitPallets)
			{
				var childItem = OutboundProductTransactionRowPalletCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity.Pallet == pallet);

				if(childItem is not null)
				{
					var position = OutboundProductTransactionRowPalletCollectionItemViewModels.IndexOf(childItem);
					if(firstPosition is null || position < firstPosition)
					{
						firstPosition = position;
					}

					OutboundProductTransactionRowPalletCollectionItemViewModels.RemoveAt(position);
				}
			}

			var fatherRowPallet = new DynaOutboundProductTransactionRowPalletModel(new ProductTransactionRowPallet
			{
				Pallet = fatherPallet,
				Quantity = fatherPallet.Quantity
			});

			// PalletId is set only for a father pallet already saved in the database; otherwise
			// the link goes through the navigation property alone.
			if(!MathExtensions.IsNullOrZero(fatherPallet.Id))
			{
				fatherRowPallet.Entity.PalletId = fatherPallet.Id;
			}

			OutboundProductTransactionRowPalletCollectionItemViewModels.Insert(firstPosition ?? OutboundProductTransactionRowPalletCollectionItemViewModels.Count, new DynaOutboundProductTransactionRowPalletCollectionItemViewModel(fatherRowPallet, Window, DbContext, this));

			LoadPalletRecap();
			PalletSelectionChanged?.Invoke(false);
		}

		public void UncheckCollectionItem(Pallet pallet)
		{
			var collectionItem = OutboundProductTransactionRowPalletCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity.Pallet == pallet);

			if(collectionItem is not null && collectionItem.IsChecked)
			{
				collectionItem.IsChecked = false;
			}
		}

		#endregion //ICommands actions

		#region Inherited methods

		/// <summary>
		/// The pallets of a row are loaded and unloaded by checking them, not added, deleted or
		/// edited from the list.
		/// </summary>
		public override void Add(object param)
		{
			throw new NotSupportedException();
		}

		public override void Delete(DynaOutboundProductTransactionRowPalletModel model)
		{
			throw new NotSupportedException();
		}

		public override void Edit(DynaOutboundProductTransactionRowPalletModel model)
		{
			throw new NotSupportedException();
		}

		public override DynaOutboundProductTransactionRowPalletModel ModelBuilder(ProductTransactionRowPallet entity)
		{
			return new DynaOutboundProductTransactionRowPalletModel(entity);
		}

		#endregion
	}
}
