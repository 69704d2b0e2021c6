/*
 * Holds one attribute search row as plain auto-properties; none of them raises change
 * notification, despite the BindableBase base class.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArtAtributoBusquedaResult : BindableBase
    {
        public int id { get; set; }

        public string nombre { get; set; } 

        public int tipoatributoID { get; set; }

        public bool eslistafija { get; set; }

        public string tipodato { get; set; }

        public string valortextopredet { get; set; }
    }
}
