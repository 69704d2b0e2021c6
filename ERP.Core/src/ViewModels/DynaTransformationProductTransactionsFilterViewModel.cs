/*
 * Builds the searchable and filterable fields for a list of product transactions and attaches an
 * advanced filter panel. The constructor stores the transaction type and the filter action, then
 * calls InitializeViewModel. That method always adds document number, date range and deposit
 * fields, then adds customer, supplier, machine, source deposit or production order fields
 * according to the transaction type's flags. Every field is a lambda that reads either the shared
 * MixedFilterString or one filter model object, and that object becomes FilterModel once the list
 * is complete.
 */
namespace ERP.Core.ViewModels
{
	using System;
	using System.Linq;
	using System.Windows;
	using ERP.Database;
	using Models;
	using UserControls.ApplicationFunctionalities;
	using UserControls.ApplicationFunctionalities.Templates.Windows;
	using UserControls.DynaTransformationProductTransactions;

	/// <summary>
	/// Represents the filter for the dyna's transformation product transactions list.
	/// </summary>
	public class DynaTransformationProductTransactionsFilterViewModel : BaseFilterViewModel<DynaTransformationProductTransactionModel, ProductTransaction>
	{
		/// <summary>
		/// Backing field for the TransactionTypeModel property.
		/// </summary>
		private DynaTransactionTypeModel _transactionTypeModel;

		/// <summary>
		/// Gets or sets the transaction type model.
		/// </summary>
		public DynaTransactionTypeModel TransactionTypeModel
		{
			get
			{
				return this._transactionTypeModel;
			}

			set
			{
				this._transactionTypeModel = value;
				// Only raises the change notification; the setter does not rebuild
				// FilterableFields, so a new type changes the fields only after
				// InitializeViewModel runs again.
				this.NotifyPropertyChanged("TransactionTypeModel");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DynaTransformationProductTransactionsFilterViewModel" /> class.
		/// </summary>
		/// <param name="filter">The list of the page's filterable fields.</param>
		/// <param name="transactionTypeModel">The transaction type model.</param>
		public DynaTransformationProductTransactionsFilterViewModel(Action filter, DynaTransactionTypeModel transactionTypeModel) : base(null, true)
		{
			// The transaction type is set before InitializeViewModel runs, because that method
			// decides from it which account fields to add.
			this.TransactionTypeModel = transactionTypeModel;
			this.FilterAction = filter;
			// Runs only after FilterAction is set, since InitializeViewModel builds nothing while
			// FilterAction is null.
			this.InitializeViewModel();
		}

		/// <inheritdoc/>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// With no filter action, no fields, filter model or advanced filter are created.
			if (this.FilterAction == null)
			{
				return;
			}

			// Every criterion lambda below captures this one object and reads its properties when
			// the filter runs, not when the list is built.
			var filterModel = new DynaOutboundProductTransactionFilterModel();
			// Null criteria let every row through: with StartDate null all rows match, and with
			// StartDate set only rows whose DocumentDate is on or after it match. EndDate works
			// the same way as an upper bound.
			this.FilterableFields = new System.Collections.Generic.List<FilterableField<ProductTransaction>>()
			{
				new FilterableField<ProductTransaction>(
					productTransaction => productTransaction.DocumentNumber.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
					true,
					false),
				new FilterableField<ProductTransaction>(
					productTransaction => filterModel.StartDate == null || (filterModel.StartDate != null && productTransaction.DocumentDate >= filterModel.StartDate),
					App.Resources.GetByKey("Entities.Default.Properties.From.Label"),
					false,
					true),
				new FilterableField<ProductTransaction>(
					productTransaction => filterModel.EndDate == null || (filterModel.EndDate != null && productTransaction.DocumentDate <= filterModel.EndDate),
					App.Resources.GetByKey("Entities.Default.Properties.To.Label"),
					false,
					true),
				new FilterableField<ProductTransaction>(
					productTransaction => filterModel.DepositId == null || (filterModel.DepositId != null && productTransaction.DepositId == filterModel.DepositId),
					App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"),
					false,
					true),
				new FilterableField<ProductTransaction>(
					productTransaction => productTransaction.Deposit.Description.Contains(this.MixedFilterString),
					App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"),
					true,
					false),
			};

			// Without a transaction type only the common fields exist.
			if (this.TransactionTypeModel != null)
			{
				// The account flags are checked one by one rather than as alternatives, so a type
				// with several flags set gets each matching pair of fields.
				if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
				{
					// Customer pair: an exact match on CustomerId from the filter model, plus a
					// text match of MixedFilterString inside the customer's Name1.
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => filterModel.CustomerId == null || (filterModel.CustomerId != null && productTransaction.CustomerId == filterModel.CustomerId),
						App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"),
						false,
						true));
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => productTransaction.Customer.Name1.Contains(this.MixedFilterString),
						App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"),
						true,
						false));
				}

