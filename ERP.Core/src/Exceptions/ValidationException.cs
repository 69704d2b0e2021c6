/*
 * Carries a message plus a list of separate validation messages. Validations is set at
 * construction, with a null argument replaced by an empty list.
 */
using System;
using System.Collections.Generic;

namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Excepcion para manejar errores de validación.
    /// </summary>
    public class ValidationException : Exception
    {
        public List<string> Validations { get; set; }

        public ValidationException(string mensaje, List<string> validations = null)
            : base(mensaje)
        {
            Validations = validations ?? new List<string>();
        }
    }
}
