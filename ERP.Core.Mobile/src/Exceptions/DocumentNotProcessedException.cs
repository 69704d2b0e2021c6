/*
 * Exception that only passes the given error message to Exception.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class DocumentNotProcessedException : Exception
    {
        public DocumentNotProcessedException(string errorMessage) : base(errorMessage) { }
    }
}
