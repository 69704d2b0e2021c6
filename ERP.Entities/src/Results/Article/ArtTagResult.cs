/*
 * Plain row with id, nombre and empresaID.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArtTagResult : BindableBase
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public int empresaID { get; set; }
    }
}
