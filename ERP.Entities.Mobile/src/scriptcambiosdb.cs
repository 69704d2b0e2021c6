/*
 * Plain class with no mapping attributes pairing a versiondb number with optional scriptsql text
 * and a versionaplicacionID.
 */
namespace ERP.Entities.Mobile {
    public class scriptcambiosdb
    {
        public int id { get; set; }

        public int versiondb { get; set; }

        public string? scriptsql { get; set; }

        public int versionaplicacionID { get; set; }
    }
}
