namespace ERP.Constants
{
    /// <summary>
    /// Process state of an item line (itart.estadoproceso). A line not yet saved keeps 0; a saved
    /// line is 1, as a processed document is (EstadoProcesoSistema.Procesado).
    /// </summary>
    public enum EstadoItem
    {
        Guardado = 1
    }
}
