/*
 * Flat counterpart of ArtValorAtributoArticuloMaestroResult with the same ids plus three display
 * names; it stores its values itself.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArtValorAtributoArticuloMaestro_Result : BindableBase
    {
        public int id { get; set; }
        public long articulobasemaestroID { get; set; }
        public int atributoID { get; set; }
        public int valorID { get; set; }
        public string nomarticulomaestro { get; set; }
        public string nomatributo { get; set; }
        public string nomvaloratributo { get; set; }
    }
}
