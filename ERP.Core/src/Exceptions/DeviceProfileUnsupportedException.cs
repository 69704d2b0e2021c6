using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para perfiles no soportados en ciertas versiones en WindowsPhone
    /// </summary>
    public class DeviceProfileUnsupportedException : Exception
    {
        /// <summary>
        /// Fixed text that is appended after the profile line in the constructor.
        /// </summary>
        public const string StrPerfilNosoportado = "Los perfiles 'Gerente' o 'Coordinador' solo están soportados en dispositivos con Windows Phone version 8 o superior";

        /// <summary>
        /// The profile is quoted and followed by a CRLF line break, so the fixed text shows on its
        /// own line.
        /// </summary>
        public DeviceProfileUnsupportedException(string perfil)
            : base("El código de activación tiene el perfil: '" + perfil + "'.\r\n" + StrPerfilNosoportado) { }
    }
}
