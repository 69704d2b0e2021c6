/*
 * Document verification views numbered 0 to 3, with VerificacionPendiente as 0.
 */
namespace ERP.Constants
{
    public enum VistaVerificacionDocumento
    {
        VerificacionPendiente,
        VerificadosOManuales,
        InformeResumenRS,
        HistorialNoVerificados
    }
}
