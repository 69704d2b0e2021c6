using ERP.Core.Interfaces;
using ERP.Core.Helpers;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using System;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain;
using System.Collections.ObjectModel;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Helpers;
using Notification.Wpf;
using System.Windows;
using Application = System.Windows.Application;
using System.Data.Entity;
using ERP.Domain.Components.NotificationAlert;
using Clipboard = System.Windows.Forms.Clipboard;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Interfaces.Models;
using ERP.Core.Models;
using ERP.Core.Components.ProductsValues;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Logic controller to operate the raw material usages details view
    /// </summary>
    public class RawMaterialUsageDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Field to invoke the <see cref="CopyToClipboardCommand"/>
        /// </summary>
        DelegateCommand _copyToClipboardCommand;
        /// <summary>
        /// Command to copy the <see cref="SelectedItem"/> SSCC (<see cref="Pallet.Sscc"/>)
        /// </summary>
        public DelegateCommand CopyToClipboardCommand
        {
            get
            {
                // The command can run only while a pallet is selected; CopyToClipboard reads
                // SelectedItem.Sscc without a null check.
                _copyToClipboardCommand ??= new DelegateCommand(param => CopyToClipboard(), param => CanCopyToClipboard());
                return _copyToClipboardCommand;
            }
        }
        /// <summary>
        /// Field to invoke the <see cref="ReloadPalletCommand"/>
        /// </summary>
        DelegateCommand _reloadPalletCommand;
        /// <summary>
        /// Command to reload a pallet deleting the reference to the work-in-progress originally clearing <see cref="Pallet.OutboundProductTransactionRowId"/>,
        /// increasing the usage <see cref="ProductTransactionRow.MainQuantity"/>
        /// and decreasing the number of pallets inside of the usage <see cref="ProductTransactionRow.UdcNumber"/>
        /// </summary>
        public DelegateCommand ReloadPalletCommand 
        {
            get 
            {
                _reloadPalletCommand ??= new DelegateCommand(param => ReloadPallet(), param => CanReloadPallet());
                return _reloadPalletCommand;
            }
        }
        /// <summary>
        /// Gets or sets the production order row id where the raw material usage is made of
        /// </summary>
        public int ProductionOrderRowId { get; set; }
        /// <summary>
        /// Gets or sets the product id
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// Field to store the <see cref="ScannedSscc"/>
        /// </summary>
        string _scannedSscc;
        /// <summary>
        /// Gets or sets the scanned SSCC (<see cref="Pallet.Sscc"/>), when value is changed, it sends it to the <see cref="ScanSscc(string)"/> to find a match and select the result
        /// </summary>
        public string ScannedSscc
        {
            get => _scannedSscc;
            set
            {
                _scannedSscc = value;
                // Clearing the field, which ScanSscc itself does after each scan, must not start
                // another scan.
                if (!string.IsNullOrEmpty(value)) //Checks if the value is not null or empty.
                {
                    // forces an async call so the dispatcher can perform its Wait operation and does not frozen the UI
                    _ = Task.Run(async () => { await ScanSscc(value); });
                }
                NotifyPropertyChanged(nameof(ScannedSscc));
            }
        }
        /// <summary>
        /// Field to store the value of <see cref="ScanResult"/>
        /// </summary>
        InnerEditableListScanResult? _scanResult;
        /// <summary>
        /// Gets or sets the scan result
        /// </summary>
        public InnerEditableListScanResult? ScanResult
        {
            get => _scanResult;
            // Scans run on a worker thread, so the write and the notification are moved to the UI
            // thread.
            set => Application.Current.Dispatcher.Invoke(() =>
            {
                _scanResult = value;
                NotifyPropertyChanged(nameof(ScanResult));
            });
        }
        /// <summary>
        /// Field to store the value of <see cref="SelectedItem"/>
        /// </summary>
        Pallet _selectedItem;
        /// <summary>
        /// Gets or sets the selected item in <see cref="Pallets"/>, when set reload pallet command can change its executable state
        /// </summary>
        public Pallet SelectedItem
        {
            get => _selectedItem;
            // TryParseScan sets this from a worker thread; Invoke keeps the change notification
            // and RaiseCanExecuteChanged on the UI thread.
            set => Application.Current.Dispatcher.Invoke(() =>
            {
                _selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedItem));
                // CanReloadPallet queries the database and refreshes IsPalletUnloadDateBlocked, so
                // it has to run again for each new selection.
                ReloadPalletCommand.RaiseCanExecuteChanged();
            });
        }
        /// <summary>
        /// Gets and sets the value of <see cref="Pallets"/>
        /// </summary>
        private ObservableCollection<Pallet> _pallets;

        public ObservableCollection<Pallet> Pallets
        {
            get
            {
                // The list is read once and cached; ReloadPallet keeps it in step by removing the
                // pallet it returns to stock.
                if (_pallets == null)
                {
                    using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    int suspendedInternalTransactionTypeId = ProductTransactionHelpers.RawMaterialUsagesSuspendedInternalTransactionTypeId;
                    int suspendedThirdPartyTransactionTypeCode = ProductTransactionHelpers.RawMaterialUsagesSuspendedThirdPartyTransactionTypeId;

                    // Only pallets linked to non-deleted usage rows of this product and production
                    // order row are loaded, and only from the two suspended usage transaction
                    // types, ordered by usage document date.
                    _pallets = new ObservableCollection<Pallet>(
                          dbContext.ProductTransactionRowPallets
                                .Where(x => x.ProductTransactionRowId != null
                                         && !x.IsDeleted
                                         && x.ProductTransactionRow.ProductId == ProductId
                                         && x.ProductTransactionRow.ProductionOrderRowId == ProductionOrderRowId
                                         && (x.ProductTransactionRow.ProductTransaction.TransactionTypeId == suspendedInternalTransactionTypeId
                                            || x.ProductTransactionRow.ProductTransaction.TransactionTypeId == suspendedThirdPartyTransactionTypeCode))
                                .Select(x => x.Pallet)
                                .Include(x => x.DepositLocation)
                                .Include(x => x.InboundProductTransactionRow.ProductTransaction)
                                .Include(x => x.OutboundProductTransactionRow.ProductTransaction)
                                .OrderBy(x => x.OutboundProductTransactionRow.ProductTransaction.DocumentDate).ToList());
                }
                return _pallets;
            }
        }
        /// <summary>
        /// Checks if product is a paper roll
        /// </summary>
        public bool IsPaperRoll
        {
            get
            {
                int paperRollId = ProductGroupProductTypes.PaperRoll;

                using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // First throws if ProductId matches no product.
                return dbContext.Products.Where(x => x.Id == ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).First() == paperRollId;
            }
        }
        /// <summary>
        /// Gets the number of pallets in <see cref="Pallets"/>
        /// </summary>
        public int PalletsNumber => Pallets.Count;

        private bool _isPalletUnloadDateBlocked;
        /// <summary>
        /// Gets or sets if the unload date of the selected pallett is blocked
        /// </summary>
        public bool IsPalletUnloadDateBlocked
        {
            get => _isPalletUnloadDateBlocked;
            set
            {
                _isPalletUnloadDateBlocked = value;
                NotifyPropertyChanged(nameof(IsPalletUnloadDateBlocked));
            }
        }

        /// <summary>
        /// Constructs a new view model
        /// </summary>
        /// <param name="productionOrderRowId">Production order row id</param>
        /// <param name="productId">Product id</param>
        public RawMaterialUsageDetailsViewModel(int productionOrderRowId, int productId) : base(true)
        {
            ProductionOrderRowId = productionOrderRowId;
            ProductId = productId;
        }

        /// <summary>
        /// Checks if <see cref="CopyToClipboard"/> can be executed, when <see cref="SelectedItem"/> is not null
        /// </summary>
        /// <returns></returns>
        private bool CanCopyToClipboard() => SelectedItem != null;
        /// <summary>
        /// Copies the SSCC, <see cref="SelectedItem.Sscc"/> to the clipboard
        /// </summary>
        public void CopyToClipboard() => Clipboard.SetDataObject(SelectedItem.Sscc, true, 10, 100);
        /// <summary>
        /// Checks if <see cref="ReloadPallet"/> can be executed, when <see cref="SelectedItem"/> is not null, and updates <see cref="IsPalletUnloadDateBlocked"/>
        /// </summary>
        /// <returns></returns>
        public bool CanReloadPallet() 
        {
            if(SelectedItem != null)
            {
                using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The date of the usage document the pallet was unloaded into decides whether the
                // pallet can still be returned; First throws if no non-deleted link row exists.
                DateTime documentDateTime =
                    dbContext.ProductTransactionRowPallets
                    .Where(x => x.PalletId == SelectedItem.Id
                             && x.ProductTransactionRowId == SelectedItem.OutboundProductTransactionRowId
                             && !x.IsDeleted)
                    .Select(x => x.ProductTransactionRow.ProductTransaction.DocumentDate)
                    .First();
                IsPalletUnloadDateBlocked = ProductsValues.IsDateBlocked(documentDateTime);
                // The command stays enabled even when the date is blocked, so ReloadPallet can
                // show the blocked-date alert.
                return true;
            }
            else
            {
                IsPalletUnloadDateBlocked = false;
                return false;
            }
        }
        /// <summary>
        /// Reloads the pallet deleting the reference to the work-in-progress originally clearing <see cref="Pallet.OutboundProductTransactionRowId"/>,
        /// increasing the usage <see cref="ProductTransactionRow.MainQuantity"/>
        /// and decreasing the number of pallets inside of the usage <see cref="ProductTransactionRow.UdcNumber"/>
        /// </summary>
        public void ReloadPallet() 
        {
            // The flag was set by the last CanReloadPallet call for the current selection.
            if (IsPalletUnloadDateBlocked)
            {
                NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, $"{App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.DateBlocked}")}", NotificationType.Error);
                return;
            }
            else
            {
                using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                Pallet pallet = dbContext.Pallets.First(x => x.Id == SelectedItem.Id);
                ProductTransactionRowPallet palletItem = dbContext.ProductTransactionRowPallets.First(x => x.PalletId == SelectedItem.Id
                             && x.ProductTransactionRowId == SelectedItem.OutboundProductTransactionRowId
                             && !x.IsDeleted);
                // The usage row is looked up before OutboundProductTransactionRowId is cleared two
                // lines below; after that the link is gone.
                ProductTransactionRow rawMaterialUsage = dbContext.ProductTransactionRows.First(x => x.Id == pallet.OutboundProductTransactionRowId);

                pallet.OutboundProductTransactionRowId = null;
                pallet.HasBeenDownloaded = false;

                dbContext.ProductTransactionRowPallets.Remove(palletItem);

                // Returning the pallet puts its quantity back on the usage row. For example, 120
                // plus a 30 pallet gives 150.
                rawMaterialUsage.MainQuantity += pallet.Quantity;

                // If the conversion fails, AlternativeQuantity keeps its old value while
                // MainQuantity has already changed.
                if(MeasureUnitsHelpers.TryConvert(rawMaterialUsage.ProductId, rawMaterialUsage.MainMeasureUnitId
                    , rawMaterialUsage.AlternativeMeasureUnitId, rawMaterialUsage.Dimension1
                    , rawMaterialUsage.Dimension2, rawMaterialUsage.Grammage.GetValueOrDefault(), rawMaterialUsage.MainQuantity, out decimal alternativeQuantity))
                {
                    // The product group's decimal count is used when a product id is set,
                    // otherwise 2. For example, 12.3456 rounded with 2 gives 12.35.
                    int decimalsNumber = ((int?)rawMaterialUsage.ProductId).IsNullOrZero() == false ? dbContext.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == rawMaterialUsage.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                    rawMaterialUsage.AlternativeQuantity = Math.Round(alternativeQuantity, decimalsNumber);
                }

                // The usage row now holds one pallet fewer.
                rawMaterialUsage.UdcNumber--;
                dbContext.SaveChanges();
            }

            // The cached list and the selection are updated only after the save. SelectedItem is
            // cleared last because Remove uses it.
            Pallets.Remove(SelectedItem);
            SelectedItem = null;
            NotifyPropertyChanged(nameof(PalletsNumber));
        }
        /// <summary>
        /// Parses a SSCC and tries to find a match, when found sets the <see cref="SelectedItem"/>
        /// </summary>
        /// <param name="sscc">SSCC value</param>
        /// <returns></returns>
        public async Task ScanSscc(string sscc)
        {
            using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            ScanResult = TryParseScan(sscc, dbContext);

            // The notification and the reset of the input field run on the UI thread. Clearing
            // ScannedSscc here does not start a new scan.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ScannedSscc = null;
                NotificationAlertManager.Send(ScanResult.Value.IsScanValid() ? App.Resources.GetByKey($"ComboBoxes.States.Items.{StatesComboBoxItems.Done}")
                    : App.Resources.GetByKey($"Entities.Default.Properties.{nameof(StateInformation.Error)}.Label")
                 , DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel.GetErrorResourceKey(ScanResult.Value), ScanResult.Value.IsScanValid() ? NotificationType.Success : NotificationType.Error);
            });
        }
        /// <summary>
        /// Parses a SSCC and tries to find a match
        /// </summary>
        /// <param name="sscc">SSCC value</param>
        /// <param name="dbContext">Database context</param>
        public InnerEditableListScanResult TryParseScan(string sscc, ErpDatabaseContainer dbContext)
        {
            sscc = RawMaterialUsagesViewModel.FormatSSCC(sscc);

            // The code is compared with both the SSCC and the external reference, and only against
            // the pallets already loaded for this usage.
            var result = Pallets.ToList().Where(x => x.Sscc == sscc || x.ExternalReference == sscc).ToList();

            // There's no pallet for the SSCC that has been read
            if (result.Count == 0)
            {
                // Prepare for next scan
                SelectedItem = null;
                return InnerEditableListScanResult.NotFound;
            }

            // Perfect match SSCC / Pallet
            if (result.Count == 1)
            {
                SelectedItem = result.First();
                return InnerEditableListScanResult.PerfectMatch;
            }

            // Multiple matches SSCC / Pallet
            if (result.Count > 1)
            {
                // Ignore pallets whose material remains in stock
                result = result.Where(x => !x.HasBeenDownloaded).ToList();

                // Exactly one element (pallet) left after removing the pallets that are still booked as stock
                // Pallets with the same SSCC number but the first one (only one) still available
                if (result.Count == 1)
                {
                    SelectedItem = result.First();
                    return InnerEditableListScanResult.Match;
                }

                // Multiple results remain.
                if (result.Count > 1)
                {
                    // A selection left from an earlier scan is cleared, so a code that cannot tell
                    // pallets apart never leaves an old pallet selected.
                    SelectedItem = null;
                    return InnerEditableListScanResult.MultipleResults;
                }
            }

            // Prepare for next scan
            return InnerEditableListScanResult.NotFound;
        }
    }
}
