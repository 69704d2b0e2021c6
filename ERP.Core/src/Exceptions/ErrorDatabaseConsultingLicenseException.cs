using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar problemas al intentar consultar la BD de licencias.
    /// </summary>
    public class ErrorDatabaseConsultingLicenseException : Exception
    {
        public const string StrErrorConsultandoBDLicencias = "Se presentó un error al intentar " +
                                                             "consultar la base de datos de licencias";

        /// <summary>
        /// The database error is kept as InnerException, and the message is always the fixed text.
        /// </summary>
        public ErrorDatabaseConsultingLicenseException(Exception innerEx)
            : base(StrErrorConsultandoBDLicencias, innerEx)
        {
        }
    }
}
