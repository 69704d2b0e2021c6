/*
 * Holds one row's data: a quote row with its quantity, price, product Id and product text.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class CreateSalesCatalogRowItem
    {
        public QuoteRow QuoteRow { get; set; }

        public decimal Quantity { get; set; }

        public decimal Price { get; set; }

        public int ProductId { get; set; }

        public string ProductString { get; set; }
    }
}
