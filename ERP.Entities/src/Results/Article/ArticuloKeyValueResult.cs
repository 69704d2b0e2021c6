/*
 * Three public string properties with no logic or validation, so any of them may be null.
 */
namespace ERP.Entities.Results.Article
{
    public class ArticuloKeyValueResult
    {
        public string Codigo { get; set; }

        public string Detalle { get; set; }

        public string TipoArt { get; set; }
    }
}
