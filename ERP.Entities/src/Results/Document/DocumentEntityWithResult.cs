/*
 * Wraps a documento entity with a clasedoc string and a collection of item results; the
 * constructor starts ItartEntityResults as an empty HashSet, while Documento stays null until
 * assigned.
 */
using System.Collections.Generic;


namespace ERP.Entities.Results.Document
{
    public class DocumentEntityWithResult
    {
        public DocumentEntityWithResult()
        {
            ItartEntityResults = new HashSet<DocumentItartEntityWithResult>();
        }
        public documento Documento { get; set; }
        public string TipodocClasedoc { get; set; }
        public IEnumerable<DocumentItartEntityWithResult> ItartEntityResults { get; set; }

    }
}
