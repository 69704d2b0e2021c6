/*
 * Carries one delivery-check row: the delivery id, the outbound document with its quantities,
 * units and unit values, the scheduled trip with carrier, shipping quantity and delivery mode, and
 * text columns for routing cycles and for raw and subcontractor material. Every property is a
 * plain get/set over a private field, with no checks. Dates, quantities and values are nullable,
 * so a delivery with no outbound document or no scheduled trip yet holds null there instead of a
 * default date or 0. The constructor presets the main measure unit, and DeliveryItem links the row
 * to its delivery.
 */
using System;

namespace ERP.Database.Views
{
		/// <summary>
		/// DeliveryId is declared here next to the inherited Id; this class does not override Id.
		/// </summary>
		public class DeliveryCheckItem : BaseViewItem
	{


		// Fields
		private int _deliveryId;

		private string _outboundTransactionTypeCode;

		private string _outboundTransactionTypeDescription;

		private string _outboundDocumentNumber;

		/// <summary>
		/// Nullable dates: null means no outbound document date or transport time is stored, rather
		/// than DateTime.MinValue.
		/// </summary>
		private DateTime? _outboundDocumentDate;

		private DateTime? _outboundTransportDateTime;

		/// <summary>
		/// Decimal quantities and unit values allow fractions; null means the document has no such
		/// figure.
		/// </summary>
		private decimal? _outboundMainQuantity;

		/// <summary>
		/// A unit code stored as text; the constructor gives it a starting value.
		/// </summary>
		private string _outboundMainMeasureUnit;

		private decimal? _outboundValuePerUnit;

		private decimal? _outboundInvoiceQuantity;

		private string _outboundInvoiceMeasureUnit;

		private decimal? _outboundInvoiceValuePerUnit;

		private string _scheduledTripDocumentNumber;

		private DateTime? _scheduledTripTransportDateTime;

		private string _scheduledTripCarrierDescription;

		/// <summary>
		/// A whole-number int?, unlike the decimal outbound quantities, and null when no trip
		/// quantity is stored.
		/// </summary>
		private int? _scheduledTripShippingQuantity;

		private string _scheduledTripDeliveryModeCode;

		private string _scheduledTripDeliveryModeDescription;

		/// <summary>
		/// Kept as text and returned as stored; this class does not parse it into a color.
		/// </summary>
		private string _scheduledTripDeliveryModeColor;

		private int? _outboundUdcNumber;

		private string _routingCycle;

		/// <summary>
		/// Held as text next to _routingCycle, with no comparison between the two here.
		/// </summary>
		private string _realRoutingCycle;

		/// <summary>
		/// The material columns are strings, so any figures arrive already formatted and are not
		/// summed or compared here.
		/// </summary>
		private string _orderedRawMaterial;

		private string _arrivedRawMaterial;

		private string _reservedRawMaterial;

		private string _orderedSubcontractorMaterial;

		private string _arrivedSubcontractorMaterial;


		/// <summary>
		/// Every new row starts with the main measure unit preset to the fixed code "20"; any later
		/// assignment, such as from loaded data, replaces it, and assigning null clears it. The
		/// invoice measure unit has no preset and stays null until set.
		/// </summary>
		public DeliveryCheckItem()
		{
			this.OutboundMainMeasureUnit = "20";
		}


		// Properties
		public int DeliveryId
		{
			get
			{
				return this._deliveryId;
			}
			set
			{
				this._deliveryId = value;
			}
		}

		public string OutboundTransactionTypeCode
		{
			get
			{
				return this._outboundTransactionTypeCode;
			}
			set
			{
				this._outboundTransactionTypeCode = value;
			}
		}

		public string OutboundTransactionTypeDescription
		{
			get
			{
				return this._outboundTransactionTypeDescription;
			}
			set
			{
				this._outboundTransactionTypeDescription = value;
			}
		}

		public string OutboundDocumentNumber
		{
			get
			{
				return this._outboundDocumentNumber;
			}
			set
			{
				this._outboundDocumentNumber = value;
			}
		}

		public DateTime? OutboundDocumentDate
		{
			get
			{
				return this._outboundDocumentDate;
			}
			set
			{
				this._outboundDocumentDate = value;
			}
		}

		public DateTime? OutboundTransportDateTime
		{
			get
			{
				return this._outboundTransportDateTime;
			}
			set
			{
				this._outboundTransportDateTime = value;
			}
		}

