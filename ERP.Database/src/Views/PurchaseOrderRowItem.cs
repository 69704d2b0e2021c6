/*
 * Holds one purchase order row as a flat record: ids of the order, product, measure units,
 * certification, declaration, currency, cost center and purchase request sit beside their display
 * texts, quantities, prices and amounts. Every property is a plain get and set with no checks,
 * conversions or side effects, so each value comes back exactly as it was assigned. Related
 * values, such as a quantity in each unit or an amount and its exchanged counterpart, are stored
 * independently and never recomputed here. The class derives from BaseViewItem and overrides its
 * Id.
 */
using System;

namespace ERP.Database.Views
{
    public class PurchaseOrderRowItem : BaseViewItem

    {
		/// <summary>
		/// Backing field for the overridden Id; each backed property below reads and writes its own
		/// field directly.
		/// </summary>
		private int _id;
		private int _purchaseOrderId;
		/// <summary>
		/// The int? ids can be null, while plain int ids read 0 when never assigned. Code that
		/// tests for a missing link must check HasValue on the former, and it cannot tell 0 from
		/// unset on the latter.
		/// </summary>
		private int? _productionOrderRowId;
		private int? _productionOrderId;
		private int _productId;
		private int _productGroupId;
		private int? _productCategoryId;
		/// <summary>
		/// There are three parallel measure units: main, alternative and invoice. Each one has an
		/// id here and a quantity, description and value per unit further down, and nothing in this
		/// class keeps the four in step.
		/// </summary>
		private int _mainMeasureUnitId;
		private int _alternativeMeasureUnitId;
		private int _invoiceMeasureUnitId;
		private int? _certificationId;
		private int? _declarationId;
		/// <summary>
		/// The row number is text, so sorting by it compares strings and "10" comes before "9".
		/// QuoteRowItem keeps its row number as an int instead.
		/// </summary>
		private string _rowNumber;
		private string _productionOrderDocumentNumber;
		private string _customerName;
		private string _productGroupDescription;
		private string _productCode;
		private string _productCategoryDescription;
		private string _description1;
		private string _description2;
		private string _description3;
		private string _dimensions;
		private int? _grammage;
		/// <summary>
		/// Quantities are non-nullable decimals, so an unset one reads 0. Setting MainQuantity to
		/// 100 after AlternativeQuantity was 5 leaves AlternativeQuantity at 5.
		/// </summary>
		private decimal _mainQuantity;
		private decimal _alternativeQuantity;
		private decimal _invoiceQuantity;
		private string _mainMeasureUnitDescription;
		private string _alternativeMeasureUnitDescription;
		private string _invoiceMeasureUnitDescription;
		private decimal _valuePerUnit;
		private decimal _alternativeValuePerUnit;
		private decimal _invoiceValuePerUnit;
		/// <summary>
		/// Discount is kept as text, and DiscountAmount is a separate decimal?. This class parses
		/// neither and derives neither from the other.
		/// </summary>
		private string _discount;
		/// <summary>
		/// DeliveryDate is a non-nullable DateTime, so it reads DateTime.MinValue when never
		/// assigned.
		/// </summary>
		private DateTime _deliveryDate;
		/// <summary>
		/// Delivered is nullable, unlike the quantities, so null stays distinct from a delivered
		/// amount of 0.
		/// </summary>
		private decimal? _delivered;
		private string _declarationDescription;
		private string _certificationDescription;
		private bool _isClosed;
		private int? _currencyId;
		private string _productCustomerReference;
		/// <summary>
		/// ProductGroupDecimalsNumber is nullable, while the price decimals fields are not. None of
		/// them is applied to any value in this class, so stored decimals keep their full
		/// precision.
		/// </summary>
		private int? _productGroupDecimalsNumber;
		private bool _isCurrencyDefault;
		private int _productGroupPriceDecimalsNumber;
		/// <summary>
		/// Exchanged values sit beside their base values, InvoiceValuePerUnit, DiscountAmount and
		/// Amount, together with CurrencyId, CurrencySymbol and IsCurrencyDefault. No conversion
		/// between the two sides happens here, so each side must be set on its own.
		/// </summary>
		private decimal? _exchangedInvoiceValuePerUnit;
		private string _currencySymbol;
		private int _productTypeId;
		private decimal? _discountAmount;
		private decimal? _exchangedDiscountAmount;
		private int? _costCenterId;
		private decimal? _amount;
		private decimal? _exchangedAmount;
		private int _defaultPriceDecimalsNumber;
		/// <summary>
		/// The purchase request id, number, date and applicant are separate nullable or reference
		/// fields, so a row can carry any subset of them.
		/// </summary>
		private int? _purchaseRequestId;
		private string _purchaseRequestDocumentNumber;
		private DateTime? _purchaseRequestDocumentDate;
		private int? _purchaseRequestApplicantUserId;
		private int? _requirementApplicantUserId;
		private string _purchaseReference;

        /// <summary>
        /// Overriding Id sends reads and writes made through a BaseViewItem reference to _id in
        /// this class.
        /// </summary>
        public override int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

