/*
 * Loads one cash register movement by id into an editable model and lets the user link it to a
 * trip, an outbound product transaction or a garbage collection, then save, cancel or delete it.
 * The constructor starts Initialize, which fetches the entity, builds the model, the three search
 * lists and the additional fields, infers the movement type from the link id that is set, and
 * splits signed amounts into inbound and outbound values. The link-id setters write into the
 * model's entity and fill its Description from the linked record's document number. Changing the
 * movement type clears all three links. Save, cancel and delete report back through the Action
 * callback supplied by the caller.
 */
using ERP.Database;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.AdditionalFields;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.CashRegisterMovements
{
	public class CashRegisterMovementEditViewModel : BaseViewModel
	{
		#region [PRIVATE VARIABLES]
		private DelegateCommand _deleteMovementCommand;
		private DelegateCommand _saveAsyncCommand;
		private DelegateCommand _cancelAsyncCommand;
		private DelegateCommand _openNotesCommand;
		private DelegateCommand _openAttachmentsCommand;
		private Dictionary<MovementTypes, string> _movementTypeComboItems;
		private ProductTransactionsSearchListViewModel _productTransactionsSearchListViewModel;
		private TripsSearchListViewModel _tripsSearchListViewModel;
		private GarbageCollectionsDynaSearchListViewModel _garbageCollectionsSearchListViewModel;

		/// <summary>
		/// Created on demand by the CancellationTokenSource property, and set back to null when a
		/// running load is cancelled or the view model is disposed.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		private bool _isLoading = false;
		private CashRegisterMovementModel _cashRegisterMovementModel;
		private AdditionalFieldsViewModel<CashRegisterMovement, CashRegisterMovementModel> _additionalFieldsViewModel;
		/// <summary>
		/// Initialize writes this field directly so that the MovementType setter, which clears the
		/// links, is bypassed while loading.
		/// </summary>
		private MovementTypes? _movementType;
		private int? _tripId;
		private int? _productTransactionId;
		private int? _garbageCollectionId;
		#endregion

		#region [PUBLIC COMMANDS]
		public DelegateCommand DeleteMovementCommand
		{
			get
			{
				if (_deleteMovementCommand == null)
				{
					// A parameter that is not an int becomes null, and DeleteMovement ignores
					// null.
					_deleteMovementCommand = new DelegateCommand(param => DeleteMovement(param as int?));
				}

				return _deleteMovementCommand;
			}
		}
		public DelegateCommand SaveAsyncCommand
		{
			get
			{
				if (_saveAsyncCommand == null)
				{
					// CanSave is checked again each time OnValidationTickElapsed raises
					// CanExecuteChanged.
					_saveAsyncCommand = new DelegateCommand(param => SaveAsync(), param => CanSave());
				}

				return _saveAsyncCommand;
			}
		}
		public DelegateCommand CancelAsyncCommand
		{
			get
			{
				if (_cancelAsyncCommand == null)
				{
					_cancelAsyncCommand = new DelegateCommand(param => CancelAsync());
				}

				return _cancelAsyncCommand;
			}
		}
		public DelegateCommand OpenNotesCommand
		{
			get
			{
				if (_openNotesCommand == null)
				{
					_openNotesCommand = new DelegateCommand(param => OpenNotes(), param => CanOpenNotes());
				}

				return _openNotesCommand;
			}
		}
		public DelegateCommand OpenAttachmentsCommand
		{
			get
			{
				if (_openAttachmentsCommand == null)
				{
					_openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(), param => CanOpenAttachments());
				}

				return _openAttachmentsCommand;
			}
		}
		#endregion

		#region [PUBLIC PROPERTIES]
		/// <summary>
		/// Built once on first read; the keys are the MovementTypes values and the texts come from
		/// the resource strings.
		/// </summary>
		public Dictionary<MovementTypes, string> MovementTypeComboItems
		{
			get
			{
				if (_movementTypeComboItems == null)
				{
					_movementTypeComboItems = new Dictionary<MovementTypes, string>();
					_movementTypeComboItems.Add(MovementTypes.Trip, ERP.Core.Properties.Resources.Entities_Delivery_Properties_Trip_Label);
					_movementTypeComboItems.Add(MovementTypes.ProductTransaction, ERP.Core.Properties.Resources.ComboBoxes_TransactionTypeTreatments_Items_Outbound);
					_movementTypeComboItems.Add(MovementTypes.GarbageCollection, ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_GarbageCollection_Text);
				}

				return _movementTypeComboItems;
			}
		}
		public ProductTransactionsSearchListViewModel ProductTransactionsSearchListViewModel
		{
			get
			{
				return _productTransactionsSearchListViewModel;
			}
			set
			{
				// Stores the new list and hands it this view model's Window, then notifies; a null
				// value would throw when Window is assigned.
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_productTransactionsSearchListViewModel = value;
					_productTransactionsSearchListViewModel.Window = this.Window;

					NotifyPropertyChanged(nameof(ProductTransactionsSearchListViewModel));
				});
			}
		}
		public TripsSearchListViewModel TripsSearchListViewModel
		{
			get
			{
				return _tripsSearchListViewModel;
			}
			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_tripsSearchListViewModel = value;
					_tripsSearchListViewModel.Window = this.Window;

					NotifyPropertyChanged(nameof(TripsSearchListViewModel));
				});
			}
		}
		public GarbageCollectionsDynaSearchListViewModel GarbageCollectionsSearchListViewModel
		{
			get
			{
				return _garbageCollectionsSearchListViewModel;
			}
			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_garbageCollectionsSearchListViewModel = value;
					_garbageCollectionsSearchListViewModel.Window = this.Window;

					NotifyPropertyChanged(nameof(GarbageCollectionsSearchListViewModel));
				});
			}
		}
		/// <summary>
		/// Reading after the field was set to null yields a fresh source, which is how Initialize
		/// gets a new token after cancelling an earlier load.
		/// </summary>
		public CancellationTokenSource CancellationTokenSource
		{
			get
			{
				if (_cancellationTokenSource == null)
					_cancellationTokenSource = new CancellationTokenSource();
				return _cancellationTokenSource;
			}
			set
			{
				_cancellationTokenSource = value;
			}
		}
		public bool IsLoading
		{
			get
			{
				return this._isLoading;
			}
			set
			{
				this._isLoading = value;
				this.NotifyPropertyChanged("IsLoading");
			}
		}
		public CashRegisterMovementModel CashRegisterMovementModel
		{
			get
			{
				return this._cashRegisterMovementModel;
			}
			set
			{
				this._cashRegisterMovementModel = value;
				this.NotifyPropertyChanged("CashRegisterMovementModel");
			}
		}
		public AdditionalFieldsViewModel<CashRegisterMovement, CashRegisterMovementModel> AdditionalFieldsViewModel
		{
			get
			{
				return this._additionalFieldsViewModel;
			}
			set
			{
				this._additionalFieldsViewModel = value;
				this.NotifyPropertyChanged("AdditionalFieldsViewModel");
			}
		}
		public MovementTypes? MovementType
		{
			get
			{
				return this._movementType;
			}
			// Clears all three link ids and the Description, so only the selection made in the
			// newly chosen search list survives; the CanShow flags depend on the type, so they are
			// re-raised. Requires CashRegisterMovementModel to be loaded.
			set
			{
				this._movementType = value;

				CashRegisterMovementModel.Entity.TripId = null;
				CashRegisterMovementModel.Entity.ProductTransactionId = null;
				CashRegisterMovementModel.Entity.GarbageCollectionId = null;
				CashRegisterMovementModel.Entity.Description = string.Empty;

				this.NotifyPropertyChanged("MovementType");
				this.NotifyPropertyChanged("CanShowProductTransactionSearchlist");
				this.NotifyPropertyChanged("CanShowTripSearchlist");
				this.NotifyPropertyChanged("CanShowGarbageCollectionSearchlist");
			}
		}
		public int? TripId
		{
			get
			{
				return this.CashRegisterMovementModel?.Entity.TripId;
			}
			// A non-null, non-zero id looks up the trip's document number as Description; First
			// throws if no trip has that id. Null or 0 empties the Description. No change
			// notification is raised here.
			set
			{
				CashRegisterMovementModel.Entity.TripId = value;


				if (!CashRegisterMovementModel.Entity.TripId.IsNullOrZero())
				{
					CashRegisterMovementModel.Entity.Description = DbContext.Trips.Where(x => x.Id == CashRegisterMovementModel.Entity.TripId.Value).Select(x => x.DocumentNumber).First();
				}
				else
				{
					CashRegisterMovementModel.Entity.Description = string.Empty;
				}
			}
		}
		public int? ProductTransactionId
		{
			get
			{
				return this.CashRegisterMovementModel?.Entity.ProductTransactionId;
			}
			// Same rule as TripId, but reads the document number from ProductTransactions.
			set
			{
				CashRegisterMovementModel.Entity.ProductTransactionId = value;


				if (!CashRegisterMovementModel.Entity.ProductTransactionId.IsNullOrZero())
				{
					CashRegisterMovementModel.Entity.Description = DbContext.ProductTransactions.Where(x => x.Id == CashRegisterMovementModel.Entity.ProductTransactionId.Value).Select(x => x.DocumentNumber).First();
				}
				else
				{
					CashRegisterMovementModel.Entity.Description = string.Empty;
				}
			}
		}
		public int? GarbageCollectionId
		{
			get
			{
				return this.CashRegisterMovementModel?.Entity.GarbageCollectionId;
			}
			// Same rule as TripId, but reads the document number from GarbageCollections.
			set
			{
				CashRegisterMovementModel.Entity.GarbageCollectionId = value;


				if (!CashRegisterMovementModel.Entity.GarbageCollectionId.IsNullOrZero())
				{
					CashRegisterMovementModel.Entity.Description = DbContext.GarbageCollections.Where(x => x.Id == CashRegisterMovementModel.Entity.GarbageCollectionId.Value).Select(x => x.DocumentNumber).First();
				}
				else
				{
					CashRegisterMovementModel.Entity.Description = string.Empty;
				}
			}
		}
		/// <summary>
		/// False until both type and model exist; after that, true when ProductTransaction is
		/// selected or a product transaction id is already stored. Example: type Trip with
		/// ProductTransactionId 5 gives true.
		/// </summary>
		public bool CanShowProductTransactionSearchlist
		{
			get
			{
				if(MovementType != null && CashRegisterMovementModel != null)
				{
					return (MovementType == MovementTypes.ProductTransaction || !CashRegisterMovementModel.Entity.ProductTransactionId.IsNullOrZero());
				}

				return false;
			}
		}
		/// <summary>
		/// Same rule as the product transaction flag, applied to the trip type and TripId.
		/// </summary>
		public bool CanShowTripSearchlist
		{
			get
			{
				if (MovementType != null && CashRegisterMovementModel != null)
				{
					return (MovementType == MovementTypes.Trip || !CashRegisterMovementModel.Entity.TripId.IsNullOrZero());
				}

				return false;
			}
		}
		/// <summary>
		/// Same rule as the product transaction flag, applied to the garbage collection type and
		/// GarbageCollectionId.
		/// </summary>
		public bool CanShowGarbageCollectionSearchlist
		{
			get
			{
				if (MovementType != null && CashRegisterMovementModel != null)
				{
					return (MovementType == MovementTypes.GarbageCollection || !CashRegisterMovementModel.Entity.GarbageCollectionId.IsNullOrZero());
				}

				return false;
			}
		}
		/// <summary>
		/// Called with true after a successful save or delete and with false on cancel.
		/// </summary>
		public Action<bool> Action { get; set; }
		#endregion

		#region [PRIVATE VARIABLES]
		/// <summary>
		/// None means no load is running; Initialize holds the current token here during a load and
		/// resets it at the end.
		/// </summary>
		private CancellationToken _currentCancellationToken = CancellationToken.None;
		#endregion

		#region [CONSTRUCTOR]
		public CashRegisterMovementEditViewModel(int cashRegisterMovementId, Action<bool> action) : base(true)
		{
			// The continuation runs only when Initialize faults: it clears IsLoading and shows the
			// innermost exception's message as an error notification on the application
			// dispatcher.
			this.Initialize(cashRegisterMovementId).ContinueWith(t =>
			{
				var error = t.Exception.GetBaseException();
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					this.IsLoading = false;
					ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(string.Empty, error.Message, global::Notification.Wpf.NotificationType.Error);
				});
			}, TaskContinuationOptions.OnlyOnFaulted);

			this.Action = action;
		}
		#endregion

		#region [PUBLIC METHODS]
		public async Task Initialize(int id)
		{
			// A load still in progress is cancelled, and its source is disposed and dropped so
			// that the property creates a new one.
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				_cancellationTokenSource = null;
			}

			Dispatcher.CurrentDispatcher.Invoke(() =>
			{
				this.IsLoading = true;
			});

			await Task.Delay(200);

			this._currentCancellationToken = this.CancellationTokenSource.Token;

			// FirstAsync throws when no movement has this id, which faults Initialize and reaches
			// the constructor's error continuation.
			var entity = await _getCashRegisterMovement(this.DbContext, id);

			this.CashRegisterMovementModel = new CashRegisterMovementModel(entity);

			// Each list is built with the entity's current link id, with null passed as 0.
			_setSearchLists(entity.ProductTransactionId, entity.TripId, entity.GarbageCollectionId);

			// The checks run in this order, so when several ids are set the last match wins.
			// Example: TripId 3 and GarbageCollectionId 7 give GarbageCollection.
			if (!entity.TripId.IsNullOrZero())
			{
				_movementType = MovementTypes.Trip;
			}

			if (!entity.ProductTransactionId.IsNullOrZero())
			{
				_movementType = MovementTypes.ProductTransaction;
			}

			if (!entity.GarbageCollectionId.IsNullOrZero())
			{
				_movementType = MovementTypes.GarbageCollection;
			}

			// Positive stored amounts are inbound, and zero or negative ones become outbound.
			// Example: CashAmount 120 sets InboundCash 120; CashAmount -50 sets OutboundCash 50; 0
			// sets OutboundCash 0.
			if (entity.CashAmount > 0)
				CashRegisterMovementModel.InboundCash = entity.CashAmount;

			if (entity.CheckAmount > 0)
				CashRegisterMovementModel.InboundCheck = entity.CheckAmount;

			if (entity.CashAmount <= 0)
				CashRegisterMovementModel.OutboundCash = entity.CashAmount * -1; //去掉出库金额的负数然后再赋值

			if (entity.CheckAmount <= 0)
				CashRegisterMovementModel.OutboundCheck = entity.CheckAmount * -1; //去掉出库金额的负数然后再赋值

			// Built after the model so that it binds to the loaded movement.
			this.AdditionalFieldsViewModel = new AdditionalFieldsViewModel<CashRegisterMovement, CashRegisterMovementModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, CashRegisterMovementModel);

			// Marks the load as finished, so a later Initialize or Dispose will not cancel this
			// source.
			this._currentCancellationToken = CancellationToken.None;

			// The values above were set without their setters, so the bindings for the model,
			// type, visibility flags and link ids are refreshed here together with clearing
			// IsLoading.
			if (System.Windows.Application.Current.MainWindow != null)
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					this.NotifyPropertyChanged("CashRegisterMovementModel");

					this.NotifyPropertyChanged("MovementType");
					this.NotifyPropertyChanged("CanShowProductTransactionSearchlist");
					this.NotifyPropertyChanged("CanShowTripSearchlist");
					this.NotifyPropertyChanged("CanShowGarbageCollectionSearchlist");

					this.NotifyPropertyChanged("TripId");
					this.NotifyPropertyChanged("ProductTransactionId");
					this.NotifyPropertyChanged("GarbageCollectionId");

					this.IsLoading = false;
				});
			}
		}
		/// <summary>
		/// This method does the real fetch logic from DB.
		/// </summary>
		/// <param name="dbContext"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		private async Task<CashRegisterMovement> _getCashRegisterMovement(ErpDatabaseContainer dbContext, int id)
		{
			// Returns the first movement whose Id matches; FirstAsync throws
			// InvalidOperationException when none does.
			return await dbContext.CashRegisterMovements.Where(x => x.Id == id).FirstAsync();
		}
		/// <summary>
		/// This method populates the search lists with queryed data.
		/// </summary>
		/// <param name="prodTransId"></param>
		/// <param name="tripId"></param>
		/// <returns></returns>
		private async Task _setSearchLists(int? prodTransId, int? tripId, int? garbageCollectionId)
		{

			// The list starts from the stored product transaction id, or from 0 when there is
			// none.
			this.ProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(prodTransId.GetValueOrDefault());

			// Limits the list to transactions whose type has the configured outbound treatment id
			// and whose document number does not start with "*".
			var outboundTreatmentId = ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
			this.ProductTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransactionType.TreatmentId == outboundTreatmentId);
			this.ProductTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.DocumentNumber.StartsWith("*"));

			// The trip list and the garbage collection list are likewise started from the stored
			// id, or from 0.
			this.TripsSearchListViewModel = new TripsSearchListViewModel(tripId.GetValueOrDefault());

			GarbageCollectionsSearchListViewModel = new GarbageCollectionsDynaSearchListViewModel(garbageCollectionId.GetValueOrDefault());
		}
		/// <summary>
		/// On every validation tick the save command's enabled state is re-evaluated before the
		/// base handling runs.
		/// </summary>
		public override Task OnValidationTickElapsed()
		{
			this.SaveAsyncCommand.RaiseCanExecuteChanged();

			return base.OnValidationTickElapsed();
		}
		/// <summary>
		/// False while nothing is loaded; otherwise the model's Validate decides.
		/// </summary>
		public bool CanSave()
		{
			if (this.CashRegisterMovementModel == null)
				return false;

			return this.CashRegisterMovementModel.Validate();
		}
		/// <summary>
		/// There is no await in this method, so it runs synchronously. A non-null Save result
		/// counts as success: the caller gets Action(true) and a saved message. A null result shows
		/// the save-error message and returns false.
		/// </summary>
		public async Task<bool> SaveAsync()
		{
			var saveResult = this.CashRegisterMovementModel.Save(this.DbContext);
			if (saveResult != null)
			{
				this.Action.Invoke(true);

				System.Windows.Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", "")));
				return true;
			}
			else
			{
				System.Windows.Application.Current.Dispatcher.Invoke(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
				return false;
			}
		}
		/// <summary>
		/// Tells the caller, on a thread-pool thread, that editing ended without saving.
		/// </summary>
		public Task CancelAsync()
		{
			return Task.Run(() =>
			{
				this.Action.Invoke(false);
			});
		}
		/// <summary>
		/// Null or 0 does nothing. Otherwise the user is asked a yes/no question over the current
		/// window. On yes, a separate model is loaded for the id, deleted, disposed, and the caller
		/// is notified with true. On no, nothing happens.
		/// </summary>
		public async Task DeleteMovement(int? cashRegisterMovementId)
		{
			if (!cashRegisterMovementId.IsNullOrZero())
			{
				var settings = new MetroDialogSettings()
				{
					AffirmativeButtonText = ERP.Core.Properties.Resources.Default_Actions_Yes_Button_Text,
					NegativeButtonText = ERP.Core.Properties.Resources.Default_Actions_No_Button_Text
				};
				var result = await DialogManager.ShowMessageAsync(ERP.Domain.Windows.BaseWindow.CurrentWindow, ERP.Core.Properties.Resources.Dialogs_ConfirmDeletionDialog_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

				if (result == MessageDialogResult.Affirmative)
				{
					using (var model = new CashRegisterMovementModel(cashRegisterMovementId.Value, DbContext))
					{
						model.Delete(DbContext);

						this.Action.Invoke(true);
					}
				}
			}
		}
		#endregion

		#region [ENUMERABLES]
		/// <summary>
		/// Keys of MovementTypeComboItems and the value behind MovementType; the enum has three
		/// members, one per linkable record type.
		/// </summary>
		public enum MovementTypes
		{
			Trip,
			ProductTransaction,
			GarbageCollection
		}
		#endregion

		#region [DISPOSER METHODS]
		bool disposedValue = false;
		/// <summary>
		/// Base disposal runs first. A running load is then cancelled, the commands are dropped,
		/// and the model, the three search lists and the additional fields view model are disposed.
		/// After the first call with disposing true, further calls do nothing beyond the base call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposedValue)
			{
				if (disposing)
				{
					if (_currentCancellationToken != CancellationToken.None)
					{
						CancellationTokenSource.Cancel();
						CancellationTokenSource.Dispose();
						_cancellationTokenSource = null;
					}

					if (_deleteMovementCommand != null)
					{
						_deleteMovementCommand = null;
					}

					if (_cancelAsyncCommand != null)
					{
						_cancelAsyncCommand = null;
					}

					if (_saveAsyncCommand != null)
					{
						_saveAsyncCommand = null;
					}

					if (_cashRegisterMovementModel != null)
					{
						_cashRegisterMovementModel.Dispose();
						_cashRegisterMovementModel = null;
					}

					if (_productTransactionsSearchListViewModel != null)
					{
						_productTransactionsSearchListViewModel.Dispose();
						_productTransactionsSearchListViewModel = null;
					}

					if (_tripsSearchListViewModel != null)
					{
						_tripsSearchListViewModel.Dispose();
						_tripsSearchListViewModel = null;
					}

					if (_garbageCollectionsSearchListViewModel != null)
					{
						_garbageCollectionsSearchListViewModel.Dispose();
						_garbageCollectionsSearchListViewModel = null;
					}

					if (_additionalFieldsViewModel != null)
					{
						_additionalFieldsViewModel.Dispose();
						_additionalFieldsViewModel = null;
					}

					disposedValue = true;
				}
			}
		}
		#endregion

		#region [PRIVATE METHODS]
		/// <summary>
		/// Notes can be opened at any time.
		/// </summary>
		private bool CanOpenNotes()
		{
			return true;
		}
		/// <summary>
		/// Opens the notes dialog owned by this view model's Window; the notes view model is
		/// disposed once OpenWindowDialog returns.
		/// </summary>
		private void OpenNotes()
		{
			using (var viewModel = new NotesViewModel<CashRegisterMovement, CashRegisterMovementModel>(DbContext.NoteUsages, DbContext.Notes, this.CashRegisterMovementModel))
			{
				var window = new NotesWindow(viewModel);
				UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, (System.Windows.Window)this.Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
			}
		}
		/// <summary>
		/// Attachments can be opened at any time.
		/// </summary>
		private bool CanOpenAttachments()
		{
			return true;
		}
		/// <summary>
		/// Opens the attachments dialog the same way as notes, using the attachment types and
		/// attachments of the current DbContext.
		/// </summary>
		private void OpenAttachments()
		{
			using (var viewModel = new AttachmentsViewModel<CashRegisterMovement, CashRegisterMovementModel>(DbContext.AttachmentTypes, DbContext.Attachments, this.CashRegisterMovementModel))
			{
				var window = new AttachmentsWindow(viewModel);
				UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, (System.Windows.Window)this.Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
			}
		}
		#endregion
	}
}