		public decimal? OutboundMainQuantity
		{
			get
			{
				return this._outboundMainQuantity;
			}
			set
			{
				this._outboundMainQuantity = value;
			}
		}

		public string OutboundMainMeasureUnit
		{
			get
			{
				return this._outboundMainMeasureUnit;
			}
			set
			{
				this._outboundMainMeasureUnit = value;
			}
		}

		public decimal? OutboundValuePerUnit
		{
			get
			{
				return this._outboundValuePerUnit;
			}
			set
			{
				this._outboundValuePerUnit = value;
			}
		}

		public decimal? OutboundInvoiceQuantity
		{
			get
			{
				return this._outboundInvoiceQuantity;
			}
			set
			{
				this._outboundInvoiceQuantity = value;
			}
		}

		public string OutboundInvoiceMeasureUnit
		{
			get
			{
				return this._outboundInvoiceMeasureUnit;
			}
			set
			{
				this._outboundInvoiceMeasureUnit = value;
			}
		}

		public decimal? OutboundInvoiceValuePerUnit
		{
			get
			{
				return this._outboundInvoiceValuePerUnit;
			}
			set
			{
				this._outboundInvoiceValuePerUnit = value;
			}
		}

		public string ScheduledTripDocumentNumber
		{
			get
			{
				return this._scheduledTripDocumentNumber;
			}
			set
			{
				this._scheduledTripDocumentNumber = value;
			}
		}

		public DateTime? ScheduledTripTransportDateTime
		{
			get
			{
				return this._scheduledTripTransportDateTime;
			}
			set
			{
				this._scheduledTripTransportDateTime = value;
			}
		}

		public string ScheduledTripCarrierDescription
		{
			get
			{
				return this._scheduledTripCarrierDescription;
			}
			set
			{
				this._scheduledTripCarrierDescription = value;
			}
		}

		public int? ScheduledTripShippingQuantity
		{
			get
			{
				return this._scheduledTripShippingQuantity;
			}
			set
			{
				this._scheduledTripShippingQuantity = value;
			}
		}

		public string ScheduledTripDeliveryModeCode
		{
			get
			{
				return this._scheduledTripDeliveryModeCode;
			}
			set
			{
				this._scheduledTripDeliveryModeCode = value;
			}
		}

		public string ScheduledTripDeliveryModeDescription
		{
			get
			{
				return this._scheduledTripDeliveryModeDescription;
			}
			set
			{
				this._scheduledTripDeliveryModeDescription = value;
			}
		}

		public string ScheduledTripDeliveryModeColor
		{
			get
			{
				return this._scheduledTripDeliveryModeColor;
			}
			set
			{
				this._scheduledTripDeliveryModeColor = value;
			}
		}

		public int? OutboundUdcNumber
		{
			get
			{
				return this._outboundUdcNumber;
			}
			set
			{
				this._outboundUdcNumber = value;
			}
		}

		public string RoutingCycle
		{
			get
			{
				return this._routingCycle;
			}
			set
			{
				this._routingCycle = value;
			}
		}

		public string RealRoutingCycle
		{
			get
			{
				return this._realRoutingCycle;
			}
			set
			{
				this._realRoutingCycle = value;
			}
		}

		public string OrderedRawMaterial
		{
			get
			{
				return this._orderedRawMaterial;
			}
			set
			{
				this._orderedRawMaterial = value;
			}
		}

		public string ArrivedRawMaterial
		{
			get
			{
				return this._arrivedRawMaterial;
			}
			set
			{
				this._arrivedRawMaterial = value;
			}
		}

		public string ReservedRawMaterial
		{
			get
			{
				return this._reservedRawMaterial;
			}
			set
			{
				this._reservedRawMaterial = value;
			}
		}

		public string OrderedSubcontractorMaterial
		{
			get
			{
				return this._orderedSubcontractorMaterial;
			}
			set
			{
				this._orderedSubcontractorMaterial = value;
			}
		}

		public string ArrivedSubcontractorMaterial
		{
			get
			{
				return this._arrivedSubcontractorMaterial;
			}
			set
			{
				this._arrivedSubcontractorMaterial = value;
			}
		}

        /// <summary>
        /// Virtual link to the delivery; setting it does not update DeliveryId, so the two are set
        /// independently.
        /// </summary>
        public virtual DeliveryItem DeliveryItem { get; set; }

    }

}
