namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 03/08/2023.
    /// Descripción: Clase Entidad de los datos de la información de contacto.
    /// </summary>
    public class InformacionContacto
    {
        /// <summary>
        /// Descripción
        /// </summary>
        public string Descripcion { get; set; }

        /// <summary>
        /// Teléfono principal
        /// </summary>
        public string Telefono { get; set; }
        
        /// <summary>
        /// Teléfono alterno
        /// </summary>
        public string Telefono2 { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }
    }
}
