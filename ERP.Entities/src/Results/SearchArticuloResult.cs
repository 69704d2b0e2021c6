/*
 * One selectable row; its Codigo is an int, not a string.
 */
namespace ERP.Entities.Results
{
    public class SearchArticuloResult
    {
        public bool Seleccionado { get; set; }

        public int Codigo { get; set; }

        public string NombreArticulo { get; set; }
    }
}
