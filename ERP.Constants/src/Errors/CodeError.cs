/*
 * Lists error codes; None is zero, so it is the default value of CodeError.
 */
namespace ERP.Constants.Errors
{
    public enum CodeError
    {
        None,
        DocumentAlreadyExistsInServer,
        DocumentIsBlocked
    }
}
