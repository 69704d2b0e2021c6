/*
 * Document audit filters numbered 0 to 5 in declaration order, with DocumentosSinProcesar first as
 * the default value 0.
 */
namespace ERP.Constants
{
    public enum TipoFiltroAuditoriaDocumento
    {
        DocumentosSinProcesar,
        DocumentosSinContabilizar,
        DocumentosSinRegistroInventario,
        DocumentosContabilizacionDesigual,
        DocumentosRecosteadosRecontabilizacionRequerida,
        DocumentosProcesarPorDiferenciaContabilidadInventarios
    }
}
