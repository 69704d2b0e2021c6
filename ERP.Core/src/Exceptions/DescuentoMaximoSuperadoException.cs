using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepción controlada por descuento maximo al vender, entregar, etc.
    /// </summary>
    public class DescuentoMaximoSuperadoException : Exception
    {
        /// <summary>
        /// The caller supplies the full text, including any discount values.
        /// </summary>
        public DescuentoMaximoSuperadoException(string mensaje)
            : base(mensaje) { }
    }
}
