namespace ERP.Entities.Results
{
    /// <summary>
    /// Entidad resultado de Licrecurso y LicRecursoAplicacion
    /// </summary>
    public class LicRecursoVersionAplicacionResult
    {
        /// <summary>
        /// A licence resource paired with an application version. versioncompleta and
        /// versionsemantica are stored text, not built from the numeric parts.
        /// </summary>
        public int id { get; set; }
        public string nomcuentausuario { get; set; }
        public int recursoID { get; set; }
        public string productoID { get; set; }
        public string nomproducto { get; set; }
        public int vmayor { get; set; }
        public int vmenor { get; set; }
        public int vcompilacion { get; set; }
        public int aplicacion { get; set; }
        public int vrevision { get; set; }
        /// <summary>
        /// Concantenación de los campos: vmayor.vmenor.vcompilacion.aplicacion.vrevision
        /// </summary>
        public string versioncompleta { get; set; }
        /// <summary>
        /// Vmayor.vmenor.vcompilacion
        /// </summary>
        public string versionsemantica { get; set; }
    }
}
