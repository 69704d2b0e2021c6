using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A sales order row found by the search: order, customer, product and the customer's reference.
    /// </summary>
    public class SalesOrderRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string CustomerCode { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerName1 { get; set; }
        public bool IsClosed { get; set; }
        public string ProductCode { get; set; }
        public string ProductCustomerReference { get; set; }
        public string ProductDescription1 { get; set; }
        public string SalesOrderDocumentNumber { get; set; }
    }
}
