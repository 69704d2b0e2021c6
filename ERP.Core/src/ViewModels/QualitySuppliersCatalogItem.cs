/*
 * Row model for the supplier catalog report: one supplier's catalog validity dates and price for
 * one quality, as built by QualitySuppliersCatalogsReportViewModel and then pivoted into a
 * quality-by-supplier grid.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class QualitySuppliersCatalogItem : BaseViewItem
    {
        public DateTime EffectiveDate {get; set;}
        public DateTime ExpirationDate { get; set; }
        public string QualityDesc { get; set; }
        public List<string> QualitiesDesc { get; set; }
        public string SupplierFullName { get; set; }
        public int SupplierId { get; set; }
        public int QualityId { get; set; }
        public decimal Price { get; set; }
    }

}
