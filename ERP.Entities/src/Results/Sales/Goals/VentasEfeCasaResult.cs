/*
 * Holds sales figures for one seller and house within a company: quota, sales, customer count and
 * the count in efectivos, tagged with a type and group ID.
 */
namespace ERP.Entities.Results.Sales.Goals
{
    public class VentasEfeCasaResult
    {
        public int empresaID { get; set; }
        public string vendedorID { get; set; }
        public string casa { get; set; }
        public decimal cuota { get; set; }
        public decimal venta { get; set; }
        public int clientes { get; set; }
        public int efectivos { get; set; }
        public string tipo { get; set; }
        public string grupoID { get; set; }
    }
}
