/*
 * Printer font choices; ESC_FontA and ESC_FontB take values 0 and 1, equal to
 * Zebra_FuenteB5_Tam2_Manhattan and Zebra_FuenteB5_Tam0_Manhattan.
 */
namespace ERP.Sales.Mobile
{
    public enum PrinterFont
    {
        Zebra_FuenteB5_Tam2_Manhattan,
        Zebra_FuenteB5_Tam0_Manhattan,
        Zebra_FuenteA7_Tam0_Warwick,
        Zebra_FuenteA7_Tam3_Warwick,
        Zebra_FuenteA7_Tam4_Warwick,
        Bixolon_FontA_Large,
        Bixolon_FontB_Small,
        Bixolon_FontC_Medium,
        Zebra_FuenteA0_Tam1_Warwick,
        ESC_FontA = 0,
        ESC_FontB = 1
    }
}
