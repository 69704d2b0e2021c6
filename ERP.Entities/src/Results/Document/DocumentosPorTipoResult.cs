/*
 * Groups document strings under a Tipo and Clasedoc. Cantidad is set separately and is not
 * computed from Documentos.
 */
namespace ERP.Entities.Results.Document
{
    public class DocumentosPorTipoResult
    {
        public string Tipo { get; set; }
        public List<string> Documentos { get; set; }
        public string Clasedoc { get; set; }
        public int Cantidad { get; set; }
    }
}
