/*
 * Backs a WPF form for recording a new cash register movement that is linked to a trip, an
 * outbound product transaction or a garbage collection. The constructor starts Initialize, which
 * builds a fresh entity, stamps it with the session user, the current time and the register id,
 * and creates three search lists and the additional-fields editor. Choosing a movement type clears
 * any earlier link. Setting TripId, ProductTransactionId or GarbageCollectionId then copies that
 * record's document number into the description. Saving goes through the view model's DbContext,
 * and both save and cancel report back through the Action callback.
 */
namespace ERP.Core.ViewModels.CashRegisterMovements
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.Properties;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.ViewModels.AdditionalFields;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Threading;

    public class CashRegisterMovementAddViewModel : BaseViewModel
    {
        /// <summary>
        /// The command is created on first access and cached, so bindings and
        /// OnValidationTickElapsed all see the same instance. Its CanExecute is CanSave, which
        /// follows model validation.
        /// </summary>
        private DelegateCommand _saveAsyncCommand;
        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                if (_saveAsyncCommand == null)
                    _saveAsyncCommand = new DelegateCommand(param => SaveAsync(), param => CanSave());
                return _saveAsyncCommand;
            }
        }

        private DelegateCommand _cancelAsyncCommand;
        public DelegateCommand CancelAsyncCommand
        {
            get
            {
                if (_cancelAsyncCommand == null)
                    _cancelAsyncCommand = new DelegateCommand(param => CancelAsync());
                return _cancelAsyncCommand;
            }
        }

        private DelegateCommand _openNotesCommand;
        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (_openNotesCommand == null)
                    _openNotesCommand = new DelegateCommand(param => OpenNotes(), param => CanOpenNotes());
                return _openNotesCommand;
            }
        }

        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                    _openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(), param => CanOpenAttachments());
                return _openAttachmentsCommand;
            }
        }
        #region ComboBoxes
        /// <summary>
        /// Built lazily on first read. Each MovementTypes value maps to the display label the combo
        /// box shows for it, in the order Trip, ProductTransaction, GarbageCollection.
        /// </summary>
        private Dictionary<MovementTypes, string> _movementTypeComboItems;
        public Dictionary<MovementTypes, string> MovementTypeComboItems
        {
            get
            {
                if (_movementTypeComboItems == null)
                {
                    _movementTypeComboItems = new Dictionary<MovementTypes, string>();
                    _movementTypeComboItems.Add(MovementTypes.Trip, Resources.Entities_Delivery_Properties_Trip_Label);
                    _movementTypeComboItems.Add(MovementTypes.ProductTransaction, Resources.ComboBoxes_TransactionTypeTreatments_Items_Outbound);
                    _movementTypeComboItems.Add(MovementTypes.GarbageCollection, Resources.Views_MainWindow_Menu_Items_GarbageCollection_Text);
                }
                return _movementTypeComboItems;
            }
        }
        #endregion

        #region SearchLists
        /// <summary>
        /// One search list per movement type. Only the list whose CanShow flag is true is meant to
        /// be visible at a time.
        /// </summary>
        private ProductTransactionsSearchListViewModel _productTransactionsSearchListViewModel;
        private TripsSearchListViewModel _tripsSearchListViewModel;
        private GarbageCollectionsDynaSearchListViewModel _garbageCollectionsSearchListViewModel;
        public ProductTransactionsSearchListViewModel ProductTransactionsSearchListViewModel
        {
            get { return _productTransactionsSearchListViewModel; }
            set
            {
                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so this
                // runs synchronously on that thread. The new list is given this view model's
                // Window before the change notification goes out.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _productTransactionsSearchListViewModel = value;
                    _productTransactionsSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("ProductTransactionsSearchListViewModel");
                });
            }
        }

        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get { return _tripsSearchListViewModel; }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _tripsSearchListViewModel = value;
                    _tripsSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("TripsSearchListViewModel");
                });
            }
        }

        public GarbageCollectionsDynaSearchListViewModel GarbageCollectionsSearchListViewModel
        {
            get { return _garbageCollectionsSearchListViewModel; }
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _garbageCollectionsSearchListViewModel = value;
                    _garbageCollectionsSearchListViewModel.Window = Window;
                    NotifyPropertyChanged("GarbageCollectionsSearchListViewModel");
                });
            }
        }


        #endregion

        /// <summary>
        /// Recreated on demand by the getter once Initialize or Dispose has cancelled it and set
        /// the field to null.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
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



        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private CashRegisterMovementModel _cashRegisterMovementModel;
        public CashRegisterMovementModel CashRegisterMovementModel
        {
            get { return _cashRegisterMovementModel; }
            set
            {
                _cashRegisterMovementModel = value;
                NotifyPropertyChanged("CashRegisterMovementModel");
            }
        }

        private AdditionalFieldsViewModel<CashRegisterMovement, CashRegisterMovementModel> _additionalFieldsViewModel;
        public AdditionalFieldsViewModel<CashRegisterMovement, CashRegisterMovementModel> AdditionalFieldsViewModel
        {
            get
            {
                return _additionalFieldsViewModel;
            }
            set
            {
                _additionalFieldsViewModel = value;
                NotifyPropertyChanged("AdditionalFieldsViewModel");
            }
        }

        /// <summary>
        /// Changing the type unlinks the movement from whatever record the previous type pointed
        /// at. For example, switching from Trip to GarbageCollection sets Entity.TripId to null and
        /// empties Description. This needs CashRegisterMovementModel to be loaded already, because
        /// the setter writes to its Entity.
        /// </summary>
        private MovementTypes? _movementType;
        public MovementTypes? MovementType
        {
            get { return _movementType; }
            set
            {
                _movementType = value;

                CashRegisterMovementModel.Entity.TripId = null;
                CashRegisterMovementModel.Entity.ProductTransactionId = null;
                CashRegisterMovementModel.Entity.GarbageCollectionId = null;
                CashRegisterMovementModel.Entity.Description = string.Empty;

                NotifyPropertyChanged("MovementType");
                // These flags depend on MovementType, so they are raised here to show the matching
                // search list and hide the others.
                NotifyPropertyChanged("CanShowProductTransactionSearchlist");
                NotifyPropertyChanged("CanShowTripSearchlist");
                NotifyPropertyChanged("CanShowGarbageCollectionSearchlist");
            }
        }


        /// <summary>
        /// Keeps the backing field and the entity's TripId in step.
        /// </summary>
        private int? _tripId;
        public int? TripId
        {
            get { return _tripId; }
            set
            {
                _tripId = value;
                CashRegisterMovementModel.Entity.TripId = value;


                // If IsNullOrZero is false for the id, Description becomes that trip's
                // DocumentNumber; otherwise Description is cleared. First throws if no trip has
                // this id.
                if (!CashRegisterMovementModel.Entity.TripId.IsNullOrZero())
                    CashRegisterMovementModel.Entity.Description = DbContext.Trips.Where(x => x.Id == CashRegisterMovementModel.Entity.TripId.Value).Select(x => x.DocumentNumber).First();
                else
                    CashRegisterMovementModel.Entity.Description = string.Empty;
            }
        }


        private int? _productTransactionId;
        public int? ProductTransactionId
        {
            get { return _productTransactionId; }
            set
            {
                _productTransactionId = value;
                CashRegisterMovementModel.Entity.ProductTransactionId = value;

                // Same lookup as TripId, but against ProductTransactions: the document number of
                // the selected transaction becomes the description.
                if (!CashRegisterMovementModel.Entity.ProductTransactionId.IsNullOrZero())
                    CashRegisterMovementModel.Entity.Description = DbContext.ProductTransactions.Where(x => x.Id == CashRegisterMovementModel.Entity.ProductTransactionId.Value).Select(x => x.DocumentNumber).First();
                else
                    CashRegisterMovementModel.Entity.Description = string.Empty;
            }
        }

        private int? _garbageCollectionId;
        public int? GarbageCollectionId
        {
            get { return _garbageCollectionId; }
            set
            {
                _garbageCollectionId = value;
                CashRegisterMovementModel.Entity.GarbageCollectionId = value;

                // Same lookup against GarbageCollections. A null or zero id leaves the description
                // empty.
                if (!CashRegisterMovementModel.Entity.GarbageCollectionId.IsNullOrZero())
                    CashRegisterMovementModel.Entity.Description = DbContext.GarbageCollections.Where(x => x.Id == CashRegisterMovementModel.Entity.GarbageCollectionId.Value).Select(x => x.DocumentNumber).First();
                else
                    CashRegisterMovementModel.Entity.Description = string.Empty;
            }
        }


        /// <summary>
        /// Each flag is true only while a model exists and MovementType holds its own value, so at
        /// most one of the three is true at once.
        /// </summary>
        public bool CanShowProductTransactionSearchlist { get { return MovementType.HasValue && CashRegisterMovementModel != null && MovementType == MovementTypes.ProductTransaction; } }
        public bool CanShowTripSearchlist { get { return MovementType.HasValue && CashRegisterMovementModel != null && MovementType == MovementTypes.Trip; } }
        public bool CanShowGarbageCollectionSearchlist { get { return MovementType.HasValue && CashRegisterMovementModel != null && MovementType == MovementTypes.GarbageCollection; } }



        /// <summary>
        /// Receives true after a successful save and false on cancel.
        /// </summary>
        public Action<bool> Action { get; set; }
        /// <summary>
        /// Holds None except while Initialize is loading. Initialize and Dispose use it to tell
        /// whether a load is still in flight that must be cancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// Initialize runs synchronously up to its first await, which sets IsLoading, and then
        /// returns. So Action is assigned while loading is still under way.
        /// </summary>
        public CashRegisterMovementAddViewModel(CashRegisterMovementModel cashRegisterMovementModel, int cashRegisterId, Action<bool> action) : base(true)
        {
            Initialize(cashRegisterId);
            Action = action;
        }

        /// <summary>
        /// Loads a new movement for the given register. If an earlier call is still running, its
        /// token source is cancelled, disposed and dropped so that the getter creates a fresh one
        /// for this call.
        /// </summary>
        public async Task Initialize(int cashRegisterId)
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);
            // The current token is taken only after this pause. A second call arriving during the
            // delay therefore finds None and does not cancel the first.
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;

            var cashRegisterMovement = await _getCashRegisterMovement();

            // The model is replaced before the search lists and the entity fields are set, because
            // everything below writes to CashRegisterMovementModel.Entity.
            CashRegisterMovementModel = new CashRegisterMovementModel(cashRegisterMovement);
            // The ids are all null on a new entity, so each list starts with 0 as its selected id.
            _setSearchLists(cashRegisterMovement.ProductTransactionId, cashRegisterMovement.TripId, cashRegisterMovement.GarbageCollectionId);
            // With no current session, UserId falls back to 0.
            CashRegisterMovementModel.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? default;
            NotifyPropertyChanged("UserName");
            CashRegisterMovementModel.Entity.TimeStamp = DateTime.Now;
            CashRegisterMovementModel.Entity.CashRegisterId = cashRegisterId;
            // The additional-fields editor is built over the same model, so its values travel with
            // the entity when it is saved.
            AdditionalFieldsViewModel = new AdditionalFieldsViewModel<CashRegisterMovement, CashRegisterMovementModel>(this.DbContext.AdditionalFieldDefinitions, this.DbContext.AdditionalFields, CashRegisterMovementModel, false);

            // Marks the load as finished, so a later Initialize or Dispose has nothing to cancel.
            _currentCancellationToken = CancellationToken.None;
            // The closing notifications run, and IsLoading returns to false, only while the
            // application has a main window. Without one, IsLoading stays true.
            if (Application.Current.MainWindow != null)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    NotifyPropertyChanged("CashRegisterMovementModel");
                    NotifyPropertyChanged("MovementType");
                    NotifyPropertyChanged("CanShowProductTransactionSearchlist");
                    NotifyPropertyChanged("CanShowTripSearchlist");
                    NotifyPropertyChanged("TripId");
                    NotifyPropertyChanged("ProductTransactionId");
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Always yields a new, empty CashRegisterMovement, so the form never starts from an
        /// existing record.
        /// </summary>
        private async Task<CashRegisterMovement> _getCashRegisterMovement()
        {
            return new CashRegisterMovement();
        }


        /// <summary>
        /// Creates the three search lists with the given ids preselected, using 0 when an id is
        /// null.
        /// </summary>
        private async Task _setSearchLists(int? prodTransId, int? tripId, int? garbageCollectionId)
        {
            this.ProductTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(prodTransId ?? default, null);
            // The product transaction list only offers transactions whose type has the outbound
            // treatment id from AppSettings. It also leaves out any whose document number starts
            // with an asterisk.
            int outboundTreatmentId = AppSettings.GetValue<int>(@"Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
            this.ProductTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransactionType.TreatmentId == outboundTreatmentId); 
            this.ProductTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.DocumentNumber.StartsWith("*"));

            this.TripsSearchListViewModel = new TripsSearchListViewModel(tripId ?? default, null);
            this.GarbageCollectionsSearchListViewModel = new GarbageCollectionsDynaSearchListViewModel(garbageCollectionId ?? default, null);
        }

        /// <summary>
        /// Runs on each validation tick. Raising CanExecuteChanged makes the save command recheck
        /// CanSave, so the save button follows the model's current validity.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SaveAsyncCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Returns false until Initialize has created the model; after that the model's own
        /// Validate decides.
        /// </summary>
        public bool CanSave()
        {
            if (CashRegisterMovementModel == null) return false;

            return CashRegisterMovementModel.Validate();
        }
        public async Task<bool> SaveAsync()
        {
            // A null return from Save means the save failed. Any non-null entity counts as saved.
            var entity = CashRegisterMovementModel.Save(this.DbContext);

            if (entity != null)
            {
                // The callback is told about success before the snackbar message is queued on the
                // UI dispatcher.
                Action.Invoke(true);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey(@"Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey(@"Default.Messages.SaveError.Snackbar"));
                });

                return false;
            }
        }

        /// <summary>
        /// The cancel callback runs on a thread-pool thread, not on the UI thread.
        /// </summary>
        public Task CancelAsync()
        {
            return Task.Run(() =>
            {
                Action.Invoke(false);
            });
        }

        private bool CanOpenNotes()
        {
            return true;
        }

        private void OpenNotes()
        {
            // The notes view model wraps this movement's model and is disposed once
            // OpenWindowDialog returns and the using block ends.
            using (var viewModel = new NotesViewModel<CashRegisterMovement, CashRegisterMovementModel>(this.DbContext.NoteUsages, this.DbContext.Notes, CashRegisterMovementModel, false, null))
            {
                var notesWindow = new NotesWindow(viewModel);
                WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey(@"Default.Tooltips.Notes.Text"));
            }
        }

        private bool CanOpenAttachments()
        {
            return true;
        }

        private void OpenAttachments()
        {
            // Same pattern as OpenNotes: an attachments editor for this movement, opened through
            // WindowsManager with Window as owner and disposed afterwards.
            using (var viewModel = new AttachmentsViewModel<CashRegisterMovement, CashRegisterMovementModel>(this.DbContext.AttachmentTypes, this.DbContext.Attachments, CashRegisterMovementModel, false, null))
            {
                var attachmentsWindow = new AttachmentsWindow(viewModel);
                WindowsManager.OpenWindowDialog(attachmentsWindow, Window, App.Resources.GetByKey(@"Default.Tooltips.Attachments.Text"));
            }
        }

        private bool disposedValue;

        /// <summary>
        /// The base class is disposed first. The rest runs once, and only when disposing is true;
        /// disposedValue is set only on that path, so a finalizer-style call leaves it false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // A load still in progress is cancelled, and its token source disposed, before
                    // the model and lists it writes to are released.
                    if (_currentCancellationToken != CancellationToken.None)
                    {
                        CancellationTokenSource.Cancel();
                        CancellationTokenSource.Dispose();
                        _cancellationTokenSource = null;
                    }

                    if (_cancelAsyncCommand != null)
                        _cancelAsyncCommand = null;

                    if (_saveAsyncCommand != null)
                        _saveAsyncCommand = null;

                    // Owned resources are disposed and their fields set to null, so a later read
                    // of the properties returns null.
                    if(_cashRegisterMovementModel != null)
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

        /// <summary>
        /// The order of the values matches the order of the entries in MovementTypeComboItems.
        /// </summary>
        public enum MovementTypes
        {
            Trip,
            ProductTransaction,
            GarbageCollection
        }
    }
}
