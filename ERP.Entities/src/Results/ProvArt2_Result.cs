/*
 * Plain result row with the same property names and types as ProvArt_Result. The two classes share
 * no base type, so converting between them means copying each member.
 */
namespace ERP.Entities.Results
{
    public class ProvArt2_Result
    {
        public int? provartID { get; set; }
        public string? articuloID { get; set; }
        public string? proveedorID { get; set; }
        public DateTime? fecha { get; set; }
        public decimal? vrcosto { get; set; }
        public string? nomproveedor { get; set; }
        public decimal? vricouni { get; set; }
        public string? refprovee { get; set; }
        public int empresaID { get; set; }
    }
}
