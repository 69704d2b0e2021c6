/*
 * PascalCase bodega search row with a Seleccionado flag; its AreaDatosID is non-nullable, unlike
 * the nullable areadatosID in BodegaResult.
 */
namespace ERP.Entities.Results.Inventory
{
    public class BodegaSearchResult
    {
        public bool Seleccionado { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public int AreaDatosID { get; set; }
        public string NomAreaDatos { get; set; }
        public string BodegaPadreID { get; set; }
        public string NomBodegaPadre { get; set; }
    }
}
