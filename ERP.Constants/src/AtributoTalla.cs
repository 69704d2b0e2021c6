/*
 * Lists size values whose descriptions hold the text shown to users. Numeric sizes use their own
 * number as the value, so seis is 6 and Cuarenta is 40, while letter sizes and ranges take the
 * values from 42 upward.
 */
namespace ERP.Constants
{
    public enum AtributoTalla
    {
        /// <summary>
        /// Values are sparse: 0, 7 or 29 match no member, so an unset field or an arbitrary number
        /// cast to this type is not a listed size.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "6")]
        seis = 6,
        [System.ComponentModel.DataAnnotations.Display(Description = "8")]
        ocho = 8,
        [System.ComponentModel.DataAnnotations.Display(Description = "10")]
        Diez = 10,
        [System.ComponentModel.DataAnnotations.Display(Description = "14")]
        Catorce = 14,
        [System.ComponentModel.DataAnnotations.Display(Description = "28")]
        VeintiOcho = 28,
        [System.ComponentModel.DataAnnotations.Display(Description = "30")]
        Treinta = 30,
        [System.ComponentModel.DataAnnotations.Display(Description = "31")]
        TreintayUno = 31,
        [System.ComponentModel.DataAnnotations.Display(Description = "32")]
        TreintayDos = 32,
        [System.ComponentModel.DataAnnotations.Display(Description = "33")]
        TreintayTres = 33,
        [System.ComponentModel.DataAnnotations.Display(Description = "34")]
        TreintayCuatro = 34,
        [System.ComponentModel.DataAnnotations.Display(Description = "35")]
        TreintayCinco = 35,
        [System.ComponentModel.DataAnnotations.Display(Description = "36")]
        TreintaySeis = 36,
        [System.ComponentModel.DataAnnotations.Display(Description = "37")]
        TreintaySiete = 37,
        [System.ComponentModel.DataAnnotations.Display(Description = "38")]
        TreintayOcho = 38,
        [System.ComponentModel.DataAnnotations.Display(Description = "39")]
        TreintaYNueve = 39,
        [System.ComponentModel.DataAnnotations.Display(Description = "40")]
        Cuarenta = 40,
        [System.ComponentModel.DataAnnotations.Display(Description = "41")]
        CuarentaYUno = 41,
        /// <summary>
        /// From here the value no longer equals the shown size: L is 42, so casting a numeric size
        /// 42 to this type gives L rather than a size 42.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "L")]
        L = 42,
        [System.ComponentModel.DataAnnotations.Display(Description = "M")]
        M = 43,
        [System.ComponentModel.DataAnnotations.Display(Description = "S")]
        S = 44,
        [System.ComponentModel.DataAnnotations.Display(Description = "XL")]
        XL = 45,
        [System.ComponentModel.DataAnnotations.Display(Description = "XXL")]
        XXL = 46,
        /// <summary>
        /// Range members start at 47 and follow no numeric order by range, e.g. De39a42 is 49 and
        /// De26a30 is 50; each description spells the range out.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "De la 31 a la 34")]
        De31a34 = 47,
        [System.ComponentModel.DataAnnotations.Display(Description = "De la 35 a la 38")]
        De35a38 = 48,
        [System.ComponentModel.DataAnnotations.Display(Description = "De la 39 a la 42")]
        De39a42 = 49,
        [System.ComponentModel.DataAnnotations.Display(Description = "De la 26 a la 30")]
        De26a30 = 50,
        [System.ComponentModel.DataAnnotations.Display(Description = "De la 30 a la 33")]
        De30a33 = 51,
        /// <summary>
        /// XLChaqueta at 52 is a member of its own, apart from XL at 45.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Xl Chaqueta")]
        XLChaqueta = 52,
        [System.ComponentModel.DataAnnotations.Display(Description = "De la 27 a la 30")]
        De27a30 = 53
    }
}
