/*
 * Result row with a long id, codigo and nombre, a flag, and atfactivopadre, which holds a whole
 * atfactivo object rather than just a key.
 */
namespace ERP.Entities.Results.FixedAssets
{
    public class AtfActivoResult
    {
        public long id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public bool esactivoprincipal { get; set; }
        public atfactivo atfactivopadre { get; set; }
    }
}
