/*
 * Result row with a long id, codigo and nombre, an integer metodo with nommetodo as text, and an
 * areadatosID.
 */
namespace ERP.Entities.Results.FixedAssets
{
    public class AtfLibroDepreciaResult
    {
        public long id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int metodo { get; set; }
        public int areadatosID { get; set; }
        public string nommetodo { get; set; }
    }
}
