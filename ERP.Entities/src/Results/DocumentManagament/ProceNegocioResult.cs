/*
 * Settable result row holding codigo and nombre, a procenegocioID reference, text fields and an
 * empresaID, with no behaviour.
 */
namespace ERP.Entities.Results.DocumentManagament
{
    public class ProceNegocioResult
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int procenegocioID { get; set; }
        public string observacion { get; set; }
        public string tipoletra { get; set; }
        /// <summary>
        /// A decimal, so fractional values are kept as given.
        /// </summary>
        public decimal tamafuente { get; set; }
        public string ubicacion { get; set; }
        public int empresaID { get; set; }
    }
}
