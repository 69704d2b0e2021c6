/*
 * Exception with no parameters whose message is always the fixed strDispositivoIDNoRecuperado
 * text.
 */
using System;
using System.Runtime.CompilerServices;

namespace ERP.Core.Mobile.Exceptions
{
    public class UserIdNotFoundException : Exception
    {
        public const string strDispositivoIDNoRecuperado = "El servicio no pudo recuperar el ID del disposivo cuando éste solicitó una operación";

        public UserIdNotFoundException() : base(strDispositivoIDNoRecuperado) { }
    }
}
