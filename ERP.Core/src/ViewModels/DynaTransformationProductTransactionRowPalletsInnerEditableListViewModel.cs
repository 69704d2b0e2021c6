/*
 * Keeps a pick list of pallets for one transformation product transaction row, where pallets are
 * checked or unchecked rather than added, edited or deleted. Each model from ModelsList is wrapped
 * once in a collection item view model. Clicking or scanning a row toggles its check state and
 * calls the PalletSelectionChanged callback. A scanned SSCC is matched first exactly, then by
 * substring, against each pallet's Sscc or ExternalReference. Splitting opens a dialog, and
 * undoing a split swaps the child rows back for one father row; both then call SplitCallBack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRowPallets;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Inner editable list over DynaTransformationProductTransactionRowPalletModel wrappers of
	/// ProductTransactionRowPallet entities, each created through ModelBuilder.
	/// </summary>
	public class DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaTransformationProductTransactionRowPalletModel, ProductTransactionRowPallet>
	{
		#region ICommands

		private DelegateCommand _clearExternalCodesCommand;
		public DelegateCommand ClearExternalCodesCommand
		{
			get
			{
				if(_clearExternalCodesCommand is null)
				{
					// Has no can-execute delegate, so the command is always enabled.
					_clearExternalCodesCommand = new DelegateCommand(param => ClearExternalCodes());
				}
				return _clearExternalCodesCommand;
			}
		}

		private DelegateCommand _selectAllPalletsCommand;
		public DelegateCommand SelectAllPalletsCommand
		{
			get
			{

				if(_selectAllPalletsCommand is null)
				{
					// Enabled only while some non-deleted item is unchecked; SelectAllPallets
					// raises CanExecuteChanged so the state is re-read after checking.
					_selectAllPalletsCommand = new DelegateCommand(
						(param) =>
						{
							SelectAllPallets();
						},
						param => CanSelectAllPallets());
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

		private ObservableCollection<DynaTransformationProductTransactionRowPalletCollectionItemViewModel> _transformationProductTransactionRowPalletCollectionItemViewModels;
		/// <summary>
		/// Built on first access by projecting ModelsList; after that the collection is only
		/// changed directly, for example by UndoSplit, and is never rebuilt from ModelsList.
		/// </summary>
		public ObservableCollection<DynaTransformationProductTransactionRowPalletCollectionItemViewModel> TransformationProductTransactionRowPalletCollectionItemViewModels => _transformationProductTransactionRowPalletCollectionItemViewModels ?? (_transformationProductTransactionRowPalletCollectionItemViewModels = new ObservableCollection<DynaTransformationProductTransactionRowPalletCollectionItemViewModel>(ModelsList.Select(x => new DynaTransformationProductTransactionRowPalletCollectionItemViewModel(x, Window, DbContext, this))));

		/// <summary>
		/// Only rows that are saved (Id not zero) and not deleted count, so new or removed rows
		/// never report later movements.
		/// </summary>
		public bool HasPalletsBeenUsed => ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.Id != 0).Any(x => x.HasLaterMovements);

		public ProductTransactionRow ProductTransactionRow;

		DynaTransformationProductTransactionRowModel _dynaTransformationProductTransactionRowModel;
		/// <summary>
		/// Created on first access from ProductTransactionRow as it is at that moment; assigning
		/// the field again afterwards does not rebuild this model.
		/// </summary>
		public DynaTransformationProductTransactionRowModel DynaTransformationProductTransactionRowModel => _dynaTransformationProductTransactionRowModel ??= new DynaTransformationProductTransactionRowModel(ProductTransactionRow);

		public bool IsAlternativeMeasureUnitEqual => ProductTransactionRow.MainMeasureUnitId == ProductTransactionRow.AlternativeMeasureUnitId;

		public Action PalletQuantityChanged;

		public Action PalletSelectionChanged;

		private DynaTransformationProductTransactionRowPalletCollectionItemViewModel _temporarySelectedCollectionItem;
		public DynaTransformationProductTransactionRowPalletCollectionItemViewModel TemporarySelectedCollectionItem
		{
			get => _temporarySelectedCollectionItem;
			set
			{
				if(value is not null)
				{
					// A row with neither a Pallet navigation nor a non-zero PalletId is ignored:
					// the setter returns without changing the selection or raising notifications.
					// Null still passes through and clears the selection.
					if(value.Model.Entity.Pallet is null && MathExtensions.IsNullOrZero(value.Model.Entity.PalletId))
					{
						return;
					}
				}

				SelectedCollectionItem = value;
				NotifyPropertyChanged();
			}
		}

		private DynaTransformationProductTransactionRowPalletCollectionItemViewModel _selectedCollectionItem;
		public DynaTransformationProductTransactionRowPalletCollectionItemViewModel SelectedCollectionItem
		{
			get => _selectedCollectionItem;
			set
			{
				// Every assignment toggles IsChecked on the new item, so selecting the same row
				// twice unchecks it again. Null only fires the notifications.
				_selectedCollectionItem = value;

				if(SelectedCollectionItem is not null)
				{
					SelectedCollectionItem.IsChecked = !SelectedCollectionItem.IsChecked;
				}

				// Called without a null check, so any caller that changes the selection needs the
				// constructor's palletSelectionChanged argument to be set.
				PalletSelectionChanged();
				NotifyPropertyChanged();
			}
		}

		private InnerEditableListScanResult? _lastScanResult = default;
		public InnerEditableListScanResult? LastScanResult
		{
			get => _lastScanResult;
			set
			{
				// Marshals the write and the notification onto the UI thread, because the scan
				// handler can set this from code started with Task.Run.
				System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					_lastScanResult = value;
					NotifyPropertyChanged();
				}));
			}
		}

		private string _scannedSscc;
		public string ScannedSscc
		{
			get => _scannedSscc;
			set
			{
				_scannedSscc = value;

				// Empty values, including the reset done in the handler below, skip processing, so
				// clearing the box does not trigger another lookup.
				if(!string.IsNullOrEmpty(_scannedSscc))
				{
					var scannedValue = _scannedSscc;
					// Task.Run followed by Dispatcher.Invoke defers matching until after this
					// setter returns, but the matching itself still runs on the UI thread.
					System.Threading.Tasks.Task.Run(async () =>
					{
						System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							var sscc = RawMaterialUsagesViewModel.FormatSSCC(scannedValue);
							// Empties the bound input so the next scan starts from a blank field.
							_scannedSscc = string.Empty;
							NotifyPropertyChanged(nameof(ScannedSscc));

							var parseScan = _parseScan(sscc, out DynaTransformationProductTransactionRowPalletModel pallet);

							if(pallet is not null)
							{
								// First cannot fail here, because _parseScan only returns pallets
								// taken from this same collection. Going through
								// SelectedCollectionItem also toggles the row's check state.
								SelectedCollectionItem = TransformationProductTransactionRowPalletCollectionItemViewModels.First(x => x.Model == pallet);
							}

							LastScanResult = parseScan.Key;
							// The title is the error label when nothing was selected and the found
							// label otherwise. The message key comes from the outbound list's
							// mapping of the scan result, and the notification type comes from
							// _parseScan.
							Domain.Components.NotificationAlert.NotificationAlertManager.Send(
								pallet is null ? App.Resources.GetByKey("Entities.Default.Properties.Error.Label") : App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label"),
								DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel.GetErrorResourceKey(parseScan.Key),
								parseScan.Value);
						}));
					});
				}

				NotifyPropertyChanged(nameof(ScannedSscc));
			}
		}

		DynaTransformationProductTransactionRowModel _transformationProductTransactionRowModel;
		public DynaTransformationProductTransactionRowModel TransformationProductTransactionRowModel => _transformationProductTransactionRowModel ??= new DynaTransformationProductTransactionRowModel(ProductTransactionRow);


		#region Constructor

		public DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel(
			ObservableCollection<ProductTransactionRowPallet> fatherCollection,
			ErpDatabaseContainer dbContext,
			ProductTransactionRow productTransactionRow = null,
			Action palletQuantityChanged = null,
			Action palletSelectionChanged = null,
			Action splitCallBack = null) : base(fatherCollection, dbContext)
		{
			// All arguments after dbContext are optional, but the selection callback is invoked
			// unguarded elsewhere.
			ProductTransactionRow = productTransactionRow;
			PalletQuantityChanged = palletQuantityChanged;
			PalletSelectionChanged = palletSelectionChanged;
			SplitCallBack = splitCallBack;
		}

		public void ClearExternalCodes()
		{
			foreach(var pallet in TransformationProductTransactionRowPalletCollectionItemViewModels)
			{
				// Requires every row's entity to have Pallet loaded. Each row is notified on its
				// own so its ExternalReference binding refreshes.
				pallet.Model.Entity.Pallet.ExternalReference = null;
				pallet.NotifyPropertyChanged(nameof(pallet.ExternalReference));
			}
		}

		public Action SplitCallBack;

		/// <summary>
		/// Returns the scan outcome paired with the notification type to show, and sets pallet only
		/// when exactly one usable candidate remains. Deleted rows are never candidates.
		/// </summary>
		private KeyValuePair<InnerEditableListScanResult, NotificationType> _parseScan(string sscc, out DynaTransformationProductTransactionRowPalletModel pallet)
		{
			var matchPallets = TransformationProductTransactionRowPalletCollectionItemViewModels
					.Where(x =>
						(x.Model.Pallet.Sscc == sscc || ((x.Model.Pallet.ExternalReference is not null) && x.Model.Pallet.ExternalReference == sscc))
						&& !x.Model.Entity.IsDeleted);

			if(!matchPallets.Any())
			{
				// The substring pass runs only when the exact pass found nothing. For example,
				// scanning "12345" with no exact hit matches a pallet whose SSCC is "0012345678".
				matchPallets = TransformationProductTransactionRowPalletCollectionItemViewModels
					.Where(x =>
						(x.Model.Pallet.Sscc.Contains(sscc) || ((x.Model.Pallet.ExternalReference is not null) && x.Model.Pallet.ExternalReference.Contains(sscc)))
						&& !x.Model.Entity.IsDeleted);
			}

			// Materializes the query so the Any, Count and First calls below do not re-run the
			// filter each time.
			matchPallets = matchPallets.ToList();

			if(!matchPallets.Any())
			{
				pallet = null;
				return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.NotFound, NotificationType.Error);
			}
			else if(matchPallets.Count() == 1)
			{
				var palletModel = matchPallets.First().Model;

				// A single candidate that has later movements is reported rather than selected.
				if(palletModel.HasLaterMovements)
				{
					pallet = null;
					return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.HasLaterMovements, NotificationType.Error);
				}
				else
				{
					pallet = palletModel;

					return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.PerfectMatch, NotificationType.Success);
				}
			}
			else if(matchPallets.Count() > 1)
			{
				// With several candidates, those that have later movements are dropped. If exactly
				// one is left, the result is Match, as opposed to PerfectMatch for a lone
				// candidate.
				var matchPallets_noLaterMovements = matchPallets.Where(x => !x.Model.HasLaterMovements);

				if(matchPallets_noLaterMovements.Count() == 1)
				{
					pallet = matchPallets_noLaterMovements.First().Model;

					return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.Match, NotificationType.Success);
				}
				else if(matchPallets_noLaterMovements.Count() > 1)
				{
					pallet = null;
					return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.MultipleResults, NotificationType.Warning);
				}
			}

			// Reached when every one of several candidates has later movements, leaving none
			// usable.
			pallet = null;
			return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.NotFound, NotificationType.Error);
		}

		#endregion //Constructor


		#region ICommands actions

		private bool CanCopyToClipboard()
		{
			return SelectedCollectionItem is not null;
		}
		public void CopyToClipboard()
		{
			// Copies the selected pallet's SSCC, with copy set to true so the data stays after the
			// application exits. If the clipboard is busy, the call retries 10 times with 100 ms
			// between tries.
			System.Windows.Forms.Clipboard.SetDataObject(SelectedCollectionItem.Model.Pallet.Sscc, true, 10, 100);
		}

		private bool CanOpenPallet()
		{
			return SelectedCollectionItem is not null;
		}

		public void OpenPallet()
		{
			// Opens a separate pallet view over a new PalletModel that wraps the selected row's
			// Pallet entity.
			WindowsManager.OpenWindow(new ViewWindow(new PalletView(new PalletModel(SelectedCollectionItem.Model.Pallet))), "Pallets.PalletView.Title.Label");
		}

		public bool CanSelectAllPallets()
		{
			return TransformationProductTransactionRowPalletCollectionItemViewModels.Any(x => !x.Model.Entity.IsDeleted && !x.IsChecked);
		}

		public void SelectAllPallets()
		{

			// Checks every unchecked item, deleted ones included, while CanSelectAllPallets only
			// looks at non-deleted ones.
			var notCheckedPallets = TransformationProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.IsChecked);

			foreach(var item in notCheckedPallets)
			{
				item.IsChecked = true;
			}

			SelectAllPalletsCommand.RaiseCanExecuteChanged();

			PalletSelectionChanged();
		}

		public bool CanOpenSplit()
		{
			return SelectedCollectionItem is not null;
		}

		public void OpenSplit()
		{
			// The split control receives this list view model, so it can read
			// SelectedCollectionItem and DbContext. The new window is assigned to its view model's
			// Window.
			var splitWindow = new Child(new DynaTransformationProductTransactionRowPalletSplit(this, DbContext))
			{
				Width = 400,
				Height = 200,
				ShowMaxRestoreButton = false,
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				WindowState = WindowState.Normal
			};

			(splitWindow.DataContext as BaseViewModel).Window = splitWindow;

			// SplitCallBack runs once OpenWindowDialog returns.
			WindowsManager.OpenWindowDialog(splitWindow, Window, "Entities.ProductTransactionRowPallet.Properties.Split.Label");

			if(SplitCallBack is not null)
			{
				SplitCallBack();
			}
		}

		public bool CanUndoSplit()
		{
			// Undo is offered only for a selected row whose model is flagged HasJustBeenSplitted.
			return SelectedCollectionItem is not null && SelectedCollectionItem.Model.HasJustBeenSplitted;
		}

		public void UndoSplit()
		{
			// The father pallet and the selected row are captured before the selection is cleared,
			// since clearing it fires PalletSelectionChanged and drops the reference.
			var fatherPallet = SelectedCollectionItem.Model.Entity.Pallet.FatherPallet;
			var selectedItemEqualsLocal = SelectedCollectionItem;
			SelectedCollectionItem = null;

			// The model's UndoSplit returns the pallets whose rows must leave this list and
			// receives UncheckCollectionItem as a callback.
			var undoSplitPallets = DynaTransformationProductTransactionRowPalletModel.UndoSplit(fatherPallet, ProductTransactionRow, DbContext, UncheckCollectionItem);

			// The previously selected row is removed first when it is among the returned pallets,
			// so its index does not count toward the insert position worked out below.
			if(TransformationProductTransactionRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.Pallet == selectedItemEqualsLocal.Model.Entity.Pallet) && undoSplitPallets.Any(x => x == selectedItemEqualsLocal.Model.Entity.Pallet))
			{
				var sourceTransactionRowPallet = TransformationProductTransactionRowPalletCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity.Pallet == selectedItemEqualsLocal.Model.Entity.Pallet);

				if(sourceTransactionRowPallet is not null)
				{
					var pos = TransformationProductTransactionRowPalletCollectionItemViewModels.IndexOf(sourceTransactionRowPallet);
					TransformationProductTransactionRowPalletCollectionItemViewModels.RemoveAt(pos);
				}
			}

			// pos_Init ends as the smallest index among the removed rows, so the father row takes
			// the place of the first child. For example, children at indexes 2 and 3 are removed
			// as 2 and then 2, which gives 2.
			int pos_Init = 999;
			foreach(var item in undoSplitPallets)
			{
				var sourceTransactionRowPallet = TransformationProductTransactionRowPalletCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity.Pallet == item);

				if(sourceTransactionRowPallet is not null)
				{
					var pos = TransformationProductTransactionRowPalletCollectionItemViewModels.IndexOf(sourceTransactionRowPallet);

					if(pos < pos_Init)
					{
						pos_Init = pos;
					}

					TransformationProductTransactionRowPalletCollectionItemViewModels.RemoveAt(pos);
				}
			}

			// The row shown for the father carries its full Quantity. PalletId is copied only when
			// the father is already saved, meaning its Id is not zero.
			var transactionRowPalletForView = new DynaTransformationProductTransactionRowPalletModel(new ProductTransactionRowPallet
			{
				Pallet = fatherPallet,
				Quantity = fatherPallet.Quantity
			});

			if(!MathExtensions.IsNullOrZero(fatherPallet.Id))
			{
				transactionRowPalletForView.Entity.PalletId = fatherPallet.Id;
			}

			TransformationProductTransactionRowPalletCollectionItemViewModels.Insert(pos_Init, new DynaTransformationProductTransactionRowPalletCollectionItemViewModel(transactionRowPalletForView, Window, DbContext, this));

			PalletSelectionChanged();

			if(SplitCallBack is not null)
			{
				SplitCallBack();
			}
		}

		public void UncheckCollectionItem(Pallet pallet)
		{
			// First throws when the pallet has no row in this list. The check state is written
			// only when the row is currently checked.
			var collectionItem = TransformationProductTransactionRowPalletCollectionItemViewModels.First(x => x.Model.Entity.Pallet == pallet);

			if(collectionItem.IsChecked)
			{
				collectionItem.IsChecked = false;
			}
		}
		#endregion //ICommands actions


		#region Inherited methods
		/// <summary>
		/// The pallets are picked, not added, deleted or edited from this list.
		/// </summary>
		public override void Add(object param)
		{
			throw new NotSupportedException();
		}

		public override void Delete(DynaTransformationProductTransactionRowPalletModel model)
		{
			throw new NotSupportedException();
		}

		public override void Edit(DynaTransformationProductTransactionRowPalletModel model)
		{
			throw new NotSupportedException();
		}

		public override DynaTransformationProductTransactionRowPalletModel ModelBuilder(ProductTransactionRowPallet entity)
		{
			// Wraps each entity in the transformation pallet model with no further setup.
			return new DynaTransformationProductTransactionRowPalletModel(entity);
		}
		#endregion
	}
}
