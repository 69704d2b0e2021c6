using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class PrototypeItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? ApplicantUserId { get; set; }
        public string BomCode { get; set; }
        public int? Commercial2Id { get; set; }
        public int? Commercial3Id { get; set; }
        public int? CommercialId { get; set; }
        public int? CustomerId { get; set; }
        public DateTime Date { get; set; }
        public bool IsConcluded { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? PrototypeTypeId { get; set; }
        public int? SalesAgent2Id { get; set; }
        public int? SalesAgentId { get; set; }
        public int Type { get; set; }
        public int ValidationStatus { get; set; }
        public int? ValidationUserId { get; set; }
    }
}
