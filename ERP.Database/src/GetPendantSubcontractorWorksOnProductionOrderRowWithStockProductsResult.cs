/*
 * Extends the pending-works row type with a nullable ReservationRowId. It also adds a constructor
 * that lifts an existing base row into this type. That constructor copies each base property by
 * hand, so the new object starts with the same values as the source and a null ReservationRowId.
 * Because the copy is explicit, a property later added to the base class is not carried over
 * unless it is also assigned here.
 */
namespace ERP.Database
{
    public class GetPendantSubcontractorWorksOnProductionOrderRowWithStockProductsResult : GetPendantSubcontractorWorksOnProductionOrderRowsResult
    {
        public int? ReservationRowId { get; set; }

        /// <summary>
        /// Leaves every property at its default, including a null ReservationRowId.
        /// </summary>
        public GetPendantSubcontractorWorksOnProductionOrderRowWithStockProductsResult() : base()
        {
            
        }
        
        /// <summary>
        /// Copies all 23 properties that the base class declares, one assignment each. Passing null
        /// for param throws NullReferenceException on the first read.
        /// </summary>
        public GetPendantSubcontractorWorksOnProductionOrderRowWithStockProductsResult(GetPendantSubcontractorWorksOnProductionOrderRowsResult param) : base()
        {
            ProductTransactionRowId = param.ProductTransactionRowId;
            ProductionOrderRowId = param.ProductionOrderRowId;
            ProductId = param.ProductId;
            SupplierId = param.SupplierId;
            SupplierDepositId = param.SupplierDepositId;
            SentoToSC = param.SentoToSC;
            SCWork = param.SCWork;
            ReturnFromSC = param.ReturnFromSC;
            LinkedProductTransactionRowId = param.LinkedProductTransactionRowId;
            SupplierName1 = param.SupplierName1;
            CustomerName1 = param.CustomerName1;
            OrderNumber = param.OrderNumber;
            ProductionOrderRowIsClosed = param.ProductionOrderRowIsClosed;
            PurchaseOrderNumber = param.PurchaseOrderNumber;
            ProductTransactionDocumentNumber = param.ProductTransactionDocumentNumber;
            ProductTransactionDocumentDate = param.ProductTransactionDocumentDate;
            ProductGroupDescription = param.ProductGroupDescription;
            ProductCategoryDescription = param.ProductCategoryDescription;
            ProductCode = param.ProductCode;
            ProductDescription1 = param.ProductDescription1;
            ProductDescription2 = param.ProductDescription2;
            ProductDescription3 = param.ProductDescription3;
            MeasureUnitCode = param.MeasureUnitCode;
        }
    }
}
