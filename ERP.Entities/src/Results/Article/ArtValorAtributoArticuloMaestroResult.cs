/*
 * Wraps an artvaloratributoarticulomaestro entity. id and atributoID read from it, while
 * articulobasemaestroID and valorID write through to it and raise PropertyChanged on every
 * assignment. With the parameterless constructor the wrapped entity stays null, and any member
 * access throws until it is set.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArtValorAtributoArticuloMaestroResult : BindableBase
    {
        public artvaloratributoarticulomaestro artvaloratributoarticulomaestro { get; set; }
        public ArtValorAtributoArticuloMaestroResult()
        {
            
        }
        public ArtValorAtributoArticuloMaestroResult(artvaloratributoarticulomaestro artvaloratributoarticulomaestro)
        {
            this.artvaloratributoarticulomaestro = artvaloratributoarticulomaestro;
        }
        public int id => this.artvaloratributoarticulomaestro.id;
        public int atributoID => this.artvaloratributoarticulomaestro.atributoID;
        public long articulobasemaestroID { get => this.artvaloratributoarticulomaestro.articulobasemaestroID; set { this.artvaloratributoarticulomaestro.articulobasemaestroID = value; OnPropertyChanged(nameof(this.articulobasemaestroID)); } }
        public int valorID { get => this.artvaloratributoarticulomaestro.valorID; set { this.artvaloratributoarticulomaestro.valorID = value; OnPropertyChanged(nameof(this.valorID)); } }
    }
}
