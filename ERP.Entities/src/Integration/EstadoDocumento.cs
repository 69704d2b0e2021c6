namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 27/07/2023.
    /// Descripción: Clase Entidad del estado de los documentos.
    /// </summary>
   public class EstadoDocumento
    {
        /// <summary>
        /// Identificador del estado del documento.
        /// </summary>
        public short id { get; set; }

        /// <summary>
        /// Nombre del estado del documento.
        /// </summary>
        public string nombre { get; set; }
    }
}
