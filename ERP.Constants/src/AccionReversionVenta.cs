/*
 * Lists what can happen to goods when a sale is reversed, each with a fixed number from 0 to 3 and
 * a Spanish description for display.
 */
namespace ERP.Constants
{
    public enum AccionReversionVenta
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "No aplica")]
        NoAplica = 0,

        [System.ComponentModel.DataAnnotations.Display(Description = "Devolución a bodega")]
        DevolBodega = 1,

        [System.ComponentModel.DataAnnotations.Display(Description = "Se le deja al cliente (Regalo)")]
        Regalo = 2,

        [System.ComponentModel.DataAnnotations.Display(Description = "Pérdida por mal estado producto")]
        MalEstado = 3

    }
}
