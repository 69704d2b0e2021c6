/*
 * Takes no arguments; the message is always the fixed StrCodigoActivacionInvalido text, two
 * sentences joined.
 */
using System;

namespace ERP.Core.Exceptions
{
    public class InvalidActivationCodeException: Exception
    {
        public const string StrCodigoActivacionInvalido = "El código de activación solicitado no es válido. "
                                                        + "Intente con un nuevo código";

        public InvalidActivationCodeException(): base(StrCodigoActivacionInvalido){ }
    }
}
