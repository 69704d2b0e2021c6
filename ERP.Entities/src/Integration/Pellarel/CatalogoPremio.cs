/*
 * Links a prize to a catalog as an internal type. It combines the catalog keys, the article id,
 * the prize and point ids, the points value and page, state and rotation flags, a minimum
 * redeemable quantity, and category, description and image fields. There are no attributes or
 * initialisers, so strings start null and numbers start at zero.
 */
namespace ERP.Entities.Integration.Pellarel
{
    internal class CatalogoPremio
    {
        public string CodCatalogoERP { get; set; }
        public int IDCatalogo { get; set; }
        public string ArticuloID { get; set; }
        public int IDPremio { get; set; }
        public int IDPunto { get; set; }
        public string NombreCatalogo { get; set; }
        public decimal Puntos { get; set; }
        public short Pagina { get; set; }
        public string ObsUbicacion { get; set; }
        public bool PermitePtosVariables { get; set; }
        public bool Vigente { get; set; }
        public string CodCausalEstado { get; set; }
        public string CausalEstado { get; set; }
        public bool AltaRotacion { get; set; }
        public string CodExterno { get; set; }
        public short CantidadMinARedimir { get; set; }
        public bool ControlarSaldoInventario { get; set; }
        public string Descripcion { get; set; }
        public string CodCategoria { get; set; }
        public string Categoria { get; set; }
        public string Imagen { get; set; }
        public short? GrupoObjetos { get; set; }
        public bool PuntosIncluyeGananciaOcasional { get; set; }
    }
}
