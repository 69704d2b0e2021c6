/*
 * Search row for an articulobase record with a long id; articulobasepadreID is nullable, so rows
 * without that link carry null.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArticulobaseBusquedaResult : BindableBase
    {
        public long id { get; set; }

        public string codigo { get; set; } 

        public string nombrebusqueda { get; set; }

        public int relacioninstanciatipo { get; set; }

        public int tipoproducto { get; set; }

        public long? articulobasepadreID { get; set; }
    }
}
