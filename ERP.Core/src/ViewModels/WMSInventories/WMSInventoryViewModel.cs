/*
 * Runs one warehouse stock count. The reads scanned for an inventory are loaded from the views
 * database, then a run checks each read against the pallet records. Depending on what it finds, it
 * moves a pallet to another location, transfers it to another deposit, restores or unloads it,
 * splits it, or, in load mode, creates it as a new inbound pallet. Read rows stay in
 * InventoryReadItems and run outcomes go into InventoryParsedItems. Command availability depends
 * on both lists, IsRunning and each read's IsSsccChangedSinceLastRun flag. Run changes stay
 * tracked on the shared InventoryDbContext until SaveInventory writes them and closes the
 * inventory, whereas single-read edits are saved at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DynaConnect;
using DynaConnect.UniversalRollInformations;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Inventory;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Pallets;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Services;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.String;
using MahApps.Metro.Controls.Dialogs;
using MongoDB.Driver;
using Notification.Wpf;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq.Dynamic.Core.Tokenizer;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using ERP.Domain.Utilities.MathExtensions;
using ProductTransactionRowPalletModel = ERP.Core.Models.DynaOutboundProductTransactionRowPalletModel;


namespace ERP.Core.ViewModels.WMSInventories
{
	/// <summary>
	/// View model behind the inventory window. Commands are created lazily. The heavy work runs
	/// asynchronously and signals progress through per-item IsManaging and Status notifications.
	/// </summary>
	public class WMSInventoryViewModel : BaseViewModel
	{
		#region fields
		/// <summary>
		/// Source for the pending load of reads. LoadInventoryReads cancels and discards it when a
		/// new load starts.
		/// </summary>
		private CancellationTokenSource _readsCancellationTokenSource;
		/// <summary>
		/// Source for the running inventory pass. PerformInventory cancels it when the command is
		/// invoked a second time.
		/// </summary>
		private CancellationTokenSource _inventoryCancellationTokenSource;
		private DelegateCommand _performItemCommand;
		private DelegateCommand _performInventoryCommand;
		private DelegateCommand _fixInventoryCommand;
		private DelegateCommand _saveInventoryCommand;
		private DelegateCommand _exportRecapCommand;
		private DelegateCommand _deleteCommand;
		private DelegateCommand _openPalletCommand;
		private DelegateCommand _viewPalletsCommand;
		/// <summary>
		/// Equals CancellationToken.None when no load is in progress; any other value marks a load
		/// still running.
		/// </summary>
		private CancellationToken _currentReadsCancellationToken = CancellationToken.None;
		/// <summary>
		/// Equals CancellationToken.None when no inventory run is in progress. PerformInventory
		/// uses it to decide between starting a run and cancelling one.
		/// </summary>
		private CancellationToken _currentInventoryCancellationToken = CancellationToken.None;
		private ObservableCollection<InventoryReadItem> _inventoryReadItems;
		private ObservableCollection<InventoryReadItem> _inventoryParsedItems;
		private InventoriesWindowActions _windowActions;
		/// <summary>
		/// Pallets produced by splits during the current run. SaveInventory gives them a built SSCC
		/// and barcode once the database has assigned their ids.
		/// </summary>
		private List<Pallet> _toBuildSsccPallets = new List<Pallet>();
		private Dictionary<int, string> _inventoryStatusComboItems;
		private bool _isRunning;
		private InventoryItem _inventoryItem;
		/// <summary>
		/// Fixed MongoDB database name, shared by ExportRecap and _saveLogs.
		/// </summary>
		private string databaseName = "Jalvovik_Data";
		/// <summary>
		/// Fixed MongoDB collection that holds one InventoryDocument per saved inventory.
		/// </summary>
		private string collectionName = "Inventories";
		/// <summary>
		/// Context shared by the run, by FixInventory and by SaveInventory. Every tracked change
		/// made during a run waits here until SaveInventory calls SaveChanges.
		/// </summary>
		private ErpDatabaseContainer _inventoryDbContext;
		private DelegateCommand _closeDialogCommand;
		private Dictionary<int, string> _depositLocationComboItems;
		/// <summary>
		/// Location chosen in the deposit-location dialog that SaveInventory shows. Zero means no
		/// relocation.
		/// </summary>
		private int _dialogDepositLocationId;
		#endregion
		/// <summary>
		/// Creates a source on first access. Setting the field to null makes the next read create a
		/// fresh, uncancelled source.
		/// </summary>
		public CancellationTokenSource ReadsCancellationTokenSource
		{
			get
			{
				if (_readsCancellationTokenSource == null)
				{
					_readsCancellationTokenSource = new CancellationTokenSource();
				}

				return _readsCancellationTokenSource;
			}
			set { _readsCancellationTokenSource = value; }
		}

		/// <summary>
		/// Same lazy pattern as ReadsCancellationTokenSource. PerformInventory sets this to null
		/// after cancelling so that the next run gets a new source.
		/// </summary>
		public CancellationTokenSource InventoryCancellationTokenSource
		{
			get
			{
				if (_inventoryCancellationTokenSource == null)
				{
					_inventoryCancellationTokenSource = new CancellationTokenSource();
				}

				return _inventoryCancellationTokenSource;
			}
			set { _inventoryCancellationTokenSource = value; }
		}

		/// <summary>
		/// The command parameter is the InventoryReadItem bound to the row, and it is cast without
		/// a check.
		/// </summary>
		public DelegateCommand PerformItemCommand
		{
			get
			{
				if (_performItemCommand == null)
				{
					_performItemCommand = new DelegateCommand((param) =>
					{
						PerformItem((InventoryReadItem)param);
					}, (param) => { return CanPerformItem((InventoryReadItem)param); });
				}
				return _performItemCommand;
			}
		}

		/// <summary>
		/// One command both starts and stops: invoking it while a run is in progress cancels that
		/// run instead of starting a new one.
		/// </summary>
		public DelegateCommand PerformInventoryCommand
		{
			get
			{
				if (_performInventoryCommand == null)
				{
					_performInventoryCommand = new DelegateCommand((param) =>
					{
						PerformInventory();
					}, (param) => { return CanPerformInventory(); });
				}
				return _performInventoryCommand;
			}
		}

		public DelegateCommand FixInventoryCommand
		{
			get
			{
				if (_fixInventoryCommand == null)
				{
					_fixInventoryCommand = new DelegateCommand((param) =>
					{
						FixInventory();
					}, (param) => { return CanFixInventory(); });
				}
				return _fixInventoryCommand;
			}
		}

		public DelegateCommand SaveInventoryCommand
		{
			get
			{
				if (_saveInventoryCommand == null)
				{
					_saveInventoryCommand = new DelegateCommand((param) =>
					{
						SaveInventory();
					}, (param) => { return CanSaveInventory(); });
				}
				return _saveInventoryCommand;
			}
		}

		public DelegateCommand ExportRecapCommand
		{
			get
			{
				if (_exportRecapCommand == null)
				{
					_exportRecapCommand = new DelegateCommand((param) =>
					{
						ExportRecap();
					}, (param) => { return CanExportRecap(); });
				}
				return _exportRecapCommand;
			}
		}

		/// <summary>
		/// Has no CanExecute predicate; Delete checks CanDelete itself and warns when deletion is
		/// not allowed.
		/// </summary>
		public DelegateCommand DeleteCommand
		{
			get
			{
				if (_deleteCommand == null)
				{
					_deleteCommand = new DelegateCommand((param) =>
					{
						Delete();
					});
				}
				return _deleteCommand;
			}
		}

		/// <summary>
		/// The parameter is expected to be a boxed pallet id.
		/// </summary>
		public DelegateCommand OpenPalletCommand
		{
			get
			{
				if (_openPalletCommand == null)
				{
					_openPalletCommand = new DelegateCommand((param) =>
					{
						OpenPallet(param);
					});
				}
				return _openPalletCommand;
			}
		}

		/// <summary>
		/// The parameter is expected to be a boxed production order row id.
		/// </summary>
		public DelegateCommand ViewPalletsCommand
		{
			get
			{
				if (_viewPalletsCommand == null)
				{
					_viewPalletsCommand = new DelegateCommand((param) =>
					{
						ViewPallets(param);
					});
				}
				return _viewPalletsCommand;
			}
		}

		/// <summary>
		/// Reads as stored for this inventory. The run also writes back to them: corrected SSCC,
		/// Pallet, Status and messages.
		/// </summary>
		public ObservableCollection<InventoryReadItem> InventoryReadItems
		{
			get
			{
				if (_inventoryReadItems == null)
				{
					_inventoryReadItems = new ObservableCollection<InventoryReadItem>();
				}
				return _inventoryReadItems;
			}
		}

		/// <summary>
		/// Outcome of the last run. It holds the same read objects plus synthetic items for pallets
		/// that were expected but not read; it is empty until a run has finished at least once.
		/// </summary>
		public ObservableCollection<InventoryReadItem> InventoryParsedItems
		{
			get
			{
				if (_inventoryParsedItems == null)
				{
					_inventoryParsedItems = new ObservableCollection<InventoryReadItem>();
				}
				return _inventoryParsedItems;
			}
		}

		public InventoriesWindowActions WindowActions
		{
			get
			{
				if (_windowActions == null)
				{
					_windowActions = new InventoriesWindowActions();
				}

				return _windowActions;
			}
		}

		/// <summary>
		/// Maps each InventoryStatus value to its localized label, for the status combo box.
		/// </summary>
		public Dictionary<int, string> InventoryStatusComboItems
		{
			get
			{
				if (_inventoryStatusComboItems == null)
				{
					_inventoryStatusComboItems = new Dictionary<int, string>
					{
						{ (int)InventoryStatus.ReadingBarcodes, Infralution.Localization.Wpf.Properties.Resources.InventoryStatus_ReadingBarcodes },
						{ (int)InventoryStatus.PendingForInventory, Infralution.Localization.Wpf.Properties.Resources.InventoryStatus_PendingForInventory },
						{ (int)InventoryStatus.FinishedInventory, Infralution.Localization.Wpf.Properties.Resources.InventoryStatus_FinishedInventory }
					};
				}

				return _inventoryStatusComboItems;
			}
		}

		/// <summary>
		/// The notification goes through the dispatcher of the calling thread, so UI bindings only
		/// update promptly when this is set from the UI thread.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				return _isRunning;
			}
			set
			{
				_isRunning = value;
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					NotifyPropertyChanged(nameof(IsRunning));
				});
			}
		}

		/// <summary>
		/// Status and the deposit-location combo are derived from the item, and several CanExecute
		/// predicates read it, so all of these are refreshed together when it changes.
		/// </summary>
		public InventoryItem InventoryItem
		{
			get
			{
				return _inventoryItem;
			}
			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_inventoryItem = value;
					SaveInventoryCommand.RaiseCanExecuteChanged();
					PerformInventoryCommand.RaiseCanExecuteChanged();
					ExportRecapCommand.RaiseCanExecuteChanged();
					NotifyPropertyChanged(nameof(Status));
					NotifyPropertyChanged(nameof(DepositLocationComboItems));
					NotifyPropertyChanged(nameof(InventoryItem));
				});
			}
		}

		public int InventoryId { get; set; }

		/// <summary>
		/// Reading falls back to ReadingBarcodes while no item is loaded. Writing needs
		/// InventoryItem to be set and saves the new value to the Inventories row at once. First
		/// throws if no row with InventoryId exists.
		/// </summary>
		public int Status
		{
			get
			{
				return InventoryItem?.Status ?? (int)InventoryStatus.ReadingBarcodes;
			}
			set
			{
				InventoryItem.Status = value;
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var inventory = dbContext.Inventories.
						Where(x => x.Id == InventoryId)
						.First();

					inventory.Status = InventoryItem.Status;

					dbContext.SaveChanges();
				}
			}
		}

		/// <summary>
		/// The load is started but not awaited, so the instance is returned before InventoryItem
		/// and the reads are filled.
		/// </summary>
		public WMSInventoryViewModel(int inventoryId) : base(true)
		{
			InventoryId = inventoryId;
			LoadInventoryReads();
		}

		#region InventoryReads
		/// <summary>
		/// Loads the inventory header and its reads into InventoryReadItems. Calling it again while
		/// a load is pending cancels the earlier load first.
		/// </summary>
		public async Task LoadInventoryReads()
		{
			// A load is still pending: cancel it and drop its source so that the property getter
			// creates a new one for this load.
			if (_currentReadsCancellationToken != CancellationToken.None)
			{
				ReadsCancellationTokenSource.Cancel();
				ReadsCancellationTokenSource.Dispose();
				_readsCancellationTokenSource = null;
			}
			InventoryReadItems.Clear();

			// MainWindow can be null, for example during startup or shutdown; in that case the
			// loading flag is simply not touched.
			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.Dispatcher.Invoke(() =>
				{
					IsLoading = true;
				});
			}

			await Task.Delay(200);

			_currentReadsCancellationToken = ReadsCancellationTokenSource.Token;
			try
			{
				var inventoryReadItems = await _loadInventoryReads(_currentReadsCancellationToken);


				// A 1 ms await between additions gives the dispatcher a chance to render long
				// lists gradually instead of freezing on one large batch.
				foreach (InventoryReadItem inventoryReadItem in inventoryReadItems)
				{
					await Task.Delay(1);
					InventoryReadItems.Add(inventoryReadItem);
				}
				// Marks that no load is pending, so the next call skips the cancel branch.
				_currentReadsCancellationToken = CancellationToken.None;
				if (Application.Current.MainWindow != null) {
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						SaveInventoryCommand.RaiseCanExecuteChanged();
						PerformInventoryCommand.RaiseCanExecuteChanged();
						IsLoading = false;
                        NotifyPropertyChanged(nameof(InventoryReadItems));
					});
				}
			}
			catch (Exception ex)
			{
                if (Application.Current.MainWindow != null) {
					Application.Current.MainWindow.Dispatcher.Invoke(() =>
					{
						IsLoading = false;
					});
				}
			}
		}

		/// <summary>
		/// Both queries share one views context. The header query takes no cancellation token; the
		/// reads query does.
		/// </summary>
		private async Task<List<InventoryReadItem>> _loadInventoryReads(CancellationToken _currentCancellationToken)
		{
			using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
			{
				var inventory = await dbContext.InventoriesEditableList
								.Where(x => x.Id == this.InventoryId)
								.FirstOrDefaultAsync();

				// The setter refreshes commands and Status. If no header row exists, the inventory
				// item becomes null and the header-dependent commands stay disabled.
				InventoryItem = inventory;

				var inventoryReads = await dbContext.InventoryReadsEditableList
								.Where(x => x.InventoryId == this.InventoryId)
								.ToListAsync(_currentCancellationToken);
				return inventoryReads;
			}
		}

		#endregion

		/// <summary>
		/// Assigning a new context disposes the previous one. Any unsaved changes from an earlier
		/// run or from FixInventory are dropped with it.
		/// </summary>
		public ErpDatabaseContainer InventoryDbContext
		{
			get
			{
				return _inventoryDbContext;
			}
			set
			{
				if (_inventoryDbContext != null)
				{
					_inventoryDbContext.Dispose();
					_inventoryDbContext = null;
				}
				_inventoryDbContext = value;
			}
		}

		/// <summary>
		/// With no item, InventoryItem?.IsClosed is null and !null is null, so ?? gives false. With
		/// IsClosed false the result is true; with IsClosed true it is false.
		/// </summary>
		private bool CanPerformInventory()
		{
			return !InventoryItem?.IsClosed ?? false;
		}

		/// <summary>
		/// Starts a run, or cancels the running one. The cancelled run sees the cancellation at one
		/// of its Task.Delay calls; the exception is caught by that run's own catch, which then
		/// clears IsRunning and the token.
		/// </summary>
		private async Task PerformInventory()
		{
			if (_currentInventoryCancellationToken != CancellationToken.None)
			{
				InventoryCancellationTokenSource.Cancel();
				InventoryCancellationTokenSource.Dispose();
				InventoryCancellationTokenSource = null;
				_currentInventoryCancellationToken = CancellationToken.None;
				SaveInventoryCommand.RaiseCanExecuteChanged();
				return;
			}

			_currentInventoryCancellationToken = InventoryCancellationTokenSource.Token;
			IsRunning = true;

			// Every read is re-evaluated by this run, so earlier edits no longer block saving.
			foreach (InventoryReadItem inventoryReadItem in InventoryReadItems)
			{
				inventoryReadItem.IsSsccChangedSinceLastRun = false;
			}
			// Split pallets from a previous run are forgotten; only this run's splits get SSCCs
			// built on save.
			_toBuildSsccPallets = new List<Pallet>();
			InventoryParsedItems.Clear();
			// Every read goes back to Pending except the ones the user chose to ignore, which keep
			// IgnoredByUser. While any read is Pending, CanSaveInventory and CanFixInventory stay
			// false.
			foreach (InventoryReadItem inventoryReadItem in InventoryReadItems)
			{
				inventoryReadItem.Message = null;
				if (inventoryReadItem.Status != (int)InventoryReadStatus.IgnoredByUser)
				{
					inventoryReadItem.Status = (int)InventoryReadStatus.Pending;
				}
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					inventoryReadItem.NotifyPropertyChanged(nameof(inventoryReadItem.Status));
					inventoryReadItem.NotifyPropertyChanged(nameof(inventoryReadItem.Message));
				});
			}
			SaveInventoryCommand.RaiseCanExecuteChanged();
			FixInventoryCommand.RaiseCanExecuteChanged();

			// A fresh context per run, so the run starts from the current database state.
			InventoryDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

			try
			{
				// Load mode creates pallets from the reads; the normal mode reconciles the reads
				// with existing stock.
				if (InventoryItem.IsModeLoad)
				{
					await _performInventoryLoad(InventoryDbContext, _currentInventoryCancellationToken);
				}
				else
				{
					await _performInventory(InventoryDbContext, _currentInventoryCancellationToken);
				}
			}
			catch (Exception ex)
			{
				NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, ex.Message, NotificationType.Error);
			}

			IsRunning = false;

			SaveInventoryCommand.RaiseCanExecuteChanged();
			FixInventoryCommand.RaiseCanExecuteChanged();
			_currentInventoryCancellationToken = CancellationToken.None;
		}

		/// <summary>
		/// True only when the last completed run left at least one shipped or deleted read whose
		/// pallet has an in-stock counterpart that FixInventory could swap with.
		/// </summary>
		private bool CanFixInventory()
		{
			// Disabled by the DepositInformations.InventoryCanFix setting and in load mode. With
			// no item loaded, the ?? true treats it as load mode and returns false.
			if (!AppSettings.GetValue<bool>("DepositInformations.InventoryCanFix")
				|| (InventoryItem?.IsModeLoad ?? true))
			{
				return false;
			}

			// The run must be finished: not running, inventory open, some parsed items, and no
			// read left Pending.
			bool isInInventoryParseSuccessfulStatus = !IsRunning && InventoryItem?.IsClosed == false
				&& InventoryParsedItems.Any() && InventoryReadItems.All(x => x.Status != (int)InventoryReadStatus.Pending);
			if (!isInInventoryParseSuccessfulStatus)
			{
				return false;
			}
			// Reads edited after the run would make the run's results stale.
			if (InventoryReadItems.Any(x => x.IsSsccChangedSinceLastRun))
			{
				return false;
			}

			int shippedStatus = (int)InventoryReadStatus.Shipped;
			int deletedStatus = (int)InventoryReadStatus.WasDeleted;
			List<Pallet> pallets = InventoryReadItems
				.Where(x => x.Pallet != null && (x.Status == shippedStatus || x.Status == deletedStatus))
				.Select(x => x.Pallet)
				.ToList();
			// One database query per candidate pallet, using the base DbContext. A match means a
			// live, not downloaded pallet with the same production order row, product, quantity
			// and deposit. The first match enables the command.
			foreach (var pallet in pallets)
			{
				bool existsPalletSimilarToDel = DbContext.Pallets.Any(x => x.ProductionOrderRowId == pallet.ProductionOrderRowId
					&& x.ProductId == pallet.ProductId
					&& x.Quantity == pallet.Quantity
					&& x.DepositLocation.DepositId == pallet.DepositLocation.DepositId
					&& !x.IsDeleted
					&& !x.HasBeenDownloaded);
				if (existsPalletSimilarToDel)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For each read whose pallet was found shipped or deleted, swaps SSCC, barcode and
		/// sequence with an equivalent in-stock pallet, so that the label physically counted ends
		/// up on a stock record. Changes are only tracked on InventoryDbContext and are written by
		/// SaveInventory.
		/// </summary>
		public void FixInventory()
		{
			List<InventoryReadItem> toSwapInventoryReadItems = InventoryParsedItems
				.Where(x => x.Pallet != null && (x.Status == (int)InventoryReadStatus.Shipped || x.Status == (int)InventoryReadStatus.WasDeleted))
				.Where(x => x.Pallet != null)
				.ToList();

			// Pallets confirmed by the run. They are never chosen as swap targets, because they
			// were physically counted under their own SSCC.
			List<int> okPalletIds = InventoryParsedItems
				.Where(x => x.Status == (int)InventoryReadStatus.Ok
					|| x.Status == (int)InventoryReadStatus.LocationChanged
					|| x.Status == (int)InventoryReadStatus.Transfered
					|| x.Status == (int)InventoryReadStatus.Restored)
				.Select(x => x.Pallet.Id)
				.ToList();
			// Pallets expected but not read, which the run unloaded. They are the first choice as
			// targets, since the count did not find them.
			List<int> unloadedPalletIds = InventoryParsedItems
				.Where(x => x.Status == (int)InventoryReadStatus.Unloaded)
				.Select(x => x.Pallet.Id)
				.ToList();
			// Deferred query. Each later Where narrows it, which is how pallets already used as
			// targets are excluded from later iterations.
			var toSwapPallets = InventoryDbContext.Pallets
				.Where(x => !okPalletIds.Contains(x.Id)
					&& !x.IsDeleted
					&& !x.HasBeenDownloaded);

			foreach (var toSwapInventoryReadItem in toSwapInventoryReadItems)
			{
				// Loads the tracked entity with its location, so that the deposit comparison below
				// and the final swap act on the same instance the context saves.
				var toHandlePallet = InventoryDbContext.Pallets.Include(x => x.DepositLocation).First(x => x.Id == toSwapInventoryReadItem.Pallet.Id);
				Pallet toSwapPallet = null;
				bool isUnloadedPalletSwap = false;

				//Try first swapping with unloaded pallet
				if (InventoryParsedItems.Any(x => x.Status == (int)InventoryReadStatus.Unloaded))
				{
					toSwapPallet = toSwapPallets
					.Where(x => unloadedPalletIds.Contains(x.Id)
					&& x.ProductionOrderRowId == toHandlePallet.ProductionOrderRowId
					&& x.ProductId == toHandlePallet.ProductId
					&& x.Quantity == toHandlePallet.Quantity
					&& x.DepositLocation.DepositId == toHandlePallet.DepositLocation.DepositId)
					.Include(x => x.ProductionOrderRow.Order.Customer)
					.Include(x => x.Product)
					.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType)
					.FirstOrDefault();

					// Used once: it leaves the unloaded list and the candidate query, so another
					// read cannot claim it.
					if (toSwapPallet != null)
					{
						isUnloadedPalletSwap = true;
						unloadedPalletIds.Remove(toSwapPallet.Id);
						toSwapPallets = toSwapPallets.Where(x => x.Id != toSwapPallet.Id);
					}
				}

				//If it was missing an "unloaded pallet", let's just swap with a random pallet
				if (!isUnloadedPalletSwap)
				{
					toSwapPallet = toSwapPallets.Where(x => x.ProductionOrderRowId == toHandlePallet.ProductionOrderRowId
						&& x.ProductId == toHandlePallet.ProductId
						&& x.Quantity == toHandlePallet.Quantity
						&& x.DepositLocation.DepositId == toHandlePallet.DepositLocation.DepositId)
						.Include(x => x.ProductionOrderRow.Order.Customer)
						.Include(x => x.Product)
						.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType)
						.FirstOrDefault();
				}

				if (toSwapPallet != null)
				{
					// A target still attached to an outbound row, such as the discard row made for
					// unloaded pallets, is taken off it. Otherwise it is moved to a location.
					if (toSwapPallet.OutboundProductTransactionRow != null)
					{
						toSwapPallet.RemoveFromTransformation(toSwapPallet.OutboundProductTransactionRow, InventoryDbContext);
					}
					else
					{
						// The inventory's own location comes first. Otherwise the location
						// recorded on the read of the handled pallet is used; First throws if that
						// parsed item is missing.
						int newDepositLocationId = InventoryItem.DepositLocationId ?? 0;
						if (newDepositLocationId == 0)
						{
							newDepositLocationId = InventoryParsedItems.First(x => x.Pallet != null && x.Pallet.Id == toHandlePallet.Id).DepositLocationId ?? 0;
						}
						if (!new int?(newDepositLocationId).IsNullOrZero())
						{
							toSwapPallet.ChangeLocation(newDepositLocationId, Domain.Components.SessionHandler.CurrentSession?.UserId ?? default);
							// Reloads the navigation so that IsDriveIn reflects the new location
							// and not the old one.
							toSwapPallet.DepositLocation = InventoryDbContext.DepositLocations.First(x => x.Id == toSwapPallet.DepositLocationId);

							if (toSwapPallet.DepositLocation.IsDriveIn)
							{
								toSwapPallet.InventoryDriveInP(InventoryDbContext);
							}
						}
						else
						{
							NotificationAlertManager.Send("Errore", "DepositLocationId not found", NotificationType.Error);
						}
					}

					// Three-field swap. If handled pallet A carried S1 (counted, but shipped) and
					// target B carried S2, then afterwards B carries S1 and A carries S2.
					string swappedSscc = toSwapPallet.Sscc;
					string swappedBarcode = toSwapPallet.Barcode;
					int swappedSequence = toSwapPallet.Sequence;
					toSwapPallet.Sscc = toHandlePallet.Sscc;
					toSwapPallet.Barcode = toHandlePallet.Barcode;
					toSwapPallet.Sequence = toHandlePallet.Sequence;
					toHandlePallet.Sscc = swappedSscc;
					toHandlePallet.Barcode = swappedBarcode;
					toHandlePallet.Sequence = swappedSequence;

					// The read that scanned S1 now points at B and is marked Ok. Removing and
					// re-adding moves it to the end of the collection and raises the change for
					// bound lists.
					var oldInventoryReadItem = InventoryReadItems.First(x => x.Pallet != null && x.Sscc == toSwapPallet.Sscc);
					oldInventoryReadItem.Status = (int)InventoryReadStatus.Ok;
					oldInventoryReadItem.PalletId = toSwapPallet.Id;
					InventoryReadItems.Remove(oldInventoryReadItem);
					InventoryReadItems.Add(oldInventoryReadItem);

					// The parsed item is found through the handled pallet's new SSCC, S2. Its
					// message reads "S2 --> S1".
					var oldParsedInventoryReadItem = InventoryParsedItems.First(x => x.Pallet != null && x.Pallet.Sscc == toHandlePallet.Sscc);
					InventoryParsedItems.Remove(oldParsedInventoryReadItem);
					oldParsedInventoryReadItem.Status = (int)InventoryReadStatus.Ok;
					oldParsedInventoryReadItem.Message = toHandlePallet.Sscc + " --> " + toSwapPallet.Sscc;
					oldParsedInventoryReadItem.QuickMessage = toHandlePallet.Sscc + " --> " + toSwapPallet.Sscc;
					InventoryParsedItems.Add(oldParsedInventoryReadItem);

					//If we swapped wich "unloaded", no need to swap with any other random pallet. Let's remove it from here.
					if (isUnloadedPalletSwap)
					{
						// B now carries S1 and is covered by the counted read, so its separate
						// unloaded item is dropped from the results.
						var oldParsedUnloadedInventoryReadItem = InventoryParsedItems.First(x => x.Pallet != null && x.Pallet.Sscc == toSwapPallet.Sscc);
						InventoryParsedItems.Remove(oldParsedUnloadedInventoryReadItem);
					}
					else
					{
						// B leaves the candidate query so that it is not swapped twice.
						toSwapPallets = toSwapPallets.Where(x => x.Id != toSwapPallet.Id);
					}
				}
			}
			FixInventoryCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Same finished-run conditions as CanFixInventory, plus no read edited since that run.
		/// </summary>
		public bool CanSaveInventory()
		{
			bool isInInventoryParseSuccessfulStatus = !IsRunning && InventoryItem?.IsClosed == false
				&& InventoryParsedItems.Any() && InventoryReadItems.All(x => x.Status != (int)InventoryReadStatus.Pending);
			if (!isInInventoryParseSuccessfulStatus)
			{
				return false;
			}

			return InventoryReadItems.All(x => !x.IsSsccChangedSinceLastRun);
		}

		/// <summary>
		/// Writes the run's tracked changes, closes the inventory, then optionally relocates
		/// confirmed pallets, builds SSCCs for split pallets and stores the CSV recap.
		/// </summary>
		public async Task SaveInventory()
		{
			var inventory = await InventoryDbContext.Inventories
						.Include(x => x.InventoryReads)
						.Where(x => x.Id == InventoryItem.Id)
						.FirstAsync();

			// Only for inventories limited to one location, when
			// WMS.InventoryShowMoveDepositLocationDialog is on. The dialog binds to this view
			// model and starts on the inventory's own location.
			if(!inventory.DepositLocationId.IsNullOrZero() && AppSettings.GetValue<bool>("WMS.InventoryShowMoveDepositLocationDialog"))
			{
				DialogDepositLocationId = inventory.DepositLocationId.Value;
				DepositLocationDialog = new WMSInventoryPerDepositLocationDialog();
				DepositLocationDialog.DataContext = this;
				await DialogManager.ShowMetroDialogAsync(Window, DepositLocationDialog);
				// Waits until the dialog leaves the visual tree. CloseDialog has set DialogResult
				// by then; on false nothing is saved and the run's changes stay pending.
				await DepositLocationDialog.WaitUntilUnloadedAsync();
				if (!DialogResult)
				{
					return;
				}
			}

			// The run may have replaced a read's SSCC with the pallet's real one, for example when
			// an internal barcode was scanned. That correction is copied to the stored reads here.
			foreach (InventoryRead inventoryRead in inventory.InventoryReads.Where(x => !x.IsDeleted))
			{
				string parsedSscc = InventoryReadItems
						.Where(x => x.Id == inventoryRead.Id)
						.Select(x => x.Sscc)
						.FirstOrDefault();

				//Update only if not already updated
				if (parsedSscc != null && inventoryRead.Sscc != parsedSscc)
				{
					inventoryRead.Sscc = parsedSscc;
				}
			}

			InventoryItem.IsClosed = true;
			InventoryItem.Status = (int)InventoryStatus.FinishedInventory;
			inventory.Status = InventoryItem.Status;
			inventory.IsClosed = InventoryItem.IsClosed;

			// Persists everything the run and FixInventory tracked, together with the closed
			// state.
			int saveChanges = InventoryDbContext.SaveChanges();

			if (saveChanges != -1)
			{
				await _saveLogs();

				// Runs only when the dialog location differs from the inventory's. Each confirmed
				// read (Ok, LocationChanged, Transfered, Restored) has its pallet moved there,
				// identified by the read's PalletId.
				if (!new int?(DialogDepositLocationId).IsNullOrZero() && inventory.DepositLocationId != DialogDepositLocationId)
				{
					foreach (InventoryReadItem item in InventoryReadItems)
					{
						switch (item.Status)
						{
							case (int)InventoryReadStatus.Ok:
							case (int)InventoryReadStatus.LocationChanged:
							case (int)InventoryReadStatus.Transfered:
							case (int)InventoryReadStatus.Restored:
								{
									Pallet pallet = await InventoryDbContext.Pallets.Where(x => x.Id == item.PalletId).FirstAsync();
									pallet.ChangeLocation(DialogDepositLocationId, Domain.Components.SessionHandler.CurrentSession?.UserId ?? default);
									break;
								}
							default:
								break;
						}
					}
					int changedLocationsSaveChanges = await InventoryDbContext.SaveChangesAsync();

					if (changedLocationsSaveChanges == -1)
					{
						NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, string.Empty, NotificationType.Error);
					}
				}

				//Pallets that have never been downloaded must get a permanent/non-temporary SSCC
				foreach (Pallet pallet in _toBuildSsccPallets)
				{
					// Comes after the first save because BuildSscc takes the pallet Id, which new
					// split pallets only get from the database.
					pallet.Sscc = pallet.Barcode = Utility.BuildSscc(pallet.Id);
				}
				int saveTemporaryPalletsChanges = await InventoryDbContext.SaveChangesAsync();

				// we will not be downloaded 
				foreach (var p in _toBuildSsccPallets.Where(x => x.HasBeenDownloaded == false))
				{
					SyncDataLog.Write(
							 InventoryDbContext,
							 DrDataTransferClass.BuildProductionOrderActivityControl,
							 p.Id,
							 inventory.Id);
				}

				// Refreshes the closed state, which disables Perform and Save and enables the
				// recap export.
				NotifyPropertyChanged(nameof(Status));
				InventoryItem.NotifyPropertyChanged(nameof(InventoryItem.IsClosed));
				PerformInventoryCommand.RaiseCanExecuteChanged();
				SaveInventoryCommand.RaiseCanExecuteChanged();
				ExportRecapCommand.RaiseCanExecuteChanged();
            }
		}

		#region export
		/// <summary>
		/// A recap only exists in MongoDB after a successful save, which also closes the inventory.
		/// </summary>
		private bool CanExportRecap()
		{
			return InventoryItem?.IsClosed ?? false;
		}

		/// <summary>
		/// Does nothing when no MongoDB is configured or no document exists for this inventory.
		/// Otherwise the stored CSV is written to a file and opened.
		/// </summary>
		private async Task ExportRecap()
		{
			if (!MongoManager.IsThereAnyMongo())
			{
				return;
			}
			var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
			var database = client.GetDatabase(databaseName);
			var collection = database.GetCollection<InventoryDocument>(collectionName);

			var document = collection.Find(x => x.InventoryId == InventoryId).FirstOrDefault();
			if (document != null)
			{
				await _exportCsv(document.Body);
			}
		}

		/// <summary>
		/// Writes to an Export\Excel folder on the user's desktop and creates the folder if needed.
		/// The file name is "Export-" plus a yyyyMMddHHmmss timestamp.
		/// </summary>
		private async Task _exportCsv(string content)
		{
			await Task.Run(() =>
			{
				string destinationPath = @"\Export\Excel";
				string destinationDirectoryUrl = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + destinationPath;

				string filename = "Export-" + DateTime.Now.ToString("yyyyMMddHHmmss");
				filename = filename.MakeValidFileName();

				if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(destinationDirectoryUrl))
				{
					ZetaLongPaths.ZlpIOHelper.CreateDirectory(destinationDirectoryUrl);
				}

				// Encoding.Default is the system ANSI code page on .NET Framework. AppendAllText
				// adds to an existing file, so two exports within the same second end up in one
				// file.
				File.AppendAllText(destinationDirectoryUrl + @"\" + filename + @".csv", content, Encoding.Default);
				// Opens the file with the application associated with .csv.
				System.Diagnostics.Process.Start(destinationDirectoryUrl + @"\" + filename + @".csv");
			});
		}
		#endregion

		/// <summary>
		/// Throws when InventoryItem has not been loaded. An inventory can be deleted only while it
		/// is still open.
		/// </summary>
		public async Task<bool> CanDelete()
		{
			return !InventoryItem.IsClosed;
		}

		/// <summary>
		/// Soft delete: the inventory and its reads that are not already deleted get IsDeleted,
		/// through the base DbContext. The window closes after the save.
		/// </summary>
		public async Task Delete()
		{
			if (await CanDelete())
			{
				bool delete = await DialogsManager.PromptDeletionDialog(Window);

				if (delete)
				{
					// remove data from source tables
					_ = DbContext.Inventories.Where(x => x.Id == InventoryId).First().IsDeleted = true;

					DbContext.InventoryReads.Where(x => x.InventoryId == InventoryId && !x.IsDeleted).ToList().ForEach(x => x.IsDeleted = true);

					await DbContext.SaveChangesAsync();
					Window.Close();
				}

			}
			else
			{
				NotificationAlertManager.Send(Core.Properties.Resources.Default_Tooltips_DeleteDisabled_Text, Core.Properties.Resources.Default_Messages_InventoryStarted_Snackbar, NotificationType.Warning);
			}




		}

		/// <summary>
		/// Loads the pallet with the navigations the pallet view uses and opens it in its own
		/// window.
		/// </summary>
		public void OpenPallet(object palletId)
		{
			if (palletId == null)
				return;

			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				Pallet pallet = dbContext.Pallets.Include("ProductionOrderRow").Include("DepositLocation").Include("InboundProductTransactionRow").Include("InboundProductTransactionRow.ProductTransaction").Where(x => x.Id == (int)palletId).FirstOrDefault();
				WindowsManager.OpenWindow(new ViewWindow(new UserControls.Pallets.PalletView(null, new PalletModel(pallet))), "Pallets.PalletView.Title.Label");
			}
		}

		/// <summary>
		/// Opens the pallets window of the given production order row.
		/// </summary>
		public void ViewPallets(object productionOrderRowId)
		{
			if (productionOrderRowId == null)
				return;

			ViewModels.Orders.ProductionOrderRowPalletsViewModel.OpenWindow((int)productionOrderRowId);
		}

		/// <summary>
		/// The read passed in is not inspected; only the inventory's open state matters.
		/// </summary>
		private bool CanPerformItem(InventoryReadItem param)
		{
			return !InventoryItem?.IsClosed ?? false;
		}

		/// <summary>
		/// Toggles a read between IgnoredByUser and Pending and saves the status at once. A read in
		/// any other status, such as Ok after a run, keeps its status but is still flagged as
		/// changed, so saving stays disabled until the next run.
		/// </summary>
		private void PerformItem(InventoryReadItem param)
		{
			if (param.Status == (int)InventoryReadStatus.IgnoredByUser)
			{
				param.Status = (int)InventoryReadStatus.Pending;
			}
			else if (param.Status == (int)InventoryReadStatus.Pending)
			{
				param.Status = (int)InventoryReadStatus.IgnoredByUser;
			}

			//This can change Status, so "IsSsccChangedSinceLastRun" must be set to true after
			param.IsSsccChangedSinceLastRun = true;

			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				InventoryRead inventoryRead = dbContext.InventoryReads.Where(x => x.Id == param.Id).First();
				inventoryRead.Status = param.Status;
				dbContext.SaveChanges();
			}

			param.NotifyPropertyChanged(nameof(InventoryReadItem.Status));
			SaveInventoryCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Counted quantity for a read, saved at once. Text that does not parse, or parses to zero
		/// (for example "abc" or "0"), clears the quantity to null, and the run then leaves that
		/// pallet unsplit. decimal.TryParse uses the current culture.
		/// </summary>
		public void UpdateQuantity(InventoryReadItem inventoryReadItem, string newQuantityString)
		{
			bool parse = decimal.TryParse(newQuantityString, out decimal newQuantity);
			if (!parse || new decimal?(newQuantity).IsNullOrZero())
			{
				inventoryReadItem.IsSsccChangedSinceLastRun = true;
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					InventoryRead inventoryRead = dbContext.InventoryReads.Where(x => x.Id == inventoryReadItem.Id).First();
					inventoryRead.Quantity = null;
					dbContext.SaveChanges();
				}
				inventoryReadItem.Quantity = null;
				inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Quantity));

				SaveInventoryCommand.RaiseCanExecuteChanged();
				return;
			}
			// An unchanged value, such as re-entering 320 on a read already at 320, neither flags
			// the read nor touches the database.
			if (inventoryReadItem.Quantity != newQuantity)
			{
				inventoryReadItem.IsSsccChangedSinceLastRun = true;
				using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					InventoryRead inventoryRead = dbContext.InventoryReads.Where(x => x.Id == inventoryReadItem.Id).First();
					inventoryRead.Quantity = newQuantity;
					dbContext.SaveChanges();
				}
				inventoryReadItem.Quantity = newQuantity;
				inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Quantity));

				SaveInventoryCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Applies an edited SSCC to a read. If another read already holds newSscc, the callback
		/// runs and an error is shown instead.
		/// </summary>
		public void CheckForExistentSscc(InventoryReadItem inventoryReadItem, string newSscc, Action callback)
		{
			//If another one has found with the exact same SSCC in this list, throw warning error
			bool existsInventoryReadWithSameSscc = InventoryReadItems.Any(x => x.Sscc != inventoryReadItem.Sscc && x.Sscc == newSscc);
			if (existsInventoryReadWithSameSscc)
			{
				callback();
				NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, Core.Properties.Resources.Entities_InventoryReadItem_Properties_SsccFoundMutlipleTimes_Label, NotificationType.Error);
			}
			else
			{
				if (inventoryReadItem.Sscc != newSscc)
				{
					inventoryReadItem.IsSsccChangedSinceLastRun = true;
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						InventoryRead inventoryRead = dbContext.InventoryReads.Where(x => x.Id == inventoryReadItem.Id).First();
						inventoryRead.Sscc = newSscc;
						// An empty preload list means only the database lookups of _getPallet run.
						// The async lookup is run synchronously on this thread, and PalletId
						// becomes null when nothing matches.
						Pallet pallet = global::DynaConnect.AsyncHelpers.RunSync(() => _getPallet(newSscc, new List<Pallet>(), dbContext));
						inventoryRead.PalletId = pallet?.Id;
						dbContext.SaveChanges();
					}
					using (ViewsDbContext viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
					{
						// Reloads the read from the views database and copies every writable
						// property onto the existing instance, raising a change for each, so that
						// bindings to this object pick up the values the view derives from the new
						// SSCC.
						InventoryReadItem newInventoryReadItem = viewsDbContext.InventoryReadsEditableList.Where(x => x.Id == inventoryReadItem.Id).First();
						//Update all properties from the InventoryReadItem fetched from the db to inventoryReadItem
						foreach (PropertyInfo propertyInfo in newInventoryReadItem.GetType().GetProperties().Where(x => x.CanWrite))
						{
							inventoryReadItem.GetType().GetProperty(propertyInfo.Name).SetValue(inventoryReadItem, newInventoryReadItem.GetType().GetProperty(propertyInfo.Name).GetValue(newInventoryReadItem));
							inventoryReadItem.NotifyPropertyChanged(propertyInfo.Name);
						}
					}
					SaveInventoryCommand.RaiseCanExecuteChanged();
				}
			}
		}

		/// <summary>
		/// Normal-mode run. Each read is matched to a pallet and resolved by _manage. Expected
		/// pallets left unread are unloaded, and confirmed pallets whose counted quantity is lower
		/// than their recorded quantity are split.
		/// </summary>
		private async Task _performInventory(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
		{
			// Expected stock, taken from the inventory's filters: deposit, customer, product,
			// location and production order row.
			List<Pallet> pallets = await InventoryHelper.LoadPallets(dbContext, InventoryItem.DepositId, InventoryItem.CustomerId, InventoryItem.ProductId, InventoryItem.DepositLocationId, InventoryItem.ProductionOrderRowId)
								.Include(x => x.DepositLocation.Deposit)
								.Include(x => x.ProductionOrderRow.Order.Customer)
								.Include(x => x.Product)
								.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType)
								.ToListAsync(cancellationToken);

			if (!InventoryItem.DepositLocationId.IsNullOrZero())
			{
				DepositLocation depositLocation = InventoryDbContext.DepositLocations.First(x => x.Id == InventoryItem.DepositLocationId);
				// For a drive-in location, DriveInIndex is cleared on every expected pallet before
				// any read is processed.
				if (depositLocation.IsDriveIn)
				{
					foreach (var pallet in pallets)
					{
						pallet.DriveInIndex = null;
					}
				}
			}

			foreach (InventoryReadItem inventoryReadItem in InventoryReadItems)
			{
				// Looks in the expected list first. Removing the match leaves only unread pallets
				// in the list; List.Remove(null) does nothing when no pallet was found.
				Pallet pallet = await _getPallet(inventoryReadItem.Sscc, pallets, dbContext, cancellationToken);
				inventoryReadItem.Pallet = pallet;
				pallets.Remove(pallet);

				if (pallet != null)
				{
					//Always update Sscc to the one found. In case Sscc was an Internal Barcode, it is corrected here
					inventoryReadItem.Sscc = pallet.Sscc;
				}

				// An ignored read is listed without further handling. Its pallet has still been
				// removed from the expected list, so it is not unloaded either.
				if (inventoryReadItem.Status == (int)InventoryReadStatus.IgnoredByUser)
				{
					inventoryReadItem.QuickMessage = Core.Properties.Resources.WMSInventory_Actions_Ignored;
					inventoryReadItem.Message = inventoryReadItem.QuickMessage;
					InventoryParsedItems.Add(inventoryReadItem);
					continue;
				}

				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					inventoryReadItem.IsManaging = true;
					inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Pallet));
				});

				// Lets the UI show the IsManaging state. It is also the point where a cancelled
				// run throws.
				await Task.Delay(100, cancellationToken);
				var manage = await _manage(inventoryReadItem, InventoryItem.DepositId, dbContext, cancellationToken);
				inventoryReadItem.Status = (int)manage.result;
				inventoryReadItem.QuickMessage = manage.quickMessage;
				inventoryReadItem.Message = manage.message;

				switch (manage.result)
				{
					case ParseResult.Ok:
					case ParseResult.LocationChanged:
					case ParseResult.Transfered:
					case ParseResult.Restored:
						{
							InventoryParsedItems.Add(inventoryReadItem);
							break;
						}
					case ParseResult.Shipped:
					case ParseResult.WasDeleted:
						{
							InventoryParsedItems.Add(inventoryReadItem);
							break;
						}
					default:
						{
							InventoryParsedItems.Add(inventoryReadItem);
							break;
						}
				}
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					inventoryReadItem.IsManaging = false;
					inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Status));
				});
			}

			// Pallets still in the list were expected but not read. For example, with 3 pallets
			// expected and 2 read, 1 remains here.
			ProductTransaction discardTransaction = null;
			//Manage not read inventory pallets to be unloaded
			if (pallets.Any())
			{
				var unknownDepositLocationId = await _getUnknownDepositLocationIdSetting(InventoryItem.DepositId, dbContext);
				discardTransaction = null;
				int? discardTransactionTypeId = null;
				int? discardMachineId = null;
				if (int.TryParse(AppSettings.GetValue("WMS.InventoryPalletUnloadTransactionTypeId"), out int transactionTypeValue))
				{
					discardTransactionTypeId = transactionTypeValue;
				}
				if (int.TryParse(AppSettings.GetValue("WMS.InventoryPalletUnloadMachineId"), out int machineValue))
				{
					discardMachineId = machineValue;
				}
				// If the deposit has a temporary-inventory location, unread pallets are moved
				// there. Otherwise they are put on a discard transaction, which needs both
				// settings. If either setting is missing the run stops here, and the split step
				// below is skipped as well.
				if (unknownDepositLocationId.Item1.IsNullOrZero())
				{
					if (discardTransactionTypeId == null)
					{
						NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, "WMS.DiscardTransactionTransactionTypeId setting not set", NotificationType.Error);
						return;
					}
					if (discardMachineId == null)
					{
						NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, "WMS.InventoryPalletUnloadMachineId setting not set", NotificationType.Error);
						return;
					}
					// The transaction is built in memory only. Rows are attached to it through
					// _getProductTransactionRow and AddToTransformation.
					discardTransaction = _getProductTransaction((int)discardTransactionTypeId, (int)discardMachineId, InventoryItem.DepositId);
				}
				foreach (var pallet in pallets)
				{
					InventoryReadItem inventoryReadItem = new InventoryReadItem
					{
						Sscc = pallet.Sscc,
						Pallet = pallet,
						Code = pallet.Product.Code,
						Description1 = pallet.Product.Description1,
						ProductionOrderRowId = pallet.ProductionOrderRowId
					};
					inventoryReadItem.Status = (int)ParseResult.Unloaded;
					InventoryParsedItems.Add(inventoryReadItem);

					Dispatcher.CurrentDispatcher.Invoke(() =>
					{
						inventoryReadItem.IsManaging = true;
					});

					await Task.Delay(100, cancellationToken);

					if (discardTransaction == null)
					{
						// The old code is read before DepositLocationId is overwritten, so that
						// the message can show both codes.
						string oldLocationCode = await dbContext.DepositLocations.Where(x => x.Id == inventoryReadItem.Pallet.DepositLocationId).Select(x => x.Code).FirstAsync();
						inventoryReadItem.Pallet.DepositLocationId = unknownDepositLocationId.Item1.Value;
						inventoryReadItem.Message = string.Format(Core.Properties.Resources.WMSInventory_Actions_LocationChanged,
							pallet.Sscc,
							oldLocationCode,
							unknownDepositLocationId.Item2);
						inventoryReadItem.QuickMessage = string.Format(Core.Properties.Resources.WMSInventory_Actions_ShortLocationChanged,
							oldLocationCode,
							unknownDepositLocationId.Item2);
					}
					else
					{
						// Pallets with the same production order row and product share one row of
						// the discard transaction.
						ProductTransactionRow productTransactionRow = await _getProductTransactionRow(discardTransaction, pallet.ProductionOrderRowId, pallet.ProductId, dbContext);

						pallet.AddToTransformation(productTransactionRow, dbContext);
						pallet.OutboundProductTransactionRow = productTransactionRow;
						inventoryReadItem.Message = string.Format(Core.Properties.Resources.WMSInventory_Actions_Unloaded,
							pallet.Sscc,
							discardTransaction.DocumentNumber,
							productTransactionRow.RowNumber);
						// Short form "<DocumentNumber>.<row>" with the row padded to two digits:
						// row 3 becomes ".03".
						inventoryReadItem.QuickMessage = string.Format("{0}.{1:00}",
							discardTransaction.DocumentNumber,
							productTransactionRow.RowNumber);
					}



					Dispatcher.CurrentDispatcher.Invoke(() =>
					{
						inventoryReadItem.IsManaging = false;
						inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Status));
						inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Message));
						inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.QuickMessage));
					});
				}
				discardTransaction = null;
			}

			List<int> okStatus = new List<int> { (int)ParseResult.Ok, (int)ParseResult.LocationChanged, (int)ParseResult.Transfered, (int)ParseResult.Restored };
			// Candidates are confirmed reads with a counted quantity that is neither null nor zero
			// and differs from the pallet's quantity.
			var toSplitItems = InventoryParsedItems.Where(x => okStatus.Contains(x.Status) && !x.Quantity.IsNullOrZero() && x.Quantity != x.Pallet.Quantity).ToList();
			// Same setting checks as for unloading, but the split transaction gets its own
			// INV_SPLIT_ document number.
			if (toSplitItems.Any())
			{
				int? discardTransactionTypeId = null;
				int? discardMachineId = null;
				if (int.TryParse(AppSettings.GetValue("WMS.InventoryPalletUnloadTransactionTypeId"), out int transactionTypeValue))
				{
					discardTransactionTypeId = transactionTypeValue;
				}
				if (int.TryParse(AppSettings.GetValue("WMS.InventoryPalletUnloadMachineId"), out int machineValue))
				{
					discardMachineId = machineValue;
				}
				if (discardTransactionTypeId == null)
				{
					NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, "WMS.DiscardTransactionTransactionTypeId setting not set", NotificationType.Error);
					return;
				}
				if (discardMachineId == null)
				{
					NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, "WMS.InventoryPalletUnloadMachineId setting not set", NotificationType.Error);
					return;
				}
				discardTransaction = _getSplitProductTransaction((int)discardTransactionTypeId, (int)discardMachineId, InventoryItem.DepositId);
				foreach (InventoryReadItem readItem in toSplitItems)
				{


					// Removing the item and adding it again puts it at the end of the results with
					// its updated message.
					InventoryParsedItems.Remove(readItem);
					// Counting more than the pallet holds cannot be split, so the read is marked
					// Failed. Convert.ToInt32 rounds the quantity to the nearest whole number,
					// with ties going to the even one.
					if (readItem.Quantity > readItem.Pallet.Quantity)
					{
						readItem.Status = (int)ParseResult.Failed;
						readItem.QuickMessage += Environment.NewLine + string.Format(Core.Properties.Resources.WMSInventory_Actions_FailedSplit, Convert.ToInt32(readItem.Quantity));
						readItem.Message += " - " + string.Format(Core.Properties.Resources.WMSInventory_Actions_FailedSplit, Convert.ToInt32(readItem.Quantity));
					}
					// Example: a pallet of 500 counted at 320 splits into 320 and 180. The 180
					// pallet is put on the split transaction and its quantity appears in the
					// message.
					if (readItem.Quantity < readItem.Pallet.Quantity)
					{
						(Pallet first, Pallet second) splitPallets = await _afterManageSplit(discardTransaction, readItem, InventoryItem.DepositId, dbContext, cancellationToken);

						readItem.QuickMessage += Environment.NewLine + string.Format(Core.Properties.Resources.WMSInventory_Actions_SplittedSuccessfully, Convert.ToInt32(splitPallets.second.Quantity));
						readItem.Message += " - " + string.Format(Core.Properties.Resources.WMSInventory_Actions_SplittedSuccessfully, Convert.ToInt32(splitPallets.second.Quantity));
						_toBuildSsccPallets.Add(splitPallets.first);
						_toBuildSsccPallets.Add(splitPallets.second);
					}
					InventoryParsedItems.Add(readItem);
				}
			}
		}

		/// <summary>
		/// Load-mode run. Each read is turned into a new pallet by UniversalRollInformations.Parse
		/// and booked on an inbound transaction for its supplier, deposit and today's date.
		/// </summary>
		private async Task _performInventoryLoad(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
		{
			// GetValue<int> yields 0 for a missing setting, and IsNullOrZero treats 0 as not set.
			int? transactionTypeId = AppSettings.GetValue<int>("DynaConnect.UniversalRollInformations.InboundTransactionTypeId");
			if (transactionTypeId.IsNullOrZero())
			{
				NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, "DynaConnect.UniversalRollInformations.InboundTransactionTypeId setting not set", NotificationType.Error);
				return;
			}
			// Falls back to the deposit's default inbound location, then to any non-deleted
			// location of the deposit. It stays 0 if the deposit has none.
			int defaultLocationId = InventoryDbContext.Deposits.Where(x => x.Id == InventoryItem.DepositId).Select(x => x.DefaultInboundLocationId).FirstOrDefault() ?? 0;
			if (new int?(defaultLocationId).IsNullOrZero())
			{
				defaultLocationId = InventoryDbContext.DepositLocations.Where(x => x.DepositId == InventoryItem.DepositId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
			}
			foreach (InventoryReadItem inventoryReadItem in InventoryReadItems)
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					inventoryReadItem.IsManaging = true;
				});

				await Task.Delay(100, cancellationToken);

				// Builds the pallet from the scanned SSCC and the product information barcode. On
				// failure it returns null, and the parser's error text becomes the read's message.
				Pallet pallet = UniversalRollInformations.Parse(InventoryDbContext, inventoryReadItem.Sscc, inventoryReadItem.ProductInformationsBarcode, out string supplierCode, out string errorMessage);
				if (pallet == null)
				{
					inventoryReadItem.Status = (int)ParseResult.Failed;
					inventoryReadItem.QuickMessage = errorMessage;
					inventoryReadItem.Message = errorMessage;

					InventoryParsedItems.Add(inventoryReadItem);
					Dispatcher.CurrentDispatcher.Invoke(() =>
					{
						inventoryReadItem.IsManaging = false;
						inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Status));
					});
					continue;
				}

				// Suppliers are matched on ExternalCode; 0 means no live supplier carries the
				// parsed code.
				int supplierId = await InventoryDbContext.Suppliers.Where(x => x.ExternalCode == supplierCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
				if (new int?(supplierId).IsNullOrZero())
				{
					inventoryReadItem.Status = (int)ParseResult.Failed;
					inventoryReadItem.QuickMessage = "Failed to find supplier " + supplierCode;
					inventoryReadItem.Message = "Failed to find supplier " + supplierCode;

					InventoryParsedItems.Add(inventoryReadItem);
					Dispatcher.CurrentDispatcher.Invoke(() =>
					{
						inventoryReadItem.IsManaging = false;
						inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Status));
					});
					continue;
				}
				// One transaction per supplier, deposit and day is reused. A new one is numbered
				// INV_, the inventory id padded to six digits (42 becomes 000042), the supplier
				// code and the date.
				ProductTransaction productTransaction = await UniversalRollInformations.GetProductTransaction(InventoryDbContext, supplierId, InventoryItem.DepositId, DateTime.Today);
				if (productTransaction == null)
				{
					productTransaction = await UniversalRollInformations.AddProductTransaction(InventoryDbContext, supplierId, InventoryItem.DepositId, $"INV_{InventoryItem.Id:000000}_{supplierCode}_{DateTime.Today:dd/MM/yyyy}", DateTime.Today);
					InventoryDbContext.ProductTransactions.Add(productTransaction);
				}
				ProductTransactionRow productTransactionRow = await UniversalRollInformations.GetProductTransactionRow(productTransaction, pallet.ProductId, dbContext);

				// The read's own location wins over the default location.
				pallet.ChangeLocation(inventoryReadItem.DepositLocationId ?? defaultLocationId, Domain.Components.SessionHandler.CurrentSession?.UserId ?? default);
				pallet.AddToTransformation(productTransactionRow, dbContext, true);
				// Invoice quantity and unit value are set equal to the row's main quantity and
				// unit value.
				productTransactionRow.InvoiceQuantity = productTransactionRow.MainQuantity;
				productTransactionRow.InvoiceValuePerUnit = productTransactionRow.ValuePerUnit;
				pallet.InboundProductTransactionRow = productTransactionRow;

				inventoryReadItem.Status = (int)ParseResult.Loaded;
				inventoryReadItem.Message = $"Loaded new {pallet.Sscc}: {pallet.Quantity} Kg";
				inventoryReadItem.QuickMessage = $"{pallet.Sscc} - {pallet.Quantity} Kg";
				inventoryReadItem.Pallet = pallet;

				Product product = InventoryDbContext.Products.Where(x => x.Id == pallet.ProductId).First();
				inventoryReadItem.Code = product.Code;
				inventoryReadItem.Description1 = product.Description1;
				inventoryReadItem.Description2 = product.Description2;
				inventoryReadItem.Description3 = product.Description3;

				InventoryParsedItems.Add(inventoryReadItem);

				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					inventoryReadItem.IsManaging = false;
					inventoryReadItem.NotifyPropertyChanged(nameof(InventoryReadItem.Status));
				});
			}
		}

		/// <summary>
		/// Normalizes the scanned code, then searches the preloaded list, then the database with
		/// looser filters each time: live and in stock, then not deleted, then any record. These
		/// tiers let _manage tell downloaded and deleted pallets apart from missing ones.
		/// </summary>
		private async Task<Pallet> _getPallet(string sscc, List<Pallet> pallets, ErpDatabaseContainer dbContext, CancellationToken cancellationToken = default)
		{
			sscc = await WMSPalletHelper.ParseStrangeSscc(dbContext, sscc);
			var result = pallets.Where(x => x.Sscc == sscc).FirstOrDefault();
			if (result == null)
			{
				result = await dbContext.Pallets.Where(x => x.Sscc == sscc && !x.IsDeleted && !x.HasBeenDownloaded)
					.Include(x => x.DepositLocation.Deposit)
					.Include(x => x.ProductionOrderRow.Order.Customer)
					.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType)
					.FirstOrDefaultAsync(cancellationToken);
			}
			if (result == null)
			{
				result = await dbContext.Pallets.Where(x => x.Sscc == sscc && !x.IsDeleted)
					.Include(x => x.DepositLocation.Deposit)
					.Include(x => x.ProductionOrderRow.Order.Customer)
					.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType)
					.FirstOrDefaultAsync(cancellationToken);
			}
			if (result == null)
			{
				result = await dbContext.Pallets.Where(x => x.Sscc == sscc)
					.Include(x => x.DepositLocation.Deposit)
					.Include(x => x.ProductionOrderRow.Order.Customer)
					.Include(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType)
					.FirstOrDefaultAsync(cancellationToken);
			}
			return result;
		}

		/// <summary>
		/// Splits the read's pallet into the counted quantity and the remainder. The original
		/// pallet is marked downloaded on the split row, and the second new pallet is put on that
		/// row; both new pallets are returned.
		/// </summary>
		private async Task<(Pallet parentPallet, Pallet childPallet)> _afterManageSplit(ProductTransaction productTransaction, InventoryReadItem inventoryReadItem, int depositId, ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
		{
			ProductTransactionRow productTransactionRow = await _getProductTransactionRow(productTransaction, inventoryReadItem.Pallet.ProductionOrderRowId, inventoryReadItem.Pallet.ProductId, dbContext);
			List<decimal> sequencesQuantities = new List<decimal>
				{
					(decimal)inventoryReadItem.Quantity,
					inventoryReadItem.Pallet.Quantity - (decimal)inventoryReadItem.Quantity
				};

			var splittedData = ProductTransactionRowPalletModel.Split(new ProductTransactionRowPallet { Pallet = inventoryReadItem.Pallet, ProductTransactionRow = productTransactionRow }, productTransactionRow, sequencesQuantities, dbContext);
			inventoryReadItem.Pallet.HasBeenDownloaded = true;
			inventoryReadItem.Pallet.OutboundProductTransactionRow = productTransactionRow;

			splittedData[1].Pallet.AddToTransformation(productTransactionRow, dbContext);
			splittedData[1].Pallet.OutboundProductTransactionRow = productTransactionRow;
			return (splittedData[0].Pallet, splittedData[1].Pallet);
		}

		/// <summary>
		/// Decides what a matched read means and applies the matching change to the tracked pallet.
		/// It returns the outcome, a short message for the grid and a full message.
		/// </summary>
		private async Task<(ParseResult result, string quickMessage, string message)> _manage(InventoryReadItem inventoryReadItem, int depositId, ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
		{
			StringBuilder message = new StringBuilder();
			Pallet pallet;

			//Happy route
			if (inventoryReadItem.Pallet != null)
			{
				pallet = inventoryReadItem.Pallet;

				if (pallet.IsDeleted)
				{
					message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_WasDeleted, pallet.Sscc));
					return (ParseResult.WasDeleted, string.Empty, message.ToString());
				}

				//Parse
				if (!pallet.HasBeenDownloaded)
				{
					// Same deposit, and the read names a different location: the pallet is moved
					// there. If the read has no location, the pallet counts as Ok wherever it
					// stands in the deposit.
					if (pallet.DepositLocation.DepositId == depositId && !inventoryReadItem.DepositLocationId.IsNullOrZero() && pallet.DepositLocationId != inventoryReadItem.DepositLocationId)
					{
						(string oldCode, string newCode) = await _changeLocationAndGetCodes(dbContext, pallet, (int)inventoryReadItem.DepositLocationId, cancellationToken);
						message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_LocationChanged, pallet.Sscc, oldCode, newCode));
						return (ParseResult.LocationChanged, oldCode, message.ToString());
					}
					// Found in another deposit: it is transferred, then also moved to the read's
					// location if one is given and differs.
					if (pallet.DepositLocation.DepositId != depositId)
					{
						(string oldCode, string newCode) = await _changeDepositAndGetCodes(dbContext, pallet, depositId, cancellationToken);
						message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_Transfered, pallet.Sscc, oldCode, newCode));

						if (!inventoryReadItem.DepositLocationId.IsNullOrZero() && pallet.DepositLocationId != (int)inventoryReadItem.DepositLocationId)
						{
							(string oldLocCode, string newLocCode) = await _changeLocationAndGetCodes(dbContext, pallet, (int)inventoryReadItem.DepositLocationId, cancellationToken);
							message.Append(", ");
							message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_LocationChanged, pallet.Sscc, oldLocCode, newLocCode));
						}

						return (ParseResult.Transfered, oldCode, message.ToString());
					}
					if (pallet.DepositLocation.IsDriveIn)
					{
						pallet.InventoryDriveInP(dbContext);
					}
					message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_Ok, pallet.Sscc));
					return (ParseResult.Ok, string.Empty, message.ToString());
				}

				//Parse
				if (pallet.HasBeenDownloaded)
				{
					// Downloaded by a transformation: if the pallet is still linked to the row it
					// is taken back into stock (Restored). If not, it was split, and a live child
					// pallet is reported when there is one.
					if (pallet.OutboundProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation"))
					{
						ProductTransaction productTransaction = pallet.OutboundProductTransactionRow.ProductTransaction;

						ProductTransactionRowPallet productTransactionRowPallet = dbContext.ProductTransactionRowPallets
							.Where(x => x.PalletId == pallet.Id && x.ProductTransactionRowId == pallet.OutboundProductTransactionRowId && !x.IsDeleted).FirstOrDefault();

						if (productTransactionRowPallet == null)
						{
							var fatherPallet = dbContext.Pallets
							.Where(x => x.FatherPalletId == pallet.Id && !x.HasBeenDownloaded && !x.IsDeleted).FirstOrDefault();

							if (fatherPallet != null)
							{
								message.Append(pallet.Sscc + ": " + Core.Properties.Resources.ProductTransactionRowPallets_Tooltip_PalletSplitted_Text + " " + Core.Properties.Resources.Entities_Pallet_Properties_InStock_Label + ": " + fatherPallet.Sscc);
								return (ParseResult.FatherOfSplit, string.Empty, message.ToString());
							}
							message.Append(Core.Properties.Resources.ProductTransactionRowPallets_Tooltip_PalletSplitted_Text + ": " + pallet.Sscc + ". " + string.Format(Core.Properties.Resources.WMSInventory_Actions_Failed, Core.Properties.Resources.Entities_Pallet_Properties_InStock_Label));
							return (ParseResult.FatherOfSplit, string.Empty, message.ToString());
						}

						pallet.RemoveFromTransformation(pallet.OutboundProductTransactionRow, dbContext);
						message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_Restored, pallet.Sscc, productTransaction.DocumentNumber, productTransaction.DocumentDate));
						return (ParseResult.Restored, $"{productTransaction.DocumentNumber} - {productTransaction.DocumentDate:dd/MM/yyyy}", message.ToString());
					}
					// Downloaded by an outbound transaction: reported as Shipped, with no change
					// made. Any other treatment falls through to Failed.
					if (pallet.OutboundProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
					{
						ProductTransaction productTransaction = pallet.OutboundProductTransactionRow.ProductTransaction;
						message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_Shipped, pallet.Sscc, productTransaction.DocumentNumber, productTransaction.DocumentDate));
						return (ParseResult.Shipped, $"{productTransaction.DocumentNumber} - {productTransaction.DocumentDate:dd/MM/yyyy}", message.ToString());
					}
				}
			}

			// not found
			message.Append(string.Format(Core.Properties.Resources.WMSInventory_Actions_Failed, inventoryReadItem.Sscc));
			return (ParseResult.Failed, string.Empty, message.ToString());
		}

		/// <summary>
		/// Values are positional, Pending 0 up to Loaded 11, and are stored in the reads' Status
		/// field, so the member order must stay as it is.
		/// </summary>
		public enum ParseResult
		{
			Pending,
			Ok,
			LocationChanged,
			Transfered,
			Restored,
			Unloaded,
			Shipped,
			Failed,
			WasDeleted,
			FatherOfSplit,
			IgnoredByUser,
			Loaded
		}

		/// <summary>
		/// The old code must be taken before ChangeLocation, while the navigation still points at
		/// the previous location.
		/// </summary>
		private async Task<(string oldCode, string newCode)> _changeLocationAndGetCodes(ErpDatabaseContainer dbContext, Pallet pallet, int newDepositLocationId, CancellationToken cancellationToken)
		{
			string oldCode = pallet.DepositLocation.Code;
			pallet.ChangeLocation(newDepositLocationId, Domain.Components.SessionHandler.CurrentSession?.UserId ?? default);
			DepositLocation depositLocation = await dbContext.DepositLocations.Where(x => x.Id == pallet.DepositLocationId).FirstAsync(cancellationToken);
			//For Drive In Inventories, give a DriveInIndex when needed
			if (depositLocation.IsDriveIn)
			{
				pallet.InventoryDriveInP(dbContext);
			}
			string newCode = depositLocation.Code;
			return (oldCode, newCode);
		}

		/// <summary>
		/// Returns deposit codes, not location codes.
		/// </summary>
		private async Task<(string oldCode, string newCode)> _changeDepositAndGetCodes(ErpDatabaseContainer dbContext, Pallet pallet, int newDepositId, CancellationToken cancellationToken)
		{
			string oldCode = pallet.DepositLocation.Deposit.Code;
			await pallet.TransferTo(newDepositId, pallet.DepositLocation.DepositId, Domain.Components.SessionHandler.CurrentSession?.UserId ?? default, dbContext);
			string newCode = await dbContext.Deposits.Where(x => x.Id == newDepositId).Select(x => x.Code).FirstAsync(cancellationToken);
			return (oldCode, newCode);
		}

		/// <summary>
		/// New, unsaved discard transaction. The document number is INV_, the six-digit inventory
		/// id and today's date. In dd/MM/yyyy the slash is replaced by the current culture's date
		/// separator.
		/// </summary>
		private ProductTransaction _getProductTransaction(int transactionTypeId, int machineId, int depositId)
		{
			ProductTransaction productTransaction = new ProductTransaction
			{
				TransactionTypeId = transactionTypeId,
				DocumentNumber = $"INV_{InventoryItem.Id:000000}_{DateTime.Today:dd/MM/yyyy}",
				DocumentDate = DateTime.Today,
				DepositId = depositId,
				MachineId = machineId
			};
			return productTransaction;
		}

		/// <summary>
		/// Same as _getProductTransaction, with an INV_SPLIT_ prefix so that splits are kept apart
		/// from unloads.
		/// </summary>
		private ProductTransaction _getSplitProductTransaction(int transactionTypeId, int machineId, int depositId)
		{
			ProductTransaction productTransaction = new ProductTransaction
			{
				TransactionTypeId = transactionTypeId,
				DocumentNumber = $"INV_SPLIT_{InventoryItem.Id:000000}_{DateTime.Today:dd/MM/yyyy}",
				DocumentDate = DateTime.Today,
				DepositId = depositId,
				MachineId = machineId
			};
			return productTransaction;
		}

		/// <summary>
		/// Searches the transaction's in-memory rows. A null production order row id matches rows
		/// whose id is also null.
		/// </summary>
		private async Task<ProductTransactionRow> _getProductTransactionRow(ProductTransaction productTransaction, int? productionOrderRowId, int productId, ErpDatabaseContainer dbContext)
		{
			var productTransactionRow = productTransaction.ProductTransactionRows.Where(x => x.ProductionOrderRowId == productionOrderRowId && x.ProductId == productId && !x.IsDeleted).FirstOrDefault();
			if (productTransactionRow == null)
			{
				productTransactionRow = await _addProductTransactionRow(productTransaction, productId, productionOrderRowId, dbContext);
			}
			return productTransactionRow;
		}

		private async Task<ProductTransactionRow> _addProductTransactionRow(ProductTransaction productTransaction, int productId, int? productionOrderRowId, ErpDatabaseContainer dbContext)
		{
			Product product = await dbContext.Products.Where(x => x.Id == productId).AsNoTracking().FirstAsync();

			ProductionOrderRow productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).AsNoTracking().FirstOrDefaultAsync();

			// Numbers the new row after the highest live row: rows 1, 2 and 5 give 6, and no rows
			// give 1.
			int rowNumber = (productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max()) + 1;

			var productTransactionRow = new ProductTransactionRow
			{
				ProductTransaction = productTransaction,
				ProductionOrderRowId = productionOrderRowId,
				RowNumber = rowNumber,
				ProductId = product.Id,
				ProductCategoryId = product.ProductCategoryId,
				Grammage = product.Grammage ?? 0,
				IsClosed = false,
				Description1 = product.Description1,
				Description2 = product.Description2,
				Description3 = product.Description3,
				CertificationId = productionOrderRow?.CertificationId ?? product.CertificationId,
				Dimension1 = product.Dimension1 ?? 0,
				Dimension2 = product.Dimension2 ?? 0,
				Dimension3 = product.Dimension3 ?? 0,
				MainMeasureUnitId = product.MainMeasureUnitId,
				AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
				VatId = product.VatId,
				ConaiId = product.ConaiId,
				ConaiWeight = product.ConaiWeight
			};

			productTransaction.ProductTransactionRows.Add(productTransactionRow);
			return productTransactionRow;
		}

		/// <summary>
		/// Returns the deposit's non-deleted location of the temporary-inventory type, or (null,
		/// "") when there is none, which makes the run unload pallets through a discard
		/// transaction.
		/// </summary>
		private static async Task<(int? depositLocationId, string depositLocationCode)> _getUnknownDepositLocationIdSetting(int depositId, ErpDatabaseContainer dbContext)
		{
			int inventoryDepositLocationTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:TemporaryInventory");
			DepositLocation depositLocation = await dbContext.DepositLocations.Where(x => x.DepositId == depositId && x.LocationTypeId == inventoryDepositLocationTypeId && !x.IsDeleted).FirstOrDefaultAsync();
			return (depositLocation?.Id, depositLocation?.Code ?? string.Empty);
		}
		#region mongo
		/// <summary>
		/// Without MongoDB configured, neither the document nor the desktop CSV is produced.
		/// </summary>
		private async Task _saveLogs()
		{
			if (!MongoManager.IsThereAnyMongo())
			{
				return;
			}
			var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
			var database = client.GetDatabase(databaseName);
			var collection = database.GetCollection<InventoryDocument>(collectionName);
			// User id 0 is stored when no session is active.
			string csv = _buildCsv();
			InventoryDocument inventory = new InventoryDocument
			{
				InventoryId = InventoryItem.Id,
				UserId = Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0,
				Body = csv
			};

			collection.InsertOne(inventory);
			await _exportCsv(csv);
		}

		private string _buildCsv()
		{
			StringBuilder result = new StringBuilder();
			// A first line of "sep=;" tells Excel which separator the file uses.
			result.Append(@"sep=;");
			result.Append("\r\n");
			//csv heading
			result.Append("\"" + App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label") + "\";");
			result.Append("\"" + App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label") + "\";");
			result.Append("\"" + App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label") + "\";");
			result.Append("\"" + App.Resources.GetByKey("Entities.Default.Properties.Customer.Label") + "\";");
			result.Append("\"" + App.Resources.GetByKey("Entities.Product.Properties.Code.Label") + "\";");
			result.Append("\"" + App.Resources.GetByKey("Entities.Product.Properties.Description.Label") + "\";");
			result.Append("\"" + "Azione" + "\";");
			result.Append("\r\n");
			//csv body
			foreach (var item in InventoryParsedItems)
			{
				// Each field is written as ="..." so that Excel keeps it as text, preserving
				// leading zeros in SSCCs. The message column is written as plain quoted text.
				result.Append(@"=");
				result.Append("\"" + item.Sscc + "\";");

				result.Append(@"=");
				result.Append("\"" + item.Pallet?.Sequence + "\";");

				result.Append(@"=");
				// Shows the order document number and the row number plus one, padded to two
				// digits: row 0 of order 1234 gives "1234.01". A pallet without an order gives
				// ".".
				result.Append("\"" + string.Format("{0}.{1:00}", item.Pallet?.ProductionOrderRow?.Order?.DocumentNumber, item.Pallet?.ProductionOrderRow?.RowNumber + 1) + "\";");

				result.Append(@"=");
				result.Append("\"" + item.Pallet?.ProductionOrderRow?.Order?.Customer?.Name1 + "\";");

				result.Append(@"=");
				result.Append("\"" + item.Pallet?.Product?.Code + "\";");

				result.Append(@"=");
				result.Append("\"" + item.Pallet?.Product?.Description1 + "\";");

				result.Append("\"" + item.Message + "\";");

				result.Append("\r\n");
			}
			return result.ToString();
		}
		#endregion

		public DelegateCommand CloseDialogCommand
		{
			get
			{
				if (_closeDialogCommand == null)
				{
					_closeDialogCommand = new DelegateCommand((param) =>
					{
						CloseDialog(param);
					});
				}
				return _closeDialogCommand;
			}
		}

		/// <summary>
		/// The parameter must be "True" or "False" in text form, otherwise bool.Parse throws.
		/// SaveInventory reads DialogResult once the dialog has unloaded.
		/// </summary>
		public async Task CloseDialog(object result)
		{
			DialogResult = bool.Parse(result.ToString());
			await DialogManager.HideMetroDialogAsync(Window, DepositLocationDialog);
		}

		public CustomDialog DepositLocationDialog { get; set; }

		public bool DialogResult { get; set; }

		/// <summary>
		/// Built once, and only for inventories limited to one location. It lists every non-deleted
		/// location of the deposit, with null codes shown as empty text.
		/// </summary>
		public Dictionary<int, string> DepositLocationComboItems
		{
			get
			{
				if (_depositLocationComboItems == null && InventoryItem != null && !InventoryItem.DepositLocationId.IsNullOrZero())
				{
					using (DepositLocationModel dbContext = new DepositLocationModel())
					{
						_depositLocationComboItems = dbContext.GetEntities(x => !x.IsDeleted
															&& x.DepositId == InventoryItem.DepositId)
									.Select(x => new { Key = x.Id, Value = x.Code ?? "" })
									.ToDictionary(x => x.Key, x => x.Value);

					}
				}

				return _depositLocationComboItems;
			}
		}

		/// <summary>
		/// Bound to the dialog's combo box. A value of zero, or one equal to the inventory's
		/// location, means no pallets are moved on save.
		/// </summary>
		public int DialogDepositLocationId
		{
			get
			{
				return _dialogDepositLocationId;
			}
			set
			{
				_dialogDepositLocationId = value;
				NotifyPropertyChanged(nameof(DialogDepositLocationId));
			}
		}
	}
}
