/*
 * Lists electronic document modules numbered 1 to 3, so 0 matches none; each carries a Spanish
 * description for display.
 */
namespace ERP.Constants
{
    public enum ElectronicModule
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Facturación electrónica")]
        EInvoice = 1,

        [System.ComponentModel.DataAnnotations.Display(Description = "Nómina electrónica")]
        EPayRoll = 2,

        [System.ComponentModel.DataAnnotations.Display(Description = "Documento soporte electrónico por compras a no obligados a facturar electrónicamente")]
        EDocumentSupport = 3
    }
}
