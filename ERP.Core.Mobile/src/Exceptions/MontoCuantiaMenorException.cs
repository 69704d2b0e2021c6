/*
 * Exception that only passes a message supplied by the caller to Exception.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class MontoCuantiaMenorException : Exception
    {
        public MontoCuantiaMenorException(string mensaje) : base(mensaje) { }
    }
}
