/*
 * Ties a rule and goal to a single article filter within a company, by article, group, line,
 * supplier, brand or warehouse, with an excluir flag.
 */
namespace ERP.Entities.DTO.Commissions
{
    public class ReglaArtsDTO
    {
        public int reglaID { get; set; }
        public bool excluir { get; set; }
        public string articuloID { get; set; }
        public string grupoID { get; set; }
        public string lineaID { get; set; }
        public string proveedorID { get; set; }
        public string marcaID { get; set; }
        public string bodegaID { get; set; }
        public int empresaID { get; set; }
        public int metaID { get; set; }
    }

}
