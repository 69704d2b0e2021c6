/*
 * Holds a contract header: code and date, customer, currency with an optional exchange rate, a
 * reference id and type, the customer's own reference, an optional destination, and the ids of two
 * sales agents and three commercial contacts. The constructor starts it with an empty row
 * collection so rows can be added straight away. Properties are plain field-backed get/set pairs
 * without change notification.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    public class ContractItem : BaseViewItem
    {
		private int _id;
		private string _code;
		private DateTime _date;
		private int _customerId;
		private string _customerCode;
		private string _customerName1;
		private string _currency;
		/// <summary>
		/// Nullable, so a contract may carry no exchange rate; nothing here falls back to a
		/// default.
		/// </summary>
		private decimal? _exchangeRateValue;
		private int _referenceId;
		private string _referenceType;
		private string _customerReference;
		private DateTime? _customerReferenceDate;
		private int? _destinationId;
		private string _destinationFullName;
		/// <summary>
		/// Agent and commercial ids are non-nullable ints, so an unassigned one reads as 0, not
		/// null.
		/// </summary>
		private int _salesAgentId;
		private int _salesAgent2Id;
		private int _commercialId;
		private int _commercial2Id;
		private int _commercial3Id;

		public ContractItem()
		{
			ContractRowItems = new ObservableCollection<ContractRowItem>();
		}

		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public string Code
		{
			get => _code;
			set => _code = value;
		}
		public DateTime Date
		{
			get => _date;
			set => _date = value;
		}
		public int CustomerId
		{
			get => _customerId;
			set => _customerId = value;
		}
		public string CustomerCode
		{
			get => _customerCode;
			set => _customerCode = value;
		}
		public string CustomerName1
		{
			get => _customerName1;
			set => _customerName1 = value;
		}
		public string Currency
		{
			get => _currency;
			set => _currency = value;
		}
		public decimal? ExchangeRateValue
		{
			get => _exchangeRateValue;
			set => _exchangeRateValue = value;
		}
		public int ReferenceId
		{
			get => _referenceId;
			set => _referenceId = value;
		}
		public string ReferenceType
		{
			get => _referenceType;
			set => _referenceType = value;
		}
		public string CustomerReference
		{
			get => _customerReference;
			set => _customerReference = value;
		}
		public DateTime? CustomerReferenceDate
		{
			get => _customerReferenceDate;
			set => _customerReferenceDate = value;
		}
		public int? DestinationId
		{
			get => _destinationId;
			set => _destinationId = value;
		}
		public string DestinationFullName
		{
			get => _destinationFullName;
			set => _destinationFullName = value;
		}
		public int SalesAgentId
		{
			get => _salesAgentId;
			set => _salesAgentId = value;
		}
		public int SalesAgent2Id
		{
			get => _salesAgent2Id;
			set => _salesAgent2Id = value;
		}
		public int CommercialId
		{
			get => _commercialId;
			set => _commercialId = value;
		}
		public int Commercial2Id
		{
			get => _commercial2Id;
			set => _commercial2Id = value;
		}
		public int Commercial3Id
		{
			get => _commercial3Id;
			set => _commercial3Id = value;
		}
		
		/// <summary>
		/// Adding a ContractRowItem here does not set that row's ContractId or ContractItem, so the
		/// caller links both sides; as an ObservableCollection it raises collection-change events
		/// that bound lists can follow.
		/// </summary>
		public virtual ObservableCollection<ContractRowItem> ContractRowItems { get; set; }
	}
}
