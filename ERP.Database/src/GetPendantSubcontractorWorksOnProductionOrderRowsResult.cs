/*
 * Holds one row that pairs a production order row with a supplier. It carries ids, three nullable
 * quantities (SentoToSC, SCWork, ReturnFromSC), an optional linked transaction row and descriptive
 * labels. It has no logic. The stock-products subclass copies every property here in its
 * constructor, so the two classes must be changed together.
 */
using System;

namespace ERP.Database
{
    public class GetPendantSubcontractorWorksOnProductionOrderRowsResult
    {
        /// <summary>
        /// This id is nullable, unlike the production order row, product, supplier and deposit ids,
        /// which are plain ints and read 0 when unset.
        /// </summary>
        public int? ProductTransactionRowId { get; set; }

        public int ProductionOrderRowId { get; set; }

        public int ProductId { get; set; }

        public int SupplierId { get; set; }

        public int SupplierDepositId { get; set; }

        public decimal? SentoToSC { get; set; }

        public decimal? SCWork { get; set; }

        public decimal? ReturnFromSC { get; set; }
        
        public int? LinkedProductTransactionRowId { get; set; }

        // descriptive row attrs

        public string SupplierName1 { get; set; }

        public string CustomerName1 { get; set; }

        public string OrderNumber { get; set; }

        public bool ProductionOrderRowIsClosed { get; set; }

        public string PurchaseOrderNumber { get; set; }
        
        public string ProductTransactionDocumentNumber { get; set; }

        public DateTime? ProductTransactionDocumentDate { get; set; }

        public string ProductGroupDescription { get; set; }

        public string ProductCategoryDescription { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string ProductDescription2 { get; set; }

        public string ProductDescription3 { get; set; }
        
        public string MeasureUnitCode { get; set; }
    }
}
