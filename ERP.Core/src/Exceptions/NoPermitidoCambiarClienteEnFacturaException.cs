/*
 * Validation error for changing an invoice's customer; Validations starts empty.
 */
namespace ERP.Core.Exceptions
{
    public class NoPermitidoCambiarClienteEnFacturaException : ValidationException
    {
        public NoPermitidoCambiarClienteEnFacturaException(string mensaje) : base(mensaje) { }
    }
}
