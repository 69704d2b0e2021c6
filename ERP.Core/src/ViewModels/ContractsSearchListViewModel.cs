/*
 * Sets up a searchable, paged list of contracts. InitializeViewModel sets dotted property paths
 * from Contract to the customer's agent and commercial ids and to the customer id. It then builds
 * a query over DbContext.Contracts that eager-loads Customer, with a sorter and a paginator on
 * top. ModelBuilder wraps each loaded Contract in a ContractModel, and Sort changes a field's
 * direction before rebuilding the list with that builder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Contracts;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
	public class ContractsSearchListViewModel : BaseSearchListViewModel<ContractModel, Contract>
	{
		#region Methods

		public ContractsSearchListViewModel(int id, ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
			: base(id, dynaWindow)
		{ }

		public ContractsSearchListViewModel(ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
			: base(dynaWindow)
		{ }

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// Built with nameof, so renaming a Customer property breaks compilation rather than
			// the path, e.g. "Customer.SalesAgentId".
			GuestSalesAgent1Path = $"{nameof(Customer)}.{nameof(Customer.SalesAgentId)}";
			GuestSalesAgent2Path = $"{nameof(Customer)}.{nameof(Customer.SalesAgent2Id)}";
			GuestCommercial1Path = $"{nameof(Customer)}.{nameof(Customer.CommercialId)}";
			GuestCommercial2Path = $"{nameof(Customer)}.{nameof(Customer.Commercial2Id)}";
			GuestCommercial3Path = $"{nameof(Customer)}.{nameof(Customer.Commercial3Id)}";
			// This one names the foreign key on Contract itself, giving "CustomerId".
			GuestCustomerPath = $"{nameof(Customer)}Id";

			FilterViewModel = new ContractsFilterViewModel(Filter);
			// Customer is loaded with each contract, and the third sortable field reads
			// Customer.Name1.
			var navigationPropertyPaths = new List<string> { nameof(Customer) };
			IQueryBuilder<Contract> queryBuilder = new QueryBuilder<Contract>(DbContext.Contracts, includes: navigationPropertyPaths);

			// Accepts every row, so the default filter restricts nothing.
			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			// The second argument, 0 or 2 here, is passed unchanged to each SortableField.
			var sortableFields = new List<SortableField<Contract>>
			{
				new SortableField<Contract>(entity => entity.Code,0),
				new SortableField<Contract>(entity => entity.Date.ToString(), 2),
				new SortableField<Contract>(entity => entity.Customer.Name1, 0),
			};

			var sorter = new Sorter<Contract>(sortableFields);

			// Positional arguments: 5 rows per page and at most 7 page links.
			Paginator = new Domain.Components.Paginator.Paginator<Contract>(queryBuilder, 5, 7, sorter);
		}

		public override ContractModel ModelBuilder(Contract entity)
		{
			var model = new ContractModel(entity);
			return model;
		}

		public override SearchListWindow GetSearchListWindow()
		{
			// Binds the control to this instance.
			ContractsSearchList controlForUse = new ContractsSearchList { DataContext = this };
			return new SearchListWindow(controlForUse);
		}

		private bool disposedValue = false;

		/// <summary>
		/// The base dispose runs on every call; this override only records that disposal happened.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		public override bool CanOpenWindow(ContractModel model)
		{
			// Contracts in this list never open a window.
			return false;
		}

		public override void Sort(SortableField<Contract> sortableField)
		{
			// Passes true for the chosen field, then reloads so the new order takes effect.
			Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
			BuildListAsync(ModelBuilder);
		}
		#endregion
	}
}
