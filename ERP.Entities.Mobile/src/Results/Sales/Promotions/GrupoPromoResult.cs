/*
 * Holds one promotion group with its name, active flag, points base and company. ToString shows
 * the name followed by an active or inactive suffix.
 */
namespace ERP.Entities.Mobile.Results.Sales.Promotions
{
    public class GrupoPromoResult
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public bool activo { get; set; }
        public string basepuntos { get; set; }
        public int empresaID { get; set; }
        public override string ToString()
        {
            return nombre + (this.activo ? " - (Activo)" : " - (Inactivo)");
        }
    }
}
