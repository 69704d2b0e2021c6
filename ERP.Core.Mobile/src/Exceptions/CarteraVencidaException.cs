/*
 * Exception that carries only a message supplied by the caller, with no extra data.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class CarteraVencidaException : Exception
    {
        public CarteraVencidaException(string mensaje) : base(mensaje) { }
    }
}
