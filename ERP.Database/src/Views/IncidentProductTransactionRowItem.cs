/*
 * Holds one flattened view row that links a product transaction to an incident. The row carries
 * document, product, measure-unit, deposit, order-reference and transaction-type data in a single
 * object. Every property only stores to or reads from its backing field, with no validation,
 * rounding or change notification. A bound UI therefore will not refresh when a value is
 * reassigned after binding. The row carries both the IncidentId key and the IncidentItem
 * reference, and nothing here keeps the two in step.
 */
using System;
using System.Runtime.CompilerServices;

namespace ERP.Database.Views
{
    /// <summary>
    /// Overrides the Id declared on BaseViewItem or one of its ancestors. Unlike InventoryReadItem,
    /// no setter in this class calls NotifyPropertyChanged.
    /// </summary>
    public class IncidentProductTransactionRowItem : BaseViewItem
    {
        /// <summary>
        /// Backs the overridden Id and is a separate field from _productTransactionId, so the row
        /// key is not derived from the transaction key.
        /// </summary>
        private int _id;
        private int _productTransactionId;
        private int _incidentId;
        private int _customerId;
        /// <summary>
        /// Only the supplier is nullable here. An unset customer, incident or product id reads as 0
        /// rather than null.
        /// </summary>
        private int? _supplierId;
        private int _productId;
        private string _documentNumber;
        /// <summary>
        /// Non-nullable, so an unset row reads DateTime.MinValue. _transportDateTime below uses
        /// null instead to mean no value.
        /// </summary>
        private DateTime _documentDate;
        private string _productGroupDescription;
        private string _productCode;
        private string _productCustomerReference;
        private string _productCategoryDescription;
        private string _description1;
        private string _description2;
        private string _description3;
        private string _mainMeasureUnit;
        /// <summary>
        /// Starts the main, alternative and invoice groups, each made of a unit, a quantity and a
        /// per-unit value. Main and alternative quantities default to 0, while the invoice quantity
        /// and all three per-unit values are nullable. For those, null separates "not supplied"
        /// from a real zero.
        /// </summary>
        private decimal _mainQuantity;
        private decimal? _valuePerUnit;
        private string _alternativeMeasureUnit;
        private decimal _alternativeQuantity;
        private decimal? _alternativeValuePerUnit;
        private string _invoiceMeasureUnit;
        private decimal? _invoiceQuantity;
        private decimal? _invoiceValuePerUnit;
        /// <summary>
        /// Both decimal counts are only stored. This class never rounds or formats quantities or
        /// prices with them, so display code has to apply them itself.
        /// </summary>
        private int _decimalsNumber;
        private int _priceDecimalsNumber;
        private DateTime? _transportDateTime;
        /// <summary>
        /// Deposit details come in a plain and a Holder set, each with a code, description and type
        /// name. The sets are independent fields and nothing here copies one into the other.
        /// </summary>
        private string _depositCode;
        private string _holderDepositCode;
        private string _depositDescription;
        private string _holderDepositDescription;
        /// <summary>
        /// Order references are kept as display strings only, with no order ids. The purchase order
        /// has a document number but no full name, unlike the sales and production orders.
        /// </summary>
        private string _salesOrderDocumentNumber;
        private string _salesOrderFullName;
        private string _productionOrderDocumentNumber;
        private string _productionOrderFullName;
        private string _purchaseOrderDocumentNumber;
        private string _depositTypeName;
        private string _holderDepositTypeName;
        /// <summary>
        /// Stored exactly as supplied; the class does not compute, check or renumber it.
        /// </summary>
        private int _rowNumber;
        /// <summary>
        /// Kept beside _transactionTypeDescription. Setting one does not update the other.
        /// </summary>
        private int _transactionTypeId;
        private string _transactionTypeDescription;

        public int ProductTransactionId
        {
            get => _productTransactionId;
            set
            {
                _productTransactionId = value;
            }
        }

        public int IncidentId
        {
            get => _incidentId;
            set
            {
                _incidentId = value;
            }
        }

