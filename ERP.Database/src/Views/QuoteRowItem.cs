/*
 * Holds one quote row: the quote, optional estimate, product, closing code, BOM and linked order,
 * product texts, quantity, price, discounts, closing state and request quality data. The backed
 * properties are plain get and set members over private fields with no checks, and the last four
 * are auto-implemented. QuoteItem navigates to the parent quote beside the plain QuoteId, and
 * neither updates the other.
 */
namespace ERP.Database.Views
{
    public class QuoteRowItem : BaseViewItem

    {
		private int _id;
		private int _quoteId;
		private int? _estimateId;
		private int _productId;
		private int? _closingCodeId;
		private int _productGroupId;
		private string _productGroupDescription;
		private string _productCode;
		private string _productDescription1;
		private string _productDescription2;
		private string _productDescription3;
		private decimal _quantity;
		/// <summary>
		/// DecimalsNumber and PriceDecimalsNumber are stored counts only. Quantity and Price keep
		/// whatever precision they are given, so a Price of 1.23456 stays 1.23456 even when
		/// PriceDecimalsNumber is 2.
		/// </summary>
		private int _decimalsNumber;
		private decimal _price;
		/// <summary>
		/// Discounts is text, and this class derives no discounted price from it.
		/// </summary>
		private string _discounts;
		private bool _isClosed;
		private string _closingCodeDescription;
		private int? _bomId;
		private int _priceDecimalsNumber;
		/// <summary>
		/// LinkedOrderId and LinkedOrder are set separately, so the text can be present while the
		/// id is null, or the reverse.
		/// </summary>
		private int? _linkedOrderId;
		private string _linkedOrder;
		/// <summary>
		/// PriceM2 is nullable while Price is not, so an unset PriceM2 reads null but an unset
		/// Price reads 0. Neither is computed from the other.
		/// </summary>
		private decimal? _priceM2;
		private string _requestQualityCode;
		private string _requestQualityDescription;
		private string _outerLinerColor;
		/// <summary>
		/// RowNumber is an int, so rows sort numerically with 9 before 10, unlike the text row
		/// number in PurchaseOrderRowItem.
		/// </summary>
		private int _rowNumber;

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

        public int QuoteId
		{
			get
			{
				return _quoteId;
			}
			set
			{
				_quoteId = value;
			}
		}

        public int? EstimateId
		{
			get
			{
				return _estimateId;
			}
			set
			{
				_estimateId = value;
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

        public int? ClosingCodeId
		{
			get
			{
				return _closingCodeId;
			}
			set
			{
				_closingCodeId = value;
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

        public decimal Quantity
		{
			get
			{
				return _quantity;
			}
			set
			{
				_quantity = value;
			}
		}

        public int DecimalsNumber
		{
			get
			{
				return _decimalsNumber;
			}
			set
			{
				_decimalsNumber = value;
			}
		}

        public decimal Price
		{
			get
			{
				return _price;
			}
			set
			{
				_price = value;
			}
		}

        public string Discounts
		{
			get
			{
				return _discounts;
			}
			set
			{
				_discounts = value;
			}
		}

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

        public string ClosingCodeDescription
		{
			get
			{
				return _closingCodeDescription;
			}
			set
			{
				_closingCodeDescription = value;
			}
		}

        public int? BomId
		{
			get
			{
				return _bomId;
			}
			set
			{
				_bomId = value;
			}
		}

        public int PriceDecimalsNumber
		{
			get
			{
				return _priceDecimalsNumber;
			}
			set
			{
				_priceDecimalsNumber = value;
			}
		}

        public int? LinkedOrderId
		{
			get
			{
				return _linkedOrderId;
			}
			set
			{
				_linkedOrderId = value;
			}
		}

        public string LinkedOrder
		{
			get
			{
				return _linkedOrder;
			}
			set
			{
				_linkedOrder = value;
			}
		}

        public decimal? PriceM2
		{
			get
			{
				return _priceM2;
			}
			set
			{
				_priceM2 = value;
			}
		}

        public string RequestQualityCode
		{
			get
			{
				return _requestQualityCode;
			}
			set
			{
				_requestQualityCode = value;
			}
		}

        public string RequestQualityDescription
		{
			get
			{
				return _requestQualityDescription;
			}
			set
			{
				_requestQualityDescription = value;
			}
		}

        public string OuterLinerColor
		{
			get
			{
				return _outerLinerColor;
			}
			set
			{
				_outerLinerColor = value;
			}
		}

        public int RowNumber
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

		public virtual QuoteItem QuoteItem { get; set; }
        /// <summary>
        /// ExchangeRateValue is a non-nullable decimal that reads 0 when never assigned, and
        /// dividing a decimal by that 0 throws DivideByZeroException.
        /// </summary>
        public decimal ExchangeRateValue { get; set; }

        /// <summary>
        /// The row's amount and unit price in the estimate's other currency; filled by the screen
        /// from the exchange rate, not read from the view.
        /// </summary>
        public decimal? EstimateAlternativeAmount { get; set; }
        /// <summary>
        /// Like EstimateAlternativeAmount, this is nullable, so null stays distinct from a price of
        /// 0.
        /// </summary>
        public decimal? EstimateAlternativePricePerUnit { get; set; }
    }
}
