/*
 * Plain bodega row with codigo and nombre, a nullable areadatosID, the parent bodega's id and
 * name, and a non-nullable empresabodegaID.
 */
namespace ERP.Entities.Results.Inventory
{
    public class BodegaResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int? areadatosID { get; set; }
        public string nomaredatos { get; set; }
        public string bodegapadreID { get; set; }
        public string nombodegapadre { get; set; }
        public int empresabodegaID { get; set; }
    }
}
