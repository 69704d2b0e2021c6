namespace ERP.Constants.Entities
{
    /// <summary>
    /// Interfaz para el maestro dinamico de productos.
    /// </summary>
    public interface iarticulobase
    {
        /// <summary>
        /// id is a long, while empresaID is an int.
        /// </summary>
        long id { get; set; }
        string codigo { get; set; }
        string nombrebusqueda { get; set; }
        /// <summary>
        /// This is null for a root entry. The articulobasepadre navigation forms a parent chain, so
        /// walking it must stop when the value is null.
        /// </summary>
        long? articulobasepadreID { get; set; }
        int empresaID { get; set; }
        int relacioninstanciatipo { get; set; }
        /// <summary>
        /// Stored as an int, not as Tipoproducto.
        /// </summary>
        int tipoproducto { get; set; }

        // Propiedades de navegación:
        iarticulobase articulobasepadre {  get; set; }
    }
}
