/*
 * Holds one row of a contract: row number, the product with its code and three descriptions,
 * price, quantity, expiry date, carriage and transport descriptions, and progress figures such as
 * ordered, delivered and remaining quantities. Each row points back to its header both through
 * ContractId and through the ContractItem reference, and this class does not keep the two in
 * agreement. All members are plain field-backed get/set pairs with no change notification.
 */
using System;

namespace ERP.Database.Views
{
    public class ContractRowItem : BaseViewItem
    {
		private int _id;
		private int _contractId;
		private int _rowNumber;
		private int _productId;
		private string _productCode;
		private string _productDescription;
		private string _productDescription2;
		private string _productDescription3;
		/// <summary>
		/// Nullable bools give three states, so a check can be on, off, or not specified; code
		/// reading them must handle null.
		/// </summary>
		private bool? _isQuantityCheckEnabled;
		private bool? _isExpirationDateCheckEnabled;
		private decimal _price;
		private string _carriageTypeDescription;
		private string _transportTypeDescription;
		private decimal _quantity;
		/// <summary>
		/// Non-nullable, so a row loaded without an expiry date reads as DateTime.MinValue.
		/// </summary>
		private DateTime _expirationDate;
		/// <summary>
		/// Decimal counts for quantity and price are only stored; no property here rounds with
		/// them.
		/// </summary>
		private int _productGroupDecimalNumber;
		private int _productGroupPriceDecimalNumber;
		private int _linkedOrderRows;
		/// <summary>
		/// The remaining, ordered, delivered and remaining-to-ship figures are stored
		/// independently; none is derived from Quantity or the others, so they agree only if the
		/// source supplies matching numbers.
		/// </summary>
		private decimal _remaining;
		private decimal _orderedQuantity;
		private decimal _deliveredQuantity;
		private decimal _remainingToShip;
		/// <summary>
		/// Nullable, unlike the other quantity fields, so an absent value stays distinct from zero.
		/// </summary>
		private decimal? _producedInternally;

		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public int ContractId
		{
			get => _contractId;
			set => _contractId = value;
		}
		public int RowNumber
		{
			get => _rowNumber;
			set => _rowNumber = value;
		}
		public int ProductId
		{
			get => _productId;
			set => _productId = value;
		}
		public string ProductCode
		{
			get => _productCode;
			set => _productCode = value;
		}
		public string ProductDescription
		{
			get => _productDescription;
			set => _productDescription = value;
		}
		public string ProductDescription2
		{
			get => _productDescription2;
			set => _productDescription2 = value;
		}
		public string ProductDescription3
		{
			get => _productDescription3;
			set => _productDescription3 = value;
		}
		public bool? IsQuantityCheckEnabled
		{
			get => _isQuantityCheckEnabled;
			set => _isQuantityCheckEnabled = value;
		}
		public bool? IsExpirationDateCheckEnabled
		{
			get => _isExpirationDateCheckEnabled;
			set => _isExpirationDateCheckEnabled = value;
		}
		public decimal Price
		{
			get => _price;
			set => _price = value;
		}
		public string CarriageTypeDescription
		{
			get => _carriageTypeDescription;
			set => _carriageTypeDescription = value;
		}
		public string TransportTypeDescription
		{
			get => _transportTypeDescription;
			set => _transportTypeDescription = value;
		}
		public decimal Quantity
		{
			get => _quantity;
			set => _quantity = value;
		}
		public DateTime ExpirationDate
		{
			get => _expirationDate;
			set => _expirationDate = value;
		}
		public int ProductGroupDecimalNumber
		{
			get => _productGroupDecimalNumber;
			set => _productGroupDecimalNumber = value;
		}
		public int ProductGroupPriceDecimalNumber
		{
			get => _productGroupPriceDecimalNumber;
			set => _productGroupPriceDecimalNumber = value;
		}
		public int LinkedOrderRows
		{
			get => _linkedOrderRows;
			set => _linkedOrderRows = value;
		}
		public decimal Remaining
		{
			get => _remaining;
			set => _remaining = value;
		}
		public decimal OrderedQuantity
		{
			get => _orderedQuantity;
			set => _orderedQuantity = value;
		}
		public decimal DeliveredQuantity
		{
			get => _deliveredQuantity;
			set => _deliveredQuantity = value;
		}
		public decimal RemainingToShip
		{
			get => _remainingToShip;
			set => _remainingToShip = value;
		}
		public decimal? ProducedInternally
		{
			get => _producedInternally;
			set => _producedInternally = value;
		}
		
		public virtual ContractItem ContractItem { get; set; }		
	}
}
