
/*
 * Lists one rate with its code, name, optional percentage and account, and an optional class
 * number with its name.
 */
namespace ERP.Entities.Results.Taxes
{
    public class TareteResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public decimal? porcentaje { get; set; }
        public string cuentaID { get; set; }
        public int? claseimpuesto { get; set; }
        public string nomclaseimpuesto { get; set; }
    }
}
