/*
 * Settable product line of a sale, with quantity, unit, price, tax, discount and warehouse fields
 * and no computed members.
 */
using System;

namespace ERP.Entities.DTO
{
    public class SalesProductLineDto
    {

        public int Id { get; set; }
        public int SalesHeaderId { get; set; }
        public int Position { get; set; }
        /// <summary>
        /// ProductVariantId is a string here while ProductVariantDto.Id is an int, so matching the
        /// two needs a conversion.
        /// </summary>
        public string ProductVariantId { get; set; }
        public int UomId { get; set; }
        public string UomName { get; set; }
        public int UomFactor { get; set; }
        public decimal UomQty { get; set; }
        public decimal Weight { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal UnitAmount { get; set; }
        /// <summary>
        /// UnitPrice, UnitAmount, LineTotalAmount, VATAmount and DiscountAmount are stored values;
        /// none is derived here from UomQty or the percentages.
        /// </summary>
        public decimal LineTotalAmount { get; set; }
        public int TaxGroupID { get; set; }
        public string TaxGroupName { get; set; }
        public decimal VATPercent { get; set; }
        public string VATId { get; set; }
        public decimal VATAmount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal SpecialDiscountPercent { get; set; }
        public string WarehouseId { get; set; }
        public string WarehouseName { get; set; }
        public short Status { get; set; }
        public DateTime? StatusDate { get; set; }
        public string? ExtraData { get; set; }
        public string PriceListCode { get; set; }
    }
}
