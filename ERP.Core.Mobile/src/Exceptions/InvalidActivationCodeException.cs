/*
 * Exception with no parameters whose message is always the fixed StrCodigoActivacionInvalido text.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class InvalidActivationCodeException : Exception
    {
        public const string StrCodigoActivacionInvalido = "El código de activación solicitado no es válido. Intente con un nuevo código";

        public InvalidActivationCodeException() : base(StrCodigoActivacionInvalido) { }
    }
}
