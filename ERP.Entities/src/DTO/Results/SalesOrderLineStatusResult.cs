/*
 * Status of one sales order line: its header and order number, position, product variant, status
 * code and name, an optional status date and extra data.
 */
using System;

namespace ERP.Entities.DTO.Results
{
    public class SalesOrderLineStatusResult
    {
        public int Id { get; set; }
        public string SalesHeaderId { get; set; }
        public int Position {  get; set; }
        public string SalesOrderNumber { get; set; }
        public string ProductVariantId { get; set; }
        public int Status { get; set; }
        public string StatusName { get; set; }
        public DateTime? StatusDate { get; set; }
        public string ExtraData { get; set; }
    }
}
