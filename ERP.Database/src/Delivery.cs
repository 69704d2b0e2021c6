/*
 * Holds one scheduled shipment of a quantity on a date. The shipment can be linked, through
 * nullable keys, to a sales order row, production order row, purchase order row, product, plant,
 * deposit, destination, transaction type and two sales agents; only DeliveryModeId is required.
 * Key properties write through SetProperty and sit beside matching virtual navigations. A second
 * group of auto-properties and the computed MaxLoadDate come at the end. MaxLoadDate works back
 * from ShippingDate using LeadTime and MaxLoadTime.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database {
	public class Delivery : BaseEntity {
		private int _id;
		private int? _salesOrderRowId;
		private int? _productionOrderRowId;
		private int? _plantId;
		private int? _destinationId;
		private int? _depositId;
		private int? _transactionTypeId;
		private string _customerReference;
		private int? _customerReferenceRow;
		private DateTime? _customerReferenceDate;
		/// <summary>
		/// The only required foreign key; every delivery needs a delivery mode.
		/// </summary>
		private int _deliveryModeId;
		private int _shippingQuantity;
		private int _sequence;
		private DateTime _shippingDate;
		/// <summary>
		/// Kept apart from ShippingDate, so the date first given for a delivery can still be
		/// compared with a later changed one.
		/// </summary>
		private DateTime _originalDate;
		private bool _isDeleted;
		private DateTime _createdAt;
		private DateTime _updatedAt;
		private string _callOffReference;
		private decimal? _price;
		private int? _productId;
		private int? _salesAgentId;
		private int? _salesAgent2Id;
		private decimal? _leadTime;
		private TimeSpan? _maxLoadTime;
		private int? _purchaseOrderRowId;

		/// <summary>
		/// ProductTransactionRows starts empty rather than null.
		/// </summary>
		public Delivery() {
			IsDeleted = false;
			ProductTransactionRows = new ObservableCollection<ProductTransactionRow>();
		}

		public override int Id {
			get { return _id; }
			set {
				SetProperty (ref _id, value);
			}
		}

		public int? SalesOrderRowId {
			get { return _salesOrderRowId; }
			set {
				SetProperty (ref _salesOrderRowId, value);
			}
		}

		public int? ProductionOrderRowId {
			get { return _productionOrderRowId; }
			set {
				SetProperty (ref _productionOrderRowId, value);
			}
		}

		public int? PlantId {
			get { return _plantId; }
			set {
				SetProperty (ref _plantId, value);
			}
		}

		public int? DestinationId {
			get { return _destinationId; }
			set {
				SetProperty (ref _destinationId, value);
			}
		}

		public int? DepositId {
			get { return _depositId; }
			set {
				SetProperty (ref _depositId, value);
			}
		}

		public int? TransactionTypeId {
			get { return _transactionTypeId; }
			set {
				SetProperty (ref _transactionTypeId, value);
			}
		}

		public string CustomerReference {
			get { return _customerReference; }
			set {
				SetProperty (ref _customerReference, value);
			}
		}

		public int? CustomerReferenceRow {
			get { return _customerReferenceRow; }
			set {
				SetProperty (ref _customerReferenceRow, value);
			}
		}

		public DateTime? CustomerReferenceDate {
			get { return _customerReferenceDate; }
			set {
				SetProperty (ref _customerReferenceDate, value);
			}
		}

		public int DeliveryModeId {
			get { return _deliveryModeId; }
			set {
				SetProperty (ref _deliveryModeId, value);
			}
		}

		public int ShippingQuantity {
			get { return _shippingQuantity; }
			set {
				SetProperty (ref _shippingQuantity, value);
			}
		}

		public int Sequence {
			get { return _sequence; }
			set {
				SetProperty (ref _sequence, value);
			}
		}

		public DateTime ShippingDate {
			get { return _shippingDate; }
			set {
				SetProperty (ref _shippingDate, value);
			}
		}

		public DateTime OriginalDate {
			get { return _originalDate; }
			set {
				SetProperty (ref _originalDate, value);
			}
		}

		public override bool IsDeleted {
			get { return _isDeleted; }
			set {
				SetProperty (ref _isDeleted, value);
			}
		}

		public override DateTime CreatedAt {
			get { return _createdAt; }
			set {
				SetProperty (ref _createdAt, value);
			}
		}

		public override DateTime UpdatedAt {
			get { return _updatedAt; }
			set {
				SetProperty (ref _updatedAt, value);
			}
		}

		public string CallOffReference {
			get { return _callOffReference; }
			set {
				SetProperty (ref _callOffReference, value);
			}
		}

		public decimal? Price {
			get { return _price; }
			set {
				SetProperty (ref _price, value);
			}
		}

		public int? ProductId {
			get { return _productId; }
			set {
				SetProperty (ref _productId, value);
			}
		}

		public int? SalesAgentId {
			get { return _salesAgentId; }
			set {
				SetProperty (ref _salesAgentId, value);
			}
		}

		public int? SalesAgent2Id {
			get { return _salesAgent2Id; }
			set {
				SetProperty (ref _salesAgent2Id, value);
			}
		}

		public decimal? LeadTime {
			get { return _leadTime; }
			set {
				SetProperty (ref _leadTime, value);
			}
		}

		public TimeSpan? MaxLoadTime {
			get { return _maxLoadTime; }
			set {
				SetProperty (ref _maxLoadTime, value);
			}
		}

		public int? PurchaseOrderRowId {
			get { return _purchaseOrderRowId; }
			set {
				SetProperty (ref _purchaseOrderRowId, value);
			}
		}

		public virtual DeliveryMode DeliveryMode { get; set; }
		public virtual SalesOrderRow SalesOrderRow { get; set; }
		public virtual Destination Destination { get; set; }
		public virtual ObservableCollection<ProductTransactionRow> ProductTransactionRows { get; set; }
		public virtual ProductionOrderRow ProductionOrderRow { get; set; }
		public virtual Plant Plant { get; set; }
		public virtual Deposit Deposit { get; set; }
		public virtual TransactionType TransactionType { get; set; }
		public virtual Product Product { get; set; }
		public virtual SalesAgent SalesAgent { get; set; }
		public virtual SalesAgent SalesAgent2 { get; set; }
		public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }

		/// <summary>
		/// These three are plain auto-properties: unlike the fields above, their setters do not go
		/// through SetProperty.
		/// </summary>
		public DateTime? DatabaseShippingDate { get; set; }
		public int? DatabaseDestinationId { get; set; }
		public bool? IsUsed { get; set; }
		/// <summary>
		/// With no LeadTime, the result is one day before ShippingDate. Otherwise it is LeadTime
		/// days before, with the decimal truncated toward zero: 2.7 becomes 2. The hours and
		/// minutes of MaxLoadTime are then added to ShippingDate's own time of day; its days and
		/// seconds are ignored. Example: ShippingDate at 00:00, LeadTime 2.7 and MaxLoadTime 14:30
		/// give two days earlier at 14:30. The same inputs with ShippingDate at 09:00 give 23:30.
		/// With both values null, the result is null.
		/// </summary>
		public DateTime? MaxLoadDate {
			get {
				if (MaxLoadTime == null && LeadTime == null) return null;
				if (LeadTime == null && MaxLoadTime != null) return ShippingDate.AddDays(-1).AddHours(MaxLoadTime.Value.Hours).AddMinutes(MaxLoadTime.Value.Minutes);
				if (LeadTime != null && MaxLoadTime == null) return ShippingDate.AddDays((int)-LeadTime);
				if (LeadTime != null && MaxLoadTime != null) return ShippingDate.AddDays((int)-LeadTime).AddHours(MaxLoadTime.Value.Hours).AddMinutes(MaxLoadTime.Value.Minutes);
				return null;
			}
		}
	}
}
