/*
 * Summarises a product transaction with document and invoice references, net amount and customer.
 * invoiceDate is nullable and may be absent, whereas the non-nullable documentDate falls back to
 * DateTime.MinValue when unset.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class InvoiceProductTransactionObjectModel : IObjectModel
  {
    [DefaultValue(default(int))]
    public string _id { get; set; }
    public string documentNumber { get; set; }
    public DateTime documentDate { get; set; }
    public string invoiceNumber { get; set; }
    public DateTime? invoiceDate { get; set; }
    public decimal netAmount { get; set; }
    public string customerCode { get; set; }
    public string customerName { get; set; }
  }
}
