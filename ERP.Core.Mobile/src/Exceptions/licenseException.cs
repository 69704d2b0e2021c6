/*
 * Exception with no parameters whose message is always the fixed strLicenciaMovilOLicencia text.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class licenseException : Exception
    {
        public const string strLicenciaMovilOLicencia = "No se encontró el usuario con el ID especificado o no existe una licencia de empresa asociada";

        public licenseException() : base(strLicenciaMovilOLicencia) { }
    }
}
