/*
 * Row with three strings, five non-nullable decimals and two flags; volumen is set on its own and
 * is not computed here from ancho, alto and profundidad.
 */
namespace ERP.Entities.Results.Article
{
    public class ArticuloPesoVolumenResult
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public string tipo { get; set; }

        public decimal peso { get; set; }

        public decimal ancho { get; set; }

        public decimal alto { get; set; }

        public decimal profundidad { get; set; }

        public decimal volumen { get; set; }

        public bool altocosto { get; set; }

        public bool esbonovalor { get; set; }
    }
}
