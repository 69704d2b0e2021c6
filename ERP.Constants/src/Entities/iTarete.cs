/*
 * Declares a retention rate that iempresa and iitimptorete reference, with a porcentaje, a
 * baseminima and two integer type codes.
 */
namespace ERP.Constants.Entities
{
    public interface itarete
    {
        public string codigo {get; set; }
        public string nombre {get; set; }
        public decimal porcentaje { get; set; }
        public decimal baseminima { get; set; }
        public int tiporetencion {get; set; }
        public int claseimpuesto { get; set; }
        public string cuentaID { get; set; }
    }
}
