/*
 * Exception that always uses the fixed StrErrorConsultandoBDLicencias message and keeps the caught
 * exception as InnerException, so the underlying cause can still be inspected.
 */
using System;
using System.Runtime.CompilerServices;

namespace ERP.Core.Mobile.Exceptions
{
    public class ErrorDatabaseConsultingLicenseException : Exception
    {
        public const string StrErrorConsultandoBDLicencias = "Se presentó un error al intentar consultar la base de datos de licencias";

        public ErrorDatabaseConsultingLicenseException(Exception innerEx) : base(StrErrorConsultandoBDLicencias, innerEx) { }
    }
}