        public int CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
            }
        }

        public int ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
            }
        }

        public string DocumentNumber
        {
            get => _documentNumber;
            set
            {
                _documentNumber = value;
            }
        }

        public DateTime DocumentDate
        {
            get => _documentDate;
            set
            {
                _documentDate = value;
            }
        }

        public string ProductGroupDescription
        {
            get => _productGroupDescription;
            set
            {
                _productGroupDescription = value;
            }
        }

        public string ProductCode
        {
            get => _productCode;
            set
            {
                _productCode = value;
            }
        }

        public string ProductCustomerReference
        {
            get => _productCustomerReference;
            set
            {
                _productCustomerReference = value;
            }
        }

        public string ProductCategoryDescription
        {
            get => _productCategoryDescription;
            set
            {
                _productCategoryDescription = value;
            }
        }

        public string Description1
        {
            get => _description1;
            set
            {
                _description1 = value;
            }
        }

        public string Description2
        {
            get => _description2;
            set
            {
                _description2 = value;
            }
        }

        public string Description3
        {
            get => _description3;
            set
            {
                _description3 = value;
            }
        }

        public string MainMeasureUnit
        {
            get => _mainMeasureUnit;
            set
            {
                _mainMeasureUnit = value;
            }
        }

        /// <summary>
        /// Defaults to 0 when never set, since decimal is not nullable, unlike InvoiceQuantity.
        /// </summary>
        public decimal MainQuantity
        {
            get => _mainQuantity;
            set
            {
                _mainQuantity = value;
            }
        }

        public decimal? ValuePerUnit
        {
            get => _valuePerUnit;
            set
            {
                _valuePerUnit = value;
            }
        }

        public string AlternativeMeasureUnit
        {
            get => _alternativeMeasureUnit;
            set
            {
                _alternativeMeasureUnit = value;
            }
        }

        public decimal AlternativeQuantity
        {
            get => _alternativeQuantity;
            set
            {
                _alternativeQuantity = value;
            }
        }

        public decimal? AlternativeValuePerUnit
        {
            get => _alternativeValuePerUnit;
            set
            {
                _alternativeValuePerUnit = value;
            }
        }

        public string InvoiceMeasureUnit
        {
            get => _invoiceMeasureUnit;
            set
            {
                _invoiceMeasureUnit = value;
            }
        }

        /// <summary>
        /// Null when the row has no invoice quantity. Callers doing arithmetic must handle null or
        /// use GetValueOrDefault.
        /// </summary>
        public decimal? InvoiceQuantity
        {
            get => _invoiceQuantity;
            set
            {
                _invoiceQuantity = value;
            }
        }

        public decimal? InvoiceValuePerUnit
        {
            get => _invoiceValuePerUnit;
            set
            {
                _invoiceValuePerUnit = value;
            }
        }

        public int DecimalsNumber
        {
            get => _decimalsNumber;
            set
            {
                _decimalsNumber = value;
            }
        }

        public int PriceDecimalsNumber
        {
            get => _priceDecimalsNumber;
            set
            {
                _priceDecimalsNumber = value;
            }
        }

        public DateTime? TransportDateTime
        {
            get => _transportDateTime;
            set
            {
                _transportDateTime = value;
            }
        }

        public string DepositCode
        {
            get => _depositCode;
            set
            {
                _depositCode = value;
            }
        }

        public string HolderDepositCode
        {
            get => _holderDepositCode;
            set
            {
                _holderDepositCode = value;
            }
        }

        public string DepositDescription
        {
            get => _depositDescription;
            set
            {
                _depositDescription = value;
            }
        }

        public string HolderDepositDescription
        {
            get => _holderDepositDescription;
            set
            {
                _holderDepositDescription = value;
            }
        }

        public string SalesOrderDocumentNumber
        {
            get => _salesOrderDocumentNumber;
            set
            {
                _salesOrderDocumentNumber = value;
            }
        }

        public string SalesOrderFullName
        {
            get => _salesOrderFullName;
            set
            {
                _salesOrderFullName = value;
            }
        }

        public string ProductionOrderDocumentNumber
        {
            get => _productionOrderDocumentNumber;
            set
            {
                _productionOrderDocumentNumber = value;
            }
        }

        public string ProductionOrderFullName
        {
            get => _productionOrderFullName;
            set
            {
                _productionOrderFullName = value;
            }
        }

        public string PurchaseOrderDocumentNumber
        {
            get => _purchaseOrderDocumentNumber;
            set
            {
                _purchaseOrderDocumentNumber = value;
            }
        }

        public string DepositTypeName
        {
            get => _depositTypeName;
            set
            {
                _depositTypeName = value;
            }
        }

        public string HolderDepositTypeName
        {
            get => _holderDepositTypeName;
            set
            {
                _holderDepositTypeName = value;
            }
        }

        public int RowNumber
        {
            get => _rowNumber;
            set
            {
                _rowNumber = value;
            }
        }

        public int TransactionTypeId
        {
            get => _transactionTypeId;
            set
            {
                _transactionTypeId = value;
            }
        }

        public string TransactionTypeDescription
        {
            get => _transactionTypeDescription;
            set
            {
                _transactionTypeDescription = value;
            }
        }

        /// <summary>
        /// Stores the key in a plain field so whatever fills the row can assign it directly.
        /// Reading it returns exactly the last value set.
        /// </summary>
        public override int Id { get => _id; 
            set {
                _id = value;
            }
        }

        /// <summary>
        /// Reference to the related incident. It is declared virtual so a derived type can override
        /// it. Assigning it leaves IncidentId unchanged, and assigning IncidentId leaves it
        /// unchanged.
        /// </summary>
        public virtual IncidentItem IncidentItem { get; set; }

    }
}
