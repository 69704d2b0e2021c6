/*
 * Holds the criteria of the advance invoice list as nullable fields behind properties, and each
 * set raises a change notification with the property's name. The same instance is handed back
 * through FilterModel, typed as the domain filter interface.
 */
using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Criteria of the advance invoices' list of sales order rows: customer, product, advance
    /// invoice type and the date range.
    /// </summary>
    public class SalesOrderRowAdvanceInvoiceFilterModel : BaseFilterModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        private int? _customerId;
        private int? _productId;
        private int? _advanceInvoiceTypeId;
        private DateTime? _startDate;
        private DateTime? _endDate;

        /// <summary>
        /// Every setter assigns first and notifies after, so a listener that reads the property
        /// gets the new value. It notifies even when the value is unchanged.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? AdvanceInvoiceTypeId
        {
            get => _advanceInvoiceTypeId;
            set
            {
                _advanceInvoiceTypeId = value;
                NotifyPropertyChanged(nameof(AdvanceInvoiceTypeId));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// The filter model the list filters with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<SalesOrderRow, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// A null entity becomes a new SalesOrderRow, so the base always receives an entity, even
        /// when the caller passes none.
        /// </summary>
        public SalesOrderRowAdvanceInvoiceFilterModel(SalesOrderRow entity = null) : base(entity ?? new SalesOrderRow())
        {
        }
    }
}
