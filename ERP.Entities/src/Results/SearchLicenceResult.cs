using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results
{
    /// <summary>
    /// Entidad para resultado de búsqueda de licencias
    /// </summary>
    public class SearchLicenceResult : BindableBase
    {
        /// <summary>
        /// Only versionbd notifies on change; it is updated after load while the row is already
        /// bound, and every other field is a plain auto-property.
        /// </summary>
        private string _versionbd;

        /// <summary>
        /// Identificador licrecurso
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Serial de licencia
        /// </summary>
        public Guid serial { get; set; }
        /// <summary>
        /// Nombre de licenciatario
        /// </summary>
        public string nomlicenciante { get; set; }
        /// <summary>
        /// Servicio web datos movil
        /// </summary>
        public string swebmovildatos { get; set; }
        /// <summary>
        /// Servidor de Base de Datos
        /// </summary>
        public string servidorbd { get; set; }
        /// <summary>
        /// BDMovil de Licencia
        /// </summary>
        public string bdmovil { get; set; }
        /// <summary>
        /// Usuario movil de Base de Datos
        /// </summary>
        public string usumovil { get; set; }
        /// <summary>
        /// Contraseña móvil de Base de Datos
        /// </summary>
        public string pwdmovil { get; set; }
        /// <summary>
        /// Descripción de licencia
        /// </summary>
        public string descripcion { get; set; }
        /// <summary>
        /// Versión de la base de datos de licenciatario
        /// </summary>
        public string versionbd 
        { 
            get
            {
                return this._versionbd;
            }
            set
            {
                // Notifies on every assignment, including an unchanged value.
                this._versionbd = value;
                this.OnPropertyChanged("versionbd");
            }
        }
        /// <summary>
        /// Grupo de licenciatario
        /// </summary>
        public string grupo { get; set; }
        /// <summary>
        /// Nombre del ambiente de Base de Datos
        /// </summary>
        public string ambiente { get; set; }
        /// <summary>
        /// Perfil de conexión de Base de Datos
        /// </summary>
        public string perfilconexion { get; set; }
        /// <summary>
        /// Indica licencia inactiva
        /// </summary>
        public bool inactivo { get; set; }
        /// <summary>
        /// Información de autenticación
        /// </summary>
        public string usuarioadmindb { get; set; }
        /// <summary>
        /// Información de autenticación
        /// </summary>
        public string pwdadmindb { get; set; }
     }
}
