using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepción controlada porque la cuenta por cobrar está expirada.
    /// </summary>
    public class FechaExpiracionCarteraException : Exception
    {
        /// <summary>
        /// The caller's message is passed through with no changes.
        /// </summary>
        public FechaExpiracionCarteraException(string mensaje)
            : base(mensaje) { }
    }
}
