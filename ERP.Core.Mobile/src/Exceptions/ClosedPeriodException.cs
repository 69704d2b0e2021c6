/*
 * Exception whose message is built from the document's tipo and numero, joined by a hyphen,
 * followed by the fixed StrPeriodoCerrado text.
 */
using ERP.Core.Mobile;
using System;
using System.Runtime.CompilerServices;

namespace ERP.Core.Mobile.Exceptions
{
    public class ClosedPeriodException : Exception
    {
        public const string StrPeriodoCerrado = "El periodo ya fue cerrado";
        public ClosedPeriodException(string tipo, string numero) : base($"El documento {tipo}-{numero} tiene fecha no valida. {StrPeriodoCerrado}") { }
    }
}
