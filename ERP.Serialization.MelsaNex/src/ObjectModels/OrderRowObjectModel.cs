/*
 * Represents one order row for serialization. It holds the bill of materials and customer it
 * belongs to, document and confirmation references, and the ordered, produced, stock and shipped
 * quantities with a price. It also holds lists of deliveries, routing statuses, trips and product
 * transaction rows.
 */
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class OrderRowObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public BomObjectModel bom { get; set; }
		public CustomerObjectModel customer { get; set; }
		public string documentNumber { get; set; }
		public DateTime documentDate { get; set; }
		public string customerReference { get; set; }
		public int? customerReferenceRow { get; set; }
		public DateTime? customerReferenceDate { get; set; }
		public string confirmationNumber { get; set; }
		public DateTime? confirmationDate { get; set; }
		public decimal orderedQuantity { get; set; }
		public decimal producedQuantity { get; set; }
		public decimal stockQuantity { get; set; }
		public decimal price { get; set; }
		/// <summary>
		/// The nullable booleans productionOrderRowIsClosed, hasStatus and salesOrderRowIsClosed
		/// allow a third, unknown state besides true and false.
		/// </summary>
		public bool? productionOrderRowIsClosed { get; set; }
		public string measureUnitCode { get; set; }
		public decimal shippedQuantity { get; set; }
		/// <summary>
		/// None of the four lists is created here, so any reader must allow for null.
		/// </summary>
		public List<DeliveryObjectModel> deliveries { get; set; }
		public List<ProductionOrderRowRoutingStatusObjectModel> productionOrderRowRoutingStatuses { get; set; }
		public List<TripObjectModel> trips { get; set; }
		public List<PlainProductTransactionRowObjectModel> productTransactionRows { get; set; }
		public DateTime? productionDate { get; set; }
		/// <summary>
		/// firstProductionLoad is a single transaction row kept apart from productTransactionRows;
		/// nothing here links the two.
		/// </summary>
		public PlainProductTransactionRowObjectModel firstProductionLoad { get; set; }
		public bool isDeleted { get; set; }
		public int udcNumber { get; set; }
		public CurrencyObjectModel currency { get; set; }
		public bool? hasStatus { get; set; }
		public bool? salesOrderRowIsClosed { get; set; }

		public DateTime? transportDateTime { get; set; }
		public DateTime? lastPlannedDateTime { get; set; }
		public DateTime? shippingDate { get; set; }
	}
}
