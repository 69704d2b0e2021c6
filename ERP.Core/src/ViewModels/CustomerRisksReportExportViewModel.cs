/*
 * Defines the column set for exporting the customer risk report: twenty labelled columns, each
 * pairing a localized resource label with a selector that reads one value from a CustomerModel.
 * Both constructors hand the base either a customer query or a paginator, then call
 * LoadUserDynaExportableFields. ModelBuilder wraps each Customer entity in a CustomerModel, so the
 * selectors always have a model to read from.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Typed on CustomerModel and Customer, so every field selector below receives a CustomerModel
	/// whose Entity is the Customer row.
	/// </summary>
	public class CustomerRisksReportExportViewModel : DynaExportViewModel<CustomerModel, Customer>
	{
		#region Constructor

		/// <summary>
		/// The risk report's Excel export uses this constructor, passing the filtered query from
		/// its _getQuery. Entity Framework only runs that query when it is enumerated, so it
		/// remains tied to the caller's database context.
		/// </summary>
		public CustomerRisksReportExportViewModel(IQueryable<Customer> query) : base(query, false)
		{
			LoadUserDynaExportableFields();
		}

		/// <summary>
		/// Paginator variant of the constructor; apart from the source handed to the base, it does
		/// the same setup as the query constructor.
		/// </summary>
		public CustomerRisksReportExportViewModel(Paginator<Customer> paginator) : base(paginator, false)
		{
			LoadUserDynaExportableFields();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds a fresh collection and assigns it to ExportableFields in one step, so any
		/// previous field list is replaced rather than appended to. The trailing integer on each
		/// field rises by one per field, from 0 to 19, in the same order the fields are added.
		/// </summary>
		public override void LoadExportableFields()
		{
			ObservableCollection<DynaExportableField<Customer, CustomerModel>> exportableFields = new ObservableCollection<DynaExportableField<Customer, CustomerModel>>();

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Default_Properties_Code_Label, model => model.Entity.Code,
				0));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_BusinessName_Label, model => model.Entity.Name1,
				1));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_ExtendedBusinessName1_Label, model => model.Entity.Name2,
				2));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_ExtendedBusinessName2_Label, model => model.Entity.Name3,
				3));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_InsurancePolicy_Label, model => model.Entity.InsurancePolicy,
				4));

			// Reads the block name through the BlockIdComboBoxItem navigation; the report's
			// _getQuery eagerly includes that navigation, so it is loaded together with each
			// customer.
			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_Block_Label, model => model.Entity.BlockIdComboBoxItem.Name,
				5));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_CreditLimit_Label, model => model.Entity.CreditLimit,
				6));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_BankCreditLimit_Label, model => model.Entity.BankCreditLimit,
				7));

			// TotalCreditLimit, and later TotalRisk and Risk, are read from the CustomerModel
			// itself rather than from the entity, unlike every other column.
			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_TotalCreditLimit_Label, model => model.TotalCreditLimit,
				8));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_PendingOrdersRisk_Label, model => model.Entity.PendingOrdersRisk,
				9));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_StockRisk_Label, model => model.Entity.StockRisk,
				10));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_ShippedRisk_Label, model => model.Entity.ShippedRisk,
				11));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_ExpiredAccountingRisk_Label, model => model.Entity.ExpiredAccountingRisk,
				12));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_AccountingRisk_Label, model => model.Entity.AccountingRisk,
				13));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_AdvanceAccountingRisk_Label, model => model.Entity.AdvanceAccountingRisk,
				14));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_CashRisk_Label, model => model.Entity.CashRisk,
				15));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_ExpensesRisk_Label, model => model.Entity.ExpensesRisk,
				16));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_UnpaidBillsRisk_Label, model => model.Entity.UnpaidBillsRisk,
				17));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_TotalRisk_Label, model => model.TotalRisk,
				18));

			exportableFields.Add(new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_AvailableRisk_Label, model => model.Risk,
				19));

			ExportableFields = exportableFields;
		}

		/// <summary>
		/// Wraps the given entity in a new CustomerModel; called with the default argument, the
		/// model is constructed from null.
		/// </summary>
		public override CustomerModel ModelBuilder(Customer entity = null)
		{
			return new CustomerModel(entity);
		}
		#endregion
	}
}
