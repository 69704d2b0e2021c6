/*
 * Signals a document already issued electronically; the message names it as tipo-numero, calls it
 * blocked, then appends this class's own StrDocBloqueado constant.
 */
using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar documentos ya emitidos electrónicamente.
    /// </summary>
    public class ElectronicDocumentAlreadyIssuedException : Exception
    {
        public const string StrDocBloqueado = "El documento ya fue emitido electrónicamente";

        public ElectronicDocumentAlreadyIssuedException(string tipo, string numero)
            : base(string.Format("El documento {0}-{1} está bloqueado. ", tipo, numero) + StrDocBloqueado)
        {
        }
    }
}
