/*
 * Plain holder for one revelacion row: id, tipo, an integer codigo, nombre, nota and an inactivo
 * flag.
 */
namespace ERP.Entities.Results.IFRS
{
    public class RevelacionResult
    {
        public int id { get; set; }
        public string tipo { get; set; }
        public int codigo { get; set; }
        public string nombre { get; set; }
        public string nota { get; set; }
        public bool inactivo { get; set; }
    }
}
