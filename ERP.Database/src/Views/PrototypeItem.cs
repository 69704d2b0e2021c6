/*
 * Holds one prototype row as flat auto-properties: codes, customer, agents and commercials, BOM
 * and category, quantities, worked hours, and conclusion and validation details. It has no logic,
 * and every value stays exactly as set.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A prototype in the list: code, customer, agents, BOM, category, quantity, dates and validation.
    /// </summary>
    public class PrototypeItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? ApplicantUserId { get; set; }
        public string BomCode { get; set; }
        public string Code { get; set; }
        public int? Commercial2Id { get; set; }
        public int? Commercial3Id { get; set; }
        public int? CommercialId { get; set; }
        public DateTime? ConclusionDate { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerCommercial { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerName1 { get; set; }
        /// <summary>
        /// Date is non-nullable and reads DateTime.MinValue if unset, while ConclusionDate and
        /// ValidationDate stay null until given.
        /// </summary>
        public DateTime Date { get; set; }
        public string Description1 { get; set; }
        public bool IsConcluded { get; set; }
        public bool IsPrototypeValidated { get; set; }
        public string ProductCategoryCode { get; set; }
        public string ProductCategoryDescription { get; set; }
        public int? ProductCategoryId { get; set; }
        public string PrototypeNotes { get; set; }
        public int? PrototypeTypeId { get; set; }
        public decimal? RequestedQuantity { get; set; }
        public string SalesAgent2Description { get; set; }
        public int? SalesAgent2Id { get; set; }
        public string SalesAgentDescription { get; set; }
        public int? SalesAgentId { get; set; }
        public decimal? SampleQuantity { get; set; }
        public int Type { get; set; }
        public DateTime? ValidationDate { get; set; }
        public string ValidationNote { get; set; }
        /// <summary>
        /// The validation status is kept both as the ValidationStatus number and as
        /// ValidationStatusString text; nothing here derives one from the other.
        /// </summary>
        public int ValidationStatus { get; set; }
        public string ValidationStatusString { get; set; }
        public string ValidationUser { get; set; }
        public int? ValidationUserId { get; set; }
        /// <summary>
        /// Versions is a single string, not a collection.
        /// </summary>
        public string Versions { get; set; }
        public decimal? WorkedHours { get; set; }
    }
}
