/*
 * Verification document classes: FacturasYRecibos is 0 and TrasladosBodega is 1.
 */
namespace ERP.Constants
{
    public enum VistaClaseDocVerificacionDocumento
    {
        FacturasYRecibos,
        TrasladosBodega
    }
}
