/*
 * Wraps an artopcionesvalortipoatributo entity and exposes its fields as properties that read and
 * write the wrapped object directly, with valortexto going through artvalor.artvalortexto. The
 * parameterless constructor leaves the wrapped entity null, so every property throws until it is
 * assigned. The setters raise no change notification.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArtOpcionesValorTipoAtributoResult : BindableBase
    {
        public artopcionesvalortipoatributo artopcionvalortipoatributo { get; set; }

        public ArtOpcionesValorTipoAtributoResult()
        {
            
        }
        public ArtOpcionesValorTipoAtributoResult(artopcionesvalortipoatributo artopcionvalortipoatributo)
        {
            this.artopcionvalortipoatributo = artopcionvalortipoatributo;
        }
        public int id => artopcionvalortipoatributo.id;
        public string valortexto { get => artopcionvalortipoatributo.artvalor.artvalortexto.valortexto; set => artopcionvalortipoatributo.artvalor.artvalortexto.valortexto = value; }
        public int tipoatributoID => artopcionvalortipoatributo.tipoatributoID;
        public int orden { get => artopcionvalortipoatributo.orden; set => artopcionvalortipoatributo.orden = value; }
    }
}
