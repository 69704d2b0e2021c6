using ERP.Core.Models;
using ERP.Database;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class for filtering the Dyna transformation documents list.
    /// </summary>
    /// <seealso cref="ERP.Core.ViewModels.BaseAdvancedFilterViewModel&lt;ERP.Core.Models.DynaTransformationProductTransactionModel, ERP.Database.ProductTransaction&gt;" />
    public class DynaTransformationProductTransactionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<DynaTransformationProductTransactionModel, ProductTransaction>
    {
        #region Attributes

        /// <summary>
        /// The transaction type model
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel;

        /// <summary>
        /// The customers search list view model
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// The suppliers search list view model
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Machine id to description, loaded once on first read and cached for the life of this
        /// view model.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _machinesComboItems;

        /// <summary>
        /// Deposit id to description for the holder deposit combo, cached on first read.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _holderDepositsComboItems;

        /// <summary>
        /// Deposit id to description for the deposit combo; a separate cache from the holder one so
        /// each combo binds its own dictionary.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _depositsComboItems;

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the transaction type model.
        /// </summary>
        /// <value>
        /// The transaction type model.
        /// </value>
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            { return _transactionTypeModel; }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        /// <summary>
        /// Gets the customers search list view model.
        /// </summary>
        /// <value>
        /// The customers search list view model.
        /// </value>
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

        /// <summary>
        /// Gets the suppliers search list view model.
        /// </summary>
        /// <value>
        /// The suppliers search list view model.
        /// </value>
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

        /// <summary>
        /// Only machines not flagged as deleted are listed, so a document whose machine was later
        /// deleted finds no matching entry here.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // ToDictionary throws if two rows share an Id; the projection keeps only
                        // the two columns the combo shows.
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Loads the same non-deleted deposits as DepositsComboItems, but as its own instance.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                if (_holderDepositsComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        // The model is disposed right after the query, so the dictionary must be
                        // materialized inside the using block.
                        _holderDepositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _holderDepositsComboItems;
            }
        }

        /// <summary>
        /// Cached after the first read; deposits added later are not shown until a new view model
        /// is created.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        _depositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        /// <summary>
        /// Created lazily so the search list is built only when the filter view first binds to it.
        /// </summary>
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaTransformationProductTransactionsAdvancedFilterViewModel"/> class.
        /// </summary>
        /// <param name="searchViewModel">The search view model.</param>
        public DynaTransformationProductTransactionsAdvancedFilterViewModel(BaseFilterViewModel<DynaTransformationProductTransactionModel, ProductTransaction> searchViewModel) : base(searchViewModel)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handler for the <see cref="E:CurrentCulturePropertyChanged" /> event.
        /// </summary>
        /// <param name="target">The target of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name tells WPF every binding on this object changed, so all labels
            // refresh in the new culture.
            NotifyPropertyChanged("");
        }

        #endregion
    }
}
