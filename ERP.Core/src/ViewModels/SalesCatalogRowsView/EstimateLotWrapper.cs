/*
 * One lot quantity, which BomItemWrapper.Generate turns into an estimate.
 */
namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    public class EstimateLotWrapper
    {
        public decimal Quantity { get; set; }
    }
}
