/*
 * Backs an editable list of the pallets on one trip row, wrapping each non-deleted pallet row in a
 * collection item view model and tracking which items are checked. Users can find pallets by SSCC,
 * open a pallet, copy its SSCC and split it into several pallets. Typed or scanned text is held
 * back by a 700 ms timer, whose tick counts SSCC substring matches and selects a single hit.
 * Splitting re-reads the pallet in fresh contexts and refuses pallets already downloaded or loaded
 * on another open trip row. Otherwise it records the split on a product transaction row and
 * replaces the original list item with one item per resulting pallet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Pallets;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Timer = System.Windows.Forms.Timer;

namespace ERP.Core.ViewModels.TripRowPallets
{
    /// <summary>
    /// The trip row pallets inner editable list view model class.
    /// </summary>
    public class TripRowPalletsInnerEditableListViewModel : BaseInnerEditableListViewModel<TripRowPalletModel, TripRowPallet>
    {
        /// <summary>
        /// The copy ssccto clipboard command.
        /// </summary>
        private DelegateCommand _copySsccToClipboardCommand;

        /// <summary>
        /// The copy ssccto clipboard command.
        /// </summary>
        public DelegateCommand CopySsccToClipboardCommand => _copySsccToClipboardCommand ?? (_copySsccToClipboardCommand =
                                                                 new DelegateCommand(param =>
            {
                CopySsccToClipboard();
            }));

        /// <summary>
        /// The search pallet command.
        /// </summary>
        private DelegateCommand _searchPalletCommand;

        /// <summary>
        /// The search pallet command.
        /// </summary>
        public DelegateCommand SearchPalletCommand => _searchPalletCommand ?? (_searchPalletCommand =
                                                          new DelegateCommand(param =>
            {
                SearchPallet();
            }));

        /// <summary>
        /// The select all pallets command.
        /// </summary>
        private DelegateCommand _selectAllPalletsCommand;

        /// <summary>
        /// The select all pallets command.
        /// </summary>
        public DelegateCommand SelectAllPalletsCommand => _selectAllPalletsCommand ?? (_selectAllPalletsCommand =
                                                              new DelegateCommand(param =>
                                                                {
                                                                  SelectAllPallets();
                                                                }, param =>
                                                                CanSelectAllPallets()));

        /// <summary>
        /// The open pallets command.
        /// </summary>
        private DelegateCommand _openPalletsCommand;

        /// <summary>
        /// The open pallets command.
        /// </summary>
        public DelegateCommand OpenPalletsCommand => _openPalletsCommand ?? (_openPalletsCommand =
                                                         new DelegateCommand(param =>
                                                           {
                                                             OpenPallet();
                                                           }, param =>
                                                           CanOpenPallet()));

        /// <summary>
        /// Backing field for SplitPalletCommand, created on the first read of the property.
        /// </summary>
        private DelegateCommand _splitPalletCommand;

        public DelegateCommand SplitPalletCommand
        {
            get
            {
                if(_splitPalletCommand == null)
                {
                    // The command parameter is cast to TripRowPalletModel for both execute and
                    // can-execute, so the binding must pass the row model; a parameter of another
                    // type throws InvalidCastException. The returned Task of SplitPallet is not
                    // awaited, so execution returns as soon as the split reaches its first await.
                    _splitPalletCommand = new DelegateCommand(param =>
                    {
                        SplitPallet((TripRowPalletModel) param);
                    }, param => CanSplitPallet((TripRowPalletModel)param));
                }
                return _splitPalletCommand;
            }
        }

        /// <summary>
        /// The trip row pallet collection item view models.
        /// </summary>
        private ObservableCollection<TripRowPalletCollectionItemViewModel> _tripRowPalletCollectionItemViewModels;

        /// <summary>
        /// Gets the trip row pallet collection item view models.
        /// </summary>
        /// <value>The trip row pallet collection item view models.</value>
        public ObservableCollection<TripRowPalletCollectionItemViewModel> TripRowPalletCollectionItemViewModels => _tripRowPalletCollectionItemViewModels ?? (_tripRowPalletCollectionItemViewModels = new ObservableCollection<TripRowPalletCollectionItemViewModel>(ModelsList.Where(x => x.Entity.IsDeleted == false).Select(x => new TripRowPalletCollectionItemViewModel(x, Window, DbContext, this, UpdatePropertiesData))));

        /// <summary>
        /// Gets or sets the temporary selected collection item.
        /// </summary>
        /// <value>The temporary selected collection item.</value>
        public TripRowPalletCollectionItemViewModel TemporarySelectedCollectionItem
        {
            get
            {
                return _temporarySelectedCollectionItem;
            }
            set
            {
                // Items whose entity has neither a loaded Pallet nor a non-zero PalletId are
                // ignored, so a row without a pallet cannot become selected through this property;
                // a null value is passed on and clears the selection.
                if(value != null && (value.Model.Entity.Pallet == null && value.Model.Entity.PalletId.IsNullOrZero()))
                {
                    return;
                }
                // Forwards to SelectedCollectionItem, whose setter toggles the item's check state
                // and fires PalletSelectionChanged.
                SelectedCollectionItem = value;
                NotifyPropertyChanged(nameof(TemporarySelectedCollectionItem));
            }
        }

        /// <summary>
        /// The temporary selected collection item.
        /// </summary>
        private TripRowPalletCollectionItemViewModel _temporarySelectedCollectionItem;

        /// <summary>
        /// Gets or sets the selected collection item.
        /// </summary>
        /// <value>The selected collection item.</value>
        public TripRowPalletCollectionItemViewModel SelectedCollectionItem
        {
            get
            {
                return _selectedCollectionItem;
            }
            set
            {
                _selectedCollectionItem = value;
                if(SelectedCollectionItem != null)
                {
                    // Each assignment toggles IsChecked rather than setting it, so a row assigned
                    // once becomes checked and the same row assigned again becomes unchecked; a
                    // null assignment toggles nothing.
                    SelectedCollectionItem.IsChecked = !SelectedCollectionItem.IsChecked;
                }
                // Fires even for null or for the item already selected, so listeners must
                // recompute from the IsChecked flags rather than from this property alone.
                PalletSelectionChanged?.Invoke();
                NotifyPropertyChanged(nameof(SelectedCollectionItem));
            }
        }

        /// <summary>
        /// The selected collection item.
        /// </summary>
        private TripRowPalletCollectionItemViewModel _selectedCollectionItem;

        /// <summary>
        /// Gets or sets the state of the scanned sscc.
        /// </summary>
        /// <value>The state of the scanned sscc.</value>
        public Int32 ScannedSsccState
        {
            get
            {
                return _scannedSsccState;
            }
            set
            {
                // Values used in this class: 0 idle or cleared, 1 lookup pending while the timer
                // runs, 2 no match, 3 several matches, 4 a single pallet matched and selected.
                _scannedSsccState = value;
                NotifyPropertyChanged(nameof(ScannedSsccState));
            }
        }

        /// <summary>
        /// The scanned sscc state.
        /// </summary>
        private Int32 _scannedSsccState;

        /// <summary>
        /// Gets or sets the scanned sscc.
        /// </summary>
        /// <value>The scanned sscc.</value>
        public String ScannedSscc
        {
            get
            {
                return _scannedSscc;
            }
            set
            {
                _scannedSscc = value;
                // Stopping and then starting restarts the 700 ms countdown, so each change, such
                // as each character a scanner types, postpones the lookup; OnScannedSscc runs only
                // after the input has been quiet for the whole interval.
                SsccTimer.Stop();
                SsccTimer.Start();
                // Marks the lookup as pending until the timer tick resolves it to 0, 2, 3 or 4;
                // clearing the text with an empty string also lands here, so the next tick resets
                // the state to 0.
                ScannedSsccState = 1;
                NotifyPropertyChanged(nameof(ScannedSscc));
            }
        }

        /// <summary>
        /// The scanned sscc.
        /// </summary>
        private String _scannedSscc;

        /// <summary>
        /// Gets or sets the sscc timer.
        /// </summary>
        /// <value>The sscc timer.</value>
        public Timer SsccTimer
        {
            get
            {
                // Created lazily on first use, and the Tick handler is attached only here; being a
                // Windows Forms timer, it raises Tick through the message loop of the creating
                // thread and repeats every interval until stopped.
                if (_ssccTimer == null)
                {
                    _ssccTimer = new Timer { Interval = 700 };
                    _ssccTimer.Tick += OnSsccTimerEvent;
                }
                return _ssccTimer;
            }
            set
            {
                _ssccTimer = value;
            }
        }

        /// <summary>
        /// The sscc timer.
        /// </summary>
        private Timer _ssccTimer;

        /// <summary>
        /// Gets or sets the message tooltip.
        /// </summary>
        /// <value>The message tooltip.</value>
        public string MessageTooltip
        {
            get
            {
                return _messageTooltip;
            }
            set
            {
                _messageTooltip = value;
                NotifyPropertyChanged(nameof(MessageTooltip));
            }
        }

        /// <summary>
        /// The message tooltip.
        /// </summary>
        private String _messageTooltip;

        public Int32 MatchingPalletsType
        {
            get
            {
                return _matchingPalletsType;
            }
            set
            {
                // The four flags below all read this value, so each one is re-notified on every
                // assignment: 0 shows IsPalletsTypeVisible, 1 NoMatchingPallets, 2
                // ManyMatchingPallets and 3 OneMatchingPallet, while any other value leaves all
                // four false.
                _matchingPalletsType = value;
                NotifyPropertyChanged(nameof(MatchingPalletsType));
                NotifyPropertyChanged(nameof(IsPalletsTypeVisible));
                NotifyPropertyChanged(nameof(NoMatchingPallets));
                NotifyPropertyChanged(nameof(ManyMatchingPallets));
                NotifyPropertyChanged(nameof(OneMatchingPallet));
            }
        }

        public Boolean IsPalletsTypeVisible
        {
            get
            {
                return MatchingPalletsType == 0;
            }
        }

        public Boolean NoMatchingPallets
        {
            get
            {
                return MatchingPalletsType == 1;
            }
        }

        public Boolean ManyMatchingPallets
        {
            get
            {
                return MatchingPalletsType == 2;
            }
        }

        public Boolean OneMatchingPallet
        {
            get
            {
                return MatchingPalletsType == 3;
            }
        }

        private Int32 _matchingPalletsType;

        /// <summary>
        /// SplitPallet passes TripRow.Id on, and that id is used to find the trip's document number
        /// for the product transaction, so this must be set before a split.
        /// </summary>
        public TripRow TripRow;

        /// <summary>
        /// Optional callback raised after changes to which items are checked or present in the
        /// list; every call site invokes it null-conditionally.
        /// </summary>
        public Action PalletSelectionChanged;

        /// <summary>
        /// Optional callback handed to each collection item view model when it is created,
        /// including the items added after a split.
        /// </summary>
        public Action UpdatePropertiesData;

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowPalletsInnerEditableListViewModel" /> class.
        /// </summary>
        /// <param name="fatherCollection">The father collection.</param>
        /// <param name="dbContext">The database context.</param>
        public TripRowPalletsInnerEditableListViewModel(ObservableCollection<TripRowPallet> fatherCollection, ErpDatabaseContainer dbContext, TripRow tripRow, Action palletSelectionChanged = null, Action updatePropertiesData = null) : base(fatherCollection, dbContext)
        {
            // Stores the trip row and both callbacks; the callbacks default to null, which the
            // null-conditional invocations tolerate.
            TripRow = tripRow;
            PalletSelectionChanged = palletSelectionChanged;
            UpdatePropertiesData = updatePropertiesData;
        }

        /// <summary>
        /// Adds the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        public override void Add(object param)
        {
        }

        /// <summary>
        /// Deletes the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void Delete(TripRowPalletModel model)
        {
        }

        /// <summary>
        /// Edits the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void Edit(TripRowPalletModel model)
        {
        }

        /// <summary>
        /// Builds the model for the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public override TripRowPalletModel ModelBuilder(TripRowPallet entity) => new TripRowPalletModel(entity);

        /// <summary>
        /// Called when validation tick elapsed.
        /// </summary>
        /// <returns>A task.</returns>
        public override Task OnValidationTickElapsed()
        {
            // On each validation tick, re-queries the two commands whose can-execute depends on
            // selection and check state, so their buttons follow the current list, then continues
            // with the base handling.
            SelectAllPalletsCommand.RaiseCanExecuteChanged();
            OpenPalletsCommand.RaiseCanExecuteChanged();
            return (base.OnValidationTickElapsed());
        }

        /// <summary>
        /// Determines whether this instance can open pallet.
        /// </summary>
        /// <returns>A value indicating whether can open pallet.</returns>
        private bool CanOpenPallet() => SelectedCollectionItem != null;

        /// <summary>
        /// Opens the pallet.
        /// </summary>
        public void OpenPallet()
        {
            // Needs a selected item, which CanOpenPallet ensures for the command; the pallet model
            // is built from the selected row's pallet, and the window title is passed as a
            // resource key.
            WindowsManager.OpenWindow(new ViewWindow(new PalletView(new PalletModel(SelectedCollectionItem.Model.Pallet))), "Pallets.PalletView.Title.Label");
        }

        /// <summary>
        /// Copies the ssccto clipboard.
        /// </summary>
        private void CopySsccToClipboard()
        {
            // Copies the SSCC of the selected row's pallet; with copy set to true the Windows
            // Forms overload keeps the data after the application exits, and it retries up to 10
            // times, 100 ms apart, if the clipboard is busy.
            System.Windows.Forms.Clipboard.SetDataObject(SelectedCollectionItem.Model.Pallet.Sscc, true, 10, 100);
        }

        /// <summary>
        /// Searches the pallet.
        /// </summary>
        public void SearchPallet()
        {
            // Nothing typed yet (null) or an empty string resets the state.
            if (string.IsNullOrEmpty(ScannedSscc))
            {
                MatchingPalletsType = 0;
                return;
            }
            // The input is normalized before matching: line breaks are removed and only the last
            // 18 characters are kept, so a 20-character scan of "00" followed by 18 digits becomes
            // just the 18 digits.
            var _scannedSscc = _formatSSCC(ScannedSscc);
            // Matching is by substring, so a partial SSCC can hit several pallets; the collection
            // is filled from non-deleted entities when it is first read.
            var matchingPallets = TripRowPalletCollectionItemViewModels.Where(x => x.Model.Entity.Pallet.Sscc.Contains(_scannedSscc)).Count();
            if (matchingPallets == 0)
            {
                // No pallet contains the text, which flags NoMatchingPallets and leaves the input
                // as it is.
                MatchingPalletsType = 1;
                return;
            }
            if (matchingPallets > 1)
            {
                // Several pallets contain the text, which flags ManyMatchingPallets and leaves the
                // input as it is.
                MatchingPalletsType = 2;
                return;
            }
            MatchingPalletsType = 3;
            // Exactly one match clears the input through the ScannedSscc setter, so the timer
            // restarts; its next tick finds an empty string and resets ScannedSsccState to 0.
            ScannedSscc = "";
        }

        /// <summary>
        /// True while at least one non-deleted item is unchecked; with an empty list, or with every
        /// item checked, the select-all command is disabled.
        /// </summary>
        public bool CanSelectAllPallets() => TripRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.IsDeleted == false && x.IsChecked == false);

        /// <summary>
        /// Selects all pallets.
        /// </summary>
        public void SelectAllPallets()
        {
            // Takes a snapshot with ToArray before changing any flags, and sets IsChecked directly
            // rather than through SelectedCollectionItem, whose setter would toggle instead of
            // set.
            TripRowPalletCollectionItemViewModel[] collectionItems = TripRowPalletCollectionItemViewModels.Where(x => x.IsChecked == false).ToArray();
            foreach(TripRowPalletCollectionItemViewModel collectionItem in collectionItems)
            {
                collectionItem.IsChecked = true;
            }
            // A single notification after the loop covers every item checked in it, and it is
            // raised even when no item changed.
            PalletSelectionChanged?.Invoke();
        }

        public int SetMatchingType()
        {
            // Null or empty input yields 0, the value that shows IsPalletsTypeVisible.
            if (ScannedSscc == "" || string.IsNullOrEmpty(ScannedSscc))
            {
                return 0;
            }
            else
            {
                // Counts non-deleted items whose pallet SSCC contains the raw ScannedSscc, without
                // the 18-character normalization that SearchPallet applies.
                int result = TripRowPalletCollectionItemViewModels.Where(each => each.Model.Entity.IsDeleted == false && each.Model.Entity.Pallet.Sscc.Contains(ScannedSscc)).Count();
                if (result == 0)
                {
                    // Maps the count to a return value: none gives 1, more than one gives 3 and
                    // exactly one gives 2, so a text found in two SSCCs returns 3.
                    return 1;
                }
                else if (result > 1)
                {
                    return 3;
                }
                else
                {
                    return 2;
                }

            }
        }

        private string _formatSSCC(string sscc)
        {
            // Splitting on both characters and joining with nothing removes every carriage return
            // and line feed anywhere in the text, so "123\r\n456" becomes "123456".
            sscc = string.Join("", sscc.Split('\r', '\n'));

            // SSCC codes are 18 digits long, so a longer input keeps only its tail and a
            // 20-character scan loses its first two characters; shorter input is returned
            // unchanged.
            if (sscc.Length > 18)
            {
                return sscc.Substring(sscc.Length - 18); // shortens the string to the last 18 characters.
            }
            else
            {
                return sscc;
            }
        }

        public async Task OnScannedSsccToAdd()
        {
            // Normalizes the text through RawMaterialUsagesViewModel.FormatSSCC and writes it back
            // through the setter, which restarts the timer and sets ScannedSsccState to 1.
            ScannedSscc = RawMaterialUsagesViewModel.FormatSSCC(ScannedSscc);

            MatchingPalletsType = SetMatchingType();
            // SetMatchingType returns 2 for exactly one matching pallet, and only that result
            // clears the input; every other result keeps the text.
            if (MatchingPalletsType == 2)
            {
                ScannedSscc = string.Empty;
                return;
            }

            return;
        }

        /// <summary>
        /// Called when to retrieve sscc information elapsed.
        /// </summary>
        public void OnSsccTimerEvent(Object source, EventArgs e)
        {
            // OnScannedSscc contains no await, so its whole body runs before this handler returns;
            // because it is an async method, any exception it throws is stored in the discarded
            // Task rather than raised here.
            OnScannedSscc();
        }

        /// <summary>
        /// Called when a sscc is scanned.
        /// </summary>
        /// <returns>A task.</returns>
        public async Task OnScannedSscc()
        {
            // Compares the backing field with the empty string, so after a clear the timer is
            // stopped and the state is reset to 0; a new lookup needs a new value set through the
            // property.
            if (_scannedSscc == string.Empty)
            {
                ScannedSsccState = 0;
                SsccTimer.Stop();
                return;
            }
            // Counts pallets whose SSCC contains the raw text, without the normalization that
            // SearchPallet applies.
            switch (TripRowPalletCollectionItemViewModels.Count(x => x.Model.Pallet.Sscc.Contains(_scannedSscc)))
            {
                case 0:
                    // Display no pallet match
                    ScannedSsccState = 2;
                    break;
                case 1:
                    // Select it
                    SelectedCollectionItem = TripRowPalletCollectionItemViewModels.First(x => x.Model.Pallet.Sscc.Contains(_scannedSscc));
                    ScannedSsccState = 4;
                    break;
                default:
                    // Display many pallets match
                    ScannedSsccState = 3;
                    break;
            }
            // Clears the backing field rather than the property, so the timer is not restarted;
            // the explicit notification tells bindings that the value changed.
            _scannedSscc = string.Empty;
            NotifyPropertyChanged(nameof(ScannedSscc));
            // The Windows Forms timer repeats until stopped, so stopping it here prevents another
            // tick for the cleared value.
            SsccTimer.Stop();
        }

        private bool CanSplitPallet(TripRowPalletModel tripRowPalletModel)
        {
            // The row parameter is not read; splitting is allowed for every row whenever the
            // application setting Trips.CanSplitPallets is true.
            return AppSettings.GetValue<bool>("Trips.CanSplitPallets");
        }

        public async Task SplitPallet(TripRowPalletModel tripRowPalletModel)
        {
            // A fresh context on the selected connection has no tracked entities, so the checks
            // below read the current database values rather than entities held by the view model's
            // DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                int palletId = tripRowPalletModel.Pallet.Id;
                // FirstAsync throws InvalidOperationException if the pallet no longer exists.
                Pallet savedPallet = await dbContext.Pallets.Where(x => x.Id == palletId).FirstAsync();
                // A pallet counts as loaded elsewhere when another non-deleted trip row pallet,
                // not this one, references it on a trip row that is still open.
                bool hasBeenLoaded = await dbContext.TripRowPallets.Where(x => x.PalletId == palletId && x.IsDeleted == false && x.Id != tripRowPalletModel.Entity.Id && x.TripRow.IsClosed == false).AnyAsync();
                if (savedPallet.HasBeenDownloaded || hasBeenLoaded)
                {
                    // Such a pallet is not split: its item is unchecked, removed from the list,
                    // listeners are told the selection changed, and an error notification is
                    // shown.
                    TripRowPalletCollectionItemViewModel tmpCollectionItem = TripRowPalletCollectionItemViewModels.First(x => x.Model.Pallet.Id == palletId);
                    if (tmpCollectionItem.IsChecked)
                    {
                        tmpCollectionItem.IsChecked = false;
                    }
                    int index = TripRowPalletCollectionItemViewModels.IndexOf(tmpCollectionItem);
                    TripRowPalletCollectionItemViewModels.Remove(tmpCollectionItem);
                    PalletSelectionChanged?.Invoke();
                    NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.Entities_RowMaterialUsage_Properties_PalletUnloaded_Label, Notification.Wpf.NotificationType.Error);
                    return;
                }
                // Both the work and the commit of _manageSplit happen in this fresh context; it
                // returns whether the split was saved, together with the resulting pallets.
                var (successful, outPallets) = await _manageSplit(dbContext, tripRowPalletModel, TripRow.Id);
                if (successful)
                {
                    // The original item is unchecked before removal so it no longer counts as
                    // selected, and it is then replaced by one new item per output pallet.
                    TripRowPalletCollectionItemViewModel tmpCollectionItem = TripRowPalletCollectionItemViewModels.First(x => x.Model.Pallet.Id == palletId);
                    if (tmpCollectionItem.IsChecked)
                    {
                        tmpCollectionItem.IsChecked = false;
                    }
                    int index = TripRowPalletCollectionItemViewModels.IndexOf(tmpCollectionItem);
                    TripRowPalletCollectionItemViewModels.Remove(tmpCollectionItem);
                    PalletSelectionChanged?.Invoke();
                    // Each new row entity copies only the pallet id and quantity of an output
                    // pallet, and its item is appended at the end of the list rather than at the
                    // removed item's position.
                    foreach (Pallet db in outPallets)
                    {
                        TripRowPallet newEntity = new TripRowPallet();
                        newEntity.PalletId = db.Id;
                        newEntity.Quantity = db.Quantity;
                        TripRowPalletModel newModel = new TripRowPalletModel(newEntity);
                        TripRowPalletCollectionItemViewModels.Add(new TripRowPalletCollectionItemViewModel(newModel, Window, DbContext, this, UpdatePropertiesData));
                    }
                }
            }
        }


        private async Task<(bool successful, List<Pallet> outPallets)> _manageSplit(ErpDatabaseContainer dbContext, TripRowPalletModel tripRowPalletModel, int tripRowId)
        {
            int palletId = tripRowPalletModel.Pallet.Id;
            // Obtains the quantities to split into; an empty list skips all database work and
            // falls through to return false with an empty list.
            List<decimal> quantities = await TransformationProductTransactionPalletUnloadViewModel.GetSplitQuantitiesFromPallet(palletId, Window);

            if(quantities.Any())
            {
                // Reset dbContext to avoid to use the wrong time line
                using(ErpDatabaseContainer tmpDbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Re-reads the pallet in a separate short-lived context just before
                    // committing, so that a download or a loading on another trip row since
                    // SplitPallet's own check is caught.
                    Pallet tmpPallet = await tmpDbContext.Pallets.Where(x => x.Id == palletId)
                                                                  .Include(x => x.Product.ProductGroup.Material)
                                                                  .Include(x => x.DepositLocation)
                                                                  .FirstAsync();
                    bool hasBeenLoaded = await tmpDbContext.TripRowPallets.Where(x => x.PalletId == palletId && x.IsDeleted == false && x.Id != tripRowPalletModel.Entity.Id && x.TripRow.IsClosed == false).AnyAsync();
                    if(tmpPallet.HasBeenDownloaded || hasBeenLoaded)
                    {
                        // Same rejection as in SplitPallet: the item is removed, listeners are
                        // notified and an error is shown, and the caller receives false.
                        TripRowPalletCollectionItemViewModel tmpCollectionItem = TripRowPalletCollectionItemViewModels.First(x => x.Model.Pallet.Id == palletId);
                        if(tmpCollectionItem.IsChecked)
                        {
                            tmpCollectionItem.IsChecked = false;
                        }
                        int index = TripRowPalletCollectionItemViewModels.IndexOf(tmpCollectionItem);
                        TripRowPalletCollectionItemViewModels.Remove(tmpCollectionItem);
                        PalletSelectionChanged?.Invoke();
                        NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, Resources.Entities_RowMaterialUsage_Properties_PalletUnloaded_Label, Notification.Wpf.NotificationType.Error);
                        return (false, new List<Pallet>());
                    }
                }

                // From here on the work happens in the caller's context; the material include
                // serves the product type check below, and the deposit location include serves the
                // lookup of the product transaction.
                Pallet pallet = await dbContext.Pallets.Where(x => x.Id == palletId)
                                                       .Include(x => x.Product.ProductGroup.Material)
                                                       .Include(x => x.DepositLocation)
                                                       .FirstAsync();
                // Adds a new product transaction row on every call, creating the transaction
                // itself when none matches.
                int productTransactionRowId = await _getProductTransactionRowId(dbContext, pallet, tripRowId);
                ProductTransactionRow productTransactionRow = await dbContext.ProductTransactionRows
                                                                              .Where(x => x.Id == productTransactionRowId)
                                                                              .Include(x => x.ProductTransactionRowPallets)
                                                                              .FirstAsync();
                ProductTransactionRow transactionRow = productTransactionRow;
                // The input row pallet carries the total of the requested quantities, so
                // quantities 40 and 60 give 100, and it references the transaction row loaded
                // above.
                List<ProductTransactionRowPallet> outPallets = DynaTransformationProductTransactionRowPalletModel.Split(
                    new ProductTransactionRowPallet()
                    {
                        Pallet = pallet,
                        Quantity = quantities.Sum(),
                        ProductTransactionRow = transactionRow
                    }, transactionRow, quantities, dbContext: dbContext);
                // The original pallet is marked downloaded and linked to the outbound row. The
                // first save gives newly added entities their database ids, and the loop below
                // builds SSCCs from those ids, so it must follow this save.
                pallet.HasBeenDownloaded = true;
                pallet.OutboundProductTransactionRowId = productTransactionRowId;
                int result = dbContext.SaveChanges();
                Pallet newPallet = outPallets.First().Pallet;
                var insertedPalletIds = new System.Collections.Generic.List<int>();
                // Only non-deleted children with an empty SSCC are filled, so children whose SSCC
                // is null are not matched; their ids are kept for the sync log.
                foreach (var db in pallet.ChildrenPallets.Where(x => x.IsDeleted == false && x.Sscc == string.Empty))
                {
                    insertedPalletIds.Add(db.Id);
                    // Paper roll children reuse the parent's SSCC as both SSCC and barcode, while
                    // children of other products get a new SSCC built from their own id.
                    if (pallet.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
                    {
                        db.Sscc = db.Barcode = pallet.Sscc;
                    }
                    else
                    {
                        db.Sscc = db.Barcode = Utility.BuildSscc(db.Id);
                    }
                }

                result = dbContext.SaveChanges();
                // The second save stores the new codes; unless it returns -1, a sync log entry is
                // written for each child that received a code, and the output pallets are
                // returned.
                if(result != -1)
                {
                    foreach(var insertedPalletId in insertedPalletIds)
                    {
                        SyncDataLog.Write(dbContext, DrDataTransferClass.PALLET_, insertedPalletId);
                    }
                    return (true, outPallets.Select(x => x.Pallet).ToList());
                } 
            }
            return (false, new List<Pallet>());
        }

        private async Task<int> _getProductTransactionRowId(ErpDatabaseContainer dbContext, Pallet pallet, int tripRowId)
        {
            // The document number of the trip identifies the production transaction to reuse;
            // FirstAsync throws if the trip row does not exist.
            string documentNumber = await dbContext.TripRows
                                                   .Where(x => x.Id == tripRowId)
                                                   .Select(x => x.Trip.DocumentNumber)
                                                   .FirstAsync();

            int transactionTypeId = await global::DynaConnect.DrCorr.Out.Processors.PalletStatus.PalletStatusFunctions.GetProductionTransactionTypeId(dbContext);
            DateTime today = DateTime.Today;
            // Reuses a transaction with the same document number and production type, in the
            // pallet's deposit and dated today; TruncateTime compares dates on the database side,
            // so any time of day matches.
            ProductTransaction productTransaction = await dbContext.ProductTransactions
                                                                   .Where(x => x.DocumentNumber == documentNumber
                                                                            && x.TransactionTypeId == transactionTypeId
                                                                            && pallet.DepositLocation.DepositId == x.DepositId
                                                                            && DbFunctions.TruncateTime(x.DocumentDate) == DbFunctions.TruncateTime(today)
                                                                           ).FirstOrDefaultAsync();
            if(productTransaction == null)
            {
                // When none is found, a new transaction is created with state id 14 and the manual
                // production machine, and it is saved at once so that its Id is available for the
                // row.
                productTransaction = new ProductTransaction()
                {
                    TransactionTypeId = transactionTypeId,
                    DocumentNumber = documentNumber,
                    DocumentDate = today,
                    StateId = 14,
                    DepositId = pallet.DepositLocation.DepositId,
                    MachineId = GhostProductionUtils.ManualProductionMachineId
                };
                dbContext.ProductTransactions.Add(productTransaction);
                await dbContext.SaveChangesAsync();
            }

            // A new row is added on every call, even when the transaction is reused; it copies the
            // product's descriptive data, stores the pallet SSCC in Description3, starts with zero
            // quantities and turns missing dimensions and grammage into 0.
            ProductTransactionRow productTransactionRow = new ProductTransactionRow()
            {
                ProductTransactionId = productTransaction.Id,
                ProductionOrderRowId = pallet.ProductionOrderRowId,
                RowNumber = 0,
                ProductId = pallet.ProductId,
                ProductCategoryId = pallet.Product.ProductCategoryId,
                Description1 = pallet.Product.Description1,
                Description2 = pallet.Product.Description2,
                Description3 = pallet.Sscc,
                Dimension1 = pallet.Product.Dimension1.GetValueOrDefault(),
                Dimension2 = pallet.Product.Dimension2.GetValueOrDefault(),
                Dimension3 = pallet.Product.Dimension3.GetValueOrDefault(),
                CertificationId = pallet.Product.CertificationId,
                Grammage = pallet.Product.Grammage.GetValueOrDefault(),
                MainQuantity = 0,
                MainMeasureUnitId = pallet.Product.MainMeasureUnitId,
                AlternativeQuantity = 0,
                AlternativeMeasureUnitId = pallet.Product.AlternativeMeasureUnitId,
                UdcNumber = 0
            };
            dbContext.ProductTransactionRows.Add(productTransactionRow);
            // Saving here assigns the row Id that the caller uses to load the row and to link the
            // pallet.
            await dbContext.SaveChangesAsync();
            return productTransactionRow.Id;
        }

        /// <summary>
        /// Set on the first pass through Dispose, so the release body below runs only once.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, on every call, before this class checks its own
            // flag.
            base.Dispose(disposing);
            // only if is not disposed already
            if (!disposedValue)
            {
                // Only an explicit dispose drops the references to commands, selection, timer,
                // callbacks and the item collection; a later read of a lazily created command or
                // of the collection builds a new one.
                if (disposing)
                {
                    _copySsccToClipboardCommand = null;
                    _searchPalletCommand = null;
                    _selectAllPalletsCommand = null;
                    _openPalletsCommand = null;
                    _temporarySelectedCollectionItem = null;
                    _selectedCollectionItem = null;
                    _ssccTimer = null;
                    PalletSelectionChanged = null;
                    UpdatePropertiesData = null;
                    _tripRowPalletCollectionItemViewModels = null;
                }

                disposedValue = true;
            }
        }
    }
}

#pragma warning restore 1591
