using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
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
