/*
 * Backs the customer add and edit screen. Combo dictionaries and search lists are built on the
 * first read from a binding and then cached in fields. The inner editable lists wrap collections
 * of Model.Entity and are all handed the screen's DbContext. The constructor sets blank discounts
 * to zero and, for two installations, prepares additional fields. SaveAsync first writes through
 * Model.Save; on success it may re-read, encode and send the customer to the hub, then refreshes
 * the source list and enqueues a message. Dispose nulls the cached dictionaries and disposes child
 * list view models, and a flag stops a second run.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add/edit screen for a customer. It fills the lookup combos and search lists, hosts the
    /// editable child lists that share this screen's DbContext, and saves the record before pushing
    /// it to the data hub.
    /// </summary>
    public class CustomerAddViewModel : BaseAddViewModel<Models.CustomerModel, Database.Customer>
    {
        /// <summary>
        /// Search list fields stay null until their property is first read. Each list is then built
        /// from the id the entity holds at that moment and kept until Dispose.
        /// </summary>
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;
        /// <summary>
        /// This field backs InvoiceCustomersSearchList, which lists customers starting from the
        /// entity's invoice customer id.
        /// </summary>
        private CustomersSearchListViewModel _invoiceCustomersSearchList;
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        private Deadlines.DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

        /// <summary>
        /// The two label-type caches are keyed by the item name, so the stored value is the text
        /// itself rather than a numeric id.
        /// </summary>
        private Dictionary<string, string> _standardLabelTypesComboItems;
        private Dictionary<string, string> _customLabelTypesComboItems;
        /// <summary>
        /// Int-keyed combo caches use a row id or a fixed number as the key and display text as the
        /// value. A null field means the dictionary has not been loaded yet.
        /// </summary>
        private Dictionary<int, string> _salesAgentCommissionRuleComboItems;
        private Dictionary<int, string> _sheetsOrderMeasureUnitComboItems;
        private Dictionary<int, string> _customerTolerancesMeasureUnitComboItems;
        private Dictionary<int, string> _certificationsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _advanceInvoiceTypesComboItems;
        private Dictionary<int, string> _transactionTypeComboItems;
        private Dictionary<int, string> _paymentMethodComboItems;
        private Dictionary<int, string> _carriageTypeComboItems;
        private Dictionary<int, string> _transportTypeComboItems;
        private Dictionary<int, string> _vehicleTypesComboItems;
        private Dictionary<int, string> _salesAgentComboItems;
        private Dictionary<int, string> _commercialComboItems;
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
        private Dictionary<int, string> _transportAreaComboItems;
        private Dictionary<int, string> _toleranceTypesComboItems;
        private Dictionary<int, string> _wrappingTypesComboItems;
        private Dictionary<int, string> _strappingTypesComboItems;
        private Dictionary<int, string> _deliveryModesComboItems;
        private Dictionary<int, string> _documentTypeComboItems;
        /// <summary>
        /// Rows are loaded only on the first read of CustomerStatusesComboItems. Dispose does not
        /// touch this field or the other dictionaries after _toleranceTypesComboItems.
        /// </summary>
        private Dictionary<int, string> _customerStatusesComboItems;

        /// <summary>
        /// Inner editable list fields. Each is created on first read with the matching navigation
        /// collection of Model.Entity and the shared DbContext.
        /// </summary>
        private PalletMovementCustomRules.PalletMovementCustomRulesInnerEditableListViewModel _palletMovementCustomRulesInnerEditableListViewModel;
        private CustomerSeries.CustomerSeriesInnerEditableListViewModel _customerSeriesInnerEditableListViewModel;
        private AddressBooks.AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        private CustomersDestinationsInnerEditableListViewModel _customersDestinationsInnerEditableListViewModel;
        private CustomerPalletizations.CustomerPalletizationsInnerEditableListViewModel _customerPalletizationsInnerEditableListViewModel;
        private CustomerMinimumMarginsInnerEditableListViewModel _customerMinimumMarginsInnerEditableListViewModel;
        private CustomerConaiCeilingsInnerEditableListViewModel _customerConaiCeilingsInnerEditableListViewModel;
        private Distances.DistancesInnerEditableListViewModel _distancesInnerEditableListViewModel;
        private CustomerPriceAdjustments.CustomerPriceAdjustmentsInnerEditableListViewModel _customersPriceAdjustmentsInnerEditableListViewModel;
        private CustomerTolerances.CustomerTolerancesInnerEditableListViewModel _customerTolerancesInnerEditableListViewModel;

        /// <summary>
        /// Set at the end of the first Dispose(bool) call. It keeps the child view models from
        /// being disposed twice.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The query runs in a separate context, so series that are only pending in the screen's
        /// DbContext are not counted.
        /// </summary>
        public bool HasSeries
        {
            get
            {
                // Each read opens a fresh context and queries the database, so the value reflects
                // the current table rather than a cached answer. It is true when at least one
                // non-deleted series exists.
                using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Series.Any(x => !x.IsDeleted);
            }
        }

        /// <summary>
        /// Read-only and raises no change notification, so a binding sees the flag as it was when
        /// it first read it.
        /// </summary>
        public bool IsF1
        {
            // Mirrors the application-wide flag for binding.
            get { return App.IsF1; }
        }

        /// <summary>
        /// TransportAreaComboItems reads this property in its filter, so the city here decides
        /// which areas are listed.
        /// </summary>
        public int CustomerCityId
        {
            get { return Model.Entity.CityId; }
            set
            {
                // The entity is updated before the cache is cleared. When the binding then reads
                // TransportAreaComboItems again, the query already sees the new city id.
                Model.Entity.CityId = value;

                // Transport areas depend on the city, so the cached list is dropped and the
                // binding is told to read it again. The next read queries with the new city id.
                // Without the reset, the combo would keep showing the areas of the previous city.
                _transportAreaComboItems = null;
                NotifyPropertyChanged(nameof(TransportAreaComboItems));
            }
        }

        /// <summary>
        /// Reading this property creates the tolerances inner list if it does not exist yet,
        /// because the getter goes through CustomerTolerancesInnerEditableListViewModel.
        /// </summary>
        public int? CustomerTolerancesMeasureUnitId
        {
            get { return CustomerTolerancesInnerEditableListViewModel.MeasureUnitId; }
            set
            {
                // A null selection is ignored and leaves the current unit in place. Otherwise the
                // unit is stored on the inner list and copied onto every existing tolerance row,
                // so all rows share one unit.
                if (value != null)
                {
                    // The cast cannot fail here, because the null case was excluded just above.
                    CustomerTolerancesInnerEditableListViewModel.MeasureUnitId = (int)value;

                    // Only rows already in FatherCollection are updated. How rows added later get
                    // a unit depends on the inner list, which keeps its own MeasureUnitId.
                    foreach (var item in CustomerTolerancesInnerEditableListViewModel.FatherCollection)
                    {
                        item.MeasureUnitId = CustomerTolerancesInnerEditableListViewModel.MeasureUnitId;
                    }

                    // The notification is raised on the inner list's item view models, because
                    // those are what the grid binds to; the rows changed in place and raise no
                    // change of their own.
                    CustomerTolerancesInnerEditableListViewModel.NotifyPropertyChanged(nameof(CustomerTolerancesInnerEditableListViewModel.CustomerToleranceCollectionItemViewModels));
                }
            }
        }

        /// <summary>
        /// Built once from the city held on first read. A later change through CustomerCityId
        /// refreshes the transport areas but does not rebuild this list.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                // It is built with the customer's current city. The setter lets the list be
                // replaced from outside.
                if (_geographicsSearchListViewModel == null)
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);

                return _geographicsSearchListViewModel;
            }

            // A list assigned here replaces the field. Dispose then disposes whichever instance
            // the field holds at that time.
            set { _geographicsSearchListViewModel = value; }
        }

        /// <summary>
        /// Uses the null-coalescing assignment, so the list is created only when the field is null
        /// and the same instance is returned afterwards.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // A customer with no insurance supplier passes 0 as the starting id, because
                // GetValueOrDefault returns 0 for null.
                return _suppliersSearchListViewModel ??= new SuppliersSearchListViewModel(Model.Entity.InsuranceSupplierId.GetValueOrDefault(), Window);
            }
        }

        /// <summary>
        /// A missing pallet type becomes 0 through GetValueOrDefault, as with the supplier list.
        /// </summary>
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                // As with the other search lists, it is built once on first read from the id held
                // at that moment. A later change to the entity's id does not rebuild it.
                if (_palletTypesSearchListViewModel == null)
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(Model.Entity.PalletTypeId.GetValueOrDefault(), Window);

                return _palletTypesSearchListViewModel;
            }
        }

        /// <summary>
        /// The starting id is the entity's invoice customer, or 0 when none is set.
        /// </summary>
        public CustomersSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                if (_invoiceCustomersSearchList == null)
                {
                    _invoiceCustomersSearchList = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId.GetValueOrDefault(), Window);
                }

                return _invoiceCustomersSearchList;
            }
        }

        /// <summary>
        /// Built on first read from the statistical group id, with 0 standing for no group.
        /// </summary>
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchList
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Model.Entity.StatisticalGroupId.GetValueOrDefault(), Window);
                }

                return _customersStatisticalGroupsSearchListViewModel;
            }
        }

        /// <summary>
        /// Unlike the other search lists, this one receives DeadlineId without GetValueOrDefault.
        /// </summary>
        public Deadlines.DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                // The deadline id is passed as it is, without a default.
                return _deadlinesDynaSearchListViewModel ??= new Deadlines.DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
            }
        }

        /// <summary>
        /// Only items of the combo box whose Description is StandardLabelTypes are read. The name
        /// is both key and value, so two non-deleted items with the same name make ToDictionary
        /// throw an ArgumentException.
        /// </summary>
        public Dictionary<string, string> StandardLabelTypesComboItems
        {
            get
            {
                if (_standardLabelTypesComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _standardLabelTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StandardLabelTypes")
                                                                                     .Select(x => new { Id = x.Name, Name = x.Name })
                                                                                     .ToDictionary(x => x.Id, x => x.Name);

                // The using block covers only the assignment, so the model is disposed before the
                // cached dictionary is returned.
                return _standardLabelTypesComboItems;
            }
        }

        /// <summary>
        /// Same shape as the standard label types, but filtered on the CustomLabelTypes combo box.
        /// Duplicate names also throw here.
        /// </summary>
        public Dictionary<string, string> CustomLabelTypesComboItems
        {
            get
            {
                if (_customLabelTypesComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _customLabelTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomLabelTypes")
                                                                                     .Select(x => new { Id = x.Name, Name = x.Name })
                                                                                     .ToDictionary(x => x.Id, x => x.Name);

                return _customLabelTypesComboItems;
            }
        }

        /// <summary>
        /// Built in memory without any database query. Only the labels depend on the current
        /// resources.
        /// </summary>
        public Dictionary<int, string> SalesAgentCommissionRuleComboItems
        {
            get
            {
                if (_salesAgentCommissionRuleComboItems == null)
                {
                    _salesAgentCommissionRuleComboItems = new Dictionary<int, string>();

                    // The keys 0 and 1 are the stored values, and only the labels come from
                    // resources. Changing the numbers changes what existing records mean.
                    _salesAgentCommissionRuleComboItems.Add(0, Properties.Resources.Entities_SalesAgent_Properties_SalesAgentCommissionRuleSum_Label);
                    _salesAgentCommissionRuleComboItems.Add(1, Properties.Resources.Entities_SalesAgent_Properties_SalesAgentCommissionRuleOverride_Label);
                }

                return _salesAgentCommissionRuleComboItems;
            }
        }

        /// <summary>
        /// Only measure units flagged as available on sheets orders are listed. A null Code is
        /// shown as an empty string, so no value in the dictionary is null.
        /// </summary>
        public Dictionary<int, string> SheetsOrderMeasureUnitComboItems
        {
            get
            {
                if (_sheetsOrderMeasureUnitComboItems == null)
                    using (var measureUnitModel = new Models.MeasureUnitModel())

                        _sheetsOrderMeasureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && x.IsAvailableOnSheetsOrders)
                                                                                          .Select(x => new { x.Id, Description = x.Code ?? "" })
                                                                                          .ToDictionary(x => x.Id, x => x.Description);

                // Each label is the unit code alone, for example a unit with code "KG" is shown as
                // "KG".
                return _sheetsOrderMeasureUnitComboItems;
            }
        }

        /// <summary>
        /// Only weight and count units are offered. These are the ids the
        /// CustomerTolerancesMeasureUnitId setter applies to every tolerance row.
        /// </summary>
        public Dictionary<int, string> CustomerTolerancesMeasureUnitComboItems
        {
            get
            {
                if (_customerTolerancesMeasureUnitComboItems == null)
                {
                    using (var measureUnitModel = new Models.MeasureUnitModel())
                        _customerTolerancesMeasureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Type == Database.MeasureUnitTypes.Weight || x.Type == Database.MeasureUnitTypes.Count))
                                                                                   .Select(x => new { x.Id, Description = x.Code ?? "" })
                                                                                   .ToDictionary(x => x.Id, x => x.Description);
                }
                return _customerTolerancesMeasureUnitComboItems;
            }
        }

        /// <summary>
        /// Labels join code and description, so code "C1" with description "Food" gives "C1 -
        /// Food". Interpolation turns a null part into an empty string, so a null code shows as " -
        /// Food".
        /// </summary>
        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (_certificationsComboItems == null)
                {
                    using (var certificationModel = new Models.CertificationModel())
                        _certificationsComboItems = certificationModel.GetEntities(x => !x.IsDeleted)
                                                                      .Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" })
                                                                      .ToDictionary(x => x.Id, x => x.Description);
                }
                return _certificationsComboItems;
            }
        }

        /// <summary>
        /// ToDictionary is called straight on the entities without a projection. The label is still
        /// "Code - Description".
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                    using (var depositModel = new Models.DepositModel())

                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                                                                         .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Keyed by the combo box item id, with the label resolved from the item's resource key.
        /// </summary>
        public Dictionary<int, string> AdvanceInvoiceTypesComboItems
        {
            get
            {
                // Cached after the first read, like every combo here; reopening the screen is
                // needed to see new rows.
                if (_advanceInvoiceTypesComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _advanceInvoiceTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "AdvanceInvoiceTypes").ToDictionary(x => x.Id, x => (App.Resources.GetByKey(x.NameResourceKey)));

                return _advanceInvoiceTypesComboItems;
            }
        }

        /// <summary>
        /// The dictionary stays null until this first read, which also reads both settings.
        /// </summary>
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                    using (var transactionTypeModel = new Models.TransactionTypeModel())
                    {
                        // The account type and treatment ids are read from application settings.
                        // Only outbound transaction types of the customer account type are listed,
                        // so wrong settings produce an empty combo.
                        var AccountTypeCustomerId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                        // Both ids are plain ints read from settings at load time. Changing the
                        // settings later has no effect on a list already cached.
                        var TreatmentOutboundId = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                        _transactionTypeComboItems = transactionTypeModel.GetEntities(x => x.TreatmentId == TreatmentOutboundId && x.AccountTypeId == AccountTypeCustomerId && !x.IsDeleted)
                                                                         .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }

                return _transactionTypeComboItems;
            }
        }

        /// <summary>
        /// Lists every non-deleted payment method, labelled "Code - Description".
        /// </summary>
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                    using (var paymentMethodModel = new Models.PaymentMethodModel())

                        _paymentMethodComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted)
                                                                                   .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _paymentMethodComboItems;
            }
        }

        /// <summary>
        /// Carriage types follow the same "Code - Description" pattern and are loaded once.
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                    using (var carriageTypeModel = new Models.CarriageTypeModel())

                        _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted)
                                                                                   .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _carriageTypeComboItems;
            }
        }

        /// <summary>
        /// Transport types are loaded once with "Code - Description" labels.
        /// </summary>
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                    using (var transportTypeModel = new Models.TransportTypeModel())

                        _transportTypeComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted)
                                                                                   .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _transportTypeComboItems;
            }
        }

        /// <summary>
        /// Projects to an anonymous type first, but the resulting keys and labels match the direct
        /// ToDictionary form used elsewhere.
        /// </summary>
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                    using (var vehicleTypesModel = new Models.VehicleTypeModel())

                        _vehicleTypesComboItems = vehicleTypesModel.GetEntities(x => !x.IsDeleted)
                                                                                   .Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" })
                                                                                   .ToDictionary(x => x.Id, x => x.Description);

                return _vehicleTypesComboItems;
            }
        }

        /// <summary>
        /// All non-deleted sales agents are offered. SalesAgentCommissionRuleComboItems holds the
        /// separate fixed choice of rule.
        /// </summary>
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (_salesAgentComboItems == null)
                    using (var salesAgentModel = new Models.SalesAgentModel())

                        _salesAgentComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted)
                                                                             .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _salesAgentComboItems;
            }
        }

        /// <summary>
        /// Commercial entries are listed the same way as sales agents, "Code - Description" keyed
        /// by id.
        /// </summary>
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                    using (var commercialModel = new Models.CommercialModel())

                        _commercialComboItems = commercialModel.GetEntities(x => !x.IsDeleted)
                                                                              .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _commercialComboItems;
            }
        }

        /// <summary>
        /// Currencies are listed by id with "Code - Description" labels.
        /// </summary>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                    using (var currencyModel = new Models.CurrencyModel())

                        _currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted)
                                                                             .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _currencyComboItems;
            }
        }

        /// <summary>
        /// CONAI codifications are loaded once, keyed by id.
        /// </summary>
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                    using (var conaiCodificationModel = new Models.ConaiCodificationModel())

                        _conaiCodificationComboItems = conaiCodificationModel.GetEntities(x => !x.IsDeleted)
                                                                             .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _conaiCodificationComboItems;
            }
        }

        /// <summary>
        /// Banks are labelled from their Abi and Cab fields, for example Abi "12345" and Cab
        /// "67890" give "12345 - 67890". Two banks may therefore show the same label and differ
        /// only in key.
        /// </summary>
        public Dictionary<int, string> BankComboItems
        {
            get
            {
                if (_bankComboItems == null)
                    using (var bankModel = new Models.BankModel())

                        _bankComboItems = bankModel.GetEntities(x => !x.IsDeleted)
                                                                 .ToDictionary(x => x.Id, x => $"{x.Abi} - {x.Cab}");

                return _bankComboItems;
            }
        }

        /// <summary>
        /// Each non-deleted VAT row is offered once, keyed by id.
        /// </summary>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                    using (var vatModel = new Models.VatModel())

                        _vatComboItems = vatModel.GetEntities(x => !x.IsDeleted)
                                                                 .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _vatComboItems;
            }
        }

        public Dictionary<int, string> CustomerTypeComboItems
        {
            get
            {
                // Customer types are labelled through resource keys, so the displayed text follows
                // the UI language.
                if (_customerTypeComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _customerTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerTypes")
                                                                                     .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _customerTypeComboItems;
            }
        }

        /// <summary>
        /// Combo box items of PalletServices, labelled through their resource keys.
        /// </summary>
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServiceComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _palletServiceComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletServices")
                                                                                       .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _palletServiceComboItems;
            }
        }

        /// <summary>
        /// Invoice periods come from the InvoicePeriods combo box. Keys are item ids, labels come
        /// from resource keys.
        /// </summary>
        public Dictionary<int, string> InvoicePeriodComboItems
        {
            get
            {
                if (_invoicePeriodComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _invoicePeriodComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "InvoicePeriods")
                                                                                      .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _invoicePeriodComboItems;
            }
        }

        /// <summary>
        /// Producing customer types use the same combo box item pattern.
        /// </summary>
        public Dictionary<int, string> ProducingCustomerTypeComboItems
        {
            get
            {
                if (_producingCustomerTypeComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _producingCustomerTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProducingCustomerTypes")
                                                                                          .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _producingCustomerTypeComboItems;
            }
        }

        /// <summary>
        /// Charge types are read from the ChargeTypes combo box items.
        /// </summary>
        public Dictionary<int, string> ChargeTypeComboItems
        {
            get
            {
                if (_chargeTypeComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _chargeTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ChargeTypes")
                                                                                   .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _chargeTypeComboItems;
            }
        }

        /// <summary>
        /// Default order templates are combo box items, not template records, and are labelled
        /// through resources.
        /// </summary>
        public Dictionary<int, string> DefaultOrderTemplateComboItems
        {
            get
            {
                if (_defaultOrderTemplateComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _defaultOrderTemplateComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DefaultOrderTemplates")
                                                                                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _defaultOrderTemplateComboItems;
            }
        }

        /// <summary>
        /// Unlike the neighbouring combo box lists, the label is the stored Name and not a resource
        /// lookup, so it does not change with the UI language.
        /// </summary>
        public Dictionary<int, string> LanguageComboItems
        {
            get
            {
                if (_languageComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _languageComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentLanguages")
                                                                                 .ToDictionary(x => x.Id, x => x.Name);

                return _languageComboItems;
            }
        }

        /// <summary>
        /// Block choices come from the CustomerBlocks combo box, labelled through resources.
        /// </summary>
        public Dictionary<int, string> CustomerBlockComboItems
        {
            get
            {
                if (_customerBlockComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _customerBlockComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks")
                                                                                     .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _customerBlockComboItems;
            }
        }

        /// <summary>
        /// Admission rules are combo box items of OrderAdmissionRules.
        /// </summary>
        public Dictionary<int, string> OrderAdmissionRuleComboItems
        {
            get
            {
                if (_orderAdmissionRuleComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _orderAdmissionRuleComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderAdmissionRules")
                                                                                          .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _orderAdmissionRuleComboItems;
            }
        }

        /// <summary>
        /// Confirmation rules are combo box items of OrderConfirmationRules.
        /// </summary>
        public Dictionary<int, string> OrderConfirmationRuleComboItems
        {
            get
            {
                if (_orderConfirmationRuleComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _orderConfirmationRuleComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderConfirmationRules")
                                                                                             .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _orderConfirmationRuleComboItems;
            }
        }

        /// <summary>
        /// Queries ComboBoxItems on a new context of its own rather than through a model class. The
        /// filter and labels follow the same pattern.
        /// </summary>
        public Dictionary<int, string> OriginIvaComboItems
        {
            get
            {
                if (_originIvaComboItems == null)
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _originIvaComboItems = dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "CustomerOriginIVA")
                                                                                      .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _originIvaComboItems;
            }
        }

        /// <summary>
        /// Same direct-context query, for the SurchargeEquivalence combo box.
        /// </summary>
        public Dictionary<int, string> SurchargeEquivalenceComboItems
        {
            get
            {
                if (_surchargeEquivalenceComboItems == null)
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _surchargeEquivalenceComboItems = dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "SurchargeEquivalence")
                                                                                      .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _surchargeEquivalenceComboItems;
            }
        }

        /// <summary>
        /// Same direct-context query, for the GroupInvoices combo box.
        /// </summary>
        public Dictionary<int, string> GroupInvoiceComboItems
        {
            get
            {
                if (_groupInvoiceComboItems == null)
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _groupInvoiceComboItems = dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "GroupInvoices")
                                                                                      .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                return _groupInvoiceComboItems;
            }
        }

        /// <summary>
        /// Reads the same AdvanceInvoiceTypes combo box as AdvanceInvoiceTypesComboItems, but it
        /// has its own cache field and is loaded separately. It also asks GetEntities to include
        /// the ComboBox navigation.
        /// </summary>
        public Dictionary<int, string> AdvanceInvoiceTypeComboItems
        {
            get
            {
                if (_advanceInvoiceTypeComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())

                        _advanceInvoiceTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "AdvanceInvoiceTypes", includes: new List<string> { nameof(Database.ComboBoxItem.ComboBox) })
                                                                                          .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                                                                                          .ToDictionary(x => x.Id, x => x.Description);

                return _advanceInvoiceTypeComboItems;
            }
        }

        /// <summary>
        /// Rates are keyed by id with "Code - Description" labels.
        /// </summary>
        public Dictionary<int, string> RateComboItems
        {
            get
            {
                if (_rateComboItems == null)
                    using (var rateModel = new Models.RateModel())

                        _rateComboItems = rateModel.GetEntities(x => !x.IsDeleted)
                                                                  .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _rateComboItems;
            }
        }

        /// <summary>
        /// Counters are labelled by Description only, without a code.
        /// </summary>
        public Dictionary<int, string> CounterComboItems
        {
            get
            {
                if (_counterComboItems == null)
                    using (var counterModel = new Models.CounterModel())

                        _counterComboItems = counterModel.GetEntities(x => !x.IsDeleted)
                                                                        .ToDictionary(x => x.Id, x => x.Description);

                return _counterComboItems;
            }
        }

        /// <summary>
        /// Narrows to the customer's city when that city has areas and falls back to every area
        /// otherwise. For example, city 12 with areas 3 and 7 gives keys 3 and 7, while a city with
        /// no areas gives all non-deleted areas. The existence check runs on the screen's
        /// DbContext, and the rows come from the model.
        /// </summary>
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                    using (var transportAreaModel = new Models.TransportAreaModel())

                        if (DbContext.TransportAreas.Any(x => x.CityId == CustomerCityId && !x.IsDeleted))

                            _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted && x.CityId == CustomerCityId)
                                                                                         .ToDictionary(x => x.Id, x => x.Description);
                        else
                            _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted)
                                                                                         .ToDictionary(x => x.Id, x => x.Description);

                return _transportAreaComboItems;
            }
        }

        /// <summary>
        /// Built in memory without any database query, like the commission rule combo.
        /// </summary>
        public Dictionary<int, string> ToleranceTypesComboItems
        {
            get
            {
                if (_toleranceTypesComboItems == null)
                {
                    _toleranceTypesComboItems = new Dictionary<int, string>();

                    // Fixed keys 0 and 1 are the stored tolerance types, with labels taken from
                    // resources.
                    _toleranceTypesComboItems.Add(0, Properties.Resources.ToleranceTypeEnum_SalesOrderRow);
                    _toleranceTypesComboItems.Add(1, Properties.Resources.ToleranceTypeEnum_Delivery);
                }

                return _toleranceTypesComboItems;
            }
        }

        /// <summary>
        /// Wrapping types are loaded once with "Code - Description" labels.
        /// </summary>
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                    using (var wrappingTypeModel = new Models.WrappingTypeModel())
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted)
                                                                    .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _wrappingTypesComboItems;
            }
        }

        /// <summary>
        /// Strapping types are loaded once with "Code - Description" labels.
        /// </summary>
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                    using (var strappingTypeModel = new Models.StrappingTypeModel())

                        _strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted)
                                                                      .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");

                return _strappingTypesComboItems;
            }
        }

        /// <summary>
        /// Delivery modes are projected to "Code - Description" before building the dictionary.
        /// </summary>
        public Dictionary<int, string> DeliveryModesComboItems
        {
            get
            {
                if (_deliveryModesComboItems == null)
                    using (var deliveryModeModel = new Models.DeliveryModeModel())
                        _deliveryModesComboItems = deliveryModeModel.GetEntities(x => !x.IsDeleted)
                                                                    .Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" })
                                                                    .ToDictionary(x => x.Id, x => x.Description);

                return _deliveryModesComboItems;
            }
        }

        /// <summary>
        /// Document types come from the DocumentTypes combo box, with the ComboBox navigation
        /// included, and are labelled through resources.
        /// </summary>
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems == null)
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())
                        _documentTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes", includes: new List<string> { nameof(Database.ComboBoxItem.ComboBox) })
                                                                    .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                                                                    .ToDictionary(x => x.Id, x => x.Description);

                return _documentTypeComboItems;
            }
        }

        /// <summary>
        /// Customer statuses are labelled "Code - Description" and keyed by id.
        /// </summary>
        public Dictionary<int, string> CustomerStatusesComboItems
        {
            get
            {
                if (_customerStatusesComboItems == null)
                    using (var customerStatusModel = new Models.CustomerStatusModel())
                        _customerStatusesComboItems = customerStatusModel.GetEntities(x => !x.IsDeleted)
                                                                         .Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" })
                                                                         .ToDictionary(x => x.Id, x => x.Description);

                return _customerStatusesComboItems;
            }
        }

        #region Inner Collections

        /// <summary>
        /// Each inner list below wraps a navigation collection of Model.Entity and receives the
        /// screen's DbContext, so its edits are tracked by the same context that Model.Save is
        /// given. Each is created once, on first read.
        /// </summary>
        public PalletMovementCustomRules.PalletMovementCustomRulesInnerEditableListViewModel PalletMovementCustomRulesInnerEditableListViewModel
        {
            get
            {
                if (_palletMovementCustomRulesInnerEditableListViewModel == null)
                    _palletMovementCustomRulesInnerEditableListViewModel = new(Model.Entity.PalletMovementCustomRules, DbContext);

                return _palletMovementCustomRulesInnerEditableListViewModel;
            }
        }

        public CustomerSeries.CustomerSeriesInnerEditableListViewModel CustomerSeriesInnerEditableListViewModel
        {
            get
            {
                // Model.Entity.Id is read only once, when this list is created, so a list built
                // before the first save gets the id held at that moment.
                if (_customerSeriesInnerEditableListViewModel == null)
                    _customerSeriesInnerEditableListViewModel = new(Model.Entity.CustomerSeries, DbContext, Model.Entity.Id);

                return _customerSeriesInnerEditableListViewModel;
            }
        }

        public AddressBooks.AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                // Besides the collection and the context, the list is given the type name
                // "Customer" through nameof.
                if (_addressBooksInnerEditableListViewModel == null)
                    _addressBooksInnerEditableListViewModel = new(Model.Entity.AddressBooks, DbContext, nameof(Database.Customer));

                return _addressBooksInnerEditableListViewModel;
            }
        }

        public CustomersDestinationsInnerEditableListViewModel CustomersDestinationsInnerEditableListViewModel
        {
            get
            {
                // This list receives the customer entity itself as well as its destinations
                // collection.
                if (_customersDestinationsInnerEditableListViewModel == null)
                    _customersDestinationsInnerEditableListViewModel = new(Model.Entity, Model.Entity.CustomerDestinations, DbContext);

                return _customersDestinationsInnerEditableListViewModel;
            }
        }

        public CustomerPalletizations.CustomerPalletizationsInnerEditableListViewModel CustomerPalletizationsInnerEditableListViewModel
        {
            get
            {
                if (_customerPalletizationsInnerEditableListViewModel == null)
                    _customerPalletizationsInnerEditableListViewModel = new(Model.Entity.CustomerPalletizations, DbContext);

                return _customerPalletizationsInnerEditableListViewModel;
            }
        }

        public CustomerMinimumMarginsInnerEditableListViewModel CustomerMinimumMarginsInnerEditableListViewModel
        {
            get
            {
                if (_customerMinimumMarginsInnerEditableListViewModel == null)
                    _customerMinimumMarginsInnerEditableListViewModel = new(Model.Entity.CustomerMinimumMargins, DbContext);

                return _customerMinimumMarginsInnerEditableListViewModel;
            }
        }

        public CustomerConaiCeilingsInnerEditableListViewModel CustomerConaiCeilingsInnerEditableListViewModel
        {
            get
            {
                if (_customerConaiCeilingsInnerEditableListViewModel == null)
                    _customerConaiCeilingsInnerEditableListViewModel = new(Model.Entity.CustomerConaiCeilings, DbContext);

                return _customerConaiCeilingsInnerEditableListViewModel;
            }
        }

        public Distances.DistancesInnerEditableListViewModel DistancesInnerEditableListViewModel
        {
            get
            {
                // Like the series list, this one takes the customer id as read at creation.
                if (_distancesInnerEditableListViewModel == null)
                    _distancesInnerEditableListViewModel = new(Model.Entity.Distances, DbContext, Model.Entity.Id);

                return _distancesInnerEditableListViewModel;
            }
        }

        public CustomerPriceAdjustments.CustomerPriceAdjustmentsInnerEditableListViewModel CustomersPriceAdjustmentsInnerEditableListViewModel
        {
            get
            {
                if (_customersPriceAdjustmentsInnerEditableListViewModel == null)
                    _customersPriceAdjustmentsInnerEditableListViewModel = new(Model.Entity.CustomerPriceAdjustments, DbContext);

                return _customersPriceAdjustmentsInnerEditableListViewModel;
            }
        }

        public CustomerTolerances.CustomerTolerancesInnerEditableListViewModel CustomerTolerancesInnerEditableListViewModel
        {
            get
            {
                // This list is handed the whole CustomerModel, not only the entity id.
                if (_customerTolerancesInnerEditableListViewModel == null)
                    _customerTolerancesInnerEditableListViewModel = new(Model.Entity.CustomerTolerances, DbContext, Model);

                return _customerTolerancesInnerEditableListViewModel;
            }
        }

        #endregion Inner Collections

        /// <summary>
        /// The base constructor runs first. After that, Model and DbContext are used here.
        /// </summary>
        public CustomerAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<Models.CustomerModel, Database.Customer> editableListViewModel, Models.CustomerModel entityModel) : base(editableListViewModel, entityModel)
        {
            // A null or zero discount is rewritten as 0.00m, so a blank value becomes a real zero
            // before binding. Decimal keeps the scale, so 0.00m is stored with two decimal places,
            // unlike a plain 0.
            if (Model.Entity.Discount1.IsNullOrZero())
                Model.Entity.Discount1 = 0.00m;

            // Discount2 is normalised the same way as Discount1.
            if (Model.Entity.Discount2.IsNullOrZero())
                Model.Entity.Discount2 = 0.00m;

            // Additional fields are prepared only for these two installations. Everywhere else the
            // constructor leaves them untouched.
            if (Core.Components.CustomizedCode.IsFentenia() || Core.Components.CustomizedCode.IsDORDANIA())
            {
                // The definition count is queried again on every pass of the loop, and each index
                // from zero up to that count is handed to GetOrCreateAdditionalField. The record
                // therefore ends up with one additional-field entry per non-deleted definition of
                // this table, whether the entry is new or already existed.
                for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); i++)
                    AdditionalFields.AdditionalFieldsViewModel<Database.Customer, Models.CustomerModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
            }
        }

        /// <summary>
        /// Cancelling does nothing here. Any discarding is left to the caller or the base.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        /// <summary>
        /// Model.Save gets the shared DbContext, the same one the inner lists were built with.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Model.Save returns null when the record could not be saved. Only a non-null result
            // leads to the export, the list refresh and the success message.
            var finalEntity = Model.Save(DbContext);

            if (finalEntity != null)
            {
                // In tray assembly mode the hub export is skipped entirely, and the method goes
                // straight to the list refresh and the message.
                if (!Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
                {
                    // The hub is contacted only when the authentication call returns a response.
                    // On a null response the export is skipped, but the save itself still counts
                    // as successful.
                    var response = await global::DynaConnect.CDM.Requests.Authentication.Helper.TryAuthenticate(Domain.Helpers.TrayAssemblyHelper.Username, Domain.Helpers.TrayAssemblyHelper.Password, Domain.Helpers.TrayAssemblyHelper.CompanyCode);

                    if (response != null)
                    {
                        // A separate context is opened so the re-read is not served from the
                        // entities already tracked by the screen's DbContext.
                        using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Lazy loading is switched on so that Encode can follow the customer's
                            // navigation properties. It can only do so while this context is still
                            // open, which is why encoding happens inside the using block.
                            dbContext.Configuration.LazyLoadingEnabled = true;

                            // The customer is re-read from a new context so the encoded data is
                            // what was just written to the database, not the in-memory model.
                            // FirstAsync throws if the row is missing or marked deleted.
                            var save = await dbContext.Customers.Where(x => x.Id == Model.Entity.Id && !x.IsDeleted).FirstAsync();

                            // The list element type is the serialization object model that Encode
                            // returns.
                            var tempList = new List<global::ERP.Serialization.MelsaNex.ObjectModels.CustomerObjectModel>();
                            // The hub call takes a list, so the single encoded customer is wrapped
                            // in a one-item list.
                            tempList.Add(global::ERP.Serialization.MelsaNex.Parsers.CustomerMelsaNexParser.Encode(save));

                            // The result of TryCreateMany is not checked. The method still returns
                            // true whether or not the hub accepted the customer.
                            await global::DynaConnect.CDM.Requests.Customers.Helper.TryCreateMany(tempList);
                        }
                    }
                }

                // The list this screen was opened from, when there is one, is filtered again so it
                // shows the saved values.
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                // The message is marshalled to the window's thread, whatever thread the code after
                // the awaits happens to run on.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });

                // True means the local save succeeded, whether or not the export ran.
                return true;
            }

            // Reached only when Model.Save returned null. No hub call or list refresh happens on
            // this path.
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });

            // False tells the caller the record was not saved. The error message has already been
            // queued at this point.
            return false;
        }

        /// <summary>
        /// Runs once the window has loaded, which is when Window can be passed on to the
        /// destinations list.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            // The destinations list gets the window before the base runs its own post-load steps.
            // Reading the property here also creates that list if it did not exist yet.
            CustomersDestinationsInnerEditableListViewModel.Window = Window;

            // The base post-load steps run after the destinations list has its window.
            base.OnAfterWindowLoaded();
        }

        #region IDisposable Support

        /// <summary>
        /// Overrides the base dispose pattern. Fields set to null here are rebuilt by their getters
        /// if a property is read after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first, then the disposedValue flag stops a second call from
            // disposing the children again.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // When disposing is false, only the flag is set and no child is touched.
                if (disposing)
                {
                    // dispose managed state (managed objects).
                    if (_sheetsOrderMeasureUnitComboItems != null) _sheetsOrderMeasureUnitComboItems = null;
                    if (_certificationsComboItems != null) _certificationsComboItems = null;
                    if (_depositsComboItems != null) _depositsComboItems = null;
                    if (_advanceInvoiceTypesComboItems != null) _advanceInvoiceTypesComboItems = null;
                    if (_transactionTypeComboItems != null) _transactionTypeComboItems = null;
                    if (_paymentMethodComboItems != null) _paymentMethodComboItems = null;
                    if (_carriageTypeComboItems != null) _carriageTypeComboItems = null;
                    if (_transportTypeComboItems != null) _transportTypeComboItems = null;
                    if (_salesAgentComboItems != null) _salesAgentComboItems = null;
                    if (_commercialComboItems != null) _commercialComboItems = null;
                    // This search list is only set to null here, like the dictionaries, and has no
                    // Dispose call of its own.
                    if (_customersStatisticalGroupsSearchListViewModel != null) { _customersStatisticalGroupsSearchListViewModel = null; }
                    if (_currencyComboItems != null) _currencyComboItems = null;
                    if (_conaiCodificationComboItems != null) _conaiCodificationComboItems = null;
                    if (_bankComboItems != null) _bankComboItems = null;
                    if (_vatComboItems != null) _vatComboItems = null;
                    if (_customerTypeComboItems != null) _customerTypeComboItems = null;
                    if (_palletServiceComboItems != null) _palletServiceComboItems = null;
                    if (_invoicePeriodComboItems != null) _invoicePeriodComboItems = null;
                    if (_producingCustomerTypeComboItems != null) _producingCustomerTypeComboItems = null;
                    if (_chargeTypeComboItems != null) _chargeTypeComboItems = null;
                    if (_defaultOrderTemplateComboItems != null) _defaultOrderTemplateComboItems = null;
                    if (_languageComboItems != null) _languageComboItems = null;
                    if (_customerBlockComboItems != null) _customerBlockComboItems = null;
                    if (_orderAdmissionRuleComboItems != null) _orderAdmissionRuleComboItems = null;
                    if (_orderConfirmationRuleComboItems != null) _orderConfirmationRuleComboItems = null;
                    if (_originIvaComboItems != null) _originIvaComboItems = null;
                    if (_surchargeEquivalenceComboItems != null) _surchargeEquivalenceComboItems = null;
                    if (_groupInvoiceComboItems != null) _groupInvoiceComboItems = null;
                    if (_advanceInvoiceTypeComboItems != null) _advanceInvoiceTypeComboItems = null;
                    if (_rateComboItems != null) _rateComboItems = null;
                    if (_counterComboItems != null) _counterComboItems = null;
                    if (_transportAreaComboItems != null) _transportAreaComboItems = null;
                    if (_toleranceTypesComboItems != null) _toleranceTypesComboItems = null;
                    // Search lists and inner lists own resources and are disposed. Plain
                    // dictionaries are only released by setting them to null.
                    if (_deadlinesDynaSearchListViewModel != null) { _deadlinesDynaSearchListViewModel.Dispose(); _deadlinesDynaSearchListViewModel = null; }
                    if (_geographicsSearchListViewModel != null) { _geographicsSearchListViewModel.Dispose(); _geographicsSearchListViewModel = null; }
                    if (_suppliersSearchListViewModel != null) { _suppliersSearchListViewModel.Dispose(); _suppliersSearchListViewModel = null; }
                    if (_palletTypesSearchListViewModel != null) { _palletTypesSearchListViewModel.Dispose(); _palletTypesSearchListViewModel = null; }
                    if (_invoiceCustomersSearchList != null) { _invoiceCustomersSearchList.Dispose(); _invoiceCustomersSearchList = null; }

                    #region Inner Collections

                    // The inner lists are disposed here. These lists share the screen's DbContext,
                    // which they were handed at creation.
                    if (_addressBooksInnerEditableListViewModel != null) { _addressBooksInnerEditableListViewModel.Dispose(); _addressBooksInnerEditableListViewModel = null; }
                    if (_customerSeriesInnerEditableListViewModel != null) { _customerSeriesInnerEditableListViewModel.Dispose(); _customerSeriesInnerEditableListViewModel = null; }
                    if (_customersDestinationsInnerEditableListViewModel != null) { _customersDestinationsInnerEditableListViewModel.Dispose(); _customersDestinationsInnerEditableListViewModel = null; }
                    if (_customerConaiCeilingsInnerEditableListViewModel != null) { _customerConaiCeilingsInnerEditableListViewModel.Dispose(); _customerConaiCeilingsInnerEditableListViewModel = null; }
                    if (_distancesInnerEditableListViewModel != null) { _distancesInnerEditableListViewModel.Dispose(); _distancesInnerEditableListViewModel = null; }
                    if (_customersPriceAdjustmentsInnerEditableListViewModel != null) { _customersPriceAdjustmentsInnerEditableListViewModel.Dispose(); _customersPriceAdjustmentsInnerEditableListViewModel = null; }
                    if (_customerMinimumMarginsInnerEditableListViewModel != null) { _customerMinimumMarginsInnerEditableListViewModel.Dispose(); _customerMinimumMarginsInnerEditableListViewModel = null; }
                    if (_palletMovementCustomRulesInnerEditableListViewModel != null) { _palletMovementCustomRulesInnerEditableListViewModel.Dispose(); _palletMovementCustomRulesInnerEditableListViewModel = null; }

                    #endregion Inner Collections
                }
                // The flag is set even when disposing is false, so later calls do nothing.
                disposedValue = true;
            }
        }

        #endregion IDisposable Support
    }
}
