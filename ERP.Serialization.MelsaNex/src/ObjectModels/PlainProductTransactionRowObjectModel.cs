/*
 * Describes one product transaction row. It holds customer, currency and destination as nested
 * models, the document and its transaction type, and quantities in a main and an alternative unit.
 * It also holds value, amount, invoice reference, a closing flag, unit area and udcNumber.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class PlainProductTransactionRowObjectModel : IObjectModel
  {
    [DefaultValue(default(int))]
    public string _id { get; set; }
    public CustomerObjectModel customer { get; set; }
    public CurrencyObjectModel currency { get; set; }
    public string documentNumber { get; set; }
    public DateTime documentDate { get; set; }
    public DestinationObjectModel destination { get; set; }
    public string transactionTypeCode { get; set; }
    public string transactionTypeDescription { get; set; }
    public string destinationCode { get; set; }
    public decimal mainQuantity { get; set; }
    /// <summary>
    /// invoiceQuantity, valuePerUnit, netAmount and invoiceDate are nullable and may be absent,
    /// while mainQuantity and m2Unit read as 0 when unset.
    /// </summary>
    public decimal? invoiceQuantity { get; set; }
    public string mainMeasureUnit { get; set; }
    public string alternativeMeasureUnit { get; set; }
    public decimal? valuePerUnit { get; set; }
    public decimal? netAmount { get; set; }
    public string invoiceNumber { get; set; }
    public DateTime? invoiceDate { get; set; }
    public bool isClosed { get; set; }
    public decimal m2Unit { get; set; }
    public int udcNumber { get; set; }
  }
}
