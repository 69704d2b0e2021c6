/*
 * Wraps a single tiponumero string as a plain settable property.
 */
namespace ERP.Entities.Results.Document
{
    public class DocumentTipoNumeroField
    {
        public string tiponumero { get; set; }
    }
}