				if (this.TransactionTypeModel.IsAccountTypeIdSupplier)
				{
					// Supplier pair, built the same way as the customer pair but on SupplierId and
					// the supplier's Name1.
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => filterModel.SupplierId == null || (filterModel.SupplierId != null && productTransaction.SupplierId == filterModel.SupplierId),
						App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"),
						false,
						true));
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => productTransaction.Supplier.Name1.Contains(this.MixedFilterString),
						App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"),
						true,
						false));
				}

				if (this.TransactionTypeModel.IsAccountTypeIdMachine)
				{
					// Machine pair: an exact match on MachineId and a text match on the machine's
					// description.
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => filterModel.MachineId == null || (filterModel.MachineId != null && productTransaction.MachineId == filterModel.MachineId),
						App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"),
						false,
						true));
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => productTransaction.Machine.Description.Contains(this.MixedFilterString),
						App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"),
						true,
						false));
				}

				if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
				{
					// Holder deposit pair, shown with the Source labels: an exact match on
					// HolderDepositId and a text match on the holder deposit's description.
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => filterModel.HolderDepositId == null || (filterModel.HolderDepositId != null && productTransaction.HolderDepositId == filterModel.HolderDepositId),
						App.Resources.GetByKey("Entities.Default.Properties.Source.Label"),
						false,
						true));
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => productTransaction.HolderDeposit.Description.Contains(this.MixedFilterString),
						App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label"),
						true,
						false));
				}

				// This flag is read from the wrapped entity rather than from the model's account
				// flags.
				if (this.TransactionTypeModel.Entity.IsProductionOrderReference)
				{
					// A transaction matches when at least one row that is not deleted points to
					// the selected production order row; rows marked deleted are ignored even if
					// they match.
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => filterModel.ProductionOrderRowId == null || (filterModel.ProductionOrderRowId != null && productTransaction.ProductTransactionRows.Any(x => !x.IsDeleted && x.ProductionOrderRowId == filterModel.ProductionOrderRowId)),
						App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"),
						true,
						true));
					// The text search looks at the document number of the production order linked
					// to each row that is not deleted.
					this.FilterableFields.Add(new FilterableField<ProductTransaction>(
						productTransaction => productTransaction.ProductTransactionRows.Any(x => !x.IsDeleted && x.ProductionOrderRow.Order.DocumentNumber.Contains(this.MixedFilterString)),
						App.Resources.GetByKey("Entities.ProductTransaction.Properties.ProductionOrderFilter.Label"),
						false,
						false));
				}
			}

			// FilterModel is assigned after all captured fields exist, with or without a
			// transaction type.
			this.FilterModel = filterModel;

			// FilterableFields was replaced by a new list, so bindings are told to read it again.
			this.NotifyPropertyChanged("FilterableFields");

			#region inline filter
			// The advanced filter receives this view model, and its own view model is then given
			// the same transaction type.
			this.AdvancedFilter = new DynaTransformationProductTransactionsAdvancedFilter(this) { };
			(this.AdvancedFilter.DataContext as DynaTransformationProductTransactionsAdvancedFilterViewModel).TransactionTypeModel = this.TransactionTypeModel;
			#endregion
		}
	}
}
