/*
 * Flat sales line with costs for one product transaction row. It holds optional order data, the
 * customer and product each described by up to three text fields, the document number and date,
 * quantities, amounts, and raw material and routing costs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class SalesCost
    {
        public int ProductTransactionRowId { get; set; }
        /// <summary>
        /// Order id, row number and date are nullable, while OrderCustomerId is not, so code
        /// reading the customer can't test it for null.
        /// </summary>
        public int? OrderId { get; set; }
        public string OrderDocumentNumber { get; set; }
        public int? OrderRowNumber { get; set; }
        public DateTime? OrderDate { get; set; }
        public string FormattedDocumentNumber { get; set; }
        public int OrderCustomerId { get; set; }
        public string OrderCustomerName1 { get; set; }
        public string OrderCustomerName2 { get; set; }
        public string OrderCustomerName3 { get; set; }
        public int ProductId { get; set; }
        public int ProductCategoryId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public string ProductCategory { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public Nullable<decimal> MainQuantity { get; set; }
        public Nullable<decimal> M2Quantity { get; set; }
        public decimal NetAmount { get; set; }
        public decimal AmountUnit { get; set; }
        public decimal AmountM2 { get; set; }
        public decimal RawMaterialCost { get; set; }
        /// <summary>
        /// Among the VA amounts, only AmountVa is nullable. It is spelled with a lowercase a,
        /// unlike AmountVAUnit and AmountVAM2.
        /// </summary>
        public Nullable<decimal> AmountVa { get; set; }
        public decimal AmountVAUnit { get; set; }
        public decimal AmountVAM2 { get; set; }
        public decimal TotalRoutingsCost { get; set; }
    }
}
