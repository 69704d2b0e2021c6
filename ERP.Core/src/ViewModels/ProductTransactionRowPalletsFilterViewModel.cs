/*
 * Provides the filter for product transaction row pallets, passing the supplied filter callback to
 * the base class.
 */
namespace ERP.Core.ViewModels
{
    using System;

    using ERP.Core.Models;
    using ERP.Database;

    public class ProductTransactionRowPalletsFilterViewModel : BaseFilterViewModel<ProductTransactionRowPalletModel, ProductTransactionRowPallet>
    {
        #region Constructors

        public ProductTransactionRowPalletsFilterViewModel(Action filter)
            : base(filter, true)
        {
        }

        #endregion Constructors

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // This ignores shouldLoadAdvancedFilters and creates a new filter model built from
            // null on every call.
            this.FilterModel = new ProductTransactionRowPalletFilterModel(null);
        }

        #endregion Methods
    }
}
