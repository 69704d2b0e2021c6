/*
 * Advanced filter for product transaction row pallets that takes its behaviour from
 * BaseAdvancedFilterViewModel and ignores culture-change notifications by overriding the handler
 * with an empty body.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductTransactionRowPallets
{
    public class ProductTransactionRowPalletsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        public ProductTransactionRowPalletsAdvancedFilterViewModel() : base()
        { }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        { }
    }
}
