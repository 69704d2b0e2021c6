/*
 * Represents one outbound product row for consignment stock, carrying order numbers, product and
 * group data, quantities in main, alternative and invoice units, prices, discounts, VAT and Conai
 * values. Most members are plain field-backed properties; the working part is the pair
 * MissingQuantity and SelectedQuantity. MissingQuantity is recomputed from InvoiceQuantity and
 * ConsignmentStockQuantity on each read, and the SelectedQuantity setter uses it as an upper
 * bound, then raises a change notification and calls the OnQuantityEdit callback so an owner can
 * react to every edit. GroupingId also raises a notification; the other setters do not.
 */
using System;
using System.Collections.Generic;

namespace ERP.Database.Views
{
    public class ConsignmentStockOutboundProductTransactionRowItem : BaseViewItem
    {
		private int _id;
		private int _productTransactionId;
		private int _productGroupId;
		private int? _productCategoryId;
		private int _productId;
		private int? _deliveryId;
		private int _rowNumber;
		private string _deliveryOrderNumber;
		private string _productionOrderNumber;
		private string _purchaseOrderNumber;
		private string _productCode;
		private int? _vatId;
		private string _description1;
		private string _description2;
		private string _description3;
		private decimal _dimension1;
		private decimal _dimension2;
		private decimal _dimension3;
		private decimal _discount1;
		private decimal _discount2;
		private int _udcNumber;
		private string _productCustomerReference;
		private string _productGroupDescription;
		private string _productCategoryDescription;
		private string _mainMeasureUnit;
		private decimal _mainQuantity;
		private decimal? _valuePerUnit;
		private string _alternativeMeasureUnit;
		private decimal _alternativeQuantity;
		private decimal? _alternativeValuePerUnit;
		private string _invoiceMeasureUnit;
		private int? _invoiceMeasureUnitId;
		/// <summary>
		/// Nullable, like the other decimal? fields; MissingQuantity reads a null invoice quantity
		/// as zero.
		/// </summary>
		private decimal? _invoiceQuantity;
		private decimal? _invoiceValuePerUnit;
		private string _certificationCode;
		private string _certificationDescription;
		private string _declarationCode;
		private string _declarationDescription;
		private decimal? _grossAmount;
		private decimal? _discountAmount;
		private decimal? _rowAmount;
		/// <summary>
		/// Decimal counts for quantities and prices are stored here but not applied by this class;
		/// no value it computes is rounded with them.
		/// </summary>
		private int _productGroupDecimalsNumber;
		private int _productGroupPriceDecimalsNumber;
		private bool _isClosed;
		private string _chargeOrderNumber;
		private decimal? _rowDiscountAmount;
		private int? _productionOrderRowId;
		private int? _salesOrderRowId;
		private int _mainMeasureUnitType;
		private int _alternativeMeasureUnitType;
		private int? _invoiceMeasureUnitType;
		private decimal? _conaiWeight;
		private int? _salesOrderType;
		private bool _isPalletMovement;
		private string _conaiDescription;
		private string _conaiCode;
		private bool _isInInvoice;
		/// <summary>
		/// The VAT and net amounts are stored values; this class does not derive one from another,
		/// so they agree only if the loader supplies matching figures.
		/// </summary>
		private decimal _vatAmount;
		private decimal _netAmountWithVat;
		private decimal _netAmountWithoutVat;
		private string _orderCustomerReference;
		private int? _salesOrderId;
		/// <summary>
		/// Subtracted from the invoice quantity in MissingQuantity, so a change here moves the
		/// upper bound that SelectedQuantity accepts.
		/// </summary>
		private decimal _consignmentStockQuantity;
		private int? _conaiId;
		private DateTime? _conaiPriceDate;
		private decimal? _manualDiscountAmount;

		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public int ProductTransactionId
		{
			get => _productTransactionId;
			set => _productTransactionId = value;
		}
		public int ProductGroupId
		{
			get => _productGroupId;
			set => _productGroupId = value;
		}
		public int? ProductCategoryId
		{
			get => _productCategoryId;
			set => _productCategoryId = value;
		}
		public int ProductId
		{
			get => _productId;
			set => _productId = value;
		}
		public int? DeliveryId
		{
			get => _deliveryId;
			set => _deliveryId = value;
		}
		public int RowNumber
		{
			get => _rowNumber;
			set => _rowNumber = value;
		}
		public string DeliveryOrderNumber
		{
			get => _deliveryOrderNumber;
			set => _deliveryOrderNumber = value;
		}
		public string ProductionOrderNumber
		{
			get => _productionOrderNumber;
			set => _productionOrderNumber = value;
		}
		public string PurchaseOrderNumber
		{
			get => _purchaseOrderNumber;
			set => _purchaseOrderNumber = value;
		}
		public string ProductCode
		{
			get => _productCode;
			set => _productCode = value;
		}
		public int? VatId
		{
			get => _vatId;
			set => _vatId = value;
		}
		public string Description1
		{
			get => _description1;
			set => _description1 = value;
		}
		public string Description2
		{
			get => _description2;
			set => _description2 = value;
		}
		public string Description3
		{
			get => _description3;
			set => _description3 = value;
		}
		public decimal Dimension1
		{
			get => _dimension1;
			set => _dimension1 = value;
		}
		public decimal Dimension2
		{
			get => _dimension2;
			set => _dimension2 = value;
		}
		public decimal Dimension3
		{
			get => _dimension3;
			set => _dimension3 = value;
		}
		public decimal Discount1
		{
			get => _discount1;
			set => _discount1 = value;
		}
		public decimal Discount2
		{
			get => _discount2;
			set => _discount2 = value;
		}
		public int UdcNumber
		{
			get => _udcNumber;
			set => _udcNumber = value;
		}
		public string ProductCustomerReference
		{
			get => _productCustomerReference;
			set => _productCustomerReference = value;
		}
		public string ProductGroupDescription
		{
			get => _productGroupDescription;
			set => _productGroupDescription = value;
		}
		public string ProductCategoryDescription
		{
			get => _productCategoryDescription;
			set => _productCategoryDescription = value;
		}
		public string MainMeasureUnit
		{
			get => _mainMeasureUnit;
			set => _mainMeasureUnit = value;
		}
		public decimal MainQuantity
		{
			get => _mainQuantity;
			set => _mainQuantity = value;
		}
		public decimal? ValuePerUnit
		{
			get => _valuePerUnit;
			set => _valuePerUnit = value;
		}
		public string AlternativeMeasureUnit
		{
			get => _alternativeMeasureUnit;
			set => _alternativeMeasureUnit = value;
		}
		public decimal AlternativeQuantity
		{
			get => _alternativeQuantity;
			set => _alternativeQuantity = value;
		}
		public decimal? AlternativeValuePerUnit
		{
			get => _alternativeValuePerUnit;
			set => _alternativeValuePerUnit = value;
		}
		public string InvoiceMeasureUnit
		{
			get => _invoiceMeasureUnit;
			set => _invoiceMeasureUnit = value;
		}
		public int? InvoiceMeasureUnitId
		{
			get => _invoiceMeasureUnitId;
			set => _invoiceMeasureUnitId = value;
		}
		public decimal? InvoiceQuantity
		{
			get => _invoiceQuantity;
			set => _invoiceQuantity = value;
		}
		public decimal? InvoiceValuePerUnit
		{
			get => _invoiceValuePerUnit;
			set => _invoiceValuePerUnit = value;
		}
		public string CertificationCode
		{
			get => _certificationCode;
			set => _certificationCode = value;
		}
		public string CertificationDescription
		{
			get => _certificationDescription;
			set => _certificationDescription = value;
		}
		public string DeclarationCode
		{
			get => _declarationCode;
			set => _declarationCode = value;
		}
		public string DeclarationDescription
		{
			get => _declarationDescription;
			set => _declarationDescription = value;
		}
		public decimal? GrossAmount
		{
			get => _grossAmount;
			set => _grossAmount = value;
		}
		public decimal? DiscountAmount
		{
			get => _discountAmount;
			set => _discountAmount = value;
		}
		public decimal? RowAmount
		{
			get => _rowAmount;
			set => _rowAmount = value;
		}
		public int ProductGroupDecimalsNumber
		{
			get => _productGroupDecimalsNumber;
			set => _productGroupDecimalsNumber = value;
		}
		public int ProductGroupPriceDecimalsNumber
		{
			get => _productGroupPriceDecimalsNumber;
			set => _productGroupPriceDecimalsNumber = value;
		}
		public bool IsClosed
		{
			get => _isClosed;
			set => _isClosed = value;
		}
		public string ChargeOrderNumber
		{
			get => _chargeOrderNumber;
			set => _chargeOrderNumber = value;
		}
		public decimal? RowDiscountAmount
		{
			get => _rowDiscountAmount;
			set => _rowDiscountAmount = value;
		}
		public int? ProductionOrderRowId
		{
			get => _productionOrderRowId;
			set => _productionOrderRowId = value;
		}
		public int? SalesOrderRowId
		{
			get => _salesOrderRowId;
			set => _salesOrderRowId = value;
		}
		public int MainMeasureUnitType
		{
			get => _mainMeasureUnitType;
			set => _mainMeasureUnitType = value;
		}
		public int AlternativeMeasureUnitType
		{
			get => _alternativeMeasureUnitType;
			set => _alternativeMeasureUnitType = value;
		}
		public int? InvoiceMeasureUnitType
		{
			get => _invoiceMeasureUnitType;
			set => _invoiceMeasureUnitType = value;
		}
		public decimal? ConaiWeight
		{
			get => _conaiWeight;
			set => _conaiWeight = value;
		}
		public int? SalesOrderType
		{
			get => _salesOrderType;
			set => _salesOrderType = value;
		}
		public bool IsPalletMovement
		{
			get => _isPalletMovement;
			set => _isPalletMovement = value;
		}
		public string ConaiDescription
		{
			get => _conaiDescription;
			set => _conaiDescription = value;
		}
		public string ConaiCode
		{
			get => _conaiCode;
			set => _conaiCode = value;
		}
		public bool IsInInvoice
		{
			get => _isInInvoice;
			set => _isInInvoice = value;
		}
		public decimal VatAmount
		{
			get => _vatAmount;
			set => _vatAmount = value;
		}
		public decimal NetAmountWithVat
		{
			get => _netAmountWithVat;
			set => _netAmountWithVat = value;
		}
		public decimal NetAmountWithoutVat
		{
			get => _netAmountWithoutVat;
			set => _netAmountWithoutVat = value;
		}
		public string OrderCustomerReference
		{
			get => _orderCustomerReference;
			set => _orderCustomerReference = value;
		}
		public int? SalesOrderId
		{
			get => _salesOrderId;
			set => _salesOrderId = value;
		}
		public decimal ConsignmentStockQuantity
		{
			get => _consignmentStockQuantity;
			set => _consignmentStockQuantity = value;
		}
		public int? ConaiId
		{
			get => _conaiId;
			set => _conaiId = value;
		}
		public DateTime? ConaiPriceDate
		{
			get => _conaiPriceDate;
			set => _conaiPriceDate = value;
		}
		public decimal? ManualDiscountAmount
		{
			get => _manualDiscountAmount;
			set => _manualDiscountAmount = value;
		}
		
