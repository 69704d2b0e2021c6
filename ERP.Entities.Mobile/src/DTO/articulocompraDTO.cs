/*
 * Holds one row of per-month totals: a mes number with its nommes text, plus decimal cantidad,
 * peso and vrsubtotal.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class articulocompraDTO
    {
        public int mes { get; set; }
        public string nommes { get; set; }
        public decimal cantidad { get; set; }
        public decimal peso { get; set; }
        public decimal vrsubtotal { get; set; }
    }
}
