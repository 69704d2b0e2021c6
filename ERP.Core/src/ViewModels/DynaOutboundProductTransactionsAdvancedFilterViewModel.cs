/*
 * Supplies the lookup data behind the advanced filter panel for outbound product transactions. It
 * holds search-list view models for customers, suppliers, carriers and products, and
 * id-to-description dictionaries for machines and deposits. Each collection is created the first
 * time it is read and then cached, so each property queries the database at most once per
 * instance. TransactionTypeModel is not set by the constructor. The filter view model assigns it
 * after creating the advanced filter control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class DynaOutboundProductTransactionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        // Variable que determina el tipo de albarán seleccionado
        private DynaTransactionTypeModel _transactionTypeModel;

        /// <summary>
        /// Backing fields for the lazy properties below. Null means the collection has not been
        /// created yet. None of them is ever reset, so each keeps the value built on its first
        /// read.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _holderDepositsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get { return _transactionTypeModel; }
            set
            {
                // The value is only stored and announced. Nothing here rebuilds the cached
                // collections when the type changes.
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }
        #region Collections

        /// <summary>
        /// Clientes (SearchList)
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // The search list is built on first read with whatever Window holds at that moment,
            // then reused. The supplier, carrier and product lists follow the same pattern.
            get { return _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window)); }
        }

        /// <summary>
        /// Proveedores (SearchList)
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get { return _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window)); }
        }

        /// <summary>
        /// Maquina
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                // Loaded once and kept only for rows with IsDeleted false, keyed by Id with
                // Description as the text. ToDictionary throws if two rows share an Id. Machines
                // added or edited later do not appear until a new instance is made.
                if (_machinesComboItems == null)
                {
                    // ToDictionary materializes the query inside the using block, before the model
                    // is disposed.
                    using (MachineModel machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => x.IsDeleted == false).Select(x => new KeyValuePair<int, string>(x.Id, x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Destino
        /// </summary>
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    // Runs the same deposit query as DepositsComboItems but caches it in its own
                    // field. The first read of each property therefore runs a separate query, and
                    // the two dictionaries are separate objects.
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _holderDepositsComboItems = depositModel.GetEntities(x => x.IsDeleted == false).Select(x => new KeyValuePair<int, string>(x.Id, x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _holderDepositsComboItems;
            }
        }


        /// <summary>
        /// Almacen
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositsComboItems = depositModel.GetEntities(x => x.IsDeleted == false).Select(x => new KeyValuePair<int, string>(x.Id, x.Description)).ToDictionary(x => x.Key, x => x.Value);

                    }
                }

                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Transportista (SearchList)
        /// </summary>
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get { return _carriersSearchListViewModel ?? (_carriersSearchListViewModel = new CarriersSearchListViewModel(Window)); }
        }

        /// <summary>
        /// Productos (SearchList)
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get { return _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Window)); }
        }

        #endregion

        public DynaOutboundProductTransactionsAdvancedFilterViewModel(BaseFilterViewModel<DynaOutboundProductTransactionModel, ProductTransaction> searchViewModel)
            : base(searchViewModel)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name tells WPF bindings that every property changed, so all bound
            // values are re-read after a culture switch. The cached dictionaries and search lists
            // themselves are returned unchanged.
            NotifyPropertyChanged(string.Empty);
        }
    }
}
