/*
 * Carries one row returned by GetAdvancedStockPerDeposit as a plain data holder. It uses automatic
 * properties and has no base class, so, unlike the entity classes below, its setters run no extra
 * logic. Product, deposit and purchase figures sit side by side in one flat row.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One row of GetAdvancedStockPerDeposit: the stock of a product (and production order row) in
    /// one deposit at the chosen date, with the product's data the report shows.
    /// </summary>
    public class GetAdvancedStockPerDepositResult
    {
        public int ProductId { get; set; }
        /// <summary>
        /// Nullable, so a row can exist for a product with no production order row. ProductId above
        /// is a plain int and reads 0 if it is never set.
        /// </summary>
        public int? ProductionOrderRowId { get; set; }
        public string OrderFullName { get; set; }
        public string ProductCode { get; set; }
        public string ProductExternalCode { get; set; }
        public string ProductDescription { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public decimal? ProductDimension1 { get; set; }
        public decimal? ProductDimension2 { get; set; }
        public decimal? ProductDimension3 { get; set; }
        public int? ProductGrammage { get; set; }
        public string ProductGroupDescription { get; set; }
        public string ProductCategoryDescription { get; set; }
        public string ProductPaperTypeDescription { get; set; }
        public string ProductCertificationDescription { get; set; }
        public string ProductDeclarationDescription { get; set; }
        public string ProductStatusDescription { get; set; }
        public decimal? ProductAlarmStock { get; set; }
        public decimal? ProductMinimumStock { get; set; }
        public decimal? ProductReorderQuantity { get; set; }
        public int? ProductSupplingDays { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public string MeasureUnitCode { get; set; }
        public string DepositDescription { get; set; }
        public string DepositTypeName { get; set; }
        public string DepositLocationCode { get; set; }
        /// <summary>
        /// Stock is the only non-nullable quantity, so it reads 0 when no value was assigned. The
        /// alarm, minimum and reorder figures above and the purchase quantity below stay null,
        /// which keeps a missing value apart from zero.
        /// </summary>
        public decimal Stock { get; set; }
        public decimal? PurchaseOrderRowsUnevadedQuantity { get; set; }
    }
}
