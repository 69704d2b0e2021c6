/*
 * Transport service kinds numbered 0 to 2, with Mensajeria as 0.
 */
namespace ERP.Constants
{
    public enum TipoServicioTransporte
    {
        Mensajeria,
        Paqueteo,
        Valores
    }
}
