namespace ERP.Entities.Results
{
    /// <summary>
    /// An authorization request row; estado is a raw short, and nomestado is its text supplied by
    /// the data.
    /// </summary>
    public class SolicitudAutorizaOperacionResult
    {
        /// <summary>
        /// Id
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Tipo de operación
        /// </summary>
        public int tipooperacion { get; set; }
        /// <summary>
        /// Código de la operación
        /// </summary>
        public string operacion { get; set; }
        /// <summary>
        /// Nombre o descripción de la operación
        /// </summary>
        public string nomoperacion { get; set; }
        /// <summary>
        /// Estado solicitud autorización
        /// </summary>
        public short estado { get; set; }
        /// <summary>
        /// Detalle del estado
        /// </summary>
        public string nomestado { get; set; }
        /// <summary>
        /// Usuario que solicita la autorización
        /// </summary>
        public string usuariosolicita { get; set; }
        /// <summary>
        /// Usuario que autoriza
        /// </summary>
        public string usuarioautoriza { get; set; }
    }
}
