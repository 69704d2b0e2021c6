/*
 * Supplies the advanced filter panel for inbound product transactions, with lookup data built
 * lazily and then cached. Machine and deposit lists are read once from their models, skipping rows
 * marked deleted, and kept as id-to-description dictionaries. The customer, supplier and purchase
 * order row search lists are each created on first read, against the owning window. Because every
 * lookup stays cached in its private field, later database changes are not seen while this view
 * model lives. The transaction type is the only settable binding, and a culture change re-notifies
 * every binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.Models;
using System.Linq.Expressions;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using System.Collections.Generic;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class DynaInboundProductTransactionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        #region --- B I N D I N G -------------------------------------------------------

        /// <summary>
        /// Maps machine id to description for machines whose IsDeleted is false. The query runs
        /// only on the first read, while the field is still null; every later read returns the same
        /// dictionary.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    // The model is disposed as soon as the using block ends. ToDictionary runs the
                    // query inside the block, so the rows are read before the disposal.
                    using (var machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Runs the same deposit query as DepositsComboItems but keeps its own field. The first
        /// read of each property therefore makes its own database call, and the two return separate
        /// dictionary instances.
        /// </summary>
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        _holderDepositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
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
                    using (var model = new DepositModel())
                    {
                        _depositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Created with the Window value current at first read. The instance is cached,
                    // so a later change of Window does not reach this search list. The same holds
                    // for the supplier and purchase order row lists.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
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
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                }
                return _suppliersSearchListViewModel;
            }
        }

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                return this._transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                // Raises the named notification so that bindings to the transaction type re-read
                // it after each assignment.
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(this.Window);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        #endregion

        #region --- F I E L D S ------------------------------------------------------

        private DynaTransactionTypeModel _transactionTypeModel = null;
        private CustomersSearchListViewModel _customersSearchListViewModel = null;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel = null;
        private Dictionary<int, string> _machinesComboItems = null;
        private Dictionary<int, string> _holderDepositsComboItems = null;
        private Dictionary<int, string> _depositsComboItems = null;
        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel = null;

        #endregion

        #region --- C O N S T R U C T O R S -----------------------------------------

        #endregion

        public DynaInboundProductTransactionsAdvancedFilterViewModel(BaseFilterViewModel<DynaInboundProductTransactionModel, ProductTransaction> searchViewModel) : base(searchViewModel)
        {
        }

        /// <summary>
        /// An empty property name tells WPF bindings that all properties changed. Every label and
        /// lookup binding is refreshed after a culture change, but the cached dictionaries
        /// themselves are not rebuilt.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { NotifyPropertyChanged(""); }

    }
}
