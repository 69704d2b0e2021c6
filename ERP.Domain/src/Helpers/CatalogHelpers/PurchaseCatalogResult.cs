/*
 * Holds one purchase-catalog row for a supplier and a product or subcontractor work, pairing the
 * catalog's own measure unit, quantity and unit values with the same figures for a current unit,
 * together with minimums and two discounts.
 */
using ERP.Database;
using ERP.Domain.Components;
using System;

namespace ERP.Domain.Helpers.CatalogHelpers
{
    public class PurchaseCatalogResult
    {
        public int PurchaseCatalogRowId { get; set; }
        public Supplier Supplier { get; set; }
        public SubcontractorWork SubcontractorWork { get; set; }
        public Product Product { get; set; }

        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }

        public int PurchaseCatalogMeasureUnitId { get; set; }
        public string PurchaseCatalogMeasureUnitCode { get; set; }
        public decimal PurchaseCatalogQuantity { get; set; }
        public decimal PurchaseCatalogValuePerUnit { get; set; }
        public decimal PurchaseCatalogExchangedValuePerUnit { get; set; }

        /// <summary>
        /// Counterparts of the catalog unit fields above, kept separately for the current measure
        /// unit.
        /// </summary>
        public int CurrentMeasureUnitId { get; set; }
        public string CurrentMeasureUnitCode { get; set; }
        public decimal CurrentQuantity { get; set; }
        public decimal CurrentValuePerUnit { get; set; }
        public decimal CurrentExchangedValuePerUnit { get; set; }

        public decimal MinimumAmount { get; set; }
        public decimal MinimumQuantity { get; set; }

        /// <summary>
        /// Not stored per row: every read queries the application setting by its key, so it has no
        /// setter.
        /// </summary>
        public bool ShouldInheritDiscounts
        {
            get
            {
                return AppSettings.GetValue<bool>("ManufacturingInformations.ArePurchaseCatalogRowsDiscountsEnabled");
            }
        }

        public decimal Discount1 { get; set; }

        public decimal Discount2 { get; set; }
    }
}
