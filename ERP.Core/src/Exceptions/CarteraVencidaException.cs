using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepción controlada por saldos vencidos del cliente.
    /// </summary>
    public class CarteraVencidaException : Exception
    {
        /// <summary>
        /// The caller builds the whole message, so nothing is added to it here.
        /// </summary>
        public CarteraVencidaException(string mensaje)
            : base(mensaje) { }
    }
}
