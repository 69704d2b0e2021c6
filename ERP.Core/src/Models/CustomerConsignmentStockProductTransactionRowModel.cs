/*
 * One consignment transaction row with its own invoiced and to-invoice quantities. Quantity edits
 * are capped at what the row has left open. Every change to the quantity or the check state runs
 * CallBack, which lets an owner recompute totals, and then raises change notifications for
 * dependent properties.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CustomerConsignmentStockProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Properties

        private decimal _invoicedQuantity;
        /// <summary>
        /// Held on the model, not read from the entity; changing it does not adjust an already
        /// chosen ToInvoiceQuantity.
        /// </summary>
        public decimal InvoicedQuantity
        {
            get => _invoicedQuantity;
            set
            {
                _invoicedQuantity = value;
                NotifyPropertyChanged(nameof(InvoicedQuantity));
            }
        }

        private decimal _toInvoiceQuantity;
        public decimal ToInvoiceQuantity
        {
            get => _toInvoiceQuantity;
            set
            {
                // Same cap as the product level but without rounding; for example main 5, invoiced
                // 2 and a request of 4 stores 3.
                if (value < Entity.MainQuantity - InvoicedQuantity)
                {
                    _toInvoiceQuantity = value;
                }
                else
                {
                    _toInvoiceQuantity = Entity.MainQuantity - InvoicedQuantity;
                }

                _isChecked = _toInvoiceQuantity > 0;
                // Runs before the notifications so an owner's totals are updated by the time
                // bindings refresh; a row with no CallBack skips it.
                CallBack?.Invoke();
                NotifyPropertyChanged(nameof(ToInvoiceQuantity));
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(IsQuantityFullyEvaded));
                NotifyPropertyChanged(nameof(IsQuantityPartiallyEvaded));
            }
        }


        public bool IsQuantityFullyEvaded
        {
            // Exact equality, so a row with nothing open and nothing to invoice reads as fully
            // evaded.
            get => (Entity.MainQuantity - InvoicedQuantity) == ToInvoiceQuantity;
        }

        public bool IsQuantityPartiallyEvaded
        {
            get => !IsQuantityFullyEvaded && ToInvoiceQuantity > 0;
        }

        /// <summary>
        /// Public so the owning product model can set the flag directly without running the setter
        /// and its CallBack.
        /// </summary>
        public bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;

            set
            {
                // The setter works as a toggle: when the row is checked, any assignment unchecks
                // it and clears the quantity; when it is not checked, the value assigned is stored
                // and, if it is true, the full open quantity is selected.
                if (_isChecked)
                {
                    _isChecked = false;
                    _toInvoiceQuantity = 0;
                }
                else
                {
                    _isChecked = value;
                    // Writes the field directly, so the ToInvoiceQuantity cap is not applied; the
                    // full open quantity is taken as is.
                    _toInvoiceQuantity = value ? Entity.MainQuantity - InvoicedQuantity : 0;
                }

                CallBack?.Invoke();
                NotifyPropertyChanged(nameof(IsChecked));
                NotifyPropertyChanged(nameof(ToInvoiceQuantity));
                NotifyPropertyChanged(nameof(IsQuantityFullyEvaded));
            }
        }

        /// <summary>
        /// Public field that is invoked, when set, on every quantity or check change of this row.
        /// </summary>
        public Action CallBack;
        #endregion

        #region Constructors
        public CustomerConsignmentStockProductTransactionRowModel() : base()
        { }

        public CustomerConsignmentStockProductTransactionRowModel(int productTransactionRowId, ErpDatabaseContainer dbContext) : base(productTransactionRowId, dbContext)
        { }

        public CustomerConsignmentStockProductTransactionRowModel(int productTransactionRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(productTransactionRowId, dbContext, includes)
        { }

        public CustomerConsignmentStockProductTransactionRowModel(ProductTransactionRow entity = null) : base(entity ?? new ProductTransactionRow())
        { }
        #endregion


        public override ProductTransactionRow Save(ErpDatabaseContainer dbContext)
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

        public override ProductTransactionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            return null;
        }

        public override IEnumerable<ProductTransactionRow> GetEntities(Expression<Func<ProductTransactionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            return null;
        }
    }
}
