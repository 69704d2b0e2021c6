/*
 * Holds one production order row search result with order, customer and product fields, a
 * quantity, closed and locked flags, and agent and commercial ids.
 */
using System;


namespace ERP.Database.DynaSearchs
{
    public class ProductionOrderRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public string DocumentNumber { get; set; }

        public string CustomerReference { get; set; }

        public DateTime OrderDate { get; set; }

        public string CustomerCode { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string ProductDescription2 { get; set; }

        public string ProductDescription3 { get; set; }

        /// <summary>
        /// Quantity is a non-nullable decimal with no unit field alongside it in this class.
        /// </summary>
        public decimal Quantity { get; set; }

        public string Contract { get; set; }

        public bool IsClosed { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName1 { get; set; }

        public bool BomIsGeneric { get; set; }

        public bool IsLocked { get; set; }

        /// <summary>
        /// Unlike in the transaction row, every id here is non-nullable, including CustomerId, so a
        /// missing value reads as 0.
        /// </summary>
        public int SalesAgentId { get; set; }

        public int SalesAgent2Id { get; set; }

        public int CommercialId { get; set; }

        public int Commercial2Id { get; set; }

        public int Commercial3Id { get; set; }
    }
}
