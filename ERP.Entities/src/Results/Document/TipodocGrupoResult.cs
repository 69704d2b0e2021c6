/*
 * Groups TipodocResult rows under a codigo and nombre; TipodocResults is not initialized, so it
 * starts null.
 */
using System.Collections.Generic;

namespace ERP.Entities.Results.Document
{
    public class TipodocGrupoResult
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public IEnumerable<TipodocResult> TipodocResults { get; set; }
    }
}
