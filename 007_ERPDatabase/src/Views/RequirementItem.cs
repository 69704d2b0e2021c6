using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class RequirementItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? Amount { get; set; }
        public int? BomId { get; set; }
        public string CartonGroupingString { get; set; }
        public int CustomerId { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime? FirstDeliveryShippingDate { get; set; }
        public int? FluteDefinitionId { get; set; }
        public string FormattedDocumentNumber { get; set; }
        public decimal? MainQuantity { get; set; }
        public int? OrderId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public decimal? ProductDimension1 { get; set; }
        public decimal? ProductDimension2 { get; set; }
        public int ProductId { get; set; }
        public int ProductProductGroupId { get; set; }
        public int ProductTypeId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int? QualityId { get; set; }
        public int SeriesId { get; set; }
        public int? StatusId { get; set; }
        public int StockCorrugatedSheetsResults { get; set; }
        public int? SubcontractorWorkId { get; set; }
        public int? SupplierId { get; set; }
        public int Type { get; set; }
    }
}
