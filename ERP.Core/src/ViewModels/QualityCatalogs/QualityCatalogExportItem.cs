/*
 * Flat export row for a quality catalog. Each instance holds the catalog's header fields plus the
 * fields of one catalog line: a quality row, a quantity step, a flute row, a paper type row or a
 * minimum quantity. Fields that do not apply to that line keep their default values. ParsedPrice
 * scales the stored price by an application setting.
 */
using System;
using ERP.Database.Views;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.QualityCatalogs
{
    public class QualityCatalogExportItem : BaseViewItem
    {
        /// <summary>
        /// Label naming which kind of catalog line this row describes.
        /// </summary>
        public string Type { get; set; }
        public string CatalogType { get; set; }
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string Description { get; set; }
        public string CustomerFullName { get; set; }
        public string SupplierFullName { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public decimal TrimPercent { get; set; }
        public decimal CatalogMinLm { get; set; }
        public decimal CatalogMinM2 { get; set; }
        public decimal CatalogMinKg { get; set; }
        public string CatalogMeasureUnit { get; set; }
        public string QualityCode { get; set; }
        public string QualitySupplierCode { get; set; }
        public string QualityRowMeasureUnit { get; set; }
        public string Flute { get; set; }
        public decimal TakeUpFactor { get; set; }
        public decimal Discount { get; set; }
        public decimal MinimumQuantityMinLm { get; set; }
        public decimal MinimumQuantityMinM2 { get; set; }
        public string PaperType { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }

        public decimal ParsedPrice
        {
            get
            {
                // The setting is read again on every get, so a changed setting shows up on the
                // next read.
                var priceManagementFactor = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                // A factor of 0 is treated as 1, so the price passes through unchanged. Otherwise,
                // e.g., Price 2.5 with a factor of 100 gives 250.
                if (priceManagementFactor == 0)
                    priceManagementFactor = 1;

                return Price * priceManagementFactor;
            }
        }
    }
}
