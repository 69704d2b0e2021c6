/*
 * Loads one customer with its child collections into a shared DbContext and exposes, for the bound
 * view, lookup dictionaries, search lists, child list view models and commands, each built on
 * first read and cached in a field. The constructor with a list and id builds the model from an
 * include list and, under two customizations, creates any missing additional fields. After that it
 * calls InitializeViewModel, which the other constructor also calls. Saving runs BeforeSave, which
 * may open the status note dialog and add a history row to the same DbContext, and then SaveAsync,
 * which saves through the model and, outside the tray assembly, pushes the stored customer to the
 * sync service. CanDelete and the command predicates read the entity, and OnValidationTickElapsed
 * refreshes three of the commands. Dispose drops the cached dictionaries and disposes most list
 * view models.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerStatusesHistory;
using ERP.Core.UserControls.Customers;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.CustomerPalletizations;
using ERP.Core.ViewModels.CustomerPriceAdjustments;
using ERP.Core.ViewModels.CustomerSeries;
using ERP.Core.ViewModels.CustomerTolerances;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.Distances;
using ERP.Core.ViewModels.PalletMovementCustomRules;
using ERP.Core.ViewModels.SalesCatalogRowUpdates;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

#pragma warning disable 1570, 1591

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Edit screen for one customer: lazily builds lookup lists and inner lists, records status
	/// changes with a note, checks references before delete and sends saved customers to the sync
	/// service.
	/// </summary>
	public class CustomerEditViewModel : BaseEditViewModel<CustomerModel, Customer>
	{
		/// <summary>
		/// The search list fields stay null until their property is first read. Each one is then
		/// built with the entity's current id for that lookup and the window, and is kept until
		/// Dispose.
		/// </summary>
		private GeographicsSearchListViewModel _geographicsSearchListViewModel;
		private SuppliersSearchListViewModel _suppliersSearchListViewModel;
		private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;
		/// <summary>
		/// Holds the customer search used for the invoice customer, seeded from InvoiceCustomerId.
		/// </summary>
		private CustomersSearchListViewModel _invoiceCustomersSearchList;
		private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
		/// <summary>
		/// String-keyed caches for the two label type combos. Each item name is both key and shown
		/// text, so the stored label type is the name itself.
		/// </summary>
		private Dictionary<string, string> _standardLabelTypesComboItems;
		private Dictionary<string, string> _customLabelTypesComboItems;
		/// <summary>
		/// Integer-keyed caches of id to shown text. Each is filled once on the first read of its
		/// property and kept afterwards. The transport area cache is the one exception:
		/// CustomerCityId clears it when the city changes. Dispose nulls most of them.
		/// </summary>
		private Dictionary<int, string> _salesAgentCommissionRuleComboItems;
		private Dictionary<int, string> _sheetsOrderMeasureUnitComboItems;
		/// <summary>
		/// Measure units offered for tolerances. They are read through
		/// CustomerTolerancesMeasureUnitComboItems, and the chosen one is written through
		/// CustomerTolerancesMeasureUnitId.
		/// </summary>
		private Dictionary<int, string> _customerTolerancesMeasureUnitComboItems;
		private Dictionary<int, string> _certificationsComboItems;
		private Dictionary<int, string> _deliveryModesComboItems;
		private Dictionary<int, string> _depositsComboItems;
		/// <summary>
		/// Kept apart from _advanceInvoiceTypeComboItems below, although both read the same combo
		/// description.
		/// </summary>
		private Dictionary<int, string> _advanceInvoiceTypesComboItems;
		private Dictionary<int, string> _transactionTypeComboItems;
		private Dictionary<int, string> _paymentMethodComboItems;
		private Dictionary<int, string> _carriageTypeComboItems;
		private Dictionary<int, string> _transportTypeComboItems;
		private Dictionary<int, string> _salesAgentComboItems;
		private Dictionary<int, string> _commercialComboItems;
		private Dictionary<int, string> _customersStatisticalGroupComboItems;
		private Dictionary<int, string> _currencyComboItems;
		private Dictionary<int, string> _conaiCodificationComboItems;
		private Dictionary<int, string> _bankComboItems;
		private Dictionary<int, string> _vatComboItems;
		private Dictionary<int, string> _customerTypeComboItems;
		private Dictionary<int, string> _palletServiceComboItems;
		private Dictionary<int, string> _invoicePeriodComboItems;
		private Dictionary<int, string> _producingCustomerTypeComboItems;
		private Dictionary<int, string> _chargeTypeComboItems;
		private Dictionary<int, string> _defaultOrderTemplateComboItems;
		private Dictionary<int, string> _languageComboItems;
		private Dictionary<int, string> _customerBlockComboItems;
		private Dictionary<int, string> _orderAdmissionRuleComboItems;
		private Dictionary<int, string> _orderConfirmationRuleComboItems;
		private Dictionary<int, string> _originIvaComboItems;
		private Dictionary<int, string> _surchargeEquivalenceComboItems;
		private Dictionary<int, string> _groupInvoiceComboItems;
		private Dictionary<int, string> _advanceInvoiceTypeComboItems;
		private Dictionary<int, string> _rateComboItems;
		private Dictionary<int, string> _counterComboItems;
		/// <summary>
		/// The only combo cache that depends on entity data, the customer's city, which is why
		/// CustomerCityId resets it.
		/// </summary>
		private Dictionary<int, string> _transportAreaComboItems;
		private Dictionary<int, string> _vehicleTypesComboItems;
		private Dictionary<int, string> _toleranceTypesComboItems;
		private Dictionary<int, string> _wrappingTypesComboItems;
		private Dictionary<int, string> _strappingTypesComboItems;
		private Dictionary<int, string> _documentTypeComboItems;
		private Dictionary<int, string> _customerStatusesComboItems;
		/// <summary>
		/// Child list view models. Each is built on first read from a collection of Model.Entity
		/// and, for most of them, the shared DbContext.
		/// </summary>
		private PalletMovementCustomRulesInnerEditableListViewModel _palletMovementCustomRulesInnerEditableListViewModel;
		private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
		private CustomersDestinationsInnerEditableListViewModel _customersDestinationsInnerEditableListViewModel;
		private CustomerPalletizationsInnerEditableListViewModel _customerPalletizationsInnerEditableListViewModel;
		private CustomerConaiCeilingsInnerEditableListViewModel _customerConaiCeilingsInnerEditableListViewModel;
		private CustomerMinimumMarginsInnerEditableListViewModel _customerMinimumMarginsInnerEditableListViewModel;
		private CustomerMarkUpsInnerEditableListViewModel _customerMarkUpsInnerEditableListViewModel;
		private CustomerSeriesInnerEditableListViewModel _customerSeriesInnerEditableListViewModel;
		private DistancesInnerEditableListViewModel _distancesInnerEditableListViewModel;
		private CustomerPriceAdjustmentsInnerEditableListViewModel _customersPriceAdjustmentsInnerEditableListViewModel;
		/// <summary>
		/// Built from the customer id alone, not from an entity collection.
		/// </summary>
		private SalesCatalogRowUpdatesViewModel _salesCatalogRowUpdatesViewModel;
		private CustomerTolerancesInnerEditableListViewModel _customerTolerancesInnerEditableListViewModel;
		private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
		/// <summary>
		/// Commands created on first read. The first three are refreshed on every validation tick;
		/// the history command is not raised there.
		/// </summary>
		private DelegateCommand _updateBomLabelsCommand;
		private DelegateCommand _assignSalesAgentCommand;
		private DelegateCommand _updatePaymentMethodAndDeadlinesCommand;
		private DelegateCommand _openCustomerStatusesHistoryCommand;

		/// <summary>
		/// Queried on every read and true when any live series exists in the database, not only
		/// series linked to this customer.
		/// </summary>
		public bool HasSeries
		{
			get
			{
				// Uses its own short-lived context so the check does not touch the entities
				// tracked by the edit context.
				using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// Any becomes an existence check, so the query stops at the first live series.
					// For example, one live series among many rows is enough to give true.
					return context.Series.Where(x => !x.IsDeleted).Any();
				}
			}
		}

		/// <summary>
		/// Adds the status history step in front of the base check and returns whatever the base
		/// returns, so a status change alone never blocks a save.
		/// </summary>
		public override bool BeforeSave()
		{
			// When the model reports that customer statuses are disabled, no stored status is read
			// and no note is asked for.
			if (Model.IsCustomerStatusEnabled)
			{
				// Reads the stored status with AsNoTracking and a projection, so the comparison is
				// against the persisted value and not against the status the user has just picked
				// on the tracked entity.
				var customerStatusId = DbContext.Customers.Where(x => x.Id == Model.Entity.Id).AsNoTracking().Select(x => x.CustomerStatusId).FirstOrDefault();
				// A new customer has no stored row, so the query yields null and any chosen status
				// counts as a change that asks for a history note.
				if (customerStatusId != Model.Entity.CustomerStatusId && Model.Entity.CustomerStatusId.HasValue)
				{
					// The note dialog is modal and runs before the base save, so the history row
					// it adds to this DbContext is saved together with the customer.
					OpenCustomerStatusesHistoryAdd();
				}
			}
			// The base check runs after the note dialog has closed, so a history row added by the
			// dialog is already in the DbContext when saving goes on.
			return base.BeforeSave();
		}

		/// <summary>
		/// The result depends only on Model.Save: true when it returns an entity, false when it
		/// returns null. The remote sync that follows cannot turn a successful save into false. Its
		/// outcome is not checked, but an exception it throws still surfaces from this awaited
		/// call.
		/// </summary>
		public override async Task<bool> SaveAsync()
		{
			// Model.Save returns null when saving fails; then nothing is sent to the sync service
			// and false is returned.
			Customer savedCustomer = Model.Save(DbContext);

			if (savedCustomer != null)
			{
				// Inside the tray assembly the remote sync is skipped. Outside it, the credentials
				// and company code for authentication are read from TrayAssemblyHelper.
				if (!TrayAssemblyHelper.IsTrayAssembly)
				{
					// Authentication is awaited first, and it must give a non-null response before
					// any customer data is sent.
					var authenticationResponse = await global::DynaConnect.CDM.Requests.Authentication.Helper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password, TrayAssemblyHelper.CompanyCode);

					// A null response means authentication did not succeed; the sync is skipped
					// but the save is still reported as done.
					if (authenticationResponse != null)
					{
						// A separate context with lazy loading on lets the encoder walk the
						// customer's navigation properties as they are stored, independent of the
						// edit context.
						using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							dbContext.Configuration.LazyLoadingEnabled = true;
							// FirstAsync throws if the customer row is missing or soft-deleted at
							// this point.
							var queriedCustomer = await dbContext.Customers.Where(x => x.Id == Model.Entity.Id && !x.IsDeleted).FirstAsync();
							// A one-element list is built because the create call takes a batch of
							// customer objects.
							var dynaCustomers = new List<global::ERP.Serialization.MelsaNex.ObjectModels.CustomerObjectModel>
							{
								// The encoder receives the customer as freshly read through the
								// separate lazy-loading context. Edits not stored by Model.Save do
								// not reach the sync service.
								global::ERP.Serialization.MelsaNex.Parsers.CustomerMelsaNexParser.Encode(queriedCustomer)
							};
							// The value returned by TryCreateMany is not inspected. The success
							// snackbar below is shown whether or not the remote create worked.
							await global::DynaConnect.CDM.Requests.Customers.Helper.TryCreateMany(dynaCustomers);
						}
					}
				}

				// The snackbar is marshalled through the window dispatcher because it touches
				// UI elements after the awaited calls.
				Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
				// Returned after the snackbar, also when authentication gave null or the tray
				// assembly skipped the sync.
				return true;
			}

			// Only reached when Model.Save returned null; no authentication or remote call is
			// attempted on this path.
			Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
			return false;
		}

		/// <summary>
		/// Entry.ReloadAsync rereads this entity's own property values from the database. Child
		/// collections loaded through the include list are not reloaded by this call.
		/// </summary>
		public override async Task CancelAsync()
		{
			// For a new customer nothing is reloaded or detached here.
			if (!Model.Entity.IsNew)
			{
				// Reloading discards unsaved edits on an existing customer; a new entity has no
				// row to reload from.
				await DbContext.Entry(Model.Entity).ReloadAsync();
			}
		}

		/// <summary>
		/// Five existence queries run in one short-lived context, one per table, each filtered on
		/// this customer's id and on IsDeleted. Any single live reference blocks deletion. For
		/// example, one open order and no other rows gives orders = true, so false is returned.
		/// </summary>
		public override bool CanDelete()
		{
			using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Each check runs its own query in a short-lived context, so it sees committed
				// data only.
				var boms = context.Boms.Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.Id).Any();
				var orders = context.Orders.Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.Id).Any();
				var productTransactions = context.ProductTransactions.Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.Id).Any();
				var prototypes = context.Prototypes.Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.Id).Any();
				// Every check runs even when an earlier one has already found a reference, because
				// the results are only combined afterwards.
				var salesCatalogRows = context.SalesCatalogRows.Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.Id).Any();

				// A customer can be deleted only when no live BOM, order, product transaction,
				// prototype or sales catalog row refers to it; soft-deleted rows do not block
				// deletion.
				if (!boms && !orders && !productTransactions && !prototypes && !salesCatalogRows)
				{
					// All five results were false, so deletion is allowed.
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Runs once the window exists. Most search lists read Window only when first built, so a
		/// list read before this point would hold whatever Window was then.
		/// </summary>
		public override void OnAfterWindowLoaded()
		{
			// The destinations list needs the window, which is available only once it has loaded;
			// reading the property here also creates the list if it does not exist yet.
			CustomersDestinationsInnerEditableListViewModel.Window = Window;
			// The base handler runs after the window has been passed on, so anything it triggers
			// on the destinations list already sees the window.
			base.OnAfterWindowLoaded();
		}

		/// <summary>
		/// Each RaiseCanExecuteChanged makes bound controls query the matching Can... method again,
		/// for example CanAssignSalesAgent after the first sales agent is picked.
		/// </summary>
		public override Task OnValidationTickElapsed()
		{
			// Called on every validation tick so the command buttons enable and disable as the
			// fields they depend on change.
			AssignSalesAgentCommand.RaiseCanExecuteChanged();
			UpdateBomLabelsCommand.RaiseCanExecuteChanged();
			// Reading these command properties also creates the commands if they do not exist yet,
			// so the first tick builds all three.
			UpdatePaymentMethodAndDeadlinesCommand.RaiseCanExecuteChanged();
			// The base tick handler runs after the command refresh and supplies the returned task.
			return base.OnValidationTickElapsed();
		}
		#region dispose
		#region private fields
		/// <summary>
		/// Guards this class's own cleanup so it runs at most once, while base.Dispose is still
		/// called every time.
		/// </summary>
		private bool disposedValue = false;
		#endregion private fields
		#region protected methods
		/// <summary>
		/// Cleanup happens only when disposing is true. A call with false just sets the flag and
		/// leaves the fields as they are.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first; the flag makes later calls do nothing in this
			// class.
			base.Dispose(disposing);
			// A second Dispose call skips the whole block, so the disposed list view models are
			// never disposed twice from here.
			if (!disposedValue)
			{
				if (disposing)
				{
					// Combo dictionaries only need to be dropped, while search and inner list view
					// models are disposed because they hold their own resources.
					if (_sheetsOrderMeasureUnitComboItems != null)
					{
						// Nulling the dictionaries means a property read after dispose queries the
						// database again instead of returning the cached list.
						_sheetsOrderMeasureUnitComboItems = null;
					}
					if (_certificationsComboItems != null)
					{
						_certificationsComboItems = null;
					}
					if (_depositsComboItems != null)
					{
						_depositsComboItems = null;
					}
					if (_advanceInvoiceTypesComboItems != null)
					{
						_advanceInvoiceTypesComboItems = null;
					}
					if (_transactionTypeComboItems != null)
					{
						_transactionTypeComboItems = null;
					}
					if (_paymentMethodComboItems != null)
					{
						_paymentMethodComboItems = null;
					}
					if (_carriageTypeComboItems != null)
					{
						_carriageTypeComboItems = null;
					}
					if (_transportTypeComboItems != null)
					{
						_transportTypeComboItems = null;
					}
					if (_salesAgentComboItems != null)
					{
						_salesAgentComboItems = null;
					}
					if (_commercialComboItems != null)
					{
						_commercialComboItems = null;
					}
					if (_customersStatisticalGroupsSearchListViewModel != null)
					{
						_customersStatisticalGroupsSearchListViewModel = null;
					}
					if (_currencyComboItems != null)
					{
						_currencyComboItems = null;
					}
					if (_conaiCodificationComboItems != null)
					{
						_conaiCodificationComboItems = null;
					}
					if (_bankComboItems != null)
					{
						_bankComboItems = null;
					}
					if (_vatComboItems != null)
					{
						_vatComboItems = null;
					}
					if (_customerTypeComboItems != null)
					{
						_customerTypeComboItems = null;
					}
					if (_palletServiceComboItems != null)
					{
						_palletServiceComboItems = null;
					}
					if (_invoicePeriodComboItems != null)
					{
						_invoicePeriodComboItems = null;
					}
					if (_producingCustomerTypeComboItems != null)
					{
						_producingCustomerTypeComboItems = null;
					}
					if (_chargeTypeComboItems != null)
					{
						_chargeTypeComboItems = null;
					}
					if (_defaultOrderTemplateComboItems != null)
					{
						_defaultOrderTemplateComboItems = null;
					}
					if (_languageComboItems != null)
					{
						_languageComboItems = null;
					}
					if (_customerBlockComboItems != null)
					{
						_customerBlockComboItems = null;
					}
					if (_orderAdmissionRuleComboItems != null)
					{
						_orderAdmissionRuleComboItems = null;
					}
					if (_orderConfirmationRuleComboItems != null)
					{
						_orderConfirmationRuleComboItems = null;
					}
					if (_originIvaComboItems != null)
					{
						_originIvaComboItems = null;
					}
					if (_surchargeEquivalenceComboItems != null)
					{
						_surchargeEquivalenceComboItems = null;
					}
					if (_groupInvoiceComboItems != null)
					{
						_groupInvoiceComboItems = null;
					}
					if (_advanceInvoiceTypeComboItems != null)
					{
						_advanceInvoiceTypeComboItems = null;
					}
					if (_rateComboItems != null)
					{
						_rateComboItems = null;
					}
					if (_counterComboItems != null)
					{
						_counterComboItems = null;
					}
					if (_transportAreaComboItems != null)
					{
						_transportAreaComboItems = null;
					}
					if (_toleranceTypesComboItems != null)
					{
						_toleranceTypesComboItems = null;
					}
					// Search list view models are disposed before they are nulled. A later read of
					// the property would build a new instance.
					if (_geographicsSearchListViewModel != null)
					{
						_geographicsSearchListViewModel.Dispose();
						_geographicsSearchListViewModel = null;
					}
					if (_suppliersSearchListViewModel != null)
					{
						_suppliersSearchListViewModel.Dispose();
						_suppliersSearchListViewModel = null;
					}
					if (_palletTypesSearchListViewModel != null)
					{
						_palletTypesSearchListViewModel.Dispose();
						_palletTypesSearchListViewModel = null;
					}
					if (_invoiceCustomersSearchList != null)
					{
						_invoiceCustomersSearchList.Dispose();
						_invoiceCustomersSearchList = null;
					}
					// Inner editable lists are disposed the same way. Each one was built over an
					// entity collection and the shared DbContext.
					if (_addressBooksInnerEditableListViewModel != null)
					{
						_addressBooksInnerEditableListViewModel.Dispose();
						_addressBooksInnerEditableListViewModel = null;
					}
					if (_customersDestinationsInnerEditableListViewModel != null)
					{
						_customersDestinationsInnerEditableListViewModel.Dispose();
						_customersDestinationsInnerEditableListViewModel = null;
					}
					if (_customerConaiCeilingsInnerEditableListViewModel != null)
					{
						_customerConaiCeilingsInnerEditableListViewModel.Dispose();
						_customerConaiCeilingsInnerEditableListViewModel = null;
					}
					if (_distancesInnerEditableListViewModel != null)
					{
						_distancesInnerEditableListViewModel.Dispose();
						_distancesInnerEditableListViewModel = null;
					}
					if (_customerSeriesInnerEditableListViewModel != null)
					{
						_customerSeriesInnerEditableListViewModel.Dispose();
						_customerSeriesInnerEditableListViewModel = null;
					}
					if (_customersPriceAdjustmentsInnerEditableListViewModel != null)
					{
						_customersPriceAdjustmentsInnerEditableListViewModel.Dispose();
						_customersPriceAdjustmentsInnerEditableListViewModel = null;
					}
					if (_customerMinimumMarginsInnerEditableListViewModel != null)
					{
						_customerMinimumMarginsInnerEditableListViewModel.Dispose();
						_customerMinimumMarginsInnerEditableListViewModel = null;
					}
					if (_customerMarkUpsInnerEditableListViewModel != null)
					{
						_customerMarkUpsInnerEditableListViewModel.Dispose();
						_customerMarkUpsInnerEditableListViewModel = null;
					}
					if (_deadlinesDynaSearchListViewModel != null)
					{
						_deadlinesDynaSearchListViewModel.Dispose();
						_deadlinesDynaSearchListViewModel = null;
					}
					// Commands are only dropped, so a later read of their property creates a new
					// DelegateCommand.
					if (_updateBomLabelsCommand != null)
					{
						_updateBomLabelsCommand = null;
					}
					if (_assignSalesAgentCommand != null)
					{
						_assignSalesAgentCommand = null;
					}
					if (_updatePaymentMethodAndDeadlinesCommand != null)
					{
						_updatePaymentMethodAndDeadlinesCommand = null;
					}
					if (_salesCatalogRowUpdatesViewModel != null)
					{
						_salesCatalogRowUpdatesViewModel.Dispose();
						_salesCatalogRowUpdatesViewModel = null;
					}
					if (_palletMovementCustomRulesInnerEditableListViewModel != null)
					{
						_palletMovementCustomRulesInnerEditableListViewModel.Dispose();
						_palletMovementCustomRulesInnerEditableListViewModel = null;
					}
				}
				// Set even when disposing was false, so any later call with disposing true skips
				// this class's cleanup.
				disposedValue = true;
			}
		}
		#endregion protected methods
		#endregion dispose

		/// <summary>
		/// Exposes the entity's city id so that a city change from the view also refreshes the
		/// transport area list.
		/// </summary>
		public int CustomerCityId
		{
			get { return Model.Entity.CityId; }
			set
			{
				// The city is written to the entity first, because the TransportAreaComboItems
				// getter reads CustomerCityId when it requeries.
				Model.Entity.CityId = value;
				// Transport areas depend on the city, so the cached list is cleared and the next
				// read queries it again for the new city.
				_transportAreaComboItems = null;
				// Bound controls then reread TransportAreaComboItems, which rebuilds the nulled
				// cache for the new city.
				NotifyPropertyChanged("TransportAreaComboItems");
			}
		}

		/// <summary>
		/// The getter creates the tolerance list on first read and returns its current
		/// MeasureUnitId.
		/// </summary>
		public int? CustomerTolerancesMeasureUnitId
		{
			get { return CustomerTolerancesInnerEditableListViewModel.MeasureUnitId; }
			set
			{
				// A null selection is ignored; a value is written to every tolerance row so all
				// rows share the same measure unit.
				if (value.HasValue)
				{
					// The list's own value is set first, and the loop below copies it to each row.
					CustomerTolerancesInnerEditableListViewModel.MeasureUnitId = value.Value;

					// FatherCollection holds the tolerance rows. With three rows and a new unit id
					// of 7, all three rows get MeasureUnitId 7.
					foreach (var entity in CustomerTolerancesInnerEditableListViewModel.FatherCollection)
					{
						entity.MeasureUnitId = CustomerTolerancesInnerEditableListViewModel.MeasureUnitId;
					}

					// Raised on the inner list so the rows shown pick up the new measure unit.
					CustomerTolerancesInnerEditableListViewModel.NotifyPropertyChanged("CustomerToleranceCollectionItemViewModels");
				}
			}
		}

		/// <summary>
		/// Unlike the other search lists, this one has a setter, so the view can replace the
		/// instance.
		/// </summary>
		public GeographicsSearchListViewModel GeographicsSearchListViewModel
		{
			get
			{
				if (_geographicsSearchListViewModel == null)
				{

					// Seeded with the entity's city id, the same value CustomerCityId reads and
					// writes.
					_geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);
				}
				return _geographicsSearchListViewModel;
			}
			// The setter stores the given instance as it is and raises no change notification.
			set { _geographicsSearchListViewModel = value; }
		}

		public SuppliersSearchListViewModel SuppliersSearchListViewModel
		{
			get
			{
				if (_suppliersSearchListViewModel == null)
				{
					// GetValueOrDefault turns a missing insurance supplier into 0, which is passed
					// as the initial selection.
					_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.InsuranceSupplierId.GetValueOrDefault(), Window);
				}
				return _suppliersSearchListViewModel;
			}
		}

		public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
		{
			get
			{
				if (_palletTypesSearchListViewModel == null)
				{
					// A missing pallet type is likewise passed as 0.
					_palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(Model.Entity.PalletTypeId.GetValueOrDefault(), Window);
				}
				return _palletTypesSearchListViewModel;
			}
		}

		public CustomersSearchListViewModel InvoiceCustomersSearchList
		{
			get
			{
				if (_invoiceCustomersSearchList == null)
				{
					// A customer with no invoice customer gives 0 here.
					_invoiceCustomersSearchList = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId.GetValueOrDefault(), Window);
				}
				return _invoiceCustomersSearchList;
			}
		}

		public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
		{
			get
			{
				if (_deadlinesDynaSearchListViewModel == null)
				{
					// The deadline id is passed as read from the entity, without
					// GetValueOrDefault.
					_deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
				}
				return _deadlinesDynaSearchListViewModel;
			}
		}

		public Dictionary<string, string> StandardLabelTypesComboItems
		{
			get
			{
				if (_standardLabelTypesComboItems == null)
				{
					// The query and ToDictionary both run inside the using block, so the items are
					// in memory before the model is disposed.
					using (var entityModel = new ComboBoxItemModel())
					{
						// Standard Label Types
						_standardLabelTypesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "StandardLabelTypes")
							.Select(x => new { Key = x.Name, Value = x.Name })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _standardLabelTypesComboItems;
			}
		}

		public Dictionary<string, string> CustomLabelTypesComboItems
		{
			get
			{
				if (_customLabelTypesComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// Custom Label Types
						_customLabelTypesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "CustomLabelTypes")
							.Select(x => new { Key = x.Name, Value = x.Name })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _customLabelTypesComboItems;
			}
		}

		/// <summary>
		/// Built from two resource strings and never from the database, so it costs no query.
		/// </summary>
		public Dictionary<int, string> SalesAgentCommissionRuleComboItems
		{
			get
			{
				if (_salesAgentCommissionRuleComboItems == null)
				{
					// Sales Agent Commission Rule
					_salesAgentCommissionRuleComboItems = new Dictionary<int, string>();
					// The keys 0 and 1 are the values stored for the rule, so their order must not
					// change.
					_salesAgentCommissionRuleComboItems.Add(0, Resources.Entities_SalesAgent_Properties_SalesAgentCommissionRuleSum_Label);
					// Only these two keys exist, so a stored rule value other than 0 or 1 matches
					// no entry.
					_salesAgentCommissionRuleComboItems.Add(1, Resources.Entities_SalesAgent_Properties_SalesAgentCommissionRuleOverride_Label);
				}
				return _salesAgentCommissionRuleComboItems;
			}
		}

		public Dictionary<int, string> SheetsOrderMeasureUnitComboItems
		{
			get
			{
				if (_sheetsOrderMeasureUnitComboItems == null)
				{
					// Only measure units flagged as available on sheets orders are listed.
					using (var entityModel = new MeasureUnitModel())
					{
						// A null code is shown as empty text instead of failing the concatenation.
						_sheetsOrderMeasureUnitComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.IsAvailableOnSheetsOrders)
							.Select(x => new { Key = x.Id, Value = x.Code ?? "" })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _sheetsOrderMeasureUnitComboItems;
			}
		}

		public Dictionary<int, string> CustomerTolerancesMeasureUnitComboItems
		{
			get
			{
				if (_customerTolerancesMeasureUnitComboItems == null)
				{
					using (var entityModel = new MeasureUnitModel())
					{
						// Only area and length units are listed. For example, a weight unit is
						// left out even when it is live.
						_customerTolerancesMeasureUnitComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && (x.Type == MeasureUnit.MeasureUnitType.Area || x.Type == MeasureUnit.MeasureUnitType.Length))
							.Select(x => new { Key = x.Id, Value = x.Code ?? "" })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _customerTolerancesMeasureUnitComboItems;
			}
		}

		public Dictionary<int, string> CertificationsComboItems
		{
			get
			{
				if (_certificationsComboItems == null)
				{
					using (var entityModel = new CertificationModel())
					{
						// Shown text joins code and description, so code C1 with description Basic
						// shows as "C1 - Basic".
						_certificationsComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _certificationsComboItems;
			}
		}

		public Dictionary<int, string> DeliveryModesComboItems
		{
			get
			{
				if (_deliveryModesComboItems == null)
				{
					using (var entityModel = new DeliveryModeModel())
					{
						_deliveryModesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _deliveryModesComboItems;
			}
		}

		public Dictionary<int, string> DepositsComboItems
		{
			get
			{
				if (_depositsComboItems == null)
				{
					using (var entityModel = new DepositModel())
					{
						// Here ToDictionary builds the text directly, with no anonymous projection
						// in between; the resulting pairs take the same form.
						_depositsComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _depositsComboItems;
			}
		}

		public Dictionary<int, string> AdvanceInvoiceTypesComboItems
		{
			get
			{
				if (_advanceInvoiceTypesComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// Shown text comes from the resource entry named by each item's
						// NameResourceKey, so labels follow the resource set in use.
						_advanceInvoiceTypesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "AdvanceInvoiceTypes")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _advanceInvoiceTypesComboItems;
			}
		}

		public Dictionary<int, string> TransactionTypeComboItems
		{
			get
			{
				if (_transactionTypeComboItems == null)
				{
					using (var entityModel = new TransactionTypeModel())
					{
						// Both ids come from settings; only customer transaction types with the
						// outbound treatment are offered.
						int customer = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
						// If either setting is missing or wrong, the filter matches no rows and
						// the combo is empty.
						int outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
						// Every condition must hold: outbound treatment, customer account type and
						// a live row.
						_transactionTypeComboItems = entityModel.GetEntities(filter: x => x.TreatmentId == outbound && x.AccountTypeId == customer && !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _transactionTypeComboItems;
			}
		}

		public Dictionary<int, string> PaymentMethodComboItems
		{
			get
			{
				if (_paymentMethodComboItems == null)
				{
					using (var entityModel = new PaymentMethodModel())
					{
						// Payment methods offered here are also what
						// CanUpdatePaymentMethodAndDeadlines checks on the entity.
						_paymentMethodComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _paymentMethodComboItems;
			}
		}

		public Dictionary<int, string> CarriageTypeComboItems
		{
			get
			{
				if (_carriageTypeComboItems == null)
				{
					using (var entityModel = new CarriageTypeModel())
					{
						_carriageTypeComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _carriageTypeComboItems;
			}
		}

		public Dictionary<int, string> TransportTypeComboItems
		{
			get
			{
				if (_transportTypeComboItems == null)
				{
					using (var entityModel = new TransportTypeModel())
					{
						_transportTypeComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _transportTypeComboItems;
			}
		}

		public Dictionary<int, string> SalesAgentComboItems
		{
			get
			{
				if (_salesAgentComboItems == null)
				{
					using (var entityModel = new SalesAgentModel())
					{
						// These sales agents fill the combos for SalesAgentId, which
						// AssignSalesAgent needs to be set.
						_salesAgentComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _salesAgentComboItems;
			}
		}

		public Dictionary<int, string> CommercialComboItems
		{
			get
			{
				if (_commercialComboItems == null)
				{
					using (var entityModel = new CommercialModel())
					{
						_commercialComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _commercialComboItems;
			}
		}

		public Dictionary<int, string> CustomersStatisticalGroupComboItems
		{
			get
			{
				if (_customersStatisticalGroupComboItems == null)
				{
					using (var entityModel = new CustomersStatisticalGroupModel())
					{
						// Filled from the statistical group model. The same entity data also feeds
						// the CustomersStatisticalGroupsSearchList view model.
						_customersStatisticalGroupComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _customersStatisticalGroupComboItems;
			}
		}

		public Dictionary<int, string> CurrencyComboItems
		{
			get
			{
				if (_currencyComboItems == null)
				{
					using (var entityModel = new CurrencyModel())
					{
						_currencyComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _currencyComboItems;
			}
		}

		public Dictionary<int, string> ConaiCodificationComboItems
		{
			get
			{
				if (_conaiCodificationComboItems == null)
				{
					using (var entityModel = new ConaiCodificationModel())
					{
						_conaiCodificationComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _conaiCodificationComboItems;
			}
		}

		public Dictionary<int, string> BankComboItems
		{
			get
			{
				if (_bankComboItems == null)
				{
					using (var entityModel = new BankModel())
					{
						// Banks are shown by their two codes joined with " - " instead of a code
						// and description.
						_bankComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Abi + " - " + x.Cab);
					}
				}
				return _bankComboItems;
			}
		}

		public Dictionary<int, string> VatComboItems
		{
			get
			{
				if (_vatComboItems == null)
				{
					using (var entityModel = new VatModel())
					{
						_vatComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _vatComboItems;
			}
		}

		public Dictionary<int, string> CustomerTypeComboItems
		{
			get
			{
				if (_customerTypeComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// Customer Types
						_customerTypeComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "CustomerTypes")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _customerTypeComboItems;
			}
		}

		public Dictionary<int, string> PalletServiceComboItems
		{
			get
			{
				if (_palletServiceComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// Pallet Services
						_palletServiceComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "PalletServices")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _palletServiceComboItems;
			}
		}

		public Dictionary<int, string> InvoicePeriodComboItems
		{
			get
			{
				if (_invoicePeriodComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_invoicePeriodComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "InvoicePeriods")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _invoicePeriodComboItems;
			}
		}

		public Dictionary<int, string> ProducingCustomerTypeComboItems
		{
			get
			{
				if (_producingCustomerTypeComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_producingCustomerTypeComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "ProducingCustomerTypes")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _producingCustomerTypeComboItems;
			}
		}

		public Dictionary<int, string> ChargeTypeComboItems
		{
			get
			{
				if (_chargeTypeComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_chargeTypeComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "ChargeTypes")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _chargeTypeComboItems;
			}
		}

		public Dictionary<int, string> DefaultOrderTemplateComboItems
		{
			get
			{
				if (_defaultOrderTemplateComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_defaultOrderTemplateComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "DefaultOrderTemplates")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _defaultOrderTemplateComboItems;
			}
		}

		public Dictionary<int, string> LanguageComboItems
		{
			get
			{
				if (_languageComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// Languages show the stored Name as it is, not a resource lookup.
						_languageComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "DocumentLanguages")
							.ToDictionary(x => x.Id, x => x.Name);
					}
				}
				return _languageComboItems;
			}
		}

		public Dictionary<int, string> CustomerBlockComboItems
		{
			get
			{
				if (_customerBlockComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_customerBlockComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _customerBlockComboItems;
			}
		}

		public Dictionary<int, string> OrderAdmissionRuleComboItems
		{
			get
			{
				if (_orderAdmissionRuleComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_orderAdmissionRuleComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "OrderAdmissionRules")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _orderAdmissionRuleComboItems;
			}
		}

		public Dictionary<int, string> OrderConfirmationRuleComboItems
		{
			get
			{
				if (_orderConfirmationRuleComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						_orderConfirmationRuleComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.ComboBox.Description == "OrderConfirmationRules")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _orderConfirmationRuleComboItems;
			}
		}

		public Dictionary<int, string> OriginIvaComboItems
		{
			get
			{
				if (_originIvaComboItems == null)
				{
					using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Reads the combo items through a separate context rather than
						// ComboBoxItemModel; the filter works the same way.
						_originIvaComboItems = _dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "CustomerOriginIVA")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _originIvaComboItems;
			}
		}

		public Dictionary<int, string> SurchargeEquivalenceComboItems
		{
			get
			{
				if (_surchargeEquivalenceComboItems == null)
				{
					using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Same pattern as OriginIvaComboItems: a separate context, filtered on the
						// combo description.
						_surchargeEquivalenceComboItems = _dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "SurchargeEquivalence")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _surchargeEquivalenceComboItems;
			}
		}

		public Dictionary<int, string> GroupInvoiceComboItems
		{
			get
			{
				if (_groupInvoiceComboItems == null)
				{
					using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_groupInvoiceComboItems = _dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "GroupInvoices")
							.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
					}
				}
				return _groupInvoiceComboItems;
			}
		}

		public Dictionary<int, string> AdvanceInvoiceTypeComboItems
		{
			get
			{
				if (_advanceInvoiceTypeComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// ComboBox is included so the filter on its description can be applied to
						// the loaded items.
						_advanceInvoiceTypeComboItems = entityModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "AdvanceInvoiceTypes",
							includes: new List<string> { "ComboBox" })
							.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _advanceInvoiceTypeComboItems;
			}
		}

		public Dictionary<int, string> RateComboItems
		{
			get
			{
				if (_rateComboItems == null)
				{
					using (var entityModel = new RateModel())
					{
						_rateComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _rateComboItems;
			}
		}


		public Dictionary<int, string> CounterComboItems
		{
			get
			{
				if (_counterComboItems == null)
				{
					using (var entityModel = new CounterModel())
					{
						// Counters show only their description, without a code.
						_counterComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Description);
					}
				}
				return _counterComboItems;
			}
		}

		public Dictionary<int, string> TransportAreaComboItems
		{
			get
			{
				if (_transportAreaComboItems == null)
				{
					using (var entityModel = new TransportAreaModel())
					{
						// If the customer's city has live transport areas, only those are offered;
						// otherwise every live transport area is listed.
						if (DbContext.TransportAreas.Any(x => x.CityId == CustomerCityId && !x.IsDeleted))
						{
							// CustomerCityId is read inside the filter, so the current city of the
							// entity is used.
							_transportAreaComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted && x.CityId == CustomerCityId)
							.ToDictionary(x => x.Id, x => x.Description);
						}
						else
						{
							_transportAreaComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Description);
						}
					}
				}
				return _transportAreaComboItems;
			}
		}

		public Dictionary<int, string> VehicleTypesComboItems
		{
			get
			{
				if (_vehicleTypesComboItems == null)
				{
					using (var entityModel = new VehicleTypeModel())
					{
						// Same "code - description" text as the other code lists, built through an
						// anonymous projection.
						_vehicleTypesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _vehicleTypesComboItems;
			}
		}

		public Dictionary<int, string> ToleranceTypesComboItems
		{
			get
			{
				if (_toleranceTypesComboItems == null)
				{
					// Tolerance Types
					_toleranceTypesComboItems = new Dictionary<int, string>();
					// The keys 0 and 1 are the stored tolerance type values, so their order must
					// not change.
					_toleranceTypesComboItems.Add(0, Resources.ToleranceTypeEnum_SalesOrderRow);
					_toleranceTypesComboItems.Add(1, Resources.ToleranceTypeEnum_Delivery);
				}
				return _toleranceTypesComboItems;
			}
		}

		public Dictionary<int, string> WrappingTypesComboItems
		{
			get
			{
				if (_wrappingTypesComboItems == null)
				{
					using (var entityModel = new WrappingTypeModel())
					{
						_wrappingTypesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _wrappingTypesComboItems;
			}
		}

		public Dictionary<int, string> StrappingTypesComboItems
		{
			get
			{
				if (_strappingTypesComboItems == null)
				{
					using (var entityModel = new StrappingTypeModel())
					{
						_strappingTypesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
				}
				return _strappingTypesComboItems;
			}
		}

		public Dictionary<int, string> DocumentTypeComboItems
		{
			get
			{
				if (_documentTypeComboItems == null)
				{
					using (var entityModel = new ComboBoxItemModel())
					{
						// The ComboBox include is passed the same way as for
						// AdvanceInvoiceTypeComboItems.
						_documentTypeComboItems = entityModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes",
						   includes: new List<string> { "ComboBox" })
						   .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
						   .ToDictionary(x => x.Key, x => x.Value);

					}
				}
				return _documentTypeComboItems;
			}
		}

		public Dictionary<int, string> CustomerStatusesComboItems
		{
			get
			{
				if (_customerStatusesComboItems == null)
				{
					using (var entityModel = new CustomerStatusModel())
					{
						// These statuses feed the customer status combo, whose changes BeforeSave
						// compares against the stored value.
						_customerStatusesComboItems = entityModel.GetEntities(filter: x => !x.IsDeleted)
							.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
							.ToDictionary(x => x.Key, x => x.Value);
					}
				}
				return _customerStatusesComboItems;
			}
		}

		public PalletMovementCustomRulesInnerEditableListViewModel PalletMovementCustomRulesInnerEditableListViewModel
		{
			get
			{
				if (_palletMovementCustomRulesInnerEditableListViewModel == null)
				{
					// Each inner list works on the entity's own collection and shares this
					// DbContext, so its edits are saved together with the customer.
					_palletMovementCustomRulesInnerEditableListViewModel = new PalletMovementCustomRulesInnerEditableListViewModel(Model.Entity.PalletMovementCustomRules, DbContext);
				}
				return _palletMovementCustomRulesInnerEditableListViewModel;
			}
		}

		public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
		{
			get
			{
				if (_addressBooksInnerEditableListViewModel == null)
				{
					// Besides the collection and the context, the list also receives the fixed
					// text "Customer".
					_addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, "Customer");
				}
				return _addressBooksInnerEditableListViewModel;
			}
		}

		public CustomersDestinationsInnerEditableListViewModel CustomersDestinationsInnerEditableListViewModel
		{
			get
			{
				if (_customersDestinationsInnerEditableListViewModel == null)
				{
					// Besides its collection, the destinations list also gets the customer entity.
					// Its Window is assigned later, in OnAfterWindowLoaded.
					_customersDestinationsInnerEditableListViewModel = new CustomersDestinationsInnerEditableListViewModel(Model.Entity, Model.Entity.CustomerDestinations, DbContext);
				}
				return _customersDestinationsInnerEditableListViewModel;
			}
		}

		public CustomerPalletizationsInnerEditableListViewModel CustomerPalletizationsInnerEditableListViewModel
		{
			get
			{
				if (_customerPalletizationsInnerEditableListViewModel == null)
				{
					_customerPalletizationsInnerEditableListViewModel = new CustomerPalletizationsInnerEditableListViewModel(Model.Entity.CustomerPalletizations, DbContext);
				}
				return _customerPalletizationsInnerEditableListViewModel;
			}
		}

		public CustomerConaiCeilingsInnerEditableListViewModel CustomerConaiCeilingsInnerEditableListViewModel
		{
			get
			{
				if (_customerConaiCeilingsInnerEditableListViewModel == null)
				{
					_customerConaiCeilingsInnerEditableListViewModel = new CustomerConaiCeilingsInnerEditableListViewModel(Model.Entity.CustomerConaiCeilings, DbContext);
				}
				return _customerConaiCeilingsInnerEditableListViewModel;
			}
		}

		public CustomerMinimumMarginsInnerEditableListViewModel CustomerMinimumMarginsInnerEditableListViewModel
		{
			get
			{
				if (_customerMinimumMarginsInnerEditableListViewModel == null)
				{
					_customerMinimumMarginsInnerEditableListViewModel = new CustomerMinimumMarginsInnerEditableListViewModel(Model.Entity.CustomerMinimumMargins, DbContext);
				}
				return _customerMinimumMarginsInnerEditableListViewModel;
			}
		}

		public CustomerMarkUpsInnerEditableListViewModel CustomerMarkUpsInnerEditableListViewModel
		{
			get
			{
				if (_customerMarkUpsInnerEditableListViewModel == null)
				{
					_customerMarkUpsInnerEditableListViewModel = new CustomerMarkUpsInnerEditableListViewModel(Model.Entity.CustomerMarkUps, DbContext);
				}
				return _customerMarkUpsInnerEditableListViewModel;
			}
		}

		public CustomerSeriesInnerEditableListViewModel CustomerSeriesInnerEditableListViewModel
		{
			get
			{
				if (_customerSeriesInnerEditableListViewModel == null)
				{
					// Besides the collection and context, it gets the customer id and null. For a
					// new customer that id is whatever the unsaved entity holds.
					_customerSeriesInnerEditableListViewModel = new CustomerSeriesInnerEditableListViewModel(Model.Entity.CustomerSeries, DbContext, Model.Entity.Id, null);
				}
				return _customerSeriesInnerEditableListViewModel;
			}
		}

		public DistancesInnerEditableListViewModel DistancesInnerEditableListViewModel
		{
			get
			{
				if (_distancesInnerEditableListViewModel == null)
				{
					// Built the same way as the series list: collection, context, customer id and
					// null.
					_distancesInnerEditableListViewModel = new DistancesInnerEditableListViewModel(Model.Entity.Distances, DbContext, Model.Entity.Id, null);
				}
				return _distancesInnerEditableListViewModel;
			}
		}

		public CustomerPriceAdjustmentsInnerEditableListViewModel CustomersPriceAdjustmentsInnerEditableListViewModel
		{
			get
			{
				if (_customersPriceAdjustmentsInnerEditableListViewModel == null)
				{
					_customersPriceAdjustmentsInnerEditableListViewModel = new CustomerPriceAdjustmentsInnerEditableListViewModel(Model.Entity.CustomerPriceAdjustments, DbContext);
				}
				return _customersPriceAdjustmentsInnerEditableListViewModel;
			}
		}

		public SalesCatalogRowUpdatesViewModel SalesCatalogRowUpdatesViewModel
		{
			get
			{
				if (_salesCatalogRowUpdatesViewModel == null)
				{
					// Receives only the customer id and no DbContext, so it does not work on the
					// edit context.
					_salesCatalogRowUpdatesViewModel = new SalesCatalogRowUpdatesViewModel(Model.Entity.Id);
				}
				return _salesCatalogRowUpdatesViewModel;
			}
			set
			{
				// Replacing the instance raises a change notification, so bound controls switch to
				// the new view model. The old one is not disposed here.
				_salesCatalogRowUpdatesViewModel = value;
				NotifyPropertyChanged("SalesCatalogRowUpdatesViewModel");
			}
		}

		public CustomerTolerancesInnerEditableListViewModel CustomerTolerancesInnerEditableListViewModel
		{
			get
			{
				if (_customerTolerancesInnerEditableListViewModel == null)
				{
					// The tolerance list also gets the whole model. Its MeasureUnitId backs
					// CustomerTolerancesMeasureUnitId.
					_customerTolerancesInnerEditableListViewModel = new CustomerTolerancesInnerEditableListViewModel(Model.Entity.CustomerTolerances, DbContext, Model);
				}
				return _customerTolerancesInnerEditableListViewModel;
			}
		}

		public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchList
		{
			get
			{
				if (_customersStatisticalGroupsSearchListViewModel == null)
				{
					// A missing statistical group is passed as 0, the same way as the other
					// nullable search list ids.
					_customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Model.Entity.StatisticalGroupId.GetValueOrDefault(), Window);
				}
				return _customersStatisticalGroupsSearchListViewModel;
			}
		}

		public DelegateCommand UpdateBomLabelsCommand
		{
			get
			{
				if (_updateBomLabelsCommand == null)
				{
					// Each command pairs an action with its Can... predicate. The predicate is
					// queried again whenever RaiseCanExecuteChanged is called.
					_updateBomLabelsCommand = new DelegateCommand(
						param => UpdateBomLabels(),
						param => CanUpdateBomLabels()
					);
				}
				return _updateBomLabelsCommand;
			}
		}

		public DelegateCommand AssignSalesAgentCommand
		{
			get
			{
				if (_assignSalesAgentCommand == null)
				{
					_assignSalesAgentCommand = new DelegateCommand(
						param => AssignSalesAgent(),
						param => CanAssignSalesAgent()
					);
				}
				return _assignSalesAgentCommand;
			}
		}

		public DelegateCommand UpdatePaymentMethodAndDeadlinesCommand
		{
			get
			{
				if (_updatePaymentMethodAndDeadlinesCommand == null)
				{
					_updatePaymentMethodAndDeadlinesCommand = new DelegateCommand(
						param => UpdatePaymentMethodAndDeadlines(),
						param => CanUpdatePaymentMethodAndDeadlines()
					);
				}
				return _updatePaymentMethodAndDeadlinesCommand;
			}
		}

		public DelegateCommand OpenCustomerStatusesHistoryCommand
		{
			get
			{
				if (_openCustomerStatusesHistoryCommand == null)
				{
					// Its predicate reads the loaded history collection, and
					// OnValidationTickElapsed does not refresh this command.
					_openCustomerStatusesHistoryCommand = new DelegateCommand(
						param => OpenCustomerStatusesHistory(),
						param => CanOpenCustomerStatusesHistory()
					);
				}
				return _openCustomerStatusesHistoryCommand;
			}
		}

		public bool IsF1
		{
			// Read-only pass-through of the application flag with the same name.
			get { return App.IsF1; }
		}

		/// <summary>
		/// Uses a model built by the caller and skips the include list and additional fields set up
		/// by the other constructor.
		/// </summary>
		public CustomerEditViewModel(CustomerModel customerModel)
		{
			// Model is set before InitializeViewModel, the same order the other constructor keeps.
			Model = customerModel;
			InitializeViewModel();
		}

		/// <summary>
		/// The base constructor runs first, and the DbContext it provides is used at once to build
		/// the model below.
		/// </summary>
		public CustomerEditViewModel(IEditableListViewModel<CustomerModel, Customer> editableListViewModel, int customerId) : base(editableListViewModel, customerId)
		{
			// Eager-loads the paths the inner lists and destinations read, so opening those tabs
			// does not trigger a query for each row.
			List<string> includes = new List<string>
				{
					"AddressBooks.AddressBookDetails",
					"CustomerDestinations.Destination.AddressBooks.AddressBookDetails",
					"CustomerDestinations.Destination.City",
					"CustomerDestinations.Destination.SalesAgent",
					"CustomerDestinations.Destination.SalesAgent2",
					"CustomerDestinations.Destination.TransportArea",
					"CustomerDestinations.Destination.PalletServiceIdComboBoxItem",
					"CustomerDestinations.Destination.DestinationTimetables",
					"CustomerConaiCeilings",
					"Distances.Supplier",
					"Distances.Destination",
					"CustomerMinimumMargins",
					"PalletMovementCustomRules",
					"CustomerMarkUps.ChildrenCustomerMarkUps",
					"CustomerPriceAdjustments.ProductCategory",
					"CustomerStatusesHistory",
					"CustomerSeries",
					"CustomerPalletizations",
					"CustomerTolerances"
				};
			// The model loads the customer by id into the shared DbContext, eager-loading every
			// path in the list.
			Model = new CustomerModel(customerId, DbContext, includes);

			#region Additional Fields
			// Only under the two customizations checked through CustomizedCode are additional
			// fields prepared. Otherwise none are loaded or created.
			if (CustomizedCode.IsFentenia() || CustomizedCode.IsDORDANIA())
			{
				// Existing additional fields are loaded into the context first, so the lookup
				// below finds them instead of creating duplicates.
				DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted).Include("AdditionalFieldDefinition").Load();
				// The definition count is queried again on each loop test; one field is fetched or
				// created for each definition index.
				for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); i++)
				{
					// With three live definitions for the customer table, i takes the values 0, 1
					// and 2, and one field is fetched or created for each.
					AdditionalFieldsViewModel<Customer, CustomerModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
				}
			}
			#endregion
			// Runs after the model and any additional fields exist.
			InitializeViewModel();
		}

		#region Update Bom Labels

		/// <summary>
		/// Each label field is checked on its own, so a quantity without a type already enables the
		/// command.
		/// </summary>
		public bool CanUpdateBomLabels()
		{
			var customer = Model.Entity;
			// Enabled as soon as any standard or custom label type or quantity is set.
			return !string.IsNullOrWhiteSpace(customer.StandardLabelType)
				|| customer.StandardLabelQuantity != null
				|| !string.IsNullOrWhiteSpace(customer.CustomLabelType)
				|| customer.CustomLabelQuantity != null;
		}

		public void UpdateBomLabels()
		{
			// The child control receives the customer entity as loaded in the edit context,
			// including any unsaved edits.
			Child child = new Child(new UpdateBomLabels(Model.Entity));
			child.WindowState = System.Windows.WindowState.Normal;
			child.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			child.SizeToContent = System.Windows.SizeToContent.Manual;
			// Sized from the work area, e.g. a 1920 x 1040 work area gives a 1344 x 936 window.
			child.Width = System.Windows.SystemParameters.WorkArea.Width * .7;
			child.Height = System.Windows.SystemParameters.WorkArea.Height * .9;

			// The title is given as a resource key, not as text.
			WindowsManager.OpenWindow(child, "Entities.Customer.UpdateBomLabels.Label");
		}
		#endregion

		#region Assign Sales Agent

		public bool CanAssignSalesAgent()
		{
			// Requires a first sales agent, because AssignSalesAgent reads SalesAgentId.Value.
			return !Model.Entity.SalesAgentId.IsNullOrZero();
		}

		public void AssignSalesAgent()
		{
			// The second sales agent is passed as it is and may be null. The first one is read
			// with .Value, which is why the can-execute check is needed.
			Child child = new Child(new AssignSalesAgent(Model.Entity.SalesAgentId.Value, Model.Entity.Id, Model.Entity.SalesAgent2Id));
			// Fixed size of 1200 by 700, unlike the other child windows here, which are sized from
			// the work area.
			child.SetStaticDimensions(1200, 700);


			WindowsManager.OpenWindow(child, "Entities.Customer.AssignSalesAgent.Label");
		}
		#endregion

		#region Update Payment Method And Deadlines

		public bool CanUpdatePaymentMethodAndDeadlines()
		{
			// Both a payment method and a deadline must be set and non-zero.
			return !MathExtensions.IsNullOrZero(Model.Entity.PaymentMethodId) && !MathExtensions.IsNullOrZero(Model.Entity.DeadlineId);
		}

		public void UpdatePaymentMethodAndDeadlines()
		{
			// Both ids are passed as read from the entity, together with the customer id.
			Child child = new Child(new UpdatePaymentMethodAndDeadline(Model.Entity.PaymentMethodId, Model.Entity.DeadlineId, Model.Entity.Id));
			child.SizeToContent = System.Windows.SizeToContent.Manual;
			child.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			// This child window opens maximized rather than sized from the work area.
			child.WindowState = System.Windows.WindowState.Maximized;

			WindowsManager.OpenWindow(child, "Entities.Customer.UpdatePaymentMethodAndDeadlines.Label");
		}
		#endregion


		#region Customer Statuses History
		public bool CanOpenCustomerStatusesHistory()
		{
			// Enabled only when the loaded history holds at least one live row.
			return Model.Entity.CustomerStatusesHistory.Any(x => !x.IsDeleted);
		}

		public void OpenCustomerStatusesHistory()
		{
			var userControl = new CustomerStatusesHistory();
			// This list is queried from the database, so a history row added to the DbContext but
			// not yet saved does not show here.
			userControl.DataContext = DbContext.CustomerStatusesHistory.Include("CustomerStatus").Where(x => !x.IsDeleted && x.CustomerId == Model.Entity.Id).ToList();
			Child child = new Child(userControl);
			child.WindowState = System.Windows.WindowState.Normal;
			child.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			child.SizeToContent = System.Windows.SizeToContent.Manual;
			// 30 % by 40 % of the work area, e.g. 1920 x 1040 gives 576 x 416.
			child.Width = System.Windows.SystemParameters.WorkArea.Width * .3;
			child.Height = System.Windows.SystemParameters.WorkArea.Height * .4;
			WindowsManager.OpenWindow(child, "Entities.CustomerStatusesHistory.Label");
		}

		/// <summary>
		/// Expects a status to be selected on the customer, because CustomerStatusId.Value is read
		/// to build the history row.
		/// </summary>
		public void OpenCustomerStatusesHistoryAdd()
		{
			// The row takes the customer id and the newly chosen status, with a local-time stamp
			// taken when the dialog opens.
			var customerStatusHistory = new CustomerStatusHistory()
			{
				CustomerId = Model.Entity.Id,
				CustomerStatusId = Model.Entity.CustomerStatusId.Value,
				TimeStamp = DateTime.Now,
			};

			// The model is disposed when the using block ends, after the dialog call returns. The
			// callback below has already run by then.
			using (var customerStatusHistoryModel = new CustomerStatusHistoryModel(customerStatusHistory))
			{
				// The add control gets null and the history model, and edits the note on that
				// model's entity.
				var dynaWindow = new AddWindow(new CustomerStatusHistoryAdd(null, customerStatusHistoryModel));
				dynaWindow.WindowState = System.Windows.WindowState.Normal;
				dynaWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
				dynaWindow.SizeToContent = System.Windows.SizeToContent.Manual;
				// Sized like the history viewer: 30 percent by 40 percent of the work area.
				dynaWindow.Width = System.Windows.SystemParameters.WorkArea.Width * .3;
				dynaWindow.Height = System.Windows.SystemParameters.WorkArea.Height * .4;

				// Opened as a dialog owned by this edit window, with the title given as a resource
				// key.
				WindowsManager.OpenWindowDialog(dynaWindow, Window, "Entities.CustomerStatusesHistory.AddNote.Label", () =>
				{
					// The row is added only while it is still new and untracked, so running the
					// callback more than once cannot insert the same note twice.
					if (customerStatusHistoryModel.Entity.IsNew && DbContext.Entry(customerStatusHistoryModel.Entity).State == System.Data.Entity.EntityState.Detached)
					{
						// Adding the row to the edit context means it is inserted by the same save
						// as the customer, not on its own.
						DbContext.CustomerStatusesHistory.Add(customerStatusHistoryModel.Entity);
					}
					// The customer's active flag follows the chosen status, so changing the status
					// can activate or deactivate the customer.
					Model.Entity.IsActive = customerStatusHistoryModel.CustomerStatus.IsActive;
				});
			}

		}
		#endregion
	}
}
