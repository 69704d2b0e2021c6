/*
 * Holds per-seller totals for one company: quota, sales, customer counts and collected amount
 * (recaudos), with no logic.
 */
namespace ERP.Entities.Results.Sales.Goals
{
    public class VentasEfecGResult
    {
        public string vendedorID { get; set; }
        public decimal cuota { get; set; }
        public decimal venta { get; set; }
        public int clientes { get; set; }
        public int efectivos { get; set; }
        public decimal recaudos { get; set; }
        public int empresaID { get; set; }
    }
}
