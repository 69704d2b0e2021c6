namespace ERP.Entities.Results
{
    /// <summary>
    /// Información necesaria para la busqueda de un impuesto
    /// </summary>
    public class ImptoimpuestoSearchResult
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Código del impuesto
        /// </summary>
        public string codigo { get; set; }
        /// <summary>
        /// Nombre del impuesto
        /// </summary>
        public string nombre { get; set; }
    }
}
