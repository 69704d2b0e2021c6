/*
 * Defines the search fields for a list of production order rows. InitializeViewModel replaces
 * FilterableFields with predicates over ProductionOrderRow, each paired with a display label.
 * Eight predicates test whether a product, customer or order text contains MixedFilterString. The
 * last one ignores that string and keeps only rows that are not closed. The constructor hands the
 * filter callback to the base class together with true.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels {
    public class ProductionOrderRowsFilterViewModel : BaseFilterViewModel<ProductionOrderRowModel, ProductionOrderRow> {
        public ProductionOrderRowsFilterViewModel(Action filter) : base(filter, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true) {
            // The lambdas read MixedFilterString when they are evaluated, not when this list is
            // built, so a new search string takes effect without rebuilding the list. The first
            // four fields pass true as a third argument. The last field passes false and then
            // true. The others leave those arguments out. Both the first and the fifth field match
            // on Product.Code.
            FilterableFields = new List<FilterableField<ProductionOrderRow>>() {
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Product.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.SalesOrderRow.Properties.ProductFullName.Label"),  true),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Order.Customer.Name1.Contains(MixedFilterString),
                  Properties.Resources.Views_MainWindow_Menu_Items_Customers_Text, true),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Order.DocumentNumber.Contains(MixedFilterString),
                  Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, true),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Order.CustomerReference.Contains(MixedFilterString),
                  Properties.Resources.Entities_Order_Properties_CustomerReferences_Label, true),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Product.Code.ToString().Contains(MixedFilterString),
                  Properties.Resources.Entities_Product_Properties_Code_Label),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Product.Description1.ToString().Contains(MixedFilterString),
                  Properties.Resources.Entities_Product_Properties_Description_Label),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Product.Description2.ToString().Contains(MixedFilterString),
                  Properties.Resources.Entities_Product_Properties_Description2_Label),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Product.Description3.ToString().Contains(MixedFilterString),
                  Properties.Resources.Entities_Product_Properties_Description3_Label),
                 new FilterableField<ProductionOrderRow>(productionOrderRow => !productionOrderRow.IsClosed,
                  Properties.Resources.Entities_ProductionOrderRow_Properties_ShowOnlyOpen_Label, false, true),
            };
        }

        #region [Events]

        /// <summary>
        /// This handler is empty, so a culture change leaves the labels as they were resolved by
        /// the last InitializeViewModel call.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }

        #endregion
    }
}
