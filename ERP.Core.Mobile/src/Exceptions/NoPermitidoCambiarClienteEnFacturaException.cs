/*
 * Derives from ValidationException, so handlers for that type catch it too; its Validations list
 * starts empty.
 */
namespace ERP.Core.Mobile.Exceptions
{
    public class NoPermitidoCambiarClienteEnFacturaException : ValidationException
    {
        public NoPermitidoCambiarClienteEnFacturaException(string mensaje) : base(mensaje) { }
    }
}
