/*
 * Wraps one order row for tray assembly with a quantity to take, a closed flag and a numeric type.
 * Setting SelectedQuantity checks it against the row's current stock, recomputes IsClosed and then
 * invokes the UpdateProperties callback. OrderRow and UpdateProperties must both be set before
 * that setter runs, or it throws.
 */
using ERP.Database.Views;
using System;

namespace ERP.Core.ViewModels.TrayAssemblyManager
{
    public class TrayAssemblyOrder: BaseViewItem
    {
        public bool IsClosed
        {
            get { return _isClosed; }
            set
            {
                _isClosed = value;
                NotifyPropertyChanged(nameof(IsClosed));
            }
        }


        private bool _isClosed = false;

        public decimal SelectedQuantity
        {
            get { return _selectedQuantity; }
            set
            {
                var prevValue = _selectedQuantity;
                _selectedQuantity = value;
                // A value above stock is rejected by restoring the previous one. With stock 10 and
                // 8 selected, setting 12 keeps 8, while setting 10 is accepted and makes IsClosed
                // true.
                if(_selectedQuantity > CurrentStock)
                {
                    _selectedQuantity = prevValue;
                }

                IsClosed = _selectedQuantity >= OrderRow.CurrentStock.GetValueOrDefault();

                UpdateProperties();
                NotifyPropertyChanged(nameof(SelectedQuantity));
            }
        }
        private decimal _selectedQuantity = 0;

        public LiteOrderRowItem OrderRow { get; set; }
        public DateTime? FirstInbound { get; set; } = null;
        public bool IsAdvanceInvoice { get; set; } = false;
        public decimal CurrentStock
        {
            get
            {
                return OrderRow.CurrentStock.GetValueOrDefault();
            }
        }

        public int OutboundCustomerId { get; set; } = 0;
        public int GenericCustomerId { get; set; }

        public bool IsCustomer
        { 
            get
            {
                return OrderRow.CustomerId == OutboundCustomerId;
            }
        }
        public bool IsCustomerAdvanceInvoice
        {
            get
            {
                return IsCustomer && IsAdvanceInvoice;
            }
        }
        public bool IsGeneric
        {
            get
            {
                return OrderRow.CustomerId == GenericCustomerId;
            }
        }
        public bool IsOtherCustomer
        {
            get
            {
                return !IsCustomer && !IsGeneric;
            }
        }

        public Action UpdateProperties { get; set; }

        /// <summary>
        /// The checks run in priority order. A row whose customer matches both OutboundCustomerId
        /// and GenericCustomerId counts as customer (2, or 1 with an advance invoice), and a row
        /// matching neither is 4.
        /// </summary>
        public int Type
        {
            get
            {
                if (IsCustomerAdvanceInvoice) return 1;
                if (IsCustomer) return 2;
                if (IsGeneric) return 3;
                if (IsOtherCustomer) return 4;
                else return 9999;
            }
        }
    }
}
