/*
 * Signals a reused consecutive; with tipo "X" and numero "12" the message is "El consecutivo X-12
 * está repetido. " followed by StrConsecRepetido.
 */
using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar consecutivos repetidos.
    /// </summary>
    public class ConsecutiveRepeatException : Exception
    {
        public const string StrConsecRepetido = "El consecutivo está repetido, ya fue usado en otro documento";

        public ConsecutiveRepeatException(string tipo, string numero)
            : base(string.Format("El consecutivo {0}-{1} está repetido. ", tipo, numero) + StrConsecRepetido)
        {
        }
    }
}
