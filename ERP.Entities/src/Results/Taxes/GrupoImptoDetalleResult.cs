
/*
 * Describes one tax within a group: the linked imptoimpuesto entity, its code, name, type,
 * percentage and base value.
 */
namespace ERP.Entities.Results.Taxes
{
    public class GrupoImptoDetalleResult
    {
        public int Id { get; set; }
        public imptoimpuesto imptoImpuesto { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string TipoImpo { get; set; }
        public decimal Porcent { get; set; }
        public decimal VrBase { get; set; }
    }
}
