/*
 * Holds the child view models used to show one purchase order. Each is created on first read and
 * then cached in its backing field. The supplier and customer-destination search lists are seeded
 * from the current Model, so Model must be set before a view first reads them. The editable lists
 * and the combo box and transaction-type properties do not depend on the model. The recap command
 * only re-raises a change notification on the model so bound views refresh their row summary.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for viewing an Orden de compra record.
    /// </summary>
    public class PurchaseOrderViewViewModel : BaseViewViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        #region Properties

        /// <summary>
        /// Backing field for the supplier search list; stays null until the getter or setter runs.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Reads Model.Entity.SupplierId on first access, so a null Model or Entity at
                    // that moment throws here rather than at construction.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId, Window);
                }
                return _suppliersSearchListViewModel;
            }
            // Unlike the editable-list properties below, this setter raises no change
            // notification, so a bound view keeps showing the old instance until it reads the
            // property again.
            set { _suppliersSearchListViewModel = value; }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // Takes the Id of the first customer destination of the model's Destination.
                    // If Destination is null, or has no customer destinations, the
                    // null-conditional chain yields null and 0 is passed instead. For example, a
                    // destination whose first customer destination has Id 12 passes 12, and a
                    // missing one passes 0.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Model.Destination?.CustomerDestinations.FirstOrDefault()?.Id ?? 0, Window);
                }
                return _customersDestinationsSearchListViewModel;
            }
            // Also raises no change notification, the same as the supplier search list setter.
            set { _customersDestinationsSearchListViewModel = value; }
        }

        private ICommand _updateRowsRecapCommand;
        public ICommand UpdateRowsRecapCommand
        {
            get
            {
                if (_updateRowsRecapCommand == null)
                {
                    // Created once and cached, and the command parameter is ignored. No CanExecute
                    // predicate is given, so the command does not disable itself.
                    _updateRowsRecapCommand = new RelayCommand(param => UpdateRowsRecap());
                }
                return _updateRowsRecapCommand;
            }
        }

        void UpdateRowsRecap()
        {
            // Recalculates nothing here. It only raises a change notification for RowsRecap on the
            // model, so bindings re-read that property's current value.
            Model.NotifyPropertyChanged("RowsRecap");
        }

        /// <summary>
        /// Auto-properties not assigned in this class's constructor, so they stay null until
        /// another caller sets them.
        /// </summary>
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel { get; set; }

        public List<TransactionType> TransactionTypesList { get; set; }

        public TransactionTypeModel TransactionType { get; set; }

        private PurchaseOrderReasonsEditableListViewModel _purchaseOrderReasonsEditableListViewModel;
        public PurchaseOrderReasonsEditableListViewModel PurchaseOrderReasonsEditableListViewModel
        {
            get
            {
                if (_purchaseOrderReasonsEditableListViewModel == null)
                {
                    // Built with false on first read. Later reads return the same instance until
                    // the setter replaces it.
                    _purchaseOrderReasonsEditableListViewModel = new PurchaseOrderReasonsEditableListViewModel(false);
                }
                return _purchaseOrderReasonsEditableListViewModel;
            }

            set
            {
                _purchaseOrderReasonsEditableListViewModel = value;
                // The notified name must match the property name exactly, or bindings to this
                // property miss the update.
                NotifyPropertyChanged("PurchaseOrderReasonsEditableListViewModel");
            }
        }

        /// <summary>
        /// The field and property names differ from the DynaDepositsEditableListViewModel type, and
        /// the notification uses the property name, which is what bindings refer to.
        /// </summary>
        private DynaDepositsEditableListViewModel _depositsEditableListViewModel;
        public DynaDepositsEditableListViewModel DepositsEditableListViewModel
        {
            get
            {
                if (_depositsEditableListViewModel == null)
                {
                    // Same lazy pattern as the reasons list: one instance per view model, created
                    // with false.
                    _depositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
                }
                return _depositsEditableListViewModel;
            }

            set
            {
                _depositsEditableListViewModel = value;
                NotifyPropertyChanged("DepositsEditableListViewModel");
            }
        }

        /// <summary>
        /// Payment methods follow the same lazy-create, cache and notify-on-set pattern as the
        /// lists above.
        /// </summary>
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
                NotifyPropertyChanged("PaymentMethodsEditableListViewModel");
            }
        }

        /// <summary>
        /// Same pattern for carriage types. Assigning null makes the next read build a fresh
        /// instance, because the getter only checks the field for null.
        /// </summary>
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
                NotifyPropertyChanged("CarriageTypesEditableListViewModel");
            }
        }

        /// <summary>
        /// Transport types list, lazily created with false and cached.
        /// </summary>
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
                NotifyPropertyChanged("TransportTypesEditableListViewModel");
            }
        }

        /// <summary>
        /// Currencies list, lazily created with false. Its setter notifies under the property name.
        /// </summary>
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
                NotifyPropertyChanged("CurrenciesEditableListViewModel");
            }
        }

        /// <summary>
        /// Carriers list, using the same lazy creation and notification as the other editable
        /// lists.
        /// </summary>
        private CarriersEditableListViewModel _carriersEditableListViewModel;
        public CarriersEditableListViewModel CarriersEditableListViewModel
        {
            get
            {
                if (_carriersEditableListViewModel == null)
                {
                    _carriersEditableListViewModel = new CarriersEditableListViewModel(false);
                }
                return _carriersEditableListViewModel;
            }

            set
            {
                _carriersEditableListViewModel = value;
                NotifyPropertyChanged("CarriersEditableListViewModel");
            }
        }

        /// <summary>
        /// Deadlines list, the last of the lazily created editable lists.
        /// </summary>
        private DeadlinesEditableListViewModel _deadlinesEditableListViewModel;
        public DeadlinesEditableListViewModel DeadlinesEditableListViewModel
        {
            get
            {
                if (_deadlinesEditableListViewModel == null)
                {
                    _deadlinesEditableListViewModel = new DeadlinesEditableListViewModel(false);
                }
                return _deadlinesEditableListViewModel;
            }

            set
            {
                _deadlinesEditableListViewModel = value;
                NotifyPropertyChanged("DeadlinesEditableListViewModel");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrderViewViewModel"/> class.
        /// </summary>
        /// <param name="viewListViewModel">The view list view model.</param>
        /// <param name="model">The model.</param>
        public PurchaseOrderViewViewModel(IViewListViewModel<PurchaseOrderModel, PurchaseOrder> viewListViewModel,
            PurchaseOrderModel model) : base(viewListViewModel, model)
        {

        }

        #endregion
    }
}
