using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar documentos no procesados en el servidor.
    /// </summary>
    public class DocumentNotProcessedException : Exception
    {
        /// <summary>
        /// The caller's message is used as the full text, with nothing added.
        /// </summary>
        public DocumentNotProcessedException(string errorMessage) :
            base(errorMessage)
        {

        }
    }
}
