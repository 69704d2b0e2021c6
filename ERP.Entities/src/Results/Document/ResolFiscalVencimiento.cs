/*
 * Row pairing a nomtipodoc string with a decimal dif, both plain auto-properties.
 */
namespace ERP.Entities.Results.Document
{
    public class ResolFiscalVencimiento
    {
        public string nomtipodoc { get; set; }
        public decimal dif { get; set; }
    }
}
