namespace ERP.Constants
{
    /// <summary>
    /// ReparaCostosAntigua is 0 and is the default value. Nunca (2) leaves the cost of the sold
    /// items as it is.
    /// </summary>
    public enum TipoReparaCostoVentaItems
    {
        ReparaCostosAntigua,
        ReparaCostosNueva,
        Nunca
    }
}
