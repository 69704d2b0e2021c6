namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2023-09-28
    /// Datos para la conexión con las plataformas de los terceros.
    /// </summary>
    public class TerceroConexionPT : DatosExtra
    {
        /// <summary>
        /// Id del Tercero 
        /// </summary>
        public string ProveedorID { get; set; }

        /// <summary>
        /// Url del la ruta de ssh que es lo mismo que host
        /// 2023-12-22
        /// </summary>
        public string UrlServidor { get; set; }

        /// <summary>
        /// Usuario
        /// 2023-12-22
        /// </summary>
        public string Usuario { get; set; }

        /// <summary>
        /// Contraseña
        /// 2023-12-22
        /// </summary>
        public string Contrasena { get; set; }

        /// <summary>
        /// Puerto de conexión
        /// 2023-12-22
        /// </summary>
        public string Puerto { get; set; }

        /// <summary>
        /// Ruta de carga del archivo
        /// </summary>
        public string UrlCarga { get; set; }

        /// <summary>
        /// Ruta de descarga del archivo
        /// </summary>
        public string UrlDescarga { get; set; }

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public TerceroConexionPT()
        {
            // Connection data for a third party's platform. Port is kept as a string, so it must
            // be parsed before use.
            TipoId = TipoDatosExtra.TerceroConexionPT;
        }
    }
}
