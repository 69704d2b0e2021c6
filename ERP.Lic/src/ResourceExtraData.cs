namespace ERP.Lic
{
    /// <summary>
    /// Información esta asociada a un recurso.
    /// </summary>
    public class LicResourceExtraData
    {
        /// <summary>
        /// Cadena de conexión estándar para conectarse a la base de datos.
        /// Ej: Server=Localhost ; Integrated Security=True; User ID=usuario;Password=****
        /// </summary>
        public string SaConnectionStringDatabase { get; set; }

        /// <summary>
        /// Cadena de conexión estándar para conectarse a la base de datos por solo lectura.
        /// Ej: Server=Localhost ; Integrated Security=True; User ID=usuario;Password=****
        /// </summary>
        public string DbaConnectionStringDatabase { get; set; }

        /// <summary>
        /// Número máximo de cupos posibles para conectarse a la base de datos
        /// </summary>
        public int GeneralNumberLicenceUser;

        /// <summary>
        /// Each connection set holds a server, user and password; these may be null when not set.
        /// </summary>
        public ResourceConnectionData ConnectionReportingServices { get; set; }
        public ResourceConnectionData ConnectionRemoteDesktop { get; set; }
        public ResourceConnectionData ConnectionVPN { get; set; }
    }

    public class ResourceConnectionData
    {
        /// <summary>
        /// Public fields, not properties.
        /// </summary>
        public string Name;
        public string Server;
        public string UserId;
        public string Password;
    }
}
