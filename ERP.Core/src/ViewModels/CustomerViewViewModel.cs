/*
 * Backs a customer detail view: the base view view model holds the CustomerModel and the list view
 * model it came from, and this class adds the child list and combo-box view models that the view
 * binds to. Each child is created on first read and kept in a private field, so later reads return
 * the same instance. Most setters replace that instance and raise NotifyPropertyChanged so
 * bindings switch to the new one. Only the geographic search list reads the customer itself,
 * through Model.Entity.CityId and Window. The transaction types list is the only child that gets
 * filters and is built as soon as it is created.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Countries;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class CustomerViewViewModel : BaseViewViewModel<CustomerModel, Customer>
    {
        #region Lists

        /// <summary>
        /// Null until the first read of the property below, then reused for the life of this view
        /// model unless the setter replaces it.
        /// </summary>
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                // Model.Entity is dereferenced here, so the model and its entity must be set
                // before the view first reads this property.
                if (_geographicsSearchListViewModel == null)
                {
                    // The city id is taken once, at creation. Changing Entity.CityId afterwards
                    // does not rebuild this list; only assigning a new instance through the setter
                    // does.
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);
                }

                return _geographicsSearchListViewModel;
            }
            // Unlike the other setters in this class, this one raises no NotifyPropertyChanged, so
            // a bound view only sees the new instance when it reads the property again.
            set { _geographicsSearchListViewModel = value; }
        }

		private TransactionTypesEditableListViewModel _transactionTypesEditableListViewModel;
		/// <summary>
		/// Get-only, so the filtered list built on first read stays the one instance for this view
		/// model.
		/// </summary>
		public TransactionTypesEditableListViewModel TransactionTypesEditableListViewModel
		{
			get
			{
				if (_transactionTypesEditableListViewModel == null)
				{
                    // Both ids come from configuration keys. AppSettings.GetValue<int> converts
                    // each value to int, and the lambdas below capture these locals, so the values
                    // read on first access stay fixed for this list.
                    int customer = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
					int outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

					_transactionTypesEditableListViewModel = new TransactionTypesEditableListViewModel(false);
					// Both filters are added to the paginator's query builder before BuildList
					// runs, so the first load already applies them. One filter matches TreatmentId
					// to the outbound id, and the next line matches AccountTypeId to the customer
					// id.
					_transactionTypesEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.TreatmentId == outbound);
                    _transactionTypesEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.AccountTypeId == customer);

                    // Only this list is built here, using its own ModelBuilder. The other editable
                    // lists are only constructed in their getters, and their builds are left to
                    // the lists themselves.
                    _transactionTypesEditableListViewModel.BuildList(_transactionTypesEditableListViewModel.ModelBuilder);
                }

				return _transactionTypesEditableListViewModel;
			}
		}

		private DeadlinesEditableListViewModel _deadlinesEditableListViewModel;
        public DeadlinesEditableListViewModel DeadlinesEditableListViewModel
        {
            get
            {
                if (_deadlinesEditableListViewModel == null)
                {
                    // Every editable list in this class is constructed with the same false
                    // argument.
                    _deadlinesEditableListViewModel = new DeadlinesEditableListViewModel(false);
                }

                return _deadlinesEditableListViewModel;
            }
            // Replacing the list raises NotifyPropertyChanged with the property name so bound
            // controls move to the new instance. The remaining editable-list setters below follow
            // the same pattern.
            set
            {
                _deadlinesEditableListViewModel = value;

                NotifyPropertyChanged(nameof(DeadlinesEditableListViewModel));
            }
        }

        private PaymentMethodsEditableListViewModel _paymentMethodsEditableListViewModel;
        public PaymentMethodsEditableListViewModel PaymentMethodsEditableListViewModel
        {
            get
            {
                if (_paymentMethodsEditableListViewModel == null)
                {
                    _paymentMethodsEditableListViewModel = new PaymentMethodsEditableListViewModel(false);
                }

                return _paymentMethodsEditableListViewModel;
            }
            set
            {
                _paymentMethodsEditableListViewModel = value;

                NotifyPropertyChanged(nameof(PaymentMethodsEditableListViewModel));
            }
        }

		private CarriageTypesEditableListViewModel _carriageTypesEditableListViewModel;
		public CarriageTypesEditableListViewModel CarriageTypesEditableListViewModel
		{
			get
			{
				if (_carriageTypesEditableListViewModel == null)
				{
					_carriageTypesEditableListViewModel = new CarriageTypesEditableListViewModel(false);
				}

				return _carriageTypesEditableListViewModel;
			}
			set
			{
				_carriageTypesEditableListViewModel = value;

				NotifyPropertyChanged(nameof(CarriageTypesEditableListViewModel));
			}
		}

		private TransportTypesEditableListViewModel _transportTypesEditableListViewModel;
		public TransportTypesEditableListViewModel TransportTypesEditableListViewModel
		{
			get
			{
				if (_transportTypesEditableListViewModel == null)
				{
					_transportTypesEditableListViewModel = new TransportTypesEditableListViewModel(false);
				}

				return _transportTypesEditableListViewModel;
			}
			set
			{
				_transportTypesEditableListViewModel = value;

				NotifyPropertyChanged(nameof(TransportTypesEditableListViewModel));
			}
		}

		private SalesAgentsEditableListViewModel _salesAgentsEditableListViewModel;
		public SalesAgentsEditableListViewModel SalesAgentsEditableListViewModel
		{
			get
			{
				if (_salesAgentsEditableListViewModel == null)
				{
					_salesAgentsEditableListViewModel = new SalesAgentsEditableListViewModel(false);
				}

				return _salesAgentsEditableListViewModel;
			}
			set
			{
				_salesAgentsEditableListViewModel = value;

				NotifyPropertyChanged(nameof(SalesAgentsEditableListViewModel));
			}
		}

		private CommercialsEditableListViewModel _commercialsEditableListViewModel;
		public CommercialsEditableListViewModel CommercialsEditableListViewModel
		{
			get
			{
				if (_commercialsEditableListViewModel == null)
				{
					_commercialsEditableListViewModel = new CommercialsEditableListViewModel(false);
				}

				return _commercialsEditableListViewModel;
			}
			set
			{
				_commercialsEditableListViewModel = value;

				NotifyPropertyChanged(nameof(CommercialsEditableListViewModel));
			}
		}

		/// <summary>
		/// Same lazy-create and notify-on-set pattern as the lists above, with no filters, so no
		/// filtering is applied here.
		/// </summary>
		private CustomersStatisticalGroupsEditableListViewModel _customersStatisticalGroupsEditableListViewModel;
		public CustomersStatisticalGroupsEditableListViewModel CustomersStatisticalGroupsEditableListViewModel
		{
			get
			{
				if (_customersStatisticalGroupsEditableListViewModel == null)
				{
					_customersStatisticalGroupsEditableListViewModel = new CustomersStatisticalGroupsEditableListViewModel(false);
				}

				return _customersStatisticalGroupsEditableListViewModel;
			}
			set
			{
				_customersStatisticalGroupsEditableListViewModel = value;

				NotifyPropertyChanged(nameof(CustomersStatisticalGroupsEditableListViewModel));
			}
		}

		/// <summary>
		/// This list of cities is separate from GeographicsSearchListViewModel and does not use the
		/// entity's CityId.
		/// </summary>
		private CitiesEditableListViewModel _citiesEditableListViewModel;
		public CitiesEditableListViewModel CitiesEditableListViewModel
		{
			get
			{
				if (_citiesEditableListViewModel == null)
				{
					_citiesEditableListViewModel = new CitiesEditableListViewModel(false);
				}

				return _citiesEditableListViewModel;
			}
			set
			{
				_citiesEditableListViewModel = value;

				NotifyPropertyChanged(nameof(CitiesEditableListViewModel));
			}
		}

		private CurrenciesEditableListViewModel _currenciesEditableListViewModel;
		public CurrenciesEditableListViewModel CurrenciesEditableListViewModel
		{
			get
			{
				if (_currenciesEditableListViewModel == null)
				{
					_currenciesEditableListViewModel = new CurrenciesEditableListViewModel(false);
				}

				return _currenciesEditableListViewModel;
			}
			set
			{
				_currenciesEditableListViewModel = value;

				NotifyPropertyChanged(nameof(CurrenciesEditableListViewModel));
			}
		}

		private ConaiCodificationsEditableListViewModel _conaiCodificationsEditableListViewModel;
		public ConaiCodificationsEditableListViewModel ConaiCodificationsEditableListViewModel
		{
			get
			{
				if (_conaiCodificationsEditableListViewModel == null)
				{
					_conaiCodificationsEditableListViewModel = new ConaiCodificationsEditableListViewModel(false);
				}

				return _conaiCodificationsEditableListViewModel;
			}
			set
			{
				_conaiCodificationsEditableListViewModel = value;

				NotifyPropertyChanged(nameof(ConaiCodificationsEditableListViewModel));
			}
		}

        private BanksEditableListViewModel _banksEditableListViewModel;
        public BanksEditableListViewModel BanksEditableListViewModel
        {
            get
            {
                if (_banksEditableListViewModel == null)
                {
                    _banksEditableListViewModel = new BanksEditableListViewModel(false);
                }

                return _banksEditableListViewModel;
            }
            set
            {
                _banksEditableListViewModel = value;

                NotifyPropertyChanged(nameof(BanksEditableListViewModel));
            }
        }

		private VatsEditableListViewModel _vatsEditableListViewModel;
		public VatsEditableListViewModel VatsEditableListViewModel
		{
			get
			{
				if (_vatsEditableListViewModel == null)
				{
					_vatsEditableListViewModel = new VatsEditableListViewModel(false);
				}

				return _vatsEditableListViewModel;
			}
			set
			{
				_vatsEditableListViewModel = value;

				NotifyPropertyChanged(nameof(VatsEditableListViewModel));
			}
		}
		#endregion

		#region Combo-box

		/// <summary>
		/// No access modifier, so in C# the field is private. Its type is the combo-box interface,
		/// so the setter accepts any implementation, not only ComboBoxItemsListViewModel.
		/// </summary>
		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _customerTypesComboBoxViewModel;
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> CustomerTypesComboBoxViewModel
        {
            get
            {
                if (_customerTypesComboBoxViewModel == null)
                {
                    // The first argument picks the item set by a fixed string, and the second is
                    // "Name" for every combo box in this class. Each combo box gets its own
                    // instance, even where sets could overlap.
                    _customerTypesComboBoxViewModel = new ComboBoxItemsListViewModel("CustomerTypes", "Name");
                }

                return _customerTypesComboBoxViewModel;
            }
            set
            {
                _customerTypesComboBoxViewModel = value;
                // Raises the change notification so a view bound to the combo box picks up the
                // replacement.
                NotifyPropertyChanged(nameof(CustomerTypesComboBoxViewModel));
            }
        }

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _palletServicesComboBoxViewModel;
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> PalletServicesComboBoxViewModel
        {
            get
            {
                if (_palletServicesComboBoxViewModel == null)
                {
                    _palletServicesComboBoxViewModel = new ComboBoxItemsListViewModel("PalletServices", "Name");
                }

                return _palletServicesComboBoxViewModel;
            }
            set
            {
                _palletServicesComboBoxViewModel = value;
                NotifyPropertyChanged(nameof(PalletServicesComboBoxViewModel));
            }
        }

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _producingCustomerTypesComboBoxViewModel;
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> ProducingCustomerTypesComboBoxViewModel
		{
			get
			{
				if (_producingCustomerTypesComboBoxViewModel == null)
				{
					_producingCustomerTypesComboBoxViewModel = new ComboBoxItemsListViewModel("ProducingCustomerTypes", "Name");
				}

				return _producingCustomerTypesComboBoxViewModel;
			}
			set
			{
				_producingCustomerTypesComboBoxViewModel = value;
				NotifyPropertyChanged(nameof(ProducingCustomerTypesComboBoxViewModel));
			}
		}

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _chargeTypesComboBoxViewModel;
		/// <summary>
		/// Get-only: once created on first read, the charge types combo box cannot be replaced from
		/// outside.
		/// </summary>
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> ChargeTypesComboBoxViewModel
		{
			get
			{
				if (_chargeTypesComboBoxViewModel == null)
				{
					_chargeTypesComboBoxViewModel = new ComboBoxItemsListViewModel("ChargeTypes", "Name");
				}

				return _chargeTypesComboBoxViewModel;
			}
		}

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _defaultOrderTemplatesComboBoxViewModel;
		/// <summary>
		/// Has a setter with notification, like the customer types, pallet services and producing
		/// customer types combo boxes above.
		/// </summary>
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> DefaultOrderTemplatesComboBoxViewModel
		{
			get
			{
				if (_defaultOrderTemplatesComboBoxViewModel == null)
				{
					_defaultOrderTemplatesComboBoxViewModel = new ComboBoxItemsListViewModel("DefaultOrderTemplates", "Name");
				}

				return _defaultOrderTemplatesComboBoxViewModel;
			}
			set
			{
				_defaultOrderTemplatesComboBoxViewModel = value;
				NotifyPropertyChanged(nameof(DefaultOrderTemplatesComboBoxViewModel));
			}
		}

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _languagesComboBoxViewModel;
		/// <summary>
		/// Get-only, and the item set it asks for is named "DocumentLanguages" rather than matching
		/// the property name.
		/// </summary>
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> LanguagesComboBoxViewModel
		{
			get
			{
				if (_languagesComboBoxViewModel == null)
				{
					_languagesComboBoxViewModel = new ComboBoxItemsListViewModel("DocumentLanguages", "Name");
				}

				return _languagesComboBoxViewModel;
			}
		}

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _customerBlocksComboBoxViewModel;
		/// <summary>
		/// Get-only, so the same instance serves every read after the first.
		/// </summary>
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> CustomerBlocksComboBoxViewModel
		{
			get
			{
				if (_customerBlocksComboBoxViewModel == null)
				{
					_customerBlocksComboBoxViewModel = new ComboBoxItemsListViewModel("CustomerBlocks", "Name");
				}

				return _customerBlocksComboBoxViewModel;
			}
		}

		IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> _orderAdmissionRulesComboBoxViewModel;
		/// <summary>
		/// Get-only, like the charge types, languages and customer blocks combo boxes.
		/// </summary>
		public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> OrderAdmissionRulesComboBoxViewModel
		{
			get
			{
				if (_orderAdmissionRulesComboBoxViewModel == null)
				{
					_orderAdmissionRulesComboBoxViewModel = new ComboBoxItemsListViewModel("OrderAdmissionRules", "Name");
				}

				return _orderAdmissionRulesComboBoxViewModel;
			}
		}
		#endregion

		/// <summary>
		/// Only forwards both arguments to the base class. Because every child view model is
		/// created lazily, constructing this object creates no lists or combo boxes and reads no
		/// settings; that happens as the view first reads each property.
		/// </summary>
		public CustomerViewViewModel
        (
            IViewListViewModel<CustomerModel, Customer> viewListViewModel,
            CustomerModel model
        )
        : base(viewListViewModel, model)
        {
        }
    }
}
