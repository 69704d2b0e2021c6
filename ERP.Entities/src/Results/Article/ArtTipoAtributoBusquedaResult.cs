/*
 * Holds an id and nombre pair.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArtTipoAtributoBusquedaResult : BindableBase
    {
        public int id { get; set; }
        public string nombre { get; set; }
    }
}
