/*
 * Exception that carries a message plus a list of validation texts; the constructor turns a null
 * list into an empty one, so Validations starts out non-null.
 */
using System;
using System.Collections.Generic;

namespace ERP.Core.Mobile.Exceptions
{
    public class ValidationException : Exception
    {
        public List<string> Validations { get; set; }

        public ValidationException(string mensaje, List<string> validations = null) : base(mensaje)
        {
            this.Validations = validations ?? new List<string>();
        }        
    }
}
