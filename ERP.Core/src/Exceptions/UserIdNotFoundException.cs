using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar ejecucion de operacion y el id del usuario nulo
    /// </summary>
    public class UserIdNotFoundException : Exception
    {
        /// <summary>
        /// Message about the device ID. The empty string at the end adds nothing.
        /// </summary>
        public const string strDispositivoIDNoRecuperado = "El servicio "
                                                         + "no pudo recuperar el ID del disposivo "
                                                         + "cuando éste solicitó una operación"
                                                         + "";

        /// <summary>
        /// Takes no arguments and always uses the fixed message.
        /// </summary>
        public UserIdNotFoundException()
            : base(strDispositivoIDNoRecuperado)
        {
        }
    }
}
