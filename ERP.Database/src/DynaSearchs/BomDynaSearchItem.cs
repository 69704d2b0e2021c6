/*
 * Holds one bill-of-materials search row for the DYNASEARCH_Boms set in Entities, with customer,
 * product, status, cutter, pallet and quality data flattened into plain columns. Only the
 * inherited IsSelected raises PropertyChanged. Every property declared here is a plain
 * auto-property, so UI bindings are not told when one of them is reassigned.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class BomDynaSearchItem : BaseDynaSearchItem
    {
        /// <summary>
        /// Redeclares Id with its own storage, so reads and writes through any reference use this
        /// property and not the base's virtual auto-property.
        /// </summary>
        public override int Id { get; set; }
        public string Code { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public string CustomerName3 { get; set; }
        public string CustomerName1 { get; set; }
        public string CustomerName2 { get; set; }
        public Nullable<int> ProductId { get; set; }
        public string ProductDescription1 { get; set; }
        public string CustomerCode { get; set; }
        public string ProductDescription2 { get; set; }
        public Nullable<int> BomStatusId { get; set; }
        public string BomStatusCode { get; set; }
        public string BomStatusDescription { get; set; }
        public string CustomerReference { get; set; }
        public string FirstCutterCode { get; set; }
        public string FirstCutterDescription1 { get; set; }
        public string FirstStereoDescription1 { get; set; }
        public string PalletTypeCode { get; set; }
        public string PalletTypeDescription { get; set; }
        public Nullable<int> QuantityPerPallet { get; set; }
        public Nullable<int> ProductionQualityId { get; set; }
        public string ProductionQualityCode { get; set; }
        public string ProductionQualityDescription { get; set; }
        public Nullable<int> RequestQualityId { get; set; }
        public string RequestQualityCode { get; set; }
        public string RequestQualityDescription { get; set; }
        public string BoxDimensions { get; set; }
        public string BoxInternalDimensions { get; set; }
        public string SheetDimensions { get; set; }
        public int Type { get; set; }
        public string ProductDescription3 { get; set; }
        /// <summary>
        /// Nullable, so a row can leave this unset, and callers must handle null separately from
        /// false.
        /// </summary>
        public Nullable<bool> CanCreateProductionOrder { get; set; }
        public Boolean IsGeneric { get; set; }
        /// <summary>
        /// These five ids are non-nullable ints, so Entity Framework cannot materialize a source
        /// row that holds NULL in any of them.
        /// </summary>
        public int SalesAgentId { get; set; }
        public int SalesAgent2Id { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
    }
}
