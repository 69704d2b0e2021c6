/*
 * Exception whose message joins tipo and numero and adds StrDocBloqueado. The trailing space in
 * that text separates it from the name ResponseErrorCode (nameof gives the simple name), which is
 * followed by a colon and the integer value of LockedDocument.
 */
using ERP.Constants;
using ERP.Core.Mobile;
using System;
using System.Runtime.CompilerServices;

namespace ERP.Core.Mobile.Exceptions
{
    public class LockedDocumentException : Exception
    {            
        public const string StrDocBloqueado = "El documento ya fue cerrado en el servidor ";
            
        public LockedDocumentException(string tipo, string numero) : base($"El documento {tipo}-{numero} está bloqueado. " + 
                                                                            StrDocBloqueado + nameof(UserMessageCodes.ResponseErrorCode) + ":" + (int)UserMessageCodes.ResponseErrorCode.LockedDocument) { }
    }
}
