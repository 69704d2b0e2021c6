/*
 * Plain result row whose provartID is int?, while empresaID is a non-nullable int that reads 0
 * when unassigned.
 */
namespace ERP.Entities.Results
{
    public class ProvArt_Result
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
