namespace ERP.Entities.Results
{
    /// <summary>
    /// Información de resultado de la busqueda de scripts de cambios
    /// </summary>
    public class SearchScriptCambiosDbResult
    {
        /// <summary>
        /// Id  del registro
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Versión de base de datos
        /// </summary>
        public int versiondb { get; set; }

        /// <summary>
        /// Versión de aplicación
        /// </summary>
        public int versionappID { get; set; }

        /// <summary>
        /// Versión mayor de aplicación
        /// </summary>
        public int vmayorversionapp { get; set; }

        /// <summary>
        /// Versión menor de aplicación
        /// </summary>
        public int vmenorversionapp { get; set; }

        /// <summary>
        /// Versión de revisión
        /// </summary>
        public int vrevisionversionapp { get; set; }

        /// <summary>
        /// Versión de la aplicación
        /// </summary>
        public string numversionapp { get { return $"{vmayorversionapp.ToString()}.{vmenorversionapp.ToString()}.{vrevisionversionapp.ToString()}"; } }
    }
}
