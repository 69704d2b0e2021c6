/*
 * Describes document-type groups and the document types inside them. A group carries its member
 * types as a sequence, and each type records its counter, inactive flag, document class and data
 * area.
 */
using System.Collections.Generic;

namespace ERP.Entities.Mobile.Results.Document
{
    public class TipodocGrupoResult
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public IEnumerable<TipodocResult> TipodocResults { get; set; }
    }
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
