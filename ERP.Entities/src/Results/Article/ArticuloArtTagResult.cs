/*
 * Flat row linking an int arttagid to a string articuloid, with both names and an empresaID; the
 * setters raise no change notification.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArticuloArtTagResult : BindableBase
    {
        public int id { get; set; }
        public int arttagid { get; set; }
        public string articuloid { get; set; }
        public string nomarttag { get; set; }
        public string nomarticulo { get; set; }
        public int empresaID { get; set; }
    }
}
