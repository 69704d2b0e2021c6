/*
 * Aggregates a product's consignment transaction rows so that a quantity to invoice can be chosen
 * either for the whole product or row by row. Open, invoiced and to-invoice totals are summed from
 * ProductTransactionRows. Setting ToInvoiceQuantity spreads the amount over the rows in list
 * order. RecalcToInvoiceQuantity does the reverse and rebuilds the total from the rows. The
 * _canCallBack flag keeps these two directions from feeding into each other while the spreading
 * loop runs.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.ViewModels;

namespace ERP.Core.Models
{
    public class CustomerConsignmentStockModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        #region Properties
        /// <summary>
        /// With no rows the sum is 0, so a new model has no open quantity and every to-invoice
        /// request is capped to 0.
        /// </summary>
        public decimal MainQuantity => ProductTransactionRows.Select(x => x.Entity.MainQuantity).DefaultIfEmpty(0).Sum();

        public decimal InvoicedQuantity => ProductTransactionRows.Select(x => x.InvoicedQuantity).DefaultIfEmpty(0).Sum();

        /// <summary>
        /// Cleared while ToInvoiceQuantity pushes values down to the rows, so
        /// RecalcToInvoiceQuantity returns early if a row's change leads back into it mid-loop.
        /// </summary>
        private decimal _toInvoiceQuantity;
        private bool _canCallBack = true;
        public decimal ToInvoiceQuantity
        {
            get => _toInvoiceQuantity;

            set
            {
                // The request is capped at the open quantity, and only the capped value is rounded
                // to the product group's decimals; for example main 10, invoiced 4 and a request
                // of 8 stores 6.
                if (value < MainQuantity - InvoicedQuantity)
                {
                    _toInvoiceQuantity = value;
                }
                else
                {
                    _toInvoiceQuantity = Math.Round(MainQuantity - InvoicedQuantity, Entity.ProductGroup.DecimalsNumber); 
                }
                // Row setters may call back into RecalcToInvoiceQuantity; without this flag each
                // row would overwrite the total with a partial sum before the loop ends.
                _canCallBack = false;
                _isChecked = _toInvoiceQuantity > 0;

                // Greedy split in list order: each row caps the remainder at its own open quantity
                // and passes the rest on; for rows open 3 and 5 and a total of 6, the first gets 3
                // and the second 3.
                var val = _toInvoiceQuantity;
                foreach (var ptr in ProductTransactionRows)
                {
                    ptr.ToInvoiceQuantity = val;
                    val -= ptr.ToInvoiceQuantity;
                    ptr._isChecked = ptr.ToInvoiceQuantity > 0;
                    ptr.NotifyPropertyChanged(nameof(IsQuantityPartiallyEvaded));
                    ptr.NotifyPropertyChanged(nameof(IsQuantityFullyEvaded));
                    ptr.NotifyPropertyChanged(nameof(IsChecked));
                }
                _canCallBack = true;

                NotifyPropertyChanged(nameof(ToInvoiceQuantity));
                NotifyPropertyChanged(nameof(IsQuantityPartiallyEvaded));
                NotifyPropertyChanged(nameof(IsQuantityFullyEvaded));
                NotifyPropertyChanged(nameof(IsChecked));

            }
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;

            set
            {
                // Toggle: when checked, any assignment unchecks and distributes 0 to the rows;
                // when unchecked, any assignment selects the full open quantity, and the
                // ToInvoiceQuantity setter then sets the flag from whether that quantity is above
                // 0.
                if (_isChecked)
                {
                    _isChecked = false;
                    ToInvoiceQuantity = 0;
                }
                else
                {
                    _isChecked = value;
                    ToInvoiceQuantity = MainQuantity - InvoicedQuantity;
                }
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(ToInvoiceQuantity));
                NotifyPropertyChanged(nameof(IsQuantityFullyEvaded));
            }
        }

        /// <summary>
        /// Rebuilds the total from the rows after a row-level edit; the sum is neither capped nor
        /// rounded here.
        /// </summary>
        public void RecalcToInvoiceQuantity()
        {
            if (!_canCallBack)
            {
                return;
            }

            _toInvoiceQuantity = ProductTransactionRows.Select(x => x.ToInvoiceQuantity).DefaultIfEmpty(0).Sum();
            // The checked flag is only ever raised here, so a zero sum leaves it as it was.
            if (_toInvoiceQuantity > 0)
            {
                _isChecked = true;
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(IsQuantityPartiallyEvaded));
                NotifyPropertyChanged(nameof(IsQuantityFullyEvaded));
            }
            NotifyPropertyChanged(nameof(ToInvoiceQuantity));
        }

        /// <summary>
        /// Exact decimal comparison, so nothing open and nothing to invoice also counts as fully
        /// evaded.
        /// </summary>
        public bool IsQuantityFullyEvaded
        {
            get => (MainQuantity - InvoicedQuantity) == ToInvoiceQuantity;
        }

        public bool IsQuantityPartiallyEvaded
        {
            get => !IsQuantityFullyEvaded && ToInvoiceQuantity > 0;
        }

        private List<CustomerConsignmentStockProductTransactionRowModel> _productTransactionRows;
        public List<CustomerConsignmentStockProductTransactionRowModel> ProductTransactionRows
        {
            get
            {
                // Created lazily so callers and the sums never see null.
                if (_productTransactionRows == null)
                {
                    _productTransactionRows = new List<CustomerConsignmentStockProductTransactionRowModel>();
                }
                return _productTransactionRows; 
            }
            set
            {
                _productTransactionRows = value;
                NotifyPropertyChanged(nameof(ProductTransactionRows));
            }
        }

        private CustomerConsignmentStockAddViewModel _sourceViewModel;
        public CustomerConsignmentStockAddViewModel SourceViewModel
        {
            get => _sourceViewModel;
            set
            {
                _sourceViewModel = value;
                NotifyPropertyChanged(nameof(SourceViewModel));
            }
        }

        /// <summary>
        /// Needs SourceViewModel to be set and matches on product Id against the view model's new
        /// movements.
        /// </summary>
        public bool IsUsed => SourceViewModel.NewMovements.Any(x => x.Entity.Id == Entity.Id);

        public string FirstCustomerReference
        {
            get
            {
                // Each read opens its own context and queries the database; the row returned is
                // whichever non-deleted reference the query yields first, as no order is given,
                // and an empty string means none exists.
                using(var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productCustomerReference = db.ProductCustomerReferences.FirstOrDefault(x => x.ProductId == Entity.Id && !x.IsDeleted);
                    if(productCustomerReference != null)
                    {
                        return productCustomerReference.Reference;
                    }
                    return string.Empty;
                }
            }
        }

        #endregion

        #region Constructors
        public CustomerConsignmentStockModel() : base()
        { }

        public CustomerConsignmentStockModel(int palletId, ErpDatabaseContainer dbContext) : base(palletId, dbContext)
        { }

        public CustomerConsignmentStockModel(int palletId, ErpDatabaseContainer dbContext, List<string> includes) : base(palletId, dbContext, includes)
        { }

        /// <summary>
        /// A null entity is replaced by a new Product, so Entity is never null after this
        /// constructor.
        /// </summary>
        public CustomerConsignmentStockModel(Product entity = null, CustomerConsignmentStockAddViewModel sourceViewModel = null) : base(entity ?? new Product())
        {
            SourceViewModel = sourceViewModel;
        }
        #endregion


        public override Product Save(ErpDatabaseContainer dbContext)
        {
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            return false;
        }

        public override Product GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            return null;
        }

        public override IEnumerable<Product> GetEntities(Expression<Func<Product, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            return null;
        }
    }
}
