/*
 * Exception that only passes a message supplied by the caller to Exception.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class CupoNoDisponibleException : Exception
    {
        public CupoNoDisponibleException(string mensaje) : base(mensaje) { }
    }
}
