using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar documentos no emitidos electrónicamente.
    /// </summary>
    public class DocumentNotElectronicallyIssuedException : Exception
    {
        /// <summary>
        /// The message passes through unchanged, so its wording is the caller's job.
        /// </summary>
        public DocumentNotElectronicallyIssuedException(string errorMessage) :
            base(errorMessage)
        {

        }
    }
}
