/*
 * Defines three data classes that each derive from BaseEntity and carry one row of values as
 * properties, with no logic of their own. Every property keeps a private backing field. Its getter
 * returns that field directly, and its setter passes every write to the inherited SetProperty with
 * the field by reference, the new value and the property name from nameof. Nothing here validates,
 * computes or links values across properties or classes, so any rule about them lives in the code
 * that fills or reads these objects. Almost every value-type property is declared Nullable, so
 * readers must expect null in the numeric, date and flag properties.
 */
namespace ERP.Database
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    
    /// <summary>
    /// Holds two integer ids, three text values and a run of decimal quantities. No setter reads or
    /// writes any other property, so setting one never changes the rest, and totals over these
    /// quantities must be computed by the caller.
    /// </summary>
    public class GetProductionOrderRowStock_Result : BaseEntity
    {
        /// <summary>
        /// Backing field, read only through the getter. Assigning it directly from inside the class
        /// would bypass the SetProperty call that every setter here makes.
        /// </summary>
        private Nullable<int> _productionOrderRowId;
        /// <summary>
        /// A null id stays null and is not turned into 0, so a caller that tests HasValue can tell
        /// a missing id from an id of 0.
        /// </summary>
        public Nullable<int> ProductionOrderRowId
        {
            get
            {
                return this._productionOrderRowId;
            }
            set
            {
                // The field is passed by ref so SetProperty can assign it itself. nameof yields
                // the property name as a compile-time string, so renaming the property in code
                // keeps that string in step.
                this.SetProperty(ref this._productionOrderRowId, value, nameof(ProductionOrderRowId));
            }
        }

        /// <summary>
        /// Like ProductionOrderRowId, this is an independent nullable int. Nothing in the class
        /// checks that the two ids refer to related records.
        /// </summary>
        private Nullable<int> _productId;
        public Nullable<int> ProductId
        {
            get
            {
                return this._productId;
            }
            set
            {
                this.SetProperty(ref this._productId, value, nameof(ProductId));
            }
        }

        /// <summary>
        /// Strings are reference types, so this and the other text properties can hold null as well
        /// as an empty string. Code that formats them should handle both.
        /// </summary>
        private string _documentNumber;
        public string DocumentNumber
        {
            get
            {
                return this._documentNumber;
            }
            set
            {
                this.SetProperty(ref this._documentNumber, value, nameof(DocumentNumber));
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this.SetProperty(ref this._description, value, nameof(Description));
            }
        }

        /// <summary>
        /// Set independently of the other text properties. No length, format or uniqueness rule is
        /// applied here.
        /// </summary>
        private string _code;
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                this.SetProperty(ref this._code, value, nameof(Code));
            }
        }

        /// <summary>
        /// A separate field from Description, with its own backing store and setter. Writing one
        /// never touches the other.
        /// </summary>
        private string _description1;
        public string Description1
        {
            get
            {
                return this._description1;
            }
            set
            {
                this.SetProperty(ref this._description1, value, nameof(Description1));
            }
        }

        /// <summary>
        /// Like every quantity below, this is a Nullable&lt;decimal&gt;. In C# lifted arithmetic,
        /// adding null to a number gives null: with Ordered = 10 and Arrived = null, Ordered +
        /// Arrived is null, not 10. Use GetValueOrDefault() or ?? 0 when a numeric total is wanted.
        /// </summary>
        private Nullable<decimal> _ordered;
        public Nullable<decimal> Ordered
        {
            get
            {
                return this._ordered;
            }
            set
            {
                this.SetProperty(ref this._ordered, value, nameof(Ordered));
            }
        }

        /// <summary>
        /// Stored on its own. Nothing here compares it with Ordered or caps it at that amount, so
        /// it can be larger, smaller or null regardless of Ordered.
        /// </summary>
        private Nullable<decimal> _purchaseOrdered;
        public Nullable<decimal> PurchaseOrdered
        {
            get
            {
                return this._purchaseOrdered;
            }
            set
            {
                this.SetProperty(ref this._purchaseOrdered, value, nameof(PurchaseOrdered));
            }
        }

        /// <summary>
        /// Decimal keeps fractional quantities exact. Summing 0.1 ten times gives exactly 1.0,
        /// which double would not, so totals built from these fields do not drift.
        /// </summary>
        private Nullable<decimal> _arrived;
        public Nullable<decimal> Arrived
        {
            get
            {
                return this._arrived;
            }
            set
            {
                this.SetProperty(ref this._arrived, value, nameof(Arrived));
            }
        }

        private Nullable<decimal> _returnedToSupplier;
        public Nullable<decimal> ReturnedToSupplier
        {
            get
            {
                return this._returnedToSupplier;
            }
            set
            {
                this.SetProperty(ref this._returnedToSupplier, value, nameof(ReturnedToSupplier));
            }
        }

        /// <summary>
        /// A lifted comparison against null is false in both directions. With Reserved null, both
        /// Reserved &gt; 0 and Reserved &lt;= 0 are false, so test HasValue first when branching on
        /// the amount.
        /// </summary>
        private Nullable<decimal> _reserved;
        public Nullable<decimal> Reserved
        {
            get
            {
                return this._reserved;
            }
            set
            {
                this.SetProperty(ref this._reserved, value, nameof(Reserved));
            }
        }

        private Nullable<decimal> _shippedToSubcontractor;
        public Nullable<decimal> ShippedToSubcontractor
        {
            get
            {
                return this._shippedToSubcontractor;
            }
            set
            {
                this.SetProperty(ref this._shippedToSubcontractor, value, nameof(ShippedToSubcontractor));
            }
        }

        /// <summary>
        /// Each subcontractor quantity has its own field. The class keeps no balance between
        /// shipped and arrived amounts, so a difference must be taken by the caller, after handling
        /// nulls.
        /// </summary>
        private Nullable<decimal> _arrivedFromSubcontractor;
        public Nullable<decimal> ArrivedFromSubcontractor
        {
            get
            {
                return this._arrivedFromSubcontractor;
            }
            set
            {
                this.SetProperty(ref this._arrivedFromSubcontractor, value, nameof(ArrivedFromSubcontractor));
            }
        }

        private Nullable<decimal> _subcontractorProduction;
        public Nullable<decimal> SubcontractorProduction
        {
            get
            {
                return this._subcontractorProduction;
            }
            set
            {
                this.SetProperty(ref this._subcontractorProduction, value, nameof(SubcontractorProduction));
            }
        }

        /// <summary>
        /// Like the other quantities, no sign rule is enforced. Negative values are stored as
        /// given.
        /// </summary>
        private Nullable<decimal> _subcontractorWaste;
        public Nullable<decimal> SubcontractorWaste
        {
            get
            {
                return this._subcontractorWaste;
            }
            set
            {
                this.SetProperty(ref this._subcontractorWaste, value, nameof(SubcontractorWaste));
            }
        }

        private Nullable<decimal> _thirdPartyLoaded;
        public Nullable<decimal> ThirdPartyLoaded
        {
            get
            {
                return this._thirdPartyLoaded;
            }
            set
            {
                this.SetProperty(ref this._thirdPartyLoaded, value, nameof(ThirdPartyLoaded));
            }
        }

        private Nullable<decimal> _thirdPartyUnloaded;
        public Nullable<decimal> ThirdPartyUnloaded
        {
            get
            {
                return this._thirdPartyUnloaded;
            }
            set
            {
                this.SetProperty(ref this._thirdPartyUnloaded, value, nameof(ThirdPartyUnloaded));
            }
        }

        /// <summary>
        /// Independent of Consumed and the other movement totals. Setting it does not adjust any
        /// stock figure in this class.
        /// </summary>
        private Nullable<decimal> _producedInternally;
        public Nullable<decimal> ProducedInternally
        {
            get
            {
                return this._producedInternally;
            }
            set
            {
                this.SetProperty(ref this._producedInternally, value, nameof(ProducedInternally));
            }
        }

        private Nullable<decimal> _consumed;
        public Nullable<decimal> Consumed
        {
            get
            {
                return this._consumed;
            }
            set
            {
                this.SetProperty(ref this._consumed, value, nameof(Consumed));
            }
        }

        /// <summary>
        /// One of several shipped quantities, each kept separately. Their sum is not stored
        /// anywhere in this class.
        /// </summary>
        private Nullable<decimal> _shippedToCustomer;
        public Nullable<decimal> ShippedToCustomer
        {
            get
            {
                return this._shippedToCustomer;
            }
            set
            {
                this.SetProperty(ref this._shippedToCustomer, value, nameof(ShippedToCustomer));
            }
        }

        private Nullable<decimal> _shippedToSupplier;
        public Nullable<decimal> ShippedToSupplier
        {
            get
            {
                return this._shippedToSupplier;
            }
            set
            {
                this.SetProperty(ref this._shippedToSupplier, value, nameof(ShippedToSupplier));
            }
        }

        private Nullable<decimal> _shippedToDeposit;
        public Nullable<decimal> ShippedToDeposit
        {
            get
            {
                return this._shippedToDeposit;
            }
            set
            {
                this.SetProperty(ref this._shippedToDeposit, value, nameof(ShippedToDeposit));
            }
        }

        private Nullable<decimal> _returnedFromCustomer;
        public Nullable<decimal> ReturnedFromCustomer
        {
            get
            {
                return this._returnedFromCustomer;
            }
            set
            {
                this.SetProperty(ref this._returnedFromCustomer, value, nameof(ReturnedFromCustomer));
            }
        }

        /// <summary>
        /// Invoiced and ToBeInvoiced are stored separately. The class derives neither from the
        /// other nor from any shipped quantity, so they agree only if the source supplies them that
        /// way.
        /// </summary>
        private Nullable<decimal> _invoiced;
        public Nullable<decimal> Invoiced
        {
            get
            {
                return this._invoiced;
            }
            set
            {
                this.SetProperty(ref this._invoiced, value, nameof(Invoiced));
            }
        }

        private Nullable<decimal> _toBeInvoiced;
        public Nullable<decimal> ToBeInvoiced
        {
            get
            {
                return this._toBeInvoiced;
            }
            set
            {
                this.SetProperty(ref this._toBeInvoiced, value, nameof(ToBeInvoiced));
            }
        }

        /// <summary>
        /// Last property of this class. Its setter follows the same single-field SetProperty
        /// pattern as every other property here.
        /// </summary>
        private Nullable<decimal> _shippedToCustomerDeposit;
        public Nullable<decimal> ShippedToCustomerDeposit
        {
            get
            {
                return this._shippedToCustomerDeposit;
            }
            set
            {
                this.SetProperty(ref this._shippedToCustomerDeposit, value, nameof(ShippedToCustomerDeposit));
            }
        }
    
    }

    /// <summary>
    /// Holds one row of ids, a type description, three dates, document and holder text, loaded and
    /// unloaded quantities in a main and an alternative unit, per-unit amounts, a flag, and
    /// creation details.
    /// </summary>
    public class GetProductStockMovements_Result : BaseEntity
    {
        /// <summary>
        /// Nullable, so a row can carry no transaction row id at all. Code that uses this as a key
        /// must skip or handle null entries.
        /// </summary>
        private Nullable<int> _productTransactionRowId;
        public Nullable<int> ProductTransactionRowId
        {
            get
            {
                return this._productTransactionRowId;
            }
            set
            {
                this.SetProperty(ref this._productTransactionRowId, value, nameof(ProductTransactionRowId));
            }
        }

        private Nullable<int> _purchaseOrderRowId;
        public Nullable<int> PurchaseOrderRowId
        {
            get
            {
                return this._purchaseOrderRowId;
            }
            set
            {
                this.SetProperty(ref this._purchaseOrderRowId, value, nameof(PurchaseOrderRowId));
            }
        }

        /// <summary>
        /// An integer id with no link to TransactionTypeDescription in this class. The two can be
        /// set to values that do not match.
        /// </summary>
        private Nullable<int> _transactionTypeTreatmentId;
        public Nullable<int> TransactionTypeTreatmentId
        {
            get
            {
                return this._transactionTypeTreatmentId;
            }
            set
            {
                this.SetProperty(ref this._transactionTypeTreatmentId, value, nameof(TransactionTypeTreatmentId));
            }
        }

        /// <summary>
        /// Free text, stored as given.
        /// </summary>
        private string _transactionTypeDescription;
        public string TransactionTypeDescription
        {
            get
            {
                return this._transactionTypeDescription;
            }
            set
            {
                this.SetProperty(ref this._transactionTypeDescription, value, nameof(TransactionTypeDescription));
            }
        }

        /// <summary>
        /// Nullable&lt;DateTime&gt;: null is distinct from DateTime.MinValue. Sorting with LINQ
        /// OrderBy on this property puts null dates first, because the default comparer for
        /// Nullable treats null as less than any value.
        /// </summary>
        private Nullable<System.DateTime> _issueDate;
        public Nullable<System.DateTime> IssueDate
        {
            get
            {
                return this._issueDate;
            }
            set
            {
                this.SetProperty(ref this._issueDate, value, nameof(IssueDate));
            }
        }

        private Nullable<System.DateTime> _documentDate;
        public Nullable<System.DateTime> DocumentDate
        {
            get
            {
                return this._documentDate;
            }
            set
            {
                this.SetProperty(ref this._documentDate, value, nameof(DocumentDate));
            }
        }

        /// <summary>
        /// A separate date-time from IssueDate and DocumentDate. No ordering between the three
        /// dates is enforced.
        /// </summary>
        private Nullable<System.DateTime> _transportDateTime;
        public Nullable<System.DateTime> TransportDateTime
        {
            get
            {
                return this._transportDateTime;
            }
            set
            {
                this.SetProperty(ref this._transportDateTime, value, nameof(TransportDateTime));
            }
        }

        private string _documentNumber;
        public string DocumentNumber
        {
            get
            {
                return this._documentNumber;
            }
            set
            {
                this.SetProperty(ref this._documentNumber, value, nameof(DocumentNumber));
            }
        }

        /// <summary>
        /// HolderCode and HolderName are independent strings. Nothing keeps the name matched to the
        /// code.
        /// </summary>
        private string _holderCode;
        public string HolderCode
        {
            get
            {
                return this._holderCode;
            }
            set
            {
                this.SetProperty(ref this._holderCode, value, nameof(HolderCode));
            }
        }

        private string _holderName;
        public string HolderName
        {
            get
            {
                return this._holderName;
            }
            set
            {
                this.SetProperty(ref this._holderName, value, nameof(HolderName));
            }
        }

        /// <summary>
        /// Like the holder pair, DepositCode and DepositDescription are set separately with no
        /// cross-check.
        /// </summary>
        private string _depositCode;
        public string DepositCode
        {
            get
            {
                return this._depositCode;
            }
            set
            {
                this.SetProperty(ref this._depositCode, value, nameof(DepositCode));
            }
        }

        private string _depositDescription;
        public string DepositDescription
        {
            get
            {
                return this._depositDescription;
            }
            set
            {
                this.SetProperty(ref this._depositDescription, value, nameof(DepositDescription));
            }
        }

        /// <summary>
        /// The purchase, production and delivery order numbers are three separate strings. Any of
        /// them may be null on a given row.
        /// </summary>
        private string _purchaseOrderNumber;
        public string PurchaseOrderNumber
        {
            get
            {
                return this._purchaseOrderNumber;
            }
            set
            {
                this.SetProperty(ref this._purchaseOrderNumber, value, nameof(PurchaseOrderNumber));
            }
        }

        private string _productionOrderNumber;
        public string ProductionOrderNumber
        {
            get
            {
                return this._productionOrderNumber;
            }
            set
            {
                this.SetProperty(ref this._productionOrderNumber, value, nameof(ProductionOrderNumber));
            }
        }

        private string _deliveryOrderNumber;
        public string DeliveryOrderNumber
        {
            get
            {
                return this._deliveryOrderNumber;
            }
            set
            {
                this.SetProperty(ref this._deliveryOrderNumber, value, nameof(DeliveryOrderNumber));
            }
        }

        /// <summary>
        /// LoadedQuantity and UnloadedQuantity are kept as two fields rather than one signed
        /// amount. A net movement such as Loaded 8, Unloaded 3 giving 5 has to be computed by the
        /// caller.
        /// </summary>
        private Nullable<decimal> _loadedQuantity;
        public Nullable<decimal> LoadedQuantity
        {
            get
            {
                return this._loadedQuantity;
            }
            set
            {
                this.SetProperty(ref this._loadedQuantity, value, nameof(LoadedQuantity));
            }
        }

        private Nullable<decimal> _unloadedQuantity;
        public Nullable<decimal> UnloadedQuantity
        {
            get
            {
                return this._unloadedQuantity;
            }
            set
            {
                this.SetProperty(ref this._unloadedQuantity, value, nameof(UnloadedQuantity));
            }
        }

        private string _mainMeasureUnitCode;
        public string MainMeasureUnitCode
        {
            get
            {
                return this._mainMeasureUnitCode;
            }
            set
            {
                this.SetProperty(ref this._mainMeasureUnitCode, value, nameof(MainMeasureUnitCode));
            }
        }

        /// <summary>
        /// Stored as given. Nothing in this class recomputes Stock when LoadedQuantity or
        /// UnloadedQuantity change, so editing them leaves Stock as it was.
        /// </summary>
        private Nullable<decimal> _stock;
        public Nullable<decimal> Stock
        {
            get
            {
                return this._stock;
            }
            set
            {
                this.SetProperty(ref this._stock, value, nameof(Stock));
            }
        }

        /// <summary>
        /// ValuePerUnit, InvoiceValuePerUnit, CostPerUnit, ExpensePerUnit and
        /// DiscountedValuePerUnit are each held separately, and no relation among them is computed
        /// here.
        /// </summary>
        private Nullable<decimal> _valuePerUnit;
        public Nullable<decimal> ValuePerUnit
        {
            get
            {
                return this._valuePerUnit;
            }
            set
            {
                this.SetProperty(ref this._valuePerUnit, value, nameof(ValuePerUnit));
            }
        }

        private Nullable<decimal> _invoiceValuePerUnit;
        public Nullable<decimal> InvoiceValuePerUnit
        {
            get
            {
                return this._invoiceValuePerUnit;
            }
            set
            {
                this.SetProperty(ref this._invoiceValuePerUnit, value, nameof(InvoiceValuePerUnit));
            }
        }

        private Nullable<decimal> _costPerUnit;
        public Nullable<decimal> CostPerUnit
        {
            get
            {
                return this._costPerUnit;
            }
            set
            {
                this.SetProperty(ref this._costPerUnit, value, nameof(CostPerUnit));
            }
        }

        /// <summary>
        /// The only non-nullable value-type property among the three classes. A row that never has
        /// it set reads false, the default for bool.
        /// </summary>
        private bool _isSuspended;
        public bool IsSuspended
        {
            get
            {
                return this._isSuspended;
            }
            set
            {
                this.SetProperty(ref this._isSuspended, value, nameof(IsSuspended));
            }
        }

        /// <summary>
        /// The alternative quantities mirror the main ones under their own unit code. This class
        /// holds no conversion factor between the two units, so one cannot be derived from the
        /// other here.
        /// </summary>
        private Nullable<decimal> _loadedAlternativeQuantity;
        public Nullable<decimal> LoadedAlternativeQuantity
        {
            get
            {
                return this._loadedAlternativeQuantity;
            }
            set
            {
                this.SetProperty(ref this._loadedAlternativeQuantity, value, nameof(LoadedAlternativeQuantity));
            }
        }

        private Nullable<decimal> _unloadedAlternativeQuantity;
        public Nullable<decimal> UnloadedAlternativeQuantity
        {
            get
            {
                return this._unloadedAlternativeQuantity;
            }
            set
            {
                this.SetProperty(ref this._unloadedAlternativeQuantity, value, nameof(UnloadedAlternativeQuantity));
            }
        }

        private string _alternativeMeasureUnitCode;
        public string AlternativeMeasureUnitCode
        {
            get
            {
                return this._alternativeMeasureUnitCode;
            }
            set
            {
                this.SetProperty(ref this._alternativeMeasureUnitCode, value, nameof(AlternativeMeasureUnitCode));
            }
        }

        /// <summary>
        /// Kept apart from Stock. Like Stock, it is not updated when the alternative loaded or
        /// unloaded quantities change.
        /// </summary>
        private Nullable<decimal> _alternativeStock;
        public Nullable<decimal> AlternativeStock
        {
            get
            {
                return this._alternativeStock;
            }
            set
            {
                this.SetProperty(ref this._alternativeStock, value, nameof(AlternativeStock));
            }
        }

        private Nullable<decimal> _expensePerUnit;
        public Nullable<decimal> ExpensePerUnit
        {
            get
            {
                return this._expensePerUnit;
            }
            set
            {
                this.SetProperty(ref this._expensePerUnit, value, nameof(ExpensePerUnit));
            }
        }

        private Nullable<decimal> _discountedValuePerUnit;
        public Nullable<decimal> DiscountedValuePerUnit
        {
            get
            {
                return this._discountedValuePerUnit;
            }
            set
            {
                this.SetProperty(ref this._discountedValuePerUnit, value, nameof(DiscountedValuePerUnit));
            }
        }

        /// <summary>
        /// Stores whatever DateTime it receives with its Kind unchanged. Nothing here converts
        /// between local time and UTC.
        /// </summary>
        private Nullable<System.DateTime> _createdAtLocalTime;
        public Nullable<System.DateTime> CreatedAtLocalTime
        {
            get
            {
                return this._createdAtLocalTime;
            }
            set
            {
                this.SetProperty(ref this._createdAtLocalTime, value, nameof(CreatedAtLocalTime));
            }
        }


        /// <summary>
        /// Nullable string, so a row can have no user name.
        /// </summary>
        private string _username;
        public string Username
        {
            get
            {
                return this._username;
            }
            set
            {
                this.SetProperty(ref this._username, value, nameof(Username));
            }
        }
    }

    /// <summary>
    /// Holds one row of ids, deposit and document text, dates, supplier text, quantities in a main
    /// and an alternative unit with their delivered and unevaded amounts, two nullable flags, and
    /// creation details.
    /// </summary>
    public class GetPurchaseOrderRows_Result : BaseEntity
    {
        private Nullable<int> _purchaseOrderRowId;
        public Nullable<int> PurchaseOrderRowId
        {
            get
            {
                return this._purchaseOrderRowId;
            }
            set
            {
                this.SetProperty(ref this._purchaseOrderRowId, value, nameof(PurchaseOrderRowId));
            }
        }

        /// <summary>
        /// PurchaseOrderRowId and PurchaseOrderId are independent nullable ints. Several rows can
        /// carry the same PurchaseOrderId, since nothing here makes it unique.
        /// </summary>
        private Nullable<int> _purchaseOrderId;
        public Nullable<int> PurchaseOrderId
        {
            get
            {
                return this._purchaseOrderId;
            }
            set
            {
                this.SetProperty(ref this._purchaseOrderId, value, nameof(PurchaseOrderId));
            }
        }

        private string _depositCode;
        public string DepositCode
        {
            get
            {
                return this._depositCode;
            }
            set
            {
                this.SetProperty(ref this._depositCode, value, nameof(DepositCode));
            }
        }

        private string _depositDescription;
        public string DepositDescription
        {
            get
            {
                return this._depositDescription;
            }
            set
            {
                this.SetProperty(ref this._depositDescription, value, nameof(DepositDescription));
            }
        }

        private string _productionOrderDocumentNumber;
        public string ProductionOrderDocumentNumber
        {
            get
            {
                return this._productionOrderDocumentNumber;
            }
            set
            {
                this.SetProperty(ref this._productionOrderDocumentNumber, value, nameof(ProductionOrderDocumentNumber));
            }
        }

        private string _purchaseOrderNumber;
        public string PurchaseOrderNumber
        {
            get
            {
                return this._purchaseOrderNumber;
            }
            set
            {
                this.SetProperty(ref this._purchaseOrderNumber, value, nameof(PurchaseOrderNumber));
            }
        }

        /// <summary>
        /// DocumentDate and DeliveryDate are set separately. IsLate is not computed from them, so
        /// changing DeliveryDate leaves IsLate as it was.
        /// </summary>
        private Nullable<System.DateTime> _documentDate;
        public Nullable<System.DateTime> DocumentDate
        {
            get
            {
                return this._documentDate;
            }
            set
            {
                this.SetProperty(ref this._documentDate, value, nameof(DocumentDate));
            }
        }

        private Nullable<System.DateTime> _deliveryDate;
        public Nullable<System.DateTime> DeliveryDate
        {
            get
            {
                return this._deliveryDate;
            }
            set
            {
                this.SetProperty(ref this._deliveryDate, value, nameof(DeliveryDate));
            }
        }

        /// <summary>
        /// A three-state flag: true, false or null. A check written as row.IsLate == true treats
        /// null as not late, while reading row.IsLate.Value on a null throws
        /// InvalidOperationException.
        /// </summary>
        private Nullable<bool> _isLate;
        public Nullable<bool> IsLate
        {
            get
            {
                return this._isLate;
            }
            set
            {
                this.SetProperty(ref this._isLate, value, nameof(IsLate));
            }
        }

        private string _supplierCode;
        public string SupplierCode
        {
            get
            {
                return this._supplierCode;
            }
            set
            {
                this.SetProperty(ref this._supplierCode, value, nameof(SupplierCode));
            }
        }

        private string _supplierName;
        public string SupplierName
        {
            get
            {
                return this._supplierName;
            }
            set
            {
                this.SetProperty(ref this._supplierName, value, nameof(SupplierName));
            }
        }

        /// <summary>
        /// MainQuantity, Delivered and Unevaded are separate fields. The class does not keep them
        /// in balance: MainQuantity 10 with Delivered 4 does not force Unevaded to 6.
        /// </summary>
        private Nullable<decimal> _mainQuantity;
        public Nullable<decimal> MainQuantity
        {
            get
            {
                return this._mainQuantity;
            }
            set
            {
                this.SetProperty(ref this._mainQuantity, value, nameof(MainQuantity));
            }
        }

        private string _mainMeasureUnitCode;
        public string MainMeasureUnitCode
        {
            get
            {
                return this._mainMeasureUnitCode;
            }
            set
            {
                this.SetProperty(ref this._mainMeasureUnitCode, value, nameof(MainMeasureUnitCode));
            }
        }

        /// <summary>
        /// Paired with AlternativeMeasureUnitCode and not converted from MainQuantity. Both can be
        /// set to amounts that do not correspond.
        /// </summary>
        private Nullable<decimal> _alternativeQuantity;
        public Nullable<decimal> AlternativeQuantity
        {
            get
            {
                return this._alternativeQuantity;
            }
            set
            {
                this.SetProperty(ref this._alternativeQuantity, value, nameof(AlternativeQuantity));
            }
        }

        private string _alternativeMeasureUnitCode;
        public string AlternativeMeasureUnitCode
        {
            get
            {
                return this._alternativeMeasureUnitCode;
            }
            set
            {
                this.SetProperty(ref this._alternativeMeasureUnitCode, value, nameof(AlternativeMeasureUnitCode));
            }
        }

        private Nullable<decimal> _delivered;
        public Nullable<decimal> Delivered
        {
            get
            {
                return this._delivered;
            }
            set
            {
                this.SetProperty(ref this._delivered, value, nameof(Delivered));
            }
        }

        private Nullable<decimal> _unevaded;
        public Nullable<decimal> Unevaded
        {
            get
            {
                return this._unevaded;
            }
            set
            {
                this.SetProperty(ref this._unevaded, value, nameof(Unevaded));
            }
        }

        /// <summary>
        /// The alternative-unit delivered amount, stored apart from Delivered. Nothing scales one
        /// from the other.
        /// </summary>
        private Nullable<decimal> _alternativeDelivered;
        public Nullable<decimal> AlternativeDelivered
        {
            get
            {
                return this._alternativeDelivered;
            }
            set
            {
                this.SetProperty(ref this._alternativeDelivered, value, nameof(AlternativeDelivered));
            }
        }

        /// <summary>
        /// Like Unevaded, this is not derived from AlternativeQuantity and AlternativeDelivered, so
        /// any balance between them is up to the source.
        /// </summary>
        private Nullable<decimal> _alternativeUnevaded;
        public Nullable<decimal> AlternativeUnevaded
        {
            get
            {
                return this._alternativeUnevaded;
            }
            set
            {
                this.SetProperty(ref this._alternativeUnevaded, value, nameof(AlternativeUnevaded));
            }
        }

        /// <summary>
        /// Also three-state. Code that needs a plain bool must choose how null is read, for example
        /// IsClosed ?? false, which counts a null as open.
        /// </summary>
        private Nullable<bool> _isClosed;
        public Nullable<bool> IsClosed
        {
            get
            {
                return this._isClosed;
            }
            set
            {
                this.SetProperty(ref this._isClosed, value, nameof(IsClosed));
            }
        }

        /// <summary>
        /// Independent of DocumentDate and DeliveryDate. The DateTime Kind is kept exactly as
        /// assigned.
        /// </summary>
        private Nullable<System.DateTime> _createdAtLocalTime;
        public Nullable<System.DateTime> CreatedAtLocalTime
        {
            get
            {
                return this._createdAtLocalTime;
            }
            set
            {
                this.SetProperty(ref this._createdAtLocalTime, value, nameof(CreatedAtLocalTime));
            }
        }


        /// <summary>
        /// Last property of the last class. It follows the same backing-field and SetProperty
        /// pattern as every property in the file.
        /// </summary>
        private string _username;
        public string Username
        {
            get
            {
                return this._username;
            }
            set
            {
                this.SetProperty(ref this._username, value, nameof(Username));
            }
        }
    }
}
