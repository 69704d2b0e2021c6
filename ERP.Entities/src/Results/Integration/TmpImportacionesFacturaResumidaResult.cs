/*
 * Ties an archivo and Hoja to a nullable areadatosID and a bodegaID, with the names of both.
 */
namespace ERP.Entities.Results.Integration
{
    public class TmpImportacionesFacturaResumidaResult
    {
        public int? areadatosID { get; set; }
        public string bodegaID { get; set; }
        public string nomadatos { get; set; }
        public string nombodega { get; set; }
        public string archivo { get; set; }
        public string Hoja { get; set; }
    }
}
