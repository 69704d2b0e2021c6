/*
 * Plain property bag of three strings and one boolean, with no validation or behaviour.
 */
namespace ERP.Entities.DTO.Accounting
{
    public class CuentaSearchDTO
    {
        public string codigo { get; set; }
        public string codigopadre { get; set; }
        public string nombre { get; set; }
        public bool tienemenor { get; set; }
    }
}
