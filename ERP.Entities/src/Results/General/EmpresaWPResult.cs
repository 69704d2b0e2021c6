/*
 * Holds one company's data as flat auto-properties with no logic: integers ano and mes, a run of
 * strings (nombrec, nombre, nit, digver, regimen, address and phone fields, replegal, contador,
 * revfiscal and their cc and tp fields, ciudadID, ciudad, dpto) and a nullable tipopuc.
 */
namespace ERP.Entities.Results.General
{
    public class EmpresaWPResult
    {
        /// <summary>
        /// EN LA DIAN ANEXO ES EMPREDSANTIA  
        /// </summary>
        public int ano { get; set; }
        /// <summary>
        /// EN LA DIAN ANEXO ES INCOMPLETA
        /// </summary>
        public int mes { get; set; }
        public string nombrec { get; set; }
        public string nombre { get; set; }
        public string nit { get; set; }
        public string digver { get; set; }
        public string regimen { get; set; }
        public string direccion { get; set; }
        public string telefono1 { get; set; }
        public string telmovil { get; set; }
        public string replegal { get; set; }
        public string ccreplegal { get; set; }
        public string contador { get; set; }
        public string cccontador { get; set; }
        /// <summary>
        /// tipopuc is nullable, so an absent value stays null, while the non-nullable ano and mes
        /// default to zero when unset.
        /// </summary>
        public int? tipopuc { get; set; }
        public string telefono2 { get; set; }
        public string ccrevfiscal { get; set; }
        public string revfiscal { get; set; }
        public string tprevfiscal { get; set; }
        public string tpcontador { get; set; }
        public string ciudadID { get; set; }
        public string ciudad { get; set; }
        public string dpto { get; set; }
    }
}
