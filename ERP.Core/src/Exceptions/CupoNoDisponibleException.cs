using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepción controlada por crédito disponible del cliente.
    /// </summary>
    public class CupoNoDisponibleException : Exception
    {
        /// <summary>
        /// The text comes from the caller as is, with no fixed suffix.
        /// </summary>
        public CupoNoDisponibleException(string mensaje)
            : base(mensaje) { }
    }
}
