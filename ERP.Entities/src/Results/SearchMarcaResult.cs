/*
 * One selectable row with string Codigo and Nombre, all auto-properties.
 */
namespace ERP.Entities.Results
{
    public class SearchMarcaResult
    {
        public bool Seleccionado { get; set; }

        public string Codigo { get; set; }

        public string Nombre { get; set; }
    }
}
