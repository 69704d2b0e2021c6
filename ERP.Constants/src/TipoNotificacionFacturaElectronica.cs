/*
 * Electronic invoice notification channels numbered 0 to 2, with Ninguna as 0.
 */
namespace ERP.Constants
{
    public enum TipoNotificacionFacturaElectronica
    {
        Ninguna,
        Email,
        ProveedorTecnologico
    }
}
