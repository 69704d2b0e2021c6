/*
 * Result row with a long id, codigo and nombre, plus tipoactivo as an integer and nomtipoactivo as
 * text.
 */
namespace ERP.Entities.Results.FixedAssets
{
    public class AtfGrupoActivoResult
    {
        public long id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int tipoactivo { get; set; }
        public string nomtipoactivo { get; set; }
    }
}
