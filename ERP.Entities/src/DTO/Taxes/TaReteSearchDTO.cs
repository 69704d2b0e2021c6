/*
 * Flat search row of strings and decimals; codigo is declared string? and claseimpuesto int?, the
 * only members marked nullable.
 */
namespace ERP.Entities.DTO.Taxes
{
    public class TaReteSearchDTO
    {
        public string? codigo { get; set; }
        public string nombre { get; set; }
        public string cuentaID { get; set; }
        public decimal porcentaje { get; set; }
        public decimal baseminima { get; set; }
        public int? claseimpuesto { get; set; }
    }
}
