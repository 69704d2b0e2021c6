/*
 * Report definition row whose only logic is the esinformeservidor flag derived from infbase.
 */
namespace ERP.Entities.Results.General
{
    public class RptDefResult
    {
        public int id { get; set; }
        public int? empresaID { get; set; }
        public string definicion { get; set; }
        public string tipodocID { get; set; }
        public string nomtipodoc { get; set; }
        public string aliasx { get; set; }
        public string nombre { get; set; }
        public string infbase { get; set; }
        public string grupo { get; set; }
        public bool? predet { get; set; }

        /// <summary>
        /// True only when infbase equals "-servidor-" exactly, since the comparison is
        /// case-sensitive; "-Servidor-" or a null infbase gives false.
        /// </summary>
        public bool esinformeservidor => infbase == "-servidor-" ? true : false;
    }
}
