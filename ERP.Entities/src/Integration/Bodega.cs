namespace ERP.Entities.Integration
{
    /// <summary>
    /// WebApiNomad
    /// Fecha creación: 25/07/2023.
    /// Descripción: Clase Entidad de los datos Bodega 
    /// </summary>
    public class Bodega
    {
        #region Propiedades
        /// <summary>
        /// Código de la bodega.
        /// </summary>
        public string codigo { get; set; }

        /// <summary>
        /// Nombre de la bodega.
        /// </summary>
        public string nombre { get; set; }

        /// <summary>
        /// Control de concurrencia de la bodega.
        /// </summary>
        public byte[] versionfila { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor de la entidad Bodega.
        /// </summary>
        public Bodega()
        {
        }  
        #endregion
    }
}
