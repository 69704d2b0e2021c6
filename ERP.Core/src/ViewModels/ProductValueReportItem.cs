/*
 * View-model objects for a per-product valuation report. A header item holds a product's opening
 * stock and value and collects inner items, which are either end-of-month snapshots or single
 * stock movements; it derives its progress from how many of each have arrived against the expected
 * counts. Inner items are added through the WPF dispatcher so the bound collection changes on the
 * UI thread. Both item types raise change notifications through a shared base class that drops its
 * subscribers on disposal. An export wrapper carries either a header or a row.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Header row for one product: the opening Stock, StockValue and CostPerUnit are fixed by the
    /// constructor, while the Final* values and IsCorrect are assigned later and notify the view.
    /// </summary>
    public class ProductValueReportItem : BaseProductValueItem
    {

        private bool _isExpanded;
        private ObservableCollection<ProductValueReportInnerItem> _innerItems;
        private bool? _isCorrect;
        private decimal _finalStock;
        private decimal _finalStockValue;
        private decimal _finalCostPerUnit;

        /// <summary>
        /// True as soon as IsCorrect has any value, false included; IsCorrect's setter raises the
        /// change for this computed property.
        /// </summary>
        public bool Terminated => IsCorrect.HasValue;
        public int Months { get; set; }
        public int Movements { get; set; }

        /// <summary>
        /// Each expected month or movement is worth 100/(Months+Movements) percent, and the total
        /// is truncated to an int; with Months 3 and Movements 7, four inner items give 10 × 4 =
        /// 40. With three steps all done, 33.33… × 3 truncates to 99. A zero total throws
        /// DivideByZeroException.
        /// </summary>
        public int Progress => (int)((100 / ((decimal)Months + Movements)) * (ProcessedMonths + ProcessedMovements));
        /// <summary>
        /// This count and the next rescan InnerItems on every read; end-of-month items count as
        /// months, and every other item counts as a movement.
        /// </summary>
        public int ProcessedMonths { get => InnerItems.Where(x => x.IsEndOfMonth).Count(); }
        public int ProcessedMovements { get => InnerItems.Where(x => !x.IsEndOfMonth).Count(); }
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Created on first access and never replaced, so bindings keep the same collection
        /// instance.
        /// </summary>
        public ObservableCollection<ProductValueReportInnerItem> InnerItems
        {
            get
            {
                if (_innerItems == null) _innerItems = new ObservableCollection<ProductValueReportInnerItem>();
                return _innerItems;
            }
        }

        public bool? IsCorrect
        {
            get => _isCorrect; 
            set 
            { 
                _isCorrect = value; 
                NotifyPropertyChanged();
                NotifyPropertyChanged("Terminated");
            }
        }
        public decimal Stock { get; set; }
        public decimal StockValue { get; set; }
        public decimal CostPerUnit { get; set; }

        public decimal FinalStock { get => _finalStock; set {  _finalStock = value; NotifyPropertyChanged(); } }
        public decimal FinalStockValue { get => _finalStockValue; set { _finalStockValue = value; NotifyPropertyChanged(); } }
        public decimal FinalCostPerUnit { get => _finalCostPerUnit; set { _finalCostPerUnit = value; NotifyPropertyChanged(); } }
        public Product Product { get; set; }

        public ProductValueReportItem(Product product, int months, int movements, decimal stock, decimal stockValue)
        {
            Product = product;
            Months = months;
            Movements = movements;

            Stock = stock;
            StockValue = stockValue;
            // Average cost, for example 250 value over 10 units gives 25; zero stock yields 0
            // instead of dividing.
            CostPerUnit = Stock != 0 ? StockValue / Stock : 0;
        }

        public void AddInnerItem(ProductValueReportInnerItem productValueReportInnerItem)
        {
            // Invoke runs on the UI thread and blocks the caller until the add is done, so this
            // can be called from a worker thread. The three counters have no setters of their own,
            // so their changes are raised here.
            Application.Current.Dispatcher.Invoke(() =>
            {
                InnerItems.Add(productValueReportInnerItem);
                NotifyPropertyChanged("ProcessedMonths");
                NotifyPropertyChanged("ProcessedMovements");
                NotifyPropertyChanged("Progress");
            });
        }
    }

    /// <summary>
    /// Built by one of two constructors: the first makes an end-of-month snapshot with no
    /// transaction row, and the second makes a movement. The row-based properties return null for
    /// snapshots, so they never read the absent row.
    /// </summary>
    public class ProductValueReportInnerItem : BaseProductValueItem
    {
        private DelegateCommand _openProductTransactionCommand;

        public DelegateCommand OpenProductTransactionCommand
        {
            get
            {
                // Built once and reused on later reads.
                if (_openProductTransactionCommand == null)
                    _openProductTransactionCommand = new DelegateCommand((param) => OpenProductTransaction());

                return _openProductTransactionCommand;
            }
        }

        public decimal? ValuePerUnit
        {
            get
            {
                if (IsEndOfMonth) return null;

                // Uses the invoice price when it is set and non-zero per IsNullOrZero, and
                // otherwise falls back to the row's own value per unit.
                if (ProductTransactionRow.InvoiceValuePerUnit.IsNullOrZero())
                    return ProductTransactionRow.ValuePerUnit;
                else
                    return ProductTransactionRow.InvoiceValuePerUnit;
            }
        }

        public decimal? ExpensePerUnit
        {
            // A null Expense counts as 0; with Expense 12 and MainQuantity -4 the result is 12 / 4
            // = 3. The result is null on snapshots and when the quantity is zero.
            get
                => IsEndOfMonth || AbsoluteMainQuantity == 0 ? null : (Expense ?? 0) / AbsoluteMainQuantity;
        }
        public decimal? AbsoluteMainQuantity
        {
            get => IsEndOfMonth ? null : Math.Abs(ProductTransactionRow.MainQuantity);
        }
        public decimal? Amount
        {
            // Movement rows always get Value from their constructor, so .Value here has a value;
            // the rounding uses Math.Round's default midpoint rule.
            get => IsEndOfMonth ? null : Math.Round((Value - (Expense ?? 0)).Value,2);
        }
                
        public decimal? HeaderDiscount1
        {
            // A missing header discount on the transaction is shown as 0, while snapshots show
            // nothing.
            get => IsEndOfMonth ? null : ProductTransactionRow.ProductTransaction.Discount1 ?? 0;
        }

        public decimal? HeaderDiscount2
        {
            get => IsEndOfMonth ? null : ProductTransactionRow.ProductTransaction.Discount2 ?? 0;
        }
        public string ParsedFromDate
        {
            // Snapshots show the current culture's month name and year with the first letter
            // upper-cased; movements show day/month/year.
            get => IsEndOfMonth ? Char.ToUpper(Date.ToString("MMMM")[0]) + Date.ToString("MMMM yyyy").Substring(1) : Date.ToString("dd/MM/yyyy");
        }
        public bool IsEndOfMonth { get; set; }

        public bool IsLoad { get; set; }
        public decimal DecimalsNumber { get; set; }
        public decimal PriceDecimalsNumber { get; set; }
        public ProductTransactionRow ProductTransactionRow { get; set; }
        public DateTime Date { get; set; }
        public decimal CostPerUnit { get; set; }
        public decimal? Value { get; set; }
        public decimal? Expense { get; set; }
        public decimal Stock { get; set; }
        public decimal? StockValue { get; set; }

        public ProductValueReportInnerItem(Product product, DateTime date, decimal stock, decimal stockValue)
        {
            // Requires a product whose ProductGroup is loaded; the decimal settings are copied,
            // not followed later.
            DecimalsNumber = product.ProductGroup.DecimalsNumber;
            PriceDecimalsNumber = product.ProductGroup.PriceDecimalsNumber;

            Date = date;
            Stock = stock;
            StockValue = stockValue;
            // Snapshot cost per unit, with 0 for zero stock. Value, Expense and
            // ProductTransactionRow stay null here.
            CostPerUnit = Stock != 0 ? stockValue / Stock : 0;
            IsEndOfMonth = true;

        }

        public ProductValueReportInnerItem(Product product, ProductTransactionRow productTransactionRow, DateTime date, decimal value, decimal stock, decimal? stockValue, bool isLoad, decimal? expense = null)
        {
            DecimalsNumber = product.ProductGroup.DecimalsNumber;
            PriceDecimalsNumber = product.ProductGroup.PriceDecimalsNumber;

            ProductTransactionRow = productTransactionRow;
            Date = date;
            // Rounded to 2 places on entry; CostPerUnit is left at 0 for movement rows.
            Value = Math.Round(value, 2);
            Stock = stock;
            StockValue = stockValue;
            Expense = expense;
            IsLoad = isLoad;
        }

        public void OpenProductTransaction()
        {
            // Uses a short-lived context on the selected connection to reload the row with its
            // transaction and type. First throws if the row's Id is no longer found.
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductTransactionRow productTransactionRow = context.ProductTransactionRows.Include("ProductTransaction.TransactionType")
                    .First(x => x.Id == ProductTransactionRow.Id);

                // Chooses the edit window by the transaction type's treatment; a treatment other
                // than inbound, outbound or transformation opens nothing.
                if (productTransactionRow.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.InboundTreatmentId)
                {
                    DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(productTransactionRow.ProductTransactionId, true);
                }
                else if (productTransactionRow.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.OutboundTreatmentId)
                {
                    DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(new Models.DynaOutboundProductTransactionModel(productTransactionRow.ProductTransaction), true);
                }
                else if (productTransactionRow.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.TransformationTreatmentId)
                {
                    DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(new Models.DynaTransformationProductTransactionModel(productTransactionRow.ProductTransaction), null, true);
                }
            }
        }
    }

    /// <summary>
    /// Shared notification base: setters call NotifyPropertyChanged, and Dispose clears the event
    /// once.
    /// </summary>
    public class BaseProductValueItem : IDisposable, INotifyPropertyChangedExtension
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool disposedValue;

        public BaseProductValueItem() { }


        /// <summary>
        /// CallerMemberName supplies the calling property's name when no name is passed.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Virtual method to dispose of the entity
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Removing every handler lets subscribers no longer be referenced through this
                    // item; later notifications then reach no one.
                    PropertyChanged = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Export record filled by exactly one constructor, and IsFromHeader and IsFromRow report which
    /// kind it holds.
    /// </summary>
    public class ProductValueExport : BaseEntity
    {
        public bool IsFromHeader => ProductValueReportItem != null;
        public bool IsFromRow => ProductValueReportInnerItem != null;
        public ProductValueReportItem ProductValueReportItem { get; set; }
        public ProductValueReportInnerItem ProductValueReportInnerItem { get; set; }

        public ProductValueExport(ProductValueReportItem productValueReportItem)
        {
            ProductValueReportItem = productValueReportItem;
        }

        public ProductValueExport(ProductValueReportInnerItem productValueReportInnerItem)
        {
            ProductValueReportInnerItem = productValueReportInnerItem;
        }
    }
}
