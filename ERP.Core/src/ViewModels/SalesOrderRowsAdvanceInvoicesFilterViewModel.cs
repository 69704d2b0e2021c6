/*
 * Builds the filter for sales order rows used with advance invoices: a free-text match on the
 * order's document number, plus three advanced filters on customer, product and advance invoice
 * type. InitializeViewModel creates the advanced filter control and builds the filterable fields
 * as expressions over a SalesOrderRowAdvanceInvoiceFilterModel. It then publishes that same model
 * as FilterModel. Each advanced field lets every row through while its id on the model is null.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.SalesOrderRows;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filters run as expressions over the SalesOrderRow entity, while rows are shown through
    /// SalesOrderRowModel.
    /// </summary>
    public class SalesOrderRowsAdvanceInvoicesFilterViewModel : BaseFilterViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        /// <summary>
        /// The filter action and the true flag go straight to the base, and nothing else is set
        /// here.
        /// </summary>
        public SalesOrderRowsAdvanceInvoicesFilterViewModel(Action filter) : base(filter, true)
        {
        }
        #region Initialization

        /// <summary>
        /// In an advanced field with filterModel.ProductId set to 7, only rows whose ProductId is 7
        /// pass. With it null, the expression is true for every row.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new SalesOrderRowsAdvanceInvoicesAdvancedFilter(this);

            HasCustomFilterableExpression = true;

            var filterModel = new SalesOrderRowAdvanceInvoiceFilterModel();

            // Each lambda captures filterModel itself, so it reads the model's current values
            // whenever the query is built, not the values at construction time.
            FilterableFields = new List<FilterableField<SalesOrderRow>>()
            {
                new FilterableField<SalesOrderRow>(salesOrderRow => salesOrderRow.Order.DocumentNumber
                        .Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label")),
                new FilterableField<SalesOrderRow>(salesOrderRow =>

                    (salesOrderRow.Order.CustomerId == filterModel.CustomerId
                    && filterModel.CustomerId != null)
                    || filterModel.CustomerId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text"), isAdvanced: true),

                new FilterableField<SalesOrderRow>(salesOrderRow =>

                    (salesOrderRow.ProductId == filterModel.ProductId
                    && filterModel.ProductId != null)
                    || filterModel.ProductId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Products.Text"), isAdvanced: true),

                new FilterableField<SalesOrderRow>(salesOrderRow =>

                    (salesOrderRow.AdvanceInvoiceTypeId == filterModel.AdvanceInvoiceTypeId
                    && filterModel.AdvanceInvoiceTypeId != null)
                    || filterModel.AdvanceInvoiceTypeId == null, App.Resources.GetByKey("ComboBoxes.AdvanceInvoiceTypes.Title.Label"), isAdvanced: true)
            };

            // FilterModel is assigned only after the fields are built, and it is the same instance
            // the predicates captured, so edits bound to FilterModel reach the predicates.
            FilterModel = filterModel;
        }

        #endregion
        #region Events Handlers

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        public override void UpdateFilterableFields()
        {
            var filterModel = (SalesOrderRowAdvanceInvoiceFilterModel)this.FilterModel;
        }

        #endregion
    }
}
