/*
 * Holds one multi bill-of-materials search row for DYNASEARCH_MultiBoms, with customer, product,
 * status and agent data flattened into columns. It has a single CustomerName where
 * BomDynaSearchItem has three name fields.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class MultiBomDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public string CustomerName { get; set; }
        public Nullable<int> ProductId { get; set; }
        public string ProductDescription1 { get; set; }

        public string CustomerCode { get; set; }

        public string ProductDescription2 { get; set; }

        public string ProductDescription3 { get; set; }

        /// <summary>
        /// BomStatusId is a required int here but nullable in BomDynaSearchItem.
        /// </summary>
        public int BomStatusId { get; set; }

        public string BomStatusDescription { get; set; }
        /// <summary>
        /// The multi-bom flag is a required bool while the components flag may be null, so a null
        /// components value must be handled separately from false.
        /// </summary>
        public Boolean MultiBomCanCreateProductionOrder { get; set; }
        public Nullable<Boolean> ComponentsCanCreateProductionOrder { get; set; }

        public int SalesAgentId { get; set; }
        public int SalesAgent2Id { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
    }
}
