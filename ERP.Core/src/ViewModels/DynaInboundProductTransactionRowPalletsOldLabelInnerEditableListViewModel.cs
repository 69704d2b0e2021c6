/*
 * Lists the pallets of an inbound transaction row and lets the user select them by checkbox, by
 * scanning an SSCC, or all at once; the list itself is read-only because Add, Delete and Edit
 * throw. Item view models are built from ModelsList, and every selection change calls the owner's
 * PalletSelectionChanged callback. A scan goes from the ScannedSscc setter to the UI thread, where
 * it is matched by _parseScan, the match is selected, LastScanResult is set and a notification is
 * sent. A recap groups the pallets by quantity. PalletRecapItems stays null until LoadPalletRecap
 * runs, and SelectAllPallets and UpdatePalletRecapItem iterate it, so the recap has to be loaded
 * before they are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Pallets;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using LinqKit;
using Notification.Wpf;
using WindowsManager = ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager;

namespace ERP.Core.ViewModels
{
    public class DynaInboundProductTransactionRowPalletsOldLabelInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaInboundProductTransactionRowPalletReturnModel, ProductTransactionRowPallet>
    {
        /// <summary>
        /// The collection, context and filter go to the base list. The row model and the callback
        /// are optional, but IsPaperRoll reads SourceModel.Entity, so it needs a row model.
        /// </summary>
        public DynaInboundProductTransactionRowPalletsOldLabelInnerEditableListViewModel(ObservableCollection<ProductTransactionRowPallet> fatherCollection, ErpDatabaseContainer dbContext, Func<ProductTransactionRowPallet, bool> defaultWhereExpression, DynaInboundProductTransactionRowReturnModel rowReturnModel = null, Action palletSelectionChanged = null)
            : base(fatherCollection, dbContext, defaultWhereExpression)
        {
            SourceModel = rowReturnModel;
            PalletSelectionChanged = palletSelectionChanged;
        }
        
        #region ICOMMANDS
        private DelegateCommand _openPalletCommand;
        public DelegateCommand OpenPalletCommand
        {
            get
            {
                // The parameter is cast with "as int?", so a parameter that is not an int becomes
                // null and OpenPallet returns without doing anything.
                return _openPalletCommand ?? (_openPalletCommand = new DelegateCommand(param => OpenPallet(param as int?)));
            }
        }

        private DelegateCommand _copyToClipboardCommand;
        public DelegateCommand CopyToClipboardCommand
        {
            get
            {
                // A parameter that is not a string becomes null, and CopyToClipboard ignores it.
                return _copyToClipboardCommand ?? (_copyToClipboardCommand = new DelegateCommand(param => CopyToClipboard(param as string)));
            }
        }

        private DelegateCommand _selectAllPalletsCommand;
        public DelegateCommand SelectAllPalletsCommand
        {
            get
            {
                // The command is enabled through CanSelectAllPallets. SelectAllPallets raises
                // RaiseCanExecuteChanged itself, so the button greys out once every pallet is
                // checked.
                return _selectAllPalletsCommand ?? (_selectAllPalletsCommand = new DelegateCommand(param => SelectAllPallets(), param => CanSelectAllPallets()));
            }
        }
        #endregion

        #region PROPERTIES
        private ObservableCollection<DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel> _itemViewModels;
        public ObservableCollection<DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel> ItemViewModels
        {
            // The collection is built once, on first read, from ModelsList and then kept; only
            // Dispose resets it. Each item gets the window, the context and this list as its
            // parent.
            get { return _itemViewModels ?? (_itemViewModels = new ObservableCollection<DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel>(ModelsList.Select(x => new DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel(x, Window, DbContext, this)))); }
        }

        private DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel _temporarySelectedCollectionItem;
        public DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel TemporarySelectedCollectionItem
        {
            get { return _temporarySelectedCollectionItem; }
            set
            {
                // A row with neither a loaded Pallet nor a PalletId (null or zero) cannot be
                // selected. The assignment is dropped and no change notification is raised.
                if (value != null && value.Model.Entity.Pallet == null && ((int?)value.Model.Entity.PalletId).IsNullOrZero()) return;

                // The value is forwarded to SelectedCollectionItem, whose setter toggles the row's
                // check.
                SelectedCollectionItem = value;
                NotifyPropertyChanged(nameof(TemporarySelectedCollectionItem));
            }
        }

        private DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel _selectedCollectionItem;
        public DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel SelectedCollectionItem
        {
            get { return _selectedCollectionItem; }
            set
            {
                _selectedCollectionItem = value;

                if (SelectedCollectionItem != null)
                {
                    // Every assignment flips the check, so selecting a row that is already checked
                    // unchecks it. For example, a checked row assigned again becomes unchecked.
                    SelectedCollectionItem.IsChecked =
                        !SelectedCollectionItem
                            .IsChecked; //Previene problemi di scorrimento del datagrid quando viene cliccato direttamente un elemento già checkato
                }

                // The callback runs after the toggle and before the property notification, so the
                // owner sees the new check state.
                if (PalletSelectionChanged != null) PalletSelectionChanged();

                NotifyPropertyChanged(nameof(SelectedCollectionItem));
            }
        }

        /// <summary>
        /// This field is set by the constructor and cleared in Dispose. It is raised on each
        /// selection, scan match and select-all.
        /// </summary>
        public Action PalletSelectionChanged;

        private InnerEditableListScanResult? _lastScanResult;
        public InnerEditableListScanResult? LastScanResult
        {
            get { return _lastScanResult; }
            set
            {
                // Dispatcher.Invoke runs synchronously on the UI thread. When it is called from
                // the scan handler, which already runs there, it executes inline.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _lastScanResult = value;
                    NotifyPropertyChanged(nameof(LastScanResult));
                });
            }
        }

        private string _scannedSscc;
        public string ScannedSscc
        {
            get => _scannedSscc;
            set
            {
                _scannedSscc = value;

                // Only non-empty input starts a scan. The clearing done inside the scan writes the
                // field directly, so it does not come back through this setter.
                if (!string.IsNullOrEmpty(_scannedSscc))
                {
                    // The value is copied into a local because the field is cleared inside the
                    // queued work before the scan is parsed.
                    var scannedSscc = _scannedSscc;
                    // The pool task immediately hands the work back to the UI thread. The work
                    // therefore runs after this setter has returned, and after the notification
                    // below has been sent with the raw value.
                    Task.Run((async () =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DynaInboundProductTransactionRowPalletReturnModel selectedItem;

                            var formattedSscc = RawMaterialUsagesViewModel.FormatSSCC(scannedSscc);
                            // The field is cleared and the change is notified so the input box
                            // empties and is ready for the next scan.
                            _scannedSscc = string.Empty;

                            NotifyPropertyChanged(nameof(ScannedSscc));

                            var parseScan = _parseScan(formattedSscc, out selectedItem);

                            // The match is found by model reference. Assigning it goes through the
                            // toggling setter, so scanning a pallet that is already checked
                            // unchecks it.
                            if (selectedItem != null)
                                SelectedCollectionItem = ItemViewModels.First(x => x.Model == selectedItem);

                            LastScanResult = parseScan.Key;

                            // The title depends on whether a pallet was selected. The message key
                            // comes from the scan result, and the alert type comes from the parse.
                            NotificationAlertManager.Send(
                                    selectedItem != null
                                        ? App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label")
                                        : App.Resources.GetByKey("Entities.Default.Properties.Error.Label"),
                                    DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel.GetErrorResourceKey(parseScan.Key),
                                    parseScan.Value, "");
                        });
                    }));
                }

                NotifyPropertyChanged(nameof(ScannedSscc));
            }
        }

        /// <summary>
        /// This public field is read by IsPaperRoll to find the row's product.
        /// </summary>
        public DynaInboundProductTransactionRowReturnModel SourceModel;

        private ObservableCollection<PalletRecapItem> _palletRecapItems;
        public ObservableCollection<PalletRecapItem> PalletRecapItems
        {
            get { return _palletRecapItems; }
        }

        /// <summary>
        /// The database is queried on every read. The value is true when the product type of the
        /// row's product, through its group and material, is PaperRoll.
        /// </summary>
        public bool IsPaperRoll => DbContext.Products
            .Where(x => x.Id == SourceModel.Entity.ProductId)
            .Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault() == ProductGroupProductTypes.PaperRoll;

        public bool HasPalletsBeenUsed
        {
            get
            {
                // Only rows that are not deleted and are already saved (Id not 0) count. Any one
                // with later movements makes this true.
                return ModelsList.Where(x =>
                    (!x.Entity.IsDeleted && x.Entity.Id != 0)).Any(x => x.HasLaterMovements);                    
            }
        }
        #endregion

        public void OpenPallet(int? palletId)
        {
            // A null or zero id is ignored.
            if (palletId.IsNullOrZero()) return;

            WindowsManager.OpenWindow(new ViewWindow(new PalletView(null, new PalletModel(palletId.Value, DbContext))), "Pallets.PalletView.Title.Label");
        }

        public void CopyToClipboard(string sscc)
        {
            if (string.IsNullOrEmpty(sscc)) return;

            // SetDataObject with copy set to true keeps the text after the application exits. It
            // retries up to 10 times with 100 ms between tries if the clipboard is busy.
            System.Windows.Forms.Clipboard.SetDataObject(sscc, true, 10, 100);
        }

        public bool CanSelectAllPallets()
        {
            // The command is enabled while at least one row that is not deleted is still
            // unchecked.
            return ItemViewModels.Any(x => !x.Model.Entity.IsDeleted && !x.IsChecked);
        }

        public void SelectAllPallets()
        {
            // IsChecked is set directly instead of going through SelectedCollectionItem. This
            // avoids the toggle and the per-row callbacks, and the callback runs once at the end.
            foreach (var pallet in ItemViewModels.Where(x => x.IsChecked == false))
            {
                pallet.IsChecked = true;
            }

            foreach (var item in PalletRecapItems)
            {
                // Each bucket's selected count is set to its total instead of being recounted,
                // because every row is now checked.
                item.SelectedUdc = item.Udc;
            }
            SelectAllPalletsCommand.RaiseCanExecuteChanged();
            PalletSelectionChanged?.Invoke();
        }

        /// <summary>
        /// Exact matches on SSCC or ExternalReference among rows that are not deleted are tried
        /// first, then substring matches. One candidate gives PerfectMatch, or HasLaterMovements if
        /// it has later movements. With several candidates, if exactly one has no later movements
        /// it gives Match. For example, a scan of "123" hitting two pallets where only one has no
        /// later movements selects that one. Two or more candidates without later movements give
        /// MultipleResults as a warning.
        /// </summary>
        private KeyValuePair<InnerEditableListScanResult, NotificationType> _parseScan(string sscc, out DynaInboundProductTransactionRowPalletReturnModel pallet)
        {
            List<DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel> currentPallets = ItemViewModels
                .Where(x => (x.Model.Pallet.Sscc == sscc || (x.Model.Pallet.ExternalReference != null && x.Model.Pallet.ExternalReference == sscc)) && !x.Model.Entity.IsDeleted).ToList();

            if (!currentPallets.Any())
            {
                // The substring fallback runs only when there is no exact hit, so a partial scan
                // can still find a pallet.
                currentPallets = ItemViewModels
                    .Where(x => (x.Model.Pallet.Sscc.Contains(sscc) || (x.Model.Pallet.ExternalReference != null && x.Model.Pallet.ExternalReference.Contains(sscc))) && !x.Model.Entity.IsDeleted).ToList();
            }

            if (!currentPallets.Any())
            {
                pallet = null;

                return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.NotFound, NotificationType.Error);
            }

            // A single candidate returns PerfectMatch even when it was found through the substring
            // fallback.
            if (currentPallets.Count == 1)
            {
                var model = currentPallets.First().Model;
                if (model.HasLaterMovements)
                {
                    pallet = null;

                    return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.HasLaterMovements, NotificationType.Error);
                }

                pallet = model;

                return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.PerfectMatch, NotificationType.Success);
            }

            if (currentPallets.Count > 1)
            {
                var palletsWithoutLaterMovements = currentPallets.Where(x => !x.Model.HasLaterMovements).ToList();
                if (palletsWithoutLaterMovements.Count == 1)
                {
                    pallet = palletsWithoutLaterMovements.First().Model;

                    return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.Match, NotificationType.Success);
                }

                if (palletsWithoutLaterMovements.Count > 1)
                {
                    pallet = null;

                    return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.MultipleResults, NotificationType.Warning);
                }
            }

            // This point is reached when there are several candidates and all of them have later
            // movements.
            pallet = null;

            return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.NotFound, NotificationType.Error);
        }

        public void LoadPalletRecap()
        {
            // The old collection is emptied before it is replaced, so views still bound to the old
            // instance show nothing stale.
            if (_palletRecapItems != null)
                _palletRecapItems.Clear();

            _palletRecapItems = null;

            _palletRecapItems = _getPalletRecapItems();

            NotifyPropertyChanged(nameof(PalletRecapItems));
        }

        /// <summary>
        /// If a bucket exists for this quantity, its selected count is recounted. Otherwise the
        /// quantity was folded into the bucket with no Quantity, which is recounted over every
        /// checked row whose nonzero quantity has no bucket of its own.
        /// </summary>
        public void UpdatePalletRecapItem(decimal palletQuantity)
        {
            if (PalletRecapItems.Any(x => x.Quantity == palletQuantity))
            {
                PalletRecapItems.Where(x => x.Quantity == palletQuantity).First().SelectedUdc =
                    ItemViewModels.Count(x => x.IsChecked && x.Model.Entity.Quantity == palletQuantity);
                return;
            }

            var quantities = PalletRecapItems.Where(x => x.Quantity.HasValue).Select(x => x.Quantity.Value).ToList();

            PalletRecapItems.Where(x => !x.Quantity.HasValue).First().SelectedUdc =
                ItemViewModels.Count(x => x.IsChecked && x.Model.Entity.Quantity != decimal.Zero && !quantities.Contains(x.Model.Entity.Quantity));
        }

        private ObservableCollection<PalletRecapItem> _getPalletRecapItems()
        {
            // Distinct nonzero quantities are grouped, with a count of checked rows and a count of
            // all rows for each. They are ordered by row count and then by quantity, both
            // descending. For example, 3 pallets of 500 and 1 of 800 give 500 (3) before 800 (1).
            var items = ItemViewModels.Select(x => x.Model.Entity.Quantity).Distinct().Where(x => x != decimal.Zero).Select(x => new
            {
                Quantity = x,
                SelectedUdc = ItemViewModels.Count(collectionItem => collectionItem.Model.Entity.Quantity == x && collectionItem.IsChecked),
                Udc = ItemViewModels.Count(collectionItem => collectionItem.Model.Entity.Quantity == x)
            })
            .OrderByDescending(x => x.Udc).ThenByDescending(x => x.Quantity).ToList();

             var selectedUdcSum = 0;
             var udcSum = 0;
             // Only the first six buckets are kept. Any others are summed into a single bucket
             // with no Quantity. For example, if the seventh and eighth buckets hold 3 and 2
             // pallets, they become one bucket of 5.
             if (items.Count() > 6)
            {
                 foreach (var item in items.Skip(6).ToList())
                 {
                     selectedUdcSum += item.SelectedUdc;
                     udcSum += item.Udc;
                     items.Remove(item);
                 }
             }
             var collectionItem = new ObservableCollection<PalletRecapItem>(items.Select(x =>
                 new PalletRecapItem(x.Quantity, x.SelectedUdc, x.Udc)).ToList());

             // The bucket with no Quantity is added only when the buckets that were cut held at
             // least one pallet.
             if (udcSum != 0)
                 collectionItem.Add(new PalletRecapItem(null, selectedUdcSum, udcSum));

             return collectionItem;
        }
        
        /// <summary>
        /// Rows come only from the father collection. This list does not add, delete or edit rows.
        /// </summary>
        public override void Add(object param)
        {
            throw new NotSupportedException();
        }

        public override void Delete(DynaInboundProductTransactionRowPalletReturnModel model)
        {
            throw new NotSupportedException();
        }

        public override void Edit(DynaInboundProductTransactionRowPalletReturnModel model)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Each entity is wrapped in its return model, and these models fill ModelsList.
        /// </summary>
        public override DynaInboundProductTransactionRowPalletReturnModel ModelBuilder(ProductTransactionRowPallet entity)
        {
            return new DynaInboundProductTransactionRowPalletReturnModel(entity);
        }

        #region Dispose
        private bool disposedValue;

        /// <summary>
        /// The base is disposed first. The flag makes a second call do nothing beyond the base. The
        /// selected item, every item view model and every recap item are disposed and their
        /// references are dropped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _openPalletCommand = null;
                    _copyToClipboardCommand = null;
                    _selectAllPalletsCommand = null;
                    if (_selectedCollectionItem != null)
                    {
                        SelectedCollectionItem.Dispose();
                        _selectedCollectionItem = null;
                    }

                    PalletSelectionChanged = null;

                    if (_itemViewModels != null)
                    {
                        foreach (var item in _itemViewModels)
                        {
                            item.Dispose();
                        }
                        _itemViewModels.Clear();
                        _itemViewModels = null;
                    }

                    if (_palletRecapItems != null)
                    {
                        foreach (var item in PalletRecapItems)
                        {
                            item.Dispose();
                        }
                        _palletRecapItems.Clear();
                        _palletRecapItems = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
