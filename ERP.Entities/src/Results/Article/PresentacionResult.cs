/*
 * Row for one articuloID presentation with a whole-number factor and the flags esembalaje and
 * predet.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class PresentacionResult : BindableBase
    {
        public int id { get; set; }
        public string articuloID { get; set; }
        public string nombrepres { get; set; }
        public int factor { get; set; }
        public bool esembalaje { get; set; }
        public bool predet { get; set; }
    }
}
