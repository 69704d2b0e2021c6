/*
 * Holds one application version row: the numeric parts vmayor, vmenor, vcompilacion and vrevision,
 * plus versioncompleta as a stored string that is not built from them here.
 */
namespace ERP.Entities.Results
{
    /// <summary>
    /// Entidad resultado de consulta versionapp por rango
    /// </summary>
    public class versionapp_Result
    {
        public int id { get; set; }
        public int aplicacion { get; set; }
        public string nomaplicacion { get; set; }
        public int vmayor { get; set; }
        public int vmenor { get; set; }
        public int vcompilacion { get; set; }
        public int vrevision { get; set; }
        public string versioncompleta { get; set; }
    }
}
