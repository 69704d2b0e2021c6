namespace ERP.Constants.Entities
{
    /// <summary>
    /// Interfaz compartida de la entidad Ciudad.
    /// </summary>
    public interface iciudad
    {
        /// <summary>
        /// The key is a string; codigo is a separate field.
        /// </summary>
        string ciudadID { get; set; }
        string codigo { get; set; }
        string dptoID { get; set; }
        /// <summary>
        /// Inactive cities are flagged rather than removed.
        /// </summary>
        bool inactiva { get; set; }
        string nombre { get; set; }
    }
}
