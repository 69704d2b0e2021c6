/*
 * Backs the advanced filter panel for outbound product transactions with the lookup data its
 * controls bind to. The customer, supplier and carrier search lists are view models created on
 * first read and tied to the base class's Window. The machine and deposit choices are
 * id-to-description dictionaries, loaded once from non-deleted records and then cached for the
 * life of this instance. The transaction type is a notifying property set from outside, and the
 * constructor only hands the owning filter view model to the base class.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductTransactionModel, ProductTransaction>
    {
        private TransactionTypeModel _transactionTypeModel;

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the same
        /// instance is assigned again.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            get => _transactionTypeModel;
            set {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// The list is created on first read rather than in the constructor, so Window is read at
        /// that moment, and later reads return the same instance.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get 
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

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
        }

        private Dictionary<int, string> _machinesComboItems;
        /// <summary>
        /// The dictionary is loaded on first read and never refreshed, so machines added or deleted
        /// afterwards appear only in a new instance of this view model. ToDictionary runs inside
        /// the using block, so the query is fully materialized before MachineModel is disposed; it
        /// throws if two rows share an Id.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _machinesComboItems;
            }
        }

        private Dictionary<int, string> _holderDepositsComboItems;
        /// <summary>
        /// This runs the same non-deleted deposit query as DepositsComboItems but caches the result
        /// in its own field, so the two combos hold separate dictionaries and the first read of
        /// each costs one query.
        /// </summary>
        public Dictionary<int,string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _holderDepositsComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _holderDepositsComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        private CarriersSearchListViewModel _carriersSearchListViewModel;

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }
                return _carriersSearchListViewModel;
            }
        }

        public OutboundProductTransactionsAdvancedFilterViewModel(BaseFilterViewModel<ProductTransactionModel, ProductTransaction> searchViewModel) : base(searchViewModel)
        {
        }
        /// <summary>
        /// On a culture change only a notification is raised; the cached dictionaries and search
        /// lists are kept as they are, not rebuilt.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged("");
        }
    }
}
