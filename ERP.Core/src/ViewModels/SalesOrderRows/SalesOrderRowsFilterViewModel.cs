/*
 * Sets up the text filter for sales order rows. Initialization marks the filter as using a custom
 * expression, creates a SalesOrderRowFilterModel and registers predicates that match
 * MixedFilterString against row number, order date, order document number, customer name, product
 * code and the product's customer references. Each field pairs an expression over
 * Database.SalesOrderRow with a label read from resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;

using ERP.Core.Models;
using ERP.Core.Interfaces;
using System.Linq.Expressions;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Dialogs;


namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class SalesOrderRowsFilterViewModel : BaseFilterViewModel<SalesOrderRowModel, Database.SalesOrderRow>
    {
        #region Constructors

        /// <summary>
        /// Hands the filter callback to the base class with true; InitializeViewModel does the rest
        /// of the setup.
        /// </summary>
        public SalesOrderRowsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        #endregion

        #region Override methods

        /// <summary>
        /// The shouldLoadAdvancedFilters parameter is not read in this override.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            HasCustomFilterableExpression = true;

            var filterModel = new SalesOrderRowFilterModel();

            // The lambdas capture this, so MixedFilterString is read when an expression is
            // evaluated; the list is built once and still uses the current text on each filtering.
            FilterableFields = new List<FilterableField<Database.SalesOrderRow>>
            {

                new FilterableField<Database.SalesOrderRow>(salesOrderRow => salesOrderRow.RowNumber.ToString().Contains(MixedFilterString) || salesOrderRow.RowNumber.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label")),
                new FilterableField<Database.SalesOrderRow>(salesOrderRow => salesOrderRow.Order.Date.ToString().Contains(MixedFilterString) || salesOrderRow.Order.Date.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Date.Label")),
                new FilterableField<Database.SalesOrderRow>(salesOrderRow => salesOrderRow.Order.DocumentNumber.Contains(MixedFilterString) || salesOrderRow.Order.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label")),
                new FilterableField<Database.SalesOrderRow>(salesOrderRow => salesOrderRow.Order.Customer.Name1.Contains(MixedFilterString), ERP.Core.Properties.Resources.Entities_ProductStock_Properties_Holder_Label),
                new FilterableField<Database.SalesOrderRow>(salesOrderRow => salesOrderRow.Product.Code.Contains(MixedFilterString), ERP.Core.Properties.Resources.Entities_Product_Properties_Code_Label),
                new FilterableField<Database.SalesOrderRow>(salesOrderRow => salesOrderRow.Product.ProductCustomerReferences.Any(x => x.Reference.Contains(MixedFilterString)), ERP.Core.Properties.Resources.Entities_Delivery_Properties_ProductHolderReference_Label)
            };

            // Assigned after the fields are built.
            FilterModel = filterModel;
        }

        /// <summary>
        /// Empty override: labels read at initialization keep the culture they were resolved in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }

        /// <summary>
        /// Casts FilterModel to SalesOrderRowFilterModel, which throws InvalidCastException if a
        /// model of another type has been assigned.
        /// </summary>
        public override void UpdateFilterableFields() {

            var filter = (SalesOrderRowFilterModel)FilterModel;
        }

        #endregion
    }
}