        public int PurchaseOrderId
		{
			get
			{
				return _purchaseOrderId;
			}
			set
			{
				_purchaseOrderId = value;
			}
		}

        public int? ProductionOrderRowId
		{
			get
			{
				return _productionOrderRowId;
			}
			set
			{
				_productionOrderRowId = value;
			}
		}

        public int? ProductionOrderId
		{
			get
			{
				return _productionOrderId;
			}
			set
			{
				_productionOrderId = value;
			}
		}

        public int ProductId
		{
			get
			{
				return _productId;
			}
			set
			{
				_productId = value;
			}
		}

        public int ProductGroupId
		{
			get
			{
				return _productGroupId;
			}
			set
			{
				_productGroupId = value;
			}
		}

        public int? ProductCategoryId
		{
			get
			{
				return _productCategoryId;
			}
			set
			{
				_productCategoryId = value;
			}
		}

        public int MainMeasureUnitId
		{
			get
			{
				return _mainMeasureUnitId;
			}
			set
			{
				_mainMeasureUnitId = value;
			}
		}

        public int AlternativeMeasureUnitId
		{
			get
			{
				return _alternativeMeasureUnitId;
			}
			set
			{
				_alternativeMeasureUnitId = value;
			}
		}

        public int InvoiceMeasureUnitId
		{
			get
			{
				return _invoiceMeasureUnitId;
			}
			set
			{
				_invoiceMeasureUnitId = value;
			}
		}

        public int? CertificationId
		{
			get
			{
				return _certificationId;
			}
			set
			{
				_certificationId = value;
			}
		}

        public int? DeclarationId
		{
			get
			{
				return _declarationId;
			}
			set
			{
				_declarationId = value;
			}
		}

        public string RowNumber
		{
			get
			{
				return _rowNumber;
			}
			set
			{
				_rowNumber = value;
			}
		}

        public string ProductionOrderDocumentNumber
		{
			get
			{
				return _productionOrderDocumentNumber;
			}
			set
			{
				_productionOrderDocumentNumber = value;
			}
		}

        public string CustomerName
		{
			get
			{
				return _customerName;
			}
			set
			{
				_customerName = value;
			}
		}

        public string ProductGroupDescription
		{
			get
			{
				return _productGroupDescription;
			}
			set
			{
				_productGroupDescription = value;
			}
		}

        public string ProductCode
		{
			get
			{
				return _productCode;
			}
			set
			{
				_productCode = value;
			}
		}

        public string ProductCategoryDescription
		{
			get
			{
				return _productCategoryDescription;
			}
			set
			{
				_productCategoryDescription = value;
			}
		}

        public string Description1
		{
			get
			{
				return _description1;
			}
			set
			{
				_description1 = value;
			}
		}

        public string Description2
		{
			get
			{
				return _description2;
			}
			set
			{
				_description2 = value;
			}
		}

        public string Description3
		{
			get
			{
				return _description3;
			}
			set
			{
				_description3 = value;
			}
		}

        public string Dimensions
		{
			get
			{
				return _dimensions;
			}
			set
			{
				_dimensions = value;
			}
		}

        public int? Grammage
		{
			get
			{
				return _grammage;
			}
			set
			{
				_grammage = value;
			}
		}

        public decimal MainQuantity
		{
			get
			{
				return _mainQuantity;
			}
			set
			{
				_mainQuantity = value;
			}
		}

        public decimal AlternativeQuantity
		{
			get
			{
				return _alternativeQuantity;
			}
			set
			{
				_alternativeQuantity = value;
			}
		}

        public decimal InvoiceQuantity
		{
			get
			{
				return _invoiceQuantity;
			}
			set
			{
				_invoiceQuantity = value;
			}
		}

        public string MainMeasureUnitDescription
		{
			get
			{
				return _mainMeasureUnitDescription;
			}
			set
			{
				_mainMeasureUnitDescription = value;
			}
		}

        public string AlternativeMeasureUnitDescription
		{
			get
			{
				return _alternativeMeasureUnitDescription;
			}
			set
			{
				_alternativeMeasureUnitDescription = value;
			}
		}

        public string InvoiceMeasureUnitDescription
		{
			get
			{
				return _invoiceMeasureUnitDescription;
			}
			set
			{
				_invoiceMeasureUnitDescription = value;
			}
		}

        public decimal ValuePerUnit
		{
			get
			{
				return _valuePerUnit;
			}
			set
			{
				_valuePerUnit = value;
			}
		}

        public decimal AlternativeValuePerUnit
		{
			get
			{
				return _alternativeValuePerUnit;
			}
			set
			{
				_alternativeValuePerUnit = value;
			}
		}

        public decimal InvoiceValuePerUnit
		{
			get
			{
				return _invoiceValuePerUnit;
			}
			set
			{
				_invoiceValuePerUnit = value;
			}
		}

        public string Discount
		{
			get
			{
				return _discount;
			}
			set
			{
				_discount = value;
			}
		}

        public DateTime DeliveryDate
		{
			get
			{
				return _deliveryDate;
			}
			set
			{
				_deliveryDate = value;
			}
		}

