/*
 * Plain result row with a long id, codigo and nombre, and no logic.
 */
namespace ERP.Entities.Results.FixedAssets
{
    public class AtfPerfilContabResult
    {
        public long id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
    }
}
