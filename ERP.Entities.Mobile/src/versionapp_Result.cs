/*
 * Holds one application version record; versioncompleta is stored text, not built from vmayor,
 * vmenor or vrevision.
 */
namespace ERP.Entities.Mobile
{
    public class versionapp_Result
    {
        public int id { get; set; }
        public string productoID { get; set; }
        public string nomproducto { get; set; }
        public int vmayor { get; set; }
        public int vmenor { get; set; }
        public int vrevision { get; set; }
        public string versioncompleta { get; set; }
    }
}
