/*
 * Supplies the dynamic-search filter for product transactions, offering a single field that
 * matches document numbers containing the search text. The field list is built on first read
 * instead of in InitializeViewModel, which does nothing.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductTransactions;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.ProductTransactions
{
    public class ProductTransactionsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductTransactionDynaSearchItem>
    {
        private List<FilterableDynaSearchField<ProductTransactionDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<ProductTransactionDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built once and cached, so every read returns the same list instance.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<ProductTransactionDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<ProductTransactionDynaSearchItem>(productTransaction => productTransaction.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                    };
                }
                return _filterableFields;
            }
        }

        /// <summary>
        /// The filter callback goes straight to the base; the list view model passes its BuildList
        /// here.
        /// </summary>
        public ProductTransactionsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel() { }
    }
}
