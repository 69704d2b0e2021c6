/*
 * Pairs two decimals. Nothing here multiplies them or limits their range.
 */
namespace ERP.Entities.Results.Document
{
    public class MonedaCaja
    {
        public decimal Denominacion { get; set; }
        public decimal Cantidad { get; set; }
    }
}
