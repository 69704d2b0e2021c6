/*
 * Left, center and right alignment, plus a DefaultAlignment option.
 */
namespace ERP.Sales.Mobile
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
        DefaultAlignment
    }
}
