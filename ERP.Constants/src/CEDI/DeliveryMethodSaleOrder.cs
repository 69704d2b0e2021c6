/*
 * Sale order delivery methods numbered 0 to 2 with Spanish display descriptions; Both is its own
 * value 2, not a combination.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants.CEDI
{
    public enum DeliveryMethodSaleOrder
    {
        [Display(Description = "Desde bodega")]
        FromWareHouse,

        [Display(Description = "Directa")]
        Direct,

        [Display(Description = "Ambos")]
        Both
    }
}
