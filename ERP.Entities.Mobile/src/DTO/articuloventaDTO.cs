/*
 * Holds one row of per-month totals keyed by mes and nommes, with decimal cantidad, peso and
 * vrsubtotal.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class articuloventaDTO
    {
        public int mes { get; set; }
        public string nommes { get; set; }
        public decimal cantidad { get; set; }
        public decimal peso { get; set; }
        public decimal vrsubtotal { get; set; }
    }
}