		/// <summary>
		/// Link to the owning outbound transaction, declared virtual so a derived type can override
		/// it; nothing in this class sets it.
		/// </summary>
		public virtual OutboundProductTransactionItem OutboundProductTransactionItem { get; set; }

		/// <summary>
		/// A list of rows of this same type; no constructor creates it, so it is null until a
		/// caller assigns it.
		/// </summary>
		public List<ConsignmentStockOutboundProductTransactionRowItem> TemporaryRows { get; set; }
		/// <summary>
		/// Callback that the SelectedQuantity setter calls with this row after every assignment,
		/// whether the value was accepted or rejected; leaving it null simply skips the call.
		/// </summary>
		public Action<ConsignmentStockOutboundProductTransactionRowItem> OnQuantityEdit { get; set; }

		/// <summary>
		/// Computed on each read: the invoice quantity, or 0 when it is null, minus the consignment
		/// stock quantity. For example invoice 10 and consignment 4 give 6; a null invoice with
		/// consignment 4 gives -4. The result can be negative and is not cached, so later changes
		/// to either input move it at once.
		/// </summary>
		public decimal MissingQuantity => (InvoiceQuantity ?? 0) - ConsignmentStockQuantity;

		/// <summary>
		/// Starts at 0, which matters because a rejected assignment falls back to the value held
		/// before it.
		/// </summary>
		private decimal _selectedQuantity;
		public decimal SelectedQuantity
		{
			get => _selectedQuantity;
			set
			{
				// The previous value is saved first so that an assignment above the limit can be
				// undone.
				decimal oldValue = _selectedQuantity;
				_selectedQuantity = value;
				// Only an upper bound is checked, against MissingQuantity as it stands at this
				// moment. With MissingQuantity 6, setting 7 restores the old value, while setting
				// 6 or any smaller value, negative included, is kept. A value already stored is
				// not re-checked if MissingQuantity later shrinks.
				if (_selectedQuantity > MissingQuantity)
				{
					_selectedQuantity = oldValue;
				}
				// Notification and callback run even when the value was rolled back, so bindings
				// that pushed the rejected number can be refreshed to the kept value.
				NotifyPropertyChanged("SelectedQuantity");
				// Called after the notification, so a handler that reads SelectedQuantity already
				// sees the final kept value.
				OnQuantityEdit?.Invoke(this);
			}
		}

		/// <summary>
		/// Unlike most fields here, this one sits behind a setter that raises a change notification
		/// on every assignment, even when the value is the same.
		/// </summary>
		private int _groupingId;
		public int GroupingId 
		{
			get => _groupingId;
			set
			{
				_groupingId = value;
				NotifyPropertyChanged("GroupingId");
			}
		}
	}
}
