/*
 * Exception whose message quotes the activation profile, then a CRLF line break, then the fixed
 * StrPerfilNosoportado text naming the supported profiles and devices.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class DeviceProfileUnsupportedException : Exception
    {
        public const string StrPerfilNosoportado = "Los perfiles 'Gerente' o 'Coordinador' solo están soportados en dispositivos con Windows Phone version 8 o superior";

        public DeviceProfileUnsupportedException(string perfil) : base($"El código de activación tiene el perfil: '{perfil}'.\r\n{StrPerfilNosoportado}") { }
    }
}
