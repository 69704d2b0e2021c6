/*
 * Links a codbarra to an article and an optional presentation, with a cantidad that is null when
 * unset.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class CodBarResult : BindableBase
    {
        public int id { get; set; }
        public string codbarra { get; set; }
        public decimal? cantidad { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public int? presentacionID { get; set; }
        public string nombrepres { get; set; }
    }
}
