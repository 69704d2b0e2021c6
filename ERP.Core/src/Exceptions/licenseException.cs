using System;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar problemas en la licencia dependiendo de la operación de la licencia.
    /// </summary>
    public class licenseException : Exception
    {
        public const string strLicenciaMovilOLicencia = "No se encontró el usuario con el ID especificado " +
                                                        "o no existe una licencia de empresa asociada";
        /// <summary>
        /// Takes no arguments, and the message covers both a missing user and a missing company
        /// licence.
        /// </summary>
        public licenseException()
            : base(strLicenciaMovilOLicencia)
        {
        }
    }
}
