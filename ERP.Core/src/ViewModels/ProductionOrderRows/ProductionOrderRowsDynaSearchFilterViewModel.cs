/*
 * Supplies the search filter fields for production order rows. Each field pairs a predicate over a
 * row with a localized label. The text fields check whether a row column contains the shared
 * MixedFilterString. The list is built on first access and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.ProductionOrderRows
{
    public class ProductionOrderRowsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductionOrderRowDynaSearchItem>
    {
        /// <summary>
        /// Null until FilterableFields is first read, then holds the list every later read returns.
        /// </summary>
        private List<FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>> FilterableFields
        {
            get
            {
                // The ?? assignment builds the list only once. The lambdas capture this rather
                // than the string's value, so each evaluation uses whatever MixedFilterString
                // holds at that moment, even though the list itself is cached. The last entry
                // ignores the filter string and keeps only rows whose IsClosed is false.
                return this._filterableFields ?? (this._filterableFields = new List<FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>>
                {
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.CustomerName1.Contains(this.MixedFilterString), App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text")),
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.DocumentNumber.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Order.Label")),
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.CustomerReference.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.CustomerReferences.Label"), false),
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.ProductCode.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Code.Label")),
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.ProductDescription1.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label")),
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.ProductDescription2.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), false),
                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.ProductDescription3.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), false),

                    new FilterableDynaSearchField<ProductionOrderRowDynaSearchItem>(productionOrderRow => productionOrderRow.IsClosed == false, App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.ShowOnlyOpen.Label"), false, true)
                });
            }
        }

        /// <summary>
        /// The filter callback is handed to the base class unchanged.
        /// </summary>
        public ProductionOrderRowsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing to prepare here, because the filter fields are created lazily by the
        /// FilterableFields getter.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
