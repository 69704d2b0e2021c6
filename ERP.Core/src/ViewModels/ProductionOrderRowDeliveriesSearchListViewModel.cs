/*
 * Search list of deliveries that belong to production order rows, opened in a search window.
 * InitializeViewModel builds the filter view model, the eager-loaded query, the default sort
 * fields and the paginator. ModelBuilder wraps each delivery for display. Sorting updates the
 * sorter and rebuilds the list. Rows in this list never open a detail window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowDeliveries;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Deliveries;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowDeliveriesSearchListViewModel : BaseSearchListViewModel<ProductionOrderRowDeliveryModel, Delivery>
	{
		public ProductionOrderRowDeliveriesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
		{
		}

		public ProductionOrderRowDeliveriesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
		{
		}

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// The filter view model calls back into Filter whenever its criteria change.
			FilterViewModel = new ProductionOrderRowDeliveriesFilterViewModel(() => Filter());

			// Initialize List
			List<string> includes = new()
			{
				"ProductionOrderRow.Order",
				"ProductionOrderRow.Product",
				"ProductionOrderRow.Product.ProductGroup",
				"ProductionOrderRow.Product.ProductCategory",
				"Plant",
				"Destination",
			};

			QueryBuilder<Delivery> mainQuery = new(DbContext.Deliveries, null, null, null, includes)
			{
				DefaultWhereExpressions = new()
				{
					entity => entity.ProductionOrderRowId != null && entity.ProductionOrderRowId != 0
				},
			
				DefaultOrderAscExpressions = new()
				{
					entity => entity.ProductionOrderRow.ProductionOrderId,
					entity => entity.ProductionOrderRow.RowNumber, 
					entity => entity.ShippingDate,
					entity => entity.Id
				}
			};

			List<SortableField<Delivery>> defaultOrder = new()
			{
				new(entity => entity.ShippingQuantity, (int)SortDirection.ASC, 0),
				new(entity => entity.ShippingDate, (int)SortDirection.DESC, 0),
				new(entity => entity.Id, (int)SortDirection.DESC, 0),
				new(entity => entity.ProductionOrderRow.ProductionOrderId, (int)SortDirection.DESC),
				new(entity => entity.ProductionOrderRow.RowNumber, (int)SortDirection.DESC, 1)
			};

			// The sorter starts from these fields and their directions; Sort later changes the
			// direction of one field.
			Sorter<Delivery> fieldsSorter = new(defaultOrder);

			Paginator = new Paginator<Delivery>(mainQuery, 5, 7, fieldsSorter);
		}

		public override ProductionOrderRowDeliveryModel ModelBuilder(Delivery entity)
		{
			return new(entity);
		}

		public override SearchListWindow GetSearchListWindow()
		{
			// The search list control gets this view model as its DataContext, so its bindings
			// resolve here.
			return new(new ProductionOrderRowDeliveriesSearchList() { DataContext = this });
		}


		#region IDisposable Support
		private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The flag only marks that disposal has run; the base class does the actual cleanup,
            // before the flag is set.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
		#endregion



		public override bool CanOpenWindow(ProductionOrderRowDeliveryModel model)
		{
			// Returns false for every model, so no delivery opens a detail window from this list.
			return false;
		}

		public override void Sort(SortableField<Delivery> sortableField)
		{
			// Updates the chosen field's direction, then reloads the current data through
			// ModelBuilder.
			Paginator.Sorter.SetSortableFieldsDirection(sortableField);
			BuildListAsync(ModelBuilder);
		}
	}
}
