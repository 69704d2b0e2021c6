/*
 * Builds the filter setup for a list of product transactions. The constructor stores the
 * transaction type and the filter callback, then builds the advanced filter control and the list
 * of filterable fields. Text fields match against the shared mixed filter string. Id and date
 * fields compare against one filter model object that their predicates capture. Customer,
 * supplier, machine or source-deposit fields are added according to flags on the transaction type,
 * so the fields on offer depend on the type passed in.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
	public class InboundProductTransactionsFilterViewModel : BaseFilterViewModel<ProductTransactionModel, ProductTransaction>
	{
		#region Properties

		private TransactionTypeModel _transactionTypeModel;
		public TransactionTypeModel TransactionTypeModel
		{
			get => _transactionTypeModel;
			set
			{
				_transactionTypeModel = value;
				NotifyPropertyChanged();
			}
		}

		#endregion

		#region Init

		/// <summary>
		/// Both assignments must come before InitializeViewModel, which reads TransactionTypeModel
		/// and returns early when FilterAction is null.
		/// </summary>
		public InboundProductTransactionsFilterViewModel(Action filter, TransactionTypeModel transactionTypeModel) : base(null)
		{
			TransactionTypeModel = transactionTypeModel;
			FilterAction = filter;

			InitializeViewModel();
		}

		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// With no filter callback nothing is built, so AdvancedFilter, FilterableFields and
			// FilterModel keep whatever values they already had.
			if (FilterAction == null) return;

			AdvancedFilter = new InboundProductTransactionsAdvancedFilter(this);
			(AdvancedFilter.DataContext as InboundProductTransactionsAdvancedFilterViewModel).TransactionTypeModel = TransactionTypeModel;

			// The predicates below capture this local object, so they read whatever values are
			// later set on the instance assigned to FilterModel. A different object assigned to
			// FilterModel afterwards would not reach them.
			var filterModel = new ProductTransactionFilterModel();

			// A criterion that is null yields true, so it does not narrow the list. With DepositId
			// null every transaction passes; with DepositId 3 only those with DepositId 3 pass.
			// Both date bounds are inclusive. The text predicates read MixedFilterString when they
			// run, not when they are built.
			FilterableFields = new List<FilterableField<ProductTransaction>>
			{
				new FilterableField<ProductTransaction>(productTransaction => productTransaction.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
				new FilterableField<ProductTransaction>(productTransaction => (filterModel.DepositId == null || (filterModel.DepositId != null && productTransaction.DepositId == filterModel.DepositId)), App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), true, true),
				new FilterableField<ProductTransaction>(productTransaction => (filterModel.StartDate == null || (filterModel.StartDate != null && productTransaction.DocumentDate >= filterModel.StartDate)), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), false, true),
				new FilterableField<ProductTransaction>(productTransaction => (filterModel.EndDate == null || (filterModel.EndDate != null && productTransaction.DocumentDate <= filterModel.EndDate)), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), false, true),
				new FilterableField<ProductTransaction>(productTransaction => productTransaction.TransactionType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductsReport.Properties.TransactionType.Label")),
				new FilterableField<ProductTransaction>(productTransaction => productTransaction.PaymentMethod.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"))
			};

			// With no transaction type, only the six common fields above are offered.
			if (TransactionTypeModel != null)
			{
				// The flags are checked independently, so one type may add fields for several
				// parties. Each pair holds an exact id match and a text match on the related
				// entity's name or description.
				if (TransactionTypeModel.IsCustomerRelated)
				{
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => (filterModel.CustomerId == null || (filterModel.CustomerId != null && productTransaction.CustomerId == filterModel.CustomerId)), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), true, true));
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.Customer.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), true));
				}

				if (TransactionTypeModel.IsSupplierRelated)
				{
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => (filterModel.SupplierId == null || (filterModel.SupplierId != null && productTransaction.SupplierId == filterModel.SupplierId)), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"), true, true));
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.Supplier.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"), true));
				}

				if (TransactionTypeModel.IsMachineRelated)
				{
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => (filterModel.MachineId == null || (filterModel.MachineId != null && productTransaction.MachineId == filterModel.MachineId)), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), true, true));
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.Machine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"), true));
				}

				if (TransactionTypeModel.IsDepositRelated)
				{
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => (filterModel.HolderDepositId == null || (filterModel.HolderDepositId != null && productTransaction.HolderDepositId == filterModel.HolderDepositId)), App.Resources.GetByKey("Entities.Default.Properties.Source.Label"), true, true));
					FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.HolderDeposit.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label"), true));
				}
			}

			FilterModel = filterModel;
			// Raised only after the type-dependent fields have been appended, so listeners see the
			// complete list.
			NotifyPropertyChanged(nameof(FilterableFields));

		}
		#endregion
	}
}
