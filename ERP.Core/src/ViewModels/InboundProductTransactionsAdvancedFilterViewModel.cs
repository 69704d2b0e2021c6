/*
 * Backs an advanced filter panel for inbound product transactions by supplying lookup data and
 * search lists to bind to. The machine and deposit lists are dictionaries from Id to Description,
 * holding only rows not marked deleted. Each is read from the database on its first access and
 * then cached for the life of the instance. The customer and supplier search list view models are
 * also created on first access, tied to the current Window. The base filter view model passed to
 * the constructor goes straight to the base class, and a culture change re-raises notification for
 * every property.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Interfaces.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class InboundProductTransactionsAdvancedFilterViewModel 
        : BaseAdvancedFilterViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Fields

        private TransactionTypeModel _transactionTypeModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _holderDepositsComboItems;
        private Dictionary<int, string> _depositsComboItems;

        #endregion

        #region Properties

        public TransactionTypeModel TransactionTypeModel
        {
            get { return _transactionTypeModel; }
            set { _transactionTypeModel = value; NotifyPropertyChanged("TransactionTypeModel"); }
        }

        /// <summary>
        /// Created on first read and never replaced, since there is no setter.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);

                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// Unlike the customer list, this one can be replaced through the setter; setting it to
        /// null makes the next read build a new instance.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Queried once per instance; the MachineModel is disposed right after the dictionary is
        /// built. Later changes to machines are not seen until a new filter view model is created.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var model = new MachineModel())
                        _machinesComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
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
                    using (var model = new DepositModel())
                        _holderDepositsComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                }

                return _holderDepositsComboItems;
            }
        }

        /// <summary>
        /// Built by its own query on the same deposit table as HolderDepositsComboItems, so the two
        /// are separate dictionaries that are filled and cached independently.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var model = new DepositModel())
                        _depositsComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                }
                
                return _depositsComboItems;
            }
        }

        #endregion

        public InboundProductTransactionsAdvancedFilterViewModel(BaseFilterViewModel<ProductTransactionModel, ProductTransaction> searchViewModel) : base(searchViewModel)
        {
        }

        /// <summary>
        /// An empty property name in PropertyChanged tells WPF bindings that all properties
        /// changed, so every localized label bound to this view model is read again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged("");
        }
    }
}
