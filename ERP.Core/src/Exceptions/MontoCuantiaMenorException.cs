using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepción controlada por monto menor a la cuantía.
    /// </summary>
    public class MontoCuantiaMenorException : Exception
    {
        /// <summary>
        /// The caller writes the full message, amounts included.
        /// </summary>
        public MontoCuantiaMenorException(string mensaje)
            : base(mensaje) { }
    }
}
