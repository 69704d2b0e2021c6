namespace ERP.Constants
{
    /// <summary>
    /// ReparaCostosAntigua is 0 and is the default value.
    /// </summary>
    public enum TipoReparaCostoVentaItems
    {
        ReparaCostosAntigua,
        ReparaCostosNueva
    }
}
