/*
 * Sets up a simpler product transaction filter that passes its callback straight to the base. The
 * advanced filter control is created on the UI thread, the only filterable field matches
 * DocumentNumber against MixedFilterString, and a fresh ProductTransactionFilterModel becomes
 * FilterModel.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;
using ERP.Domain;
using System;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProductTransactionsFilterViewModel : BaseFilterViewModel<ProductTransactionModel, ProductTransaction>
    {
        public ProductTransactionsFilterViewModel(System.Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Invoke runs the control's construction synchronously on the dispatcher thread, which
            // WPF requires for creating controls.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AdvancedFilter = new ProductTransactionsAdvancedFilter(this);
            });

            ProductTransactionFilterModel filterModel = new ProductTransactionFilterModel(null);

            FilterableFields =
            [
                new FilterableField<ProductTransaction>(productTransaction => productTransaction.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), true, false),
            ];

            this.FilterModel = filterModel;
        }
    }
}
