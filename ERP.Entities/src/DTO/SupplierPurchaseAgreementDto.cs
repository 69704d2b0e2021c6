/*
 * Supplier cost terms for a product, with an active flag and a FromDate to ToDate span; both dates
 * are non-nullable and default to DateTime.MinValue.
 */
using System;

namespace ERP.Entities.DTO
{
    public class SupplierPurchaseAgreementDto
    {
        public int Id { get; set; }
        public string SupplierIdenticationNumber { get; set; }
        public string SupplierName { get; set; }
        public bool IsActive { get; set; }
        public string SupplierReference { get; set; }
        public decimal CostAmount { get; set; }
        public decimal ShippingCost { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
