/*
 * Backs a confirmation dialog that lists transfer groups whose unit price can be carried over from
 * a production order row, each less a percentage decrement. Each TransferInheritPriceItem is built
 * from a set of transaction rows and starts its own database load. That load fills its display
 * fields and source unit price after the constructor has returned, and the bindings pick these up
 * through property-change notifications. The dialog view model holds the item list and the window
 * and dialog it is shown in. Its command reads a true or false answer, unchecks every item on
 * false, then hides the dialog.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using MahApps.Metro.Controls;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.Dialogs
{
    public class ConfirmTransferInheritPriceDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on first read, so every binding that reads the property gets the same command
        /// instance.
        /// </summary>
        private DelegateCommand _closeDialogAndSetResultCommand;

        public DelegateCommand CloseDialogAndSetResultCommand
        {
            get
            {
                if (_closeDialogAndSetResultCommand == null)
                {
                    _closeDialogAndSetResultCommand = new DelegateCommand(param => CloseDialogAndSetResult(param));
                }
                return _closeDialogAndSetResultCommand;
            }
        }

        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        /// <summary>
        /// The list reference from the constructor is stored as is, so unchecking items here
        /// changes the objects the caller passed in.
        /// </summary>
        public List<TransferInheritPriceItem> GroupItems { get; set; }

        public ConfirmTransferInheritPriceDialogViewModel(CustomDialog customDialog,
            List<TransferInheritPriceItem> groups, ErpDatabaseContainer dbContext, MetroWindow window) : base(
            true)
        {
            CustomDialog = customDialog;
            DbContext = dbContext;
            Window = window;
            this.GroupItems = groups;
        }

        private void CloseDialogAndSetResult(object result)
        {
            // The parameter's string form must parse as a boolean, such as "True" or "false", or
            // bool.Parse throws; a null parameter throws before parsing.
            bool changePriceViaFifo = bool.Parse(result.ToString());
            // A negative answer clears every item so that none stays selected, while a positive
            // answer leaves each item's current check state untouched.
            if (!changePriceViaFifo)
            {
                foreach (var group in GroupItems)
                {
                    group.IsChecked = false;
                }
            }
            // The returned task is not awaited, so the method returns while the dialog may still
            // be closing.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// One row of the dialog: a product, found by id or through a quality, moving from an
        /// unloading production order row to a loading row or to stock, with the source price and a
        /// decrement to apply.
        /// </summary>
        public class TransferInheritPriceItem : BaseViewModel
        {
            public int? ProductId { get; set; }
            public Quality Quality { get; set; }
            public List<ProductTransactionRow> ProductTransactionRows { get; set; }

            decimal _decrement;
            /// <summary>
            /// Taken as a percent of ValuePerUnit, so 10 means ten percent off; it also raises
            /// DecrementedValuePerUnit because that value is computed from it.
            /// </summary>
            public decimal Decrement {
                get => _decrement;
                set
                {
                    _decrement = value;
                    NotifyPropertyChanged("Decrement");
                    NotifyPropertyChanged("DecrementedValuePerUnit");
                }
            }

            /// <summary>
            /// Starts checked, so an item stays included unless it is unchecked or the dialog is
            /// answered with false.
            /// </summary>
            private bool _isChecked = true;
            public bool IsChecked
            {
                get => _isChecked;
                set
                {
                    _isChecked = value;
                    NotifyPropertyChanged("IsChecked");
                }
            }
            string _unloadProductionOrderRowFullNumber;
            public string UnloadProductionOrderRowFullNumber
            {
                get => _unloadProductionOrderRowFullNumber;
                set
                {
                    _unloadProductionOrderRowFullNumber = value;
                    NotifyPropertyChanged("UnloadProductionOrderRowFullNumber");
                }
            }
            string _loadProductionOrderRowFullNumber;
            public string LoadProductionOrderRowFullNumber
            {
                get => _loadProductionOrderRowFullNumber;
                set
                {
                    _loadProductionOrderRowFullNumber = value;
                    NotifyPropertyChanged("LoadProductionOrderRowFullNumber");
                }
            }
            string _productCode;
            public string ProductCode
            {
                get => _productCode;
                set
                {
                    _productCode = value;
                    NotifyPropertyChanged("ProductCode");
                }
            }
            string _productDescription1;
            public string ProductDescription1
            {
                get => _productDescription1;
                set
                {
                    _productDescription1 = value;
                    NotifyPropertyChanged("ProductDescription1");
                }
            }
            decimal _valuePerUnit;
            public decimal ValuePerUnit
            {
                get => _valuePerUnit;
                set
                {
                    _valuePerUnit = value;
                    NotifyPropertyChanged("ValuePerUnit");
                    NotifyPropertyChanged("DecrementedValuePerUnit");
                }
            }
            Currency _currency;
            public Currency Currency
            {
                get => _currency;
                set
                {
                    _currency = value;
                    NotifyPropertyChanged("Currency");
                    NotifyPropertyChanged("DecrementedValuePerUnit");
                }
            }

            string _measureUnitCode;
            public string MeasureUnitCode
            {
                get => _measureUnitCode;
                set
                {
                    _measureUnitCode = value;
                    NotifyPropertyChanged("MeasureUnitCode");
                }
            }

            int? _priceDecimalNumber;
            /// <summary>
            /// Computed on the first read and then cached, so Currency must already be set at that
            /// point. A later Currency change raises DecrementedValuePerUnit but does not recompute
            /// this count.
            /// </summary>
            public int PriceDecimalNumber
            {
                get
                {
                    if (!_priceDecimalNumber.HasValue)
                    {
                        _priceDecimalNumber = CurrencyModel.GetCurrencyDecimals(Currency.Id, ProductId);
                    }
                    return _priceDecimalNumber.Value;
                }
            }

            int _decimalNumbers;
            public int DecimalNumbers
            {
                get => _decimalNumbers;
                set
                {
                    _decimalNumbers = value;
                    NotifyPropertyChanged("DecimalNumbers");
                }
            }

            public decimal DecrementedValuePerUnit
            {
                get
                {
                    // Example: ValuePerUnit 200 with Decrement 15 gives 200 - 200 * 15 / 100 =
                    // 170.
                    var decrementedValuePerUnit = ValuePerUnit - ValuePerUnit * Decrement / 100;

                    // The setting is read again each time the getter runs, so a changed setting
                    // takes effect on the next read.
                    var pricemanagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                    if (pricemanagement == 0)
                    {
                        // Math.Round on a decimal rounds midpoints to even by default, so 2.125 at
                        // two decimals becomes 2.12.
                        return Math.Round(decrementedValuePerUnit, PriceDecimalNumber);
                    }
                    // Rounds the price per setting-sized batch and divides back. Example: 0.012345
                    // with setting 100 and two decimals gives 1.2345, then 1.23, then 0.0123.
                    return Math.Round(decrementedValuePerUnit * pricemanagement, PriceDecimalNumber) / pricemanagement;
                }
            }

            public TransferInheritPriceItem(List<ProductTransactionRow> productTransactionRows, int productId) :
                base(true)
            {
                ProductId = productId;
                this.ProductTransactionRows = productTransactionRows;
                // LoadGroupItems is async void, so the constructor returns before any field is
                // filled, and a failure in the load cannot be caught here.
                LoadGroupItems();
            }

            public TransferInheritPriceItem(List<ProductTransactionRow> productTransactionRows, Quality quality) : base(
                true)
            {
                this.Quality = quality;
                this.ProductTransactionRows = productTransactionRows;
                LoadGroupItems();
            }

            /// <summary>
            /// Grup itemını yükle.
            /// </summary>
            public async void LoadGroupItems()
            {
                // Opens its own short-lived context on the selected connection string instead of
                // sharing the dialog's context, and disposes it when the load ends.
                using (ErpDatabaseContainer dbContext =
                       new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)
                      )
                {
                    // The unloading side is the first row with a negative quantity and a
                    // production order row. First throws InvalidOperationException when there is
                    // no such row.
                    var unloadProductionOrderRowId =
                        ProductTransactionRows.Where(x => x.MainQuantity < 0 && x.ProductionOrderRowId.HasValue).Select(x => x.ProductionOrderRowId).First();
                    // Only the quality-based constructor leaves ProductId null; in that case the
                    // product is taken from the same unloading row.
                    var productId = ProductId ?? ProductTransactionRows.Where(x => x.MainQuantity < 0 && x.ProductionOrderRowId.HasValue).Select(x => x.ProductId)
                        .First();

                    // Finds a non-deleted row for that product and production order row with a
                    // non-zero price. The row must come from an inbound transaction with no
                    // subcontractor treatment or from a transformation with a negative quantity.
                    // FirstAsync throws when nothing matches, and with no ordering the database
                    // decides which match comes back.
                    var productTransactionRow = await dbContext.ProductTransactionRows.Where(x =>
                            x.ProductId == productId && x.ProductionOrderRowId ==
                            unloadProductionOrderRowId &&
                            (x.InvoiceValuePerUnit ?? x.ValuePerUnit) != null &&
                            (x.InvoiceValuePerUnit ?? x.ValuePerUnit) != 0 &&
                            ((x.ProductTransaction.TransactionType.TreatmentId ==
                                DynaTransactionTypeModel.InboundTreatmentId &&
                                x.ProductTransaction.TransactionType.SubcontractorTreatmentId == null) ||
                             (x.ProductTransaction.TransactionType.TreatmentId ==
                                DynaTransactionTypeModel.TransformationTreatmentId && x.MainQuantity < 0)) &&
                            x.IsDeleted == false)
                        .Include(x => x.MainMeasureUnit)
                        .Include(x => x.Product)
                        .Include(x => x.Product.ProductGroup)
                        .Include(x => x.ProductionOrderRow.Order)
                        .Include(x=>x.ProductTransaction.Currency)
                        .FirstAsync();
                    // The loading side is the first row with a positive quantity and a production
                    // order row; First throws when none exists.
                    var loadProductionOrderRowId = ProductTransactionRows
                        .Where(x => x.MainQuantity > 0 && x.ProductionOrderRowId.HasValue)
                        .Select(x => x.ProductionOrderRowId).First();
                    // FirstOrDefaultAsync yields null when no production order row has that id.
                    var productionOrderRow = await dbContext.ProductionOrderRows.Where(x =>
                        x.Id == loadProductionOrderRowId).Include(x=>x.Order).FirstOrDefaultAsync();
                    // Row numbers are shown one-based with two digits, so document A and RowNumber
                    // 0 give "A.01".
                    UnloadProductionOrderRowFullNumber = productTransactionRow.ProductionOrderRow.Order.DocumentNumber +
                                                         "." + (productTransactionRow.ProductionOrderRow.RowNumber + 1).ToString("00");
                    // A zero id shows the stock label in place of a row number.
                    LoadProductionOrderRowFullNumber = !MathExtensions.IsNullOrZero(loadProductionOrderRowId)
                        ? productionOrderRow.Order.DocumentNumber + "." + (productionOrderRow.RowNumber + 1).ToString("00")
                        : Resources.ComboBoxes_ProductGroupTreatments_Items_Stock;
                    ProductCode = productTransactionRow.Product.Code;
                    ProductDescription1 = productTransactionRow.Product.Description1;
                    // A transaction with no currency falls back to the default currency. Setting
                    // it raises DecrementedValuePerUnit, whose read of PriceDecimalNumber needs a
                    // non-null Currency.
                    Currency = productTransactionRow.ProductTransaction.Currency ?? CurrencyModel.DefaultCurrency;
                    MeasureUnitCode = productTransactionRow.MainMeasureUnit.Code;
                    DecimalNumbers = productTransactionRow.Product.ProductGroup.DecimalsNumber;
                    // Uses the same invoice-over-value precedence as the query filter, which has
                    // already ruled out null and zero, so the final 0 is not reached for the
                    // matched row.
                    ValuePerUnit = productTransactionRow.InvoiceValuePerUnit ?? productTransactionRow.ValuePerUnit ?? 0;

                }
            }
        }
    }
}
