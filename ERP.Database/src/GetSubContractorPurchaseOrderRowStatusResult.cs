/*
 * Carries one status row for a purchase order row linked to a production order row. It holds the
 * sent, consumed, wasted, produced and returned quantities, a Stock figure, the material to send
 * with its output ratio, and a Progress value. Items lets a row hold child rows of the same type.
 * Two helpers convert between output and input using ToSendOutputRatio: GetUnloadQuantity divides
 * by the ratio and caps the result at Stock, and GetProducedQuantity multiplies back.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;

namespace ERP.Database
{
    public class GetSubContractorPurchaseOrderRowStatusResult : BaseViewItem
    {
        public int PurchaseOrderRowId { get; set; }

        public int ProductionOrderRowId { get; set; }

        public int ProductId { get; set; }

        public int SupplierId { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName1 { get; set; }

        public string SupplierCode { get; set; }

        public string SupplierName1 { get; set; }

        public string SeriesCode { get; set; }

        public string SeriesDescription { get; set; }

        public string PurchaseOrderFullName { get; set; }

        public string ProductionOrderFullName { get; set; }

        public DateTime PurchaseOrderDocumentDate { get; set; }

        public bool PurchaseOrderRowIsClosed { get; set; }

        public bool ProductionOrderRowIsClosed { get; set; }

        public string ProductGroupCode { get; set; }

        public string ProductGroupDescription { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string ProductCategoryCode { get; set; }

        public string ProductCategoryDescription { get; set; }

        public decimal PurchaseOrderRowMainQuantity { get; set; }

        public int? QuantityProductionOrderRowId { get; set; }

        public int? QuantityProductTypeId { get; set; }

        public int? QuantityProductId { get; set; }

        public string QuantityProductGroupCode { get; set; }

        public string QuantityProductCode { get; set; }

        public string QuantityProductDescription1 { get; set; }

        public string QuantityProductionOrderFullName { get; set; }

        public decimal? Sent { get; set; }

        public decimal? Consumed { get; set; }

        public decimal? Wasted { get; set; }

        public decimal? Produced { get; set; }

        public decimal? ReturnedNotWorked { get; set; }

        public decimal? Returned { get; set; }

        public decimal? Stock { get; set; }
        public int? ToSendSource { get; set; }
        public int? ToSendProductTypeId { get; set; }
        public int? ToSendProductId { get; set; }
        public string ToSendProductCode { get; set; }
        public string ToSendMaterialDescription { get; set; }
        public decimal? ToSendOutputRatio { get; set; }
        public decimal? ToSendExpectedConsumption { get; set; }
        public int Progress { get; set; }

        /// <summary>
        /// This is null until assigned; nothing in this class fills it or reads it.
        /// </summary>
        public List<GetSubContractorPurchaseOrderRowStatusResult> Items { get; set; }

        /// <summary>
        /// Returns 0 when the ratio is missing or zero, which also avoids a division by zero.
        /// Otherwise quantity / ratio is capped at Stock: with ratio 2 and Stock 30, quantity 40
        /// gives 20 and quantity 100 gives 30. A negative quantity is not clamped, so -10 gives -5.
        /// </summary>
        public decimal GetUnloadQuantity(decimal quantity)
        {
            if (!this.ToSendOutputRatio.HasValue || this.ToSendOutputRatio.Value == 0)
            {
                return 0;
            }

            // A null Stock means no movement and counts as zero stock.
            return Math.Min(quantity / this.ToSendOutputRatio.Value, this.Stock ?? 0);
        }

        /// <summary>
        /// Unlike GetUnloadQuantity, this does not reject a zero ratio; a zero ratio simply yields
        /// 0, and no Stock cap applies. With ratio 2, an unload of 20 gives 40, so this inverts
        /// GetUnloadQuantity only when that result was not capped.
        /// </summary>
        public decimal GetProducedQuantity(decimal unloadQuantity)
        {
            if (!this.ToSendOutputRatio.HasValue)
            {
                return 0;
            }

            return unloadQuantity * this.ToSendOutputRatio.Value;
        }
    }
}
