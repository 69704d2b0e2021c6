/*
 * Pairs a ProductId with a decimal Quantity, both set through SetProperty. ProductDynaSearchItem
 * is a plain auto-property that nothing here keeps in step with ProductId.
 */
using ERP.Database.DynaSearchs;

namespace ERP.Database
{
    public class ManualPalletTypeDetail : BaseEntity
    {
        private int _productId;
        private decimal _quantity;        

        public ProductDynaSearchItem ProductDynaSearchItem { get; set; }        
        public int ProductId { get { return _productId; } set { SetProperty(ref _productId, value); } }
        public decimal Quantity { get { return _quantity; } set { SetProperty(ref _quantity, value); } }
    }
}
