/*
 * Signals a document dated in a closed period; the message is "El documento tipo-numero tiene
 * fecha no valida. " followed by StrPeriodoCerrado.
 */
using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar periodos cerrados.
    /// </summary>
    public class ClosedPeriodException : Exception
    {
        public const string StrPeriodoCerrado = "El periodo ya fue cerrado";

        public ClosedPeriodException(string tipo, string numero)
            : base(string.Format("El documento {0}-{1} tiene fecha no valida. ", tipo, numero) + StrPeriodoCerrado)
        {
        }
    }
}
