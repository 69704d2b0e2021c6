/*
 * Carries one transport row of a trip: its document, deposit, holder, destination, carrier and
 * trip data, quantities with their percentage shares, outbound address, distance and costs, and
 * invoice details. Beyond plain properties it derives a few figures and flags from the trip cost,
 * extra cost and invoice members, and holds hand-entered costs and open flags that start at zero
 * and false.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;

namespace ERP.Database
{
    public class GetTripProductTransactionRowChecksResult : BaseViewItem
    {
        #region Properties

        /// <summary>
        /// Overrides the Id declared on BaseViewItem with a plain read-write auto-property.
        /// </summary>
        public override int Id { get; set; }
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
        public int? MachineId { get; set; }
        public int? HolderDepositId { get; set; }
        public int DepositId { get; set; }
        public int? DestinationId { get; set; }
        public int? PlantId { get; set; }
        public int? CarrierId { get; set; }
        public int TransactionTypeId { get; set; }
        public int TripId { get; set; }
        public string DocumentNumber { get; set; }
        public string ProductTransactionInvoiceNumber { get; set; }
        public string ExternalDocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? TransportDateTime { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescription { get; set; }
        public string HolderCode { get; set; }
        public string HolderName1 { get; set; }
        public string HolderDestinationCode { get; set; }
        public string HolderDestinationName1 { get; set; }
        public string HolderDestinationName2 { get; set; }
        public string HolderDestinationName3 { get; set; }
        public string HolderDestinationAddress { get; set; }
        public string HolderDestinationCityName { get; set; }
        public string HolderDestinationProvinceCode { get; set; }
        public DateTime? CustomerIssueDate { get; set; }
        public string TripDocumentNumber { get; set; }
        public DateTime TripTransportDateTime { get; set; }
        public int? TripCarrierId { get; set; }
        public int? TripCarrierSupplierId { get; set; }
        public int? TripCarrierVehicleTypeId { get; set; }
        public string TripCarrierDescription { get; set; }
        public decimal? TripCost { get; set; }
        public decimal? TripExtraCost { get; set; }
        public decimal MainQuantity { get; set; }
        public decimal WeightKg { get; set; }
        public decimal M2 { get; set; }
        public decimal M3 { get; set; }
        public decimal RowAmount { get; set; }
        /// <summary>
        /// Percentage shares are stored as given, and nothing here computes them or checks that
        /// they add up across rows.
        /// </summary>
        public decimal QuantityPercentage { get; set; }
        public decimal AmountPercentage { get; set; }
        public decimal WeightPercentage { get; set; }
        public decimal M3Percentage { get; set; }
        public decimal M2Percentage { get; set; }
        public string TransactionTypeCode { get; set; }
        public string TransactionTypeDescription { get; set; }
        public int OutboundCityId { get; set; }
        public string OutboundFullAddress { get; set; }
        public string OutboundParsedFullAddress { get; set; }
        public decimal OutboundDistance { get; set; }
        /// <summary>
        /// The document's transport cost as its estimates give it, and as the trip finally costs it.
        /// </summary>
        public decimal? OutboundEstimatedCost { get; set; }
        public decimal? OutboundRealCost { get; set; }
        public int? OutboundTransportAreaId { get; set; }
        public int ReturnJourneys { get; set; }
        public int TripTotalDestinations { get; set; }
        public int TripTotalDeposits { get; set; }
        public int TripTotalReturnJourneys { get; set; }
        public string TripCarrierVehicleTypeCode { get; set; }
        public int TripCarrierVehicleTypeM3 { get; set; }
        public int? TripInvoiceProductTransactionRowId { get; set; }
        public DateTime? TripInvoiceDate { get; set; }
        public string TripInvoiceNumber { get; set; }
        public bool IsGroupage { get; set; }
        public decimal RowAmountWeight { get; set; }
        public string TripSupplierName1 { get; set; }
        public string TripSupplierCode { get; set; }
        public string TripDriverName { get; set; }
        public string TripLicensePlate { get; set; }
        public string TripTrailerLicensePlate { get; set; }
        public int ReturnedProductTransactionInJourneys { get; set; }
        public decimal Distance { get; set; }
        public int UdcNumber { get; set; }
        public decimal ReturnedPallets { get; set; }
        public decimal PalletMovementsSum { get; set; }
        public bool IsInbound { get; set; }
        public bool IsOutbound { get; set; }
        public int SeriesId { get; set; }
        public string SeriesCode { get; set; }
        public string SeriesDescription { get; set; }
        public bool HasTripExtraCostAdjustments { get; set; }

        /// <summary>
        /// True only while the trip has no invoice at all: TripInvoiceNumber null or empty and
        /// TripInvoiceDate null. A row with an invoice date but no number still reads false.
        /// </summary>
        public bool CanCalculateTransportCost {
            get => string.IsNullOrEmpty(TripInvoiceNumber) && !TripInvoiceDate.HasValue;
        }

        /// <summary>
        /// True when either cost holds a non-zero value, negative values included; for example
        /// TripCost null and TripExtraCost 15 give true, while 0 and null give false.
        /// </summary>
        public bool CanGenerateInvoice {
            get => (TripCost.HasValue && TripCost != 0) || (TripExtraCost.HasValue && TripExtraCost != 0);
        }

        /// <summary>
        /// Null costs count as zero, so TripCost 200 with no extra cost gives 200, and both null
        /// give 0.
        /// </summary>
        public decimal TripTotalCost { get => TripCost.GetValueOrDefault() + TripExtraCost.GetValueOrDefault(); }
        /// <summary>
        /// Both start at zero and are separate from TripCost and TripExtraCost; nothing here copies
        /// one into the other.
        /// </summary>
        public decimal NewCost { get; set; }
        public decimal NewExtraCost { get; set; }

        /// <summary>
        /// Empties the costs entered by hand once they are written to the trip.
        /// </summary>
        public void ClearNewCosts()
        {
            NewCost = 0;
            NewExtraCost = 0;
        }

        /// <summary>
        /// IsEditOpen and IsExtraCostItemInfosOpen start false on every new instance and change
        /// only when set from outside.
        /// </summary>
        public bool IsEditOpen { get; set; } = false;
        /// <summary>
        /// Not initialised here, so ExtraCostItems is null until assigned and must be checked
        /// before it is enumerated.
        /// </summary>
        public List<TripExtraCostAdjustmentWrapper> ExtraCostItems { get; set; }

        public bool IsExtraCostItemInfosOpen { get; set; } = false;

        public bool HasManualExtraCost
        {
            // True only when TripExtraCost holds a non-zero value and HasTripExtraCostAdjustments
            // is false; for example 30 with no adjustments gives true, 30 with adjustments gives
            // false, and null gives false because HasValue fails.
            get => this.TripExtraCost != 0 && this.TripExtraCost.HasValue && !this.HasTripExtraCostAdjustments;
        }
        /// <summary>
        /// A plain string set from outside; nothing here builds it from ExtraCostItems.
        /// </summary>
        public string ExtraCostItemString { get; set; }
        #endregion


    }
}
