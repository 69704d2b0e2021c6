/*
 * Signals a locked document; the message names tipo-numero, appends StrDocBloqueado, then
 * "ResponseErrorCode:" and the integer value of ResponseErrorCode.DocumentoBloqueado, so the code
 * is carried inside the message text.
 */
using System;
namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar documentos bloqueados.
    /// </summary>
    public class LockedDocumentException : Exception
    {
        public const string StrDocBloqueado = "El documento ya fue cerrado en el servidor ";

        public LockedDocumentException(string tipo, string numero)
            : base(string.Format("El documento {0}-{1} está bloqueado. ", tipo, numero) + StrDocBloqueado + "ResponseErrorCode:" + ((int) ResponseErrorCode.DocumentoBloqueado).ToString())
        {
        }
    }
}
