namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 03/08/2023.
    /// Descripción: Clase Entidad de los datos de la direccion postal.
    /// </summary>
    public class DireccionPostal
    {
        /// <summary>
        /// Descripción de la dirección
        /// </summary>
        public string descripcion { get; set; }

        /// <summary>
        /// Código externo de la dirección
        /// </summary>
        public string codigoexterno { get; set; }

        /// <summary>
        /// Dirección principal
        /// </summary>
        public string direccion { get; set; }

        /// <summary>
        /// Dirección alterna
        /// </summary>
        public string direccion2 { get; set; }

        /// <summary>
        /// Código postal
        /// </summary>
        public string codigopostal { get; set; }

        /// <summary>
        /// Identificador de la ciudad
        /// </summary>
        public string ciudadID { get; set; }

        /// <summary>
        /// Nombre de la ciudad
        /// </summary>
        public string nomciudad { get; set; }
    }
}
