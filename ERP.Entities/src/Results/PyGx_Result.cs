/*
 * Plain result row in which every member is nullable, including empresaID and the bool?
 * tienemenor.
 */
namespace ERP.Entities.Results
{
    public class PyGx_Result
    {
        public string? cuentaID { get; set; }
        public string? ordpyg { get; set; }
        public decimal? vr1r { get; set; }
        public decimal? vr1 { get; set; }
        public decimal? vr2r { get; set; }
        public decimal? vr2 { get; set; }
        public string? nomcuenta { get; set; }
        public int? tiposaldo { get; set; }
        public bool? tienemenor { get; set; }
        public string? nomccosto { get; set; }
        public string? ccostoID { get; set; }
        /// <summary>
        /// The identifier vraño contains ñ, which C# allows; code that names this member must use
        /// that exact character.
        /// </summary>
        public decimal? vraño { get; set; }
        public int? areadatosID { get; set; }
        public int? empresaID { get; set; }
    }
}
