/*
 * Exception whose message joins tipo and numero with a hyphen (FV and 10 give "FV-10") and then
 * appends StrConsecRepetido.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class ConsecutiveRepeatException : Exception
    {
        public const string StrConsecRepetido = "El consecutivo está repetido, ya fue usado en otro documento";

        public ConsecutiveRepeatException(string tipo, string numero) : base($"El consecutivo {tipo}-{numero} está repetido. {StrConsecRepetido}") { }

    }
}
