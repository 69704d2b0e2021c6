/*
 * Holds the discount one promotion gave an article: optional amount and percentage, plus the base
 * value.
 */
namespace ERP.Entities.Results.Sales.Promotions
{

    public class PromoAplicada
    {
        public int PromoId { get; set; }

        public decimal? VrDtoArticulo { get; set; }
        public decimal? PDtoArticulo { get; set; }
        public decimal VrBaseArticulo { get; set; }
    }

}
