/*
 * Records one promotion applied to an article: its PromoId, optional discount value and
 * percentage, and a required base value.
 */
namespace ERP.Entities.Mobile.Models
{
    public class PromoAplicada
    {
        public int PromoId { get; set; }
        public decimal? VrDtoArticulo { get; set; }
        public decimal? PDtoArticulo { get; set; }
        public decimal VrBaseArticulo { get; set; }
    }
}
