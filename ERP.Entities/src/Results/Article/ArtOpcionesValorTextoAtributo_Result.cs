/*
 * Flat row linking a valorID to its tipoatributoID and its valortexto.
 */
namespace ERP.Entities.Results.Article
{
    public class ArtOpcionesValorTextoAtributo_Result
    {
        public int valorID { get; set; }
        public int tipoatributoID { get; set; }
        public string valortexto { get; set; }
    }
}
