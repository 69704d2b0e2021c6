/*
 * Six generic font sizes, including two separate sizes prefixed Esc.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile
{
    public enum GenericFontSize
    {
        Font_Large,
        Font_Medium,
        Font_Small,
        Font_VerySmall,
        Font_EscMedium,
        Font_EscSmall                
    }
}
