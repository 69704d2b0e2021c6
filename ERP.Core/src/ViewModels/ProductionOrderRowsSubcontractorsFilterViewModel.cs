/*
 * Sets up filtering of production order rows for subcontractor work. A free-text search covers
 * supplier name and order document number, and separate supplier and product filters are driven by
 * a ProductionOrderRowSubcontractorFilterModel. InitializeViewModel creates the advanced filter
 * and builds the filter model before the predicates, because the supplier and product predicates
 * capture it in their closures; the model is assigned to FilterModel last. The culture-change
 * handler is overridden with an empty body, so a culture change triggers nothing here.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ProductionOrderRows;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowsSubcontractorsFilterViewModel : BaseFilterViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        public ProductionOrderRowsSubcontractorsFilterViewModel(Action filter) : base(filter, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.AdvancedFilter = new ProductionOrderRowsSubcontractorsAdvancedFilter(this);
            this.HasCustomFilterableExpression = true;

            // filter model in advanced filter is passed by parameter, so first is needed to initialize the filter model, to do it,
            // define a provisional ProductionOrderRowSubcontractorFilterModel 
            ProductionOrderRowSubcontractorFilterModel filterModel = new ProductionOrderRowSubcontractorFilterModel(null);

            // The last two predicates parse as (Any(...) && id != null) || id == null, so a null
            // SupplierId or ProductId lets every row through. With SupplierId 5, only rows having
            // a non-deleted transaction row whose transaction has supplier 5 remain. The product
            // filter also requires the transaction type to have a SubcontractorTreatmentId.
            // Because filterModel is captured, id changes made after initialization affect the
            // predicates when they run.
            this.FilterableFields = new List<FilterableField<ProductionOrderRow>>()
            {
                new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.ProductTransactionRows.Any(y => !y.IsDeleted && y.ProductTransaction.Supplier.Name1.Contains(this.MixedFilterString)), App.Resources.GetByKey("Entities.Supplier.Properties.Name1.Label"), true),
                new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.Order.DocumentNumber.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label"), true),
                new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.ProductTransactionRows.Any(y => !y.IsDeleted && y.ProductTransaction.SupplierId == filterModel.SupplierId) && filterModel.SupplierId != null || filterModel.SupplierId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Suppliers.Text"), false, true),
                new FilterableField<ProductionOrderRow>(productionOrderRow => productionOrderRow.ProductTransactionRows.Any(y => !y.IsDeleted && y.ProductId == filterModel.ProductId && y.ProductTransaction.TransactionType.SubcontractorTreatmentId != null) && filterModel.ProductId != null || filterModel.ProductId == null, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Products.Text"), false, true)
            };

            this.FilterModel = filterModel;
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {   }

        public override void UpdateFilterableFields()
        {
            // The cast throws InvalidCastException if FilterModel holds any other filter model
            // type.
            ProductionOrderRowSubcontractorFilterModel filterModel = (ProductionOrderRowSubcontractorFilterModel)this.FilterModel; 
        }
    }
}
