/*
 * Holds one product transaction row: the transaction type, document number and date, customer,
 * product with its group and category, quantities, amounts, and an optional invoice number and
 * date. Each property is a plain get and set over its own field with no checks. The Id override
 * sits among the other properties rather than first, and member order has no effect on behavior.
 */
using System;
using MongoDB.Bson;

namespace ERP.Database.Views
{
    public class RebateProductTransactionItem : BaseViewItem

    {
		private string _transactionTypeDescription;
		/// <summary>
		/// DocumentDate is non-nullable and reads DateTime.MinValue until set. InvoiceDate is
		/// nullable, so a row with no invoice can keep both InvoiceNumber and InvoiceDate null.
		/// </summary>
		private DateTime _documentDate;
		private string _documentNumber;
		private string _customerCode;
		private string _customerName1;
		private string _productCode;
		private string _productDescription1;
		private string _productDescription2;
		private string _productDescription3;
		/// <summary>
		/// The quantities and amounts are all nullable decimals, so each one can be null
		/// independently of the others.
		/// </summary>
		private decimal? _mainQuantity;
		private decimal? _m2Quantity;
		/// <summary>
		/// NetAmount, GrossAmount and DiscountAmount are stored separately, and nothing checks that
		/// gross minus discount equals net. Values of 100, 10 and 95 are accepted together.
		/// </summary>
		private decimal? _netAmount;
		private int _id;
		private int _customerId;
		private int _productGroupId;
		private int _productId;
		/// <summary>
		/// ProductCategoryId is a plain int here, whereas PurchaseOrderRowItem holds it as int?, so
		/// a missing category reads 0 in this class.
		/// </summary>
		private int _productCategoryId;
		/// <summary>
		/// TransactionTypeId and TransactionTypeDescription are independent fields, and changing
		/// the id does not refresh the description.
		/// </summary>
		private int _transactionTypeId;
		private string _invoiceNumber;
		private DateTime? _invoiceDate;
		private decimal? _grossAmount;
		private decimal? _discountAmount;

        public string TransactionTypeDescription
		{
			get
			{
				return _transactionTypeDescription;
			}
			set
			{
				_transactionTypeDescription = value;
			}
		}

        public DateTime DocumentDate
		{
			get
			{
				return _documentDate;
			}
			set
			{
				_documentDate = value;
			}
		}

        public string DocumentNumber
		{
			get
			{
				return _documentNumber;
			}
			set
			{
				_documentNumber = value;
			}
		}

        public string CustomerCode
		{
			get
			{
				return _customerCode;
			}
			set
			{
				_customerCode = value;
			}
		}

        public string CustomerName1
		{
			get
			{
				return _customerName1;
			}
			set
			{
				_customerName1 = value;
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

        public string ProductDescription1
		{
			get
			{
				return _productDescription1;
			}
			set
			{
				_productDescription1 = value;
			}
		}

        public string ProductDescription2
		{
			get
			{
				return _productDescription2;
			}
			set
			{
				_productDescription2 = value;
			}
		}

        public string ProductDescription3
		{
			get
			{
				return _productDescription3;
			}
			set
			{
				_productDescription3 = value;
			}
		}

        public decimal? MainQuantity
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

        public decimal? M2Quantity
		{
			get
			{
				return _m2Quantity;
			}
			set
			{
				_m2Quantity = value;
			}
		}

        public decimal? NetAmount
		{
			get
			{
				return _netAmount;
			}
			set
			{
				_netAmount = value;
			}
		}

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

        public int CustomerId
		{
			get
			{
				return _customerId;
			}
			set
			{
				_customerId = value;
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

        public int ProductCategoryId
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

        public int TransactionTypeId
		{
			get
			{
				return _transactionTypeId;
			}
			set
			{
				_transactionTypeId = value;
			}
		}

        public string InvoiceNumber
		{
			get
			{
				return _invoiceNumber;
			}
			set
			{
				_invoiceNumber = value;
			}
		}

        public DateTime? InvoiceDate
		{
			get
			{
				return _invoiceDate;
			}
			set
			{
				_invoiceDate = value;
			}
		}

        public decimal? GrossAmount
		{
			get
			{
				return _grossAmount;
			}
			set
			{
				_grossAmount = value;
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
    }
}
