/*
 * Lists two document kinds, FacturaCompra at 0 and RemisionEntradaABodega at 1, each with a
 * Spanish description.
 */
namespace ERP.Constants
{
    public enum ClaseDocRecepcionOrdenCompra
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Factura de compra")]
        FacturaCompra = 0,

        [System.ComponentModel.DataAnnotations.Display(Description = "Remisión de entrada a bodega")]
        RemisionEntradaABodega = 1,
    }
}
