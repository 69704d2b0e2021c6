/*
 * Holds one version record with its numeric parts and text forms; versioncompleta and
 * versionsemantica are stored strings, not built here from vmayor, vmenor, vcompilacion or
 * vrevision, so they can disagree when set separately.
 */
namespace ERP.Entities.Mobile.Results
{
    public class LicRecursoVersionAplicacionResult
    {
        public int id { get; set; }
        public string nomcuentausuario { get; set; }
        public int recursoID { get; set; }
        public string productoID { get; set; }
        public string nomproducto { get; set; }
        public int vmayor { get; set; }
        public int vmenor { get; set; }
        public int vcompilacion { get; set; }
        public int aplicacion { get; set; }
        public int vrevision { get; set; }
        public string versioncompleta { get; set; }
        public string versionsemantica { get; set; }
    }
}
