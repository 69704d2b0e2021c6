/*
 * Exception that passes the given error message straight to the base Exception.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class DocumentNotElectronicallyIssuedException : Exception
    {
        public DocumentNotElectronicallyIssuedException(string errorMessage) : base(errorMessage) { }
    }
}