        public decimal? Delivered
		{
			get
			{
				return _delivered;
			}
			set
			{
				_delivered = value;
			}
		}

        public string DeclarationDescription
		{
			get
			{
				return _declarationDescription;
			}
			set
			{
				_declarationDescription = value;
			}
		}

        public string CertificationDescription
		{
			get
			{
				return _certificationDescription;
			}
			set
			{
				_certificationDescription = value;
			}
		}

        /// <summary>
        /// IsClosed is a plain flag, and setting it changes nothing else in the row, such as
        /// Delivered or the quantities.
        /// </summary>
        public bool IsClosed
		{
			get
			{
				return _isClosed;
			}
			set
			{
				_isClosed = value;
			}
		}

        public int? CurrencyId
		{
			get
			{
				return _currencyId;
			}
			set
			{
				_currencyId = value;
			}
		}

        public string ProductCustomerReference
		{
			get
			{
				return _productCustomerReference;
			}
			set
			{
				_productCustomerReference = value;
			}
		}

        public int? ProductGroupDecimalsNumber
		{
			get
			{
				return _productGroupDecimalsNumber;
			}
			set
			{
				_productGroupDecimalsNumber = value;
			}
		}

        public bool IsCurrencyDefault
		{
			get
			{
				return _isCurrencyDefault;
			}
			set
			{
				_isCurrencyDefault = value;
			}
		}

        public int ProductGroupPriceDecimalsNumber
		{
			get
			{
				return _productGroupPriceDecimalsNumber;
			}
			set
			{
				_productGroupPriceDecimalsNumber = value;
			}
		}

        /// <summary>
        /// This value reads null until assigned, while InvoiceValuePerUnit always holds a number, 0
        /// by default.
        /// </summary>
        public decimal? ExchangedInvoiceValuePerUnit
		{
			get
			{
				return _exchangedInvoiceValuePerUnit;
			}
			set
			{
				_exchangedInvoiceValuePerUnit = value;
			}
		}

        public string CurrencySymbol
		{
			get
			{
				return _currencySymbol;
			}
			set
			{
				_currencySymbol = value;
			}
		}

        public int ProductTypeId
		{
			get
			{
				return _productTypeId;
			}
			set
			{
				_productTypeId = value;
			}
		}

        public decimal? DiscountAmount
		{
			get
			{
				return _discountAmount;
			}
			set
			{
				_discountAmount = value;
			}
		}

        public decimal? ExchangedDiscountAmount
		{
			get
			{
				return _exchangedDiscountAmount;
			}
			set
			{
				_exchangedDiscountAmount = value;
			}
		}

        public int? CostCenterId
		{
			get
			{
				return _costCenterId;
			}
			set
			{
				_costCenterId = value;
			}
		}

        /// <summary>
        /// Amount is not computed from quantity and value per unit. For a row with InvoiceQuantity
        /// 10 and InvoiceValuePerUnit 2.5, Amount stays null unless 25 is assigned explicitly.
        /// </summary>
        public decimal? Amount
		{
			get
			{
				return _amount;
			}
			set
			{
				_amount = value;
			}
		}

        public decimal? ExchangedAmount
		{
			get
			{
				return _exchangedAmount;
			}
			set
			{
				_exchangedAmount = value;
			}
		}

        public int DefaultPriceDecimalsNumber
		{
			get
			{
				return _defaultPriceDecimalsNumber;
			}
			set
			{
				_defaultPriceDecimalsNumber = value;
			}
		}

        public int? PurchaseRequestId
		{
			get
			{
				return _purchaseRequestId;
			}
			set
			{
				_purchaseRequestId = value;
			}
		}

        public string PurchaseRequestDocumentNumber
		{
			get
			{
				return _purchaseRequestDocumentNumber;
			}
			set
			{
				_purchaseRequestDocumentNumber = value;
			}
		}

        public DateTime? PurchaseRequestDocumentDate
		{
			get
			{
				return _purchaseRequestDocumentDate;
			}
			set
			{
				_purchaseRequestDocumentDate = value;
			}
		}

        public int? PurchaseRequestApplicantUserId
		{
			get
			{
				return _purchaseRequestApplicantUserId;
			}
			set
			{
				_purchaseRequestApplicantUserId = value;
			}
		}

        public int? RequirementApplicantUserId
		{
			get
			{
				return _requirementApplicantUserId;
			}
			set
			{
				_requirementApplicantUserId = value;
			}
		}

        public string PurchaseReference
		{
			get
			{
				return _purchaseReference;
			}
			set
			{
				_purchaseReference = value;
			}
		}

		/// <summary>
		/// The navigation to the parent purchase order is virtual, so a derived proxy type can
		/// override it. It is independent of PurchaseOrderId, and assigning one does not update the
		/// other.
		/// </summary>
		public virtual PurchaseOrderItem PurchaseOrderItem { get; set; }
        /// <summary>
        /// These two are auto-implemented with no field in the list above, and they read false and
        /// null when never assigned.
        /// </summary>
        public bool ProductGroupIsUdcHandled { get; set; }
        public string QualitySupplierDescription { get; set; }
    }
}
