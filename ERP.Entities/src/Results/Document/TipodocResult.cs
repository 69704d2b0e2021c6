/*
 * Tipodoc row with a nullable consec and inactivo, a clasedoc with nomclasedoc, and an
 * areadatosID; a null inactivo carries no value rather than false.
 */
namespace ERP.Entities.Results.Document
{
    public class TipodocResult
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public decimal? consec { get; set; }

        public bool? inactivo { get; set; }

        public string clasedoc { get; set; }

        public string nomclasedoc { get; set; }

        public int areadatosID { get; set; }
    }
}
