/*
 * Holds the data for the advanced filter panel of transformation product transactions. This is a
 * transaction type model, search lists for customers, suppliers and production order rows, and
 * lookup tables for machines, holder deposits and deposits. Each search list and lookup table is
 * created the first time it is read and then reused, so later reads return the same instance. The
 * lookup tables map each non-deleted record's Id to its Description and are loaded only once.
 * Records added or changed afterwards do not appear until a new instance of this view model is
 * made.
 */
using ERP.Core.Models;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TransformationProductTransactionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Fields

        private TransactionTypeModel _transactionTypeModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _holderDepositsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        #endregion Fields

        #region Properties

        public TransactionTypeModel TransactionTypeModel
        {
            get => _transactionTypeModel;
            set
            {
                _transactionTypeModel = value;
                // Notifies bindings so controls that depend on the chosen transaction type
                // refresh.
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Search lists are created against this view model's Window, and the same
                    // instance is returned on every later read.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                
                return _customersSearchListViewModel;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                
                return _suppliersSearchListViewModel;
            }
            // Replacing the suppliers search list raises no change notification, so bindings keep
            // the previous instance until they read the property again.
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using MachineModel model = new ();
                    // The using declaration disposes the machine model at the end of this if
                    // block. ToDictionary has already copied the results by then, so the cached
                    // dictionary stays usable. A machine with Id 3 and description "Press" becomes
                    // the entry 3 → "Press".
                    _machinesComboItems = model
                                                .GetEntities(x => x.IsDeleted == false)
                                                .Select(x => new
                                                {
                                                    x.Id,
                                                    x.Description
                                                })
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                
                return _machinesComboItems;
            }
        }

        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using DepositModel model = new ();
                    // Holder deposits and deposits come from the same non-deleted deposit query,
                    // but each property runs it on its own first read and caches a separate
                    // dictionary.
                    _holderDepositsComboItems = model
                                                .GetEntities(x => x.IsDeleted == false)
                                                .Select(x => new
                                                {
                                                    x.Id,
                                                    x.Description
                                                })
                                                .ToDictionary(x => x.Id, x => x.Description);
                }

                return _holderDepositsComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using DepositModel model = new ();
                    // The same query as for holder deposits, with its own cache, so filling one
                    // combo does not fill the other.
                    _depositsComboItems = model
                        .GetEntities(entity => entity.IsDeleted == false)
                        .Select(x => new
                        {
                            x.Id,
                            x.Description
                        })
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                
                return _depositsComboItems;
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // The production order rows search list is created against the same Window as
                    // the other search lists.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                
                return _productionOrderRowsSearchListViewModel;
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Only the owning filter view model is passed to the base class; every property here loads
        /// itself on first read, so nothing else is prepared at construction.
        /// </summary>
        public TransformationProductTransactionsAdvancedFilterViewModel(BaseFilterViewModel<ProductTransactionModel, ProductTransaction> searchViewModel) : base(searchViewModel) { }

        #endregion Constructors
        /// <summary>
        /// Reacts to a change of the current culture only by raising a property-changed
        /// notification on this view model; the sender and arguments are not used.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged("");
        }
    }
}
