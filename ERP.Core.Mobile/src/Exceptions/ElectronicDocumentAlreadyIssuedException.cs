/*
 * Exception whose message joins tipo and numero with a hyphen, says the document is blocked, and
 * appends StrDocBloqueado, which states that it was already issued electronically.
 */
using ERP.Core.Mobile;
using System;
using System.Runtime.CompilerServices;

namespace ERP.Core.Mobile.Exceptions
{
    public class ElectronicDocumentAlreadyIssuedException : Exception
    {
        public const string StrDocBloqueado = "El documento ya fue emitido electrónicamente";

        public ElectronicDocumentAlreadyIssuedException(string tipo, string numero) : base($"El documento {tipo}-{numero} está bloqueado. {StrDocBloqueado}") { }
    }
}
