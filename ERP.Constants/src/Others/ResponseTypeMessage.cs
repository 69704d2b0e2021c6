/*
 * Lists response kinds; Advertencia is zero, so default(ResponseTypeMessage) is Advertencia, not
 * Ok.
 */
namespace ERP.Constants.Others
{
    public enum ResponseTypeMessage
    {
        Advertencia,
        Error,
        Ok
    }
}
