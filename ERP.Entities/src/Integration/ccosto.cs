namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 02/08/2023.
    /// Descripción: Clase Entidad de los datos del ccosto.
    /// </summary>
    public class ccosto
    {
        /// <summary>
        /// Identificador del ccosto.
        /// </summary>  
        public string codigo { get; set; }
        /// <summary>
        /// Nombre del ccosto
        /// </summary>
        public string nombre { get; set; }
        /// <summary>
        /// Identificador del ccosto padre
        /// </summary>
        public string ccostopadre { get; set; }
        /// <summary>
        /// Control de la concurrencia
        /// </summary>
        public byte[] versionfila { get; set; }
        /// <summary>
        /// Identificador de la empresa
        /// </summary>
        public int empresaID { get; set; }
        /// <summary>
        /// Area de datos
        /// </summary>
        public int areadatosID { get; set; }
    }
}
