using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepción controlada por no existir un tipo total contable.
    /// </summary>
    public class TipoTotalContabException : Exception
    {
        /// <summary>
        /// The message is supplied as is by the caller.
        /// </summary>
        public TipoTotalContabException(string mensaje)
            : base(mensaje) { }
    }
}
