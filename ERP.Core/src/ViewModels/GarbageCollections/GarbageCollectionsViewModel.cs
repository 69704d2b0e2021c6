/*
 * Lists garbage collection records for a WPF screen and opens the windows that add, edit or
 * re-date them. The list is filtered by date range, customer, supplier, carrier, status and
 * document number. LoadGarbage cancels any load still running, clears GarbageListItems, waits
 * briefly, then runs GetQueryResults on a worker thread and appends the rows. IsLoading is
 * switched through the main window's dispatcher. GetQueryResults reads the filter properties when
 * it runs, so a load uses whatever values are set at that moment. ChangeEffectiveDate reloads
 * after saving, and Add and Edit give WindowsManager.OpenWindow a callback that reloads.
 */
using ERP.Core.UserControls.GarbageCollections;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.GarbageCollections
{
    public class GarbageCollectionsViewModel : BaseViewModel
    {
        #region AsyncCommands
        /// <summary>
        /// Each command is created on first access and cached in these fields.
        /// </summary>
        private DelegateCommand _loadGarbageCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _addCommand;
        private DelegateCommand _changeEffectiveDateCommand;

        public DelegateCommand LoadGarbageCommand => _loadGarbageCommand ?? (_loadGarbageCommand = new DelegateCommand(param => LoadGarbage()));
        /// <summary>
        /// The parameter must be null or a boxed int, or the cast throws; ChangeEffectiveDate below
        /// unboxes to int, so a null parameter there throws.
        /// </summary>
        public DelegateCommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(param => Edit((int?)param)));
        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(param => Add()));
        public DelegateCommand ChangeEffectiveDateCommand => _changeEffectiveDateCommand
                                                             ?? (_changeEffectiveDateCommand =
                                                                 new DelegateCommand(param => ChangeEffectiveDate((int)param)));
        #endregion

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        /// <summary>
        /// Created lazily with the base class Window; Dispose reaches them through these
        /// properties, so any not yet used is created there just to be disposed.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel => _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));
        public SuppliersSearchListViewModel SuppliersSearchListViewModel => _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));
        public CarriersSearchListViewModel CarriersSearchListViewModel => _carriersSearchListViewModel ?? (_carriersSearchListViewModel = new CarriersSearchListViewModel(Window));

        private Dictionary<GarbageCollectionStatus, string> _garbageCollectionStatusComboItems;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// CancellationToken.None means no load is pending; LoadGarbage sets it to a fresh source's
        /// token when a load starts and back to None after a successful one.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        private int? _customerId;
        private bool disposedValue;
        public Dictionary<GarbageCollectionStatus, string> GarbageCollectionStatusComboItems
        {
            get
            {
                // Built once on first read, mapping the three statuses to their resource strings.
                if (_garbageCollectionStatusComboItems == null)
                {
                    _garbageCollectionStatusComboItems = new Dictionary<GarbageCollectionStatus, string>();
                    _garbageCollectionStatusComboItems.Add(GarbageCollectionStatus.Planned, Resources.ComboBoxes_States_Items_Planned);
                    _garbageCollectionStatusComboItems.Add(GarbageCollectionStatus.OnRoute, Resources.ComboBoxes_ActivityStatusTypes_Items_Underway);
                    _garbageCollectionStatusComboItems.Add(GarbageCollectionStatus.Completed, Resources.ComboBoxes_ActivityStatusTypes_Items_Closed);
                }
                return _garbageCollectionStatusComboItems;
            }
        }
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Recreated here after LoadGarbage disposes the old source and sets it to null, so
                // the next load gets a token that is not cancelled.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }
        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }
        private int? _carrierId;
        public int? CarrierId
        {
            get { return _carrierId; }
            set
            {
                _carrierId = value;
                NotifyPropertyChanged("CarrierId");
            }
        }
        /// <summary>
        /// Starts at Planned, so the constructor's first load shows only planned collections.
        /// </summary>
        private GarbageCollectionStatus? _garbageCollectionStatusValue = GarbageCollectionStatus.Planned;
        public GarbageCollectionStatus? GarbageCollectionStatusValue
        {
            get { return _garbageCollectionStatusValue; }
            set
            {
                _garbageCollectionStatusValue = value;
                NotifyPropertyChanged("GarbageCollectionStatusValue");
            }
        }
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than the current end is stored as null: with EndDate on the 10th,
                // setting the 15th fails the >= test, and because EndDate is not null, StartDate
                // becomes null.
                _startDate = EndDate >= value || EndDate == null ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }
        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirrors StartDate: an end earlier than a set start is stored as null, and any
                // value is accepted while StartDate is null.
                _endDate = StartDate <= value || StartDate == null ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }
        private string _docNumber;
        public string DocNumber
        {
            get { return _docNumber; }
            set
            {
                _docNumber = value;
                NotifyPropertyChanged("DocNumber");
            }
        }
        private ObservableCollection<GarbageCollection> _garbageListItems;

        /// <summary>
        /// Always the same instance, which LoadGarbage clears and refills rather than replaces.
        /// </summary>
        public ObservableCollection<GarbageCollection> GarbageListItems => _garbageListItems ?? (_garbageListItems = new ObservableCollection<GarbageCollection>());

        /// <summary>
        /// Starts a load without awaiting it, so the constructor returns before any rows arrive.
        /// </summary>
        public GarbageCollectionsViewModel() : base(true)
        {
            LoadGarbage();
        }

        public async Task LoadGarbage()
        {
            //In the event it's already loading something, cancel operation and reset token
            if (_currentCancellationToken != CancellationToken.None)
            {
                // Cancelling marks the earlier call's captured token, so that call returns after
                // its delay or query without adding rows; the source is then dropped so the getter
                // creates a new one.
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            //Clear the list
            GarbageListItems.Clear();
            // Copied to a local because the field is replaced if another load starts before this
            // one finishes.
            _currentCancellationToken = CancellationTokenSource.Token;
            var token = _currentCancellationToken;

            //UI Thread
            if (Application.Current.MainWindow != null)
            {
                // Invoke runs synchronously on the UI thread; with no main window the indicator is
                // not touched.
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            //Delay to improve UX
            await Task.Delay(200);
            // Calls made within 200 ms of each other cancel the earlier ones here, before any
            // query runs.
            if (token.IsCancellationRequested)
            {
                return;
            }

            //Process Thread
            try
            {
                // The token passed to Task.Run only stops the query from starting; if it is
                // already cancelled, the await throws and the catch below resets IsLoading.
                var garbage = await _loadGarbage(token);
                // Rows from a load that was superseded while querying are discarded.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                garbage.ForEach(c => GarbageListItems.Add(c));
                // Reached only by the newest load, which marks that none is pending.
                _currentCancellationToken = CancellationToken.None;

                //UI Thread
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("GarbageListItems");
                    });
                }
            }
            catch (Exception)
            {
                //UI Thread
                if (Application.Current.MainWindow != null)
                {
                    // Any exception, cancellation included, ends here: the indicator is turned off
                    // and nothing is rethrown.
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }
        /// <summary>
        /// The parameter shares its name with the field but only gates the start of the worker
        /// task.
        /// </summary>
        private async Task<List<GarbageCollection>> _loadGarbage(CancellationToken _currentCancellationToken)
        {
            var garbage = await Task.Run<List<GarbageCollection>>(() =>
            {
                return GetQueryResults();
            }, _currentCancellationToken);
            return garbage;
        }
        public List<GarbageCollection> GetQueryResults()
        {
            // A new context per call, disposed once ToList has materialised the rows, so related
            // entities must be loaded by the Include calls.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each filter applies only when its property is set: with CustomerId 5, status
                // Planned and the rest null, this returns customer 5's non-deleted planned rows,
                // newest effective date first.
                return dbContext.GarbageCollections.Include(c => c.Customer)
                                           .Include(c => c.Supplier)
                                           .Include(c => c.Plant)
                                           .Include("Plant.City")
                                           .Include(c => c.Destination)
                                           .Include("Destination.City")
                                           .Include(c => c.TransportType)
                                           .Include(c => c.Carrier)
                                           .Where(garbage => garbage.IsDeleted == false)
                                           .Where(garbage => StartDate != null ? garbage.EffectiveDate >= StartDate : true)
                                           .Where(garbage => EndDate != null ? garbage.EffectiveDate <= EndDate : true)
                                           .Where(garbage => CustomerId != null ? garbage.CustomerId == CustomerId : true)
                                           .Where(garbage => SupplierId != null ? garbage.SupplierId == SupplierId : true)
                                           .Where(garbage => CarrierId != null ? garbage.CarrierId == CarrierId : true)
                                           .Where(garbage => (GarbageCollectionStatusValue != null && garbage.Status == (int)GarbageCollectionStatusValue.Value) || GarbageCollectionStatusValue == null)
                                           .Where(garbage => DocNumber != null ? garbage.DocumentNumber == DocNumber : true)
                                           .OrderByDescending(order => order.EffectiveDate).ToList();
            }
        }

        #region Methods
        /// <summary>
        /// Ids that MathExtensions.IsNullOrZero flags are ignored, and a null date from the prompt
        /// cancels the change.
        /// </summary>
        public async Task ChangeEffectiveDate(int id)
        {
            if (!MathExtensions.IsNullOrZero(id))
            {
                var date = await DialogsManager.PromptSelectDate(true);
                if (date != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no row has this id.
                        GarbageCollection garbage = dbContext.GarbageCollections.Where(x => x.Id == id).First();
                        garbage.EffectiveDate = date.Value;
                        dbContext.SaveChanges();
                        // The reload is not awaited and opens its own context, so it does not
                        // depend on this one.
                        LoadGarbage();
                    }
                }
            }
        }
        /// <summary>Abre ventana para editar la reolecta que contenga el identicador del parametro</summary>
        public async Task Edit(int? param)
        {
            // A null id opens nothing; the method has no await and runs synchronously.
            if (param.HasValue)
            {
                var window = new EditWindow(new GarbageCollectionEdit(param.Value));
                window.SetStaticDimensions(1200, 500);
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // The title is passed as a resource key, and the callback reloads the list with
                // the current filters.
                WindowsManager.OpenWindow(window, "GarbageCollection.GarbageCollectionEdit.Title.Label", () => LoadGarbage());
            }
        }
        public async Task Add()
        {
            // A new empty entity is wrapped in GarbageCollectionModel for the add form.
            var gabare = new GarbageCollection();
            var window = new AddWindow(new GarbageCollectionAdd(new GarbageCollectionModel(gabare)));
            window.SetStaticDimensions(1200, 500);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowsManager.OpenWindow(window, "GarbageCollection.GarbageCollectionAdd.Title.Label", () => LoadGarbage());
        }
        #endregion

        #region Dispose
        #region IDisposable Support
        /// <summary>
        /// The base class is disposed first, and disposedValue keeps the child view models from
        /// being released twice on repeated calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    this.CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;
                    this.SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;
                    this.CarriersSearchListViewModel.Dispose();
                    _carriersSearchListViewModel = null;
                    _loadGarbageCommand = null;
                }
                disposedValue = true;
            }
        }
        #endregion
        #endregion
    }
}
